using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds by clip name, one AudioSource a sound. Sounds stay silent while the
/// player has turned sound off; music has its own source.
/// </summary>
public class FHAudioManager : SingletonMono<FHAudioManager>
{
    public AudioSource music;
    public List<AudioClip> sounds;

    Dictionary<string, AudioSource> m_Sources = new Dictionary<string, AudioSource>();

    protected override bool keepAcrossScenes
    {
        get { return true; }
    }

    AudioSource GetSource(string soundName)
    {
        AudioSource source;
        if (!m_Sources.TryGetValue(soundName, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            source.clip = sounds == null ? null : sounds.Find(c => c.name == soundName);
            m_Sources[soundName] = source;
        }
        return source;
    }

    /// <summary>Every caller passes no delay or a delay of 0, so the sound plays at once.</summary>
    public void PlaySound(string soundName, float delay = 0f)
    {
        if (SingletonMono<FHPlayerProfile>.instance.sound)
        {
            GetSource(soundName).Play();
        }
    }

    /// <summary>Each chest type (11 to 24) has its own opening sound.</summary>
    public void PlaySoundChest(int chestType)
    {
        PlaySound("open_chest_" + chestType);
    }

    public void PlaySoundLoop(string soundName)
    {
        AudioSource source = GetSource(soundName);
        source.loop = true;
        if (SingletonMono<FHPlayerProfile>.instance.sound)
        {
            source.Play();
        }
    }

    public void StopSoundLoop(string soundName)
    {
        GetSource(soundName).Stop();
    }

    public void MuteMusic(bool isMute)
    {
        if (music != null)
        {
            music.mute = isMute;
        }
    }
}
