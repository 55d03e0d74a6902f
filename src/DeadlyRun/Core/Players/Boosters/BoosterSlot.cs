/*
 * One booster cell in the menu. It holds a type and an amount, shows the booster's icon with a
 * count or an infinity symbol, and re-raises its LongPressHandler's tap and long press as
 * SlotPressed and SlotLongPressed. Setting Type swaps the icon and reloads Effects. Setting Amount
 * to 0 hides icon and count, which is exactly what IsEmpty reports.
 */
using System;
using System.Collections.Generic;
using DeadlyRun.Assets.Source.Base.Utils;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.UI.Components.Views;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DeadlyRun.Core.Players.Boosters
{
	[RequireComponent(typeof(LongPressHandler))]
	public class BoosterSlot : MonoBehaviour
	{
		[SerializeField, EditorAssigned]
		private Transform viewParent;

		[SerializeField, EditorAssigned]
		private Text amountText;

		[SerializeField, EditorAssigned]
		private GameObject amountObject;
		
		[SerializeField, EditorAssigned]
		private GameObject infinitySymbol;

		[SerializeField, EditorAssigned]
		private Image closedIcon;

		private LongPressHandler longPressHandler;
		private BoosterType type;
		private int amount;
		private PotionView view;
		private bool isInfinite;

		/// <summary>
		/// Effects stays null until Type is first set, and BoosterChestView.AddOne relies on that
		/// to spot never-used slots.
		/// </summary>
		public List<Effect> Effects { get; private set; }

		/// <summary>
		/// Each event starts with an empty handler, so Invoke never finds it null.
		/// </summary>
		public event Action<BoosterSlot> SlotPressed = (a) => { }; 
		public event Action<BoosterSlot> SlotLongPressed = (a) => { }; 

		public Color Color { get { return view.Color; } }
		
		public int Amount
		{
			get { return amount; }
			set
			{ 
				// Going to 0 hides the count and icon, and going from 0 to any positive value
				// shows them again. Other changes only update the text.
				if (value == 0)
				{
					amountObject.SetActive(false);
					infinitySymbol.SetActive(false);
					viewParent.gameObject.SetActive(false);
				}
				else if (amount == 0 && value >= 1)
				{
					amountObject.SetActive(true);
					amountText.gameObject.SetActive(true);
					viewParent.gameObject.SetActive(true);
				}

				amount = value;

				// int.MaxValue marks an unlimited amount.
				if (amount == int.MaxValue)
				{
					amountText.gameObject.SetActive(false);
					infinitySymbol.SetActive(true);
				}
				else
				{
					amountText.gameObject.SetActive(true);
					infinitySymbol.SetActive(false);
					amountText.text = value.ToString();
				}
			}
		}

		public BoosterType Type
		{
			get { return type; }
			set
			{
				this.type = value;
				// The old icon is destroyed before the new one is created, so only one view stays
				// under viewParent.
				Destroy(this.view?.gameObject);
				this.view = Icons.GetBoosterView(this.type);

				this.view.transform.SetParent(this.viewParent.transform, false);
				Effects = Booster.CreateByType(type).Effects;
			}
		}

		public bool IsEmpty
		{
			get => Amount == 0;
		}

		[UsedImplicitly]
		public void Start()
		{
			this.longPressHandler = GetComponent<LongPressHandler>();
			// The press listeners are attached in Start, so the events fire only after this
			// component has started.
			this.longPressHandler.Pressed.AddListener(() => this.SlotPressed.Invoke(this));
			this.longPressHandler.LongPressed.AddListener(() => this.SlotLongPressed.Invoke(this));
		}

		public void InitAsClosed()
		{
			closedIcon.gameObject.SetActive(true);
		}
	}
}
