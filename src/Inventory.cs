/*
 * Runs the in-game UI layer. Each frame, Update reads keyboard, Xbox and Moga input and routes
 * button releases either to window toggles or to gameplay actions. It also publishes a static
 * pause flag, derived from whether any listed panel is active. Opening a window follows one
 * pattern: KillGUI hides every panel, disables the GUI camera, the HUD and the left joystick, and
 * unlocks the cursor; a Show method then activates its own panel. GameMode reverses this by hiding
 * every panel and restoring the HUD, quick slots, player motor and the locked, hidden cursor.
 * KillGUI and GameMode both set didClose, which makes the next Update skip its input handling. At
 * startup a coroutine measures the quick slot bar against a layout marker to decide how many quick
 * slots survive, and Start publishes the static Instance used elsewhere.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RallaVan.MiniJSON;
using UnityEngine;

/// <summary>
/// Almost every panel field below is dereferenced without a null check, so each must be assigned in
/// the scene. Null is tolerated only for recipeBookIcon, creativeBookIcon and controlPage, and for
/// leftJoystick inside KillGUI.
/// </summary>
public class Inventory : MonoBehaviour
{
    /// <summary>
    /// Used only on the exit paths: MenuExit and Exit call CalculateThirdTime before AddAction, and
    /// only when a network connection is reported.
    /// </summary>
    public LDThirdTime ThirdTime;
    /// <summary>
    /// Receives the payment type from ChangeGiftType, which ShowMoreDiamond reaches through the
    /// static Instance.
    /// </summary>
    public LDChangeBuyGift ChangeBuyGift;
    public LDChangeBuyGift YiJie2QDChangeBuyGift;


    public UILabel DESLabel;

    public GameObject giftBag;

    public GameObject invPlayerTabs;
    public GameObject invCraftTable;
    public GameObject craftCheck;
    public GameObject playerSlotsCheck;
    public GameObject Crafting;
    public PurchaseVipWindow purchaseVipWindow;
    public GameObject ChargeOptionWindow;
    public GameObject YiJie2QDChargeWindow;
    public GameObject purchaseVipDebeatedWindow;
    public GameObject NotRePurchaseVipWindow;
    public GameObject progressBar;
    public TouchControl control;

    public CharacterMotor motor;

    public GameObject rightJoystick;
    public GameObject leftJoystick;

    public GameObject mainSettingsButton;

    public GameObject controlPage;

    public GameObject invChest;
    public GameObject invFurnace;
    public GameObject invCauldron;
    public GameObject invAnvil;
    public GameObject invColoringBlock;
    public GameObject invPlayerTool;
    public GameObject InfoSlot;
    public GameObject invPlayerSlots;
    public GameObject invCrafting;
    public GameObject invCraftPlayer;
    public GameObject invPetInventory;
    public GameObject invPetStorage;
    public GameObject invInventory;
    public GameObject invItemStore;

    public GameObject radar;

    public GameObject teleportList;
    public GameObject worldList;
    public GameObject bedList;

    public GameObject mogaWindow;
    public GameObject pictureWindow;
    public GameObject purchaseDiamondWindow;
    public GameObject moreDiamondWindow;

    public GameObject purchaseRecipeItemWindow;
    public GameObject purchaseItemWindow;

    public VerifyPurchase verifyPurchaseWindow;

    public GameObject hud;
    public GameObject quickSlotBar;

    public GameObject craftTableStorage;
    public GameObject coloringStorage;

    public GameObject tools;

    public GameObject ExchangeItemWindow;

    public Camera guiCamera;
    public UICamera guiCameraScript;
    public UIPanel guiCameraPanel;
    /// <summary>
    /// Set to true by Update on the first frame the player is found dead, and that frame ends at
    /// once. Nothing in this class sets it back to false, so later frames skip the early return and
    /// run normally.
    /// </summary>
    public bool die;
    public GameObject fubenGameobject;
    public GameObject chatBG;
    public GameObject chatNick;
    public GameObject netProgressPanel;

    public GameObject noBuyPanel;
    public GameObject PurchaseBuybutton;

    public GameObject creativeNotifyPanel;
    public GameObject creativeNotifyReference;

    public BlurEffect openWindowBlur;

    public GameObject inventorySlotOpen;
    public GameObject inventorySlotClosed;

    public GameObject inventoryGameObject;
    public GameObject statsGameObject;
    public GameObject playerStatisticGameObject;
    public GameObject fortunaWheelPanel;
    public GameObject fortunaWheelObject;
    public GameObject giftButton;
    public GameObject dailyDiamondsWindow;

    public GameObject questGameObject;
    public GameObject questNPCGameObject;
    public GameObject achieveGameObject;

    public Camera settingsCamera;
    public UICamera settingsCameraScript;

    public GameObject petNameWindow;
    public GameObject petNameWindow2;

    public UILabel petNameTitle, petNameTitle2;
    public UILabel petNameWindowLabel, petNameWindowLabel2;
    public UILabel petNameInvLabel;

    public UIButtonMessage petNameMessage;
    public UIButtonMessage bedNameMessage;
    public UIButtonMessage couponMessage;

    public MogaManager moga;

    /// <summary>
    /// Codes passed to moga.GetButtonUp. The directional buttons and both shoulder triggers are
    /// honoured only when moga.version is 1.
    /// </summary>
    private const int buttonUp = 19;
    private const int buttonDown = 20;
    private const int buttonLeft = 21;
    private const int buttonRight = 22;
    private const int buttonATouch = 97;
    private const int buttonUse = 99;
    private const int buttonRThumbstick = 100;
    private const int triggerLShoulder = 102;
    private const int triggerRShoulder = 103;
    private const int buttonYTouch = 106;
    private const int buttonSelect = 108;
    private const int buttonXTouch = 109;

    /// <summary>
    /// Cached from SDKService.Instance in Awake; here it is used only to call ExitGame from
    /// ExitToDesctop.
    /// </summary>
    private SDKService APaymentHelperDemo;

    /// <summary>
    /// True until ShowShop_Exchange_Charge first opens the shop. That first opening skips the
    /// simulated tab click, and every later opening performs it.
    /// </summary>
    private bool fistShowView = true;

    public GameObject[] functionButtons = new GameObject[0];

    /// <summary>
    /// Slot objects in bar order. AdjustQuickSlotCount reads the first five entries and removes the
    /// range from the unlocked count up to index 9, so the list must hold at least ten slots at
    /// startup.
    /// </summary>
    public List<GameObject> quickSlots;
    public GameObject quickSlotModifier;
    public QuickSlotStorage quickSlotStorage;
    /// <summary>
    /// Index into quickSlots of the selected slot. SetQuickSlot wraps it around the list length.
    /// </summary>
    private int currentQuickSlot;
    /// <summary>
    /// Records whether a slot currently carries a highlight, so SetQuickSlot knows to remove the
    /// old one before highlighting the new one.
    /// </summary>
    private bool currentQuickSlotActive;
    public UITable quickslotTable;
    /// <summary>
    /// Mirrors the enabled state of the slots' UIAutoButtonKey components. It starts true so that
    /// the first ToggleQuickslot(false), made during startup, actually switches them off.
    /// </summary>
    bool quickSlotsEnabled = true;

    public GameObject UseButton;
    public GameObject SummonButton;
    public GameObject PetRevivalButton;
    public GameObject BowButton;
    public GameObject GunButton;
    public SandClock ClockButton;
    public GameObject UnmountButton;
    public GameObject FlyButton;
    public FlyController flight;
    public GameObject JumpButton;
    public ElevatorActions ElevatorButtons;

    private GameObject currentChest;

    /// <summary>
    /// Set by KillGUI and GameMode. Update clears it and returns before reading any input, so the
    /// frame after a window opens or closes handles no shortcuts.
    /// </summary>
    bool didClose = false;

    /// <summary>
    /// Recomputed every frame from isWindowOpen and sent as the Pause message to components on this
    /// object.
    /// </summary>
    public static bool isPaused;

    /// <summary>
    /// While false, Update still refreshes the pause state but ignores all input.
    /// </summary>
    public static bool allowInput = true;

    /// <summary>
    /// Toggled by HideTables. When it is true the HUD tables are shown, and when it is false they
    /// are hidden.
    /// </summary>
    bool hide = false;

    public UISlicedSprite sprite;
    public GameObject[] playerHudTables;

    public GameObject task;
    public UILabel TaskLabel;

    /// <summary>
    /// Toggled by showTask; true means the task panel and its label are hidden.
    /// </summary>
    bool taskHide = false;
    bool showCraft = false;

    public GameObject ItemsStore;
    public GameObject ShopToolsTables;
    public GameObject ShopTools;
    public GameObject invStorage;
    public GameObject[] invTabs;
    /// <summary>
    /// Current inventory tab. Update cycles it with the shoulder buttons and wraps around at both
    /// ends of invTabs.
    /// </summary>
    int invTabIndex;

    /// <summary>
    /// Remembers whether invItemStore was open. The furnace and cauldron views switch that store
    /// off, so KillGUI and GameMode restore it from this value when either view is open, and record
    /// it otherwise.
    /// </summary>
    bool storeOpened = false;

    /// <summary>
    /// Gate for ToggleWindowBlur: when false, the blur is forced off whatever is requested.
    /// </summary>
    public bool allowWindowBlur;
    public GameObject recipeBookGo;
    public GameObject creativeBookGo;
    public GameObject storeItemsGo;
    public GameObject storeNPC;
    public GameObject recipeBookIcon;
    public GameObject coloringIndexIcon;
    public GameObject creativeBookIcon;

    public RecipeBookManager recipeBookManager;
    public UICheckbox recipeBookStandard;
    public UICheckbox recipeBookFurnace;
    public UICheckbox recipeBookCauldron;
    public UICheckbox recipeBookAnvil;
    public UICheckbox recipeBookColoring;

    public GameObject dieGameObject;
    public GameObject rewardedDiePanel;
    public UILabel nonRewardedDieLabel;
    public GameObject nonRewardedDiePanel;

    public HiResScreenShots screenShot;
    public StorageLockedRows playerLockedRows;
    public StorageLockedRows petLockedRows;

    public UILabel couponCode;
    /// <summary>
    /// The typed coupon reduced to digits in groups of three joined by dashes. RedeemCoupon builds
    /// it and ValidateCoupon puts it into the request address.
    /// </summary>
    string couponCodeText;
    public MessageWindowModifier messageWindow;

    public TouchLook[] touchLook;
    public GameObject tiltDot;
    /// <summary>
    /// Assigned in Start, not Awake, so it stays null until this component's Start has run.
    /// ShowMoreDiamond depends on it.
    /// </summary>
    public static Inventory Instance;

    void Awake()
    {
        // The SDK singleton is fetched once here, before any exit button can call ExitToDesctop.
        APaymentHelperDemo = SDKService.Instance;

        // These controls start active. KillGUI later hides the left joystick, and GameMode brings
        // it back only when ControllerCheck reports no controller.
        FlyButton.SetActive(true);
        JumpButton.SetActive(true);
        leftJoystick.SetActive(true);

        // The cursor is hidden and locked at load only if no window is already open.
        if (!isWindowOpen())
        {
            UICustomCursor.current.Visible = false;
            UICustomCursor.current.Locked = true;
        }

        // The slot count is decided over several frames, because bounds must be measured after
        // layout.
        StartCoroutine(AdjustQuickSlotCount());
    }

    /// <summary>
    /// Decides how many quick slots fit by overlapping the colliders of the first five slots with
    /// the quickSlotModifier marker. It then hides, destroys and removes the surplus slots, and
    /// tells quickSlotStorage the resulting count.
    /// </summary>
    IEnumerator AdjustQuickSlotCount()
    {
        // The slots are switched off and back on across one frame end, so the bounds read below
        // come from slots that have been through a full frame after reactivation.
        foreach (GameObject slot in quickSlots)
        {
            slot.SetActive(false);
        }

        yield return new WaitForEndOfFrame();

        foreach (GameObject slot in quickSlots)
        {
            slot.SetActive(true);
        }

        Vector3 pos = quickSlotModifier.transform.localPosition;
        // The marker is placed at x = -37.5 scaled by UITransform.Ratio, keeping its own y and z.
        // Its collider bounds b1 become the reference span for the measurement.
        quickSlotModifier.transform.localPosition = new Vector3(-37.5f * UITransform.Ratio, pos.y, pos.z);

        Bounds b1 = quickSlotModifier.collider.bounds;
        float unlockX = 0;

        // Each slot that overlaps the marker adds its overlap width, counted in half-slot widths,
        // so a slot fully inside adds 2. Only the first five slots are measured.
        for (int x = 0; x < 5; x++)
        {
            GameObject slot = quickSlots[x];
            Bounds b0 = slot.collider.bounds;
            // The skip margin is 95% of the slot's full width. A slot whose left edge lies that
            // far left of the marker's left edge, or whose right edge lies that far right of the
            // marker's right edge, adds nothing.
            float extent = b0.extents.x * 2;
            extent *= 0.95f;

            if (b0.min.x <= b1.min.x - extent)
                continue;
            if (b0.max.x >= b1.max.x + extent)
                continue;
            // Partial overlap on either side adds the overlapping width divided by the half-width,
            // clamped to 0..2. For example, with a half-width of 10 and 15 units inside the
            // marker, the slot adds 1.5.
            if (b0.min.x < b1.min.x)
                unlockX += Mathf.Clamp((b0.max.x - b1.min.x) / b0.extents.x, 0, 2);
            else if (b0.max.x > b1.max.x)
                unlockX += Mathf.Clamp((b1.max.x - b0.min.x) / b0.extents.x, 0, 2);
            else
            {
                // Slot 0 fully inside also adds the gap between the marker's left edge and its own
                // left edge, in half-widths, so free space before the first slot counts too.
                if (slot == quickSlots[0])
                    unlockX += (b0.min.x - b1.min.x) / b0.extents.x;
                unlockX += 2;
            }
        }

        // Example: five slots fully inside, with slot 0 flush to the marker, give unlockX = 10;
        // floor(10 - 1.4) = 8, so 8 slots stay. A one-half-width gap before slot 0 gives 11, which
        // becomes 9. The result is always kept between 4 and 10.
        int unlocked = Mathf.Clamp(Mathf.FloorToInt(unlockX - 1.4f), 4, 10);
        int count = quickSlots.Count - 1;

        // Surplus slots are hidden first, from the last index down to the first one that isn't
        // kept, so the table lays out only the kept ones.
        for (int x = count; x >= unlocked; x--)
        {
            quickSlots[x].SetActive(false);
        }

        // Selection is reset and the slot hotkeys disabled, because play starts with no window
        // open.
        currentQuickSlot = 0;
        currentQuickSlotActive = false;
        ToggleQuickslot(false);

        quickSlotStorage.unlocked = unlocked;

        // The table lays the kept slots out once; then the table component and the measuring
        // marker are destroyed immediately so neither acts again.
        quickslotTable.Reposition();

        DestroyImmediate(quickslotTable);
        DestroyImmediate(quickSlotModifier);

        // One more frame passes before the surplus slot objects are destroyed and cut from the
        // list. With a ten-entry list, quickSlots.Count then equals the unlocked count.
        yield return new WaitForEndOfFrame();

        for (int x = count; x >= unlocked; x--)
        {
            DestroyImmediate(quickSlots[x]);
        }
        if (unlocked < 10)
            quickSlots.RemoveRange(unlocked, 10 - unlocked);

        // The icons of the kept slots are turned on only once the bar has its final layout.
        foreach (GameObject slot in quickSlots)
        {
            slot.GetComponent<UIQuickStorageSlot>().icon.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Simulates a left click on a slot. It is ignored when the index is past the end of the list
    /// or either name-entry window is active. SetQuickSlot normalises the index first.
    /// </summary>
    private void clickSlot(int index)
    {
        if (index < quickSlots.Count && !petNameWindow.activeInHierarchy && !petNameWindow2.activeInHierarchy)
        {
            quickSlots[index].SendMessage("OnLeftClick", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// True when any listed panel is active, the window manager reports a pause, the VIP window is
    /// enabled, or the waiting window is shown. This result drives isPaused, the cursor lock in
    /// Awake and OnApplicationFocus, and Update's cut-off before gameplay input. A panel that isn't
    /// named here neither pauses play nor blocks gameplay shortcuts.
    /// </summary>
    public bool isWindowOpen()
    {
        return inventoryGameObject.activeInHierarchy
               || statsGameObject.activeInHierarchy
               || questNPCGameObject.activeInHierarchy
               || questGameObject.activeInHierarchy
               || achieveGameObject.activeInHierarchy
               || dieGameObject.activeInHierarchy
               || settingsCamera.gameObject.activeInHierarchy
               || petNameWindow.activeInHierarchy
               || petNameWindow2.activeInHierarchy
               || bedList.activeInHierarchy
               || teleportList.activeInHierarchy
               || creativeBookGo.activeInHierarchy
               || recipeBookGo.activeInHierarchy
               || mogaWindow.activeInHierarchy
               || pictureWindow.activeInHierarchy
               || purchaseDiamondWindow.activeInHierarchy
               || moreDiamondWindow.activeInHierarchy
               || purchaseItemWindow.activeInHierarchy
               || playerStatisticGameObject.activeInHierarchy
               || fortunaWheelPanel.activeInHierarchy
               || WindowManager.IsPause
               || purchaseVipWindow.isActiveAndEnabled
               || ChargeOptionWindow.activeInHierarchy
               || YiJie2QDChargeWindow.activeInHierarchy
               || ExchangeItemWindow.activeInHierarchy
               || purchaseVipDebeatedWindow.activeInHierarchy
               || NotRePurchaseVipWindow.activeInHierarchy
               || dailyDiamondsWindow.activeInHierarchy
               || messageWindow.gameObject.activeInHierarchy
               || chatBG.activeInHierarchy
               || chatNick.activeInHierarchy
               || fubenGameobject.activeInHierarchy
               || netProgressPanel.activeInHierarchy
               || giftBag.activeInHierarchy 
               || noBuyPanel.activeInHierarchy
               || creativeNotifyPanel.activeInHierarchy
               || storeNPC.activeInHierarchy
               || WaitingWindow.isShow();
    }

    /// <summary>
    /// Does nothing when the requested state matches the current one. Otherwise it switches the
    /// UIAutoButtonKey component on every slot, skipping slots without one. Inventory-style views
    /// enable the hotkeys, while the shop and GameMode disable them.
    /// </summary>
    private void ToggleQuickslot(bool enable)
    {
        if (quickSlotsEnabled != enable)
        {
            quickSlotsEnabled = enable;

            foreach (GameObject slot in quickSlots)
            {
                UIAutoButtonKey key = slot.GetComponent<UIAutoButtonKey>();
                if (key != null)
                    key.enabled = enable;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The first frame the player is dead only latches die and ends, before pause or input
        // handling.
        if (PlayerHealth.instance.IsDead() && !die)
        {
            die = true;
            return;
        }

        // The Pause message is optional for receivers, and it is sent every frame whether or not
        // the state changed.
        isPaused = isWindowOpen();
        SendMessage("Pause", isPaused, SendMessageOptions.DontRequireReceiver);

        // No shortcuts are handled while the death panel is up, a text input is selected (so typed
        // letters don't fire hotkeys), input is disallowed, or the daily diamonds window is shown.
        if (dieGameObject.activeInHierarchy || (UIInput.current != null && UIInput.current.selected) || !allowInput || dailyDiamondsWindow.activeInHierarchy)
            return;

        // This consumes the close flag set by KillGUI or GameMode, skipping exactly one frame of
        // input.
        if (didClose)
        {
            didClose = false;
            return;
        }

        // While the inventory is open, the shoulder buttons and quick-slot keys cycle tabs instead
        // of quick slots. Example: with 3 tabs, stepping back from index 0 lands on 2. The chosen
        // tab then receives OnClick, as if it had been clicked.
        if (inventoryGameObject.activeInHierarchy)
        {
            if (XboxController.GetButtonUp(XboxController.Button.LB) ||
                    (moga.GetButtonUp(triggerLShoulder) && moga.version == 1) ||
                    Input.GetButtonUp("Quick Slot Prev"))
            {
                invTabIndex--;

                if (invTabIndex < 0)
                    invTabIndex = invTabs.Length - 1;

                invTabs[invTabIndex].SendMessage("OnClick");
                return;
            }
            else if (XboxController.GetButtonUp(XboxController.Button.RB) ||
                     (moga.GetButtonUp(triggerRShoulder) && moga.version == 1) ||
                     Input.GetButtonUp("Quick Slot Next"))
            {
                invTabIndex++;

                if (invTabIndex >= invTabs.Length)
                    invTabIndex = 0;

                invTabs[invTabIndex].SendMessage("OnClick");
                return;
            }
        }

        // The settings and exit buttons close whichever listed window is open, or open the main
        // settings when none is.
        if (Input.GetButtonUp("Settings") || Input.GetButtonUp("Exit") ||
                XboxController.GetButtonUp(XboxController.Button.Start) || XboxController.GetButtonUp(XboxController.Button.B) ||
                moga.GetButtonUp(buttonSelect) || moga.GetButtonUp(buttonATouch))
        {
            if (inventoryGameObject.activeInHierarchy || settingsCamera.gameObject.activeInHierarchy || questGameObject.activeInHierarchy
                    || statsGameObject.activeInHierarchy || petNameWindow.activeInHierarchy || bedList.activeInHierarchy
                    || petNameWindow2.activeInHierarchy || teleportList.activeInHierarchy || creativeBookGo.activeInHierarchy
                    || recipeBookGo.activeInHierarchy || mogaWindow.activeInHierarchy
                    || pictureWindow.activeInHierarchy || purchaseDiamondWindow.activeInHierarchy || purchaseItemWindow.activeInHierarchy
                    || moreDiamondWindow.activeInHierarchy || playerStatisticGameObject.activeInHierarchy || giftBag.activeInHierarchy || fortunaWheelPanel.activeInHierarchy
                    || fubenGameobject.activeInHierarchy || ExchangeItemWindow.activeInHierarchy || ChargeOptionWindow.activeInHierarchy || YiJie2QDChargeWindow.activeInHierarchy || purchaseVipWindow.isActiveAndEnabled
                    || purchaseVipDebeatedWindow.activeInHierarchy || NotRePurchaseVipWindow.activeInHierarchy || WindowManager.IsPause || achieveGameObject.activeInHierarchy)
            {
                // In the inventory, the more-diamonds popup closes first. The inventory itself
                // closes only when no item is being dragged, so a press during a drag changes
                // nothing.
                if (inventoryGameObject.activeInHierarchy)
                {
                    if (moreDiamondWindow.activeInHierarchy)
                        moreDiamondWindow.SetActive(false);
                    else if (UIItemSlot.draggedItem == null)
                    {
                        didClose = true;
                        GameMode();
                    }
                }
                else if (purchaseDiamondWindow.activeInHierarchy)
                {
                    ShowPurchaseDiamond();
                }
                else
                {
                    didClose = true;
                    GameMode();
                }
            }
            else
            {
                // With no window open, the same buttons open the main settings.
                MainSettings();
            }
            return;
        }

        if (!inventoryGameObject.activeInHierarchy && isWindowOpen() && Input.GetButtonUp("Exit"))
        {
            GameMode();
            return;
        }

        // The Inventory key, Xbox X, Y or A, or Moga X or Y toggle the player inventory. This
        // check comes before the shop shortcut, which listens to the same controller buttons.
        if (Input.GetButtonUp("Inventory") ||
                XboxController.GetButtonUp(XboxController.Button.X) || XboxController.GetButtonUp(XboxController.Button.Y) || XboxController.GetButtonUp(XboxController.Button.A) ||
                moga.GetButtonUp(buttonXTouch) || moga.GetButtonUp(buttonYTouch))
        {
            ShowInventory();
            return;
        }

        // The recipe book toggles with its key, opening on the tab that matches the open station.
        if (Input.GetButtonUp("Recipe Book"))
        {
            InitRecipeBook();
            return;
        }

        // The remaining panel shortcuts work only outside the tutorial world mode. Each one opens
        // its panel when hidden and returns to play when shown.
        if (MasterDatabase.instance.terrain.world.Mode != (Blocksters.Terrain.chunk.WorldMode)WorldMode.Tutorial)
        {
            if (Input.GetButtonUp("Achievements"))
            {
                if (!achieveGameObject.activeInHierarchy)
                {
                    ShowAchievePanel();
                }
                else
                {
                    GameMode();
                }
                return;
            }

            if (Input.GetButtonUp("Stats"))
            {
                if (!playerStatisticGameObject.activeInHierarchy)
                {
                    ShowPlayerStatisticPanel();
                }
                else
                {
                    GameMode();
                }
                return;
            }

            // The N key is read as a key-down rather than a button release.
            if (Input.GetKeyDown(KeyCode.N))
            {
                if (!giftBag.activeInHierarchy)
                {
                    ShowGiftBag();
                }
                else
                {
                    GameMode();
                }
                return;
            }

            // Skill points also respond to the D-pad down release, or to Moga down when its
            // version is 1.
            if (Input.GetButtonUp("Skill Points") || XboxController.DPadDownUp || (moga.GetButtonUp(buttonDown) && moga.version == 1))
            {
                if (!statsGameObject.activeInHierarchy)
                {
                    ShowStatsPanel();
                }
                else
                {
                    GameMode();
                }
                return;
            }

            // The G key toggles the panel inside ShowFubenPanel.
            if (Input.GetKeyDown(KeyCode.G))
            {
                ShowFubenPanel();
                return;
            }

            // The X key, or the controller buttons already handled by the inventory shortcut
            // above, open the shop, exchange and charge view.
            if (Input.GetKeyDown(KeyCode.X) ||
                     XboxController.GetButtonUp(XboxController.Button.X) || XboxController.GetButtonUp(XboxController.Button.Y) || XboxController.GetButtonUp(XboxController.Button.A) ||
                     moga.GetButtonUp(buttonXTouch) || moga.GetButtonUp(buttonYTouch))
            {
                ShowShop_Exchange_Charge();
                return;
            }

            // Opening quests goes through QuestManager instead of activating the panel here
            // directly.
            if (Input.GetButtonUp("Quests") || XboxController.DPadLeftUp || (moga.GetButtonUp(buttonLeft) && moga.version == 1))
            {
                if (!questGameObject.activeInHierarchy)
                {
                    QuestManager.instance.OnQuestButton();
                }
                else
                {
                    GameMode();
                }
                return;
            }
        }

        // Beyond this point every action is gameplay, so nothing runs while any window is open.
        if (isWindowOpen())
            return;

        // The Use message is broadcast to all children of tools, and receivers are optional.
        if (Input.GetButtonUp("Use") ||
                 XboxController.GetButtonUp(XboxController.Button.A) || moga.GetButtonUp(buttonUse))
        {
            tools.BroadcastMessage("UseButton", SendMessageOptions.DontRequireReceiver);
            return;
        }

        if (Input.GetButtonUp("Use Offhand"))
        {
            tools.BroadcastMessage("UseOffhand", SendMessageOptions.DontRequireReceiver);
            return;
        }

        // Unmounting needs the player to be mounted. Otherwise B and the Moga button fall through
        // to the checks below.
        if (PlayerMounted.isMounted && (Input.GetButtonUp("Unmount") ||
                                        XboxController.GetButtonUp(XboxController.Button.B) || moga.GetButtonUp(buttonATouch)))
        {
            PlayerMounted.UnMount();
            return;
        }

        if (Input.GetButtonUp("Fly") ||
                 XboxController.GetButtonUp(XboxController.Button.Back) || moga.GetButtonUp(buttonRThumbstick))
        {
            flight.ToggleFly();
            return;
        }

        // The GUI camera is made current before the hover test. Scroll and shoulder input change
        // quick slots only while the cursor is over the GUI panel.
        UICamera.currentCamera = guiCamera;
        if (UICustomCursor.IsOver(guiCameraPanel))
        {
            float axis = Input.GetAxis("Mouse ScrollWheel");
            // Scrolling down or a previous input selects the slot to the left, and scrolling up or
            // a next input selects the one to the right. Both only equip and never use.
            if (XboxController.GetButtonUp(XboxController.Button.LB) ||
                    (moga.GetButtonUp(triggerLShoulder) && moga.version == 1) ||
                    axis < 0 || Input.GetButtonUp("Quick Slot Prev"))
            {
                SetQuickSlot(currentQuickSlot - 1, true);
                return;
            }
            else if (XboxController.GetButtonUp(XboxController.Button.RB) ||
                     (moga.GetButtonUp(triggerRShoulder) && moga.version == 1) ||
                     axis > 0 || Input.GetButtonUp("Quick Slot Next"))
            {
                SetQuickSlot(currentQuickSlot + 1, true);
                return;
            }
        }

        // The screenshot and the diamond store are last in the chain. They share a frame only with
        // nothing, since every earlier action returns.
        if (Input.GetButtonUp("Screenshot") || XboxController.DPadUpUp || (moga.GetButtonUp(buttonUp) && moga.version == 1))
        {
            screenShot.MakeScreenshot();
        }
        else if (XboxController.DPadRightUp || (moga.GetButtonUp(buttonRight) && moga.version == 1))
        {
            ShowPurchaseDiamond();
        }
    }

    /// <summary>
    /// Forwards the pressed state of a jump to the character motor.
    /// </summary>
    void OnJump(bool pressed)
    {
        motor.SetInputJump(pressed);
    }

    /// <summary>
    /// Re-enables the motor that KillGUI briefly cycles. GameMode calls this when play resumes.
    /// </summary>
    public void ActivatePlayerController()
    {
        motor.enabled = true;
    }

    private void SetQuickSlot(int slot, bool onlyEquip)
    {
        // unselect the old quickslot
        if (currentQuickSlotActive)
            UICamera.Highlight(quickSlots[currentQuickSlot], false);

        // change to new slot
        currentQuickSlot = slot;

        // The wrap adds the count once, which is enough for the ±1 steps Update passes. Example:
        // with 8 slots, -1 becomes 7 and 8 becomes 0.
        if (currentQuickSlot < 0)
            currentQuickSlot += quickSlots.Count;
        else if (currentQuickSlot >= quickSlots.Count)
            currentQuickSlot = 0;

        // highlight the new slot
        UICamera.Highlight(quickSlots[currentQuickSlot], true);

        // if you're only changing quickslots then only equip, don't use
        if (onlyEquip)
        {
            // When only equipping, an already equipped slot receives no click, so scrolling onto
            // it leaves it as it is.
            UIEquip equip = quickSlots[currentQuickSlot].GetComponent<UIEquip>();
            if (!equip.IsEquipped())
                clickSlot(currentQuickSlot);
        }
        else
        {
            clickSlot(currentQuickSlot);
        }

        // Recorded so the next change can remove this highlight.
        currentQuickSlotActive = true;
    }

    /// <summary>
    /// Clears every UI highlight and swaps the open and closed inventory indicators.
    /// </summary>
    void ToggleInventory(bool open)
    {
        UICamera.ClearHighlights();

        inventorySlotOpen.SetActive(open);
        inventorySlotClosed.SetActive(!open);
    }

    /// <summary>
    /// Like the other simple Show methods, this clears all UI with KillGUI first, so only the new
    /// panel is active afterwards.
    /// </summary>
    public void ShowGiftBag()
    {
        KillGUI();
        giftBag.SetActive(true);
    }

    public void ShowPurchaseVipDeabeatedWindow() {
        KillGUI();
        purchaseVipDebeatedWindow.SetActive(true);
    }

    public void ShowNotRePurchaseVipWindow() {
        KillGUI();
        NotRePurchaseVipWindow.SetActive(true);
    }

    /// <summary>
    /// The item list is handed to the window's init2 handler after activation. The default
    /// SendMessage options require a receiver.
    /// </summary>
    public void ShowExchangeItemView(List<InvGameItem> list)
    {
        KillGUI();
        ExchangeItemWindow.SetActive(true);

        ExchangeItemWindow.SendMessage("init2", list);
    }

    public void ShowPurchaseVipSuccessWindow() {
        KillGUI();
        purchaseVipWindow.show();
    }

    public void ShowChargeOptionWindow() {
        KillGUI();
        ChargeOptionWindow.SetActive(true);
    }

    public void ShowYiJie2QDChargeWindow()
    {
        KillGUI();
        YiJie2QDChargeWindow.SetActive(true);
    }

    /// <summary>
    /// Passes the payment type and both flags straight to the ChangeBuyGift component.
    /// </summary>
    public void ChangeGiftType(GameCommon.payType _giftType, bool isShowItems = true, bool isLackDiamond = false)
    {
        ChangeBuyGift.ChangeGiftType(_giftType, isShowItems, isLackDiamond);
    }

    /// <summary>
    /// Hides the charge window and then returns fully to play, so every other panel closes too.
    /// </summary>
    public void HideChargeOptionWindow() {
        ChargeOptionWindow.SetActive(false);
        GameMode();
    }

    public void HideYiJie2QDChargeWindow()
    {
        YiJie2QDChargeWindow.SetActive(false);
        GameMode();
    }

    /// <summary>
    /// Toggles the player inventory. Opening it re-enables the GUI camera that KillGUI switched
    /// off, closes the shop views, shows the player tool, tabs and crafting, and hides every
    /// station view. Closing it goes through GameMode.
    /// </summary>
    void ShowInventory()
    {
        if (!inventoryGameObject.activeSelf)
        {
            Analytics.LogEvent("Show Inventory");

            KillGUI();

            if (ShopTools.activeSelf || ShopToolsTables.activeSelf)
            {
                ShopTools.SetActive(false);
                ShopToolsTables.SetActive(false);
            }
            guiCamera.enabled = true;
            guiCameraScript.enabled = true;
            invInventory.SetActive(true);

            quickSlotBar.SetActive(true);
            invChest.SetActive(false);
            invPlayerTool.SetActive(true);
            invPlayerTabs.SetActive(true);
            invCraftPlayer.SetActive(true);

            invCraftTable.SetActive(false);
            invFurnace.SetActive(false);
            invCauldron.SetActive(false);
            invAnvil.SetActive(false);
            invColoringBlock.SetActive(false);
            invPetInventory.SetActive(false);

            ToggleQuickslot(true);
            ToggleInventory(true);
            inventoryGameObject.SetActive(true);

            // Keeps whichever sub-page was last shown. If the player slots are showing, the
            // crafting panels are hidden; otherwise the slots stay hidden and crafting is left as
            // it was.
            if (invPlayerSlots.activeSelf)
            {
                Crafting.SetActive(false);
                invCrafting.SetActive(false);
            }
            else
            {
                invPlayerSlots.SetActive(false);
            }
            // The cursor is unlocked for the window, but its visibility isn't changed here.
            UICustomCursor.current.Locked = false;
        }
        else
        {
            GameMode();
        }
    }


    void ShowShop_Exchange_Charge()
    {
        // While the player is dead, the shortcut shows the death panel instead of the shop.
        if (PlayerHealth.instance.IsDead())
        {
            DiePanel(string.Empty);
            return;
        }

        if (!inventoryGameObject.activeSelf)
        {
            Analytics.LogEvent("ShowShop_Exchange_Charge");
            KillGUI();

            // The item store opens only when neither name-entry window is active.
            ItemsStore.SetActive(!petNameWindow.activeSelf && !petNameWindow2.activeSelf);

            guiCamera.enabled = true;
            InfoSlot.SetActive(false);
            guiCameraScript.enabled = true;
            invInventory.SetActive(false);
            quickSlotBar.SetActive(false);
            invChest.SetActive(false);
            invPlayerTool.SetActive(false);
            ShopToolsTables.SetActive(true);
            // activeSelf is true right after SetActive(true), so this block runs on every opening.
            if (ShopToolsTables.activeSelf)
            {
                // After the first opening, OnClick goes both to the button message and to the
                // checkbox of ControlSettingsButton, selecting that tab again.
                UICheckbox box = ShopToolsTables.transform.FindChild("Table/ControlSettingsButton").GetComponent<UICheckbox>();
                UIButtonMessage message = ShopToolsTables.transform.FindChild("Table/ControlSettingsButton").GetComponent<UIButtonMessage>();
                if (message != null && box != null)
                {
                    if (fistShowView) {
                        fistShowView = false;
                    } else {
                        message.OnClick();
                        box.OnClick();
                    }
                }

            }
            invCraftPlayer.SetActive(false);

            invCraftTable.SetActive(false);
            invFurnace.SetActive(false);
            invCauldron.SetActive(false);
            invAnvil.SetActive(false);
            invColoringBlock.SetActive(false);
            invPetInventory.SetActive(false);

            ShopTools.SetActive(true);
            // The shop reuses the inventory root but disables the quick slot hotkeys and shows the
            // closed-inventory indicator.
            ToggleQuickslot(false);
            ToggleInventory(false);
            inventoryGameObject.SetActive(true);
            UICustomCursor.current.Locked = false;
        }
        else
        {
            GameMode();
        }
    }

    /// <summary>
    /// Toggles the HUD tables and the fold button's sprite. In non-tutorial worlds, opening them in
    /// the Mineral scene leaves the sprite unchanged. The tutorial branch toggles the same way but
    /// first logs the scene name at error level on every call.
    /// </summary>
    public void HideTables()
    {
        if (TerrainLoader.Mode != (Blocksters.Terrain.chunk.WorldMode)WorldMode.Tutorial)
        {
            hide = !hide;
            if (!hide)
            {
                sprite.spriteName = "btn_fold";


                foreach (GameObject go in playerHudTables)
                {
                    go.gameObject.SetActive(false);
                }

            }
            else if (Application.loadedLevelName == "Mineral")
            {
                foreach (GameObject go in playerHudTables)
                {
                    go.gameObject.SetActive(true);
                }
            }
            else
            {
                sprite.spriteName = "btn_close";


                foreach (GameObject go in playerHudTables)
                {
                    go.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            Debug.LogError(Application.loadedLevelName);
            hide = !hide;
            if (!hide)
            {
                sprite.spriteName = "btn_fold";


                foreach (GameObject go in playerHudTables)
                {
                    go.gameObject.SetActive(false);
                }
            }
            else
            {
                sprite.spriteName = "btn_close";
                foreach (GameObject go in playerHudTables)
                {
                    go.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Switches from the crafting page back to the player slots page and swaps the two check marks.
    /// This is the reverse of ShowCrafting.
    /// </summary>
    void CloseCraft()
    {
        if (Crafting.activeSelf)
        {
            Debug.Log("TTTTT");
            Crafting.SetActive(false);
            
        }
        else
        {
            Debug.Log("FFFFF");
        }
        invPlayerSlots.SetActive(true);
        craftCheck.SetActive(false);
        playerSlotsCheck.SetActive(true);
        Debug.Log("¹Ø±Õ");
    }

    /// <summary>
    /// Each call flips between hiding and showing the task panel and its label; the first call
    /// hides them.
    /// </summary>
    public  void showTask()
    {
        taskHide = !taskHide;
        if (taskHide)
        {
            task.gameObject.SetActive(false);
            TaskLabel.gameObject.SetActive(false);
            
        }
        else
        {
            task.gameObject.SetActive(true);
            TaskLabel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Only unlocks the cursor; no panel changes here.
    /// </summary>
    void ShowHUDMenu()
    {
        UICustomCursor.current.Locked = false;
    }

    /// <summary>
    /// Opens a chest view without calling KillGUI, hiding the HUD directly. The chest is stored so
    /// that GameMode can send it CloseChest later.
    /// </summary>
    void ShowChest(GameObject chest)
    {
        ToggleQuickslot(true);
        ToggleInventory(true);

        currentChest = chest;

        Analytics.LogEvent("Show Chest");

        hud.SetActive(false);

        quickSlotBar.SetActive(true);
        inventoryGameObject.SetActive(true);
        invPlayerTabs.SetActive(false);
        invCraftPlayer.SetActive(false);

        invCraftTable.SetActive(false);
        invFurnace.SetActive(false);
        invCauldron.SetActive(false);
        invAnvil.SetActive(false);
        invColoringBlock.SetActive(false);

        invChest.SetActive(true);
        invPetInventory.SetActive(false);
        invPlayerTool.SetActive(false);
        invInventory.SetActive(true);
        UICustomCursor.current.Locked = false;
        
        ToggleWindowBlur(true);
    }

    /// <summary>
    /// Opens the crafting table view for the hit block. The table storage loads that location's
    /// data through SendMessage, which requires a receiver.
    /// </summary>
    void ShowCraft(BlockHit block)
    {
        ToggleQuickslot(true);
        ToggleInventory(true);

        Analytics.LogEvent("Show Craft");

        craftTableStorage.SendMessage("LoadData", block.location);

        invStorage.gameObject.SetActive(true);

        hud.SetActive(false);

        quickSlotBar.SetActive(true);
        inventoryGameObject.SetActive(true);
        invPlayerTabs.SetActive(true);

        invCraftPlayer.SetActive(false);
        invChest.SetActive(false);

        invCraftTable.SetActive(true);
        invFurnace.SetActive(false);
        invCauldron.SetActive(false);
        invAnvil.SetActive(false);
        invColoringBlock.SetActive(false);
        invPetInventory.SetActive(false);

        invPlayerTool.SetActive(true);
        // The inventory grid shows only while the item store is inactive.
        invInventory.SetActive(!invItemStore.activeSelf);

        // The crafting grid shows only when the player slots page isn't showing.
        if (invPlayerSlots.activeSelf)
        {
            invCrafting.SetActive(false);
        }
        else
        {
            invCrafting.SetActive(true);
        }
        UICustomCursor.current.Locked = false;
        ToggleWindowBlur(true);
    }

    /// <summary>
    /// Points the static location of CraftingOutputSlotSpeedUp and of Notify at this block, so
    /// those components work on this furnace. The item store is forced off, and KillGUI and
    /// GameMode restore it through storeOpened.
    /// </summary>
    void ShowFurnace(BlockHit block)
    {
        ToggleQuickslot(true);
        ToggleInventory(true);

        Analytics.LogEvent("Show Furnace");

        CraftingOutputSlotSpeedUp.location = block.location;
        Notify.location = block.location;

        hud.SetActive(false);

        quickSlotBar.SetActive(true);
        inventoryGameObject.SetActive(true);
        invPlayerTabs.SetActive(false);
        invPlayerSlots.SetActive(false);
        invCraftPlayer.SetActive(false);

        invCraftTable.SetActive(false);
        invFurnace.SetActive(true);
        invCauldron.SetActive(false);
        invAnvil.SetActive(false);
        invColoringBlock.SetActive(false);

        invChest.SetActive(false);
        invPetInventory.SetActive(false);

        invPlayerTool.SetActive(true);
        invInventory.SetActive(true);
        invCrafting.SetActive(true);

        invItemStore.SetActive(false);

        invStorage.SetActive(true);

        UICustomCursor.current.Locked = false;
        
        ToggleWindowBlur(true);
    }

    /// <summary>
    /// Same layout as the furnace view, with the cauldron panel active. It also shares the static
    /// location setup and the item-store handling.
    /// </summary>
    void ShowCauldron(BlockHit block)
    {
        ToggleQuickslot(true);
        ToggleInventory(true);

        Analytics.LogEvent("Show Furnace");

        CraftingOutputSlotSpeedUp.location = block.location;
        Notify.location = block.location;

        hud.SetActive(false);

        quickSlotBar.SetActive(true);
        inventoryGameObject.SetActive(true);
        invPlayerTabs.SetActive(false);
        invPlayerSlots.SetActive(false);
        invCraftPlayer.SetActive(false);

        invCraftTable.SetActive(false);
        invFurnace.SetActive(false);
        invCauldron.SetActive(true);
        invAnvil.SetActive(false);
        invColoringBlock.SetActive(false);

        invChest.SetActive(false);
        invPetInventory.SetActive(false);

        invPlayerTool.SetActive(true);
        invInventory.SetActive(true);
        invCrafting.SetActive(true);

        invItemStore.SetActive(false);

        invStorage.SetActive(true);

        UICustomCursor.current.Locked = false;
        
        ToggleWindowBlur(true);
    }

    /// <summary>
    /// Same layout as the furnace view, but RepairSlot receives the block location instead of the
    /// speed-up slot.
    /// </summary>
    void ShowAnvil(BlockHit block)
    {
        ToggleQuickslot(true);
        ToggleInventory(true);

        Analytics.LogEvent("Show Anvil");

        RepairSlot.location = block.location;
        Notify.location = block.location;

        hud.SetActive(false);

        quickSlotBar.SetActive(true);
        inventoryGameObject.SetActive(true);
        invPlayerTabs.SetActive(false);
        invPlayerSlots.SetActive(false);
        invCraftPlayer.SetActive(false);

        invCraftTable.SetActive(false);
        invFurnace.SetActive(false);
        invCauldron.SetActive(false);
        invAnvil.SetActive(true);
        invColoringBlock.SetActive(false);

        invChest.SetActive(false);
        invPetInventory.SetActive(false);

        invPlayerTool.SetActive(true);
        invInventory.SetActive(true);
        invCrafting.SetActive(true);

        invItemStore.SetActive(false);

        invStorage.SetActive(true);

        UICustomCursor.current.Locked = false;
        
        ToggleWindowBlur(true);
    }

    /// <summary>
    /// Opens the coloring block view. Its storage loads the block's data, the coloring index icon
    /// replaces the recipe and creative book icons when those are assigned, and GameMode or KillGUI
    /// later reverse the swap.
    /// </summary>
    void ShowColoringBlock(BlockHit block)
    {
        ToggleQuickslot(true);
        ToggleInventory(true);

        Analytics.LogEvent("Show Coloring Block");

        coloringStorage.SendMessage("LoadData", block.location);

        hud.SetActive(false);

        quickSlotBar.SetActive(true);
        inventoryGameObject.SetActive(true);
        invPlayerTabs.SetActive(false);
        invPlayerSlots.SetActive(false);
        invCraftPlayer.SetActive(false);

        invCraftTable.SetActive(false);
        invFurnace.SetActive(false);
        invCauldron.SetActive(false);
        invAnvil.SetActive(false);
        invColoringBlock.SetActive(true);

        invChest.SetActive(false);
        invPetInventory.SetActive(false);

        invPlayerTool.SetActive(true);
        invInventory.SetActive(true);
        invCrafting.SetActive(true);
        invItemStore.SetActive(false);
        invStorage.SetActive(true);

        coloringIndexIcon.SetActive(true);

        if (recipeBookIcon != null)
        {
            recipeBookIcon.SetActive(false);
        }

        if (creativeBookIcon != null)
        {
            creativeBookIcon.SetActive(false);
        }

        UICustomCursor.current.Locked = false;

        ToggleWindowBlur(true);
    }


    /// <summary>
    /// Turns the blur on only when it is requested and allowed; every other combination turns it
    /// off.
    /// </summary>
    public void ToggleWindowBlur(bool enable)
    {
        if (allowWindowBlur) {
            openWindowBlur.enabled = enable;
        } else {
            openWindowBlur.enabled = false;
        }
    }

    public void ShowQuestPanelNPC()
    {
        KillGUI();
        // KillGUI has just turned the blur on, so it is switched off again for this panel.
        ToggleWindowBlur(false);
        questNPCGameObject.SetActive(true);
    }

    public void ShowQuestPanel()
    {
        KillGUI();
        questGameObject.SetActive(true);
    }

    public void ShowAchievePanel()
    {
        KillGUI();
        achieveGameObject.SetActive(true);
    }

    void ShowStatsPanel()
    {
        KillGUI();
        Analytics.LogEvent("Show Stats");
        statsGameObject.SetActive(true);
        // The stats panel is activated before CollectStats is sent, and receivers are optional.
        SendMessage("CollectStats", SendMessageOptions.DontRequireReceiver);
    }

    void ShowPlayerStatisticPanel()
    {
        KillGUI();
        Analytics.LogEvent("Show Playerstats");
        playerStatisticGameObject.SetActive(true);
    }

    void ShowFortunaWheelPanel()
    {
        KillGUI();
        Analytics.LogEvent("Show Fortuna Wheel");
        fortunaWheelPanel.SetActive(true);
        // Both the panel and the wheel object are needed, and GameMode and KillGUI hide both.
        fortunaWheelObject.SetActive(true);
    }

    void ShowCreativeBook()
    {
        KillGUI();
        creativeBookGo.SetActive(true);
        Analytics.LogEvent("Show Creative");
    }

    /// <summary>
    /// Opening the item store closes both name-entry windows; nothing happens if the store is
    /// already open.
    /// </summary>
    void ShowItemsStore()
    {
        if (!storeItemsGo.activeSelf)
        {
            storeItemsGo.SetActive(true);
            petNameWindow.SetActive(false);
            petNameWindow2.SetActive(false);
        }
    }

    void CloseItemsStore()
    {
        if (storeItemsGo.activeSelf)
        {
            storeItemsGo.SetActive(false);
        }
    }

    /// <summary>
    /// The reverse of CloseCraft: shows the crafting page, hides the player slots and swaps the
    /// check marks.
    /// </summary>
    void ShowCrafting()
    {
        Crafting.SetActive(true);
        invPlayerSlots.SetActive(false);
        craftCheck.SetActive(true);
        playerSlotsCheck.SetActive(false);
    }

    public void ShowStoreNPC()
    {
        KillGUI();
        storeNPC.SetActive(true);

        Analytics.LogEvent("Show NPC Store");
    }

    /// <summary>
    /// Toggles the recipe book. When opening, all tabs are cleared and exactly one is checked,
    /// chosen by the open station in this order: player or table crafting, furnace, cauldron,
    /// anvil, coloring, otherwise standard.
    /// </summary>
    void InitRecipeBook()
    {
        if (!recipeBookGo.activeInHierarchy)
        {
            recipeBookStandard.isChecked = false;
            recipeBookFurnace.isChecked = false;
            recipeBookCauldron.isChecked = false;
            recipeBookAnvil.isChecked = false;
            recipeBookColoring.isChecked = false;

            if (invCraftPlayer.activeInHierarchy || invCraftTable.activeInHierarchy)
            {
                recipeBookStandard.isChecked = true;
                ShowRecipeBookStandard();
            }
            else if (invFurnace.activeInHierarchy)
            {
                recipeBookFurnace.isChecked = true;
                ShowRecipeBookFurnace();
            }
            else if (invCauldron.activeInHierarchy)
            {
                recipeBookCauldron.isChecked = true;
                ShowRecipeBookCauldron();
            }
            else if (invAnvil.activeInHierarchy)
            {
                recipeBookAnvil.isChecked = true;
                ShowRecipeBookAnvil();
            }
            else if (invColoringBlock.activeInHierarchy)
            {
                recipeBookColoring.isChecked = true;
                ShowRecipeBookColoring();
            }
            else
            {
                recipeBookStandard.isChecked = true;
                ShowRecipeBookStandard();
            }

            // KillGUI runs only after the station views have been inspected above, because it
            // deactivates several of them.
            KillGUI();
            recipeBookGo.SetActive(true);
        }
        else
        {
            CloseRecipeBook();
        }
    }

    void ShowRecipeBookStandard()
    {
        // Tab indices 0 to 4 map in turn to standard, furnace, cauldron, anvil and coloring
        // recipes.
        recipeBookManager.Set(0);
        Analytics.LogEvent("Show Recipe Book");
    }

    void ShowRecipeBookFurnace()
    {
        recipeBookManager.Set(1);
        Analytics.LogEvent("Show Furnace Recipe Book");
    }

    void ShowRecipeBookCauldron()
    {
        recipeBookManager.Set(2);
        Analytics.LogEvent("Show Cauldron Recipe Book");
    }

    void ShowRecipeBookAnvil()
    {
        recipeBookManager.Set(3);
        Analytics.LogEvent("Show Anvil Recipe Book");
    }

    void ShowRecipeBookColoring()
    {
        recipeBookManager.Set(4);
        Analytics.LogEvent("Show Coloring Table Recipe Book");
    }

    void CloseRecipeBook()
    {
        GameMode();
    }

    void MainSettings()
    {
        KillGUI();
        settingsCamera.gameObject.SetActive(true);
        mainSettingsButton.SetActive(true);

        Analytics.LogEvent("Show Settings");
    }

    public void ShowWorldList()
    {
        KillGUI();
        worldList.SetActive(true);
        // The teleport list is the container of both the world and bed lists, so it is activated
        // along with either one.
        teleportList.SetActive(true);

        Analytics.LogEvent("Show World teleport");
    }

    public void ShowBedList()
    {
        KillGUI();
        bedList.SetActive(true);
        teleportList.SetActive(true);
        Analytics.LogEvent("Show Bed teleport");
    }

    public void ShowMogaWindow()
    {
        StartCoroutine(_ShowMogaWindow());
    }

    IEnumerator _ShowMogaWindow()
    {
        // The Moga window appears one second after the request, and only then are the other panels
        // cleared.
        yield return new WaitForSeconds(1);
        KillGUI();
        mogaWindow.SetActive(true);
    }

    void DiePanel(string msg)
    {
        KillGUI();

        bool showReward = false;

        if (!showReward)
        {
            // The label shows the given message, or the translated default when the message is
            // null or empty. The non-rewarded panel is the one activated.
            nonRewardedDieLabel.text = !string.IsNullOrEmpty(msg) ? msg : T.UI("You DIED!!!");
            nonRewardedDiePanel.SetActive(true);
        }
        else
        {
            rewardedDiePanel.SetActive(true);
        }

        dieGameObject.SetActive(true);

        // A black two-second fade starts only when no death fade is already running.
        if (FadeDie.fade == null)
        {
            FadeDie.DoFade(Color.black, 2);
        }
    }

    public void ShowPicture()
    {
        KillGUI();
        pictureWindow.SetActive(true);
        Analytics.LogEvent("Show Picture");
    }

    /// <summary>
    /// Toggles the diamond store. When opening, the inventory indicator is closed first. When
    /// closing, the game returns to play only if no other window is still open, and the GUI camera
    /// object is reactivated first.
    /// </summary>
    public void ShowPurchaseDiamond()
    {
        if (!purchaseDiamondWindow.activeInHierarchy)
        {
            if (inventoryGameObject.activeInHierarchy)
            {
                ToggleInventory(false);
            }
            KillGUI();
            purchaseDiamondWindow.SetActive(true);

            Analytics.LogEvent("Show Purchase Diamond");
        }
        else
        {
            purchaseDiamondWindow.SetActive(false);
            if (!isWindowOpen())
            {
                guiCamera.gameObject.SetActive(true);
                GameMode();
            }
        }
    }

    public void ShowMoreDiamond(int cost)
    {
        // The data is looked up by diamond cost, and the name of its realOrderID is parsed as a
        // payType value. Enum.Parse throws when no value of that name exists. The gift view then
        // opens with items hidden and flagged as short of diamonds.
        GameCommon.MyCommonData _itemData = GameCommon.getDataByDiamond(cost);
        Instance.ChangeGiftType((GameCommon.payType)Enum.Parse(typeof(GameCommon.payType), _itemData.realOrderID.ToString()), false, true);
    }

    public void ShowVerifyPurchase(GameObject reference, InvGameItem offerItem, InvGameItem askItem, string desc)
    {
        // The default auto-button is cleared before the verification window takes over.
        UIAutoButtonKey.currentDefault = null;
        verifyPurchaseWindow.gameObject.SetActive(true);
        verifyPurchaseWindow.Activate(reference, offerItem, askItem, desc);
    }

    public void ShowVerifyPurchase(ItemExperiment experiment, string desc)
    {
        // A null experiment shows nothing.
        if (experiment != null)
        {
            ShowVerifyPurchase(experiment.gameObject, experiment.OfferItem, experiment.AskItem, desc);
        }
    }

    public void CloseVerifyPurchase()
    {
        verifyPurchaseWindow.gameObject.SetActive(false);
    }

    public void ShowPurchaseItem(string sku)
    {
        KillGUI();
        purchaseItemWindow.SetActive(true);
        
        Analytics.LogEvent("Show Purchase Item");
    }

    public void ShowChatBG()
    {
        KillGUI();
        chatBG.SetActive(true);

        Analytics.LogEvent("Show CHATBG");
    }

    public void ShowBedNamePanel()
    {
        KillGUI();
        // The same second name window serves bed and pet names. Only one of the three button
        // messages is enabled at a time, so confirming reaches the matching handler.
        petNameTitle2.text = T.UI("Enter spawn point name");
        bedNameMessage.enabled = true;
        petNameMessage.enabled = false;
        couponMessage.enabled = false;
        petNameWindow2.SetActive(true);
        Analytics.LogEvent("Show Bed Name");
    }

    public void ShowPetNamePanel()
    {
        KillGUI();
        petNameTitle2.text = T.UI("Please enter pet name");
        // The pet name field is prefilled with the current pet's name; the bed name field is left
        // as it was.
        petNameWindowLabel2.text = PetNames.GetPetName(PetNames.current);
        bedNameMessage.enabled = false;
        petNameMessage.enabled = true;
        couponMessage.enabled = false;
        petNameWindow2.SetActive(true);
        Analytics.LogEvent("Show Pet Name");
    }

    /// <summary>
    /// Opens the pet inventory without KillGUI and binds the given storage to the pet storage UI,
    /// the locked rows and three row-purchase variants. The storage must be an InventoryStorage,
    /// because its name is read through an as-cast. invPetStorage must carry an experiment with at
    /// least three variants.
    /// </summary>
    public void ShowPetInventoryDialog(ItemStorage storage)
    {
        ToggleQuickslot(true);
        UICamera.ClearHighlights();
        ToggleInventory(true);
        Analytics.LogEvent("Show Pet Inventory");

        hud.SetActive(false);

        quickSlotBar.SetActive(true);
        inventoryGameObject.SetActive(true);
        invPlayerTabs.SetActive(false);
        invPlayerTool.SetActive(false);
        invCraftPlayer.SetActive(false);
        invFurnace.SetActive(false);
        invChest.SetActive(false);
        invCraftTable.SetActive(false);
        invFurnace.SetActive(false);
        invInventory.SetActive(true);

        UIItemStorage itemStorage = invPetStorage.GetComponent<UIItemStorage>();
        itemStorage.storage = storage;
        itemStorage.Refresh();

        petLockedRows.storage = storage as InventoryStorage;

        ABTestingStorageExperiment abTesting = invPetStorage.GetComponent<ABTestingStorageExperiment>();
        string storageName = (storage as InventoryStorage).storageName;
        // Variant names append "Inventory Row 2", "Row 3" and "Row 4" to the storage name, one per
        // variant index 0 to 2.
        abTesting.variant[0].variantName = storageName + " Inventory Row 2";
        abTesting.variant[0].GetComponent<StorageRowPurchase>().storage = storage as InventoryStorage;

        abTesting.variant[1].GetComponent<StorageRowPurchase>().storage = storage as InventoryStorage;
        abTesting.variant[2].GetComponent<StorageRowPurchase>().storage = storage as InventoryStorage;

        abTesting.variant[1].variantName = storageName + " Inventory Row 3";
        abTesting.variant[2].variantName = storageName + " Inventory Row 4";

        invPetInventory.SetActive(true);
        UICustomCursor.current.Locked = false;
    }

    /// <summary>
    /// Reuses the first name window for coupon entry, with an empty field, and hides the item store
    /// behind it.
    /// </summary>
    public void ShowRedeemCoupon()
    {
        ItemsStore.SetActive(false);
        petNameTitle.text = T.UI("Enter Coupon Code");
        petNameWindowLabel.text = string.Empty;
        petNameWindow.SetActive(true);
    }

    /// <summary>
    /// Keeps only the characters char.IsNumber accepts, and puts a dash before every fourth,
    /// seventh and later digit. Example: "12 34a567" becomes "123-456-7". It then returns to play,
    /// and validates only when at least one digit remained.
    /// </summary>
    public void RedeemCoupon()
    {
        StringBuilder builder = new StringBuilder();
        int deleteme = 0;
        foreach (char c in couponCode.text)
        {
            if (char.IsNumber(c))
            {
                if (deleteme > 0 && deleteme % 3 == 0)
                    builder.Append('-');
                deleteme++;
                builder.Append(c);
            }
        }

        couponCodeText = builder.ToString();

        GameMode();
        if (!string.IsNullOrEmpty(couponCodeText))
            StartCoroutine(ValidateCoupon());
    }

    /// <summary>
    /// Sends a request with a one-byte body and JSON headers to the redeem address built from the
    /// code, then waits for the reply. The panels are cleared, the JSON reply is parsed, and its
    /// amount field is read.
    /// </summary>
    IEnumerator ValidateCoupon()
    {
        string url = "https://www.coupon-service.example/api/diamond/" + couponCodeText + "/redeem";

        Debug.Log("COUPON: url = " + url);

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers["Accept"] = "application/json";
        headers["Content-Type"] = "application/json";
        WWW www = new WWW(url, new byte[1], headers);

        yield return www;

        KillGUI();

		string text = www.text;
        Debug.Log("COUPON: " + text);

        if (!string.IsNullOrEmpty( text))
        {
			var table = (Dictionary<string,object>)Json.Deserialize( www.text);
			int amount = (int)table["amount"];
            Debug.Log("COUPON: Award " + amount + " Diamonds");
            // A positive amount awards the diamonds and shows a single OK button that calls
            // GameMode. A zero or negative amount, like an empty reply, goes to CouponFailure.
            if (amount > 0)
            {
                DiamondManager.Award(amount);

                messageWindow.accept.visible = false;
                messageWindow.cancel.visible = false;

                messageWindow.ok.visible = true;
                messageWindow.ok.text = "Ok";
                messageWindow.ok.target = gameObject;
                messageWindow.ok.function = "GameMode";

				messageWindow.message = "Awarded " + amount + " Diamonds!";

                messageWindow.gameObject.SetActive(true);
            }
            else
            {
                CouponFailure();
            }
        }
        else
        {
            CouponFailure();
        }
    }

    /// <summary>
    /// Shows two buttons: Cancel returns to play, and Get More opens the diamond store through
    /// ShowPurchaseDiamond. Every failure shows the same already-redeemed message.
    /// </summary>
    private void CouponFailure()
    {
        messageWindow.accept.visible = true;
        messageWindow.accept.text = T.UI("Cancel");
        messageWindow.accept.target = gameObject;
        messageWindow.accept.function = "GameMode";

        messageWindow.cancel.visible = true;
        messageWindow.cancel.text = T.UI("Get More");
        messageWindow.cancel.target = gameObject;
        messageWindow.cancel.function = "ShowPurchaseDiamond";

        messageWindow.ok.visible = false;

        messageWindow.message = T.UI("Coupon already redeemed.\n\nWould you like to purchase more Diamonds?");
        messageWindow.gameObject.SetActive(true);
    }

    void CloseShopTools()
    {
        GameMode();
    }

    /// <summary>
    /// Returns to play. It hides every panel and the window manager's windows, then restores the
    /// HUD, quick slot bar, GUI camera and player motor. It sends CloseChest to any open chest,
    /// relocks and hides the cursor, and reopens the death panel if the player is dead.
    /// </summary>
    public void GameMode()
    {
        // The furnace and cauldron views forced the item store off, so its remembered state is put
        // back before being recorded again. That recording must precede the deactivation of those
        // views further down.
        if (invFurnace.activeSelf || invCauldron.activeSelf)
            invItemStore.SetActive(storeOpened);

        purchaseVipWindow.close();
        ChargeOptionWindow.SetActive(false);
        YiJie2QDChargeWindow.SetActive(false);
        PurchaseBuybutton.transform.FindChild("Button").gameObject.SetActive(true);
        ExchangeItemWindow.SetActive(false);
        purchaseVipDebeatedWindow.SetActive(false);
        NotRePurchaseVipWindow.SetActive(false);

        storeOpened = invItemStore.activeSelf;

        InfoSlot.SetActive(true);

        giftBag.SetActive(false);
        invCraftPlayer.SetActive(false);
        Crafting.SetActive(false);
        chatNick.SetActive(false);
        chatBG.SetActive(false);

        creativeNotifyPanel.SetActive(false);
        fubenGameobject.SetActive(false);
        netProgressPanel.SetActive(false);
        noBuyPanel.SetActive(false);

        ShopTools.gameObject.SetActive(false);
        ItemsStore.SetActive(false);
        ShopToolsTables.SetActive(false);

        mogaWindow.SetActive(false);
        pictureWindow.SetActive(false);
        creativeBookGo.SetActive(false);
        recipeBookGo.SetActive(false);

        petNameWindow.SetActive(false);
        petNameWindow2.SetActive(false);
        inventoryGameObject.SetActive(false);
        questGameObject.SetActive(false);
        questNPCGameObject.SetActive(false);
        achieveGameObject.SetActive(false);
        statsGameObject.SetActive(false);
        settingsCamera.gameObject.SetActive(false);
        dieGameObject.SetActive(false);
        mainSettingsButton.SetActive(false);
        teleportList.SetActive(false);
        worldList.SetActive(false);
        bedList.SetActive(false);
        playerStatisticGameObject.SetActive(false);
        fortunaWheelPanel.SetActive(false);
        fortunaWheelObject.SetActive(false);
        pictureWindow.SetActive(false);
        purchaseDiamondWindow.SetActive(false);
        moreDiamondWindow.SetActive(false);
        purchaseRecipeItemWindow.SetActive(false);
        
        verifyPurchaseWindow.gameObject.SetActive(false);

        invFurnace.SetActive(false);
        invCauldron.SetActive(false);

        invColoringBlock.SetActive(false);
        coloringIndexIcon.SetActive(false);

        invPetInventory.SetActive(false);
        storeNPC.SetActive(false);

        WindowManager.closeAll();

        if (recipeBookIcon != null)
            recipeBookIcon.SetActive(true);

        if (creativeBookIcon != null)
            creativeBookIcon.SetActive(true);

        messageWindow.gameObject.SetActive(false);

        // The next Update skips input, so the button that triggered this close isn't read again.
        didClose = true;

        ActivatePlayerController();

        guiCamera.enabled = true;
        guiCameraScript.enabled = true;
        hud.SetActive(true);
        quickSlotBar.SetActive(true);


        if (currentChest != null)
        {
            currentChest.SendMessage("CloseChest");
            currentChest = null;
        }

        // The on-screen left joystick returns only when no controller is reported.
        if (!ControllerCheck.hasController)
            leftJoystick.SetActive(true);

        ToggleQuickslot(false);
        ToggleInventory(false);
        ToggleWindowBlur(false);

        UICustomCursor.current.Visible = false;
        UICustomCursor.current.Locked = true;

        // Closing while dead leads straight back to the death panel, through DiePanel, which
        // itself runs KillGUI.
        if (PlayerHealth.instance.IsDead())
        {
            DiePanel(string.Empty);
        }
    }

    /// <summary>
    /// Clears all UI before a window opens. It disables the GUI camera and its script, the HUD, the
    /// quick slot bar and the left joystick. Show methods that need the GUI camera re-enable it
    /// afterwards.
    /// </summary>
    public void KillGUI()
    {
        // The same item-store bookkeeping as GameMode: restored when furnace or cauldron is open,
        // otherwise recorded.
        if (invFurnace.activeSelf || invCauldron.activeSelf)
        {
            invItemStore.SetActive(storeOpened);
        }
        else
        {
            storeOpened = invItemStore.activeSelf;
        }

        creativeNotifyPanel.SetActive(false);

        guiCamera.enabled = false;
        guiCameraScript.enabled = false;
        giftBag.SetActive(false);
        fubenGameobject.SetActive(false);
        chatBG.SetActive(false);
        chatNick.SetActive(false);
        noBuyPanel.SetActive(false);
        netProgressPanel.SetActive(false);
        purchaseVipWindow.close();
        ChargeOptionWindow.SetActive(false);
        YiJie2QDChargeWindow.SetActive(false);
        ExchangeItemWindow.SetActive(false);
        purchaseVipDebeatedWindow.SetActive(false);
        NotRePurchaseVipWindow.SetActive(false);
        hud.SetActive(false);

        quickSlotBar.SetActive(false);

        mogaWindow.SetActive(false);
        pictureWindow.SetActive(false);
        creativeBookGo.SetActive(false);
        recipeBookGo.SetActive(false);

        petNameWindow.SetActive(false);
        petNameWindow2.SetActive(false);
        inventoryGameObject.SetActive(false);
        questGameObject.SetActive(false);
        questNPCGameObject.SetActive(false);
        achieveGameObject.SetActive(false);
        statsGameObject.SetActive(false);
        settingsCamera.gameObject.SetActive(false);
        dieGameObject.SetActive(false);
        mainSettingsButton.SetActive(false);
        teleportList.SetActive(false);
        worldList.SetActive(false);
        bedList.SetActive(false);
        playerStatisticGameObject.SetActive(false);
        fortunaWheelPanel.SetActive(false);
        fortunaWheelObject.SetActive(false);
        pictureWindow.SetActive(false);
        purchaseDiamondWindow.SetActive(false);
        moreDiamondWindow.SetActive(false);
        verifyPurchaseWindow.gameObject.SetActive(false);

        invFurnace.SetActive(false);
        invCauldron.SetActive(false);

        invColoringBlock.SetActive(false);
        coloringIndexIcon.SetActive(false);
        invPetInventory.SetActive(false);
        storeNPC.SetActive(false);

        if (recipeBookIcon != null)
            recipeBookIcon.SetActive(true);

        if (creativeBookIcon != null)
            creativeBookIcon.SetActive(true);

        messageWindow.gameObject.SetActive(false);

        WindowManager.closeAll();
        if (leftJoystick != null)
        {
            leftJoystick.SetActive(false);
        }



        // The cursor is unlocked for the coming window, but its visibility isn't changed here.
        UICustomCursor.current.Locked = false;

        // make steadfast and stop motion...
        ToggleWindowBlur(true);
        didClose = true;
        // Toggling enabled off and on makes Unity run the motor's OnDisable and OnEnable, if it
        // defines them.
        motor.enabled = false;
        motor.enabled = true;
    }

    /// <summary>
    /// Runs on both focus gain and focus loss, relocking and hiding the cursor when no window is
    /// open.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        if (!isWindowOpen())
        {
            UICustomCursor.current.Visible = false;
            UICustomCursor.current.Locked = true;
        }
    }

    /// <summary>
    /// Selects the camera rotation input: "Drag" uses the TouchLook components, "Joy" uses the
    /// right joystick, and "Tilt" uses device tilt. Any other string changes nothing.
    /// </summary>
    public void Rotation(string type)
    {
        if (type == "Drag")
        {
            foreach (TouchLook foo in touchLook)
                foo.enabled = true;

            control.tiltRotation = false;
            control.joyRotation = false;
            rightJoystick.SetActive(false);
        }
        else if (type == "Joy")
        {
            rightJoystick.SetActive(true);
            foreach (TouchLook foo in touchLook)
                foo.enabled = false;

            control.tiltRotation = false;
            control.joyRotation = true;
        }
        else if (type == "Tilt")
        {
            control.joyRotation = false;
            foreach (TouchLook foo in touchLook)
                foo.enabled = false;

            control.tiltRotation = true;
            rightJoystick.SetActive(false);
        }
    }

    void CalibrateTilt()
    {
        // The current reading becomes the zero point that FixedUpdate subtracts.
        control.tilt.calibrate = GetCurrentAcceleration();
    }

    void ExitToMenuWithoutSaving()
    {
        StartCoroutine(MenuNotSavingExit());
    }

    void ExitToMenu()
    {
        StartCoroutine(MenuExit());
    }

    void ExitToDesctop()
    {
        APaymentHelperDemo.ExitGame();
       
    }

    public void InventoryExit()
    {
        StartCoroutine(Exit());
    }

    /// <summary>
    /// Returns to play, then broadcasts SaveCharacterData to the object tagged Player and saves the
    /// current character preferences.
    /// </summary>
    public void Save()
    {
        GameMode();
        GameObject.FindWithTag("Player").BroadcastMessage("SaveCharacterData");
        CharPrefs.Current().Save();
    }

    /// <summary>
    /// Leaves for the menu without saving: clears the UI, waits one second, then fades to black and
    /// loads the Menu scene.
    /// </summary>
    IEnumerator MenuNotSavingExit()
    {
        KillGUI();

        yield return new WaitForSeconds(1);

        LevelLoadFade.FadeAndLoadLevel("Menu", Color.black, 2, 2, progressBar);
    }

    /// <summary>
    /// Builds a form from a new LDActionLogin, sending its level plus one, and starts a request to
    /// the action log address. The method returns without waiting for that request.
    /// </summary>
    void AddAction() {

        WWWForm form = new WWWForm();
        LDActionLogin actionLogin = new LDActionLogin();
        form.AddField("uid", LDUtil.UsrID);
        form.AddField("level", actionLogin.level + 1);
        form.AddField("durationThirdPerson", actionLogin.durationThirdPerson.ToString());
        form.AddField("diamonds", actionLogin.diamonds.ToString());
        form.AddField("questsProgress1", actionLogin.questsProgress1.ToString());
        form.AddField("questsProgress2", actionLogin.questsProgress2.ToString());
        form.AddField("activity1", actionLogin.activity1.ToString());
        form.AddField("activity2", actionLogin.activity2.ToString());
        form.AddField("activity3", actionLogin.activity3.ToString());
        form.AddField("loginTime", actionLogin.loginTime);
        form.AddField("durationLastTime", (int)actionLogin.durationLastTime);
        form.AddField("shareMode", 0);
        form.AddField("versionCode", "218");
        form.AddField("protocalVersion", "2");

        WWW request = new WWW(URLs.addActionLog, form);
    }

    /// <summary>
    /// Sends the third-time calculation and the action log only when a network is available. It
    /// saves character data and preferences in all cases, then clears the UI, waits one second and
    /// loads the Menu scene.
    /// </summary>
    IEnumerator MenuExit()
    {

        if (LDUtil.HasNet())
        {
            ThirdTime.CalculateThirdTime();
            AddAction();
        }
        GameObject.FindWithTag("Player").BroadcastMessage("SaveCharacterData");
        CharPrefs.Current().Save();

        KillGUI();

        yield return new WaitForSeconds(1);

        LevelLoadFade.FadeAndLoadLevel("Menu", Color.black, 2, 2, progressBar);
    }

    /// <summary>
    /// Performs only the network-dependent reporting part of MenuExit, with no save and no scene
    /// change, and ends after one frame.
    /// </summary>
    IEnumerator Exit()
    {
        if (LDUtil.HasNet())
        {
            ThirdTime.CalculateThirdTime();
            AddAction();
        }

        yield return null;
    }

    /// <summary>
    /// This method and the five after it only log a line and open a store page for the lite or full
    /// app.
    /// </summary>
    void RateApp()
    {
        Debug.Log("Sending to Google Play for light", this);
        Application.OpenURL("market://details?id=LITE_APP_ID");
    }
    void ByFull()
    {
        Debug.Log("Sending to Google Play for buy", this);
        Application.OpenURL("market://details?id=FULL_APP_ID");
    }

    void RateAppAmazon()
    {
        Debug.Log("Sending to Amazon for light", this);
        Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=LITE_APP_ID");
    }

    void ByFullAmazon()
    {
        Debug.Log("Sending to Amazon for buy", this);
        Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=FULL_APP_ID");
    }

    void RateAppApple()
    {
        Debug.Log("Sending to Apple for light", this);
        Application.OpenURL("itms-apps://itunes.com/apps/LITE_APP_NAME");
    }

    void ByFullApple()
    {
        Debug.Log("Sending to Amazon for buy", this);
        Application.OpenURL("itms-apps://itunes.com/apps/FULL_APP_NAME");
    }

    /// <summary>
    /// On desktop, editor and web platforms, tilt is simulated from the cursor position: x is the
    /// cursor y over the screen height, and y is 1 minus the cursor x over the screen width.
    /// Example: the screen centre gives (0.5, 0.5, 0). Other platforms return the device
    /// acceleration.
    /// </summary>
    Vector3 GetCurrentAcceleration()
    {
        if (Application.platform == RuntimePlatform.FlashPlayer ||
        Application.platform == RuntimePlatform.LinuxPlayer ||
        Application.platform == RuntimePlatform.NaCl ||
        Application.platform == RuntimePlatform.OSXEditor ||
        Application.platform == RuntimePlatform.OSXPlayer ||
        Application.platform == RuntimePlatform.OSXWebPlayer ||
        Application.platform == RuntimePlatform.WindowsEditor ||
        Application.platform == RuntimePlatform.WindowsPlayer ||
        Application.platform == RuntimePlatform.WindowsWebPlayer)
        {
            Vector3 mos = UICustomCursor.current.Position;
            return new Vector3(
                mos.y / Screen.height,
                1 - mos.x / Screen.width);
        }
        else
        {
            return Input.acceleration;
        }
    }

    private void FixedUpdate()
    {
        if (controlPage == null)
            return;

        if (controlPage.activeInHierarchy)
        {
            // The offset from calibration is scaled by sensitivity, its z is dropped, and it is
            // capped at length 1. The dot therefore stays within 100 units of the centre. Example:
            // an offset of (1.2, 1.6) normalises to (0.6, 0.8), and the dot moves to (-80, 60).
            Vector3 accel = (GetCurrentAcceleration() - control.tilt.calibrate) * control.tilt.sensitivity;
            accel.z = 0;
            if (accel.sqrMagnitude > 1)
            {
                accel.Normalize();
            }
            Vector3 dest = new Vector3(- accel.y * 100 , accel.x * 100 , tiltDot.transform.localPosition.z);
            tiltDot.transform.localPosition = dest;
        }
    }

    /// <summary>
    /// Publishes the singleton and clears the UI selection. After the first frame ends it hides the
    /// inventory root, and it takes the diamond mine drop table from the object tagged
    /// DiamondMineDrop.
    /// </summary>
    IEnumerator Start()
    {
        Instance = this;
        UICamera.selectedObject = null;
        yield return new WaitForEndOfFrame();

        inventoryGameObject.SetActive(false);

        Digger.dropChance = GameObject.FindWithTag("DiamondMineDrop").GetComponent<ItemDropLoot>();
    }

 

    /// <summary>
    /// Toggles the panel: opening clears the UI first, and closing returns to play.
    /// </summary>
    void ShowFubenPanel()
    {
        if (!fubenGameobject.activeInHierarchy)
        {
            KillGUI();
            Analytics.LogEvent("Show Fuben");
            fubenGameobject.SetActive(true);
        }
        else
        {
            GameMode();
        }
    }

    void CloseNoBuy()
    {
        if (noBuyPanel.activeInHierarchy)
        {
            noBuyPanel.SetActive(false);
        }
    }

    /// <summary>
    /// The reference is kept until CloseCreativeNotifyPanel clears it. PurchaseCreativeAA reads it,
    /// so that call needs this panel to have been shown.
    /// </summary>
    public void ShowCreativeNotifyPanel(GameObject go)
    {
        creativeNotifyReference = go;
        creativeNotifyPanel.SetActive(true);
    }

    public void CloseCreativeNotifyPanel()
    {
        creativeNotifyReference = null;
        creativeNotifyPanel.SetActive(false);
    }

    void PurchaseCreativeAA()
    {
        // When LDDailyAwards.Valid is false, the referenced item runs EnoughRoom; otherwise it
        // runs AddAA.
        if (!LDDailyAwards.Valid)
        {
            creativeNotifyReference.GetComponent<DisplayCreativeItem>().EnoughRoom();
        }
        else
        {
            creativeNotifyReference.GetComponent<DisplayCreativeItem>().AddAA();
        }
    }
}
