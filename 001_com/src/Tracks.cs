/*
 * Builds a panel of four track buttons on a box sprite and turns a click into a track number for
 * the current difficulty. The constructor creates the box, then the buttons, then wires their
 * click handlers. A click marks one button active, writes the track to GameManager.Track and
 * PistaSelected, and shows that track's PistasInfoManager panel after hiding the rest. Show and
 * Hide slide the whole panel horizontally with tweens.
 */
using System;
using System.Linq;
using com.branevia.gui;
using com.branevia.events;
using com.branevia.net;
using UnityEngine;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;

public class Tracks : GUIContainer
{
    /// <summary>
    /// Box sprite that parents the four buttons, so their x and y are relative to it.
    /// </summary>
    GUISprite _back;

    public ButtonComplete track1;
    public ButtonComplete track2;
    public ButtonComplete track3;
    public ButtonComplete track4;

    /// <summary>
    /// Last track number picked here, 1 to 12; it stays at its default 0 until a click at
    /// difficulty 1, 2 or 3 sets it.
    /// </summary>
    public int PistaSelected;

    /// <summary>
    /// The box is added before LoadTracks so the buttons attach to it; LoadTracks must run before
    /// AddListeners, whose first step calls methods on the track fields and would throw on null
    /// ones.
    /// </summary>
    public Tracks()
    {
        _back = new GUISprite(RocknrollGUI.LoadTexture("box"));
        this.y = 133;
        AddChild(_back);

        LoadTracks();
        AddListeners();
    }

    void LoadTracks()
    {
        // Each button takes three textures named from its index: the plain name and the _over and
        // _desactive variants.
        track1 = new ButtonComplete(RocknrollGUI.LoadTexture("pista1"), RocknrollGUI.LoadTexture("pista1_over"), RocknrollGUI.LoadTexture("pista1_desactive"));
        track2 = new ButtonComplete(RocknrollGUI.LoadTexture("pista2"), RocknrollGUI.LoadTexture("pista2_over"), RocknrollGUI.LoadTexture("pista2_desactive"));
        track3 = new ButtonComplete(RocknrollGUI.LoadTexture("pista3"), RocknrollGUI.LoadTexture("pista3_over"), RocknrollGUI.LoadTexture("pista3_desactive"));
        track4 = new ButtonComplete(RocknrollGUI.LoadTexture("pista4"), RocknrollGUI.LoadTexture("pista4_over"), RocknrollGUI.LoadTexture("pista4_desactive"));

        _back.AddChild(track1);
        _back.AddChild(track2);
        _back.AddChild(track3);
        _back.AddChild(track4);

        Positione();

    }

    void Positione()
    {
        // All four share x = 28 and stack downward in steps of 50: y = 40, 90, 140, 190, in the
        // box's coordinates.
        track1.x = 20 + 8;
        track1.y = 40;

        track2.x = 20 + 8;
        track2.y = 90;

        track3.x = 20 + 8;
        track3.y = 140;

        track4.x = 20 + 8;
        track4.y = 190;
    }

    void AddListeners()
    {
        // Clearing first keeps a repeat call from stacking a second click handler on each button.
        RemoveAllListener();

        // Button 1 stands for tracks 1, 5 and 9; if any of them is in PistasConcluidas, the button
        // gets no click handler at all, whatever the current difficulty. The other three buttons
        // follow the same rule with their own track numbers.
        if (!GameManager.PistasConcluidas.Contains(1) && !GameManager.PistasConcluidas.Contains(5) && !GameManager.PistasConcluidas.Contains(9))
        {
            track1.AddListener(GUIMouseEventType.CLICK, (be) =>
            {
                // Exactly one button is left active: the clicked one, set last.
                track2.IsActive = false;
                track3.IsActive = false;
                track4.IsActive = false;
                track1.IsActive = true;


                // Button n maps to track n + 4 × (Dificuldade − 1), so difficulty 2 gives 5 here.
                // Any other difficulty matches no case, so GameManager.Track keeps its earlier
                // value and ShowPistas shows that track.
                switch (GameManager.Dificuldade)
                {
                    case 1:
                        GameManager.Track = 1;
                        PistaSelected = 1;
                        break;
                    case 2:
                        GameManager.Track = 5;
                        PistaSelected = 5;
                        break;
                    case 3:
                        GameManager.Track = 9;
                        PistaSelected = 9;
                        break;
                }
                ShowPistas(GameManager.Track);

            });
        }

        if (!GameManager.PistasConcluidas.Contains(2) && !GameManager.PistasConcluidas.Contains(6) && !GameManager.PistasConcluidas.Contains(10))
        {
            track2.AddListener(GUIMouseEventType.CLICK, be =>
            {
                track1.IsActive = false;
                track3.IsActive = false;
                track4.IsActive = false;
                track2.IsActive = true;

                // Same mapping as button 1: difficulty 3 picks 2 + 8 = 10.
                switch (GameManager.Dificuldade)
                {
                    case 1:
                        GameManager.Track = 2;
                        PistaSelected = 2;
                        break;
                    case 2:
                        GameManager.Track = 6;
                        PistaSelected = 6;
                        break;
                    case 3:
                        GameManager.Track = 10;
                        PistaSelected = 10;
                        break;
                }

                ShowPistas(GameManager.Track);
            });
        }

        if (!GameManager.PistasConcluidas.Contains(3) && !GameManager.PistasConcluidas.Contains(7) && !GameManager.PistasConcluidas.Contains(11))
        {
            track3.AddListener(GUIMouseEventType.CLICK, be =>
            {
                track2.IsActive = false;
                track1.IsActive = false;
                track4.IsActive = false;
                track3.IsActive = true;

                switch (GameManager.Dificuldade)
                {
                    case 1:
                        GameManager.Track = 3;
                        PistaSelected = 3;
                        break;
                    case 2:
                        GameManager.Track = 7;
                        PistaSelected = 7;
                        break;
                    case 3:
                        GameManager.Track = 11;
                        PistaSelected = 11;
                        break;
                }
                ShowPistas(GameManager.Track);
            });
        }

        // Last button: tracks 4, 8 and 12; difficulty 3 picks 12.
        if (!GameManager.PistasConcluidas.Contains(4) && !GameManager.PistasConcluidas.Contains(8) && !GameManager.PistasConcluidas.Contains(12))
        {
            track4.AddListener(GUIMouseEventType.CLICK, be =>
            {
                track2.IsActive = false;
                track3.IsActive = false;
                track1.IsActive = false;
                track4.IsActive = true;

                switch (GameManager.Dificuldade)
                {
                    case 1:
                        GameManager.Track = 4;
                        PistaSelected = 4;
                        break;
                    case 2:
                        GameManager.Track = 8;
                        PistaSelected = 8;
                        break;
                    case 3:
                        GameManager.Track = 12;
                        PistaSelected = 12;
                        break;
                }
                ShowPistas(GameManager.Track);
            });
        }

    }

    /// <summary>
    /// Clears only the CLICK listeners on the four buttons; listeners for other event types stay
    /// registered.
    /// </summary>
    public void RemoveAllListener()
    {
        track1.RemoveAllListeners((int)GUIMouseEventType.CLICK);
        track2.RemoveAllListeners((int)GUIMouseEventType.CLICK);
        track3.RemoveAllListeners((int)GUIMouseEventType.CLICK);
        track4.RemoveAllListeners((int)GUIMouseEventType.CLICK);
    }

    /// <summary>
    /// Hides every info panel, then shows the one for Pista; a number outside 1 to 12 leaves all of
    /// them hidden.
    /// </summary>
    public void ShowPistas(int Pista)
    {
        HideAll();

        switch (Pista)
        {
            case 1:
                PistasInfoManager.Pista1.Show();
                break;
            case 2:
                PistasInfoManager.Pista2.Show();
                break;
            case 3:
                PistasInfoManager.Pista3.Show();
                break;
            case 4:
                PistasInfoManager.Pista4.Show();
                break;
            case 5:
                PistasInfoManager.Pista5.Show();
                break;
            case 6:
                PistasInfoManager.Pista6.Show();
                break;
            case 7:
                PistasInfoManager.Pista7.Show();
                break;
            case 8:
                PistasInfoManager.Pista8.Show();
                break;
            case 9:
                PistasInfoManager.Pista9.Show();
                break;
            case 10:
                PistasInfoManager.Pista10.Show();
                break;
            case 11:
                PistasInfoManager.Pista11.Show();
                break;
            case 12:
                PistasInfoManager.Pista12.Show();
                break;
        }
    }

    void HideAll()
    {

        PistasInfoManager.Pista1.Hide();
        PistasInfoManager.Pista2.Hide();
        PistasInfoManager.Pista3.Hide();
        PistasInfoManager.Pista4.Hide();
        PistasInfoManager.Pista5.Hide();
        PistasInfoManager.Pista6.Hide();
        PistasInfoManager.Pista7.Hide();
        PistasInfoManager.Pista8.Hide();
        PistasInfoManager.Pista9.Hide();
        PistasInfoManager.Pista10.Hide();
        PistasInfoManager.Pista11.Hide();
        PistasInfoManager.Pista12.Hide();
    }

    /// <summary>
    /// With isNow true, the panel jumps to x = -500 and turns invisible at once, leaving the info
    /// panels as they are. Otherwise it stays visible, slides to x = -400 over 0.5 with cubic
    /// ease-out, and hides the info panels only when the tween's COMPLETE event fires.
    /// </summary>
    public void Hide(bool isNow)
    {
        if (isNow)
        {
            this.visible = false;
            this.x = -500;
        }
        else
        {
            ByteTween.Add<float>(this, "x", -400, .5f, 0, CubicEase.Out).AddListener(TweenEventType.COMPLETE, (te) =>
            {
                HideAll();
            });
        }
    }

    /// <summary>
    /// Slides x to 49 over 0.7 from wherever the panel sits: -500 after an immediate hide, -400
    /// after an animated one.
    /// </summary>
    public void Show()
    {
        this.visible = true;
        ByteTween.Add<float>(this, "x", 49, .7f, 0, CubicEase.Out);
    }
}
