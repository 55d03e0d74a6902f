using DeadlyRun.Core.Players;
using DeadlyRun.Utils;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Applies the player's sound and music switches from Profile.Settings to the game's audio:
/// the music source and the other sound sources.
/// </summary>
public class MixerSettings : GameGlobalMonoBehaviour<MixerSettings>
{
    [SerializeField] [EditorAssigned] private AudioSource music;

    protected override void Init()
    {
        ApplySettings();
    }

    /// <summary>
    /// The music switch sets the music's volume; the sound switch mutes every other source in the
    /// scene.
    /// </summary>
    public void ApplySettings()
    {
        music.volume = Profile.Settings.MusicEnabled ? 1f : 0f;
        foreach (var source in FindObjectsOfType<AudioSource>())
        {
            if (source != music)
                source.mute = !Profile.Settings.SfxEnabled;
        }
    }

    /// <summary>
    /// The music fades to silence over the duration, as the screen fades out.
    /// </summary>
    public void FadeOut(float duration)
    {
        DOTween.To(() => music.volume, value => music.volume = value, 0f, duration);
    }

    public void StartMusic()
    {
        ApplySettings();
        music.Play();
    }
}
