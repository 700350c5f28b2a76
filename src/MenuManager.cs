/*
 * Runs a racing game's front-end menu from a single MonoBehaviour whose menuState value picks
 * which panels and widgets are live: vehicle browsing, buying, upgrading and colours, track and
 * race-type choice, settings, a championship view and asynchronous race loading. Start seeds the
 * currency table, copies the inspector unlock flags, merges them with PlayerPrefs in
 * CheckUnlockState, hides every vehicle but the saved one and loads settings. Button handlers
 * change menuState and call UpdateUIPanels once to switch panels, while Update runs each frame to
 * clamp indices, refresh currency text and call UpdateUIElements for the current state's widgets.
 * LoadTrack passes the race setup to the next scene through PlayerPrefs keys and starts a held
 * scene load that only activates in LoadLevelAfterStory, which also spends one energy.
 * Rewarded-video energy arrives through AdManager.OnVideoEnd, subscribed in Start and removed in
 * OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour 
{

	//States
	[System.Serializable]
	public enum MenuState
	{
		/// <summary>
		/// This value drives both UpdateUIPanels, which runs on each state change, and
		/// UpdateUIElements, which runs every frame. Customization and Paint have a case in neither
		/// switch, so setting them leaves the panels as they were and refreshes nothing.
		/// </summary>
		Menu,
		Garage,
		Customization,
		QuickRace,
		Settings,
		Loading,
        Championship,
        Reset,
        Paint
	}
	/// <summary>
	/// Per-vehicle inspector data. At runtime CheckUnlockState overwrites unlocked and bought from
	/// PlayerPrefs, using the vehicle name as the key: 0 is locked, 1 is unlocked, 2 is bought.
	/// resourceName prefixes the upgrade and colour keys and is also written as "PlayerVehicle" for
	/// the race scene.
	/// </summary>
	[System.Serializable]
	public class MenuVehicle
	{
		[Header("Details")]
		public string name;
		public GameObject vehicle;
		public string resourceName;
		public int price;
		public bool unlocked;
        public bool bought;
		// The inspector's flags, kept by Start: unlocked and bought then hold the saved state.
		[System.NonSerialized] public bool defaultUnlocked, defaultBought;
        public int tier;
        /// <summary>
        /// Base stats shown on the stat bars while upgradedLevel is 0. The 0..1 range matches
        /// Image.fillAmount, which the bars assign directly.
        /// </summary>
        [Header("Stats")][Range(0.0f,1.0f)]		
		public float topSpeed;
		[Range(0.0f,1.0f)]
		public float acceleration;
		[Range(0.0f,1.0f)]
		public float handling;
		[Range(0.0f,1.0f)]
		public float braking;

		[Header("Upgrades")]
		public Material bodyMaterial;
		[HideInInspector]
		public int upgradedLevel;
		[Space(5)]
		public List<Texture> vehicleColors = new List<Texture>();
		public List<UpgradeLevels> upgradeLevels = new List<UpgradeLevels>();
	}
	/// <summary>
	/// One upgrade step. Its stats are absolute values, not increments, because the stat bars show
	/// them as they are. price is the cost of reaching this level.
	/// </summary>
	[System.Serializable]
	public class UpgradeLevels
	{
		[Range(0.0f,1.0f)]		
		public float topSpeed;
		[Range(0.0f,1.0f)]
		public float acceleration;
		[Range(0.0f,1.0f)]
		public float handling;
		[Range(0.0f,1.0f)]
		public float braking;
		public int price;
	}
	/// <summary>
	/// trackName is the PlayerPrefs unlock key, where any nonzero value means unlocked. sceneName
	/// is the scene that LoadLevelWithBar loads, and together with raceType it forms the best-time
	/// key. Update clamps laps and opponents every frame, but only for the selected track.
	/// </summary>
	[System.Serializable]
	public class RaceTracks
	{
		public string trackName;
		public RaceManager.RaceType raceType;
		public Sprite trackImage;
		public string sceneName;
		public bool unlocked;
		[System.NonSerialized] public bool defaultUnlocked;
		public int laps = 3;
		public int opponents = 5;
		
	}
	/// <summary>
	/// QuickRace looks an entry up by race type. Because that loop never breaks, the last matching
	/// entry wins; if nothing matches, the description label keeps its previous text.
	/// </summary>
	[System.Serializable]
	public class DescriptionType
	{
		public RaceManager.RaceType TypeName;
		public string descriptionText;
	}
	
	/// <summary>
	/// Start calls UpdateUIPanels with whatever value is set here in the inspector, so it decides
	/// the first screen shown.
	/// </summary>
	public MenuState menuState;

	[Header("Panels")]
	public GameObject mainPanel;
	public GameObject garagePanel;
	public GameObject trackPanel;
	public GameObject settingsPanel;
	public GameObject loadingPanel;
    public GameObject storyPanel;
    public GameObject champsionshipPanel;
    public GameObject resetPanel;
	public GameObject energyPanel;

	[Header("Vehicle Panel UI")]
	public Text vehicleName;
	public Text vehiclePrice;
	public Text upgradeLevel;
    public Text pilotSuitText;
	public Image vehicleLockedImage;
    public Image vehicleUnBoughtImage;
    public Button selectButton;
	public Button buyButton;
	public Button upgradeButton;
	public Image topspeed_Statbar;
	public Image topspeed_Upgradebar;
	public Image acceleration_Statbar;
	public Image acceleration_Upgradebar;
	public Image handling_Statbar;
	public Image handling_Upgradebar;
	public Image braking_Statbar;
    public Image braking_Upgradebar;
    
    public GameObject PopUpReminderHowToUnlockBikes;
    public GameObject[] tierList;
    
    public GameObject suitPanel;
    public GameObject upgradePanel;
    private int actualColorIndex;
    private int colorCount;

	[Header("Track Panel UI")]
	public Image trackpanelImage;
	public Image trackLockedImage;
	public Text trackNameText;
	public Text trackRaceType;
	public Text trackDescription;
	public Text trackLaps;
	public Text trackOpponents;
    public Text trackBestTime;
    public Button raceButton;
    public GameObject DescriptionTrackPanel;
    
    public GameObject PopUpReminderHowUnlockTracks;
    

	[Header("Settings Panel UI")]
	public InputField playerNameField;
	public Slider soundVolumeSlider;
	public Toggle touchToggle;
	public Toggle tiltToggle;
	public Toggle autoAcceleration;

	[Header("Loading Panel UI")]
	public Text LoadingText;
    public GameObject loadingButton;

    [Header("Champsionship Panel UI")]
    public Text descriptionText;
    public Text nameLevel;
    public Image imageLevel;
    public GameObject raceChampionButton;
    public GameObject restartButton;
    public Text rewardMoney;
    public Text rewardTrackAndCar;

	[Header("Main Menu Panel Ui")]
    public Text playerCurrency;
    public Text playerEnergy;
    public GameObject backButton;
    public GameObject homeImage;
    
    //Text used to Debug
    public Text actualMenuStateText;
    public Image energyClock;
    
    [Header("Story Panel Ui")]
    public Image imageRival;
    public Text dialogRival;

	[Header("Vehicle Settings")]
	public List<MenuVehicle> menuVehicles = new List<MenuVehicle>();
	[Header("Track Settings")]
	public List<RaceTracks> raceTracks = new List<RaceTracks>();
	[Header("Type Description")]
	public List<DescriptionType> descriptions = new List<DescriptionType>();
	[Header("Misc")]
	public bool shouldRotateVehicle = true;
	public float rotateSpeed = 2;
	/// <summary>
	/// Update uses this as the upper bound when it clamps the selected track's opponent count.
	/// </summary>
	public int maxOpponents = 5;

	/// <summary>
	/// This is the index being browsed in the garage, and it can differ from the saved selection.
	/// SelectVehicle saves it, while Back from Garage reloads the saved one and drops any unsaved
	/// browsing.
	/// </summary>
	private int playerVehicleIndex;
    private int trackIndex; 
	/// <summary>
	/// Step counter for AddRaceType, where 1..5 map to race types. Changing track does not reset
	/// it, so Next and Prev apply the current step's type to the newly shown track.
	/// </summary>
	private int raceIndex = 1; 
	private Vector3 initialRotation;
	/// <summary>
	/// LoadLevelWithBar assigns this and LoadLevelAfterStory activates it, so it stays null until a
	/// load has started.
	/// </summary>
	private AsyncOperation async;

	bool touch, tilt;
    /// <summary>
    /// ShowVideo sets this flag and AddEnergy clears it, so an OnVideoEnd event grants energy only
    /// after a video requested from this menu.
    /// </summary>
    bool rewardedVideo;
    /// <summary>
    /// The Garage refresh sets this every frame from upgradeLevels.Count. CheckIfUserCanUpgrade and
    /// UpgradeVehicle depend on it matching the vehicle currently shown.
    /// </summary>
    float maxUpgradeLevel;

	void Start()
	{
		// The stat-bar lerps use Time.deltaTime and the loading coroutine uses WaitForSeconds, and
		// both scale with timeScale. A scale of 0 would freeze them.
		Time.timeScale = 1;
		// The three entries are always added together, so checking for Money stands for all three.
		// Without this check, a second Start would make Dictionary.Add throw on a duplicate key.
		if (!PlayerData.currencyDict.ContainsKey(CurrencyEnum.Money)){
			PlayerData.currencyDict.Add (CurrencyEnum.Money, new Currency("money", 100, 9999999));
			PlayerData.currencyDict.Add (CurrencyEnum.Energy, new Currency("energy", 10, 10));
			PlayerData.currencyDict.Add (CurrencyEnum.Exp, new Currency("exp",0,0  ));
		}

		PlayerData.LoadAllCurrency ();

		UpdateUIPanels ();

		// The inspector flags are copied before CheckUnlockState replaces unlocked and bought with
		// the saved state. ClearData runs CheckUnlockState again later and depends on these
		// copies.
		foreach (MenuVehicle menuVehicle in menuVehicles) {
			menuVehicle.defaultUnlocked = menuVehicle.unlocked;
			menuVehicle.defaultBought = menuVehicle.bought;
		}
		foreach (RaceTracks raceTrack in raceTracks) {
			raceTrack.defaultUnlocked = raceTrack.unlocked;
		}
		CheckUnlockState ();

		InitializeVehicles ();

		LoadPreferenceValues ();
		Singletone<AdManager>.instance.ShowBanner ();

		// OnVideoEnd is reached through the type, so it is static and would keep this object
		// referenced. OnDestroy removes the handler so a destroyed menu is not called when a later
		// video ends.
		AdManager.OnVideoEnd += AddEnergy;
	}

	void OnDestroy()
	{
		AdManager.OnVideoEnd -= AddEnergy;
	}

	/// <summary>
	/// Hides every vehicle except the saved one. The saved index is not clamped here: if it is out
	/// of range, every vehicle stays hidden until Update clamps the index and shows one.
	/// </summary>
	void InitializeVehicles()
	{
		playerVehicleIndex = LoadVehicleIndex ();

		for (int i = 0; i < menuVehicles.Count ; i++) {
			initialRotation = menuVehicles [i].vehicle.transform.eulerAngles;

			if (i != playerVehicleIndex) {
				menuVehicles [i].vehicle.SetActive (false);
			}
		}

	}	

	void Update()
	{
		// Indices are clamped first because Next, Prev and LoadVehicleIndex change them without
		// bounds, and every lookup below depends on the clamp. For example, with 4 vehicles, Next
		// at index 3 gives 4, which is clamped back to 3, so browsing stops at the ends instead of
		// wrapping around.
		playerVehicleIndex = Mathf.Clamp (playerVehicleIndex, 0, menuVehicles.Count -1);
		trackIndex = Mathf.Clamp (trackIndex, 0, raceTracks.Count - 1);
        // AddRaceType's switch has already run on an out-of-range value and matched nothing. For
        // example, stepping from 5 to 6 hits the default case, and this clamp then pulls the
        // counter back to 5.
        raceIndex = Mathf.Clamp(raceIndex, 1, 5);
		// AddLaps and AddOpponent change these values without limits, so a value past its range
		// lasts at most until the next frame.
		raceTracks [trackIndex].opponents = Mathf.Clamp (raceTracks [trackIndex].opponents, 0, maxOpponents);
		raceTracks [trackIndex].laps = Mathf.Clamp (raceTracks [trackIndex].laps, 1, 1000);
        playerCurrency.text = PlayerData.currencyDict[CurrencyEnum.Money].currentValue.ToString();
        playerEnergy.text = PlayerData.currencyDict[CurrencyEnum.Energy].currentValue.ToString() + "/10";
        actualMenuStateText.text = menuState.ToString(); 
        energyClock.fillAmount = RechargeTimeManager.GetFillAmountUntilNextRecharge();
        
        

        // Widgets are refreshed every frame, not only on state changes, because BuyVehicle,
        // UpgradeVehicle and the currency changes do not refresh the UI themselves.
        UpdateUIElements ();
		
		if (Input.GetKeyDown (KeyCode.LeftArrow)) {
			Prev ();
		}
		
		if (Input.GetKeyDown (KeyCode.RightArrow)) {
			Next ();
		}

		if (Input.GetKeyDown (KeyCode.Escape)) {
			Back ();
		}

		// Transform.Rotate turns the vehicle about its local up axis by rotateSpeed degrees per
		// second. A value of 2 gives 2 degrees each second.
		if (shouldRotateVehicle) {
			menuVehicles [playerVehicleIndex].vehicle.transform.Rotate (Vector3.up * rotateSpeed * Time.deltaTime);
		}

		// Hidden vehicles copy the shown vehicle's rotation, so after a switch the next vehicle
		// continues from the same angle instead of snapping back.
		for (int i = 0; i < menuVehicles.Count; i++)
		{
			if(i != playerVehicleIndex)
			{
				menuVehicles[i].vehicle.SetActive(false);
				menuVehicles [i].vehicle.transform.rotation = menuVehicles [playerVehicleIndex].vehicle.transform.rotation;
			}
			else
			{
				menuVehicles[i].vehicle.SetActive(true);
			}
		}
		
	}
    
	/// <summary>
	/// This runs once per state change and from Start, not every frame. Each case only sets the
	/// panels it lists and leaves the rest as they were: resetPanel changes only in Championship
	/// and Reset, energyPanel is hidden only in Menu, and loadingPanel is only ever shown.
	/// </summary>
	void UpdateUIPanels()
	{

        // An interstitial is requested on entering Garage, QuickRace or Championship. Back returns
        // to Menu before calling this method, so going back never triggers one.
        if(menuState == MenuState.Garage || menuState == MenuState.QuickRace || menuState == MenuState.Championship){
            Singletone<AdManager>.instance.mostrar_interstitial ();
        }

		switch (menuState) {

		case MenuState.Menu:
			mainPanel.SetActive (true);
			garagePanel.SetActive (false);
			trackPanel.SetActive (false);
			settingsPanel.SetActive (false);
            champsionshipPanel.SetActive(false);
			energyPanel.SetActive (false);
			break;
		case MenuState.Garage:
			mainPanel.SetActive (false);
			garagePanel.SetActive (true);
			trackPanel.SetActive (false);
			settingsPanel.SetActive (false);
            champsionshipPanel.SetActive(false);
			break;
		case MenuState.QuickRace:
			mainPanel.SetActive (false);
			garagePanel.SetActive (false);
			trackPanel.SetActive (true);
			settingsPanel.SetActive (false);
			champsionshipPanel.SetActive(false);
			break;
		case MenuState.Settings:
			mainPanel.SetActive (false);
			garagePanel.SetActive (false);
			trackPanel.SetActive (false);
			settingsPanel.SetActive (true);
            champsionshipPanel.SetActive(false);
            break;
        case MenuState.Championship:
            mainPanel.SetActive(false);
            garagePanel.SetActive(false);
            trackPanel.SetActive(false);
            settingsPanel.SetActive(false);
            champsionshipPanel.SetActive(true);
            resetPanel.SetActive(false);
            break;
        case MenuState.Reset:
            mainPanel.SetActive(false);
            garagePanel.SetActive(false);
            trackPanel.SetActive(false);
            settingsPanel.SetActive(false);
            // Reset keeps the championship panel visible underneath the reset panel.
            champsionshipPanel.SetActive(true);
            resetPanel.SetActive(true);
            break;
		case MenuState.Loading:
			mainPanel.SetActive (false);
			garagePanel.SetActive (false);
			trackPanel.SetActive (false);
			settingsPanel.SetActive (false);
            champsionshipPanel.SetActive(false);
            // The check on loadingPanel also skips rival selection. When it is set, the code calls
            // SelectRandomRival and then shows the opening text and image of the rivalList entry
            // at actualRival.
            if (loadingPanel) {
				loadingPanel.SetActive (true);
                StoryManager.instance.SelectRandomRival();
                dialogRival.text = StoryManager.instance.rivalList[StoryManager.instance.actualRival].openingRivalText;
                imageRival.sprite = StoryManager.instance.rivalList[StoryManager.instance.actualRival].imageRival;
            }
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Runs every frame from Update. Loading has no case here, so during a load only the coroutine
	/// changes the loading widgets.
	/// </summary>
	void UpdateUIElements()
	{
		switch (menuState) {

		case MenuState.Menu:
            homeImage.SetActive(true);
            backButton.SetActive(false);
			break;
		case MenuState.Garage:
                homeImage.SetActive(false);
                backButton.SetActive(true);
                PopUpReminderHowToUnlockBikes.SetActive(false);
			vehicleName.text = menuVehicles [playerVehicleIndex].name;
			maxUpgradeLevel = menuVehicles [playerVehicleIndex].upgradeLevels.Count;

			// Each bar eases toward its target because Lerp uses t = deltaTime*5. At 60 fps that
			// covers about 8% of the remaining gap per frame, so after one second less than 1% is
			// left.
			if (menuVehicles [playerVehicleIndex].upgradedLevel <= 0) {

				topspeed_Statbar.fillAmount = Mathf.Lerp (topspeed_Statbar.fillAmount, menuVehicles [playerVehicleIndex].topSpeed, (Time.deltaTime * 5));
				acceleration_Statbar.fillAmount = Mathf.Lerp (acceleration_Statbar.fillAmount, menuVehicles [playerVehicleIndex].acceleration, (Time.deltaTime * 5));
				handling_Statbar.fillAmount = Mathf.Lerp (handling_Statbar.fillAmount, menuVehicles [playerVehicleIndex].handling, (Time.deltaTime * 5));
				braking_Statbar.fillAmount = Mathf.Lerp (braking_Statbar.fillAmount, menuVehicles [playerVehicleIndex].braking, (Time.deltaTime * 5));
			} else {
				topspeed_Statbar.fillAmount = Mathf.Lerp (topspeed_Statbar.fillAmount, menuVehicles [playerVehicleIndex].upgradeLevels[menuVehicles [playerVehicleIndex].upgradedLevel - 1].topSpeed, (Time.deltaTime * 5));
				acceleration_Statbar.fillAmount = Mathf.Lerp (acceleration_Statbar.fillAmount, menuVehicles [playerVehicleIndex].upgradeLevels[menuVehicles [playerVehicleIndex].upgradedLevel - 1].acceleration, (Time.deltaTime * 5));
				handling_Statbar.fillAmount = Mathf.Lerp (handling_Statbar.fillAmount, menuVehicles [playerVehicleIndex].upgradeLevels[menuVehicles [playerVehicleIndex].upgradedLevel - 1].handling, (Time.deltaTime * 5));
				braking_Statbar.fillAmount = Mathf.Lerp (braking_Statbar.fillAmount, menuVehicles [playerVehicleIndex].upgradeLevels[menuVehicles [playerVehicleIndex].upgradedLevel - 1].braking, (Time.deltaTime * 5));
			}
			
			//If vehicle is unlocked and bought
			if(menuVehicles [playerVehicleIndex].unlocked && menuVehicles [playerVehicleIndex].bought)
			{
				selectButton.gameObject.SetActive(true);
				buyButton.gameObject.SetActive(false);
				upgradeButton.gameObject.SetActive(true);
                suitPanel.SetActive(true);
                upgradePanel.SetActive(true);
				vehicleLockedImage.enabled = false;
                vehicleUnBoughtImage.enabled = false;
                
				// Below max level, the upgrade bars preview the next level. For a vehicle with 3
				// levels at level 1, the screen shows upgradeLevels[1].price and "Level 2". These
				// bars ease at rate 10, twice as fast as the stat bars.
				if (maxUpgradeLevel > menuVehicles [playerVehicleIndex].upgradedLevel) {
					upgradeButton.gameObject.SetActive (true);
					upgradeButton.interactable = CheckIfUserCanUpgrade ();
					// "N0" adds digit grouping and drops decimals; in an en-US culture, 15000
					// becomes "15,000".
					vehiclePrice.text = menuVehicles [playerVehicleIndex].upgradeLevels [menuVehicles [playerVehicleIndex].upgradedLevel].price.ToString ("N0");
					upgradeLevel.text = "Level " + (menuVehicles [playerVehicleIndex].upgradedLevel + 1);

					topspeed_Upgradebar.fillAmount = Mathf.Lerp (topspeed_Upgradebar.fillAmount, menuVehicles [playerVehicleIndex].upgradeLevels [menuVehicles [playerVehicleIndex].upgradedLevel].topSpeed, (Time.deltaTime * 10));
					acceleration_Upgradebar.fillAmount = Mathf.Lerp (acceleration_Upgradebar.fillAmount, menuVehicles [playerVehicleIndex].upgradeLevels [menuVehicles [playerVehicleIndex].upgradedLevel].acceleration, (Time.deltaTime * 10));
					handling_Upgradebar.fillAmount = Mathf.Lerp (handling_Upgradebar.fillAmount, menuVehicles [playerVehicleIndex].upgradeLevels [menuVehicles [playerVehicleIndex].upgradedLevel].handling, (Time.deltaTime * 10));
					braking_Upgradebar.fillAmount = Mathf.Lerp (braking_Upgradebar.fillAmount, menuVehicles [playerVehicleIndex].upgradeLevels [menuVehicles [playerVehicleIndex].upgradedLevel].braking, (Time.deltaTime * 10));
				} else {
					topspeed_Upgradebar.fillAmount = Mathf.Lerp (topspeed_Upgradebar.fillAmount, 0f, (Time.deltaTime * 10));
					acceleration_Upgradebar.fillAmount = Mathf.Lerp (acceleration_Upgradebar.fillAmount, 0f, (Time.deltaTime * 10));
					handling_Upgradebar.fillAmount = Mathf.Lerp (handling_Upgradebar.fillAmount, 0f, (Time.deltaTime * 10));
					braking_Upgradebar.fillAmount = Mathf.Lerp (braking_Upgradebar.fillAmount, 0f, (Time.deltaTime * 10));

					upgradeButton.gameObject.SetActive (false);
					upgradeLevel.text = "Max Level!";
					vehiclePrice.text = string.Empty;
				}
			}
			
			//If vehicle is not bought
			else{
				topspeed_Upgradebar.fillAmount = Mathf.Lerp (topspeed_Upgradebar.fillAmount, 0f, (Time.deltaTime * 10));
				acceleration_Upgradebar.fillAmount = Mathf.Lerp (acceleration_Upgradebar.fillAmount, 0f, (Time.deltaTime * 10));
				handling_Upgradebar.fillAmount = Mathf.Lerp (handling_Upgradebar.fillAmount, 0f, (Time.deltaTime * 10));
				braking_Upgradebar.fillAmount = Mathf.Lerp (braking_Upgradebar.fillAmount, 0f, (Time.deltaTime * 10));

				// The buy button is shown whenever the vehicle is unlocked, but it only accepts
				// clicks when Money covers the price. With a price of 500 and 400 money, the
				// button is visible but not interactable.
				if (menuVehicles [playerVehicleIndex].unlocked) {
					selectButton.gameObject.SetActive (false);
					buyButton.gameObject.SetActive (true);
					buyButton.interactable = CheckIfUserCanBuy();
					upgradeButton.gameObject.SetActive (false);
					suitPanel.SetActive (false);
					upgradePanel.SetActive (true);
					vehicleLockedImage.enabled = false;
					vehicleUnBoughtImage.enabled = true;
					vehiclePrice.text = menuVehicles [playerVehicleIndex].price.ToString ();
				}
				
				//If vehicle is locked
				else{
					selectButton.gameObject.SetActive (false);
					buyButton.gameObject.SetActive (false);
					suitPanel.SetActive (false);
					upgradePanel.SetActive (false);
					vehicleLockedImage.enabled = true;
					vehicleUnBoughtImage.enabled = false;
					PopUpReminderHowToUnlockBikes.SetActive(true);
					vehiclePrice.text = menuVehicles [playerVehicleIndex].price.ToString ();
				}
			} 
            if (suitPanel) {
                // The colour index is read from PlayerPrefs every frame, so NextSuit and PrevSuit
                // start from the saved value. colorCount is the list count, which NextSuit and
                // PrevSuit use to wrap around.
                actualColorIndex = PlayerPrefs.GetInt("VehicleColor" + menuVehicles[playerVehicleIndex].resourceName, 0);
                pilotSuitText.text = menuVehicles [playerVehicleIndex].vehicleColors[actualColorIndex].name;
                colorCount = menuVehicles[playerVehicleIndex].vehicleColors.Count;
            }
			break;
		case MenuState.QuickRace:
            homeImage.SetActive(false);
            backButton.SetActive(true);

			mainPanel.SetActive (false);
			garagePanel.SetActive(false);
			trackPanel.SetActive (true);

			trackpanelImage.sprite = raceTracks [trackIndex].trackImage;

			trackNameText.text = raceTracks [trackIndex].trackName;
			trackRaceType.text = raceTracks [trackIndex].raceType.ToString ();
			trackLaps.text = raceTracks [trackIndex].laps.ToString ();
			trackOpponents.text = raceTracks [trackIndex].opponents.ToString ();

			for (int i = 0; i < descriptions.Count; i++) {
				if (descriptions [i].TypeName == raceTracks [trackIndex].raceType) {
					trackDescription.text = descriptions [i].descriptionText;
				}
			}
			// The key joins "BestTime", the scene name and the race type name; scene "Desert" with
			// Circuit gives "BestTimeDesertCircuit". PlayerPrefs.GetString returns an empty string
			// for a missing key, so the label shows blank.
			trackBestTime.text = PlayerPrefs.GetString ("BestTime" + raceTracks[trackIndex].sceneName + raceTracks[trackIndex].raceType);
			// A locked track disables the race button and swaps its description for the unlock
			// reminder.
			if (raceTracks [trackIndex].unlocked) {
				trackLockedImage.enabled = false;
                raceButton.interactable = true;    
                DescriptionTrackPanel.SetActive(true);
                PopUpReminderHowUnlockTracks.SetActive(false);
			} else {
                trackLockedImage.enabled = true;
                raceButton.interactable = false;
                DescriptionTrackPanel.SetActive(false);
                PopUpReminderHowUnlockTracks.SetActive(true);
            }
			break;
		case MenuState.Settings:
            homeImage.SetActive(false);
            backButton.SetActive(true);
            // The volume is applied every frame so the slider can be heard before Back saves it.
            if (soundVolumeSlider)
            {
                AudioListener.volume = soundVolumeSlider.value;
            }
			// This keeps the two toggles exclusive, and touch is checked first: if both are on,
			// tilt is switched off and touch stays on.
			if (touchToggle.isOn) {
				tiltToggle.isOn = false;
			}
			if (tiltToggle.isOn) {
				touchToggle.isOn = false;
			}
			break;
    case MenuState.Championship:
        homeImage.SetActive(false);
        backButton.SetActive(true);
        // Every field comes from the story entry at actualStory, and only rewards[0] is read, so
        // each entry needs at least one reward.
        descriptionText.text = StoryManager.instance.storyList[StoryManager.instance.actualStory].descriptionTrackText;
        nameLevel.text = StoryManager.instance.storyList[StoryManager.instance.actualStory].name;
        imageLevel.sprite = StoryManager.instance.storyList[StoryManager.instance.actualStory].imageLevel;
        rewardMoney.text = StoryManager.instance.storyList[StoryManager.instance.actualStory].rewards[0].currency.ToString();
        
        string rewardCar = StoryManager.instance.storyList[StoryManager.instance.actualStory].rewards[0].carUnlock;
        string rewardTrack = StoryManager.instance.storyList[StoryManager.instance.actualStory].rewards[0].trackUnlock;
        rewardTrackAndCar.text = string.Empty;
        // The label picks both, then track only, then car only. A reward counts only when its
        // string is not empty and PlayerData.CheckUnlock returns true for it.
        if(((rewardTrack != string.Empty) && (rewardCar != string.Empty)) && (PlayerData.CheckUnlock(rewardCar) && PlayerData.CheckUnlock(rewardTrack))){
            rewardTrackAndCar.text = "new track + new sportbike";
        }else if((rewardTrack != string.Empty) && PlayerData.CheckUnlock(rewardTrack)){
            rewardTrackAndCar.text = "new track";
        }else if((rewardCar != string.Empty) && (PlayerData.CheckUnlock(rewardCar))){
            rewardTrackAndCar.text = "new sportbike";
        }
        
        // StoryManager.ItIsOver decides whether the race button or the restart button is shown.
        if(!StoryManager.instance.ItIsOver()){
            raceChampionButton.SetActive(true);
            restartButton.SetActive(false);
        }else{
            raceChampionButton.SetActive(false);
            restartButton.SetActive(true);
        }
        
        break;
    case MenuState.Reset:
        homeImage.SetActive(false);
        backButton.SetActive(true);
        raceChampionButton.SetActive(false);
        restartButton.SetActive(false);
        break;
        
		}
	}

	/// <summary>
	/// The banner hidden here is shown again by Back when it leaves Garage.
	/// </summary>
	public void ToGarage()
	{
		PlayButtonSFX ();
		menuState = MenuState.Garage;
        Singletone<AdManager>.instance.HideBanner();
        UpdateUIPanels ();
	}

	/// <summary>
	/// With storyEnabled false, LoadTrack uses the browsed track and its chosen race type.
	/// </summary>
	public void ToTrackSelection()
	{
		PlayButtonSFX ();
		menuState = MenuState.QuickRace;
        StoryManager.instance.storyEnabled = false;
		UpdateUIPanels ();
	}
    
    /// <summary>
    /// With storyEnabled true, LoadTrack takes the track index and race type from the current story
    /// entry instead of the track browser.
    /// </summary>
    public void ToChampionship()
	{
		PlayButtonSFX ();
		menuState = MenuState.Championship;
		StoryManager.instance.storyEnabled = true;
		UpdateUIPanels ();
	}
    
    public void ToReset()
	{
		PlayButtonSFX ();
		menuState = MenuState.Reset;
		UpdateUIPanels ();
	}

	public void ToSettings()
	{
		PlayButtonSFX ();
		menuState = MenuState.Settings;
		UpdateUIPanels ();
	}

	public void ToMenu()
	{
		PlayButtonSFX ();
		menuState = MenuState.Menu;
		UpdateUIPanels ();
	}

	/// <summary>
	/// PlayerData.Unlock is passed 2, the value that CheckUnlockState maps to unlocked and bought.
	/// CheckUnlockState then rereads the saved states so the garage reflects the purchase on the
	/// next frame.
	/// </summary>
	public void BuyVehicle()
	{
		if (PlayerData.DeductCurrency (PlayerData.currencyDict [CurrencyEnum.Money], menuVehicles [playerVehicleIndex].price)) {
            PlayerData.Unlock(menuVehicles[playerVehicleIndex].name, 2);
            CheckUnlockState();
		} else {
			Debug.Log ("You don't have enough currency to buy this vehicle!");
		}
	}

	/// <summary>
	/// Saves the browsed index and then leaves Garage. Back reloads the index it just saved, so the
	/// selection stays.
	/// </summary>
	public void SelectVehicle()
	{
		SaveVehicleIndex (playerVehicleIndex);
		Back ();
	}

	/// <summary>
	/// In Garage the index is left for Update to clamp. In QuickRace it is clamped right away,
	/// because AddRaceType writes into raceTracks[trackIndex] in the same call. For example, with 3
	/// tracks, Next at index 2 gives 3, which is clamped back to 2.
	/// </summary>
	public void Next()
	{
		PlayButtonSFX ();
		switch (menuState) {

		case MenuState.Garage:
			playerVehicleIndex++;
			break;
		case MenuState.QuickRace:
			trackIndex++;
			trackIndex = Mathf.Clamp (trackIndex, 0, raceTracks.Count - 1);
			AddRaceType (0,false);
			break;
		}
	}
	public void Prev()
	{
		PlayButtonSFX ();
		switch (menuState) {
		case MenuState.Garage:
			playerVehicleIndex--;
			break;
		case MenuState.QuickRace:
			trackIndex--;
			trackIndex = Mathf.Clamp (trackIndex, 0, raceTracks.Count - 1);
			AddRaceType (0,false);
			break;
		}
	}

    /// <summary>
    /// The index wraps around: with 4 colours, index 3 goes to 0. The Garage refresh reloads
    /// actualColorIndex from PlayerPrefs every frame, so a step only persists because
    /// ChangeVehicleColor saves it.
    /// </summary>
    public void NextSuit()
	{
		PlayButtonSFX ();
		if (actualColorIndex < colorCount - 1) {
            actualColorIndex++;
        } else {
            actualColorIndex = 0;
        }
        ChangeVehicleColor(actualColorIndex);
	}
	/// <summary>
	/// Index 0 wraps to colorCount - 1; with 4 colours, that is 3.
	/// </summary>
	public void PrevSuit()
	{
		PlayButtonSFX ();
		if (actualColorIndex > 0) {
			actualColorIndex--;
        } else {
            actualColorIndex = colorCount - 1;
        }
        ChangeVehicleColor(actualColorIndex);
	}

	/// <summary>
	/// The amount can be negative. On the next frame Update clamps laps to 1..1000 and opponents to
	/// 0..maxOpponents.
	/// </summary>
	public void AddLaps(int amount)
	{
		PlayButtonSFX ();
		raceTracks [trackIndex].laps += amount;
	}

	public void AddOpponent(int amount)
	{
		PlayButtonSFX ();
		raceTracks [trackIndex].opponents += amount;
	}

	/// <summary>
	/// A call with one argument resolves to this overload, because C# prefers candidates that need
	/// no default arguments. The call inside passes two arguments, so it reaches the other overload
	/// instead of recursing.
	/// </summary>
	public void AddRaceType(int amount)
	{
		AddRaceType (amount, true);
	}

	/// <summary>
	/// The amount is a step, not a race type. For example, -1 from 3 (SpeedTrap) gives 2
	/// (LapKnockout). Values outside 1..5 change nothing until Update clamps them.
	/// </summary>
	public void AddRaceType(int amount, bool playsound = true)
	{
		if (playsound) {
			PlayButtonSFX();
		}
		raceIndex += amount;
		switch (raceIndex) {
		case 1:
			raceTracks [trackIndex].raceType = RaceManager.RaceType.Circuit;
			break;

		case 2:
			raceTracks [trackIndex].raceType = RaceManager.RaceType.LapKnockout;
			break;

		case 3:
			raceTracks [trackIndex].raceType = RaceManager.RaceType.SpeedTrap;
			break;

		case 4:
			raceTracks [trackIndex].raceType = RaceManager.RaceType.Checkpoints;
			break;
		case 5:
			raceTracks [trackIndex].raceType = RaceManager.RaceType.Elimination;
			break;
		default:
			break;
		}
	}
    
    /// <summary>
    /// Energy is only checked here. It is spent in LoadLevelAfterStory once the loaded scene is
    /// activated.
    /// </summary>
    public void CheckEnergy()
    {
        if (PlayerData.currencyDict[CurrencyEnum.Energy].currentValue > 0){
            LoadTrack();
        }else{
            energyPanel.SetActive(true);
            Debug.Log ("You don't have enough energy!");
        }
    }

	/// <summary>
	/// The flag is set before the video is requested, so the OnVideoEnd handler knows to reward it.
	/// If PRO_VERSION is true, it is cleared for the call to mostrar_video and set back to true
	/// afterwards.
	/// </summary>
	public void ShowVideo()
	{
		rewardedVideo = true;
		if (Singletone<AdManager>.instance.PRO_VERSION) {
			Singletone<AdManager>.instance.PRO_VERSION = false;
			Singletone<AdManager>.instance.mostrar_video (true, false);
			Singletone<AdManager>.instance.PRO_VERSION = true;
		} else {
			Singletone<AdManager>.instance.mostrar_video (true, false);
		}
	}

    public void AddEnergy()
    {
        AddEnergy(2);
    }

    /// <summary>
    /// Does nothing unless rewardedVideo is set. The flag is cleared first, so a repeated event
    /// adds nothing, and energy is added only when get_video_state reports ShowResult.Finished. The
    /// energy panel closes either way, and the parameterless overload grants 2.
    /// </summary>
    public void AddEnergy(int value)
    {
		if (rewardedVideo) {
			rewardedVideo = false;
			if (Singletone<AdManager>.instance.get_video_state () == UnityEngine.Advertisements.ShowResult.Finished) {
				PlayerData.AddCurrency (CurrencyEnum.Energy, value);
			}
			energyPanel.SetActive (false);
		}
    }

	/// <summary>
	/// Switches to Loading first so the loading panel appears, then writes "PlayerVehicle",
	/// "RaceType", "Opponents" and "Laps" to PlayerPrefs for the race scene. Checkpoints races
	/// always get 0 opponents.
	/// </summary>
	public void LoadTrack()
	{
		menuState = MenuState.Loading;
        Singletone<AdManager>.instance.HideBanner();
        UpdateUIPanels ();
		PlayerPrefs.SetString("PlayerVehicle", menuVehicles[playerVehicleIndex].resourceName);
        
        if(!StoryManager.instance.storyEnabled){
            PlayerPrefs.SetString("RaceType", raceTracks[trackIndex].raceType.ToString());
            if (raceTracks[trackIndex].raceType != RaceManager.RaceType.Checkpoints){
				PlayerPrefs.SetInt("Opponents", raceTracks[trackIndex].opponents);
			}else{
				PlayerPrefs.SetInt("Opponents", 0);
			}
		}else{
            // In story mode trackIndex is replaced here. The laps written below and the scene that
            // LoadLevelWithBar loads therefore come from the story's selected track.
            trackIndex = StoryManager.instance.storyList[StoryManager.instance.actualStory].selectedTrack;
            PlayerPrefs.SetString("RaceType", StoryManager.instance.storyList[StoryManager.instance.actualStory].raceType.ToString());
            if (StoryManager.instance.storyList[StoryManager.instance.actualStory].raceType != RaceManager.RaceType.Checkpoints){
				PlayerPrefs.SetInt("Opponents", raceTracks[trackIndex].opponents);
			}else{
				PlayerPrefs.SetInt("Opponents", 0);
			}
        }
		PlayerPrefs.SetInt("Laps", raceTracks[trackIndex].laps);
		
        StartCoroutine(LoadLevelWithBar());


	}
	
	/// <summary>
	/// Loads the race scene in the background, held from activating, and animates the dots every
	/// 0.5 seconds until loading is nearly done. Then it clears the text and shows loadingButton,
	/// and the scene stays inactive until LoadLevelAfterStory sets allowSceneActivation.
	/// </summary>
	IEnumerator LoadLevelWithBar()
	{
        async = SceneManager.LoadSceneAsync(raceTracks[trackIndex].sceneName);
        async.allowSceneActivation = false;

        loadingButton.SetActive(false);
        int counter = 0;
        // While activation is held, Unity stops progress at 0.9, so waiting for 1.0 would never
        // end. Testing against 0.89 lets the loop finish once loading has reached that point.
        while (async.progress < 0.89) {
            
            switch (counter) {
                case 0:
                    LoadingText.text = "Loading.";
                    break;
                case 1:
                    LoadingText.text = "Loading..";
                    break;
                case 2:
                    LoadingText.text = "Loading...";
                    break;
            }
            // Counter 2 steps to 3 and is reset to 0, giving the repeating cycle ".", "..", "...".
            counter++;
				if (counter > 2) {
					counter = 0;
				}
            yield return new WaitForSeconds (0.5f);
        }
        
        LoadingText.text = string.Empty;
        loadingButton.SetActive(true);
    }
    
    /// <summary>
    /// Requires LoadLevelWithBar to have started, because async is null before that. The energy is
    /// deducted just before the held scene is allowed to activate.
    /// </summary>
    public void LoadLevelAfterStory(){
        PlayerData.DeductCurrency(PlayerData.currencyDict[CurrencyEnum.Energy], 1);
        async.allowSceneActivation = true;
    }

	/// <summary>
	/// The bool argument is ignored. The call always turns touch on and tilt off, and ToggleTilt
	/// does the reverse.
	/// </summary>
	public void ToggleTouch(bool b)
	{
		touchToggle.isOn = true;
		tiltToggle.isOn = false;
	}

	public void ToggleTilt(bool b)
	{
		tiltToggle.isOn = true;
		touchToggle.isOn = false;
	}

	/// <summary>
	/// From Garage, Back shows the banner again and reloads the saved vehicle index. From Settings,
	/// it writes the name, volume, control type and the "True"/"False" strings that
	/// LoadPreferenceValues reads. In Menu or Loading the state stays the same, but UpdateUIPanels
	/// still runs; in Loading that selects a rival again.
	/// </summary>
	public void Back()
	{
		PlayButtonSFX ();
		switch (menuState) {
		case MenuState.Garage:
			Singletone<AdManager>.instance.ShowBanner ();
			playerVehicleIndex = LoadVehicleIndex();
			menuState = MenuState.Menu;
			break;
		case MenuState.QuickRace:
			menuState = MenuState.Menu;
			break;
		case MenuState.Championship:
			menuState = MenuState.Menu;
			break;
        case MenuState.Reset:
			menuState = MenuState.Menu;
			break;
		case MenuState.Settings:
			if (playerNameField) {
				PlayerPrefs.SetString ("PlayerName", playerNameField.text);
			}
			if (soundVolumeSlider) {
				PlayerPrefs.SetFloat ("Sound", soundVolumeSlider.value);
			}
			if (touchToggle.isOn) {
				PlayerPrefs.SetString ("MobileControlType", "Touch");
			}
			if (tiltToggle.isOn) {
				PlayerPrefs.SetString ("MobileControlType", "Tilt");
			}
			if (autoAcceleration.isOn) {
				PlayerPrefs.SetString ("AutoAcceleration", "True");
			} else {
				PlayerPrefs.SetString ("AutoAcceleration", "False");
			}
			menuState = MenuState.Menu;
			break;
		default:
			break;
		}
		UpdateUIPanels ();
	}
	/// <summary>
	/// After PlayerData.ClearData, CheckUnlockState reapplies the inspector defaults copied in
	/// Start and rereads the upgrade levels and colours.
	/// </summary>
	public void ClearData()
	{
		PlayerData.ClearData ();
		StoryManager.instance.ResetStory ();
		CheckUnlockState ();
	}

	/// <summary>
	/// Returns true when the price exactly equals the money, so a price of 500 with 500 money can
	/// be bought.
	/// </summary>
	public bool CheckIfUserCanBuy()
	{
		if (menuVehicles [playerVehicleIndex].price > PlayerData.currencyDict [CurrencyEnum.Money].currentValue) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// The max-level check must come first, because the price lookup below indexes upgradeLevels at
	/// upgradedLevel, which would be past the end at max level.
	/// </summary>
	public bool CheckIfUserCanUpgrade()
	{
		if (maxUpgradeLevel <= menuVehicles [playerVehicleIndex].upgradedLevel) {
			return false;
		}

		if (menuVehicles [playerVehicleIndex].upgradeLevels [menuVehicles [playerVehicleIndex].upgradedLevel].price > PlayerData.currencyDict [CurrencyEnum.Money].currentValue) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// At max level the method returns before the sound plays. Otherwise, a successful deduction
	/// raises the level and saves it under resourceName plus "UpgradeLevel", the key that
	/// LoadVehicleUpgradeLevels reads.
	/// </summary>
	public void UpgradeVehicle()
	{
		if (maxUpgradeLevel <= menuVehicles [playerVehicleIndex].upgradedLevel) {
			return;
		}
		PlayButtonSFX ();

		if (PlayerData.DeductCurrency (CurrencyEnum.Money, menuVehicles [playerVehicleIndex].upgradeLevels [menuVehicles [playerVehicleIndex].upgradedLevel].price)) {
			menuVehicles [playerVehicleIndex].upgradedLevel++;
			PlayerPrefs.SetInt (menuVehicles [playerVehicleIndex].resourceName + "UpgradeLevel", menuVehicles [playerVehicleIndex].upgradedLevel);
		} else {
			Debug.Log ("You do not have enough currency to purchase this upgrade!");
		}
	}

	/// <summary>
	/// Saves the index under "VehicleColor" plus resourceName, the key read by the Garage refresh
	/// and LoadVehicleColors. Any exception, such as an out-of-range index, is swallowed and skips
	/// the remaining steps. The label reads actualColorIndex, which matches colorIndex when the
	/// call comes from NextSuit or PrevSuit.
	/// </summary>
	public void ChangeVehicleColor(int colorIndex)
	{
        try{
            PlayButtonSFX();
            menuVehicles[playerVehicleIndex].bodyMaterial.mainTexture = menuVehicles[playerVehicleIndex].vehicleColors[colorIndex];
            PlayerPrefs.SetInt("VehicleColor" + menuVehicles[playerVehicleIndex].resourceName, colorIndex);
            pilotSuitText.text = menuVehicles [playerVehicleIndex].vehicleColors[actualColorIndex].name;
        }catch{
            
        }
    }
    
    /// <summary>
    /// Called from the Reset state, so Back returns to Menu.
    /// </summary>
    public void ResetStory(){
        StoryManager.instance.ResetStory();
        Back();
    }

	/// <summary>
	/// No sound plays when there is no SoundManager instance.
	/// </summary>
	public void PlayButtonSFX()
	{
		if(SoundManager.instance)
		{
			SoundManager.instance.PlaySound("Button", true);
		}
	}

	#region Utilities

	void SaveVehicleIndex(int index)
	{

		PlayerPrefs.SetInt ("PlayerVehicleIndex", index);
	}

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so a first run selects the first vehicle.
	/// </summary>
	int LoadVehicleIndex()
	{
		return PlayerPrefs.GetInt ("PlayerVehicleIndex");
	}

	/// <summary>
	/// A missing key reads as 0, which means base stats and no upgrades.
	/// </summary>
	void LoadVehicleUpgradeLevels()
	{
		for (int i = 0; i < menuVehicles.Count; i++) {
			menuVehicles [i].upgradedLevel = PlayerPrefs.GetInt (menuVehicles [i].resourceName + "UpgradeLevel");
		}
	}
	/// <summary>
	/// Setting mainTexture on the Material itself changes every renderer that uses that material.
	/// The saved index defaults to 0, so each vehicle needs a bodyMaterial and at least one colour.
	/// </summary>
	void LoadVehicleColors()
	{
		for (int i = 0; i < menuVehicles.Count; i++) {
			menuVehicles [i].bodyMaterial.mainTexture = menuVehicles [i].vehicleColors[PlayerPrefs.GetInt ("VehicleColor" + menuVehicles[i].resourceName, 0)];
		}
	}

	/// <summary>
	/// When no values are saved, volume defaults to 1 and the control type to "Touch", which is
	/// also written back. A missing "AutoAcceleration" reads as an empty string, so
	/// auto-acceleration starts off, and an unrecognised control string leaves both toggles
	/// unchanged.
	/// </summary>
	void LoadPreferenceValues()
	{
		if (PlayerPrefs.HasKey ("Sound")) {
			if (soundVolumeSlider) {
				soundVolumeSlider.value = PlayerPrefs.GetFloat ("Sound");
			}
		} else {
			soundVolumeSlider.value = 1;
        }

		if (PlayerPrefs.HasKey ("PlayerName")) {
			if(playerNameField){
				playerNameField.text = PlayerPrefs.GetString ("PlayerName");
			}
		}

		if (!PlayerPrefs.HasKey ("MobileControlType")) {
			PlayerPrefs.SetString("MobileControlType", "Touch");
			touchToggle.isOn = true;
			tiltToggle.isOn = false;
		} else {
			if (PlayerPrefs.GetString ("MobileControlType") == "Touch") {
				touchToggle.isOn = true;
				tiltToggle.isOn = false;
			}
			if (PlayerPrefs.GetString ("MobileControlType") == "Tilt") {
				touchToggle.isOn = false;
				tiltToggle.isOn = true;
			}
        }

		autoAcceleration.isOn = PlayerPrefs.GetString ("AutoAcceleration") == "True";

	}
    
	/// <summary>
	/// The inspector defaults raise the saved state but never lower it: defaultBought forces 2, and
	/// defaultUnlocked writes 1 only when the saved value is not already 2. Any saved value other
	/// than 0 or 1 counts as bought, and a missing key counts as locked.
	/// </summary>
	void CheckUnlockState()
	{
		for (int i = 0; i < menuVehicles.Count; i++) {
			if (menuVehicles [i].defaultBought) {
                PlayerPrefs.SetInt(menuVehicles [i].name, 2);
            } else if (menuVehicles [i].defaultUnlocked && PlayerPrefs.GetInt(menuVehicles [i].name) != 2) {
				PlayerPrefs.SetInt(menuVehicles [i].name, 1);
            }
			if (PlayerPrefs.GetInt (menuVehicles [i].name) == 0) {
				menuVehicles [i].unlocked = false;
				menuVehicles [i].bought = false;
            } else if (PlayerPrefs.GetInt (menuVehicles [i].name) == 1) {
				menuVehicles [i].unlocked = true;
				menuVehicles [i].bought = false;
			} else {
				menuVehicles[i].unlocked = true;
				menuVehicles[i].bought = true;
			}
		}

		// A default-unlocked track is written as 1 every time this runs, and any nonzero saved
		// value marks a track unlocked.
		for (int i = 0; i < raceTracks.Count; i++) {
			if (raceTracks [i].defaultUnlocked) {
				PlayerPrefs.SetInt (raceTracks[i].trackName, 1);
			}
			if (PlayerPrefs.GetInt (raceTracks [i].trackName) == 0) {
				raceTracks [i].unlocked = false;
			} else {
				raceTracks [i].unlocked = true;
			}
		}

		// Upgrade levels and colours are loaded here so that ClearData refreshes them along with
		// the unlock states.
		LoadVehicleUpgradeLevels ();
		LoadVehicleColors ();

	}

	#endregion

}
