/*
 * Reports the streaming progress of levels 1–4 to the hosting page through ExternalInterface. Once
 * loading is done and the page sends a start event, it loads the "interface" scene. loaded is
 * static, so after the first full load later visits here skip progress reporting. If the static
 * exit flag is set on arrival, the page is sent "ExitGame" once and the flag is cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.branevia.gui;
using com.branevia.motion.tween;
using com.branevia.events;

public class Loader:MonoBehaviour
{
    private const string flashId = "flash_content";
    private static bool loaded;

    public static bool exit;

    private bool playGame;

    void Start()
    {
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            Screen.SetResolution(Screen.resolutions[Screen.resolutions.Length-1].width, Screen.resolutions[Screen.resolutions.Length-1].height, true);
            Screen.fullScreen = true;
        }

        Application.runInBackground = true;

        ExternalInterface.Initialize(flashId);
        ExternalInterface.AddListener(EventListener);

        playGame = false;

        if (exit)
        {
            exit = false;
            ExternalInterface.DispatchFlashEvent("ExitGame");
        }
        if (!loaded)
            StartCoroutine("CallLoadProgress");
    }

    void Update()
    {
        // Progress is polled here and also in the coroutine, so until loading finishes it can be
        // reported twice a frame.
        if (!loaded)
            Loading();
        else if (playGame)
        {
            playGame = false;

            ExternalInterface.RemoveListener(EventListener);

            Application.runInBackground = false;

            Application.LoadLevel("interface");
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            playGame = true;
    }

    private IEnumerator CallLoadProgress()
    {
        while (!loaded)
        {
            Loading();
            yield return 0;
        }
    }

    private void Loading()
    {
        if (!loaded)
        {
            // Averages the four levels, so 1, 1, .5 and .5 give .75; completion is signalled only
            // at exactly 1.
            float prog = Application.GetStreamProgressForLevel(1) + Application.GetStreamProgressForLevel(2) + Application.GetStreamProgressForLevel(3) + Application.GetStreamProgressForLevel(4);
            prog /= 4;
            prog = Mathf.Clamp(prog, 0, 1);
            ExternalInterface.LoadProgress(prog);
            if (prog == 1)
            {
                ExternalInterface.LoadComplete();
                loaded = true;
            }
        }
    }

    private void EventListener(string evt,string[] data)
    {
        // A case-insensitive substring match. The flag is only acted on in Update once loading has
        // finished.
        if (evt.ToLower().Contains("startgame"))
        {
            playGame = true;
        }
    }
}
