using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A brand in the zips browser: the packages of its collections, local or on the internet.
/// </summary>
public class ZipBrand
{
	public string brandName = string.Empty;
	public bool isInstalled;
	public List<ZipCollection> zipCollections = new List<ZipCollection>();

	public bool opened_zipsBrowser;
	public Rect rect_zipsBrowser;
}
