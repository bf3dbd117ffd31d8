/*
 * Keeps a static library of clips by name, a list of live Sound objects and one shared AudioSource
 * for one-shot playback. All of these are set up lazily, by the first static call or by a
 * component waking. The component's FixedUpdate steps each tracked Sound. Its container persists
 * across scene loads, with every Sound parented beneath it. Clips placed in audioClipList are
 * registered under their asset names when the component wakes.
 */
using System.Collections.Generic;
using com.branevia.system.collections.generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public AudioClip[] audioClipList;
	private static Dictionary<string, AudioClip> library;
	private static XList<Sound> soundList;
	private static GameObject container;
	private static AudioSource player;
	private static bool hasInitialized = false;

	/// <summary>
	/// Adds the SoundManager component only when the container lacks one, as a container made by
	/// the parameterless overload does. An existing library is kept, so registered clips survive,
	/// while the sound list is made anew with room for 500.
	/// </summary>
	private static void Initialize(GameObject p_container)
	{
		if (SoundManager.hasInitialized)
		{
			return;
		}
		SoundManager.hasInitialized = true;
		SoundManager.container = p_container;
		SoundManager.container.transform.position = Vector3.zero;
		SoundManager.player = (AudioSource)SoundManager.container.AddComponent(typeof(AudioSource));
		SoundManager.player.playOnAwake = false;
		if (SoundManager.container.GetComponent(typeof(SoundManager)) == null)
		{
			SoundManager.container.AddComponent(typeof(SoundManager));
			UnityEngine.Object.DontDestroyOnLoad(SoundManager.container);
		}
		if (SoundManager.library == null)
		{
			SoundManager.library = new Dictionary<string, AudioClip>();
		}
		SoundManager.soundList = new XList<Sound>(500);
	}

	private static void Initialize()
	{
		if (SoundManager.hasInitialized)
		{
			return;
		}
		// Before any SoundManager has woken, a container is made for it here.
		SoundManager.container = new GameObject("SoundManager");
		UnityEngine.Object.DontDestroyOnLoad(SoundManager.container);
		SoundManager.Initialize(SoundManager.container);
	}

	/// <summary>
	/// The first clip registered under a name wins; a later clip with the same name is ignored.
	/// </summary>
	public static void RegisterAudio(string p_name, AudioClip p_audio)
	{
		if (!SoundManager.hasInitialized)
		{
			SoundManager.Initialize();
		}
		if (!SoundManager.library.ContainsKey(p_name))
		{
			SoundManager.library[p_name] = p_audio;
		}
	}

	/// <summary>
	/// A null or unknown name gives null, and a Sound built from it stays empty.
	/// </summary>
	public static AudioClip GetAudio(string p_name)
	{
		if (!SoundManager.hasInitialized)
		{
			SoundManager.Initialize();
		}
		AudioClip audio;
		if (p_name == null || !SoundManager.library.TryGetValue(p_name, out audio))
		{
			return null;
		}
		return audio;
	}

	public static void Add(Sound p_sound)
	{
		if (!SoundManager.hasInitialized)
		{
			SoundManager.Initialize();
		}
		p_sound.parent = SoundManager.container.transform;
		SoundManager.soundList.Add(p_sound);
	}

	public static void Remove(Sound p_sound)
	{
		if (!SoundManager.hasInitialized)
		{
			SoundManager.Initialize();
		}
		SoundManager.soundList.Remove(p_sound);
	}

	/// <summary>
	/// Stops each tracked sound and drops it from the list; the sounds' GameObjects stay in place.
	/// </summary>
	public static void RemoveAll()
	{
		if (!SoundManager.hasInitialized)
		{
			SoundManager.Initialize();
		}
		int count = SoundManager.soundList.Count;
		for (int i = 0; i < count; i++)
		{
			SoundManager.soundList[i].Stop();
		}
		SoundManager.soundList.Clear();
	}

	public void Awake()
	{
		SoundManager.hasInitialized = false;
		if (!SoundManager.hasInitialized)
		{
			SoundManager.Initialize(base.gameObject);
		}
		if (this.audioClipList == null)
		{
			return;
		}
		int count = this.audioClipList.Length;
		for (int i = 0; i < count; i++)
		{
			SoundManager.RegisterAudio(this.audioClipList[i].name, this.audioClipList[i]);
		}
	}

	public void FixedUpdate()
	{
		if (SoundManager.soundList == null)
		{
			return;
		}
		int count = SoundManager.soundList.Count;
		if (count <= 0)
		{
			return;
		}
		// Steps a copy, so a sound disposed during the pass (autoDispose) shifts no other.
		Sound[] sounds = SoundManager.soundList.ToArray();
		for (int i = 0; i < count; i++)
		{
			Sound sound = sounds[i];
			if (sound != null)
			{
				sound.Update();
			}
		}
	}

	/// <summary>
	/// Plays a one-shot on the shared source, which can overlap other one-shots. The name must be
	/// registered, since the dictionary indexer throws for an unknown key. The manager must also
	/// have been initialized so that the source exists.
	/// </summary>
	public static void Play(string p_sound, float p_volume)
	{
		SoundManager.player.PlayOneShot(SoundManager.library[p_sound], p_volume);
	}

	public static void Play(string p_sound)
	{
		SoundManager.player.PlayOneShot(SoundManager.library[p_sound], 1f);
	}
}
