/*
 * Runs the in-game HUD. Each frame it picks the nearest usable object to bind the use button,
 * reads the use, inventory and cancel inputs, starts floating damage numbers and fades the red
 * damage overlay. Other scripts reach it through Core.hud, which Start sets, and call its show and
 * close methods for the inventory, settings, death, revival, online and level-up panels. The
 * static flags acriveInventory, acriveSetting, pause and isWrong are shared state that Start
 * resets. SetPointHUD queues damage numbers in points, and UpdatePointHUD turns them into
 * coroutines on the next Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameUI : MonoBehaviour
{
    public delegate void UseItem();
    /// <summary>
    /// Holds the current use callback; SetUseButton assigns it instead of adding to it, so at most
    /// one handler is bound.
    /// </summary>
    public event UseItem useItem;

    public GameObject HUD;
    public GameObject inventory;
    public GameObject setting;
    private bool inventory_show;
    /// <summary>
    /// These are static so other scripts can read which panel is open; statics keep their values
    /// across scene loads, which is why Start resets them.
    /// </summary>
    public static bool acriveInventory = false;
    public static bool acriveSetting = false;

    public GameObject DeadMenu;
    public DefibrillatorMenu Revival;
    public GameObject TutorialDead;
    public GameObject Online;
    public GameObject Oops;
    public GameObject waitingPlayer;
    public GameObject NameLevel;
    public TutorialHUD tutorialHUD;

    public DailyGiftMenu dailyGiftMenu;
    public RateUsMenu rateUsMenu;


    public List<Purchase> purchases = new List<Purchase>();
    public PackItems GetGiftsMenu;
    public NextFloorMenu nextFloorMenu;
    public GameObject LevelUpMenu;
    public GameObject OnlineSettingMenu;
    public GameObject exitOnlineBtn;
    public GameObject ExitOnlineMenu;
    public static MessageBox messageBox;

    //Private
    private Player player;
    public OtherHealthBar otherHealthBar;
    public QuickSlot quickSlot;


    //Взять предмет
    [Header("Взять предмет")]
    public Image take;
    public UsingHUD usingHUD;
    public Color color = Color.blue;

    //Атака
    [Header("Атака")]
    public GameObject attackJoystick;
    public GameObject attackButton;

    //Rolling
    [Header("Rolling")]
    public Image statusRolling;

    //Points
    [Header("Цвета")]
    public Color red;
    public Color green;
    public List<PointHUD> points = new List<PointHUD>();

    //FPS
    [Header("FPS")]
    public Text fpsText;
    /// <summary>
    /// Smoothed frame time for the FPS readout; it starts at zero.
    /// </summary>
    float deltaTime = 0.0f;

    private bool useButtonLocked;
    public GameObject prefabPointHUD;
    public GameObject ExitBunkerBtn;

    //Отображение характеристик на интерфейсе
    public Image redImage;

    //Если игрок умер
    public bool dead;
    /// <summary>
    /// Redness level in alpha units out of 255; DamagePlayer raises it and Update lowers it by 25
    /// per second.
    /// </summary>
    private float damage;

    /// <summary>
    /// Set by ShowOops; while it is true, Update returns at once.
    /// </summary>
    public static bool isWrong;

    //Пауза
    public static bool pause;

    //Обучения был проигран
    public static bool endTutorial;

    /// <summary>
    /// Registers this HUD as Core.hud and clears static flags left over from the previous scene.
    /// </summary>
    void Start()
    {
        //Player
        if (Core.player != null)
            player = Core.player;

        Core.hud = this;
        acriveInventory = false;
        acriveSetting = false;
        pause = false;
        isWrong = false;

        if ((Core.proceduralGenerate != null || Core.tutorial != null))
        {
             NameLevel.SetActive(true);
        }

        int pixelDragThreshold = EventSystem.current.pixelDragThreshold;
        // Scales the drag threshold by screen density relative to 160 dpi and never lowers it: a
        // threshold of 10 becomes 30 at 480 dpi and stays 10 at 120 dpi.
        EventSystem.current.pixelDragThreshold = Mathf.Max(pixelDragThreshold, (int)((float)pixelDragThreshold * Screen.dpi / 160f));

        // endTutorial is set by EndGame or ExitBunker when the tutorial ends, so the next scene's
        // HUD asks for a name.
        if (endTutorial)
        {
            tutorialHUD.InputName.SetActive(true);
        }

        // The daily gift is checked only outside the tutorial and not right after it; the rate-us
        // prompt is checked only when the gift menu stayed closed.
        if (Core.tutorial == null && !endTutorial)
        {
            dailyGiftMenu.CheckDate();

            if (!dailyGiftMenu.gameObject.activeSelf)
            {
                rateUsMenu.CheckRateUs();
            }
        }

        // Adds this HUD's purchases to the shared PurchaseManager list, skipping any already
        // there, before InitializePurchasing runs at the end of Start.
        foreach (var purchase in this.purchases)
        {
            if (!PurchaseManager.instance.purchases.Contains(purchase))
            {
                PurchaseManager.instance.purchases.Add(purchase);
            }
        }

        if (PhotonNetwork.inRoom)
        {
            exitOnlineBtn.SetActive(true);
        }

        PurchaseManager.instance.InitializePurchasing();
    }

    public void ShowExitOnline()
    {
        ExitOnlineMenu.SetActive(true);
    }

    public void CloseExitOnline()
    {
        ExitOnlineMenu.SetActive(false);
    }

    /// <summary>
    /// Leaves the room, disconnects, switches Photon to offline mode and destroys the online game
    /// object if there is one. A living player then reloads the current scene, and a dead one gets
    /// the dead menu.
    /// </summary>
    public void ExitOnlineClick()
    {
        PhotonNetwork.LeaveRoom();
        PhotonNetwork.Disconnect();
        PhotonNetwork.offlineMode = true;
        if (Core.onlineGame != null)
        {
            PhotonNetwork.Destroy(Core.onlineGame.gameObject);
        }

        if (Core.player.health > 0f)
        {
            Core.gameManager.GoToScene(Core.gameManager.Scene);
        }
        else
        {
            ShowDeadMenu();
        }
    }

    public void ShowOnlineSetting()
    {
        HUD.SetActive(false);
        this.OnlineSettingMenu.SetActive(true);
    }

    /// <summary>
    /// Lets each purchase release its own resources when the HUD is destroyed.
    /// </summary>
    public void OnDestroy()
    {
        foreach (var purchase in this.purchases)
        {
            purchase.OnDestroy();
        }
    }

    //Обновление
    void Update()
    {
        //Отображение статистики на интерфейсе
        if (isWrong) return;
        // Core.player may not exist yet when Start runs, so Update keeps polling for it and skips
        // the rest of the frame until it appears.
        if (player == null)
        {
            player = Core.player;
            return;
        }

        UpdateFrameRate();

        //Action
        if (player.nearObjects.Count >= 0 && player.PlayerStates != Player.States.Dead)
        {
            // Iterates a copy, so changes to player.nearObjects during the loop do not affect the
            // enumeration.
            GameObject[] nearObjects = player.nearObjects.ToArray();
            // Objects 100 units or farther away are never chosen.
            float minDistance = 100;
            IUsable minObject = null;

            // Gathers the inventories of combinable objects into one use target.
            var combineObject = new OtherCombineInventory();

            foreach (var obj in nearObjects)
            {
                if (obj == null) continue;

                IUsable other = obj.GetComponent<IUsable>();
                if (other != null)
                {
                    // Clears the highlight on every usable object here; SetUseButton later calls
                    // Show(true) only on the one it binds.
                    other.Show(false);
                }

                float distance = (player.transform.position - obj.transform.position).magnitude;
                // Only objects closer than the current best count. A combinable object adds its
                // inventory without changing minDistance. A non-combinable one becomes the target,
                // tightens minDistance and empties the combined set. For example, combinable A at
                // 3 followed by single B at 5 leaves B as the target.
                if (distance < minDistance)
                {
                    if (other == null) continue;
                    if (other.CombineWithOther)
                    {
                        combineObject.AddInventory(obj.GetComponent<ObjectInventory>());
                    }
                    else
                    {
                        minObject = other;
                        combineObject.Clear();
                        minDistance = distance;
                    }
                }
            }

            // Any non-combinable target beats the combined inventories, which are used only when
            // no target was found; if neither exists, the button is cleared.
            if (minObject != null)
            {
                SetUseButton(minObject);
            }
            else if (combineObject.inventories.Count > 0)
            {
                SetUseButton(combineObject);
            }
            else
            {
                SetUseButton(null);
            }
        }
        else
        {
            SetUseButton(null);
        }


        //Use
        if (JoystickManager.GetPressDown("Use"))
        {
            // Use presses are ignored while the inventory is open.
            if (useItem != null && !acriveInventory)
                useItem.Invoke();
        }

        //Hide/show inventory
        bool useInventory = JoystickManager.GetPressDown("Inventory");
        bool useCancel = JoystickManager.GetPressDown("Cancel");
        // At most one branch runs per frame, and inventory toggling takes priority over cancel.
        // Cancel opens settings only while the HUD is visible, and it closes them when they are
        // open.
        if (useInventory && !acriveInventory)
        {
            ShowInventory();
        }
        else if (useInventory && acriveInventory)
        {
            CloseInventory();
        }
        else if (useCancel && !acriveSetting && HUD.activeSelf)
        {
            ShowSetting();
        }
        else if (useCancel && acriveSetting)
        {
            CloseSetting();
        }

        // statusRolling is read as a percentage, so a value of 50 fills half the icon.
        statusRolling.fillAmount = player.statusRolling / 100f;

        UpdatePointHUD();
        //Redness просмотр повреждения
        if (damage > 0)
        {
            // damage is used directly as alpha out of 255. After DamagePlayer(10) it is 20, giving
            // an alpha of about 0.08, and it reaches zero 0.8 s later, when the overlay is made
            // fully transparent.
            damage -= Time.deltaTime * 25;
            if (damage <= 0)
            {
                damage = 0;
                Color c = redImage.color;
                c.a = 0;
                redImage.color = c;
            }
            else
            {
                Color c = redImage.color;
                c.a = damage / 255;
                redImage.color = c;
            }
        }
    }

    private void UpdateFrameRate()
    {
        if (fpsText != null)
        {
            // Updates only while timeScale is exactly 1, so a paused or slowed game keeps the last
            // reading.
            if (Time.timeScale == 1)
            {
                // Exponential moving average of frame time with weight 0.1, so the readout settles
                // over several frames instead of jumping.
                deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
                float fps = 1 / deltaTime;

                fpsText.text = Mathf.Ceil(fps).ToString();
            }
        }
    }

    /// <summary>
    /// Устанавливаем кнопку подобрать в интерфейсе
    /// </summary>
    public void SetUseButton(IUsable obj)
    {
        // While useButtonLocked is set, the use button and its callback are left unchanged.
        if (useButtonLocked)
            return;

        // Clearing turns the icon white and drops the callback; binding tints the icon, points
        // useItem at obj.Use and highlights the object.
        if (obj == null)
        {
            take.color = Color.white;
            useItem = null;
        }
        else
        {
            take.color = color;
            useItem = obj.Use;
            obj.Show(true);
        }
    }

    /// <summary>
    /// Отображение инвентаря
    /// </summary>
    public void ShowInventory()
    {
        // The inventory cannot be opened once the player is dead.
        if (player.PlayerStates == Player.States.Dead) return;
        Core.sound.AudioOpen();
        acriveInventory = true;
        HUD.SetActive(false);
        inventory.SetActive(true);
        Core.pis.inventory.ShowInventory();
        if (Core.player != null)
            Core.player.SetCameraInventory(true);
    }

    //Закрытие инвентаря в UI
    public void CloseInventory()
    {
        Core.sound.AudioClose();
        acriveInventory = false;
        HUD.SetActive(true);
        inventory.SetActive(false);
        // Also closes the inventory and shop views reached through the MenuGame component on the
        // inventory panel.
        inventory.GetComponent<MenuGame>().getInventory().Close();
        inventory.GetComponent<MenuGame>().getShop().Close();
        if (Core.player != null)
            Core.player.SetCameraInventory(false);
    }

    public void ShowDead()
    {
        // CloseInventory turns the HUD back on and resets the camera, so the HUD is hidden again
        // right after it.
        CloseInventory();
        HUD.SetActive(false);

        // Tutorial deaths show the tutorial panel; other deaths open the revival menu and set
        // dead.
        if (Core.tutorial)
        {
            TutorialDead.SetActive(true);
        }
        else
        {
            Revival.ShowMenu();
            this.dead = true;
        }
   
    }

    public void GoTutorial()
    {
        Core.pis.Reset();
        Core.gameManager.GoToScene("Tutorial");
    }

    /// <summary>
    /// Called from the revival menu after a defibrillator or ad is used: restores the HUD, wakes
    /// the player and refills health to its maximum.
    /// </summary>
    public void CloseDead()
    {
        this.HUD.SetActive(true);
        this.Revival.gameObject.SetActive(false);
        Core.player.WakeUp();
        Core.pis.health = Core.pis.maxHealth.Value;
        this.dead = false;
    }

    public class PointHUD
    {
        public Vector3 pos;
        public string damage;

        public PointHUD(Vector3 pos, float damage)
        {
            this.pos = pos;
            // Damage is truncated to a whole number, so 12.9 shows as "12".
            this.damage = System.Convert.ToString((int)damage);
        }

        public GameObject Instantiate()
        {
            // The number is parented to the HUD and placed at the screen position that SetPointHUD
            // computed.
            GameObject point = UnityEngine.Object.Instantiate(Core.hud.prefabPointHUD, Core.hud.HUD.transform);
            point.GetComponent<Text>().text = damage;
            point.transform.position = pos;

            return point;
        }

        /// <summary>
        /// Equality by screen position and damage text lets points.Contains drop duplicates queued
        /// before the next Update.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            PointHUD other = (PointHUD)obj;
            if (this.pos.Equals(other.pos) &&
                this.damage.Equals(other.damage))
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return pos.GetHashCode() ^ damage.GetHashCode();
        }
    }

    public void ShowDeadMenu()
    {
        this.Revival.gameObject.SetActive(false);
        this.DeadMenu.SetActive(true);

        // Points the game manager back to the first entry in Scenes and clears LastScene.
        Core.gameManager.Scene = Core.gameManager.Scenes[0];
        Core.gameManager.LastScene = string.Empty;
    }

    public void ContinueGame()
    {
        Core.gameManager.GoStart();
    }

    /// <summary>
    /// Finishing the tutorial marks it completed and sets endTutorial before leaving; the player's
    /// stats are then reset.
    /// </summary>
    public void EndGame()
    {
        if (Core.tutorial)
        {
            endTutorial = true;
            Core.pis.tutorialCompleted = true;
            Core.gameManager.GoStart();
            Core.pis.Reset();
        }
        else
        {
            Core.gameManager.GoStart();
        }
    }

    /// <summary>
    /// In the tutorial this also finishes it, but without resetting stats; otherwise it loads the
    /// next floor of the generated level.
    /// </summary>
    public void ExitBunker()
    {
        if (Core.tutorial)
        {
            endTutorial = true;
            Core.pis.tutorialCompleted = true;
            Core.gameManager.GoStart();
        }
        else
        {
            Core.gameManager.GoToScene(Core.proceduralGenerate.nextFloor);
        }
    }

    /// <summary>
    /// Устанавливаем позицию объекта в интерфейсе
    /// </summary>
    public void SetPointHUD(Vector3 vector, float damage)
    {
        float offset = 1.2f;
        // Jitters the world point by up to 1.2 units on each axis, which spreads out repeated hits
        // at the same spot.
        vector += new Vector3(UnityEngine.Random.Range(-offset, offset),
                              UnityEngine.Random.Range(-offset, offset),
                              UnityEngine.Random.Range(-offset, offset));

        // Converted to screen space once, so the number stays at that screen spot even if the
        // camera moves.
        Vector3 pos = Camera.main.WorldToScreenPoint(vector);
        PointHUD point = new PointHUD(pos, damage);
        if (!points.Contains(point))
            points.Add(point);
    }

    /// <summary>
    /// Обновление (создания и удаление) точек урона в интерфейсе
    /// </summary>
    public void UpdatePointHUD()
    {
        if (this.points != null)
        {
            foreach (var point in this.points)
            {
                // Each queued point gets its own coroutine, and then the list is cleared, so a
                // point is spawned only once.
                StartCoroutine(ShowPointHUD(point));
            }

            this.points.Clear();
        }
    }

    /// <summary>
    /// Повреждения в интерфейсе
    /// </summary>
    IEnumerator ShowPointHUD(PointHUD pointHUD)
    {
        GameObject point = pointHUD.Instantiate();

        float time = 0;
        // Floats up for half a second before the number is destroyed.
        while (time < 0.5f)
        {
            // Moves 60 units per second along its up axis, which is about 30 units over the half
            // second.
            point.transform.position += point.transform.up * Time.deltaTime * 60;
            time += Time.deltaTime;
            yield return null;
        }

        Destroy(point);
        points.Remove(pointHUD);
    }

    public void ShowSetting()
    {
        Core.sound.AudioOpen();
        acriveSetting = true;
        setting.SetActive(true);
        HUD.SetActive(false);
    }

    public void CloseSetting()
    {
        Core.sound.AudioClose();
        acriveSetting = false;
        setting.SetActive(false);
        HUD.SetActive(true);
    }

    public void ShowOnline()
    {
        Core.sound.AudioOpen();
        this.Online.SetActive(true);
        this.HUD.SetActive(false);
        // The static pause flag stays set while the online panel is open.
        pause = true;
    }

    public void CloseOnline()
    {
        Core.sound.AudioClose();
        this.Online.SetActive(false);
        this.HUD.SetActive(true);
        pause = false;
    }

    /// <summary>
    /// Error state: isWrong freezes Update until a new scene's Start resets it. The HUD and online
    /// panels are hidden, and the game is paused.
    /// </summary>
    public void ShowOops()
    {
        Core.sound.AudioAlarm();
        isWrong = true;
        this.Oops.SetActive(true);
        this.HUD.SetActive(false);
        this.Online.SetActive(false);
        acriveSetting = false;
        pause = true;
    }

    public void RestartGame()
    {
        Core.gameManager.GoToScene(Core.gameManager.Scene);
    }

    public void ShowWaitingPlayers()
    {
        StartCoroutine(WaitPlayer());
    }

    /// <summary>
    /// Runs synchronously up to its yield, so pause and the panel are already set when
    /// ShowWaitingPlayers returns.
    /// </summary>
    IEnumerator WaitPlayer()
    {
        pause = true;
        this.waitingPlayer.SetActive(true);
        yield return null;
    }

    public void CloseWaitingPlayers()
    {
        Core.sound.AudioTap();
        // Tells the online game to drop the wait for the scene stored in WaitScene.
        Core.onlineGame.RemoveWaitingPlayer(Core.gameManager.WaitScene);
        this.waitingPlayer.SetActive(false);
        pause = false;
    }

    public void DamagePlayer(float _damage)
    {
        // Doubles the hit into the redness value, and hits add up: 10 damage followed by 20 gives
        // 60, an alpha of about 0.24.
        damage += _damage * 2;
    }

    public void LevelUp()
    {
        if (Core.tutorial)
        {
            Core.tutorial.LevelUp();
        }
        else
        {
            this.LevelUpMenu.SetActive(true);
            StartCoroutine(DisableLevelMenu());
        }
    }

    IEnumerator DisableLevelMenu()
    {
        // Hides the level-up banner after five seconds of scaled time.
        yield return new WaitForSeconds(5);
        this.LevelUpMenu.SetActive(false);
    }

    public void ShowLeaderboardUI()
    {
        TORVOROSocialPlatforms.ShowLeaderboardUI();
    }

    public void ShowAchievmentsUI()
    {
        TORVOROSocialPlatforms.ShowAchievmentsUI();
    }
}
