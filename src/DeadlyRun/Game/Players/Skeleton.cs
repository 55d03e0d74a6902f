using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Tools;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DeadlyRun.Game.Players
{
	public class Skeleton : MonoBehaviour
	{
		public Transform HeadTransform;

		private List<Transform> bones;

		void Awake()
		{
			foreach (var item in GetComponentsInChildren<Transform>())
				item.gameObject.layer = gameObject.layer;
			
			// Bones are the direct children and grandchildren of the skeleton root, excluding the
			// root itself.
			bones = GetComponentsInChildren<Transform>().Where(t =>
			{
				var ret = (t.parent == transform || t.parent.parent == transform) && t != transform;
				return ret;
			}).ToList();
		}

		/// <summary>
		/// Picks with replacement, so the same bone may come back more than once; an empty bone
		/// list makes RandomElement throw.
		/// </summary>
		public IEnumerable<Transform> GetRandomBoneTransforms(int count) {
			var resultBones = new List<Transform>();
			for (int i = 0; i < count; i++)
				resultBones.Add(bones.RandomElement());
			return resultBones;
		}
	}
}
