/*
 * Plays the game's music and sound effects from one list of clips, using AudioSources that Start
 * adds to this GameObject: one main background source, three looping sources for extra background
 * tracks, one for the candy-drop clip and one shared source for one-shot effects. Music changes go
 * through coroutines that step the volume each frame before clips are swapped or paused. Playback
 * checks GameSetting's music or sound flag first. Start must run before any play method, because
 * the sources are null until then.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class SoundController : Singleton<SoundController>
{
    const string TAG = "[SoundController] ";

    /// <summary>
    /// Indexed by number throughout, with index 4 used as the candy-drop clip. The list must hold
    /// at least 63 clips, since index 62 is the highest used here.
    /// </summary>
    public List<AudioClip> audioClips;
    private AudioSource audioSourceBackground;
    private AudioSource audioSourceCandyDrop;
    private AudioSource mAudioSource;
    private List<AudioSource> listAudioSourceForOtherBM;
    private AudioClip bgmPlaying;
    /// <summary>
    /// Handle to the fade started by pauseBackgroundMusic, kept so the resume methods can stop it
    /// before it pauses the source.
    /// </summary>
    private Coroutine backgrounFadeOut;
    // Use this for initialization
    void Start()
    {
        audioSourceBackground = createAudioSource();
        audioSourceBackground.loop = true;
        listAudioSourceForOtherBM = new List<AudioSource>();
        // Three extra sources to start with; playBackgroundMusic2 adds more when all of them are
        // busy.
        for (int i = 0; i < 3; i++)
        {
            AudioSource item = createAudioSource();
            item.loop = true;
            listAudioSourceForOtherBM.Add(item);
        }
        audioSourceCandyDrop = createAudioSource();
        audioSourceCandyDrop.clip = audioClips[4];
        mAudioSource = createAudioSource();
    }
    public void playBackgroundMusic(int index, bool loop = true)
    {
        // StopAllCoroutines ends every coroutine on this component before a new fade starts,
        // including running fades, the delayed loop and the environment-sound loop. Asking for the
        // clip already on the main source does nothing more.
        StopAllCoroutines();
        if (audioSourceBackground.clip != audioClips[index])
        {
            // Fades the current track to 0 over 0.8 s, then swaps the clip. With music off the
            // clip is still swapped but not played, and the volume stays where the fade left it.
            StartCoroutine(fadeOut(audioSourceBackground, 0.8f, () =>
            {
                audioSourceBackground.clip = audioClips[index];
                if (GameSetting.Instance.MusicEnable)
                {
                    audioSourceBackground.loop = loop;
                    audioSourceBackground.volume = 1f;
                    audioSourceBackground.Play();
                }
            }));
        }
    }
    /// <summary>
    /// Plays the clip once, then repeats it with a 2 s gap each time it ends, fading each play in
    /// through _delayAfterDone.
    /// </summary>
    public void playBackgroundMusicDelayLoop(int index)
    {
        StopAllCoroutines();
        if (audioSourceBackground.clip != audioClips[index])
        {
            StartCoroutine(fadeOut(audioSourceBackground, 0.8f, () =>
            {
                audioSourceBackground.clip = audioClips[index];
                if (GameSetting.Instance.MusicEnable)
                {
                    // Stopping first means _delayAfterDone does not wait for the old playback to
                    // end, so the first play comes 2 s after the fade.
                    audioSourceBackground.Stop();
                    StartCoroutine(_delayAfterDone(audioSourceBackground, 2f));
                }
            }));
            
        }
    }

    /// <summary>
    /// Waits for the source to finish, waits timeDelay seconds, then plays the clip once from
    /// silence with a 0.8 s fade-in. It then runs itself again, so the cycle repeats until music is
    /// disabled at the start of a round or the coroutine is stopped.
    /// </summary>
    IEnumerator _delayAfterDone(AudioSource audioSource, float timeDelay)
    {
        if (GameSetting.Instance.MusicEnable)
        {
            while (audioSource.isPlaying)
            {
                yield return null;
            }

            yield return new WaitForSeconds(timeDelay);
            audioSource.volume = 0;
            audioSource.loop = false;
            audioSource.Play();
            yield return fadeIn(audioSource, 0.8f, () =>
            {
            }, 1f);
            yield return _delayAfterDone(audioSource, timeDelay);
        }
    }
    public AudioSource playBackgroundMusic2(int index)
    {
        // Fades the main source and every playing extra source down to 0.5, not to silence.
        fadeOutAllBM(0.5f, true);
        AudioSource selectAudioSource;
        // Takes the first idle extra source. While scanning, a busy source already playing the
        // requested clip is muted, but sources after the idle one are not checked. A muted source
        // still counts as playing, so it is not picked as idle later.
        for (int i = 0; i < listAudioSourceForOtherBM.Count; i++)
        {
            selectAudioSource = listAudioSourceForOtherBM[i];
            if (!selectAudioSource.isPlaying)
            {
                selectAudioSource.clip = audioClips[index];
                if (GameSetting.Instance.MusicEnable)
                {
                    selectAudioSource.volume = 1f;
                    selectAudioSource.Play();
                }
                return selectAudioSource;
            }
            else
            {
                if (selectAudioSource.clip == audioClips[index])
                {
                    selectAudioSource.volume = 0f;
                }
            }
        }
        // All extra sources are busy, so a new looping source is added and kept; the list grows
        // with each such call.
        selectAudioSource = createAudioSource();
        selectAudioSource.clip = audioClips[index];
        selectAudioSource.loop = true;
        if (GameSetting.Instance.MusicEnable)
        {
            selectAudioSource.Play();
        }
        listAudioSourceForOtherBM.Add(selectAudioSource);
        return selectAudioSource;
    }
    /// <summary>
    /// True while any extra source is playing, even one muted to volume 0.
    /// </summary>
    public bool isPlayOtherBM()
    {
        for (int i = 0; i < listAudioSourceForOtherBM.Count; i++)
        {
            if (listAudioSourceForOtherBM[i].isPlaying)
            {
                return true;
            }
        }
        return false;
    }
    public void fadeOutAllBM(float volume = 0, bool isFadeOutMainBM = true)
    {
        if (isFadeOutMainBM)
            StartCoroutine(fadeOut(audioSourceBackground, 0.8f, null, volume));
        for (int i = 0; i < listAudioSourceForOtherBM.Count; i++)
        {
            if (listAudioSourceForOtherBM[i].clip != null && listAudioSourceForOtherBM[i].isPlaying)
            {
                StartCoroutine(fadeOut(listAudioSourceForOtherBM[i], 0.8f, null, volume));
            }
        }
    }
    /// <summary>
    /// Lowers the volume by startingVolume divided by duration per second, so reaching zero takes
    /// about duration seconds whatever the start. Example: from 1 over 0.8 s at 60 frames per
    /// second, each frame drops about 0.021, about 48 frames. The loop ends once volume is at or
    /// below the target, and a null source goes straight to the callback.
    /// </summary>
    IEnumerator fadeOut(AudioSource audioSource, float duration, Action onComplete, float volume = 0)
    {
        float startingVolume = 0;
        if (audioSource != null)
        {
            startingVolume = audioSource.volume;
        }
        while (audioSource != null && audioSource.volume > volume)
        {
            audioSource.volume -= Time.deltaTime * startingVolume / duration;
            yield return null;
        }

        AppManager.SafeCall(onComplete);
    }
    /// <summary>
    /// Starts from volume 0 and rises by 1 divided by duration per second, so a target of 1 takes
    /// duration seconds and 0.5 takes half that. With music disabled the volume stays at 0 and the
    /// callback runs at once.
    /// </summary>
    IEnumerator fadeIn(AudioSource audioSource, float duration, Action onComplete, float volume = 1)
    {
        float speed = 1;
        if (audioSource != null)
        {
            audioSource.volume = 0;
        }
        if (GameSetting.Instance.MusicEnable)
        {
            while (audioSource != null && audioSource.volume < volume)
            {
                audioSource.volume += Time.deltaTime * speed / duration;
                yield return null;
            }
        }

        AppManager.SafeCall(onComplete);
    }

    public void stopBackgroundMusic()
    {
        audioSourceBackground.Stop();
    }

    public void pauseBackgroundMusic()
    {
        // Remembers the clip so resume can tell whether to unpause it or to start a different clip
        // set in the meantime.
        bgmPlaying = audioSourceBackground.clip;
        backgrounFadeOut = StartCoroutine(fadeOut(audioSourceBackground, 1f, () =>
        {
            audioSourceBackground.Pause();
        }));
    }

    public void resumeBackgroundMusic()
    {
        if (backgrounFadeOut != null)
            StopCoroutine(backgrounFadeOut);
        // Full volume is restored only when music is enabled.
        if (GameSetting.Instance.MusicEnable)
            audioSourceBackground.volume = 1f;
        if (audioSourceBackground.clip == bgmPlaying)
        {
            audioSourceBackground.UnPause();
        }
        else
        {
            audioSourceBackground.Play();
        }

    }
    /// <summary>
    /// Like resumeBackgroundMusic but leaves the volume untouched, so a track faded by
    /// pauseBackgroundMusic stays at that level.
    /// </summary>
    public void backToBackgroundMusic()
    {
        if (backgrounFadeOut != null)
            StopCoroutine(backgrounFadeOut);
        if (audioSourceBackground.clip == bgmPlaying)
        {
            audioSourceBackground.UnPause();
        }
        else
        {
            audioSourceBackground.Play();
        }
    }

    public void playSoundCandyDrop()
    {
        if (!GameSetting.Instance.SoundEnable)
            return;

        // A drop that arrives while the clip is still playing is ignored, so repeated drops never
        // stack.
        if (!audioSourceCandyDrop.isPlaying)
            audioSourceCandyDrop.Play();
    }
    public void playSoundMatch3()
    {
        // The integer Random.Range excludes its upper bound, so one of clips 6 to 10 is picked.
        playSound(UnityEngine.Random.Range(6, 11));
    }

    public void playDialogSound()
    {
        playSound(17);
    }
    public void playButtonSound()
    {
        playSound(62);
    }

    public void playSound(int index)
    {
        if (!GameSetting.Instance.SoundEnable)
            return;
        // PlayOneShot lets several effects overlap on this one source.
        mAudioSource.PlayOneShot(audioClips[index], 1f);
    }

    private AudioSource createAudioSource()
    {
        // Each call adds another AudioSource to this GameObject, and none are ever removed here.
        AudioSource ins_AudioSource = gameObject.AddComponent<AudioSource>();
        ins_AudioSource.playOnAwake = false;
        return ins_AudioSource;
    }

    public void playEnviromentSound()
    {
        // Each call starts another loop. All loops share the one flag, so stopEnviromentSound ends
        // them all, each after its current wait.
        enableEnviromentSound = true;
        StartCoroutine(_EnviromentSoundProcess());
    }

    public void stopEnviromentSound()
    {
        enableEnviromentSound = false;
    }

    private bool enableEnviromentSound = true;

    IEnumerator _EnviromentSoundProcess()
    {
        int min = 48;
        int max = 51;
        int rand = 0;

        while (enableEnviromentSound)
        {
            // Picks clip 48, 49 or 50, then waits 10 to 14 seconds before the next.
            rand = UnityEngine.Random.Range(min, max);
            playSound(rand);
            yield return new WaitForSeconds(UnityEngine.Random.Range(10, 15));
        }
    }


}
