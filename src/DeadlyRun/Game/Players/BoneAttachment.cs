/*
 * Holds placement data for something attached to a bone: offset, scale, rotation, bone id and a
 * skin-hiding flag.
 */
using UnityEngine;

namespace DeadlyRun.Game.Players {
    public class BoneAttachment : MonoBehaviour {
        public Vector3 offset;
        public Vector3 scale;
        public Quaternion rotation;
        public int boneId;
        
        public bool HidesSkin;
    }
}
