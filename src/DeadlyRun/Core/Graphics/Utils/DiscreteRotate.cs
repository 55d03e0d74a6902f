/*
 * Spins the object about the negative Z axis in jumps of 360/parts degrees, one jump every period
 * seconds; the defaults give 45° every 0.1 s, a full turn in 0.8 s.
 */
using UnityEngine;

namespace DeadlyRun.Core.Graphics.Utils
{
    public class DiscreteRotate : MonoBehaviour
    {
        [SerializeField] private float period = 0.1f;
        [SerializeField] private int parts = 8;

        private float updTime;

        public void Update()
        {
            if (Time.time > updTime)
            { 
                updTime = Time.time + period;
                gameObject.transform.Rotate(-Vector3.forward * 360f / parts);
            }
        }
    }
}
