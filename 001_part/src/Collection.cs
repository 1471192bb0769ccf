using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A collection of tiles of one brand, with its interior (render) images. collectionImages runs in
/// step with collectionImageUris; a slot stays null until its image is loaded.
/// </summary>
public class Collection
{
	public string brandName = string.Empty;
	public string collectionName = string.Empty;
	public string collectionIndex = string.Empty;
	public List<TileInCollection> tics = new List<TileInCollection>();

	public List<string> collectionImageUris = new List<string>();
	public List<Texture2D> collectionImages = new List<Texture2D>();
	public int currentImageUri;
	public bool collectionImageExists;

	// A stand-in collection that is not part of the base (statistics skip it).
	public bool isDummyCollection;

	public Rect rect_changeCollectionWindow;
}
