using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The state and the actions of the collection editor. Everything it changes belongs to the
/// edited copy of the base (parser.brandsTemp_01) until Parser.ApplyBase makes the copy the base.
/// </summary>
public class CollectionEditor : MonoBehaviour
{
	public Links links;

	public Brand brandForEditCollectionWindow;
	public Collection collectionForEditCollectionWindow;
	// The collection a brand/collection action (rename, move, delete) is about.
	public Collection collectionForActions_editCollection;

	public TileInCollection editCollection_ticWithCombobox;
	public TileInCollection ticForChangePhoto_editCollection;
	public TileInCollection ticForDelete_editCollection;

	// The size new face tiles get, in metres.
	public Vector2 defaultTicSize_face = new Vector2(0.2f, 0.3f);

	public bool onAddTile;
	public bool onAddCollection;
	public bool onAddBrand;
	public bool addCollectionToCurrentBrand;
	public bool onChangeTilePhoto;
	public bool onMoveCollection;

	// Crop window: the image and the kept part as fractions of it (left, top, right, bottom), and
	// where the image came from.
	public Texture2D imageForCrop;
	public float[] cropImage_limits = new float[] { 0f, 0f, 1f, 1f };
	public bool onCropFileImage;
	public bool onCropPhotoImage;
	public bool onCropWebImage;
	public int indexCroppedFileImage;
	public int indexCroppedWebImage;

	// Zips browser: 0 the internet list, 1 the local packages.
	public int zipsBrowserMode;

	bool zipsBrowserWasOpened;
	Texture2D croppedImage;
	// The crop frame's edge being dragged: the index in cropImage_limits, -1 for none.
	int draggedCropLimit = -1;

	void Update()
	{
		// On opening, the zips browser reads the list of its mode.
		bool zipsBrowserOpened = links.guiManager.onShowZipsBrowser;
		if (zipsBrowserOpened && !zipsBrowserWasOpened)
		{
			ChangeZipsBrowserMode(zipsBrowserMode);
		}
		zipsBrowserWasOpened = zipsBrowserOpened;

		UpdateCropFrame();
	}

	/// <summary>
	/// The crop window's frame: a new image starts uncropped; a press near an edge of the frame
	/// drags that edge (the arrows mark them) inside the image, which the crop window shows at
	/// guiManager.cropPhoto_image_rect_world.
	/// </summary>
	void UpdateCropFrame()
	{
		if (!links.guiManager.onShowCropImageWindow)
		{
			draggedCropLimit = -1;
			return;
		}
		if (imageForCrop != croppedImage)
		{
			croppedImage = imageForCrop;
			cropImage_limits = new float[] { 0f, 0f, 1f, 1f };
		}

		Rect image = links.guiManager.cropPhoto_image_rect_world;
		if (image.width <= 0 || image.height <= 0)
		{
			return;
		}
		Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		float x = Mathf.Clamp01((mouse.x - image.xMin) / image.width);
		float y = Mathf.Clamp01((mouse.y - image.yMin) / image.height);

		if (Input.GetMouseButtonDown(0))
		{
			// The nearest edge within the grab distance (the arrows' length) of a press on the
			// image; presses elsewhere (the window's buttons) move nothing.
			float grab = 63 * links.guiManager.ratio;
			float[] distances = new float[]
			{
				Mathf.Abs(mouse.x - (image.xMin + image.width * cropImage_limits[0])),
				Mathf.Abs(mouse.y - (image.yMin + image.height * cropImage_limits[1])),
				Mathf.Abs(mouse.x - (image.xMin + image.width * cropImage_limits[2])),
				Mathf.Abs(mouse.y - (image.yMin + image.height * cropImage_limits[3]))
			};
			draggedCropLimit = -1;
			for (int i = 0; i < distances.Length; i++)
			{
				if (image.Contains(mouse) && distances[i] < grab && (draggedCropLimit == -1 || distances[i] < distances[draggedCropLimit]))
				{
					draggedCropLimit = i;
				}
			}
		}
		else if (!Input.GetMouseButton(0))
		{
			draggedCropLimit = -1;
		}

		// An edge keeps a tenth of the image from the opposite one.
		const float minimum = 0.1f;
		switch (draggedCropLimit)
		{
			case 0: cropImage_limits[0] = Mathf.Min(x, cropImage_limits[2] - minimum); break;
			case 1: cropImage_limits[1] = Mathf.Min(y, cropImage_limits[3] - minimum); break;
			case 2: cropImage_limits[2] = Mathf.Max(x, cropImage_limits[0] + minimum); break;
			case 3: cropImage_limits[3] = Mathf.Max(y, cropImage_limits[1] + minimum); break;
		}
	}

	/// <summary>
	/// Shows a brand in the editor, with its first collection.
	/// </summary>
	public void ChangeBrandForEditCollectionWindow(Brand _brand)
	{
		brandForEditCollectionWindow = _brand;
		if (_brand != null && _brand.collections.Count > 0)
		{
			ChangeCollectionForEditCollectionWindow(_brand.collections[0]);
		}
		else
		{
			ChangeCollectionForEditCollectionWindow(null);
		}
	}

	/// <summary>
	/// Shows a collection in the editor (its brand too) and loads the images of its tiles.
	/// </summary>
	public void ChangeCollectionForEditCollectionWindow(Collection _collection)
	{
		collectionForEditCollectionWindow = _collection;
		editCollection_ticWithCombobox = null;
		if (_collection == null)
		{
			return;
		}

		Brand brand = links.parser.GetBrandByName(_collection.brandName, links.parser.brandsTemp_01);
		if (brand != null)
		{
			brandForEditCollectionWindow = brand;
		}
		foreach (TileInCollection tic in _collection.tics)
		{
			tic.opened_comboboxType_editCollection = false;
			tic.opened_comboboxUnits_editCollection = false;
			tic.textfieldvalue_editcollection_ticSizeX_needReset = true;
			tic.textfieldvalue_editcollection_ticSizeY_needReset = true;
			if (tic.ticTexture_vertical == null)
			{
				StartCoroutine(links.parser.LoadTileImage(tic, _collection, false, false, false, false));
			}
		}
	}

	/// <summary>
	/// Adds a face tile made by the user to _tics with the image _texture (the default texture when
	/// there is none): at _index when _insert, else at the end. The caller names it.
	/// </summary>
	public TileInCollection AddTile(List<TileInCollection> _tics, Texture2D _texture, Collection _collection, bool _insert, int _index)
	{
		TileInCollection tic = new TileInCollection();
		if (_collection != null)
		{
			tic.ticBrandName = _collection.brandName;
			tic.ticCollectionName = _collection.collectionName;
			tic.ticCollectionIndex = _collection.collectionIndex;
		}
		tic.ticType = TicType.Face;
		tic.ticType_russianName = links.parser.GetTicTypeRussianName(tic.ticType);
		tic.ticUnits = UnitsManager.GetUnitStringByEnum(Units.sqm);
		tic.ticSize = defaultTicSize_face;
		tic.ticOrientation = LayoutOrientation.Vertical;
		tic.ticIsCreatedByUser = true;
		tic.imageEdited = true;

		if (_texture != null)
		{
			links.parser.SetTicTextures(tic, _texture);
		}
		else
		{
			tic.ticTexture_vertical = links.parser.tileTextureDefault;
			tic.ticTexture_horizontal = links.parser.tileTextureDefault;
			tic.ticIsDummyTexture = true;
			links.parser.SetTicMaterials(tic);
		}

		if (_insert)
		{
			_tics.Insert(Mathf.Clamp(_index, 0, _tics.Count), tic);
		}
		else
		{
			_tics.Add(tic);
		}
		return tic;
	}

	/// <summary>
	/// Gives a tile a new image: its textures, and the editor's working file of its image.
	/// </summary>
	public void SetPhotoToTile(TileInCollection _tic, Texture2D _texture)
	{
		if (_tic == null || _texture == null)
		{
			return;
		}
		links.parser.SetTicTextures(_tic, _texture);
		_tic.imageEdited = true;
		_tic.ticImageUri = links.parser.GetPathTicImage(_tic, true);
		Tools.WriteAllBytes(_tic.ticImageUri, _texture.EncodeToPNG());
	}

	/// <summary>
	/// Makes a face tile of each image chosen in the validate-images window, in the order they were
	/// found, at the top of the edited collection.
	/// </summary>
	public void ApplyValidatedImages()
	{
		if (collectionForEditCollectionWindow == null)
		{
			return;
		}
		List<Texture2D> selected = new List<Texture2D>();
		foreach (Texture2D image in links.webParser.images)
		{
			if (links.webParser.imagesSelected.Contains(image))
			{
				selected.Add(image);
			}
		}
		// Added from the last one, each at the top, so that the table keeps their order.
		for (int i = selected.Count - 1; i >= 0; i--)
		{
			TileInCollection tic = AddTile(collectionForEditCollectionWindow.tics, selected[i], collectionForEditCollectionWindow, true, 0);
			tic.ticName = tic.ticID = links.parser.GetUniqueTicName(tic, Translator.GetString("Настенная плитка") + " 1", collectionForEditCollectionWindow.tics);
		}
		links.webParser.imagesSelected.Clear();
	}

	/// <summary>
	/// Adds a brand to _brands, named "Новый производитель" (numbered when taken), with an empty
	/// collection when _addCollection; shows it in the editor when _select; opens the window that
	/// names the created brand when _openRenameWindow.
	/// </summary>
	public Brand AddBrand(bool _openRenameWindow, bool _addCollection, bool _select, List<Brand> _brands)
	{
		string baseName = Translator.GetString("Новый производитель");
		string name = baseName;
		int number = 2;
		while (links.parser.GetBrandByName(name, _brands) != null)
		{
			name = baseName + " " + number;
			number++;
		}

		Brand brand = new Brand();
		brand.brandName = name;
		_brands.Add(brand);

		if (_addCollection)
		{
			AddCollection(brand);
		}
		if (_select)
		{
			ChangeBrandForEditCollectionWindow(brand);
		}
		if (_openRenameWindow)
		{
			links.guiManager.OpenCloseRenameCreatedBrandWindow(true);
		}
		return brand;
	}

	/// <summary>
	/// Adds an empty collection to a brand of the edited copy, named "Новая коллекция" (numbered
	/// when taken).
	/// </summary>
	Collection AddCollection(Brand _brand)
	{
		Collection collection = new Collection();
		collection.brandName = _brand.brandName;
		collection.collectionName = links.parser.GetUniqueCollectionName(Translator.GetString("Новая коллекция"), _brand);
		collection.collectionIndex = Parser.GetAllCollectionsForBrands(links.parser.brandsTemp_01).Count.ToString();
		_brand.collections.Add(collection);
		return collection;
	}

	/// <summary>
	/// Switches the zips browser between the internet list (0) and the local packages (1) and
	/// reads the chosen list.
	/// </summary>
	public void ChangeZipsBrowserMode(int _mode)
	{
		zipsBrowserMode = _mode;
		if (_mode == 0)
		{
			links.parser.LaunchGetBrandsList_fromPrinevelRu();
		}
		else if (_mode == 1)
		{
			StartCoroutine(links.parser.LoadZipsCollections());
		}
	}
}
