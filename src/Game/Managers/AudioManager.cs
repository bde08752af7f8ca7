/*
 * Plays music and sound effects by clip name from lists assigned in the inspector. Music and sound
 * effects each have a global on/off setting. PlayMusic and PlaySfx find the clip by name and load
 * it into a given or default source. Each source plays once started. A played clip is recorded in
 * _musicPlaying or _sfxPlaying only when it was found. The Stop methods and IsMusicPlaying search
 * those lists by clip name.
 */
using System.Collections.Generic;
using Game.User;
using UnityEngine;
using Utils.Optimizations;

using Garmerel.Utils;

namespace Game.Managers
{
    public class AudioManager : Singleton<AudioManager>
	{
        #region Structures

        /// <summary>
        /// Pairs the source a clip was put on with that clip, so a later stop can find the source
        /// by clip name.
        /// </summary>
        struct AudioData
        {
            public AudioSource source;
            public AudioClip clip;
        }

        #endregion

        #region Non destroyable sources

        [Header("Non destroyable sources")]
		public AudioSource mainMusicSource;                         //	background music
		public AudioSource sfxSource;					            //	source for common sfx
		public AudioSource sfxBoostSource;				            //	source for boost sfx

        #endregion

        #region Resources

        [Header("Resources")]
		[SerializeField]
		private List<AudioClip> _sfxClips;
		[SerializeField]
		private List<AudioClip> _musicClips;

        #endregion

		//	list of currently playing objects
		private readonly List<AudioData> _musicPlaying = new List<AudioData>();
		private readonly List<AudioData> _sfxPlaying = new List<AudioData>();

        public void PlayMusic(string audioId, AudioSource audioSource = null, float volume = 0.8F)
        {
            // When music is turned off in local settings, the call does nothing and records
            // nothing.
            if (!LocalData.Instance.MusicEnable)
                return;

            // Requesting the music that is already tracked leaves it playing instead of restarting
            // it.
            if (IsMusicPlaying(audioId))
                return;

            if (_musicPlaying.Count > 0)
            {
                for (int i = 0; i < _musicPlaying.Count; i++)
                {
                    _musicPlaying[i].source.Stop();

                    _musicPlaying.RemoveAt(i);
                }
            }

            // Clip may be null when the name is not found; the source then plays no clip, and
            // nothing is tracked.
            AudioClip clip = FindClip(audioId, _musicClips);

            var newAudioData = new AudioData
            {
                clip = clip
            };

            // Without an explicit source, music plays on the shared main music source.
            if (audioSource == null)
                audioSource = mainMusicSource;

            newAudioData.source = audioSource;

            newAudioData.source.clip = newAudioData.clip;
            newAudioData.source.volume = volume;
            // Music always loops.
            newAudioData.source.loop = true;

            newAudioData.source.Play();

            if (clip != null)
                _musicPlaying.Add(newAudioData);
        }

        /// <summary>
        /// Returns true when a tracked music entry with that clip name was stopped. Entries whose
        /// source no longer exists are skipped.
        /// </summary>
        public bool StopMusic(string audioId)
        {
            bool result = false;

            for (int i = 0; i < _musicPlaying.Count; i++)
            {
                if (_musicPlaying[i].source != null)
                {
                    if (_musicPlaying[i].clip.name == audioId)
                    {
                        _musicPlaying[i].source.Stop();
                        _musicPlaying.RemoveAt(i);
                        result = true;
                    }
                }
            }

            return result;
        }

		/// <summary>
		/// Plays a named sound effect on the given source or on the shared sfx source. The clip
		/// loops only when isLooping is set.
		/// </summary>
		public void PlaySfx(string audioId, bool isLooping = false, AudioSource audioSource = null, float volume = 0.75F)
        {
            if (!LocalData.Instance.SoundEnable)
                return;

            // Entries on the shared sfx source are dropped from tracking because the new sound may
            // replace their clip, and so are those whose source is gone or no longer playing.
            if (_sfxPlaying.Count > 0)
            {
                for (int i = 0; i < _sfxPlaying.Count; i++)
                {
                    if (_sfxPlaying[i].source == sfxSource || _sfxPlaying[i].source == null || !_sfxPlaying[i].source.isPlaying)
                    {
                        // Decrementing i keeps the loop on the element that shifted into the
                        // removed slot.
                        _sfxPlaying.RemoveAt(i--);
                    }
                }
            }

		    var clip = FindClip(audioId, _sfxClips);

		    var newAudioData = new AudioData
		    {
                clip = clip
		    };

		    if (audioSource == null)                          
                audioSource = sfxSource;

            newAudioData.source = audioSource;

            newAudioData.source.clip = newAudioData.clip;
	        newAudioData.source.volume = volume;
		    newAudioData.source.loop = isLooping;

	        newAudioData.source.Play();

            if (clip != null)
                _sfxPlaying.Add(newAudioData);
		}

        /// <summary>
        /// Stops every tracked effect with that clip name and removes it, then reports whether any
        /// matched. Entries with a destroyed source are left in the list.
        /// </summary>
        public bool StopSfx(string audioId)
        {
            bool result = false;

            for (int i = 0; i < _sfxPlaying.Count; i++)
            {
                if (_sfxPlaying[i].source != null)
                {
                    if (_sfxPlaying[i].clip.name == audioId)
                    {
                        _sfxPlaying[i].source.Stop();
                        _sfxPlaying.RemoveAt(i--);
                        result = true;
                    }
                }
            }

            return result;
        }

		/// <summary>
		/// Linear search by name, so the first clip with a matching name wins. A miss logs a
		/// warning and returns null.
		/// </summary>
		private AudioClip FindClip(string audioId, List<AudioClip> clips)
		{
			for (int i = 0; i < clips.Count; i++)
			{
				if (clips[i].name == audioId)
				    return clips[i];
			}

			Debug.LogWarningFormat("Clip {0} not found ", audioId);

			return null;
		}

		/// <summary>
		/// Matches by clip name; a missing name is never tracked, so every entry has a clip.
		/// </summary>
		private bool IsMusicPlaying(string audioId)
		{
			for (int i = 0; i < _musicPlaying.Count; i++)
			{
				if (_musicPlaying[i].clip.name == audioId)
				    return true;
			}

			return false;
		}
	}
}
