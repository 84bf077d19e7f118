/*
 * Loads a clip by name from Resources/Sounds and plays it on this object's AudioSource; an unknown
 * name only logs an error.
 */
using UnityEngine;

namespace Assets.Scripts.Common
{
    public class PlaySound : MonoBehaviour
    {
        private AudioClip _clip;

        public void Play(string str)
        {
            _clip = (AudioClip)Resources.Load("Sounds/" + str, typeof(AudioClip));
            if (_clip == null)
            {
                Debug.LogError("Sounds/" + str);
                return;
            }
            AudioSource au = gameObject.GetComponent<AudioSource>();
            // The AudioSource is added on first use and reused afterwards, so each call replaces
            // and restarts whatever clip was playing.
            if (au == null)
            {
                au = gameObject.AddComponent<AudioSource>();
            }
            au.clip = _clip;
            au.Play();
        }
    }
}
