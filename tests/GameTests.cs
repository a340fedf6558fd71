/*
 * Drives the game without a display: each test resets shared state and loads a level through Load,
 * sends text commands to Program.Do and steps frames with Engine.Frame. It then checks scene
 * objects, HUD widgets and PlayerPrefs. PlayerPrefs, Time.timeScale, Engine.quit,
 * Advertisement.result and the Scenes references are static and shared, so tests run one at a time
 * and each starts with Load, directly or through Meet. Level 0 holds the shop and level 1 the play
 * scene, as the Application.loadedLevel checks show.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads a scene of the example's list, types the player's commands and reads the scripts.
public class GameTests
{
	/// <summary>
	/// Clears whatever an earlier test left behind before loading, so each test only sets what it
	/// checks: prefs are wiped, the coin balance is seeded, time runs at normal speed, the quit
	/// flag is cleared and ads report Finished.
	/// </summary>
	static void Load(int level, int coins = 0)
	{
		// DeleteAll must come before SetInt, or the seeded coins would be erased again.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("Coins", coins);
		Time.timeScale = 1f;
		Engine.quit = false;
		Advertisement.result = ShowResult.Finished;
		Program.Load(level);
	}

	/// <summary>
	/// One Engine.Frame call is one game frame, so frame counts here measure timing, such as the 90
	/// to 92 frames between enemy hits.
	/// </summary>
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.Frame();
		}
	}

	/// <summary>
	/// Searches the live scene on each call, so the result reflects spawns and removals up to the
	/// last frame.
	/// </summary>
	static EnemyController[] Enemies()
	{
		return Object.FindObjectsOfType<EnemyController>();
	}

	static Transform Player
	{
		// This is read again on each access, because a reload replaces Scenes.player with a new
		// object.
		get { return Scenes.player.transform; }
	}

	// The near spawn's enemy stops to attack a player within range; the player then stands facing it.
	static EnemyController Meet()
	{
		Load(1);
		// At z 22 the near spawn's enemy appears and closes in within 100 frames; Single also
		// requires that exactly one enemy exists.
		Player.position = new Vector3(0f, 0f, 22f);
		Frames(100);
		EnemyController enemy = Enemies().Single();
		// Puts the player 1.5 units short of the enemy on z, so later bites reach it.
		Player.position = enemy.transform.position - new Vector3(0f, 0f, 1.5f);
		return enemy;
	}

	[Fact]
	public void BrowsingShowsEachHatWithItsPriceAndPanelAndWraps()
	{
		Load(0);
		// From hat 0, right shows hat 1, which costs 10 and is still locked.
		Program.Do("right");
		Assert.True(Scenes.shop.hats[1].activeSelf);
		Assert.Equal("10", Scenes.shop.priceText.text);
		Assert.True(Scenes.shop.lockedUI.activeSelf && !Scenes.shop.unlockedUI.activeSelf);
		Program.Do("left");
		Assert.True(Scenes.shop.unlockedUI.activeSelf && !Scenes.shop.lockedUI.activeSelf);
		// Left from hat 0 wraps to index 5, the last of six hats, and hides hat 0.
		Program.Do("left");
		Assert.Equal(5, Scenes.shop.lookingAt);
		Assert.True(Scenes.shop.hats[5].activeSelf && !Scenes.shop.hats[0].activeSelf);
	}

	[Fact]
	public void BuyingTakesThePriceOnlyWhenTheCoinsSuffice()
	{
		// With 15 coins, the buy of hat 2 is refused and nothing changes, so it costs more than
		// 15. Hat 1 costs 10, which leaves 5.
		Load(0, 15);
		Program.Do("right");
		Program.Do("right");
		Program.Do("buy");
		Assert.Equal(15, PlayerPrefs.GetInt("Coins"));
		// Ownership is a pref keyed by the hat index as a string, where 1 means bought.
		Assert.True(Scenes.shop.lockedUI.activeSelf && PlayerPrefs.GetInt("2") == 0);
		Program.Do("left");
		Program.Do("buy");
		Assert.Equal(5, PlayerPrefs.GetInt("Coins"));
		Assert.True(Scenes.shop.unlockedUI.activeSelf && PlayerPrefs.GetInt("1") == 1);
		Assert.Equal("5", Scenes.shop.coins.text);
	}

	[Fact]
	public void PlaySavesTheHatAndThePlayerWearsIt()
	{
		Load(0);
		// Marks hat 5 as owned, then reaches it by wrapping left from hat 0.
		PlayerPrefs.SetInt("5", 1);
		Program.Do("left");
		Program.Do("play");
		Assert.Equal(5, PlayerPrefs.GetInt("Current"));
		Assert.Equal(1, Application.loadedLevel);
		// Only one of the player's six hats is active, the saved index 5.
		Assert.Equal(new[] { 5 }, Enumerable.Range(0, 6).Where(i => Scenes.player.hats[i].activeSelf));
	}

	[Fact]
	public void ExitQuits()
	{
		Load(0);
		Program.Do("exit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void RewardedAdPaysWhenFinishedAndOtherwiseKeepsThePause()
	{
		Load(0);
		// A finished ad in the shop grants 10 coins.
		Program.Do("ad");
		Assert.Equal(10, PlayerPrefs.GetInt("Coins"));
		Load(1);
		Program.Do("pause");
		// In level 1, a skipped or failed ad leaves time frozen at 0 from the pause and pays
		// nothing.
		foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed })
		{
			Advertisement.result = result;
			Program.Do("ad");
			Assert.Equal(0f, Time.timeScale);
		}
		Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
	}

	[Fact]
	public void TurningMovingAndRushingSpendEnergyThatComesBack()
	{
		Load(1);
		// Right 30 turns the player to face +x. Forward 60 moves 12 units, which is 0.2 per frame.
		// Rush 60 moves 24 more, twice that speed, and leaves the energy bar at 0.94. Wait 60
		// refills energy to 100.
		Program.Do("right 30");
		Assert.Equal(1f, Player.TransformDirection(Vector3.forward).x, 3);
		Program.Do("forward 60");
		Assert.Equal(12f, Player.position.x, 1);
		Program.Do("rush 60");
		Assert.Equal(36f, Player.position.x, 1);
		Assert.Equal(0.94f, Scenes.hud.energy.value, 3);
		Program.Do("wait 60");
		Assert.Equal(100f, Scenes.player.energy, 3);
	}

	[Fact]
	public void CameraFollowsBehindThePlayer()
	{
		Load(1);
		Program.Do("right 30");
		// After 300 frames the camera has settled 5 up and 10 behind the player in the player's
		// local frame, looking along +x as well.
		Program.Do("wait 300");
		Transform camera = Camera.main.transform;
		Assert.True(Vector3.Distance(camera.position, Player.TransformPoint(new Vector3(0f, 5f, -10f))) < 0.1f);
		Assert.True(camera.TransformDirection(Vector3.forward).x > 0.9f);
	}

	[Fact]
	public void BitesWoundTheEnemyAndItsKillPaysOnce()
	{
		EnemyController enemy = Meet();
		// At enemy level 3 the kill is worth 3 coins. A bite takes 10 health (100 to 90), so ten
		// bites kill. The eleventh must not pay again or change scoreToEvolution, so a dead enemy
		// counts once.
		enemy.evolutionLevel = 3;
		Program.Do("bite");
		Assert.Equal(90, enemy.health);
		for (int i = 0; i < 9; i++)
		{
			Program.Do("bite");
		}
		Assert.Equal(enemy.evolutionLevel, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(enemy.evolutionLevel.ToString(), Scenes.hud.coins.text);
		Assert.Equal(1f / 3f, Scenes.hud.score.value, 3);
		Program.Do("bite");
		Assert.Equal(2, Scenes.player.scoreToEvolution);
		Assert.Equal(enemy.evolutionLevel, PlayerPrefs.GetInt("Coins"));
	}

	[Fact]
	public void TheThirdKillAndTheEKeyEvolveThePlayer()
	{
		EnemyController enemy = Meet();
		// With one kill left and 10 enemy health, a single bite evolves the player: level 2 gives
		// damage 20, 90 to 100 more health and scale 1.4.
		Scenes.player.scoreToEvolution = 1;
		enemy.health = 10;
		int health = Scenes.player.health;
		Program.Do("bite 1");
		Assert.Equal(2, Scenes.player.evolutionLevel);
		Assert.Equal("2", Scenes.hud.evoLevel.text);
		Assert.Equal(20, Scenes.player.damage);
		Assert.InRange(Scenes.player.health, health + 90, health + 100);
		var alphas = new List<float>();
		// Samples the evolve banner's alpha each frame until it hides. The 200 cap stops a banner
		// that never hides from looping forever. It should last 70 to 90 frames, dip below 0.31
		// and rise again.
		while (Scenes.hud.evolve.activeSelf && alphas.Count < 200)
		{
			alphas.Add(Scenes.hud.evolve.GetComponent<CanvasGroup>().alpha);
			Engine.Frame();
		}
		Assert.InRange(alphas.Count, 70, 90);
		Assert.True(alphas.Min() < 0.31f && alphas.Last() > alphas.Min() + 0.4f);
		Assert.Equal(1.4f, Player.localScale.x, 2);
		// Evolve adds one level, and damage stays at 10 per level.
		Program.Do("evolve");
		Assert.Equal(3, Scenes.player.evolutionLevel);
		Assert.Equal(30, Scenes.player.damage);
	}

	[Fact]
	public void EnemiesChaseAttackShowTheirSkullAndDie()
	{
		Load(1);
		// The player starts off to the side so the enemy must chase, and 1000 health keeps the
		// player alive through the attacks.
		Player.position = new Vector3(20f, 0f, 30f);
		Scenes.player.health = 1000;
		Frames(350);
		EnemyController enemy = Enemies().Single();
		Assert.InRange(Vector3.Distance(enemy.transform.position, Player.position), 5f, 18f);
		var hits = new List<(int frame, int damage)>();
		// Records the frame and the damage of each health drop. Hits should be 10 apiece and 90 to
		// 92 frames apart.
		for (int i = 0; i < 200; i++)
		{
			int health = Scenes.player.health;
			Engine.Frame();
			if (Scenes.player.health < health)
			{
				hits.Add((Time.frameCount, health - Scenes.player.health));
			}
		}
		Assert.True(hits.Count >= 2 && hits.All(h => h.damage == 10));
		Assert.InRange(hits[1].frame - hits[0].frame, 90, 92);
		GameObject skull = enemy.GetComponentInChildren<RotateCanvas>().gameObject;
		// An enemy above the player's level shows its skull. Once the player is at level 6, the
		// skull hides and 150 frames cost 2 or 4 health.
		enemy.evolutionLevel = 5;
		Frames(150);
		Assert.True(skull.activeSelf);
		Scenes.player.evolutionLevel = 6;
		int before = Scenes.player.health;
		Frames(150);
		Assert.False(skull.activeSelf);
		Assert.True(before - Scenes.player.health is 2 or 4);
		// With the player 20 units away, the kill call returns false and the enemy then stays in
		// place for 60 frames.
		Player.position = enemy.transform.position + new Vector3(0f, 0f, 20f);
		Frames(30);
		Assert.False(enemy.TakeDamage(enemy.health));
		Vector3 at = enemy.transform.position;
		Frames(60);
		Assert.Equal(at, enemy.transform.position);
	}

	[Fact]
	public void SpawnersSpawnWithinReachAndRemoveBeyondIt()
	{
		// At the origin one enemy spawns within z 15 to 45, and at z 100 two are in reach. At z
		// 300 only the far one, near 200, remains, and back at the origin the near spawn fills
		// again.
		Load(1);
		Frames(50);
		Assert.InRange(Enemies().Single().transform.position.z, 15f, 45f);
		Player.position = new Vector3(0f, 0f, 100f);
		Frames(50);
		Assert.Equal(2, Enemies().Length);
		Player.position = new Vector3(0f, 0f, 300f);
		Frames(50);
		Assert.InRange(Enemies().Single().transform.position.z, 185f, 215f);
		Player.position = Vector3.zero;
		Frames(50);
		Assert.InRange(Enemies().Single().transform.position.z, 15f, 45f);
	}

	[Fact]
	public void DyingShowsTheDiePanelAndReloadsAndTheWallKills()
	{
		Load(1);
		PlayerController first = Scenes.player;
		// 100 damage kills a fresh player. Time slows to 0.69 by frame 30, and the level reloads
		// between frames 170 and 180, which restores time and hides the panel.
		first.TakeDamage(100);
		Assert.True(Scenes.hud.diePanel.activeSelf);
		Frames(30);
		Assert.Equal(0.69f, Time.timeScale, 2);
		Frames(140);
		Assert.Same(first, Scenes.player);
		Frames(10);
		Assert.NotSame(first, Scenes.player);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Scenes.hud.diePanel.activeSelf);
		// Walking right this far runs into the wall, which kills the player.
		Program.Do("right 60");
		Program.Do("forward 180");
		Assert.True(Scenes.hud.diePanel.activeSelf);
	}

	[Fact]
	public void PauseStopsTimeAndItsButtonsResumeRestartAndGoBack()
	{
		Load(1);
		Program.Do("pause");
		// A timeScale of 0 stops movement, so z stays at 0.
		Program.Do("forward 30");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, Player.position.z);
		Program.Do("resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Scenes.pause.gameObject.activeSelf);
		PlayerController first = Scenes.player;
		Program.Do("pause");
		Program.Do("restart");
		Assert.NotSame(first, Scenes.player);
		Assert.Equal(1f, Time.timeScale);
		Program.Do("pause");
		Program.Do("back");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheDiePanelsRestartReloadsTheLevel()
	{
		Load(1);
		PlayerController first = Scenes.player;
		first.TakeDamage(100);
		// After the die panel's reload, a new player exists and both time and the panel are reset.
		Program.Do("reload 2");
		Assert.NotSame(first, Scenes.player);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Scenes.hud.diePanel.activeSelf);
	}

	[Fact]
	public void TheScratchShowsOnABiteAndTheSkullFacesTheCamera()
	{
		EnemyController enemy = Meet();
		// The scratch shows on a bite and is gone within 40 frames.
		Program.Do("bite 1");
		Assert.True(Scenes.player.scratch.activeSelf);
		Frames(40);
		Assert.False(Scenes.player.scratch.activeSelf);
		Transform skull = enemy.GetComponentInChildren<RotateCanvas>().transform;
		enemy.evolutionLevel = 9;
		Frames(150);
		Vector3 fromCamera = skull.position - Camera.main.transform.position;
		// The skull's forward axis, scaled by the skull's distance from the camera, equals the
		// vector from camera to skull, so it points straight away from the camera.
		Assert.True(Vector3.Distance(skull.TransformDirection(Vector3.forward) * fromCamera.magnitude, fromCamera) < 0.01f);
	}
}
