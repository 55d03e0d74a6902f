using DeadlyRun.UI;
using DeadlyRun.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.Controllers
{
	/// <summary>
	/// Creates windows from their prefabs under a named canvas layer of the scene ("ModalWindows",
	/// "PopUpWindows", "Navigation", "Menu"); a layer missing from the scene is created on first use.
	/// </summary>
	public static class UIBuilder
	{
		private const string ModalWindows = "ModalWindows";
		private const string PopUpWindows = "PopUpWindows";

		/// <summary>
		/// The new window is the last child of its layer, so it is drawn above the windows already
		/// there, and it fades in.
		/// </summary>
		public static T CreateWindow<T>(T prefab, string layer) where T : Window
		{
			var window = Object.Instantiate(prefab, GetLayer(layer).transform, false);
			window.transform.SetAsLastSibling();
			window.FadeIn();
			return window;
		}

		/// <summary>
		/// Shows the menu's back button along with the window, so the player can leave it.
		/// </summary>
		public static T CreateWindowWithBackButton<T>(T prefab, string layer = ModalWindows) where T : Window
		{
			GameGlobalMonoBehaviour<MenuFlowController>.Instance.ShowBackButton();
			return CreateWindow(prefab, layer);
		}

		/// <summary>
		/// Like CreateWindowWithBackButton, and with closeOnOutsideClick a full-layer area under the
		/// pop-up sends clicks outside it to the window's OnOutsideClick. The area goes away with
		/// the window.
		/// </summary>
		public static T CreatePopUpWithBackButton<T>(T prefab, bool closeOnOutsideClick = true, string layer = PopUpWindows) where T : Window
		{
			GameGlobalMonoBehaviour<MenuFlowController>.Instance.ShowBackButton();
			GameObject outside = null;
			if (closeOnOutsideClick)
			{
				outside = new GameObject("OutsideClick");
				outside.transform.SetParent(GetLayer(layer).transform, false);
			}

			var window = CreateWindow(prefab, layer);
			if (outside != null)
			{
				outside.AddComponent<Button>().onClick.AddListener(window.OnOutsideClick);
				window.Closed += () => Object.Destroy(outside);
			}

			return window;
		}

		private static GameObject GetLayer(string name)
		{
			return GameObject.Find(name) ?? new GameObject(name);
		}
	}
}
