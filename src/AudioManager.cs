using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager sharedInstance;

    [System.Serializable]
    public class Sound
    {
        public AudioClip clip;
        //Let's keep track of how many of each instance of sounds is playing, if there are too many at a time, then we won't play it
        [HideInInspector]
        public int simultaneousPlayCount;
    }
    [Header("SFX references")]
    public Sound[] deathSfx;

    [Header("Max number allowed of same sounds playing together")]
    public int maxSimultaneousSounds = 7;
    [Header("Music references")]
    public AudioClip[] winMusic;

    [Header("Audio Sources")]
    public AudioSource sfxAudioSrc;
    public AudioSource bgAudioSrc;

    private bool isAudioOn;
    /// <summary>
    /// A second copy destroys itself and returns before reading prefs, so the surviving instance
    /// keeps its state across scenes.
    /// </summary>
    void Awake()
    {
        if (sharedInstance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            sharedInstance = this;
            // DontDestroyOnLoad only works on root objects, so the manager is detached first.
            transform.parent = null;
            DontDestroyOnLoad(this.gameObject);
        }

        ReadSavedStatus();
    }

    /// <summary>
    /// A missing key defaults to 1, so audio starts on. Any stored value other than 1 means off.
    /// This is only read in Awake.
    /// </summary>
    private void ReadSavedStatus()
    {
        //if 1 audio is on, otherwise it's off
        int audio = PlayerPrefs.GetInt("AUDIO_STATUS", 1);
        if (audio == 1)
        {
            this.isAudioOn = true;
        }
        else
        {
            this.isAudioOn = false;
        }
    }

    public bool GetAudioStatus()
    {
        return isAudioOn;
    }

    public void PlayDeath()
    {
        if (deathSfx != null && deathSfx.Length > 0)
        {
            StartCoroutine(CRPlaySound(deathSfx[Random.Range(0, deathSfx.Length)]));
        }
        else
        {
            Debug.Log("INSERT WIN SFX!");
        }
    }



    /// <summary>
    /// musicIndex is 1-based: 1 plays winMusic[0], and the valid range is 1 to winMusic.Length.
    /// </summary>
    public void PlayBgMusic(int musicIndex)
    {
        musicIndex = musicIndex - 1;
        if (isAudioOn)
        { //if audio is on

            if (winMusic[musicIndex] != null)
            {
                bgAudioSrc.clip = winMusic[musicIndex];
                bgAudioSrc.Play();
            }
            else
            {
                Debug.Log("INSERT BG MUSIC!");
            }
        }
        else
        {
            bgAudioSrc.Stop();
        }
    }

    public void StopMusic()
    {
        bgAudioSrc.Stop();
    }

    /// <summary>
    /// While audio is off this does nothing and leaves the count untouched.
    /// </summary>
    IEnumerator CRPlaySound(Sound sound, bool autoScaleVolume = true, float maxVolumeScale = 1f)
    {//by default we auto-downscale the volume and have a max volume of 1
        if (isAudioOn)
        {//if audio is on
            // The check comes before the increment, so at most maxSimultaneousSounds copies are
            // counted at once.
            if (sound.simultaneousPlayCount >= maxSimultaneousSounds) //if there are too many of these sounds playing simultaneously, skip this
                yield break;
            else
                sound.simultaneousPlayCount += 1;

            //attempt at scaling down the volume automatically every time the clip is played, by calculating its scale in relation to the amount of same clips playing
            float currentVolume = maxVolumeScale;
            if (autoScaleVolume && sound.simultaneousPlayCount > 0)
            {
                // For example, the third overlapping copy plays at 1/3 volume.
                currentVolume = currentVolume / sound.simultaneousPlayCount;
            }

            //Play the clip at the scaled volume
            sfxAudioSrc.PlayOneShot(sound.clip, currentVolume);

            //Count the sound as playing for most of its clip length
            float volumeReduceStep = sound.clip.length * 0.7f;

            // A 2 s clip frees its slot after 1.4 s, so its tail may overlap a newly started copy.
            yield return new WaitForSeconds(volumeReduceStep);

            sound.simultaneousPlayCount -= 1;
        }
    }


}
