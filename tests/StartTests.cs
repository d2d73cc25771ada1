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
		Singleton first = Singleton.Instance;
		Assert.Single (GameObject.FindGameObjectsWithTag ("singleton"));

		Application.LoadLevel ("menu");
		EngineHost.Step (2);

		Assert.Single (GameObject.FindGameObjectsWithTag ("singleton"));
		Assert.Same (first, Singleton.Instance);
		Assert.True (Singleton.Instance);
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
		prefab.AddComponent<Singleton> ().addInventory = new[] { gun };
		EngineHost.RegisterScene ("menu", () => new GameObject ("Initiator").AddComponent<Initiator> ().singleton = prefab);
		EngineHost.LoadScene ("menu");
		EngineHost.Step ();

		Assert.Same (gun, Singleton.currentShip [0]);
		Assert.Contains (gun, Singleton.weaponInventory);
		Assert.Empty (EngineHost.Exceptions);
	}
}
