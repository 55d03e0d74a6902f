using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Components
{
    /// <summary>
    /// The countdown's sounds: a tick for each number and the start sound for "GO!".
    /// </summary>
    public class CountdownSound : MonoBehaviour
    {
        [SerializeField, EditorAssigned, UsedImplicitly] private AudioSource tickSound;
        [SerializeField, EditorAssigned, UsedImplicitly] private AudioSource runSound;

        public void PlayTick()
        {
            tickSound.Play();
        }

        public void PlayRun()
        {
            runSound.Play();
        }
    }
}
