/*
 * Base for level objects that caches its collider's bounds once in Awake, so any override of Awake
 * must call base. Both Interact overloads do nothing unless overridden.
 */
using DeadlyRun.Data;
using DeadlyRun.Game.Players;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Game.Items
{
	[RequireComponent(typeof(Collider2D))]
	public abstract class LevelItem : MonoBehaviour
	{
		public Bounds Bounds { get; private set; }

		public virtual void Awake()
		{
			Bounds = GetComponent<Collider2D>().bounds;
		}

		public virtual void Interact(PlayerController player)
		{
			
		}

		public virtual void Interact(Player player)
		{
		}
	}
}
