/*
 * Holds a character's bone table and the head, jaw and skin sprite renderers, and puts clothing
 * and attachments on it. Attachments are matched to bones by id, parented and placed with their
 * own offset, scale and rotation, and may hide the bone's skin; removing clothes of a type
 * destroys them and restores skin they hid. Also recolors skin, swaps head sprites, clones the
 * head for UI display and picks random bones for effects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Configs;
using DeadlyRun.Tools;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.Game.Players
{
    [RequireComponent(typeof(Animator))]
    public class Skeleton : MonoBehaviour
    {
        [SerializeField, UsedImplicitly] private Bone[] bones;
        [SerializeField, UsedImplicitly, EditorAssigned] private SpriteRenderer head;
        [SerializeField, UsedImplicitly, EditorAssigned] private SpriteRenderer jaw;
        [SerializeField, UsedImplicitly, EditorAssigned] private List<SpriteRenderer> skin;
        [SerializeField, UsedImplicitly, EditorAssigned] private GameObject headJoint;
        public Transform HeadTransform => headJoint.transform;

        void Awake()
        {
            // Puts every child on this object's layer so the whole rig renders and collides alike.
            foreach (var item in GetComponentsInChildren<Transform>())
                item.gameObject.layer = gameObject.layer;
        }

        public GameObject Head
        {
            get
            {
                // Each read makes a new copy of the head joint, moved to the UI layer and the
                // OverUI sorting layer; the caller owns the copy.
                var go = Instantiate(headJoint, Vector3.zero, headJoint.transform.rotation);
                var renderers = go.GetComponentsInChildren<SpriteRenderer>();
                foreach (var it in renderers)
                {
                    it.sortingLayerID = SortingLayer.NameToID("OverUI");
                    it.gameObject.layer = LayerMask.NameToLayer("UI");
                }
                return go;
            }
        }

        public void UpdateHead(Sprite head, Sprite jaw)
        {
            this.head.sprite = head;
            this.jaw.sprite = jaw;
        }

        public void UpdateSkinColor(Color color)
        {
            foreach (var it in skin)
            {
                it.color = color;
            }
        }

        public void RemoveAllClothes()
        {
            // Clears the five cloth types one by one, each restoring any skin that type hid.
            RemoveClothFromSkeleton(ClothType.Hat);
            RemoveClothFromSkeleton(ClothType.Shoes);
            RemoveClothFromSkeleton(ClothType.Top);
            RemoveClothFromSkeleton(ClothType.Gloves);
            RemoveClothFromSkeleton(ClothType.Pants);
        }

        private SkeletonJoint GetBoneForId(int id)
        {
            // Returns null when no bone has this id.
            var bone = bones.FirstOrDefault(it => it.Id == id);
            return bone?.Joint;
        }

        public Bone GetBone(GameObject obj)
        {
            return bones.FirstOrDefault(it => it.Joint.gameObject == obj);
        }

        public void AttachToSkeleton(BoneAttachment item)
        {
            if (item == null)
            {
                return;
            }

            // GetComponentsInChildren includes the item itself, so both the root and any nested
            // attachments are placed.
            var attachments = item.GetComponentsInChildren<BoneAttachment>();
            
            foreach (var att in attachments)
            {
                att.GetComponent<SpriteRenderer>().sortingLayerID = SortingLayer.NameToID("Zombie");
                AttachSingleItem(att);
            }
        }

        public void RemoveClothFromSkeleton(ClothType clothType)
        {
            var clothes = transform.GetComponentsInChildren<Cloth>();
            // Only clothes of the given type are touched; skin is restored before the object is
            // destroyed.
            foreach (var cloth in clothes.Where(it => it.data.clothType == clothType))
            {
                if (cloth.HidesSkin)
                {
                    GetBoneForId(cloth.boneId).RestoreSkin();
                }

                Destroy(cloth.gameObject);
            }
        }
        
        private void AttachSingleItem(BoneAttachment attachment)
        {
            var bone = GetBoneForId(attachment.boneId);
            if (attachment.HidesSkin)
            {
                bone.HideSkin();
            }

            var t = attachment.transform;
            // Scale is set to one before parenting and the stored values are applied afterwards,
            // so the placement is exactly the attachment's own offset, scale and rotation under
            // the bone.
            t.localScale = Vector3.one;
            t.SetParent(bone.transform);
            t.localPosition = attachment.offset;
            t.localScale = attachment.scale;
            t.localRotation = attachment.rotation;
        }

        public IEnumerable<Transform> GetRandomBoneTransforms(int count)
        {
            // Shuffles all bone indexes and yields the first count; count must not exceed the bone
            // count, and the shuffle runs when enumeration starts.
            var jointsIndexes = Enumerable.Range(0, bones.Length).ToList();
            jointsIndexes.Shuffle();
            for (var i = 0; i < count; i++)
            {
                yield return bones[jointsIndexes[i]].Joint.transform;
            }
        }
    }

    [Serializable]
    public class Bone
    {
        /// <summary>
        /// Matched against the boneId of attachments and clothes.
        /// </summary>
        [EditorAssigned] public int Id;
        [EditorAssigned] public int Order;
        [EditorAssigned] public SkeletonJoint Joint;
    }
}
