/*
 * Plays music and effects through a pool of AudioSources on this object, and grows the pool when
 * every source is busy. Awake creates four sources and a listener and loads all clips before
 * calling the base Awake. Each Play method takes a source from GetSource, sets the clip, looping,
 * volume and sometimes pitch, then starts it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
	public AudioClip gameEnd;
	public AudioClip theme;
	public AudioClip menu;
	public AudioClip falling1;
	public AudioClip falling2;
	public List<AudioClip> pops;

	public AudioClip yay;
	public AudioClip yay2;
	public AudioClip partyBlower;

	public AudioClip applause1;
	public AudioClip applause2;

	public AudioClip grunt;

	protected List<AudioSource> sources;
	protected AudioListener listener;

	void Awake()
	{
		sources = new List<AudioSource>();
		for (int i = 0; i < 4; ++i)
		{
			var newSource = this.gameObject.AddComponent<AudioSource>();
			sources.Add(newSource);
		}
		listener = this.gameObject.AddComponent<AudioListener>();

		// Clips loaded here replace any assigned in the Inspector.
		falling1 = ResourceTools.Instantiate<AudioClip>("Audio/falling1");
		falling2 = ResourceTools.Instantiate<AudioClip>("Audio/falling2");
		theme = ResourceTools.Instantiate<AudioClip>("Audio/theme_music");
		menu = ResourceTools.Instantiate<AudioClip>("Audio/menu");
		gameEnd = ResourceTools.Instantiate<AudioClip>("Audio/game_end");

		pops = new List<AudioClip>
		{
			ResourceTools.Instantiate<AudioClip>("Effects/pop1"),
			ResourceTools.Instantiate<AudioClip>("Effects/pop2"),
			ResourceTools.Instantiate<AudioClip>("Effects/pop3"),
			ResourceTools.Instantiate<AudioClip>("Effects/pop4"),
			ResourceTools.Instantiate<AudioClip>("Effects/pop5"),
			ResourceTools.Instantiate<AudioClip>("Effects/pop6")
		};

		yay = ResourceTools.Instantiate<AudioClip>("Effects/yay");
		yay2 = ResourceTools.Instantiate<AudioClip>("Effects/yay2");
		partyBlower = ResourceTools.Instantiate<AudioClip>("Effects/party_blower");

		applause1 = ResourceTools.Instantiate<AudioClip>("Effects/applause1");
		applause2 = ResourceTools.Instantiate<AudioClip>("Effects/applause2");

		grunt = ResourceTools.Instantiate<AudioClip>("Effects/grunt");

		base.Awake();
	}

	public void PlayMenuTheme()
	{
		var source = GetSource();
		source.clip = menu;
		// A looping theme keeps its source busy until StopAll, so each call takes up a source that
		// stays busy.
		source.loop = true;

		source.volume = 0.15f;
		source.Play();
	}

	public void PlayGameTheme()
	{
		var source = GetSource();
		source.clip = theme;
		source.loop = true;

		source.volume = 0.1f;
		source.Play();
	}

	public void PlayFalling()
	{
		var source = GetSource();
		// Picks either clip with even odds.
		source.clip = UnityEngine.Random.value < 0.5f ? falling1 : falling2;
		source.loop = false;
		source.Play();
	}

	public void PlayPop(int i)
	{
		var source = GetSource();
		// The index wraps over the six pops, so 1 plays pop2 and 6 plays pop1.
		source.clip = pops[i % pops.Count];
		source.loop = false;
		source.volume = 0.2f;
		source.Play();
	}

	public void PlayYay()
	{
		var source = GetSource();
		source.clip = UnityEngine.Random.value < 0.5f ? yay : yay2;
		source.loop = false;
		source.volume = 0.1f;
		source.Play();
	}

	public void PlayPartyBlower()
	{
		var source = GetSource();
		source.clip = partyBlower;
		source.loop = false;
		source.volume = 0.15f;
		source.Play();
	}

	public void PlayApplause()
	{
		var source = GetSource();
		source.clip = UnityEngine.Random.value < 0.5f ? applause1 : applause2;
		source.loop = false;
		source.volume = 0.15f;
		source.Play();
	}

	public void PlayEnding()
	{
		// PlayEnding and PlayFalling set no volume, so they play at the 1 set by GetSource.
		var source = GetSource();
		source.clip = gameEnd;
		source.loop = false;
		source.Play();
	}

	public void PlayGrunt()
	{
		var source = GetSource();
		source.clip = grunt;
		source.loop = false;

		// Each grunt gets a random pitch between 0.6 and 1.6.
		source.pitch = UnityEngine.Random.Range(0.6f, 1.6f);
		source.volume = 0.1f;
		source.Play();
	}


	public void StopAll()
	{
		// Stops every pooled source, including those added when the pool grew; all of them stay in
		// the pool for reuse.
		for (int i = 0; i < sources.Count; ++i)
		{
			sources[i].Stop();
		}
	}

	/// <summary>
	/// Returns the first idle source, or adds a new one to the pool when all are busy.
	/// </summary>
	AudioSource GetSource()
	{
		AudioSource source = null;

		// Scans in order, so the lowest-index idle source is reused first.
		for (int i = 0; i < sources.Count; ++i)
		{
			if (sources[i].isPlaying)
			{
				continue;
			}

			source = sources[i];
			break;
		}

		if (source == null)
		{
			// The pool never shrinks.
			source = this.gameObject.AddComponent<AudioSource>();
			sources.Add(source);
		}

		// Clears any pitch left over from a grunt, and any volume left over from the last clip.
		source.pitch = 1f;
		source.volume = 1f;
		return source;
	}
}
