/*
 * Drives the game from a console: each typed line becomes either a direct call to a UI button's
 * handler (Press) or axis, button and key input fed in frame by frame (Hold), and the menu or game
 * state is printed after it. Scene 0 counts as the menu and any other scene as the game, which
 * picks both the command table and the printout. Components come from the static fields Scenes
 * fills while building a scene, and the loop ends at end of input or once Engine.quit is set, as
 * Application.Quit does.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

// Plays the engine's part: loads scene 0, maps each typed command to the button or key a player
// would use, runs frames and prints the screen.
public static class Program
{
	const string Help = "Menu: left, right, buy, play, ad, exit.\n"
		+ "Game: forward N, left N, right N, rush N, bite, evolve, wait N, pause, resume, restart, back, ad, reload, exit.";

	public static void Main()
	{
		Load(0);
		Console.WriteLine(Help);
		Show();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			Do(line);
			if (!Engine.quit)
			{
				Show();
			}
		}
	}

	// Loads a scene of the build settings' list and runs the frame in which its scripts start.
	public static void Load(int level)
	{
		Scenes.Register();
		Application.LoadLevel(level);
		// LoadLevel only records a pending index; the first frame builds the scene at its end, and
		// the second sends the new scripts Start and their first Update.
		Engine.Frame();
		Engine.Frame();
	}

	// Holds a command's axis, button or key for its first frames, or presses its button once, then
	// runs the rest of its frames (N, or the command's default).
	public static void Do(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// n is -1 when no number follows or it does not parse, and each command then takes its
		// default; e.g. "forward" gives Hold(60, -1) with input every frame, while "forward 10"
		// holds it for all 10 frames.
		int n = words.Length > 1 && int.TryParse(words[1], out int given) ? given : -1;
		GameObject panel = Application.loadedLevel == 0 ? null : Scenes.pause.gameObject;
		// In the menu the word gets a "menu " prefix, so the same word reaches the menu cases
		// there and the game cases otherwise; a game-only word in the menu, or a blank line, falls
		// to the help text.
		switch ((Application.loadedLevel == 0 ? "menu " : "") + (words.Length > 0 ? words[0] : ""))
		{
			case "menu left":
			case "menu right":
				Press(null, () => Scenes.shop.LookHere(words[0] == "right"), n);
				break;
			case "menu buy":
				Press(Scenes.shop.lockedUI, Scenes.shop.Buy, n);
				break;
			case "menu play":
				Press(Scenes.shop.unlockedUI, Scenes.shop.Play, n);
				break;
			case "menu ad":
				Press(null, Scenes.shop.SomeRewardedAds, n);
				break;
			case "menu exit":
				Scenes.shop.Exit();
				break;
			case "forward":
				Hold(n < 0 ? 60 : n, n, () => CrossPlatformInputManager.axes["Vertical"] = 1f);
				break;
			case "left":
			case "right":
				Hold(n < 0 ? 30 : n, n, () => CrossPlatformInputManager.axes["Horizontal"] = words[0] == "left" ? -1f : 1f);
				break;
			case "rush":
				Hold(n < 0 ? 60 : n, n, () =>
				{
					CrossPlatformInputManager.axes["Vertical"] = 1f;
					CrossPlatformInputManager.buttons.Add("Jump");
				});
				break;
			case "bite":
				Hold(n < 0 ? 40 : n, 1, () => CrossPlatformInputManager.buttons.Add("Fire1"));
				break;
			case "evolve":
				Hold(n < 0 ? 90 : n, 1, () => Input.keys.Add("e"));
				break;
			case "wait":
				Hold(n < 0 ? 60 : n, 0, null);
				break;
			case "pause":
				Press(null, () => panel.SetActive(true), n);
				break;
			case "resume":
				Press(panel, Scenes.pause.Resume, n);
				break;
			case "restart":
				Press(panel, Scenes.pause.Restart, n);
				break;
			case "back":
				Press(panel, Scenes.pause.Back, n);
				break;
			case "ad":
				Press(panel, Scenes.pause.SomeRewardedAds, n);
				break;
			case "reload":
				Press(Scenes.hud.diePanel, Scenes.hud.diePanel.GetComponent<Reload>().RestartLevel, n);
				break;
			case "exit":
				Application.Quit();
				break;
			default:
				Console.WriteLine(Help);
				break;
		}
	}

	/// <summary>
	/// A button on an inactive panel is refused with a message, as a player could not click it;
	/// either way the frames still run, 30 by default.
	/// </summary>
	static void Press(GameObject panel, Action button, int frames)
	{
		if (panel != null && !panel.activeInHierarchy)
		{
			Console.WriteLine("That button is on a hidden panel: " + panel.name + ".");
		}
		else
		{
			button();
		}
		Hold(frames < 0 ? 30 : frames, 0, null);
	}

	/// <summary>
	/// Input is applied before each frame and cleared after it, so it lasts only while it is
	/// re-applied: held &lt; 0 applies it every frame, otherwise only in the first held frames;
	/// e.g. Hold(40, 1, bite) presses Fire1 in frame 0 and idles for 39.
	/// </summary>
	static void Hold(int frames, int held, Action input)
	{
		for (int i = 0; i < frames; i++)
		{
			if (i < held || held < 0)
			{
				input();
			}
			Engine.Frame();
			CrossPlatformInputManager.axes.Clear();
			CrossPlatformInputManager.buttons.Clear();
			Input.keys.Clear();
		}
	}

	static void Show()
	{
		if (Application.loadedLevel == 0)
		{
			ChangeHats shop = Scenes.shop;
			// FindIndex gives -1 when no hat is active, printed as "none".
			Console.WriteLine("[Menu] coins " + shop.coins.text + " | price " + shop.priceText.text + " | hat shown " + Array.FindIndex(shop.hats, h => h.activeSelf).ToString().Replace("-1", "none")
				+ " | " + (shop.unlockedUI.activeSelf ? "unlocked panel: Play" : "locked panel: Buy"));
			return;
		}
		UISignal hud = Scenes.hud;
		Console.WriteLine(string.Format("[Game] coins {0} | level {1} | hp {2:F2} | energy {3:F2} | score {4:F2}", hud.coins.text, hud.evoLevel.text, hud.hp.value, hud.energy.value, hud.score.value)
			+ (hud.evolve.activeSelf ? string.Format(" | EVOLVE! (alpha {0:F2})", hud.evolve.GetComponent<CanvasGroup>().alpha) : "")
			+ (hud.diePanel.activeSelf ? " | die panel: reload" : "")
			+ (Scenes.pause.gameObject.activeSelf ? " | pause panel: resume, restart, back, ad" : ""));
		Transform body = Scenes.player.transform;
		Console.WriteLine("Player at " + body.position + " facing " + body.TransformDirection(Vector3.forward) + " size " + body.localScale.x.ToString("F2") + " wearing hat " + Array.FindIndex(Scenes.player.hats, h => h.activeSelf));
		// Lists only enemies on active objects; the enemy template was taken out of the scene's
		// objects, so it never shows here.
		foreach (EnemyController enemy in UnityEngine.Object.FindObjectsOfType<EnemyController>())
		{
			Console.WriteLine("Enemy at " + enemy.transform.position + " size " + enemy.transform.localScale.x + " level " + enemy.evolutionLevel + " health " + enemy.health
				+ (enemy.GetComponentInChildren<RotateCanvas>().gameObject.activeSelf ? " skull shown" : ""));
		}
	}
}
