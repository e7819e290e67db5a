using UnityEngine;

/// <summary>
/// Plays "Sounds/&lt;name&gt;" clips: effects while Player.main.SoundOpen is 0, the looping
/// background music while MusicOpen is 0.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    private AudioSource bgSource;
    private AudioSource soundSource;

    public void Init()
    {
        Instance = this;
        bgSource = gameObject.AddComponent<AudioSource>();
        bgSource.loop = true;
        soundSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Plays the clip once on the effects AudioSource, in place of the effect playing.
    /// </summary>
    public void PlaySound(string name, float pitch = 1)
    {
        if (Player.main.SoundOpen != 0)
        {
            return;
        }
        ResourceManager.LoadRes("Sounds/" + name, (args) =>
        {
            AudioClip clip = args[0] as AudioClip;
            if (clip == null)
            {
                return;
            }
            soundSource.clip = clip;
            soundSource.pitch = pitch;
            soundSource.Play();
        });
    }

    /// <summary>
    /// Loops the clip unless music is off; the clip already playing is not restarted.
    /// </summary>
    public void PlayBGSound(string name)
    {
        if (Player.main.MusicOpen != 0)
        {
            return;
        }
        ResourceManager.LoadRes("Sounds/" + name, (args) =>
        {
            AudioClip clip = args[0] as AudioClip;
            if (clip == null || (bgSource.clip == clip && bgSource.isPlaying))
            {
                return;
            }
            bgSource.clip = clip;
            bgSource.loop = true;
            bgSource.Play();
        });
    }

    public void StopBGSound()
    {
        if (bgSource != null)
        {
            bgSource.Stop();
        }
    }
}
