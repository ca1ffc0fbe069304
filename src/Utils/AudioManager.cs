/*
 * Plays music and sound effects by name. Awake adds an AudioSource for each Sound on this
 * GameObject, with music looping by default. It stores the first instance in a static
 * ActiveInstance, which Update fills again if it becomes null. PlayMusic and PlaySFX set looping
 * and play every entry whose name matches, and log a message when none does.
 */
using UnityEngine;

namespace Utils
{
    public class AudioManager : MonoBehaviour
    {
        [System.Serializable]
        public class Sound
        {
            /// <summary>
            /// Lookup key for PlayMusic and PlaySFX, matched by exact, case-sensitive string
            /// equality.
            /// </summary>
            public string name;
            public AudioSource _audioSource;
            public AudioClip _audioClip;
        }

        public Sound[] musicArray; //array to store all the music sounds that will play through out the game
        public Sound[] soundArray; //array to store all the SFX that will play

        private static AudioManager activeInstance;
        public static AudioManager ActiveInstance => activeInstance;

        private void Awake()
        {
            // Only the first AudioManager to wake takes the static slot; later ones still build
            // their own sources but are not reachable through ActiveInstance.
            if (activeInstance == null)
            {
                activeInstance = this;
            }
            InitializeMusic();
            InitializeSFX();
        }

        void Update()
        {
            // Unity's overloaded == treats a destroyed object as null, so this takes the slot over
            // once the previous holder is gone.
            if(activeInstance == null)
                activeInstance = this;
        }

        private void InitializeMusic()
        {
            foreach (Sound sound in musicArray)
            {
                //creates an audio source component on the gameObject
                sound._audioSource = gameObject.AddComponent<AudioSource>();
                sound._audioSource.clip = sound._audioClip;
                // This default is overwritten anyway, since PlayMusic sets loop from its argument
                // before playing.
                sound._audioSource.loop = true;
            }
        }

        private void InitializeSFX()
        {
            foreach (Sound sound in soundArray)
            {
                //creates an audio source component on the gameObject
                sound._audioSource = gameObject.AddComponent<AudioSource>();
                sound._audioSource.clip = sound._audioClip;
            }
        }

        public void PlayMusic(string name, bool loop)
        {
            bool found = false;
            foreach (Sound sound in musicArray)
            {
                // The search doesn't stop at a match, so every entry sharing the name plays.
                if (sound.name == name)
                {
                    sound._audioSource.loop = loop;
                    // Each play resets the track's volume to 0.15, replacing whatever the source
                    // had before.
                    sound._audioSource.volume = 0.15f;
                    sound._audioSource.Play();
                    found = true;
                }
            }
            if (!found)
            {
                Debug.Log("ERROR: Music name not found!");
            }
        }

        public void PlaySFX(string name, bool loop)
        {
            bool found = false;
            foreach (Sound sound in soundArray)
            {
                if (sound.name == name) //checks in the array for the string name given
                {
                    sound._audioSource.loop = loop;
                    sound._audioSource.Play();
                    found = true;
                }
            }
            if (!found)
            {
                Debug.Log("ERROR: Sound name not found!: " + name);
            }
        }
    }
}
