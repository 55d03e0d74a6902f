/*
 * Turns a particle system on or off.
 */
using UnityEngine;

public class ParticleSwitch : MonoBehaviour {
    public ParticleSystem ps;

    public void Switch( bool on ) {
        if ( on ) {
            ps.Play();
        } else {
            // Clearing before stopping removes live particles at once instead of letting them
            // finish.
            ps.Clear();
            ps.Stop();
        }
    }
}
