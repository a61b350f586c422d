/*
 * Drives the main menu: Start reads saved settings and level progress, sets up the store and ad
 * state, fills the progress counters, unlocks level columns and chooses a language, then fades the
 * menu in. The button handlers swap panels, show an ad on the first interaction that finds one
 * ready, and play a click unless sound is off. Update turns short touches on the level strip into
 * level choices, routes Escape through the open dialog, and runs the fog fade. loadLevel only
 * records the target; when the fade-out reaches full opacity, Update starts the asynchronous scene
 * load.
 */
using UnityEngine;
using System;

using UnityEngine.UI;
using AssemblyCSharp;
using Soomla.Store;

public class newMenu : MonoBehaviour
{
	
	public GameObject removeAdsBtn;
	public bool noAds;
	
	public GameObject fog;
	public Image fogImage;
	public GameObject fogLoading;
	public Text fogLoadingText;
	
	private Advert advert;
	
	/// <summary>
	/// Fog opacity, kept in 0..1, and the direction it moves each frame: -1 clears the fog to
	/// reveal the menu, +1 darkens it before a scene load. At fadeSpeed 1.5 a full fade takes about
	/// 0.67 seconds.
	/// </summary>
	private float alpha = 1f;
	private int fadeDir = -1;
	public float fadeSpeed = 1.5f;
	public bool makeFade;
	/// <summary>
	/// Once set it is never cleared here, so only the first loadLevel call on this menu takes
	/// effect.
	/// </summary>
	private bool makeFadeOut = false;
	private bool loading;
	private AsyncOperation loader;
	
	public GameObject panelLevelSelect;
	public RectTransform panelLevelSelectT;
	
	public RectTransform btnGroup;
	public GameObject mainMenu;
	
	Levels levels;
	
	private bool dialogOpened;
	private bool dialogInnerOpened;
	
	public Image music;
	public Image sound;
	public Sprite musicOn;
	public Sprite musicOff;
	public Sprite soundOn;
	public Sprite soundOff;
	
	
	MainMenu menu;
	public Animator anim;
	
	public Text language;
	string[] list;
	int selectedLangId;
	string selectedLang = "English";
	
	public GameObject exitDialog;
	public GameObject languageDialog;
	
	public Text[] cakesProgress;
	
	public Text[] levelCakesProgress;
	public GameObject[] levelLocksProgress;
	public GameObject[] levelSmiles;
	public Text[] levelTextsProgress;
	public GameObject panelLevelsInner;
	/// <summary>
	/// Index into levels.list of the column whose inner panel is open; openLevelDirectly reads it.
	/// </summary>
	int currentCore;
	
	int curCakesTotal;
	int maxCakesTotal;
	public Text totalCakes;
	public Text totalCakesShadow;
	
	public GameObject[] levelLocks;
	public RectTransform levelsScroll;
	
	
	public Rect rectLevelsScroll;
	
	/// <summary>
	/// Screen height divided by the 1230-pixel reference height, used to turn layout units into
	/// screen pixels.
	/// </summary>
	float dRef = 1f;
	public float resolHeight = 1230f;
	public float resolWidth = 1970f;
	
	/// <summary>
	/// Touch x recorded at Began; together with minXdif it separates a tap from a swipe on the
	/// level strip.
	/// </summary>
	float pointerXfix;
	float minXdif;
	
	public Sprite[] langSprites;
	public Image langImage;
	
	void Awake(){
	}
	
	void OnApplicationQuit(){
		// Do the `StopIabServiceInBg` when the game quits
		SoomlaStore.StopIabServiceInBg();
	}
	
	/// <summary>
	/// Rechecks the remove_ads balance after every purchase, whatever item was bought, and hides
	/// the button and stops ad setup when it is owned.
	/// </summary>
	public void onItemPurchased(PurchasableVirtualItem pvi, string status)
	{
		if(StoreInventory.GetItemBalance("remove_ads") >= 1){
			noAds = true;
		}
		else{
			noAds = false;
		}
		
		if (noAds){
			removeAdsBtn.SetActive(false);
		}
		else{
			removeAdsBtn.SetActive(true);
		}
		
		advert.readyToInit = !noAds;
	}
	
	
	public void getNoAds(){
		StoreInventory.BuyItem("remove_ads");
	}
	
	
	// Use this for initialization
	void Start () {
		
		maxLevelFinished = PlayerPrefs.GetInt("maxLevelFinished");
		
		if (PlayerPrefs.GetInt("soundOff") == 1){
			soundOffB = true;
		}
		else{
			soundOffB = false;
		}
		
		// Achivs.shopInited is read through the type, so it outlives scene reloads such as the one
		// selectLanguage starts, and the store is initialized only once.
		if(!Achivs.shopInited){
			// Initialize SOOMLA/GROW before doing anything else.
			SoomlaStore.Initialize(new ShopAssets());
			Achivs.shopInited = true;
		}
		
		// Starting the billing service in the background, just for store events.
		// By starting the service in the background you're put off some more calls.
		// Notice that you should stop the service when you don't need it anymore (to reduce the ammount of calls)
		SoomlaStore.StartIabServiceInBg();
		
		// Setup code to always run to register handlers and setup game objects.
		StoreEvents.OnItemPurchased += onItemPurchased; // this is your event handler
		
		if(StoreInventory.GetItemBalance("remove_ads") >= 1){
			noAds = true;
		}
		else{
			noAds = false;
		}
		
		if (noAds){
			removeAdsBtn.SetActive(false);
		}
		else{
			removeAdsBtn.SetActive(true);
		}
		
		Debug.Log("noAds " + noAds);
		advert = this.GetComponent<Advert>();
		advert.readyToInit = !noAds;
		
		menu = GameObject.Find("MainMenu").GetComponent<MainMenu>();
		
		levels = new Levels();
		
		// Per-column totals of collectable cakes and of cakes already collected, indexed by
		// coreId.
		int[] nsSums = new int[levels.list.Length];
		int[] nsStateSums = new int[levels.list.Length];
		
		int openLevelCols = 0;
		// Entry 0 of levels.list is skipped. Level ids are 1-based, so id i reads ns and nsState
		// at i - 1.
		for(int l = 1; l < levels.list.Length; l++){
			Level currLevel = levels.list[l];
			for(int i = currLevel.id; i <= currLevel.toId; i++){
				int levelIndex = i - 1;
				
				nsSums[currLevel.coreId] += levels.ns[levelIndex];
				maxCakesTotal += levels.ns[levelIndex];
				int levelState = levels.nsState[levelIndex];
				nsStateSums[currLevel.coreId] += levelState;
				
				curCakesTotal += levelState; 
			}
			
			// A column opens when it is the first one or the previous entry has at least 5 stars;
			// openLevelCols counts the open columns.
			if (l == 1 || levels.list[l-1].stars >= 5)
			{
				levelLocks[l-1].SetActive(false);
				openLevelCols++;
			}
			cakesProgress[l - 1].text = nsStateSums[l-1].ToString() + "/" + nsSums[l-1].ToString();
		}
		
		// Scrolls so the last open column is shown; with 3 open columns xPos is -1260, two
		// 630-unit columns to the left.
		float xPos = (openLevelCols - 1) * -1 * 630f;
		Vector2 pos = new Vector2(xPos, 0f);
		levelsScroll.anchoredPosition = pos;
		
		// For example, a 615-pixel screen gives dRef 0.5, so a tap may drift at most 63 pixels.
		dRef = Screen.height / resolHeight;
		minXdif = 126 * dRef;

		float showHeight = dRef * panelLevelSelectT.sizeDelta.y;
		float showWidth = dRef * (resolWidth - 160);
		
		
		// Screen-space touch area centred on the panel, scaled by dRef, 1810 reference units wide
		// by default.
		rectLevelsScroll = new Rect(panelLevelSelectT.transform.position.x - showWidth / 2f, panelLevelSelectT.transform.position.y - showHeight / 2f, showWidth, showHeight);
		
		
		totalCakes.text = curCakesTotal.ToString() + "/" + maxCakesTotal.ToString();
		totalCakesShadow.text = totalCakes.text; // shadow
		
		if (PlayerPrefs.GetInt("musicOff") == 1){
			music.sprite = musicOff;
		}
		else{
			music.sprite = musicOn;
		}
		
		if (PlayerPrefs.GetInt("soundOff") == 1){
			sound.sprite = soundOff;
		}
		else{
			sound.sprite = soundOn;
		}
		
		
		list = new String[4];
		list[0] = "Lang";
		list[1] = "Eng";
		list[2] = "Укр";
		list[3] = "Рус";
		
		// PlayerPrefs returns 0 for an unset key, so 0 means no choice yet; the system language
		// then picks 3, 2 or 1 and saves it, and list entry 0 is never selected here.
		selectedLangId = PlayerPrefs.GetInt("selectedLangId3");
		if (selectedLangId == 0){
			if (Application.systemLanguage.ToString() == "Russian"){
				selectedLangId = 3;
			}
			else if (Application.systemLanguage.ToString() == "Ukrainian"){
				selectedLangId = 2;
			}
			else{
				selectedLangId = 1;
			}
			PlayerPrefs.SetInt("selectedLangId3", selectedLangId);
		}
		selectedLang = list[selectedLangId];
		
		langImage.sprite = langSprites[selectedLangId];
		language.text = selectedLang;
		
		Application.targetFrameRate = 60;
		
		initFadeIn();
    }
	
	public void onScroll(){
		Debug.Log("scroll");
	}
	
	public void musicToggle(){
		// displayedAd is never reset in this class, so this and the same checks in the other
		// handlers show at most one ad per menu instance.
		if (!displayedAd && advert.adReady){
			displayedAd = true;
			advert.showAd();
		}
		
		if (PlayerPrefs.GetInt("musicOff") == 1){
			music.sprite = musicOn;
			PlayerPrefs.SetInt("musicOff", 0);
		}
		else{
			music.sprite = musicOff;
			PlayerPrefs.SetInt("musicOff", 1);
		}
		menu.toggleSound();
		
		if (!soundOffB){
			button.Play();
		}
	}
	
	public void soundToggle(){
		
		if (!displayedAd && advert.adReady){
			displayedAd = true;
			advert.showAd();
		}
		
		if (PlayerPrefs.GetInt("soundOff") == 1){
			sound.sprite = soundOn;
			PlayerPrefs.SetInt("soundOff", 0);
			soundOffB = false;
		}
		else{
			sound.sprite = soundOff;
			PlayerPrefs.SetInt("soundOff", 1);
			soundOffB = true;
		}
		
		if (!soundOffB){
			button.Play();
		}
	
	}
	
	public void showAchivs(){
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate(success => {
				if (success) {
					PlayerPrefs.SetInt("signin_on_login", 1);
					Social.ShowAchievementsUI();
				}
			});
		} else {            
			Social.ShowAchievementsUI();
		}
		
		
		if (!soundOffB){
			button.Play();
		}
	}
	
	public void showTop(){
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate(success => {
				if (success) {
					PlayerPrefs.SetInt("signin_on_login", 1);
					Social.ShowLeaderboardUI();
				}
			});
		} else {            
			Social.ShowLeaderboardUI();
		}
		
		
		
		if (!soundOffB){
			button.Play();
		}
	}
	
	/// <summary>
	/// Stops any fade-in and starts raising alpha from 0; the makeFadeOut guard ignores repeated
	/// calls.
	/// </summary>
	public void initFadeOut(){
		if (!makeFadeOut){
			makeFadeOut = true;
			
			fog.SetActive(true);
			fogLoading.SetActive(true);
			
			makeFade = false;
			
			alpha = 0f;
			fadeDir = 1;
		}
	}
	
	/// <summary>
	/// Starts fully opaque with the loading overlay hidden; Update lowers alpha and hides the fog
	/// when it reaches 0.
	/// </summary>
	public void initFadeIn(){
		makeFade = true;
		
		fog.SetActive(true);
		fogLoading.SetActive(false);
		
		alpha = 1f;
		fadeDir = -1;
		
		Color color = fogImage.color;
		color.a = alpha;
        fogImage.color = color;
	}
	
	private int loadLevelId;
	
	/// <summary>
	/// Only stores the scene index; Update loads it once the fade-out completes.
	/// </summary>
	public void loadLevel(int id){
		loadLevelId = id;
		initFadeOut();
	}
	
	public void buttonPlay(){
		
		if (!displayedAd && advert.adReady){
			displayedAd = true;
			advert.showAd();
		}
		
		mainMenu.SetActive(false);
		panelLevelSelect.SetActive(true);
		
		dialogOpened = true;
		
	
		if (!soundOffB){
			button.Play();
		}
	}
	
	
	public void buttonClosePlay(){
		if (!displayedAd && advert.adReady){
			displayedAd = true;
			advert.showAd();
		}
		
		mainMenu.SetActive(true);
		Vector2 pos = new Vector2(0, 0);
		// The Animator is switched off before btnGroup is put back at its origin, since an enabled
		// Animator could keep writing the animated position.
		anim.enabled = false;
		btnGroup.anchoredPosition = pos;
		
		
		panelLevelSelect.SetActive(false);
		dialogOpened = false;
		
		if (!soundOffB){
			button.Play();
		}
	}
	
	/// <summary>
	/// index is the slot within the current column. If it would pass toId, the column's first level
	/// is used: with id 5, toId 9 and index 6, 11 exceeds 9 and level 5 loads. Nothing loads unless
	/// index is at most the column's stars.
	/// </summary>
	public void openLevelDirectly(int index){
		
		Level currLevel = levels.list[currentCore];
		
		int id = currLevel.id;
		
		if (currLevel.id + index <= currLevel.toId){
			id = currLevel.id + index;
		}
		
		
		if (index <= currLevel.stars){
			
			PlayerPrefs.SetInt("coreId", currLevel.coreId);
		
		
			if(GoogleAnalytics.instance){
				GoogleAnalytics.instance.LogScreen("Map " + currLevel.level_type);
			}
			
			loadLevel(id);
		}
		
		if (!soundOffB){
			button.Play();
		}
	}
	
	/// <summary>
	/// Fills one row of slots from 0 for the column's levels. Slot i is unlocked while i is at most
	/// stars, so 2 stars unlock slots 0 to 2, with white text for open slots and brown for locked
	/// ones.
	/// </summary>
	public void openLevelsInner(int id){
		
		
		if (!displayedAd && advert.adReady){
			displayedAd = true;
			advert.showAd();
		}
		
		panelLevelSelect.SetActive(false);
		panelLevelsInner.SetActive(true);
		
		dialogInnerOpened = true;
		
		currentCore = id;
		Level currLevel = levels.list[id];
		
		int i = 0;
		for(int l = currLevel.id; l <= currLevel.toId; l++){
			int levelIndex = l - 1;
			
			int levelState = levels.nsState[levelIndex];
			
			if (PlayerPrefs.GetInt("pacifistSubmited" + (l - 1)) > 0)
			{
				levelSmiles[i].SetActive(true);
			}
			else
			{
				levelSmiles[i].SetActive(false);
			}
			
			if (i <= currLevel.stars){
				levelLocksProgress[i].SetActive(false);
				
				Color color = levelTextsProgress[i].color;
				color.r = 1f;
				color.g = 1f;
				color.b = 1f;
				levelTextsProgress[i].color = color;
			}
			else{
				levelLocksProgress[i].SetActive(true);
			
				Color color = levelTextsProgress[i].color;
				color.r = 0.39f;
				color.g = 0.25f;
				color.b = 0.13f;
				levelTextsProgress[i].color = color;
			}
			
			levelCakesProgress[i].text = levelState.ToString() + "/" + levels.ns[levelIndex].ToString();
			i++;
		}
		
		
		if (!soundOffB){
			button.Play();
		}
	}
	
	public void closeLevelsInner(){
		if (!displayedAd && advert.adReady){
			displayedAd = true;
			advert.showAd();
		}
		
		panelLevelsInner.SetActive(false);
		dialogInnerOpened = false;
		
		panelLevelSelect.SetActive(true);
		
		if (!soundOffB){
			button.Play();
		}
	}
	
	/// <summary>
	/// id is a 1-based column from the touch handler. A locked column does nothing; with no stars
	/// yet its first level loads at once, otherwise the level panel opens.
	/// </summary>
	public void startLevel(int id){
		
		Level currLevel = levels.list[id];
		
		if (!levelLocks[id - 1].activeSelf){
		
			if (currLevel.stars == 0){
		
				PlayerPrefs.SetInt("coreId", currLevel.coreId);
			
				if(GoogleAnalytics.instance){
					GoogleAnalytics.instance.LogScreen("Map " + currLevel.level_type);
				}
				
				loadLevel(currLevel.id);
			}
			else{
				openLevelsInner(id);
			}
		}
	}
	
	int maxLevelFinished;
	
	public void buttonEducation()
	{

		if (!soundOffB){
			button.Play();
		}
		
		// After level 30 is finished this loads a random level: the integer Range excludes 31,
		// giving 3 to 30; otherwise it loads level 2.
		if (maxLevelFinished == 30){
			loadLevel(UnityEngine.Random.Range(3, 31));
		}
		else{
			loadLevel(2);
		}
	}
	
	
	
	/// <summary>
	/// Saves the choice, reloads the localisation, then reloads scene 1 so the whole menu is
	/// rebuilt in the new language.
	/// </summary>
	public void selectLanguage(int listEntry)
	{
		selectedLangId = listEntry;
		selectedLang = list[listEntry];
		
		PlayerPrefs.SetInt("selectedLangId3", selectedLangId);
		
		Loc.loadLangFile();

		languageDialog.SetActive(false);
		
		if (!soundOffB){
			button.Play();
		}
		
		Application.LoadLevel(1);
	}
	
	public void toggleLanguageDialog()
	{
		if (!displayedAd && advert.adReady){
			displayedAd = true;
			advert.showAd();
		}
		
		if(languageDialog.activeSelf)
		{
			languageDialog.SetActive(false);
		}
		else
		{
			languageDialog.SetActive(true);
		}
		
		if (!soundOffB){
			button.Play();
		}
	}
	
	public void buttonExit(){
		if (!displayedAd && advert.adReady){
			displayedAd = true;
			advert.showAd();
		}
		
		mainMenu.SetActive(false);
		exitDialog.SetActive(true);
		
		if (!soundOffB){
			button.Play();
		}
	}

	public void buttonCloseExit(){
		if (!displayedAd && advert.adReady){
			displayedAd = true;
			advert.showAd();
		}
		
		mainMenu.SetActive(true);
		Vector2 pos = new Vector2(0, 0);
		anim.enabled = false;
		btnGroup.anchoredPosition = pos;
		
		exitDialog.SetActive(false);
		
		if (!soundOffB){
			button.Play();
		}
	}
	
	public AudioSource button;
	
	public void actionExit()
	{
		if (!soundOffB){
			button.Play();
		}
		Application.Quit();
	}
	
	private bool soundOffB;
	private bool displayedAd;
	
	
	/// <summary>
	/// Touches count only while the level strip is shown. A touch that ends inside the strip within
	/// minXdif of where it began is a tap.
	/// </summary>
	void Update(){
		
		if (Input.touchCount > 0){
			foreach(Touch touch in Input.touches) {
				
				if (panelLevelSelect.activeSelf){
					if (rectLevelsScroll.Contains(touch.position) && touch.phase == TouchPhase.Began) {
						pointerXfix = touch.position.x;
					}
					else if (rectLevelsScroll.Contains(touch.position) && touch.phase == TouchPhase.Ended) {
						
						if (Mathf.Abs(touch.position.x - pointerXfix) < minXdif){
							// Converts the screen x into strip content x, then into a 630-wide
							// column number. With dRef 1, rect x 0 and the strip scrolled to -630,
							// a tap at 100 gives 730 and column (int)(1.16 + 1) = 2.
							float xmarker = (touch.position.x - rectLevelsScroll.x)/dRef + (levelsScroll.anchoredPosition.x *-1f);
							int lvl = (int)(xmarker /630f + 1);
							
							if (lvl >= 1 && lvl <= 6){
								startLevel(lvl);
							}
						}
					}
				}
			}
		}
		
		// Escape first goes to the advert, which may consume it, then closes the innermost open
		// panel; on the main menu it toggles the exit dialog.
		if (dialogInnerOpened){
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (advert.onBackPressed()){
					return;
				}
				
				closeLevelsInner();
			}
		}
		else if (dialogOpened){
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (advert.onBackPressed()){
					return;
				}
				
				buttonClosePlay();
			}
		}
		else{
		
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (advert.onBackPressed()){
					return;
				}
					
				if (exitDialog.activeSelf){
					buttonCloseExit();
				}
				else{
					buttonExit();
				}
			}
		}
		
		if (makeFade){
			alpha += fadeDir * fadeSpeed  * Time.deltaTime;
			alpha = Mathf.Clamp01(alpha);
			  
			Color color = fogImage.color;
			color.a = alpha;
			fogImage.color = color;
			
			if (alpha <= 0) {
				makeFade = false;
				
				fog.SetActive(false);
			}
		}
		
		if(makeFadeOut)
		{
			
			// Time.deltaTime is scaled by timeScale, so it is set to 1 to keep the fade from
			// stalling.
			Time.timeScale = 1;
			
			alpha += fadeDir * fadeSpeed * Time.deltaTime;
			alpha = Mathf.Clamp01(alpha);

			Color color = fogImage.color;
			color.a = alpha;
			fogImage.color = color;
            
            if (alpha >= 1)
			{
				// loading makes the asynchronous load start once, even though alpha stays at 1 on
				// every later frame.
				if (!loading){
					loading = true;
					loader = Application.LoadLevelAsync(loadLevelId);
				}
            }
			
		}
		
		if (makeFadeOut && loader != null){
			fogLoadingText.text = Loc.text("loading") + ": " + Mathf.Round(loader.progress* 100) + "%";
		}
		
	}
}
