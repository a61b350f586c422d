/*
 * Each test sets stored state directly through Levels, prefs lines or object fields, then checks
 * what the game code does with it, mostly without playing a round. A fresh Levels built after each
 * save or round shows what was stored. Games reports are read from the kept record of the platform
 * installed as Social.Active by PlayGamesPlatform.Activate.
 */
using System;
using System.IO;
using AssemblyCSharp;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests {
	[Fact]
	public void LevelsAreSavedAndLoadedAndADamagedFileKeepsWhatWasRead() {
		// The Play is built only for its fresh data folder; the edits to list entry 2 and nsState
		// 9 must survive saveState and a new Levels.
		new Play();
		Levels levels = new Levels();
		levels.list[2].stars = 3;
		levels.list[2].maxKilled = 40;
		levels.nsState[9] = 7;
		levels.saveState();
		Levels read = new Levels();
		Assert.Equal(3, read.list[2].stars);
		Assert.Equal(40, read.list[2].maxKilled);
		Assert.Equal(7, read.nsState[9]);
		// The first line gives list entry 1 its ready flag and two stars, and the line x is where
		// parsing stops.
		File.WriteAllLines(Path.Combine(Application.persistentDataPath, "levels_data2.txt"), new[] { "1:2:10:0", "x", "0:4:0:0" });
		read = new Levels();
		Assert.True(read.list[1].ready);
		Assert.Equal(2, read.list[1].stars);
		// Loading ends at the damaged line: later entries and the brains file are not read.
		Assert.Equal(0, read.list[3].stars);
		Assert.Equal(0, read.nsState[9]);
	}

	[Fact]
	public void TextFallsBackToItsKeyAndToEnglish() {
		// Language id 3 is Russian, as in the menu test, and an unknown key comes back as itself.
		new Play("selectedLangId3=3");
		Assert.Equal("Победа!", Loc.text("victory"));
		Assert.Equal("noSuchKey", Loc.text("noSuchKey"));
		string russian = Path.Combine(AppContext.BaseDirectory, "Resources", "Russian.txt");
		// The Resources folder sits beside the program and is shared by every test, so the Russian
		// file is moved aside only for this reload and always moved back.
		File.Move(russian, russian + ".off");
		try {
			Loc.loadLangFile();
			Assert.Equal("Victory!", Loc.text("victory"));
		} finally {
			File.Move(russian + ".off", russian);
		}
	}

	/// <summary>A round that ends in death is still won when the stored best reaches 70% of the level's brains.</summary>
	[Theory]
	[InlineData(3, "Victory!", 1)]
	[InlineData(2, "Defeat", 0)]
	public void TheStoredBestDecidesARoundEndedByDeath(int best, string shown, int stars) {
		Play p = new Play();
		Levels levels = new Levels();
		// A saved best of 3 brains in nsState 1 wins scene 2 at death and gives one star, while 2
		// loses. In both cases the stored best is left as it was.
		levels.nsState[1] = best;
		levels.saveState();
		p.Level(2);
		Get<PlayerHealth>("Player").health = 0;
		p.Until(() => Any("over").activeSelf, 10);
		Assert.Equal(shown, Text("endBack"));
		p.Frames(80);
		levels = new Levels();
		Assert.Equal(stars, levels.list[1].stars);
		Assert.Equal(best, levels.nsState[1]);
	}

	[Fact]
	public void StarsOnlyRiseAndFiveOpenTheNextColumn() {
		Play p = new Play().Level(4);
		PlayerControl pc = Get<PlayerControl>("Player");
		// Setting pc.score.score by hand and calling levelVictory stands in for a won round. Scene
		// 4 with 5 brains gives list entry 1 three stars, and scene 2 cannot lower them. Scene 6
		// with 2 brains keeps them while recording 2 in nsState 5, and scene 6 with 9 brains
		// raises them to 5.
		pc.score.score = 5;
		pc.levelVictory();
		Assert.Equal(3, new Levels().list[1].stars);
		p.Level(2);
		pc = Get<PlayerControl>("Player");
		pc.score.score = 5;
		pc.levelVictory();
		Assert.Equal(3, new Levels().list[1].stars);
		p.Level(6);
		pc = Get<PlayerControl>("Player");
		pc.score.score = 2;
		pc.levelVictory();
		Assert.Equal(3, new Levels().list[1].stars);
		Assert.Equal(2, new Levels().nsState[5]);
		pc.score.score = 9;
		pc.levelVictory();
		Assert.Equal(5, new Levels().list[1].stars);
		LoadingScreen.Load(1);
		p.Frames(2).Run("click newMenu buttonPlay");
		// With five stars the next column opens: lock2 is hidden, lock3 stays, and the column list
		// sits at -630.
		Assert.False(Any("lock2").activeSelf);
		Assert.True(Any("lock3").activeSelf);
		Assert.Equal(-630f, Get<RectTransform>("levelsScroll").anchoredPosition.x);
	}

	[Fact]
	public void AnAchievementIsReportedOnceWhenItsGoalFallsInsideItsWindow() {
		new Play();
		// Activate followed by a sign-in installs and authenticates the games platform whose kept
		// record the asserts read.
		PlayGamesPlatform.Activate();
		Social.localUser.Authenticate(success => { });
		PlayGamesPlatform games = (PlayGamesPlatform)Social.Active;
		Achivs achivs = new Achivs();
		// Speed counts at times 0 and 61 are too far apart to report; two more at time 100 report
		// it at 100. Brain counts report only when their total reaches 10.
		achivs.incCurrentVal(Achive.TYPE_BONUS_SPEED, 1);
		Time.time = 61;
		achivs.incCurrentVal(Achive.TYPE_BONUS_SPEED, 1);
		Assert.False(games.kept.achievements.ContainsKey("YOUR_ACHIEVEMENT_ID_1"));
		Time.time = 100;
		achivs.incCurrentVal(Achive.TYPE_BONUS_SPEED, 1);
		achivs.incCurrentVal(Achive.TYPE_BONUS_SPEED, 1);
		Assert.Equal(100, games.kept.achievements["YOUR_ACHIEVEMENT_ID_1"]);
		achivs.incCurrentVal(Achive.TYPE_BRAINS, 9);
		Assert.False(games.kept.achievements.ContainsKey("YOUR_ACHIEVEMENT_ID_12"));
		achivs.incCurrentVal(Achive.TYPE_BRAINS, 1);
		Assert.True(games.kept.achievements.ContainsKey("YOUR_ACHIEVEMENT_ID_12"));
	}

	[Fact]
	public void ThePoolHandsOutItsCopiesThenNewOnesOnlyWhenAsked() {
		new Play().Level(2);
		ObjectPool pool = ObjectPool.instance;
		// Scene 2's pool has one free bombCrate: the first request with true takes it and a second
		// gives null, while false builds an extra active copy. PoolObject switches the crate off
		// and hands it back, and an unknown name gives null even when asked to build.
		GameObject crate = pool.GetObjectForType("bombCrate", true);
		Assert.True(crate.activeSelf);
		Assert.Null(pool.GetObjectForType("bombCrate", true));
		GameObject extra = pool.GetObjectForType("bombCrate", false);
		Assert.NotSame(crate, extra);
		Assert.True(extra.activeSelf);
		pool.PoolObject(crate);
		Assert.False(crate.activeSelf);
		Assert.Same(crate, pool.GetObjectForType("bombCrate", true));
		Assert.Null(pool.GetObjectForType("noSuchPrefab", false));
	}
}
