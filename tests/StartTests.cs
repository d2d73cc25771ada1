/*
 * Drives the game's start-up through the engine host. Each test resets the engine with
 * Fresh.Engine, loads the menu scene, steps frames, and then checks the static state the Singleton
 * keeps. Garden and WalkAndStop are used in that order: Garden clicks through the menu into
 * homeGarden and waits for a grounded player, then WalkAndStop measures a walk on that player.
 * Every test ends by requiring that the host recorded no exceptions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void InitiatorMakesOneSingletonThatOutlivesALevelLoadAndSortsTheParts ()
	{
		Fresh.Engine ();
		EngineHost.LoadScene ("menu");
		EngineHost.Step (2);
		// Kept so the check after the second level load can prove the same instance survived and
		// no new one was made.
		Singleton first = Singleton.Instance;
		Assert.Single (GameObject.FindGameObjectsWithTag ("singleton"));

		Application.LoadLevel ("menu");
		EngineHost.Step (2);

		Assert.Single (GameObject.FindGameObjectsWithTag ("singleton"));
		Assert.Same (first, Singleton.Instance);
		Assert.Equal (new[] { "gun_spread", "gun_basic" }, Singleton.allWeapons.Select (p => p.name));
		Assert.Equal (new[] { "nose_basic" }, Singleton.allNoses.Select (p => p.name));
		Assert.Equal (6, AudioManager.audioSources.Length);
		Assert.Equal (50, Singleton.allMissions.Length);
		Assert.Empty (EngineHost.Exceptions);
	}

	[Fact]
	public void TheSingletonEquipsItsAddInventoryAtStart ()
	{
		Fresh.Engine ();
		GameObject gun = (GameObject)Resources.Load ("LoadablePrefabs/gun_basic");
		GameObject prefab = EngineHost.Prefab ("Singleton");
		prefab.tag = "singleton";
		// The prefab carries a Singleton whose addInventory holds only the basic gun, so the gun
		// can be traced into the current ship and then into the inventories.
		prefab.AddComponent<Singleton> ().addInventory = new[] { gun };
		EngineHost.RegisterScene ("menu", () => new GameObject ("Initiator").AddComponent<Initiator> ().singleton = prefab);
		EngineHost.LoadScene ("menu");
		EngineHost.Step ();

		Assert.Same (gun, Singleton.currentShip [0]);
		Assert.Contains (gun, Singleton.weaponInventory);
		// PrepareLevel runs here as for a flight level, and the gun must then turn up in the
		// flight inventory as well as in the weapon inventory.
		Singleton.flight = true;
		Singleton.Instance.PrepareLevel ();
		Assert.Contains (gun, Singleton.inventory);
		Assert.Empty (EngineHost.Exceptions);
	}

	/// <summary>Clicks the menu's page and the slot's button, and steps until the player has landed in homeGarden.</summary>
	static CharacterMover_Physics Garden (string page, string slotButton)
	{
		Scenes.Click (page);
		Scenes.Click (slotButton);
		Fresh.StepUntil (() => Singleton.thePlayer != null && Singleton.thePlayer.GetComponent<CharacterMover_Physics> ().grounded, 300);
		Assert.Equal ("homeGarden", Application.loadedLevelName);
		return Singleton.thePlayer.GetComponent<CharacterMover_Physics> ();
	}

	/// <summary>Walks right for a second, then lets go for a second; gives the distance walked.</summary>
	static float WalkAndStop (CharacterMover_Physics player)
	{
		float start = player.transform.position.x;
		EngineHost.SetAxis ("Horizontal", 1);
		EngineHost.Run (1);
		Assert.InRange (player.rigidbody.velocity.x, 5, 15);
		EngineHost.SetAxis ("Horizontal", 0);
		EngineHost.Run (1);
		Assert.Equal (0, player.rigidbody.velocity.x, 2);
		Assert.True (player.grounded);
		return player.transform.position.x - start;
	}

	[Fact]
	public void NewGameDropsThePlayerOntoTheGardenWhereHeWalksAndStopsAgainAfterMainMenuAndContinue ()
	{
		Fresh.Engine ();
		EngineHost.LoadScene ("menu");
		EngineHost.Step (5);
		CharacterMover_Physics player = Garden ("newGamePg", "Game1StartButton");
		Assert.True (Vector3.Distance (new Vector3 (-120, 10.5f, -21.3f), player.transform.position) < 0.01f, "on the ground (top at 10): " + player.transform.position);
		Singleton.controls = "keyboard";
		Camera.main.SendMessage ("StartAnimation"); // the intro's animation events
		Camera.main.SendMessage ("EndAnimation");
		Assert.True (WalkAndStop (player) > 5);

		// The save written here is what the continue page's load button reads, so the second trip
		// into the garden starts from it.
		SaveLoad.Save (Singleton.thisSaveFile);
		Singleton.LoadLevel ("menu");
		EngineHost.Step (5);
		player = Garden ("continuePg", "Game1LoadButton");
		Assert.True (WalkAndStop (player) > 5);
		Assert.Empty (EngineHost.Exceptions);
	}
}
