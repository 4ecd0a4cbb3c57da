// Stands in for the Unity engine, which cannot be had here: plain stand-ins for the renderer, the
// animator, sound, UI text and the ad network, which keep their values or print what they do.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A view of the scene; nothing is drawn here.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }

    /// <summary>
    /// Keeps the parameters it is given; nothing is animated here.
    /// </summary>
    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }
    }

    /// <summary>
    /// A sound, known by its name only.
    /// </summary>
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Prints what plays at what volume.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool loop;

        private float level = 1f;

        private bool playing;

        public float volume
        {
            get { return level; }
            set
            {
                level = value;
                if (playing)
                {
                    Play();
                }
            }
        }

        public void Play()
        {
            playing = true;
            Debug.Log("[audio] " + clip.name + (loop ? " loops" : " plays") + " at volume " + level);
        }

        public void PlayOneShot(AudioClip sound, float volumeScale)
        {
            Debug.Log("[audio] " + sound.name + " plays at volume " + level * volumeScale);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>
    /// The ad network: no ads can be fetched here, so showing one prints that it was shown.
    /// </summary>
    public static class Advertisement
    {
        public static void Show()
        {
            Debug.Log("[ad] interstitial shown");
        }
    }
}
