/*
 * Lets the player move boosters between inventory slots and a row of chosen slots before a run,
 * and shows an effect indicator for each effect of a newly chosen type. Start fills the slots from
 * the chest, or from the level's available boosters when boosters are infinite, and wires tap and
 * long-press handlers on both rows. Select and Unselect move amounts between a slot and a chosen
 * slot of the same type, or the first empty one. ChosenBoosters reads the result back, and AddOne
 * lets more boosters arrive while the view is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Assets.Source.Base.Utils;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.Windows.Abstract;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.Core.Players.Boosters
{
	public class BoosterChestView : MonoBehaviour
	{
		[SerializeField, EditorAssigned]
		private List<BoosterSlot> slots;

		[SerializeField, EditorAssigned]
		private List<BoosterSlot> chosen;

		[SerializeField, EditorAssigned]
		private List<EffectIndicator> indicators;
		
		/// <summary>
		/// Only non-empty chosen slots are reported, in the order they appear in the chosen list.
		/// </summary>
		public List<Tuple<BoosterType, int>> ChosenBoosters
		{
			get
			{
				return chosen
					.Where(slot => !slot.IsEmpty)
					.Select(slot => new Tuple<BoosterType, int>(slot.Type, slot.Amount))
					.ToList();
			}
		}

		[SerializeField, EditorAssigned]
		private GameObject tapLabel;

		private BoostersChest chest;

		[UsedImplicitly]
		public void Start()
		{
			this.chest = Profile.Inventory.Chest;
			var isPracticing = GameGlobalMonoBehaviour<MenuSceneController>.Instance.GameMode.InfiniteBoosters;
			// In infinite-booster mode every available type gets an amount of int.MaxValue, which
			// the slot shows as an infinity symbol instead of a number.
			var boosters = isPracticing ? Profile.Boostery.GetAvailableBoosters(Profile.Level.Level).Select(type => new Tuple<BoosterType, int>(type, int.MaxValue)).ToList() : this.chest.Boosters;

			for (var index = 0; index < slots.Count; index++)
			{
				var slot = slots[index];
				if (index < boosters.Count)
				{
					Tuple<BoosterType, int> tuple = boosters[index];
					slot.Type = tuple.First;
					slot.Amount = tuple.Second;

					// A tap normally moves one booster, and a long press moves the whole stack. In
					// infinite mode a tap also moves the whole int.MaxValue amount.
					slot.SlotPressed += (sl) => Select(sl, isPracticing ? sl.Amount : 1);
					slot.SlotLongPressed += (sl) => Select(sl, sl.Amount);
				}
				else if (index >= this.chest.Capacity)
				{
					// Slots past the booster count but within chest capacity stay empty and open.
					// Only slots at or beyond Capacity are shown as closed.
					slot.InitAsClosed();
				}
			}

		    foreach (var slot in chosen)
		    {
		        slot.SlotPressed += (ind) => Unselect(ind, isPracticing ? ind.Amount : 1);
		        slot.SlotLongPressed += (ind) => Unselect(ind, ind.Amount);
            }
        
		    
		}


		private BoosterSlot FindIndicator(BoosterType boosterType)
		{
			return chosen.FirstOrDefault(indicator => indicator.Type == boosterType && !indicator.IsEmpty);
		}

		private BoosterSlot FindSlot(BoosterType boosterType)
		{
			return slots.FirstOrDefault(slot => slot.Type == boosterType && !slot.IsEmpty);
		}

		private void Unselect(BoosterSlot indicator, int amount)
		{
			if (indicator.IsEmpty)
			{
				return;
			}
			
			// Prefers the inventory slot already holding this type, so returned boosters stack
			// with it, and otherwise takes the first empty slot.
			var slot = FindSlot(indicator.Type) ?? slots.FirstOrDefault(sl => sl.IsEmpty);
			slot.Type = indicator.Type;
			// Example: a chosen slot with 3 boosters and amount 1 leaves the inventory slot one
			// higher and the chosen slot at 2. Indicators are removed only once the chosen slot
			// reaches 0.
			slot.Amount = slot.Amount + amount;
			indicator.Amount = indicator.Amount - amount;

			if (indicator.Amount > 0)
			{
				return;
			}

			foreach (var effect in slot.Effects)
			{
				// For each effect, the first active indicator showing that parameter is turned
				// off.
				var ind = indicators.FirstOrDefault(it => it.gameObject.activeSelf && it.Param == effect.Parameter);
				ind?.Deactivate();
			}
		}

		private void Select(BoosterSlot slot, int amount)
		{
			if (slot.IsEmpty)
			{
				return;
			}

			// If every chosen slot already holds some other type, the tap does nothing.
			var indicator = FindIndicator(slot.Type) ?? chosen.FirstOrDefault(ind => ind.IsEmpty);
			if (indicator == null)
			{
				return;
			}

			// An empty chosen slot can keep a stale Type, so the Amount check catches it. New
			// indicators appear only when a type first enters a chosen slot, and adding more of an
			// already chosen type reuses them.
			if (indicator.Type != slot.Type || indicator.Amount == 0)
			{
				foreach (var effect in slot.Effects)
				{
					var element = FindEmptyIndicator();
					element.gameObject.SetActive(true);
					element.Init(effect, slot.Color);
				}
			}
            

			indicator.Type = slot.Type;
			indicator.Amount = indicator.Amount + amount;
			// Example: a slot with 5 boosters tapped once leaves the chosen slot at +1 and the
			// slot at 4.
			slot.Amount = slot.Amount - amount;
			
			Debug.Log("selecting boosters...");
		    this.tapLabel.SetActive(false);
        }

	    public void HideTapLabel()
	    {
		    this.tapLabel.SetActive(false);
	    }
	    
	    /// <summary>
	    /// The hint comes back only when no chosen slot holds anything.
	    /// </summary>
	    public void CheckTapLabel()
	    {
		    if (chosen.All(sl => sl.IsEmpty))
		    {
			    this.tapLabel.SetActive(true);
		    }
	    }
	    
		private EffectIndicator FindEmptyIndicator()
		{
			return indicators.FirstOrDefault(effect => !effect.gameObject.activeSelf);
		}

		public void AnimateCounters()
		{
			
		}

		/// <summary>
		/// Forwards the start of a drag to every LongPressHandler under this view.
		/// </summary>
		public void SendDragEventToSlots()
		{
			foreach (var handler in GetComponentsInChildren<LongPressHandler>())
			{
				handler.OnInitializeDrag();
			}
		}

	    public void AddOne(BoosterType boosterType)
	    {
		    // Stacks onto the slot already holding this type, and otherwise takes the first empty
		    // inventory slot.
		    BoosterSlot slot;
		    var existedSlot = this.FindSlot(boosterType);
		    if (existedSlot != null)
		    {
			    slot = existedSlot;
		    }
		    else
		    {
			    slot = this.slots.FirstOrDefault(sl => sl.IsEmpty);
			    // Only an empty slot that never held a booster (no Effects yet) is subscribed here.
			    // A slot that held one already has handlers from Start or an earlier call.
			    if (slot.Effects == null)
			    {
				    slot.SlotPressed += this.OnSlotPressed;
				    slot.SlotLongPressed += this.OnSlotLongPressed;
			    }
		    }
            
		    slot.Type = boosterType;
		    slot.Amount = slot.Amount + 1;
	    }

	    /// <summary>
	    /// These two handlers serve slots filled by AddOne: a long press moves the whole stack and
	    /// a tap moves one.
	    /// </summary>
	    private void OnSlotLongPressed(BoosterSlot sl)
	    {
		    this.Select(sl, sl.Amount);
	    }

	    private void OnSlotPressed(BoosterSlot sl)
	    {
		    this.Select(sl, 1);
	    }
    }
}
