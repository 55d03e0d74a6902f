#if UNITY_5_3
using UnityEngine.SceneManagement;
#endif
using UnityEngine;



namespace DeadlyRun.Tools
{
    public class LevelBorder : Photon.MonoBehaviour
    {
        public Color Color = Color.red;


        public float Y
        {
            get
            {
                return transform.position.y;
            }
        }

        public void OnDrawGizmos()
        {
            Gizmos.color = Color;
            Gizmos.DrawRay(transform.position, transform.right * int.MaxValue);
            Gizmos.DrawRay(transform.position, -transform.right*int.MaxValue);
        }
    }
}
