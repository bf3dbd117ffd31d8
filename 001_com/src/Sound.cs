/*
 * Wraps one named clip in its own AudioSource on a GameObject that SoundManager parents and steps
 * through Update every FixedUpdate. Play, Stop, the pause setter and the time setter raise events
 * to subscribers. Update counts played seconds from changes in the source's time, and at the end
 * of a pass it either repeats or completes. When the clip name is not registered, the constructor
 * returns early, leaving content and the GameObject unset and the sound untracked; only the
 * members that check content handle that case.
 */
using com.branevia.events;
using UnityEngine;

public class Sound : EventDispatcher<SoundEventType, SoundEventHandler>
{
	public AudioSource content;
	private GameObject container;
	private bool _pause;
	private float pausetime;
	public float elapsed;
	private float last_time;
	public int repeat;
	public bool autoDispose;
	private bool is_play;

	public Sound(string p_sound, float p_volume) : this(p_sound, p_volume, AudioVelocityUpdateMode.Fixed)
	{
	}

	public Sound(string p_sound) : this(p_sound, 1f, AudioVelocityUpdateMode.Fixed)
	{
	}

	public Sound(string p_sound, float p_volume, AudioVelocityUpdateMode p_mode)
	{
		AudioClip audio = SoundManager.GetAudio(p_sound);
		if (audio == null)
		{
			return;
		}
		this.container = new GameObject();
		this.container.name = "Sound[" + p_sound + "]";
		this.content = (AudioSource)this.container.AddComponent(typeof(AudioSource));
		this.content.clip = audio;
		this.content.velocityUpdateMode = p_mode;
		this.content.playOnAwake = false;
		// Registration parents the GameObject under the manager's persistent container.
		SoundManager.Add(this);
		this.volume = p_volume;
		this.last_time = this.time;
		this.autoDispose = false;
	}

	public float volume
	{
		get
		{
			if (this.content == null)
			{
				return 0f;
			}
			return this.content.volume;
		}
		set
		{
			if (this.content == null)
			{
				return;
			}
			this.content.volume = value;
		}
	}

	public float pitch
	{
		get
		{
			if (this.content == null)
			{
				return 0f;
			}
			return this.content.pitch;
		}
		set
		{
			if (this.content == null)
			{
				return;
			}
			this.content.pitch = value;
		}
	}

	public bool loop
	{
		get
		{
			if (this.content == null)
			{
				return false;
			}
			return this.content.loop;
		}
		set
		{
			if (this.content == null)
			{
				return;
			}
			this.content.loop = value;
		}
	}

	public bool pause
	{
		get
		{
			return this._pause;
		}
		set
		{
			if (this._pause == value)
			{
				return;
			}
			this._pause = value;
			this.Dispatch(SoundEventType.PAUSE, new object[]
			{
				value
			});
			if (this._pause)
			{
				// The position is saved before Stop, because Stop rewinds the elapsed tracking and
				// clears the pause flag, which is set again.
				this.pausetime = this.time;
				this.Stop();
				this._pause = true;
			}
			else
			{
				this.Play(this.pausetime, this.repeat);
			}
		}
	}

	/// <summary>
	/// Gives the fraction of the clip counted as played. Setting 0.25 on a 4-second clip seeks to 1
	/// second and sets elapsed to match.
	/// </summary>
	public float ratio
	{
		get
		{
			return this.elapsed / this.length;
		}
		set
		{
			this.elapsed = this.time = this.length * value;
		}
	}

	public float length
	{
		get
		{
			return this.content.clip.length;
		}
	}

	public float time
	{
		get
		{
			return this.content.time;
		}
		// Setting the time seeks the source and raises SEEK, so each Play raises SEEK before PLAY.
		set
		{
			this.content.time = value;
			this.Dispatch(SoundEventType.SEEK, new object[]
			{
				value
			});
		}
	}

	public Vector3 position
	{
		get
		{
			return this.container.transform.position;
		}
		set
		{
			this.container.transform.position = value;
		}
	}

	public Transform parent
	{
		get
		{
			return this.container.transform.parent;
		}
		set
		{
			this.container.transform.parent = value;
		}
	}

	public Transform transform
	{
		get
		{
			return this.container.transform;
		}
	}

	/// <summary>
	/// Restarts the source and then seeks, resetting elapsed and last_time to the start point so
	/// the next Update measures from there. A p_repeat of 0 still plays one pass; a negative count
	/// makes Update skip the sound entirely.
	/// </summary>
	public void Play(float p_time, int p_repeat)
	{
		if (this.content == null)
		{
			return;
		}
		this.repeat = p_repeat;
		this._pause = false;
		this.is_play = true;
		this.content.Stop();
		this.content.Play();
		this.time = p_time;
		this.elapsed = p_time;
		this.last_time = p_time;
		this.Dispatch(SoundEventType.PLAY, new object[]
		{
			p_time
		});
	}

	public void Play(float p_time)
	{
		this.Play(p_time, 0);
	}

	public void Dispose()
	{
		this.Stop();
		SoundManager.Remove(this);
		UnityEngine.Object.Destroy(this.container);
	}

	public void Stop()
	{
		if (this.content == null)
		{
			return;
		}
		// A source that is not playing is left alone, so STOP is not raised twice.
		if (!this.content.isPlaying)
		{
			return;
		}
		this._pause = false;
		this.is_play = false;
		this.content.Stop();
		this.Dispatch(SoundEventType.STOP, new object[0]);
		this.elapsed = 0f;
		this.last_time = 0f;
	}

	public void Update()
	{
		if (this.repeat < 0)
		{
			return;
		}
		if (this.content == null)
		{
			return;
		}
		if (!this.is_play)
		{
			return;
		}
		// A negative delta means the source's time has gone back, as when a looping source wraps,
		// and it is taken as the end of the pass. With length 2, last_time 1.9 and time 0.1, delta
		// is -1.8 and elapsed becomes 2.
		float delta = this.time - this.last_time;
		if (delta < 0f)
		{
			this.elapsed = this.length;
			this.last_time = this.time;
		}
		else
		{
			this.elapsed += delta;
			this.last_time = this.time;
		}
		if (this.elapsed >= this.length)
		{
			// Each finished pass takes one from repeat. Starting at 2 gives a replay with 1, then
			// completion at 0 unless loop is set.
			this.repeat--;
			// At the end of a pass the source has stopped by itself and Stop does nothing, so the
			// play ends here; a restart plays again.
			this.is_play = false;
			this.Stop();
			if (this.repeat > 0 || this.loop)
			{
				this.Dispatch(SoundEventType.REPEAT_COMPLETE, new object[0]);
				// The passes left go on with the restart; a loop past its count replays with 0.
				this.Play(0f, Mathf.Max(this.repeat, 0));
			}
			else
			{
				this.Dispatch(SoundEventType.COMPLETE, new object[0]);
				if (this.autoDispose)
				{
					this.Dispose();
				}
			}
		}
	}

	public override void Dispatch(SoundEventType p_event, params object[] p_args)
	{
		SoundEvent soundEvent = new SoundEvent(p_event, p_args);
		soundEvent.target = this;
		base.Dispatch(soundEvent);
	}
}
