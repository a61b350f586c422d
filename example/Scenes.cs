// What each scene holds, built as the editor's scene files would: objects named as the scripts
// look them up, with their components and fields. Sprites are blank and clips silent.
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;

/// <summary>
/// Builds each scene's objects when the engine asks for them, since Game assigns Build as the scene
/// builder; the two layer numbers are the ones Game registers as Ground and Enemies.
/// </summary>
public static class Scenes {
	public const int groundLayer = 8;
	public const int enemiesLayer = 9;
	/// <summary>
	/// One sprite object shared by the player's Header renderer and both of the gun's head sprites.
	/// </summary>
	static readonly Sprite blank = new Sprite("blank");

	/// <summary>
	/// Scene 0 is the loader and scene 1 the menu; every other index, which is 2 to 31 with the 32
	/// scene names Game sets, gets the same level layout.
	/// </summary>
	public static void Build(int index) {
		if (index == 0) loader();
		else if (index == 1) menu();
		else level();
	}

	/// <summary>
	/// The parent is set before localPosition so that x and y are relative to it; a null parent
	/// puts the object at the scene root with x and y as world coordinates.
	/// </summary>
	static GameObject obj(string name, Transform parent, float x, float y) {
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	/// <summary>
	/// The RectTransform is given at construction, which lets callers cast transform to
	/// RectTransform; no position is set.
	/// </summary>
	static GameObject ui(string name, Transform parent) {
		GameObject g = new GameObject(name, typeof(RectTransform));
		g.transform.parent = parent;
		return g;
	}

	/// <summary>
	/// The Text starts empty, so a "show" command skips it until a script fills it.
	/// </summary>
	static Text text(string name, Transform parent) {
		return ui(name, parent).AddComponent<Text>();
	}

	/// <summary>A label whose text LocalizeText takes from the language file by its name.</summary>
	static Text label(string name, Transform parent) {
		Text t = text(name, parent);
		t.gameObject.AddComponent<LocalizeText>();
		return t;
	}

	/// <summary>
	/// playOnAwake is cleared so the clip plays only when a script starts it; the menu intro and
	/// the level music set it back to true.
	/// </summary>
	static AudioSource sound(GameObject g, string clip, float length) {
		AudioSource a = g.AddComponent<AudioSource>();
		a.clip = new AudioClip(clip, length);
		a.playOnAwake = false;
		return a;
	}

	/// <summary>
	/// The particle system sits on its own child at the parent's origin, so it follows the parent.
	/// </summary>
	static ParticleSystem effect(string name, Transform parent) {
		return obj(name, parent, 0, 0).AddComponent<ParticleSystem>();
	}

	/// <summary>
	/// Trigger boxes only report overlaps, while solid boxes collide.
	/// </summary>
	static BoxCollider2D box(GameObject g, float w, float h, bool trigger) {
		BoxCollider2D c = g.AddComponent<BoxCollider2D>();
		c.size = new Vector2(w, h);
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>
	/// fixedAngle keeps the body from rotating; a gravity scale of 0, as the rocket uses, leaves it
	/// unaffected by gravity.
	/// </summary>
	static Rigidbody2D body(GameObject g, float mass, float gravity) {
		Rigidbody2D b = g.AddComponent<Rigidbody2D>();
		b.mass = mass;
		b.gravityScale = gravity;
		b.fixedAngle = true;
		return b;
	}

	/// <summary>
	/// GoogleAnalytics marks itself DontDestroyOnLoad in Awake, so it outlives this scene.
	/// </summary>
	static void loader() {
		new GameObject("Loader").AddComponent<Loader>();
		new GameObject("LoadingScreen").AddComponent<LoadingScreen>().texture = new Texture2D();
		new GameObject("GoogleAnalytics").AddComponent<GoogleAnalytics>();
	}

	static void menu() {
		GameObject music = new GameObject("MainMenu");
		AudioSource intro = sound(music, "intro", 3f);
		intro.playOnAwake = true;
		// The intro source plays on awake, and MainMenu is handed both that clip and a separate
		// loop clip.
		MainMenu mainMenu = music.AddComponent<MainMenu>();
		mainMenu.introClip = intro.clip;
		mainMenu.loopClip = new AudioClip("loop", 8f);

		GameObject root = new GameObject("newMenu");
		root.AddComponent<Advert>();
		newMenu m = root.AddComponent<newMenu>();
		m.button = sound(root, "click", 0.2f);
		m.anim = root.AddComponent<Animator>();
		Transform t = root.transform;

		m.mainMenu = ui("mainMenu", t);
		// This cast holds because ui always creates a RectTransform.
		m.btnGroup = (RectTransform)ui("btnGroup", m.mainMenu.transform).transform;
		Transform buttons = m.btnGroup;
		label("play", buttons);
		label("education", buttons);
		label("exit", buttons);
		m.removeAdsBtn = label("removeAds", buttons).gameObject;
		m.music = ui("music", buttons).AddComponent<Image>();
		m.sound = ui("sound", buttons).AddComponent<Image>();
		m.musicOn = new Sprite("musicOn");
		m.musicOff = new Sprite("musicOff");
		m.soundOn = new Sprite("soundOn");
		m.soundOff = new Sprite("soundOff");
		m.language = text("languageLabel", buttons);
		m.langImage = ui("langImage", buttons).AddComponent<Image>();
		// Four sprites, kept in the order Lang, Eng, Ukr, Rus, so an index into langSprites picks
		// one of them.
		m.langSprites = new[] { new Sprite("Lang"), new Sprite("Eng"), new Sprite("Ukr"), new Sprite("Rus") };
		m.totalCakes = text("totalCakes", buttons);
		m.totalCakesShadow = text("totalCakesShadow", buttons);
		Image hover = ui("playHover", buttons).AddComponent<Image>();
		hover.color = new Color(1, 1, 1, 0.117f);
		hover.gameObject.AddComponent<animateHover>();

		m.exitDialog = ui("exitDialog", t);
		label("exitQuestion", m.exitDialog.transform);
		// Both dialogs start hidden.
		m.exitDialog.SetActive(false);
		m.languageDialog = ui("languageDialog", t);
		label("language", m.languageDialog.transform);
		m.languageDialog.SetActive(false);

		// The level columns, 630 reference units apart on a scroll the width of the screen.
		m.panelLevelSelect = ui("panelLevelSelect", t);
		m.panelLevelSelectT = (RectTransform)m.panelLevelSelect.transform;
		m.panelLevelSelectT.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		m.panelLevelSelectT.sizeDelta = new Vector2(1810, 600);
		m.levelsScroll = (RectTransform)ui("levelsScroll", m.panelLevelSelectT).transform;
		// The titles step by 5, so column c begins at scene 2 + 5c: column 3 (c = 2) starts at
		// level12, and the sixth ends at scene 31.
		string[] titles = { "level2title", "level7title", "level12title", "level17title", "level22title", "level27title" };
		m.levelLocks = new GameObject[6];
		m.cakesProgress = new Text[6];
		// levelLocks and cakesProgress are filled by column index 0 to 5, in step with the titles.
		for (int c = 0; c < 6; c++) {
			Transform column = ui("column" + (c + 1), m.levelsScroll).transform;
			label(titles[c], column);
			m.levelLocks[c] = ui("lock" + (c + 1), column);
			m.cakesProgress[c] = text("cakes" + (c + 1), column);
		}
		m.panelLevelSelect.SetActive(false);

		// The five levels of the opened column.
		m.panelLevelsInner = ui("panelLevelsInner", t);
		m.levelLocksProgress = new GameObject[5];
		m.levelSmiles = new GameObject[5];
		m.levelTextsProgress = new Text[5];
		m.levelCakesProgress = new Text[5];
		// Slot i gets the caption i + 1, so the five slots read 1 to 5.
		for (int i = 0; i < 5; i++) {
			Transform slot = ui("slot" + (i + 1), m.panelLevelsInner.transform).transform;
			m.levelTextsProgress[i] = text("slotTitle" + (i + 1), slot);
			m.levelTextsProgress[i].text = (i + 1).ToString();
			m.levelLocksProgress[i] = ui("slotLock" + (i + 1), slot);
			m.levelSmiles[i] = ui("smile" + (i + 1), slot);
			m.levelCakesProgress[i] = text("slotCakes" + (i + 1), slot);
		}
		m.panelLevelsInner.SetActive(false);

		m.fog = ui("fog", t);
		m.fogImage = m.fog.AddComponent<Image>();
		m.fogLoading = ui("fogLoading", m.fog.transform);
		m.fogLoadingText = m.fogLoading.AddComponent<Text>();

		// The menu's effects: scrolling backgrounds, a particle effect that stops by itself.
		obj("background", null, 0, 0).AddComponent<bgScroll>();
		GameObject scroll = obj("menuScroll", null, 0, -30);
		// The Animator that initScroll drives is on the same object.
		scroll.AddComponent<initScroll>().anim = scroll.AddComponent<Animator>();
		ParticleSystem fx = effect("menuFX", null);
		fx.Play();
		fx.gameObject.AddComponent<Renderer>();
		fx.gameObject.AddComponent<CFX_AutoStopLoopedEffect>();
		fx.gameObject.AddComponent<CFX_Demo_Translate>();
		fx.gameObject.AddComponent<SetParticleSortingLayer>().sortingLayerName = "UI";
		sound(fx.gameObject, "whoosh", 1f);
		fx.gameObject.AddComponent<soundOff>();
	}

	/// <summary>
	/// The ground box is centred at y = -0.5 and is 1 tall, so its top is at y = 0. It is 60 wide,
	/// so it spans x from -30 to 30, past the walls at ±25. The walls are centred at y = 5 and are
	/// 12 tall, so they span y from -1 to 11.
	/// </summary>
	static void level() {
		GameObject cameraObject = obj("mainCamera", null, 0, 3);
		cameraObject.AddComponent<Camera>();
		GameObject ground = obj("ground", null, 0, -0.5f);
		ground.layer = groundLayer;
		box(ground, 60, 1, false);
		foreach (float x in new[] { -25f, 25f }) {
			GameObject wall = obj(x < 0 ? "wallLeft" : "wallRight", null, x, 5);
			wall.layer = groundLayer;
			box(wall, 1, 12, false);
		}

		// The HUD.
		GameObject hud = ui("HUD", null);
		Transform h = hud.transform;
		text("Health", h).text = "100%";
		text("HealthShadow", h).gameObject.AddComponent<Animator>();
		ui("HeartIn", h);
		text("Timer", h);
		text("TimerShadow", h);
		ui("damageTop", h).AddComponent<Animator>();
		ui("damageBottom", h).AddComponent<Animator>();
		GameObject scoreShadow = ui("ScoreShadow", h);
		scoreShadow.AddComponent<Animator>();
		// Score lives on the ScoreShadow object and takes that object's own Text as its shadow
		// text.
		Score score = scoreShadow.AddComponent<Score>();
		score.scoreShadowText = scoreShadow.AddComponent<Text>();
		score.scoreText = text("Score", h);
		score.scoreValueText = text("ScoreValue", h);

		GameObject musicObject = new GameObject("music");
		// The level music loops and starts on awake; EndLevelMenu later turns it off through the
		// musicOff reference.
		AudioSource track = sound(musicObject, "level", 60f);
		track.loop = true;
		track.playOnAwake = true;
		musicOff music = musicObject.AddComponent<musicOff>();
		GameObject endLevel = new GameObject("EndLevel");
		sound(endLevel, "victory", 3f);
		// The AudioSource is added before EndLevelMenu, which requires one and plays its jingles
		// on it.
		EndLevelMenu em = endLevel.AddComponent<EndLevelMenu>();
		em.victoryClip = new AudioClip("victory", 3f);
		em.gameOverClip = new AudioClip("gameOver", 3f);
		em.music = music;

		GameObject controls = new GameObject("newControls");
		newControls nc = controls.AddComponent<newControls>();
		// over, firework and endMenu start inactive; newControls.realVictory shows the firework
		// and initEndMenu shows the end menu and decides whether the next button is active.
		nc.over = ui("over", h);
		nc.endBack = text("endBack", nc.over.transform);
		nc.endBack.gameObject.AddComponent<Animator>();
		nc.endFront = text("endFront", nc.over.transform);
		nc.over.SetActive(false);
		nc.firework = ui("firework", h);
		nc.firework.SetActive(false);
		nc.endMenu = ui("endMenu", h);
		label("restart", nc.endMenu.transform);
		nc.nextLevelButton = label("next", nc.endMenu.transform).gameObject;
		label("menu", nc.endMenu.transform);
		nc.scoreText = text("endScore", nc.endMenu.transform);
		nc.bestScoreText = text("endBest", nc.endMenu.transform);
		nc.endMenu.SetActive(false);

		// A silent sound object for each pickup, named after the pickup.
		foreach (string name in new[] { "pickupBrain", "pickupSpeed", "pickupHealth", "pickupBomb" }) {
			sound(new GameObject(name), name, 0.5f);
		}
		foreach (string name in new[] { "bonusFX", "pickupSpeedFX", "pickupHealthFX", "pickupBombFX" }) {
			effect(name, null);
		}

		// pool fills the mobController's prefab fields and returns the rocket prefab, whose
		// Rigidbody2D the gun is given.
		GameObject rocket = pool(new GameObject("mobController").AddComponent<mobController>());
		player(rocket.rigidbody2D);
		new GameObject("legs").AddComponent<Animator>();

		GameObject spawners = new GameObject("spawnerEnemies");
		// Four enemy spawners at x = ±13 and ±18 and six cake spawners at x = ±4, ±7 and ±10, all
		// inside the walls at ±25.
		foreach (float x in new[] { -18f, -13f, 13f, 18f }) obj("spawner", spawners.transform, x, 2);
		GameObject cakeSpawners = new GameObject("spawnerCakes");
		foreach (float x in new[] { -10f, -7f, -4f, 4f, 7f, 10f }) obj("cakeSpawner", cakeSpawners.transform, x, 1);
	}

	static void player(Rigidbody2D rocket) {
		GameObject p = obj("Player", null, 0, 1);
		// Enemy.Start and newControls.Start find the player by this tag.
		p.tag = "Player";
		Transform t = p.transform;
		p.AddComponent<Animator>();
		sound(p, "jump", 0.5f);
		body(p, 5, 1);
		// A 1 by 2 box centred at y = 1 spans 0 to 2, so the player starts resting on the ground's
		// top at y = 0.
		box(p, 1, 2, false);
		PlayerControl pc = p.AddComponent<PlayerControl>();
		pc.jumpClips = new[] { new AudioClip("jump", 0.5f) };
		pc.useHealth = effect("useHealth", t);
		pc.useSpeed = effect("useSpeed", t);
		PlayerHealth ph = p.AddComponent<PlayerHealth>();
		ph.ouchClips = new[] { new AudioClip("ouch", 0.5f) };
		ph.blood = effect("blood", t);
		obj("Header", t, 0, 0.8f).AddComponent<SpriteRenderer>().sprite = blank;
		obj("ArrowBoxCake", t, 0, 1.5f);
		obj("ArrowBoxBonus", t, 0, 1.8f);
		// One unit below the player's centre, this trigger sits at its feet, and groundCheck
		// reports to PlayerControl through pc.
		GameObject check = obj("groundCheck", t, 0, -1);
		box(check, 0.8f, 0.3f, true);
		check.AddComponent<groundCheck>().pc = pc;

		GameObject g = obj("gun", t, 0.5f, 0.3f);
		Gun gun = g.AddComponent<Gun>();
		gun.pc = pc;
		gun.rocket = rocket;
		gun.animFire = g.AddComponent<Animator>();
		gun.renFire = g.AddComponent<SpriteRenderer>();
		gun.normalHead = blank;
		gun.weaponAuto = blank;
		gun.audios = new[] { sound(g, "shot", 0.1f), sound(g, "shot", 0.1f) };
		gun.audiosRocket = new[] { sound(g, "rocket", 0.4f), sound(g, "rocket", 0.4f) };
	}

	/// <summary>The prefabs, kept inactive, and the pool that copies them; gives the rocket for the gun.</summary>
	static GameObject pool(mobController mc) {
		// Entry i of names goes with entry i of types, and i becomes enemyIndex, so
		// mobController.enemies[i] is indexed like Enemy.enemyIndex.
		string[] names = { "worker", "manager", "secretary", "boss", "security", "viking", "fired" };
		int[] types = { Achive.TYPE_KILL_WORKER, Achive.TYPE_KILL_MANAGER, Achive.TYPE_KILL_SECRETARY, Achive.TYPE_KILL_BOSS,
			Achive.TYPE_KILL_SECURITY, Achive.TYPE_KILL_VIKING, Achive.TYPE_KILL_FIRED };
		mc.enemies = new GameObject[7];
		mc.enemiesOther = new GameObject[7];
		// These caps equal the first seven buffer counts given to the pool below.
		mc.maxMayBeSpawned = new[] { 4, 3, 2, 2, 2, 2, 2 };
		for (int i = 0; i < 7; i++) mc.enemies[i] = enemy(names[i], types[i], i);
		// enemiesOther gets only slot 0: a second worker prefab with the worker kill type and
		// index 0.
		mc.enemiesOther[0] = enemy("workerTie", Achive.TYPE_KILL_WORKER, 0);

		string[] crates = { "speedCrate", "healthCrate", "bombCrate" };
		mc.helpers = new GameObject[3];
		mc.maxMayBeSpawnedHelpers = new[] { 1, 1, 1 };
		for (int i = 0; i < 3; i++) {
			GameObject c = prefab(crates[i], "Pickups");
			body(c, 1, 1);
			box(c, 0.8f, 0.8f, false);
			// Each crate gets a solid 0.8 box and a 1 by 1 trigger that reaches 0.1 past it on
			// each side.
			box(c, 1, 1, true);
			Pickup pickup = c.AddComponent<Pickup>();
			// bonusIndex follows the crates array: 0 speed, 1 health, 2 bomb.
			pickup.bonusIndex = i;
			pickup.arrowIn = obj("arrow", c.transform, 0, 0.8f);
			pickup.arrowIn.SetActive(false);
			mc.helpers[i] = c;
		}

		GameObject cake = prefab("cake", "Untagged");
		body(cake, 1, 1);
		box(cake, 0.8f, 0.8f, false);
		cake cakeScript = cake.AddComponent<cake>();
		cakeScript.arrowIn = obj("arrow", cake.transform, 0, 0.8f);
		cakeScript.arrowIn.SetActive(false);
		cakeScript.healthText = text("cakeHP", cake.transform);
		cakeScript.healthShadowText = text("cakeHPShadow", cake.transform);
		cakeScript.textAnim = cakeScript.healthShadowText.gameObject.AddComponent<Animator>();
		mc.cake = cake;
		mc.soul = prefab("soul", "Untagged");

		GameObject explosion = prefab("explosion", "Untagged");
		explosion.AddComponent<ParticleSystem>();
		explosion.AddComponent<CFX_AutoStopLoopedEffect>();
		GameObject rocket = prefab("rocket", "Untagged");
		// With gravity 0 and a trigger box, the rocket falls no lower and passes through what it
		// touches; contacts only reach its scripts as trigger overlaps.
		body(rocket, 1, 0);
		box(rocket, 0.4f, 0.2f, true);
		rocket.AddComponent<Rocket>().explosion = explosion;

		ObjectPool pool = new GameObject("ObjectPool").AddComponent<ObjectPool>();
		// The pool matches objects by name, so these prefab names are its lookup keys, and index i
		// of objectPrefabs pairs with index i of amountToBuffer. That gives 15 entries: for
		// example 4 workers, 8 souls, 6 rockets and 6 explosions.
		pool.objectPrefabs = new GameObject[] { mc.enemies[0], mc.enemies[1], mc.enemies[2], mc.enemies[3], mc.enemies[4], mc.enemies[5], mc.enemies[6],
			mc.enemiesOther[0], mc.helpers[0], mc.helpers[1], mc.helpers[2], cake, mc.soul, rocket, explosion };
		pool.amountToBuffer = new[] { 4, 3, 2, 2, 2, 2, 2, 2, 1, 1, 1, 2, 8, 6, 6 };
		return rocket;
	}

	/// <summary>
	/// Prefabs are inactive, so their scripts stay idle. Instantiated copies start inactive too,
	/// and GetObjectForType activates a copy when it hands it out.
	/// </summary>
	static GameObject prefab(string name, string tag) {
		GameObject g = new GameObject(name);
		g.tag = tag;
		g.SetActive(false);
		return g;
	}

	/// <summary>
	/// Enemies go on the Enemies layer with a 1 by 1.6 box; Enemy.Awake sets HP to maxHP.
	/// </summary>
	static GameObject enemy(string name, int type, int index) {
		GameObject g = prefab(name, "Enemy");
		g.layer = enemiesLayer;
		body(g, 1, 1);
		box(g, 1, 1.6f, false);
		sound(g, "step", 0.3f);
		Enemy e = g.AddComponent<Enemy>();
		e.enemyType = type;
		e.enemyIndex = index;
		e.anim = g.AddComponent<Animator>();
		e.deathClips = new[] { new AudioClip("death", 1f) };
		e.screamAudio = new AudioClip("scream", 1f);
		e.explosionFX = effect("screamFX", g.transform);
		// The front check turns the enemy at walls; the ground check tells it when it is airborne.
		GameObject front = obj("frontCheck", g.transform, -0.6f, 0.1f);
		box(front, 0.2f, 0.5f, true);
		front.AddComponent<PreventCollision>().enemy = e;
		// At y = -0.8 the feet check sits at the bottom edge of the 1.6-tall box.
		GameObject feet = obj("groundCheckMob", g.transform, 0, -0.8f);
		box(feet, 0.6f, 0.2f, true);
		feet.AddComponent<groundCheckMob>().enemy = e;
		return g;
	}
}
