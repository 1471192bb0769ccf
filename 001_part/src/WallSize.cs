/*
 * Keeps a wall's editable size label on its wall and syncs it both ways: WallSizeProcess copies
 * the wall's position and yaw, then refreshes the text from the wall length. ApplyEnteredSize_Wall
 * clamps a typed length, resizes the wall and updates the room when the length differs, then
 * refreshes the text again.
 */
using UnityEngine;

public class WallSize : Size
{
    public Wall wallParent = null;

    #region Loading

    public WallSize()
    {

    }

    #endregion //Loading

    public void WallSizeProcess()
    {
        transform.position = wallParent.transform.position;
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, wallParent.transform.eulerAngles.y, transform.eulerAngles.z);

        ConvertEnteredTextToSize();
    }

    public void ConvertEnteredTextToSize()
    {
        // Size.nowEdit is static, so while any size label is being edited no label rewrites its
        // text from the wall.
        if (Size.nowEdit == false)
        {
            // The base length is multiplied by 100 before formatting, so a length of 2.5 shows as
            // 250.
            SetSizeText((wallParent.GetWallLength_base() * 100f).ToString(SettingsManager.measurementSystemFormatToString));
        }
    }

    public void ApplyEnteredSize_Wall(float _targetSize)
    {


        textReseted = false;
        SetNowEdit(false);

        // A zero entry leaves the wall untouched and only restores the label; other values are
        // capped at the room creator's maximum side length.
        if (_targetSize != 0f)
        {
            _targetSize = Mathf.Clamp(_targetSize, 0f, links.roomCreator.maxLengthOfSide);

            bool resetLayoutNeed = false;
            // The wall is resized only when Tools.Apr_01 reports the current and target lengths as
            // not matching, so re-entering the same length triggers no layout reset.
            if (Tools.Apr_01(wallParent.GetWallLength_base(), _targetSize) == false)
            {
                resetLayoutNeed = true;
            }

            if (resetLayoutNeed == true)
            {
                if (isFinished == true)
                    isFinished = false;

                links.general.SetNeedResetLayout(true, true);

                wallParent.SetWallSize(_targetSize);

                links.general.OnUpdateRoom();
            }
        }

        ConvertEnteredTextToSize();
    }
}
