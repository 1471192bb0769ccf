using System;
using System.Linq;
using Xunit;

/// <summary>
/// The Online start against the servers' stand-in: config.conf names the store, whose script gives
/// the contacts, the location, the minimum order, the start collection and the brands, collections
/// and tiles of the shipped content, and whose images fill the palette; the domain list refuses.
/// </summary>
public class ServersTests : IDisposable
{
	public void Dispose()
	{
		Run.StopUsingServers();
	}

	[Fact]
	public void OnlineStartLoadsTheStoresTilesIntoThePalette()
	{
		Run.UseServers();
		Scene scene = Run.Start(GUIMode.Online);
		Run.FramesUntil(() => scene.general.currentState == PrinevelState.MainOnline);

		Assert.Equal("+7 (900) 000-00-01", scene.settingsManager.storePhone);
		Assert.Equal("Москва", scene.settingsManager.userLocation);
		Assert.Equal(1000, scene.settingsManager.minimumCostOrder);

		// The store's start collection, not the first of the brand.
		Assert.Equal("Модерн", scene.parser.selectedCollection.collectionName);
		Assert.True(Run.Find("Образцовая керамика") != null && Run.Find("Модерн") != null);
		TileInCollection[] palette = scene.guiManager.ticCellsPalette_selectedCollection.Select(c => c.tic).ToArray();
		Assert.Equal(new string[] { "Модерн серая", "Модерн пол", "Модерн декор" }, palette.Select(t => t.ticName).ToArray());
		Assert.All(palette, t => Assert.StartsWith("http://store.shop.example/prinevel/images/", t.ticImageWebUri));
		Assert.All(palette, t => Assert.False(t.ticIsDummyTexture));
		Assert.True(Run.Drawn("600x600"));

		Assert.True(Run.Drawn("которому её использование не разрешено"));
		Run.NoErrors();
	}

	/// <summary>
	/// "Модерн пол", which the start layout lays on the 2 x 2 m floor, is sold by the box, 2100 for
	/// 1.44 m2: the store sends its price per m2, so the 5.76 m2 cost four boxes, 8400.
	/// </summary>
	[Fact]
	public void TileSoldByTheBoxIsBudgetedByTheStoresPricePerSquareMetre()
	{
		Run.UseServers();
		Scene scene = Run.Start(GUIMode.Online);
		Run.FramesUntil(() => scene.budgeter.budgetTics.Any(l => l.tic.ticName == "Модерн пол" && l.costTiles_withReserve > 0f) && !scene.guiManager.onShowWaitWindow);

		UsedTic line = scene.budgeter.budgetTics.First(l => l.tic.ticName == "Модерн пол");
		Assert.Equal("м2", line.tic.ticUnits);
		Assert.Equal(8400f, line.costTiles_withReserve, 1);
		Run.NoErrors();
	}
}
