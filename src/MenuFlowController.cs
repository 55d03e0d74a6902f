/*
 * Runs the menu scene's window flow. Windows are opened from editor-assigned prefabs through
 * UIBuilder into named layers, and one of them is tracked as CurrentWindow. A single fade overlay,
 * back button and next button are each held in a field that is set when created and cleared when
 * closed. Back and next clicks are forwarded to CurrentWindow, so only windows assigned there
 * react to them. Start must run first, because it caches the scene controller and builds the
 * MenuStateMachine that the menu, weaponry, level-selection and race methods use.
 */
using Analytics;
using DeadlyRun.Controllers;
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Boosters;
using DeadlyRun.Game;
using DeadlyRun.Game.Players;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.UI;
using DeadlyRun.UI.States;
using DeadlyRun.UI.Windows.Abstract;
using DeadlyRun.UI.Windows.Abstract.Menu;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class MenuFlowController : GameGlobalMonoBehaviour<MenuFlowController>
{
    /// <summary>
    /// Layer name for the fade overlay.
    /// </summary>
    private const string Menu = "Menu";

    /// <summary>
    /// Layer name shared by the back and next buttons.
    /// </summary>
    private const string Navigation = "Navigation";

    /// <summary>
    /// Static and null until SelectLevel stores a name; TryToStartRace reads it.
    /// </summary>
    public static string LevelName { get; private set; }

    /// <summary>
    /// Only ShowMenu, ShowWeaponry and ShowLevelSelection assign this. The other windows opened
    /// here leave the previously tracked window in place.
    /// </summary>
    public Window CurrentWindow
    {
        get
        {
            return current;
        }

        set
        {
           current = value;
        }
    }

    public Skeleton Skeleton => skeleton;
    public MenuStateMachine MenuStateMachine { get; private set; }

    /// <summary>
    /// Reads through sceneController, which is only set in Start.
    /// </summary>
    public Price TicketPrice => sceneController.TicketPrice;

    /// <summary>
    /// Null means no back button is shown; ShowBackButton checks it to avoid creating a second one.
    /// </summary>
    private Window backButton = null;
    [SerializeField] [EditorAssigned]
    private BackButton backPrefab;

    [SerializeField] [EditorAssigned]
    private BoosterShopWindow boosterShopWindow;

    [SerializeField] [EditorAssigned]
    private Button cheatsSwitcher;

    [SerializeField] [EditorAssigned]
    private ChestRoomWindow chestRoomWindowPrefab;

    [SerializeField] [EditorAssigned]
    private CreateZombieWindow createZombieWindowPrefab;

    [SerializeField] [EditorAssigned]
    private ObjectsPanel objectsPanel;

    [SerializeField] [EditorAssigned]
    private CloseableWindow arenaTutorialPrefab;

    [SerializeField] [EditorAssigned]
    private Window exitAppWindowPrefab;

    /// <summary>
    /// Null means no fade is shown; ShowFade creates one only in that case.
    /// </summary>
    private Window fadedBack = null;

    [SerializeField] [EditorAssigned]
    private Window fadedBackPrefab;

    [SerializeField] [EditorAssigned]
    private Hud hud;

    [SerializeField] [EditorAssigned]
    private CustomizeWindow inventoryWindowPrefab;

    /// <summary>
    /// Null when hidden. It is passed to windows through UpdateNextButton.
    /// </summary>
    private NextButton nextButton = null;

    [SerializeField] [EditorAssigned]
    private NextButton nextPrefab;

    [SerializeField] [EditorAssigned]
    private Button paramsSwitcher;

    [SerializeField] [EditorAssigned]
    private QuestListWindow questsWindowPrefab;

    [SerializeField] [EditorAssigned]
    private RefillWindow refillWindowPrefab;

    private MenuSceneController sceneController;

    [SerializeField]
    [EditorAssigned]
    private SelectLevelWindow selectLevelPrefab;

    [SerializeField] [EditorAssigned]
    private SideMenuWindow sideMenuPrefab;

    [SerializeField]
    [EditorAssigned]
    private Skeleton skeleton;

    [SerializeField]
    [EditorAssigned]
    private WeaponryWindow weaponryWindowPrefab;

    private Window current;

    protected override void Init()
    {
        // Starts the skeleton's Animator in its idle state.
        skeleton.GetComponent<Animator>()
            .SetTrigger("idle");
    }


    public Window ShowStandardMenu()
    {
        // Clears any fade left from a deeper screen before the side menu opens.
        RemoveFade();
        return ShowMenu();
    }

    public virtual void HideHud(bool rightNow = false)
    {
        hud.Hide(rightNow);
    }

    public void ShowHud()
    {
        hud.Show();
    }


    public Window ShowArenaTutorial()
    {
        return UIBuilder.CreatePopUpWithBackButton(arenaTutorialPrefab, true, "PopUpWindows");
    }


    public void ShowObjectButtons()
    {
        objectsPanel.Appear();
    }

    public void Highlight(ObjectsPanel.LabelHighlightType type)
    {
        objectsPanel.Highlight(type);
    }

    public void Unhighlight(ObjectsPanel.LabelHighlightType type)
    {
        objectsPanel.Unhighlight(type);
    }

    [UsedImplicitly]
    private void Start()
    {
        // The costume is applied before the scene controller is cached, and the state machine is
        // built on that controller's MenuAnimator.
        Profile.Costume.UpdateView(skeleton);
        sceneController = MenuSceneController.Instance;
        var anim = sceneController.MenuAnimator;
        MenuStateMachine = new MenuStateMachine(anim);
    }

    /// <summary>
    /// Clears the fade and both navigation buttons that deeper screens leave behind.
    /// </summary>
    public void OnMainMenuShown()
    {
        RemoveFade();
        HideBackButton();
        HideNextButton();
    }
    private Window ShowMenu()
    {
        ShowObjectButtons();
        var window = UIBuilder.CreateWindow(sideMenuPrefab, "ModalWindows");
        CurrentWindow = window;
        // Modal windows are enabled each time a tracked window is opened.
        MenuStateMachine.SetModalWindowsEnabled(true);
        return CurrentWindow;
    }

    public void RemoveFade()
    {
        fadedBack?.Close();
        // Clearing the field lets the next ShowFade create a fresh overlay.
        fadedBack = null;
    }

    /// <summary>
    /// Returns true only when this call created the overlay; false means one was already shown.
    /// </summary>
    public bool ShowFade()
    {
        if (fadedBack == null)
        {
            fadedBack = UIBuilder.CreateWindow(fadedBackPrefab, Menu);
            return true;
        }

        return false;
    }

    /// <summary>
    /// This window is not assigned to CurrentWindow, so back clicks still reach the window tracked
    /// before it.
    /// </summary>
    public CustomizeWindow ShowCustomizeWindow()
    {
        ShowBackButton();
        var window = UIBuilder.CreateWindow(inventoryWindowPrefab, "ModalWindows");
        window.Init(skeleton);
        An.CustomizeCall(UiFlowSource.MainScreen);
        return window;
    }

    [UsedImplicitly]
    public void OnQuestsClick()
    {
        ShowBackButton();
        ShowQuestsWindow();
    }

    public QuestListWindow ShowQuestsWindow()
    {
        return UIBuilder.CreateWindow(questsWindowPrefab, "ModalWindows");
    }

    public ChestRoomWindow ShowChestRoom()
    {
        var window = UIBuilder.CreateWindow(chestRoomWindowPrefab, "ModalWindows");
        // Records in the tutorial profile that the chest room has been shown.
        Profile.Tutorial.ChestRoomShown();
        return window;
    }

    public Window ShowCreateZombieMenu()
     {
        // Has no effect if a fade is already present.
        ShowFade();
        var window = UIBuilder.CreateWindow(createZombieWindowPrefab, "ModalWindows");
        window.Init(skeleton);
        return window;
    }

    public Window ShowWeaponry()
    {
        var window = UIBuilder.CreateWindow(weaponryWindowPrefab, "ModalWindows");
        window.Init(MenuSceneController.Instance.GameMode.WeaponSlots);
        // Hands over the current next button, which is null when none is shown, together with the
        // ticket price.
        window.UpdateNextButton(nextButton, TicketPrice);
        CurrentWindow = window;
        MenuStateMachine.SetModalWindowsEnabled(true);
        return CurrentWindow;
    }

    public Window ShowRefillWindow()
    {
        return UIBuilder.CreatePopUpWithBackButton(refillWindowPrefab, true, "PopUpWindows");
    }


    /// <summary>
    /// Expects a tracked window; the field is cleared after closing.
    /// </summary>
    public void CloseCurrentWindow()
    {
        CurrentWindow.Close();
        CurrentWindow = null;
    }

    public Window ShowLevelSelection()
    {
        // The buttons are created before CurrentWindow changes, so ShowNextButton's update reaches
        // the previously tracked window.
        ShowFade();
        ShowBackButton();
        ShowNextButton();
        CurrentWindow = UIBuilder.CreateWindow(selectLevelPrefab, "ModalWindows");
        MenuStateMachine.SetModalWindowsEnabled(true);
        return CurrentWindow;
    }

    public void ShowSettings()
    {
        WindowPrefabs.Instance.ShowSettingsWindow();
    }

    public void ShowBackButton()
    {
        // Repeated calls keep a single back button.
        if (backButton == null)
        {
            backButton = UIBuilder.CreateWindow(backPrefab, Navigation);
        }
    }

    public void HideBackButton()
    {
        // Unity's bool conversion is false for a destroyed object, so Close is skipped in that
        // case, but the field is still reset.
        if(backButton)
        {
            backButton.Close();
        }
        backButton = null;
    }

    public void ShowNextButton()
    {
        // The tracked window receives the button only at the moment it is created.
        if (nextButton == null)
        {
            nextButton = UIBuilder.CreateWindow(nextPrefab, Navigation);
            CurrentWindow?.UpdateNextButton(nextButton);
        }
    }

    public void RestoreNextButton()
    {
        // Does nothing when no next button is shown.
        nextButton?.Restore();
    }

    /// <summary>
    /// Returns true only when a shown button was closed.
    /// </summary>
    public bool HideNextButton()
    {
        if (nextButton)
        {
            nextButton.Close();
            nextButton = null;
            return true;
        }

        return false;
    }

    public void OnBackClicked()
    {
        CurrentWindow?.OnBackAction();
    }

    public void OnNextClicked()
    {
        // Skips windows whose object or GameObject has already been destroyed.
        if(CurrentWindow && CurrentWindow.gameObject)
        {
            CurrentWindow?.OnNextAction();
        }
    }

    public Window ShowBoosterShop()
    {
        var boosterWindow = UIBuilder.CreatePopUpWithBackButton(boosterShopWindow, true, "PopUpWindows");
        // Boosters unlocked at the player's current level are paired with their counts in the
        // inventory chest. For example, two unlocked types with amounts 3 and 0 give two tuples.
        var unlocked = Profile.Boostery.GetAvailableBoosters(Profile.Level.Level);
        var unlockedView = unlocked.Select(
            booster =>
                new Tuple<BoosterType, int>(booster, Profile.Inventory.Chest.GetBoosterAmounts(booster))
        ).ToList();
        boosterWindow.Init(unlockedView);
        // Over the weaponry window its boosters chest takes each purchase; the menu's shelf has none.
        boosterWindow.BoosterBought += type => CurrentWindow?.GetComponentInChildren<BoosterChestView>()?.AddOne(type);
        return boosterWindow;
    }

    public void SelectLevel(string currentSelectedLevel)
    {
        LevelName = currentSelectedLevel;
    }

    /// <summary>
    /// The state machine and tutorial are advanced only when LoadLevel reports success.
    /// </summary>
    public bool TryToStartRace()
    {
        var done = sceneController.LoadLevel(LevelName);
        if (done)
        {
            MenuStateMachine.SetLoadLevel();
            Profile.Tutorial.PlayAfterTutorial();
        }
        return done;
    }

    public void UpdateNextButton(string text)
    {
        // Does nothing when no next button is shown.
        nextButton?.UpdateText(text);
    }

    public Window ShowExitAppPopUp()
    {
        return UIBuilder.CreatePopUpWithBackButton(exitAppWindowPrefab, true, "PopUpWindows");
    }
}
