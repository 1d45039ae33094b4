/*
 * Plays clip once through the SoundSystem singleton after delay seconds. Timing starts from Start
 * when playOn is Start.
 */
using UnityEngine;

namespace ZalteVo.Audio
{
    public class SoundEffect : MonoBehaviour
    {

        public AudioClip clip;
        public float delay;
        public enum PlayOn
        {
            Start,
        }
        public PlayOn playOn;

        bool m_StartPlay;
        float m_CurrentTime;


        void Start()
        {
            if (playOn == PlayOn.Start)
            {
                m_StartPlay = true;
            }
        }

        void Update()
        {
            if (m_StartPlay)
            {
                m_CurrentTime += Time.deltaTime;

                // The comparison is strict, so a delay of 0 plays on the first Update with a
                // positive deltaTime.
                if (m_CurrentTime > delay)
                {
                    SingletonBehaviour<SoundSystem>.instance.PlaySFX(clip);
                    // Clearing the flag makes the effect one-shot.
                    m_StartPlay = false;
                }
            }
        }

    }
}
