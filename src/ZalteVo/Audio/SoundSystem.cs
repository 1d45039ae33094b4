/*
 * Plays one background song through the AudioSource on this object and sound effects through a
 * pool of child AudioSources. Songs and effects are looked up by clip name in the songs and
 * sfxClips lists. Song volume and mute go straight to the song's source. Effect volume and mute
 * are kept in fields, pushed to every pooled source on change and copied to each new one. Awake
 * must run before any property or play method is used, because it fetches the song source and
 * creates the pool.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZalteVo.Audio
{
    [RequireComponent(typeof(AudioListener))]
    [RequireComponent(typeof(AudioSource))]
    public class SoundSystem : SingletonBehaviour<SoundSystem>
    {
        public List<AudioClip> songs;
        public List<AudioClip> sfxClips;
        public float volumnSong
        {
            get { return m_PlayingSong.volume; }
            set { m_PlayingSong.volume = value; }
        }
        public float volumnSFX
        {
            get { return m_VolumnSFX; }
            set
            {
                m_VolumnSFX = value;
                // Every pooled source is updated, including ones still playing, so a change is
                // heard at once.
                foreach (AudioSource source in m_PlayingSfxClips)
                {
                    source.volume = m_VolumnSFX;
                }
            }
        }
        public bool muteSong
        {
            get { return m_PlayingSong.mute; }
            set { m_PlayingSong.mute = value; }
        }
        public bool muteSFX
        {
            get { return m_IsMutedSFX; }
            set
            {
                m_IsMutedSFX = value;
                foreach (AudioSource source in m_PlayingSfxClips)
                {
                    source.mute = m_IsMutedSFX;
                }
            }
        }


        /// <summary>
        /// Serialized so the starting effect volume can be set in the inspector; InitSfx copies it
        /// onto each new source.
        /// </summary>
        [SerializeField]
        float m_VolumnSFX = 1;


        AudioSource m_PlayingSong;
        List<AudioSource> m_PlayingSfxClips;
        bool m_IsMutedSFX = false;


        protected override void Awake()
        {
            base.Awake();
            m_PlayingSfxClips = new List<AudioSource>();
            m_PlayingSong = GetComponent<AudioSource>();
        }



        public void PlaySong(string songName)
        {
            // The first clip with a matching name is used. If no clip matches, the current song
            // keeps playing unchanged.
            for (int i = 0; i < songs.Count; i++)
            {
                AudioClip clip = songs[i];
                if (clip.name == songName)
                {
                    m_PlayingSong.clip = clip;
                    m_PlayingSong.Play();
                    break;
                }
            }
        }

        public void PlaySFX(string sfxName)
        {
            AudioClip clip = null;
            for (int i = 0; i < sfxClips.Count; i++)
            {
                AudioClip testClip = sfxClips[i];
                if (testClip.name == sfxName)
                {
                    clip = testClip;
                    break;
                }
            }

            // Names not found in sfxClips play nothing.
            if (clip == null) { return; }

            var newSFX = InitSfx(transform, clip.name);
            newSFX.clip = clip;
            newSFX.Play();
        }

        public void PlaySFX(AudioClip targetClip)
        {
            AudioClip clip = null;
            for (int i = 0; i < sfxClips.Count; i++)
            {
                AudioClip testClip = sfxClips[i];
                // Matching is by name, so a different clip that shares a name with a listed clip
                // plays the listed clip.
                if (testClip.name == targetClip.name)
                {
                    clip = testClip;
                    break;
                }
            }

            // An unlisted clip is added to sfxClips, so later calls by name can find it.
            if (clip == null)
            {
                sfxClips.Add(targetClip);
                clip = targetClip;
            }

            var newSFX = InitSfx(transform, clip.name);
            newSFX.clip = clip;
            newSFX.Play();
        }

        /// <summary>
        /// Each play gets a child source whose effect has ended, or else a new child GameObject
        /// with the current volume and mute, tracked in m_PlayingSfxClips so later changes reach it.
        /// </summary>
        AudioSource InitSfx(Transform container, string name)
        {
            foreach (AudioSource sfx in m_PlayingSfxClips)
            {
                // Any pooled source that has finished is reused. The pool never shrinks, so its
                // size is the largest number of effects that have overlapped.
                if (!sfx.isPlaying)
                {
                    sfx.name = "SFX_" + name;
                    return sfx;
                }
            }
            var sfxObject = new GameObject("SFX_" + name);
            // New sources are children of the container.
            sfxObject.transform.SetParent(container.transform);
            var newSFX = sfxObject.AddComponent<AudioSource>();
            newSFX.volume = m_VolumnSFX;
            newSFX.mute = m_IsMutedSFX;
            m_PlayingSfxClips.Add(newSFX);
            return newSFX;
        }

    }

}
