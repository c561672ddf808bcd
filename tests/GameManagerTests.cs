/*
 * Checks GameManager as a singleton that outlives scene loads. Choices made in one scene survive
 * loading the next, and a second manager created on load does not replace the first. Reading
 * Instance with none in the scene makes a hidden one. The flour and fruit setters are tested at
 * the edges of their ranges.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameManagerTests : EngineTest
{
	[Fact]
	public void KeepsThePlayersChoicesAcrossASceneLoad ()
	{
		SceneManager.LoadScene ("scene_1_Shop");
		GameManager manager = SceneHost.Make ("GameManager", null, typeof (GameManager)).GetComponent<GameManager> ();
		StandIn.Step ();
		manager.SetFlourType (4);
		manager.SetFruitsType (FruitsType.fruits_5_strawberries);
		manager.SetCupSprite (2, "Foremka_07");

		// Each later load adds another GameManager, and only the first may survive.
		SceneManager.sceneLoaded += (scene, mode) => SceneHost.Make ("GameManager", null, typeof (GameManager));
		SceneManager.LoadScene ("scene_2_Cutting");
		StandIn.Step ();

		Assert.Single (Object.FindObjectsOfType<GameManager> ());
		Assert.Same (manager, GameManager.Instance);
		Assert.Equal (4, manager.GetFlourType ());
		Assert.Equal (new Color (178f / 255f, 236f / 255f, 148f / 255f), manager.GetCakeColor ());
		Assert.Equal (CakesEnum.decorating_muffin_04_jablko, manager.GetCakeType ());
		Assert.Equal (FruitsType.fruits_5_strawberries, manager.GetFruitsType ());
		// Cups never set keep their defaults: "Foremka_03" for cups 0 and 1 and "Foremka_01" for
		// cup 3.
		Assert.Equal (new[] { "Foremka_03", "Foremka_03", "Foremka_07", "Foremka_01" },
			new[] { manager.GetCupSprite (0), manager.GetCupSprite (1), manager.GetCupSprite (2), manager.GetCupSprite (3) });
	}

	[Fact]
	public void AFlourOutsideOneToNineFallsBackToTypeOne ()
	{
		GameManager manager = GameManager.Instance;
		manager.SetFlourType (1);
		Color first = manager.GetCakeColor ();
		// Setting 9 first shows that 10 falls back to type one rather than keeping the last valid
		// value.
		manager.SetFlourType (9);
		manager.SetFlourType (10);
		Assert.Equal (first, manager.GetCakeColor ());
		Assert.Equal (CakesEnum.decorating_muffin_01_zwykly, manager.GetCakeType ());
	}

	[Fact]
	public void OnlyFruitsOneToEightCanBeCut ()
	{
		GameManager manager = GameManager.Instance;
		Assert.False (manager.CanCutFruits ());
		for (int i = 1; i <= 8; i++)
		{
			manager.SetFruitsType ((FruitsType)i);
			Assert.True (manager.CanCutFruits ());
		}
		manager.SetFruitsType ((FruitsType)9);
		Assert.False (manager.CanCutFruits ());
	}

	[Fact]
	public void InstanceMakesAHiddenManagerWhenNoSceneHoldsOne ()
	{
		GameManager manager = GameManager.Instance;
		Assert.NotNull (manager);
		Assert.Equal (HideFlags.HideAndDontSave, manager.gameObject.hideFlags);
		Assert.Equal ("Foremka_03", manager.GetCupSprite (0));
		// Before any choice, the flour type reads -1.
		Assert.Equal (-1, manager.GetFlourType ());
	}
}
