using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays the engine's part. It loads scene_1_Shop, runs its frames, drags flour FLOUR,
/// the five products and fruit FRUIT onto the basket, clicks Next and prints what the game decided.
/// Usage: dotnet run --project example -- FLOUR [FRUIT]
/// </summary>
public static class Program
{
	public static int Main (string[] args)
	{
		if (args.Length < 1 || !int.TryParse (args[0], out int flour) || flour < 1 || flour > 9)
		{
			Console.Error.WriteLine ("usage: dotnet run --project example -- FLOUR(1-9) [FRUIT(1-13)]");
			return 2;
		}
		// Without a second argument fruit stays 0 and no fruit is dragged.
		int fruit = args.Length > 1 ? int.Parse (args[1]) : 0;
		StandIn.Reset ();
		StandIn.Log = TextWriter.Null;
		StandIn.PersistentDataPath = Path.Combine (Path.GetTempPath (), "cupcake-example");
		StandIn.BuildScenes.AddRange (SceneHost.BuildList);
		ShopScene shop = null;
		// Subscribed before LoadScene so the handler sees the load; shop is set only for a scene
		// of that exact name, and the lookups below need it.
		SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "scene_1_Shop") shop = ShopScene.Build (); };
		SceneManager.LoadScene ("scene_1_Shop");
		StandIn.Run (0.5f);

		GameObject flourItem = shop.flourGrid.transform.Find ("Item" + flour).gameObject;
		UICamera.DragAndDrop (flourItem, shop.basket.gameObject);
		// ShopScene.Grid locks flours 6 to 9, so FLOUR 7 prints this line.
		if (flourItem.GetComponent<UIButtonCustom> ().isLocked)
			Console.WriteLine ("Flour " + flour + " is locked: the drop is refused.");
		// Products 1 to 5 are the whole products grid, dragged in order on every run.
		for (int i = 1; i <= 5; i++)
			UICamera.DragAndDrop (shop.productsGrid.transform.Find ("Item" + i).gameObject, shop.basket.gameObject);
		if (fruit > 0)
			UICamera.DragAndDrop (shop.fruitsGrid.transform.Find ("Item" + fruit).gameObject, shop.basket.gameObject);
		StandIn.Run (0.5f);

		GameManager game = GameManager.Instance;
		Console.WriteLine ("Flour type: " + game.GetFlourType ());
		Console.WriteLine ("Cake colour: " + game.GetCakeColor ());
		Console.WriteLine ("Fruit: " + game.GetFruitsType ());
		// Takes each enabled basket sprite whose name starts with Line and drops that prefix, so
		// LineFlour prints as Flour.
		Console.WriteLine ("Basket lines on: " + string.Join (", ", shop.basket.GetComponentsInChildren<UISprite> ()
			.Where (s => s.name.StartsWith ("Line") && s.enabled).Select (s => s.name.Substring (4))));
		Console.WriteLine ("Next shown: " + shop.next.activeSelf);
		UICamera.Click (shop.next);
		StandIn.Step ();
		Console.WriteLine ("Scene loaded: " + SceneManager.GetActiveScene ().name);
		foreach (string error in StandIn.Errors)
			Console.WriteLine ("Logged: " + error);
		return 0;
	}
}
