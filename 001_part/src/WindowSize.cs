/*
 * Shows and edits a window's offset along its wall. WindowSizeProcess places the label on the
 * given wall and refreshes it. ApplyEnteredSize_Window clamps a typed offset so the window stays
 * inside its alignment wall, stores it and updates the room.
 */
using UnityEngine;

public class WindowSize : Size
{
    #region Loading
    
    public Item window = null;

    public WindowSize()
    {

    }

    #endregion //Loading

    public void WindowSizeProcess(Wall _wall)
    {
        transform.position = _wall.transform.position;
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, _wall.transform.eulerAngles.y, transform.eulerAngles.z);

        ConvertEnteredTextToSize();
    }

    public void ConvertEnteredTextToSize()
    {
        if (Size.nowEdit == false)
            SetSizeText((window.windowPosition * 100f).ToString("f0"));
    }

    public void ApplyEnteredSize_Window(float _targetSize)
    {
        textReseted = false;
        SetNowEdit(false);

        // A zero entry changes nothing and only restores the label text.
        if (_targetSize != 0f)
        {
            float minSize = links.roomCreator.minWindowSpace;
            // The upper limit leaves minWindowSpace beyond the window's far edge, rounded to two
            // decimals: a 3.0 wall, a 1.2 window and 0.1 spacing give 1.7.
            float maxSize = (float)System.Math.Round( (window.alignWall_01.GetWallLength_base() - window.windowWidth - links.roomCreator.minWindowSpace), 2);

            _targetSize = Mathf.Clamp(_targetSize, minSize, maxSize);

            bool resetLayoutNeed = false;
            if (Tools.Apr_01(window.windowPosition, _targetSize) == false)
            {
                resetLayoutNeed = true;
            }

            if (resetLayoutNeed == true)
            {
                links.general.SetNeedResetLayout(true, true);
                window.windowPosition = _targetSize;

                links.general.OnUpdateRoom();

                // isFinished is set only when the offset actually changed.
                isFinished = true;
            }

        }
        ConvertEnteredTextToSize();
    }
}
