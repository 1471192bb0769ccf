/*
 * UI tests that drive the app through Run commands and clicks, then read the last repaint's GUI
 * records from GUIRecorder to check the palette, the render window, the parsing of tile lines and
 * sticker output. Each test starts a scene, passes the licence gate, advances frames with
 * PlayerLoop so the GUI catches up, and ends with Run.NoErrors.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The tile base read from the user's data folder: the palette and its drop-downs, pinned tiles,
/// the render window of a collection's interiors and the stickers made of the base.
/// </summary>
public class TilesTests
{
	[Fact]
	public void ChosenCollectionFillsThePaletteAndAPinnedTileStays()
	{
		Scene scene = Run.Start(GUIMode.PC);
		Run.PassLicenceGate();
		Assert.Equal(new[] { "Классика белая", "Классика бежевая", "Классика пол", "Классика декор" }, PaletteNames());

		// The first tile's pin button, then the collection drop-down.
		Run.Click("Сохранить в\nпалитре");
		// ClickLast takes the last button drawn with this text, which is the collection drop-down
		// rather than a tile; the click on Модерн then picks from its opened list.
		Run.ClickLast("Классика");
		Run.ClickLast("Модерн");
		PlayerLoop.Frames(10);

		Assert.Equal("Модерн", scene.parser.selectedCollection.collectionName);
		// The pinned first tile keeps its slot while the other three slots switch to the new
		// collection.
		Assert.Equal(new[] { "Классика белая", "Модерн серая", "Модерн пол", "Модерн декор" }, PaletteNames());
		Assert.True(Run.Drawn("Убрать из\nпалитры"));
		Run.NoErrors();
	}

	[Fact]
	public void RenderWindowShowsTheInteriorsAndItsArrowsStepThroughThem()
	{
		Scene scene = Run.Start(GUIMode.PC);
		Run.PassLicenceGate();
		Collection collection = scene.parser.selectedCollection;

		// The render button lies right of the collection drop-down.
		GUIRecord collections = GUIRecorder.lastRepaint.Last(r => r.kind == "Button" && r.text == "Классика");
		// There is no text to find the render button by, so the click goes 40 px right of the
		// drop-down's right edge.
		ClickAt(collections.rect.xMax + 40, collections.rect.center.y);
		PlayerLoop.Frames(3);
		Assert.True(scene.guiManager.onShowRenderWindow);
		// The render image is found by its 640x400 size; Single fails if none or several match.
		GUIRecord image = GUIRecorder.lastRepaint.Single(r => r.kind == "Texture" && r.rect.width == 640 && r.rect.height == 400);
		Color first = collection.collectionImages[0].GetPixel(0, 0);

		// The next arrow sits 20 px right of the image, and the previous arrow 30 px left of it.
		ClickAt(image.rect.xMax + 20, image.rect.center.y);
		PlayerLoop.Frames(2);
		Assert.Equal(1, collection.currentImageUri);
		Assert.NotEqual(first, collection.collectionImages[1].GetPixel(0, 0));
		// Both ways wrap round.
		ClickAt(image.rect.xMax + 20, image.rect.center.y);
		Assert.Equal(0, collection.currentImageUri);
		ClickAt(image.rect.xMin - 30, image.rect.center.y);
		Assert.Equal(1, collection.currentImageUri);
		Run.NoErrors();
	}

	[Fact]
	public void ATileLineWithTooFewFieldsIsSkipped()
	{
		Scene scene = Run.Start(GUIMode.PC, 0);
		// The first line has 8 fields and must be dropped, while the second has 9 and must load.
		File.AppendAllText(Path.Combine(scene.dataDir, "Коллекции", "Образцовая керамика", "Классика", "tiles.txt"),
			"Классика битая;300;200;настенная плитка;100;sqm;klassika_belaya.png;KL-009\r\n" +
			"Классика новая;300;200;настенная плитка;100;sqm;klassika_belaya.png;KL-005;KL-005\r\n");
		PlayerLoop.Frames(60);
		Run.PassLicenceGate();

		// Take(4) checks only the start of the palette, where the new tile lands third.
		Assert.Equal(new[] { "Классика белая", "Классика бежевая", "Классика новая", "Классика пол" }, PaletteNames().Take(4));
		Assert.DoesNotContain(scene.parser.selectedCollection.tics, t => t.ticName == "Классика битая");
		Run.NoErrors();
	}

	[Theory]
	[InlineData("ЧБ", false)]
	[InlineData("цветные", true)]
	public void StickersRowWritesAStickerForEachTile(string _kind, bool _isColor)
	{
		Scene scene = Run.Start(GUIMode.Terminal, 90);
		Run.PassLicenceGate();
		Run.Command("key Escape");
		Run.ClickLast("Настройки");
		scene.guiManagerGeneral.applicationSettings_main_scrollValue = 1f;
		PlayerLoop.Frames(1);
		// The row's "Создать".
		Run.ClickButtonOfRow("Создание стикеров (" + _kind + "):");
		// The wait window shows while the stickers are written and is closed again once they are
		// done.
		Assert.True(scene.guiManager.onShowWaitWindow);
		PlayerLoop.Frames(30);

		string folder = Directory.GetDirectories(Path.Combine(scene.parser.contentFolderUri, "Разное", "Стикеры")).Single();
		// One PNG is expected per tile, across all brands' collections, whose orientation is not
		// Horizontal.
		Assert.Equal(Parser.GetAllCollectionsForBrands(scene.parser.brands).Sum(c => c.tics.Count(t => t.ticOrientation != LayoutOrientation.Horizontal)), Directory.GetFiles(folder, "*.png").Length);
		Assert.False(scene.guiManager.onShowWaitWindow);
		using (System.Drawing.Bitmap sticker = new System.Drawing.Bitmap(Path.Combine(folder, "Образцовая керамика - Классика - KL-002.png")))
		{
			// Pixels are flattened row by row, so with a width of 300, i = 301 gives (1, 1).
			System.Drawing.Color[] pixels = Enumerable.Range(0, sticker.Width * sticker.Height).Select(i => sticker.GetPixel(i % sticker.Width, i / sticker.Width)).ToArray();
			// Dark text on both; the colour one shows the beige tile's image, the black one only greys.
			Assert.Contains(pixels, c => c.R < 64);
			// Only the colour sticker has the beige tile's RGB 235, 225, 200 at (100, 150).
			Assert.Equal(_isColor, sticker.GetPixel(100, 150).ToArgb() == System.Drawing.Color.FromArgb(235, 225, 200).ToArgb());
			// In the black-and-white sticker every pixel has R = G = B.
			Assert.Equal(!_isColor, pixels.All(c => c.R == c.G && c.G == c.B));
		}
		Run.NoErrors();
	}

	/// <summary>
	/// The names under the palette's tiles, in their order.
	/// </summary>
	static string[] PaletteNames()
	{
		// Palette names are the non-empty Box records with xMax at most 315 and yMin below 289, in
		// repaint order.
		return GUIRecorder.lastRepaint.Where(r => r.kind == "Box" && r.rect.xMax <= 315 && r.rect.yMin > 289 && r.text != string.Empty).Select(r => r.text).ToArray();
	}

	static void ClickAt(float _x, float _y)
	{
		// InvariantCulture writes the coordinates with a dot, so 512.5 never becomes "512,5" on a
		// comma culture.
		Run.Command(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", _x, _y));
	}
}
