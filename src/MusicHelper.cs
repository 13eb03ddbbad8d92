/*
 * Plays, pauses, stops and sets the volume of one AudioSource assigned in the Inspector. Each
 * control method acts only when the source's playing state makes the action meaningful.
 */
using UnityEngine;

/// <summary>
/// 背景声音
/// </summary>
public class MusicHelper : MonoBehaviour
{
    public AudioSource music;
    /// <summary>
    /// Start sets this to 0.5, but it is copied to the AudioSource only by SetVolume while music is
    /// playing.
    /// </summary>
    public float musicVolume;

    void Start()
    {
        // 设置音乐音量
        musicVolume = 0.5f;
    }

    /// <summary>
    /// 播放声音
    /// </summary>
    public void PlayMusic()
    {
        if (!music.isPlaying)
        {
            music.Play();
        }
    }

    /// <summary>
    /// 停止播放
    /// </summary>
    public void StopMusic()
    {
        if (music.isPlaying)
        {
            music.Stop();
        }
    }

    /// <summary>
    /// 暂停声音
    /// </summary>
    public void PauseMusic()
    {
        if (music.isPlaying)
        {
            music.Pause();
        }
    }

    /// <summary>
    /// 设置背景声音音量
    /// </summary>
    /// <param name="volume"></param>
    public void SetVolume(float volume)
    {
        musicVolume = volume;
        // While not playing, the value is only stored; PlayMusic does not apply it.
        if (music.isPlaying)
        {
            music.volume = musicVolume;
        }
    }

}
