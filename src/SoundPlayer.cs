/*
 * Loads each clip under Resources/Sounds into a static name-to-clip map in Awake and plays clips
 * by name, either once at a point or looped on an AudioSource added for each name. The maps are
 * static but rebuilt by each Awake, so the static PlaySound calls depend on an instance having
 * woken. A forced sound mutes MusicPlayer's source, and Update unmutes it once the clip's length
 * has run out.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundPlayer : MonoBehaviour
{
	public static SoundPlayer instance;
	public static bool Enabled = true;
	static Dictionary<string, AudioClip> sounds;
	static Dictionary<string, AudioSource> soundsLooped;

	void Awake()
	{
		instance = this;
		sounds = new Dictionary<string, AudioClip>();
		soundsLooped = new Dictionary<string, AudioSource>();
		LoadSounds();
	}

	void LoadSounds()
	{
		foreach (var clip in Resources.LoadAll("Sounds"))
		{
			AudioClip c = clip as AudioClip;
			// Dictionary.Add throws on a duplicate key, and the cast leaves c null for a non-clip
			// asset, so the folder needs clips with unique names.
			sounds.Add(c.name, c);
		}
	}
	static bool muteMusicMode;
	static float muteMusic;
	void Update()
	{
		if (MusicPlayer.Enabled && muteMusicMode)
		{
			// Forced playback keeps timeScale at 1 so deltaTime can advance the countdown.
			if (Time.deltaTime == 0)
				Time.timeScale = 1;
			if (muteMusic > 0)
				muteMusic -= Time.deltaTime;
			else
			{
				// When the countdown ends, the game is left at timeScale 0 with music back on.
				Time.timeScale = 0;
				MusicPlayer.Instance.GetComponent<AudioSource>().mute = false;
				muteMusicMode = false;
			}
		}
	}

	public bool PlayLoopSound(string name)
	{
		if (Enabled)
		{
			// Returns true only when playback starts. A first request creates the looping source,
			// and a later one restarts it only if it has stopped.
			if (!soundsLooped.ContainsKey(name))
			{
				soundsLooped.Add(name, this.gameObject.AddComponent<AudioSource>());
				soundsLooped[name].clip = sounds[name];
				soundsLooped[name].loop = true;
				soundsLooped[name].Play();
				return true;
			}
			else
			{
				if(!soundsLooped[name].isPlaying)
				{
					soundsLooped[name].Play();
					return true;
				}
			}
			return false;
		}
		return false;
	}

	public static void PlaySound(string name, bool forced, Vector3 point)
	{
		if (Enabled)
		{
			try
			{
				// An unknown name is treated as a fragment, and a random clip whose name contains
				// it plays instead. If nothing matches, the exception is caught and logged.
				if (!sounds.ContainsKey(name))
				{
					name = GetRandomSound(name);
				}
				if (forced)
				{
					Time.timeScale = 1;
					muteMusicMode = true;
					muteMusic = sounds[name].length;
					MusicPlayer.Instance.GetComponent<AudioSource>().mute = true;
				}
				AudioSource.PlayClipAtPoint(sounds[name], point);
				
			}
			catch
			{
				Debug.Log("No sound founded");
			}
		}
	}

	public static void PlaySound(string name, bool forced)
	{
		PlaySound(name, forced, Vector3.zero);
	}
	public static void PlaySound(string name, Vector3 point)
	{
		PlaySound(name, false, point);
	}
	public static void PlaySound(string name)
	{
		PlaySound(name, false, Vector3.zero);
	}

	static string GetRandomSound(string name)
	{
		List<string> sl = new List<string>();
		foreach (var s in sounds)
		{
			if (s.Key.Contains(name))
				sl.Add(s.Key);
		}
		// Random.value scaled by the count is truncated to an index. With 3 matches and a value of
		// 0.7, index 2 is picked.
		int n = (int)(Random.value * sl.Count);
		return sl[n];
	}
}
