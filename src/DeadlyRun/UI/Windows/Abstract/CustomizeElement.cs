/*
 * One cell in a clothing list. Init binds a ClothData, picks the premium or simple background and,
 * for an item with a model that is not yet purchased, shows its price in the matching currency.
 * The icon loads lazily: LoadIcon swaps the spinner for the sprite once. DressUp and TakeOff
 * animate a hanger marker, Lock overlays a lock, and clicks are reported through ElementClicked
 * with this element.
 */
using System;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players;
using DeadlyRun.UI.Components;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Abstract
{
    public class CustomizeElement : MonoBehaviour
    {
        [SerializeField, EditorAssigned] private Image spinner;
        [SerializeField, EditorAssigned] private GameObject fireObject;
        [SerializeField, EditorAssigned] private Image icon;
        [SerializeField, EditorAssigned] private GameObject premiumBack;
        [SerializeField, EditorAssigned] private GameObject selectedBack;
        [SerializeField, EditorAssigned] private GameObject fireBack;
        [SerializeField, EditorAssigned] private GameObject simpleBack;

        [SerializeField, EditorAssigned] private Button selectButton;
        [SerializeField, EditorAssigned] private PriceGroup price;
        [SerializeField, EditorAssigned] private GameObject hanger;

        [SerializeField, EditorAssigned] private GameObject lockGroup;
        private GameObject back;
        /// <summary>
        /// Starts with an empty handler, so Invoke works even when nothing has subscribed.
        /// </summary>
        public event Action<CustomizeElement> ElementClicked = a => { };
        public ClothData Cloth { get; private set; }
        public bool Locked { get; private set; }

        public void Init(ClothData clothData)
        {
            Cloth = clothData;
            if (clothData.premium)
            {
                premiumBack.SetActive(true);
            }
            else
            {
                simpleBack.SetActive(true);
            }

            var model = Cloth.Model;
            // With no model, the background stays set but the price is never shown.
            if (model == null)
            {
                Debug.Log($"no model for id {Cloth.id}");
                return;
            }

            if (!model.IsPurchased)
            {
                price.Init(clothData.premium ? DeadlyRun.Game.Players.Wallet.CurrencyType.PREMIUM : DeadlyRun.Game.Players.Wallet.CurrencyType.SIMPLE, model.Price);
                price.gameObject.SetActive(true);
            }
        }

        public void Lock()
        {
            Locked = true;
            lockGroup.gameObject.SetActive(true);
            price.gameObject.SetActive(false);
        }

        public void LoadIcon()
        {
            // Once the icon is active, later calls do nothing.
            if (icon.gameObject.activeSelf)
            {
                return;
            }

            spinner.gameObject.SetActive(false);
            icon.gameObject.SetActive(true);
            icon.sprite = Cloth.Icon;
        }

        public void DressUp()
        {
            hanger.SetActive(true);
            // Killing the running tween stops an unfinished TakeOff, whose OnComplete would
            // otherwise hide the hanger. With From(), the scale then animates from 0 up to 1 over
            // 0.1 s with an OutBack overshoot.
            hanger.transform.DOKill();
            hanger.transform.localScale = Vector3.one;
            hanger.transform.DOScale(Vector3.zero, 0.1f).From()
                  .SetEase(Ease.OutBack);
        }

        public void TakeOff()
        {
            hanger.transform.DOKill();
            // The scale is reset to one after hiding, so the inactive hanger keeps its normal
            // size.
            hanger.transform.DOScale(Vector3.zero, 0.1f).OnComplete(()=> {
                hanger.SetActive(false);
                    hanger.transform.localScale = Vector3.one;
                });
        }

        public void Select() => selectedBack.SetActive(true);
        public void Deselect() => selectedBack.SetActive(false);

        [UsedImplicitly]
        public void OnClick() => ElementClicked.Invoke(this);

        public void RemovePrice() => price.gameObject.SetActive(false);
    }
}
