/*
 * Each test starts a fresh host at scene 0 and runs the 60 frames after which Play.Menu expects
 * the menu of scene 1. It then clicks, presses or touches through the host's text commands and
 * reads labels, sprites, audio and the loaded scene back through Play. State from an earlier
 * session is passed as prefs lines to the Play constructor or saved through Levels before the menu
 * is opened. Ads and the games screens are checked only by the log lines they write, counted by
 * Play.Count.
 */
using System;
using AssemblyCSharp;
using GooglePlayGames;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>The menu's jobs, played from the start as a player would.</summary>
public class MenuTests {
	[Fact]
	public void StartUpShowsTheMenuAfterASecond() {
		// At 45 frames no menu exists yet; by frame 57 scene 1 is loaded with its Play label and
		// the LoadingScreen object.
		Play p = new Play().Frames(45);
		Assert.Null(Find("newMenu"));
		p.Frames(12);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal("Play", Text("play"));
		Assert.NotNull(Find("LoadingScreen"));
	}

	[Fact]
	public void MenuMusicPlaysItsIntroThenLoopsAndToggles() {
		Play p = new Play().Menu();
		AudioSource music = Get<AudioSource>("MainMenu");
		Assert.Equal("intro", music.clip.name);
		Assert.True(music.isPlaying);
		// Within 160 frames the intro clip is replaced by the looping clip.
		p.Frames(160);
		Assert.Equal("loop", music.clip.name);
		Assert.True(music.loop && music.isPlaying);
		// Each musicToggle click flips playback and switches the icon between musicOn and
		// musicOff.
		p.Run("click newMenu musicToggle");
		Assert.False(music.isPlaying);
		Assert.Equal("musicOff", Get<Image>("music").sprite.name);
		p.Run("click newMenu musicToggle");
		Assert.True(music.isPlaying);
		Assert.Equal("musicOn", Get<Image>("music").sprite.name);
	}

	[Fact]
	public void SoundToggleSilencesEverySound() {
		Play p = new Play().Menu();
		AudioSource click = Get<AudioSource>("newMenu");
		// With sound off, the menu's click source, the menuFX effect after a language pick and the
		// player's jump sound in scene 2 all stay silent, while the Jump animation still runs.
		p.Run("click newMenu soundToggle");
		Assert.Equal("soundOff", Get<Image>("sound").sprite.name);
		p.Run("click newMenu buttonPlay");
		Assert.False(click.isPlaying);
		p.Run("click newMenu selectLanguage 1", "frames 2");
		Assert.False(Get<AudioSource>("menuFX").isPlaying);
		p.Level(2).Run("axis Vertical 1", "frames 3");
		Assert.True(Get<Animator>("Player").GetBool("Jump"));
		Assert.False(Get<AudioSource>("Player").isPlaying);
	}

	[Fact]
	public void LanguageIsDetectedChosenAndReadFromItsFile() {
		string before = Environment.GetEnvironmentVariable("LANG");
		// LANG is process-wide and tests run one at a time, so the old value is restored in
		// finally; uk_UA makes systemLanguage report Ukrainian.
		Environment.SetEnvironmentVariable("LANG", "uk_UA.UTF-8");
		try {
			Play p = new Play().Menu().Frames(1);
			Assert.Equal("Укр", Text("languageLabel"));
			Assert.Equal("Грати", Text("play"));
			// Picking language 3 in the dialog switches the labels to Russian within two frames.
			p.Run("click newMenu toggleLanguageDialog", "click newMenu selectLanguage 3", "frames 2");
			Assert.Equal("Рус", Text("languageLabel"));
			Assert.Equal("Играть", Text("play"));
		} finally {
			Environment.SetEnvironmentVariable("LANG", before);
		}
	}

	[Fact]
	public void ColumnsShowLocksAndBrainsAndATapStartsALevel() {
		Play p = new Play().Menu().Run("click newMenu buttonPlay", "frames 1");
		Assert.False(Any("lock1").activeSelf);
		Assert.True(Any("lock2").activeSelf);
		Assert.Equal("0/32", Text("cakes1"));
		Assert.Equal("0/390", Text("totalCakes"));
		// startLevel on the locked second column leaves scene 1 loaded after 40 frames.
		p.Run("click newMenu startLevel 2", "frames 40");
		Assert.Equal(1, Application.loadedLevel);
		// 615 is half of the stub screen's 1230-pixel height, so this touch is at mid-height, 300
		// pixels from the left, and must start scene 2 within 40 frames.
		p.Run("touch 300 615", "frames 40");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void InnerPanelOpensSlotsUpToStarsAndBackCloses() {
		Play p = new Play("pacifistSubmited1=1");
		Levels levels = new Levels();
		// Two stars and four of five brains are saved for index 1 before the menu opens. The inner
		// panel then hides slotLock3, shows slotLock4 and the first smile only, and reads 4/5.
		levels.list[1].stars = 2;
		levels.nsState[1] = 4;
		levels.saveState();
		p.Menu().Run("click newMenu buttonPlay", "click newMenu startLevel 1");
		Assert.True(Any("panelLevelsInner").activeSelf);
		Assert.False(Any("slotLock3").activeSelf);
		Assert.True(Any("slotLock4").activeSelf);
		Assert.True(Any("smile1").activeSelf);
		Assert.False(Any("smile2").activeSelf);
		Assert.Equal("4/5", Text("slotCakes1"));
		// openLevelDirectly 3 leaves scene 1 loaded after 40 frames, while openLevelDirectly 2
		// below loads scene 4.
		p.Run("click newMenu openLevelDirectly 3", "frames 40");
		Assert.Equal(1, Application.loadedLevel);
		// As in the exit-dialog test, the first Escape closes the interstitial that the visit
		// showed; the second closes the inner panel back to level select.
		p.Run("press Escape", "press Escape");
		Assert.False(Any("panelLevelsInner").activeSelf);
		Assert.True(Any("panelLevelSelect").activeSelf);
		p.Run("click newMenu startLevel 1", "click newMenu openLevelDirectly 2", "frames 40");
		Assert.Equal(4, Application.loadedLevel);
		Assert.Equal(0, PlayerPrefs.GetInt("coreId"));
	}

	[Fact]
	public void FogFadesOutAndShowsTheLoadingProgress() {
		// Fog is hidden once the menu has settled. Twenty frames after loadLevel 2 it is partly
		// faded in, 15 later it shows a whole-number percent, and 2 more bring scene 2.
		Play p = new Play().Menu().Frames(40);
		Assert.False(Any("fog").activeSelf);
		p.Run("click newMenu loadLevel 2", "frames 20");
		Assert.InRange(Get<Image>("fog").color.a, 0.3f, 0.9f);
		p.Frames(15);
		Assert.Matches(@"^Loading: [0-9]+%$", Text("fogLoading"));
		p.Frames(2);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void EducationStartsTheFirstLevelOrALaterOneOnceAllAreWon() {
		Play p = new Play().Menu().Frames(1);
		Assert.Equal("Training", Text("education"));
		p.Run("click newMenu buttonEducation", "frames 40");
		Assert.Equal(2, Application.loadedLevel);
		// With nothing finished the button reads Training and loads scene 2; with maxLevelFinished
		// at 30 it reads Survival and loads a scene from 3 to 30.
		p = new Play("maxLevelFinished=30").Menu().Frames(1);
		Assert.Equal("Survival", Text("education"));
		p.Run("click newMenu buttonEducation", "frames 40");
		Assert.InRange(Application.loadedLevel, 3, 30);
	}

	[Fact]
	public void EscapeOpensAndClosesTheExitDialogAndExitQuits() {
		Play p = new Play().Menu().Run("press Escape");
		Assert.True(Any("exitDialog").activeSelf);
		Assert.False(Any("mainMenu").activeSelf);
		// The first Back closes the ad that opening the dialog showed.
		p.Run("press Escape", "press Escape");
		Assert.False(Any("exitDialog").activeSelf);
		Assert.True(Any("mainMenu").activeSelf);
		// buttonExit and then actionExit reach Application.Quit, which calls Engine.Quit.
		p.Run("click newMenu buttonExit", "click newMenu actionExit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void SignInOnFirstLoadThenAchievementAndLeaderboardScreens() {
		Play p = new Play().Menu();
		Assert.False(Social.localUser.authenticated);
		// Sign-in completes within 80 frames of the menu appearing and is recorded in
		// signin_on_login; each screen button then logs its line once.
		p.Frames(80);
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(1, PlayerPrefs.GetInt("signin_on_login"));
		p.Run("click newMenu showAchivs", "click newMenu showTop");
		Assert.Equal(1, p.Count("[games] achievements"));
		Assert.Equal(1, p.Count("[games] leaderboards"));
	}

	[Fact]
	public void RemoveAdsPurchaseGoesUnpaidAndTheAdsStay() {
		// Asking to remove ads opens the removeAds panel and sets Advert.readyToInit but grants
		// nothing, so the balance stays 0.
		Play p = new Play().Menu().Run("click newMenu getNoAds", "frames 1");
		Assert.True(Any("removeAds").activeSelf);
		Assert.True(Get<Advert>("newMenu").readyToInit);
		Assert.Equal(0, StoreInventory.GetItemBalance(ShopAssets.REMOVE_ADS));
		// Only an item given by the store (here the test's own call) removes them.
		StoreInventory.GiveItem(ShopAssets.REMOVE_ADS, 1);
		// After the grant, a language pick and Play hide the panel and show no interstitial.
		p.Run("click newMenu selectLanguage 1", "frames 2", "click newMenu buttonPlay");
		Assert.False(Any("removeAds").activeSelf);
		Assert.Equal(0, p.Count("[ads] interstitial shown"));
	}

	[Fact]
	public void OneAdPerMenuVisitAndBackClosesIt() {
		// Opening and closing the play panel shows one interstitial. Escape then closes that ad
		// instead of opening the exit dialog, and a second visit after a language pick shows the
		// second.
		Play p = new Play().Menu().Run("click newMenu buttonPlay", "click newMenu buttonClosePlay");
		Assert.Equal(1, p.Count("[ads] interstitial shown"));
		p.Run("press Escape");
		Assert.Equal(1, p.Count("[ads] interstitial closed"));
		Assert.False(Any("exitDialog").activeSelf);
		p.Run("click newMenu selectLanguage 1", "frames 2", "click newMenu buttonPlay");
		Assert.Equal(2, p.Count("[ads] interstitial shown"));
	}

	[Fact]
	public void MenuEffectsScrollBlinkAndStop() {
		Play p = new Play().Menu();
		Assert.Equal("UI", Get<Renderer>("menuFX").sortingLayerName);
		Assert.True(Get<ParticleSystem>("menuFX").isPlaying);
		p.Frames(200);
		// After 200 frames the background has scrolled to y 2.4 to one decimal, the scroll
		// animator is visible, and both the menuFX particles and their translate script have
		// stopped.
		Assert.Equal(2.4f, Find("background").transform.position.y, 1);
		Assert.True(Get<Animator>("menuScroll").GetBool("visible"));
		Assert.False(Get<ParticleSystem>("menuFX").isPlaying);
		Assert.False(Get<CFX_Demo_Translate>("menuFX").enabled);
		Image hover = Get<Image>("playHover");
		// anim 1 fades the play hover above 0.69 alpha within 80 frames. isblink then makes it
		// drop below 0.12 and rise again, each within 200 frames.
		p.Run("click playHover anim 1", "frames 80");
		Assert.True(hover.color.a > 0.69f);
		p.Run("click playHover isblink");
		p.Until(() => hover.color.a < 0.12f, 200).Until(() => hover.color.a > 0.69f, 200);
	}
}
