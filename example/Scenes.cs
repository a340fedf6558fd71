/*
 * Builds the menu and game scenes in code as actions that Register puts in Engine's scene list,
 * the menu at index 0 and the game at 1, matching the index Application.LoadLevel takes. Each
 * builder wires components to the fields their scripts read and keeps the ones the console host
 * needs in static fields, overwritten each time that scene is built. The game's enemy is built
 * once, taken out of the scene as a template and handed to two spawn points.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The build settings' two scenes, built in code with the values a designer would set in the
// inspector; blank objects stand where art would be.
public static class Scenes
{
	/// <summary>
	/// After another scene loads, these still hold the removed objects, which then compare equal to
	/// null.
	/// </summary>
	public static ChangeHats shop;
	public static PlayerController player;
	public static UISignal hud;
	public static Pause pause;

	public static void Register()
	{
		// Cleared first because the host registers again before every load; otherwise each call
		// would append another copy of both scenes.
		Engine.scenes.Clear();
		Engine.scenes.Add(Menu);
		Engine.scenes.Add(Game);
	}

	static void Menu()
	{
		Transform canvas = new GameObject("Canvas").transform;
		shop = new GameObject("Shop").AddComponent<ChangeHats>();
		shop.hats = Hats(shop.transform);
		// One price per hat, in the same order as the six hats that Hats builds.
		shop.prices = new[] { 0, 10, 20, 30, 40, 50 };
		shop.coins = Child("Coins", canvas).AddComponent<Text>();
		shop.priceText = Child("Price", canvas).AddComponent<Text>();
		shop.unlockedUI = Child("Unlocked panel", canvas);
		Child("Play button", shop.unlockedUI.transform);
		shop.lockedUI = Child("Locked panel", canvas);
		Child("Buy button", shop.lockedUI.transform);
		// Engine is loading while this runs, so deactivating sends no messages; the shop starts
		// with only the unlocked panel showing.
		shop.lockedUI.SetActive(false);
	}

	static void Game()
	{
		Transform canvas = new GameObject("HUD").transform;
		var body = new GameObject("Player") { tag = "Player" };
		player = body.AddComponent<PlayerController>();
		player.hats = Hats(body.transform);
		player.attackSound = Child("Bite sound", body.transform).AddComponent<AudioSource>();
		player.scratch = Child("Scratch", body.transform);
		player.scratch.AddComponent<Scratch>();
		Child("Claw marks", player.scratch.transform).AddComponent<Animation>();
		player.scratch.SetActive(false);
		hud = body.AddComponent<UISignal>();
		hud.coins = Child("Coins", canvas).AddComponent<Text>();
		hud.evoLevel = Child("Level", canvas).AddComponent<Text>();
		hud.hp = Child("HP", canvas).AddComponent<Slider>();
		hud.energy = Child("Energy", canvas).AddComponent<Slider>();
		hud.energy.value = 1f;
		hud.score = Child("Score", canvas).AddComponent<Slider>();
		hud.evolve = Child("Evolve message", canvas);
		hud.evolve.AddComponent<CanvasGroup>();
		hud.evolve.AddComponent<FadeInFadeOut>();
		hud.evolve.SetActive(false);
		hud.diePanel = Child("Die panel", canvas);
		hud.diePanel.AddComponent<Reload>();
		hud.diePanel.SetActive(false);
		body.AddComponent<CharacterController>().center = new Vector3(0f, 0.5f, 0f);
		body.AddComponent<Animator>();
		// A trigger sphere of radius 1 centred 1.5 ahead of the body: an enemy at z 2.5 has its
		// 0.5 sphere 1 away, under the 1.5 sum, so the two touch. Pairs on one object are skipped,
		// so it never meets the body's own collider.
		Collider biteZone = body.AddComponent<Collider>();
		biteZone.isTrigger = true;
		biteZone.center = new Vector3(0f, 0.5f, 1.5f);
		biteZone.radius = 1f;

		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraController>();
		camera.transform.position = new Vector3(0f, 5f, -10f);

		var enemy = new GameObject("Enemy") { tag = "Enemy" };
		var brain = enemy.AddComponent<EnemyController>();
		brain.baseSpeed = 3f;
		brain.evolutionLevel = 1;
		enemy.AddComponent<NavMeshAgent>();
		enemy.AddComponent<Animator>();
		enemy.AddComponent<Collider>().center = new Vector3(0f, 0.5f, 0f);
		GameObject wayPoints = Child("Waypoints", enemy.transform);
		foreach (var at in new[] { new Vector3(5f, 0f, 0f), new Vector3(0f, 0f, 5f), new Vector3(-5f, 0f, 0f), new Vector3(0f, 0f, -5f) })
		{
			Child("Waypoint", wayPoints.transform).transform.localPosition = at;
		}
		GameObject skull = Child("Skull canvas", enemy.transform);
		skull.AddComponent<RotateCanvas>();
		skull.SetActive(false);
		brain.attackSound = new[] { "Growl", "Snarl" }.Select(s => Child(s, enemy.transform).AddComponent<AudioSource>()).ToArray();
		brain.dieSound = Child("Squeal", enemy.transform).AddComponent<AudioSource>();
		// Taken out of the scene's objects, so the template gets no Start or Update and is never
		// found; only the spawns hold it.
		Engine.Asset(enemy);

		// One spawn a short walk ahead, one beyond the 150 m reach until the player walks on.
		foreach (float z in new[] { 30f, 200f })
		{
			var spawn = new GameObject("Spawn").AddComponent<EnemyInstantiator>();
			spawn.type = enemy;
			spawn.transform.position = new Vector3(0f, 0f, z);
		}
		// The arena's edge: a player who turns round reaches the near wall.
		foreach (float z in new[] { -130f, 530f })
		{
			var wall = new GameObject("Invisible wall");
			wall.AddComponent<InvisibleWall>();
			Collider edge = wall.AddComponent<Collider>();
			edge.isTrigger = true;
			// A radius-100 trigger at z -130 reaches the player's 0.5 sphere once the player is
			// about 29.5 units behind the start.
			edge.radius = 100f;
			wall.transform.position = new Vector3(0f, 0f, z);
		}
		// The pause panel sits on the HUD and starts hidden; the host's pause command shows it.
		pause = Child("Pause panel", canvas).AddComponent<Pause>();
		pause.gameObject.SetActive(false);
	}

	static GameObject[] Hats(Transform wearer)
	{
		GameObject[] hats = Enumerable.Range(0, 6).Select(i => Child("Hat " + i, wearer)).ToArray();
		foreach (GameObject hat in hats)
		{
			hat.SetActive(false);
		}
		return hats;
	}

	/// <summary>
	/// The child keeps a zero local position, so it sits at its parent's origin.
	/// </summary>
	static GameObject Child(string name, Transform parent)
	{
		var child = new GameObject(name);
		child.transform.parent = parent;
		return child;
	}
}
