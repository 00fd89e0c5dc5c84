/*
 * Keeps one AudioGroup per StreamGroup on a host object made on first use and kept across scene
 * loads. Each group plays clips on reused sources and scales each sound by the group volume; only
 * the music volume is saved. Name lookups search every group by clip name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL.Audio
{
	/// <summary>
	/// Plays the clips under Resources/Sounds by name, each group on its own sources, on an object
	/// that survives scene loads. Group volume and mute apply to every sound of the group.
	/// </summary>
	public class AudioControllerBase
	{
		const string musicVolumeKey = "MusicVolume";

		static GameObject host;
		static readonly Dictionary<StreamGroup, AudioGroup> groups = new Dictionary<StreamGroup, AudioGroup>();

		public static AudioGroup GetGroup(StreamGroup group)
		{
			if (host == null)
			{
				host = new GameObject("AudioController");
				Object.DontDestroyOnLoad(host);
				// A destroyed host reads as null, and its groups hold dead sources, so they are
				// all made again.
				groups.Clear();
			}

			AudioGroup result;
			if (!groups.TryGetValue(group, out result))
			{
				float volume = group == StreamGroup.MUSIC ? PlayerPrefs.GetFloat(musicVolumeKey, 1f) : 1f;
				result = groups[group] = new AudioGroup(host, volume);
			}
			return result;
		}

		/// <summary>
		/// With save, the volume is kept in PlayerPrefs and read back at the next start.
		/// </summary>
		public static void SetMusicVolume(float volume, bool save)
		{
			GetGroup(StreamGroup.MUSIC).SetVolume(volume);
			if (save)
			{
				PlayerPrefs.SetFloat(musicVolumeKey, volume);
				NextFrameCall.SavePrefs();
			}
		}

		public static void PlaySound(string name, StreamGroup group = StreamGroup.FX, float volume = 1, bool loop = false)
		{
			AudioClip clip = Resources.Load<AudioClip>("Sounds/" + name);
			if (clip == null)
			{
				Debug.LogWarning("AudioController: no sound " + name);
				return;
			}
			GetGroup(group).Play(clip, volume, loop);
		}

		public static void PlayVoice(string name, float volume = 1, bool loop = false)
		{
			PlaySound(name, StreamGroup.VOICE, volume, loop);
		}

		public static bool IsSoundPlaying(string name)
		{
			foreach (StreamGroup group in System.Enum.GetValues(typeof(StreamGroup)))
			{
				// GetGroup builds any group not yet made, so this check creates them.
				if (GetGroup(group).Find(name) != null)
					return true;
			}
			return false;
		}

		public static void StopSound(string name)
		{
			foreach (StreamGroup group in System.Enum.GetValues(typeof(StreamGroup)))
			{
				AudioSource source;
				// Stop clears isPlaying, so Find moves to the next source with that name and the
				// loop ends once none plays.
				while ((source = GetGroup(group).Find(name)) != null)
					source.Stop();
			}
		}

		/// <summary>
		/// Stops every sound of the group.
		/// </summary>
		public static void Release(StreamGroup group)
		{
			GetGroup(group).StopAll();
		}
	}

	public class AudioGroup
	{
		readonly GameObject host;
		readonly List<AudioSource> sources = new List<AudioSource>();
		/// <summary>
		/// Each source's own sound volume, so a group change can recompute it: sound 0.5 in group
		/// 0.8 plays at 0.4, and SetVolume(0.5) makes it 0.25.
		/// </summary>
		readonly Dictionary<AudioSource, float> volumes = new Dictionary<AudioSource, float>();
		float volume;
		bool muted;

		public AudioGroup(GameObject host, float volume)
		{
			this.host = host;
			this.volume = volume;
		}

		public bool IsMuted()
		{
			return muted;
		}

		public void Mute(bool mute)
		{
			muted = mute;
			foreach (var source in sources)
				source.mute = mute;
		}

		public void SetVolume(float value)
		{
			volume = value;
			foreach (var source in sources)
				source.volume = volumes[source] * volume;
		}

		public void Play(AudioClip clip, float soundVolume, bool loop)
		{
			// Sources are only added, never removed, so the list grows to the most sounds ever
			// playing at once.
			AudioSource source = sources.Find(s => !s.isPlaying);
			if (source == null)
			{
				source = host.AddComponent<AudioSource>();
				sources.Add(source);
			}
			volumes[source] = soundVolume;
			source.clip = clip;
			source.volume = soundVolume * volume;
			source.loop = loop;
			// A new source takes the current mute, as Mute only changed sources already listed.
			source.mute = muted;
			source.Play();
		}

		public AudioSource Find(string name)
		{
			// Only playing sources match, so a finished sound is no longer found.
			return sources.Find(s => s.isPlaying && s.clip.name == name);
		}

		public void StopAll()
		{
			foreach (var source in sources)
				source.Stop();
		}
	}
}
