using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>scene_1_Shop as loaded at a start, and a locked creams grid beside its flours that both buy buttons unlock.</summary>
public static class UnlockScene
{
	public static ShopScene Open ()
	{
		ShopScene shop = null;
		StandIn.BuildScenes.AddRange (SceneHost.BuildList);
		SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "scene_1_Shop") shop = ShopScene.Build (); };
		SceneManager.LoadScene ("scene_1_Shop");
		StandIn.Step ();
		return shop;
	}

	public static GameObject CreamsGrid (ShopScene shop)
	{
		GameObject grid = Object.Instantiate (shop.flourGrid, shop.flourGrid.transform.root);
		foreach (ShowUnlockDialog show in grid.GetComponentsInChildren<ShowUnlockDialog> ())
		{
			show.itemType = PurchaseItems.buy_creams;
			show.GetComponent<UIButtonCustom> ().isLocked = true;
		}
		foreach (PurchaseScript buy in shop.unlockDialog.GetComponentsInChildren<PurchaseScript> (true))
			buy.gridItemsToUnlock = new[] { shop.flourGrid, grid };
		return grid;
	}
}
