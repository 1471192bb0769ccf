using UnityEngine;

/// <summary>
/// Label that shows and edits a door's position along its wall; the text is the position times
/// 100 with no decimals.
/// </summary>
public class DoorSize : Size
{
	public Item door = null;

	public void DoorSizeProcess(Wall _wall)
	{
		transform.position = _wall.transform.position;
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, _wall.transform.eulerAngles.y, transform.eulerAngles.z);

		ConvertEnteredTextToSize();
	}

	public void ConvertEnteredTextToSize()
	{
		if (Size.nowEdit == false)
			SetSizeText((door.doorPosition * 100f).ToString("f0"));
	}

	public void ApplyEnteredSize_Door(float _targetSize)
	{
		textReseted = false;
		SetNowEdit(false);

		if (_targetSize != 0f)
		{
			// The door stays inside its wall: from 0 to the wall length minus the door width.
			float maxSize = (float)System.Math.Round((door.alignWall_01.GetWallLength_base() - door.doorWidth), 2);

			_targetSize = Mathf.Clamp(_targetSize, 0f, Mathf.Max(0f, maxSize));

			if (Tools.Apr_01(door.doorPosition, _targetSize) == false)
			{
				links.general.SetNeedResetLayout(true, true);
				door.doorPosition = _targetSize;

				links.general.OnUpdateRoom();

				isFinished = true;
			}
		}
		ConvertEnteredTextToSize();
	}
}
