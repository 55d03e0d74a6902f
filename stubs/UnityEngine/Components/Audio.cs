// Engine stand-in: UnityEngine.AudioSource and AudioClip. Nothing is played: a source holds its
// settings and whether it was told to play.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        public bool mute { get; set; }

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void PlayDelayed(float delay) => isPlaying = true;

        public void PlayOneShot(AudioClip oneShot) => isPlaying = true;

        public void PlayOneShot(AudioClip oneShot, float volumeScale) => isPlaying = true;

        public void Stop() => isPlaying = false;
    }
}
