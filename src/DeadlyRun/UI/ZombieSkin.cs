using System.Collections.Generic;
using DeadlyRun.Game.Players;
using JetBrains.Annotations;
using DeadlyRun.Utils;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DeadlyRun.UI
{
	public class ZombieSkin : GameGlobalMonoBehaviour<ZombieSkin> {

		[SerializeField, EditorAssigned]
		public List<Sprite> Heads;
		[SerializeField, EditorAssigned]
		public List<Sprite> Jaws;
		[SerializeField, EditorAssigned]
		public List<Color> Colors;

		/// <summary>
		/// The art is set in the editor. A skin made without it (all lists empty) gets one head and
		/// jaw with no sprite and two colours, so zombies can still be made and dressed:
		/// RandomColorIndex needs two colours to find a new one.
		/// </summary>
		protected override void Init()
		{
			if (Heads.Count == 0 && Jaws.Count == 0 && Colors.Count == 0)
			{
				Heads.Add(null);
				Jaws.Add(null);
				Colors.Add(Color.white);
				Colors.Add(Color.green);
			}
		}

		/// <summary>
		/// Range with int bounds excludes the maximum, so the result is a valid index; with an
		/// empty list it returns 0, which is not.
		/// </summary>
		public int RandomHeadIndex()
		{
			return Random.Range (0, Heads.Count);
		}

		public int RandomJawIndex()
		{
			return Random.Range(0, Jaws.Count);
		}

		/// <summary>
		/// Redraws until the result differs from exclude; with one colour and exclude 0 this never
		/// ends.
		/// </summary>
		public int RandomColorIndex(int exclude = -1)
		{
			int no = exclude;
			while (no == exclude)
			{
				no = Random.Range(0, Colors.Count);
			}
			return no;
		}

		public void UpdateHead(Skeleton skeleton, int head, int jaw)
		{
			skeleton.UpdateHead (Heads[head], Jaws[jaw]);
		}

		public void UpdateSkin(Skeleton skeleton, int color)
		{
			skeleton.UpdateSkinColor(Colors[color]);
		}
	}
}
