using UnityEngine;

/// <summary>
/// One collection package in the zips browser. zipUri is the package: a file of the local packages
/// folder, or a web address.
/// </summary>
public class ZipCollection
{
	public string brandName = string.Empty;
	public string collectionName = string.Empty;
	public string zipUri = string.Empty;
	public bool isInstalled;

	public Rect rect_zipsBrowser;
}
