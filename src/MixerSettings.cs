using DeadlyRun.Core.Players;
using DeadlyRun.Utils;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Applies the player's sound and music switches from Profile.Settings to the game's audio:
/// the music source and the volume the sound effects read.
/// </summary>
public class MixerSettings : GameGlobalMonoBehaviour<MixerSettings>
{
    [SerializeField] [EditorAssigned] private AudioSource music;

    public static float SfxVolume { get; private set; } = 1f;

    protected override void Init()
    {
        ApplySettings();
    }

    public void ApplySettings()
    {
        SfxVolume = Profile.Settings.SfxEnabled ? 1f : 0f;
        music.volume = Profile.Settings.MusicEnabled ? 1f : 0f;
    }

    /// <summary>
    /// Music and sounds fade to silence over the duration, as the screen fades out.
    /// </summary>
    public void FadeOut(float duration)
    {
        DOTween.To(() => music.volume, value => music.volume = value, 0f, duration);
        DOTween.To(() => SfxVolume, value => SfxVolume = value, 0f, duration);
    }

    public void StartMusic()
    {
        ApplySettings();
        music.Play();
    }
}
