/*
 * Plays the game's effects and background music on two separate audio sources, checking the
 * profile's sound and music switches in Globals on each request. Effects are looked up by type in
 * listSounds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Paradigm
{
    public class CoreSound : MonoBehaviour
    {
        public enum TTypeSound
        {
            None,
            Click,
            Enter,
            Exit,
            Switch,
            SwitchGravity,
            StartHook,
            EndHook,
            Running,
            Money,
            Hit,
            Death,
            BuySkin
        }
        public enum TType
        {
            Sounds,
            Musics
        }

        [System.Serializable]
        public class DataSound
        {
            public TTypeSound type;
            public AudioClip clip;
        }

        [Header("Data")]
        public AudioSource sourceSounds;
        public AudioSource sourceMusics;
        public List<DataSound> listSounds = new List<DataSound>();

        /// <summary>
        /// Musics start the background music; sounds play only while sound is on.
        /// </summary>
        public void PlayOneShot(TTypeSound type, TType typeSource = TType.Sounds)
        {
            // For Musics the sound type is ignored, and only the profile's music switch decides
            // whether the music plays or stops.
            if (typeSource == TType.Musics)
            {
                BackgroundMusic(Singleton<Globals>.Instance.coreProfile.musicMode);
                return;
            }
            if (!Singleton<Globals>.Instance.coreProfile.soundMode)
            {
                return;
            }
            // The first entry with a matching type is played, and a type with no entry plays
            // nothing.
            foreach (DataSound cell in listSounds)
            {
                if (cell.type == type)
                {
                    sourceSounds.PlayOneShot(cell.clip);
                    return;
                }
            }
        }

        public void BackgroundMusic(bool state)
        {
            if (!state)
            {
                sourceMusics.Stop();
            }
            else if (!sourceMusics.isPlaying)
            {
                // Music is started only when it is not already playing, so repeated calls do not
                // restart the track.
                sourceMusics.Play();
            }
        }
    }
}
