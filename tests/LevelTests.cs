/*
 * Each test builds a fresh Play, which opens the menu first when scene 0 is loaded, then loads
 * scene 2. The player is steered through the host's text commands and Input, and frames are
 * stepped until a condition holds or Until's frame limit fails the test. Play's Any and Get also
 * reach inactive objects, while Enemies keeps only live enemies in active objects. Saved progress
 * is checked through fresh Levels objects, PlayerPrefs and the kept reports of the games platform.
 * Tests that read those reports first run the menu 80 more frames, the point by which MenuTests
 * sees sign-in done.
 */
using System;
using System.Linq;
using AssemblyCSharp;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The level's jobs, played in scene 2 as a player would.</summary>
public class LevelTests {
	[Fact]
	public void PlayerWalksAndJumps() {
		Play p = new Play().Level(2);
		Transform player = Find("Player").transform;
		p.Run("axis Horizontal 0.002", "frames 50", "axis Horizontal 0", "frames 1");
		Assert.InRange(player.position.x, 3f, 4f);
		p.Run("axis Vertical 1", "frames 10", "axis Vertical 0");
		Assert.True(player.position.y > 1.5f);
		p.Frames(100);
		// The precision argument rounds both values to one decimal place, so a landing height of
		// roughly 0.95 to 1.05 passes.
		Assert.Equal(1f, player.position.y, 1);
		p.Run("axis Horizontal -0.002", "frames 5");
		Assert.False(Get<PlayerControl>("Player").facingRight);
	}

	[Fact]
	public void GunShotsHurtTheFirstEnemyInLine() {
		Play p = new Play().Level(2);
		// Waits up to 2000 frames for a live enemy within 8 units of x 0 on either side.
		p.Until(() => Enemies().Any(e => Math.Abs(e.transform.position.x) < 8), 2000);
		Enemy enemy = Enemies().First();
		// Math.Sign turns the enemy's side into -1 or 1, so Mouse X aims the shot toward it; two
		// frames of held Space must cost exactly one HP.
		p.Run("axis Mouse X " + Math.Sign(enemy.transform.position.x), "hold Space", "frames 2");
		Assert.Equal(enemy.maxHP - 1, enemy.HP);
		Assert.True(enemy.hurtStop);
		p.Run("release Space", "axis Mouse X 0", "frames 20");
		Assert.False(enemy.hurtStop);
	}

	[Fact]
	public void SpeedCrateArmsRocketsForAWhile() {
		// Crate places the pooled crate on the player and runs a frame, so the pickup has happened
		// before the first assertion; the boost shows as auto off with useSpeed playing, a rocket
		// on the next shot, and auto back on 500 frames later.
		Play p = new Play().Level(2).Crate("speedCrate");
		Gun gun = Get<Gun>("gun");
		Assert.False(gun.auto);
		Assert.True(Get<ParticleSystem>("useSpeed").isPlaying);
		p.Run("axis Mouse X 1", "hold Space", "frames 2");
		Assert.NotNull(Find("rocket"));
		p.Run("release Space", "frames 500");
		Assert.True(gun.auto);
	}

	[Fact]
	public void HealthCrateHealsAndBombCrateKillsEveryEnemy() {
		Play p = new Play().Level(2);
		// The health crate is taken only after the first damage, health under 140, so the 100%
		// label afterwards proves healing and not the starting value.
		p.Until(() => Get<PlayerHealth>("Player").health < 140, 3000).Crate("healthCrate");
		Assert.Equal("100%", Text("Health"));
		p.Until(() => Enemies().Count >= 2, 1000);
		// The score is read before the bomb, so its rise shows that the killed enemies were
		// scored.
		int score = Get<Score>("ScoreShadow").scoreValue;
		p.Crate("bombCrate");
		Assert.Empty(Enemies());
		Assert.True(Get<Score>("ScoreShadow").scoreValue > score);
	}

	[Fact]
	public void EnemiesComeInWavesWalkToThePlayerAndLeaveASoul() {
		// The first 750 frames bring no enemy, and one appears within the next 100. It starts more
		// than 8 units from x 0 and must be over 1 unit closer after 150 frames.
		Play p = new Play().Level(2).Frames(750);
		Assert.Empty(Enemies());
		p.Until(() => Enemies().Count == 1, 100);
		Enemy enemy = Enemies()[0];
		float x = enemy.transform.position.x;
		Assert.True(Math.Abs(x) > 8);
		p.Frames(150);
		Assert.True(Math.Abs(enemy.transform.position.x) < Math.Abs(x) - 1);
		p.Until(() => Math.Abs(enemy.transform.position.x) < 8, 500);
		p.Run("axis Mouse X " + Math.Sign(enemy.transform.position.x), "hold Space");
		// Fire stays held and aimed at the enemy's side until it dies, within 200 frames. The
		// ScoreValue label then shows its enemyType as text, and its object is off 110 frames
		// after release.
		p.Until(() => enemy.dead, 200);
		Assert.NotNull(Find("soul"));
		Assert.Equal(enemy.enemyType.ToString(), Text("ScoreValue"));
		p.Run("release Space", "frames 110");
		Assert.False(enemy.gameObject.activeSelf);
		// Scene 2, the first group, brings workers and managers.
		p.Until(() => Enemies().Count >= 3, 1000);
		Assert.Equal(new[] { 0, 1 }, Enemies().Select(e => e.enemyIndex).Distinct().OrderBy(i => i));
	}

	[Fact]
	public void BrainsSpawnFarPointTheWayScoreAndExpire() {
		Play p = new Play().Level(2);
		GameObject brain = Find("cake");
		float x = brain.transform.position.x;
		Assert.True(Math.Abs(x) >= 7);
		// Two frames into the level the timer already reads 00:45 or 00:46.
		Assert.Matches("^00:4[56]$", Text("Timer"));
		Assert.True(Any("ArrowBoxCake").activeSelf);
		// For a brain at x 9, the first walk ends near x 5, 4 units short on the player's side.
		// There the edge arrow ArrowBoxCake is gone and the brain's own arrowIn shows.
		p.WalkTo(x - Math.Sign(x) * 4);
		Assert.False(Any("ArrowBoxCake").activeSelf);
		Assert.True(brain.GetComponent<cake>().arrowIn.activeSelf);
		// Walking onto the brain collects it, so the Score label counts 1 of 5 and the score value
		// passes 100.
		p.WalkTo(x);
		Assert.Equal("1/5", Text("Score"));
		Assert.True(Get<Score>("ScoreShadow").scoreValue > 100);
		// Defend keeps firing at the nearest enemy for 2300 frames; after that the counter must
		// read 2 and a cake must be present again.
		p.Defend(2300);
		Assert.Equal(2, Get<Score>("ScoreShadow").counter);
		Assert.NotNull(Find("cake"));
	}

	[Fact]
	public void DamageLowersTheHealthBarUntilDeathEndsTheRound() {
		Play p = new Play().Level(2);
		// Uses the same first-damage wait as the crate test; the label then has two digits and a
		// percent sign, and HeartIn has moved below -7 on y.
		p.Until(() => Get<PlayerHealth>("Player").health < 140, 3000);
		Assert.Matches("^[0-9]{2}%$", Text("Health"));
		Assert.True(Get<RectTransform>("HeartIn").anchoredPosition.y < -7);
		p.Until(() => Any("over").activeSelf, 5000);
		Assert.Equal("Defeat", Text("endBack"));
		Assert.True(Get<Animator>("Player").GetBool("Die"));
		// The end menu shows 80 frames after the round ends, and a lost round keeps the next
		// button hidden.
		p.Frames(80);
		Assert.True(Any("endMenu").activeSelf);
		Assert.False(Any("next").activeSelf);
	}

	/// <summary>Signs in at the menu, then walks to each brain of scene 2 until the round is won.</summary>
	static Play WinFirstLevel() {
		// The 80 menu frames let sign-in finish, so the won round's reports reach the games
		// platform. Each of the five brains must appear within 10 frames of the previous walk.
		Play p = new Play().Menu().Frames(80).Level(2);
		for (int i = 0; i < 5; i++) {
			p.Until(() => Find("cake") != null, 10);
			p.WalkTo(Find("cake").transform.position.x);
		}
		return p;
	}

	[Fact]
	public void AWonRoundSavesProgressAndOffersTheNextLevel() {
		Play p = WinFirstLevel();
		p.Until(() => Any("over").activeSelf, 10);
		Assert.Equal("Victory!", Text("endBack"));
		p.Frames(80);
		Assert.True(Any("next").activeSelf);
		Assert.Equal(Get<Score>("ScoreShadow").scoreValue.ToString(), Text("endScore"));
		Levels levels = new Levels();
		// Scene 2 stores its result under index 1 of both list and nsState: one star and five
		// brains. The signed-in platform keeps a score for the first leaderboard.
		Assert.Equal(1, levels.list[1].stars);
		Assert.Equal(5, levels.nsState[1]);
		Assert.Equal(1, PlayerPrefs.GetInt("maxLevelFinished"));
		Assert.Equal(1, PlayerPrefs.GetInt("pacifistSubmited1"));
		PlayGamesPlatform games = (PlayGamesPlatform)Social.Active;
		Assert.True(games.kept.scores.ContainsKey("YOUR_LEADERBOARD_ID_1"));
		// nextLevel shows LoadingScreen at once; two frames later scene 3 is loaded and the screen
		// is hidden again.
		p.Run("click newControls nextLevel");
		Assert.True(Get<GUITexture>("LoadingScreen").enabled);
		p.Frames(2);
		Assert.Equal(3, Application.loadedLevel);
		Assert.False(Get<GUITexture>("LoadingScreen").enabled);
	}

	[Fact]
	public void AchievementsAreCountedAndReportedOnce() {
		Play p = new Play().Menu().Frames(80).Level(2);
		PlayGamesPlatform games = (PlayGamesPlatform)Social.Active;
		// One speed crate alone reports nothing. A second one 60 frames later reports the
		// achievement at 100, and its log line appears exactly once.
		p.Crate("speedCrate");
		Assert.False(games.kept.achievements.ContainsKey("YOUR_ACHIEVEMENT_ID_1"));
		p.Frames(60);
		p.Crate("speedCrate");
		Assert.Equal(100, games.kept.achievements["YOUR_ACHIEVEMENT_ID_1"]);
		Assert.Equal(1, p.Count("achievement speed reported: True"));
	}
}
