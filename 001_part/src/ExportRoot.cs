/*
 * A Unity component that only holds references to scene objects: column transforms, text meshes,
 * cameras, backgrounds, labels and planes, grouped by kind. It has no methods and does no work
 * itself, so every field is filled through Unity serialization, usually by assignment in the
 * Inspector.
 */
using UnityEngine;


public class ExportRoot : MonoBehaviour
{
	/// <summary>
	/// Nine of these column roots pair by name with the nine column labels declared below.
	/// </summary>
	public Transform indexRoot;
	public Transform nameRoot;
	public Transform collectionIndexRoot;
	public Transform unitsRoot;
	public Transform countWithoutReserveRoot;
	public Transform countReserveRoot;
	public Transform countWithReserveRoot;
	public Transform priceRoot;
	public Transform costRoot;
	public Transform rowsRoot;

	public TextMesh pageIndex_textMesh;
	public TextMesh collectionName_textMesh;
	public TextMesh itemName_textMesh;
	public TextMesh tableSizes_textMesh;
	public TextMesh advertisement_textMesh;
	public TextMesh remark_textMesh;
	public TextMesh remarkExtra_textMesh;
	public TextMesh totalCost_textMesh;

	/// <summary>
	/// Any camera not assigned in the Inspector stays null at runtime.
	/// </summary>
	public Camera camera_remark;
	public Camera camera_remarkExtra;
	public Camera camera_budget;
	public Camera camera_logo;
	public Camera camera_pageIndex;
	public Camera camera_collectionName;
	public Camera camera_itemName;
	public Camera camera_tableSizes;
	public Camera camera_advertisement;

	public Transform budget_back_total;
	public Transform budget_back_also;
	public Transform budget_root;
	
	public Transform budget_back_top;
	/// <summary>
	/// Despite the suffix, these are plain Transform fields like the rest.
	/// </summary>
	public Transform budget_back_middle_dark_prefab;
	public Transform budget_back_middle_light_prefab;

	public Transform budgetLabel_total;
	public Transform budgetLabel_also;
	public Transform budgetLabel_indexColumn;
	public Transform budgetLabel_nameColumn;
	public Transform budgetLabel_collectionIndexColumn;
	public Transform budgetLabel_unitsColumn;
	public Transform budgetLabel_priceColumn;
	public Transform budgetLabel_countWithoutReserveColumn;
	public Transform budgetLabel_countReserveColumn;
	public Transform budgetLabel_countWithReserveColumn;
	public Transform budgetLabel_costColumn;
	
	public Transform logo_plane;
	public Transform logo_backplane;

	public Transform advertisement_plane;
	public Transform remark_plane;
	public Transform remarkExtra_plane;
	public Transform tableSizes_plane;
	public Transform pageIndex_plane;
	public Transform collectionName_plane;
	public Transform itemName_plane;
}
