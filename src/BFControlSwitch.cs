/*
 * Keeps the paired on/off toggles for sound and music in step with the player profile and applies
 * changes to audio. Init must run before any handler, because it caches the profile the handlers
 * write to. Music is changed through FHAudioManager muting, and sound through NGUI's global
 * soundVolume.
 */
using UnityEngine;

public class BFControlSwitch : MonoBehaviour
{
    public UIToggle soundOn;
    public UIToggle soundOff;
    public UIToggle musicOn;
    public UIToggle musicOff;
	
	private FHPlayerProfile profile;

	void Start () 
    {
	}

    public void Init()
    {
        // Until this runs, profile is null and every On*Sound and On*Music handler would fail.
        profile = SingletonMono<FHPlayerProfile>.instance;

        if (profile.music)
        {
            EnableMusic(true);
        }
        else
        {
            EnableMusic(false);
        }

        if (profile.sound)
        {
            EnableSound(true);
        }
        else
        {
            EnableSound(false);
        }
    }

    // Update is called once per frame
    void Update () 
    {
	}

    void EnableMusic(bool enable)
    {
        // Only one toggle of the pair is set true; neither is ever set false here.
        if (enable)
        {
            musicOn.value = true;
        }
        else
        {
            musicOff.value = true;
        }
    }

    void EnableSound(bool enable)
    {
        if (enable)
        {
            soundOn.value = true;
        }
        else
        {
            soundOff.value = true;
        }
    }

    public void OnDisableMusic()
    {
        // The profile flag changes together with the toggle and the mute state, so Init shows the
        // same state next time.
        profile.music = false;
        EnableMusic(false);
		SingletonMono<FHAudioManager>.instance.MuteMusic(true);
    }

    public void OnEnableMusic()
    {
        profile.music = true;
        EnableMusic(true);
		SingletonMono<FHAudioManager>.instance.MuteMusic(false);
    }

    public void OnDisableSound()
    {
        Debug.LogWarning("on disable sound");
        profile.sound = false;
        // Zero silences NGUI sounds; OnEnableSound restores full volume 1.
        NGUITools.soundVolume = 0;
        EnableSound(false);
    }

    public void OnEnableSound()
    {
        Debug.LogWarning("on enable sound");

        profile.sound = true;
        NGUITools.soundVolume = 1;
        EnableSound(true);
    }
}
