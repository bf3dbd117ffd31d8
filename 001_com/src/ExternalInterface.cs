/*
 * Bridges the Unity player and its hosting web page. Outbound calls go through
 * Application.ExternalCall to three fixed page functions, each carrying the flash ID. Inbound text
 * arrives at OnExternalEvent, which splits it into an event name and arguments for the registered
 * listeners. Initialize stores the shared flash ID and creates one persistent GameObject holding
 * this component. The static listener chain is cleared on first initialization and on every scene
 * load, so listeners must add themselves again after each load.
 */
using UnityEngine;

public class ExternalInterface : MonoBehaviour
{
	private const string CALLFLASHFUNCTION = "callFlashFunction";
	private const string CALLCOMPLETED = "callCompleted";
	private const string CALLLOADPROGRESS = "callLoadProgress";

	private static GameObject container;

	public static string flashID;

	private static event ExternalEventListener eventListener;

	public static void AddListener(ExternalEventListener p_listener)
	{
		if (eventListener == null)
		{
			eventListener = p_listener;
		}
		else
		{
			eventListener += p_listener;
		}
	}

	public static void RemoveListener(ExternalEventListener p_listener)
	{
		if (eventListener == null)
		{
			return;
		}
		eventListener -= p_listener;
	}

	/// <summary>
	/// Builds a call text of the form evt(a,b): each parameter is turned to text and followed by a
	/// comma, then the last comma is cut. For p_evt "show" with parameters 3 and "x" the page
	/// receives the ID and "show(3,x)"; with no parameters it gets "show()".
	/// </summary>
	public static void DispatchFlashEvent(string p_flashID, string p_evt, params object[] p_params)
	{
		string call = p_evt + "(";
		if (p_params != null && p_params.Length > 0)
		{
			for (int i = 0; i < p_params.Length; i++)
			{
				call = call + p_params[i].ToString() + ",";
			}
			call = call.Remove(call.LastIndexOf(","), 1);
		}
		call += ")";
		Application.ExternalCall(CALLFLASHFUNCTION, new object[]
		{
			p_flashID,
			call
		});
	}

	/// <summary>
	/// Does nothing until Initialize has stored a non-empty flash ID; the other parameterless
	/// overloads work the same way.
	/// </summary>
	public static void DispatchFlashEvent(string p_evt, params object[] p_params)
	{
		if (string.IsNullOrEmpty(ExternalInterface.flashID))
		{
			return;
		}
		ExternalInterface.DispatchFlashEvent(ExternalInterface.flashID, p_evt, p_params);
	}

	public static void LoadProgress(string p_flashID, float p_progress)
	{
		p_progress = Mathf.Clamp(p_progress, 0f, 1f);
		// Decimal commas from some cultures are turned to dots, so a progress of 0.5 goes out as
		// "0.5" and not "0,5".
		Application.ExternalCall(CALLLOADPROGRESS, new object[]
		{
			p_flashID,
			p_progress.ToString().Replace(',', '.')
		});
	}

	public static void LoadProgress(float p_progress)
	{
		if (string.IsNullOrEmpty(ExternalInterface.flashID))
		{
			return;
		}
		ExternalInterface.LoadProgress(ExternalInterface.flashID, p_progress);
	}

	public static void LoadComplete(string p_flashID)
	{
		Application.ExternalCall(CALLCOMPLETED, new object[]
		{
			p_flashID
		});
	}

	public static void LoadComplete()
	{
		if (string.IsNullOrEmpty(ExternalInterface.flashID))
		{
			return;
		}
		ExternalInterface.LoadComplete(ExternalInterface.flashID);
	}

	public static void Initialize()
	{
		if (ExternalInterface.container != null)
		{
			return;
		}
		ExternalInterface.eventListener = null;
		ExternalInterface.container = new GameObject("ExternalInterface");
		ExternalInterface.container.AddComponent("ExternalInterface");
		UnityEngine.Object.DontDestroyOnLoad(ExternalInterface.container);
	}

	public static void Initialize(string p_flashID)
	{
		if (string.IsNullOrEmpty(p_flashID))
		{
			return;
		}
		ExternalInterface.flashID = p_flashID;
		ExternalInterface.Initialize();
	}

	private void OnLevelWasLoaded(int p_levelNumber)
	{
		ExternalInterface.eventListener = null;
	}

	public void OnExternalEvent(string p_param)
	{
		if (ExternalInterface.eventListener == null)
		{
			return;
		}
		string eventName = null;
		string argumentString = null;
		// Only the first "(" and the first ")" are used, and text lacking either is dropped.
		// "hit(1,2)" gives the name "hit" with arguments "1" and "2", while "hit()" passes null
		// arguments.
		int openParen = p_param.IndexOf("(");
		int closeParen = p_param.IndexOf(")");
		if (openParen != -1 && closeParen != -1)
		{
			eventName = p_param.Substring(0, openParen);
			argumentString = p_param.Substring(openParen + 1, closeParen - openParen - 1);
			if (string.IsNullOrEmpty(argumentString))
			{
				ExternalInterface.eventListener.Invoke(eventName, null);
			}
			else
			{
				ExternalInterface.eventListener.Invoke(eventName, argumentString.Split(new char[]
				{
					','
				}));
			}
		}
	}
}
