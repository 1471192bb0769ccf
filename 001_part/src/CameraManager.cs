/*
 * Drives the main room camera between an orthographic top view for editing room sizes and placing
 * items, and a perspective orbit view for the online state. After each change it copies
 * camera_in's settings onto camera_items. UpdateCameraView is the usual entry point: it sets the
 * pixel rect, picks the projection by state, and in the perspective view re-runs the wall-hiding
 * pass. FindInvisibleWalls projects wall outlines to screen space, marks walls that lie behind the
 * camera or in front of other walls, then moves walls, tiles, doors, windows and attached items
 * between visible and invisible layers. UpdateAllVisualSizes fits the orthographic size to the
 * room bounds and turns pixel margins into world units to lay out every dimension line and its
 * label. A separate orthographic camera_wall frames one selected wall or the floor for the layout
 * window.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraManager : MonoBehaviour
{
    /// <summary>
    /// Nearly every method here reads room geometry, the current state or GUI flags through this
    /// reference, so it must be assigned before any of them runs.
    /// </summary>
    public Links links;

    public Camera camera_in;
    public Camera camera_wall;
    public Camera camera_gui;
    public Camera camera_previewItem;
    /// <summary>
    /// Mirrors camera_in only when UpdateCameraItems runs. Any code that moves camera_in without
    /// going through UpdateCameraView must call UpdateCameraItems itself, or the two views drift
    /// apart.
    /// </summary>
    public Camera camera_items;

    /// <summary>
    /// Starts at -1 so the first FindInvisibleWalls call passes the throttle. realtimeSinceStartup
    /// is never negative, so the gap is at least 1 second, which is more than the 0.1 interval.
    /// </summary>
    float lastTimeCheckVisibility = -1f;
    /// <summary>
    /// Minimum real-time gap, in seconds, between two full wall-visibility passes. This allows at
    /// most ten passes per second however often the camera moves.
    /// </summary>
    float intervalCheckVisibility = 0.1f;

    /// <summary>
    /// Built lazily by CreateOverviewTargetPoint. UpdateCameraView reads it when asked to reset the
    /// position, so it must exist before that call.
    /// </summary>
    public Transform overviewTargetPoint;
    /// <summary>
    /// SetVisibilityWall fills this whenever a wall is hidden. FindInvisibleWalls clears it at the
    /// start of each pass.
    /// </summary>
    List<Wall> invisibleWalls = new List<Wall>();
    /// <summary>
    /// Working set of walls to hide in the current pass. CheckVisibilityWall uses it both to skip
    /// walls already chosen and to record new ones, so its contents change the outcome of later
    /// checks within the same pass.
    /// </summary>
    public List<Wall> walls_for_invisible = new List<Wall>();
    public List<Light> lightsWithShadows = new List<Light>();

    public LayerMask layerMask_forCamera_editRoomSizes;
    public LayerMask layerMask_forCamera_placeRoomItems;
    public LayerMask layerMask_forCamera_panoram;

    public LayerMask layerMask_forCamera_export;

    public UnityStandardAssets.ImageEffects.ScreenSpaceAmbientOcclusion postEffect_ssao;
    public UnityStandardAssets.ImageEffects.MotionBlur postEffect_motionBlur;

    /// <summary>
    /// Orthographic size chosen while a room is being drawn. It is kept apart from
    /// camera_in.orthographicSize, which other modes overwrite.
    /// </summary>
    public float cameraSizeForDrawRoom { get; set; }

    /// <summary>
    /// Set to true by UpdateAllVisualSizes while the mouse is editing a size. Nothing in this class
    /// sets it back to false.
    /// </summary>
    public bool needDelayedUpdateVisualSizes { get; set; }

    public void UpdateCameraView(bool _resetPosition)
    {
        // The rect is set first because FitRoomToCameraInOverview reads camera_in.aspect, and the
        // aspect follows the pixel rect.
        SetCameraRect();

        if (links.general.currentState == PrinevelState.EditRoomSizes || links.general.currentState == PrinevelState.PlaceRoomItems)
        {
            camera_in.orthographic = true;
            // With _var01 false the margins are ignored, so this only re-centres the camera over
            // the room at height 50 looking down. The orthographic size is left as it is.
            FitRoomToCameraInTopView(false, 0, 0);
        }

        if (links.general.currentState == PrinevelState.MainOnline)
        {
            camera_in.orthographic = false;

            if (_resetPosition)
            {
                // The field of view is reset before fitting because FitRoomToCameraInOverview
                // works out the needed distance from it.
                camera_in.fieldOfView = 60;
                camera_in.transform.position = overviewTargetPoint.position;
                camera_in.transform.eulerAngles = overviewTargetPoint.eulerAngles;
                // Aiming at the target point first gives the fit step a starting pose. The fit
                // then slides the camera horizontally toward or away from the room centre.
                camera_in.transform.LookAt(GetTargetPoint());
                FitRoomToCameraInOverview();
            }

            // The perspective view switches to the panorama layer set. The orthographic states
            // keep whatever mask they already had.
            SetCullingMaskForCamera(camera_in, layerMask_forCamera_panoram);

            // Runs after the pose is final, because visibility depends on where the camera is. It
            // may return early if the last pass was under 0.1 seconds ago.
            FindInvisibleWalls();
        }

        // Runs last in every state, so camera_items copies the final pose and projection.
        UpdateCameraItems();
    }

    public void UpdateCameraItems()
    {
        // The culling mask is not copied, so camera_items keeps its own layers and draws them with
        // camera_in's view.
        camera_items.orthographic = camera_in.orthographic;
        camera_items.orthographicSize = camera_in.orthographicSize;
        camera_items.fieldOfView = camera_in.fieldOfView;
        camera_items.transform.position = camera_in.transform.position;
        camera_items.transform.eulerAngles = camera_in.transform.eulerAngles;
        camera_items.pixelRect = camera_in.pixelRect;
        camera_items.nearClipPlane = camera_in.nearClipPlane;
        camera_items.farClipPlane = camera_in.farClipPlane;
    }

    public void SetCameraRect()
    {
        // GetCameraRect returns a GUI rect whose y grows downward. Camera.pixelRect measures y up
        // from the bottom, hence Screen.height - yMax in the next step. Example: screen height
        // 1080, yMin 100, height 800 gives yMax 900 and a pixel y of 180.
        Rect cameraRect = links.guiManager.GetCameraRect();

        if (links.general.currentState == PrinevelState.MainOnline)
        {
            camera_in.pixelRect = new Rect(cameraRect.xMin, Screen.height - cameraRect.yMax, cameraRect.width, cameraRect.height);
        }
        else
        {
            // Every state except MainOnline renders over the whole screen.
            camera_in.pixelRect = new Rect(0, 0, Screen.width, Screen.height);
        }
    }

    public void CreateOverviewTargetPoint()
    {
        // The point is created only once and parented under miscRoot. Every later call just moves
        // the existing transform.
        if (overviewTargetPoint == null)
        {
            Transform tr = new GameObject().transform;
            tr.name = "OverviewTargetPoint";

            overviewTargetPoint = tr;
            overviewTargetPoint.parent = links.miscRoot;
        }

        if (links.roomCreator.roomMode == RoomMode.Bathroom)
        {
            // Bathroom: offset (-2, 0, 5) from the room centre, raised to half the wall height.
            // Example: centre (0,0,0) and wallsHeight 2.7 give (-2, 1.35, 5) before the 0.2 nudge.
            overviewTargetPoint.position = links.roomCreator.roomCenter + new Vector3(-2, 0, 5);
            overviewTargetPoint.position = new Vector3(overviewTargetPoint.position.x, links.roomCreator.wallsHeight / 2, overviewTargetPoint.position.z);
            // The rotation is not set in this branch, so the 0.2 step follows whatever orientation
            // the transform already has. That is identity for a freshly created point.
            overviewTargetPoint.Translate(new Vector3(0, 0, 0.2f), Space.Self);
        }
        else
        {
            List<Wall> walls = links.roomCreator.GetWalls(GetWallsMode.Walls);

            // With no walls the method returns early. The point keeps its previous pose, or the
            // origin if it was just created.
            if (walls.Count == 0) //нет замкнутой комнаты
            {
                return;
            }

            Wall lastWall;
            // Uses the second wall when there are two or more, otherwise the only one.
            // GetTargetPoint picks its wall the same way.
            if (walls.Count == 1)
            {
                lastWall = walls[0];
            }
            else
            {
                lastWall = walls[1];
            }

            // The middle of the wall face: start position plus half the full length along forward,
            // plus half the full height along up.
            Vector3 directionPoint = lastWall.wall_tr.position + lastWall.wall_tr.forward * lastWall.GetWallLength_full() * 0.5f + lastWall.wall_tr.up * lastWall.GetWallHeight_full() * 0.5f;

            Vector3 newPoint = directionPoint;
            // The camera spot sits 5 units out along the wall's right axis and then turns back to
            // look at the face midpoint.
            newPoint += lastWall.wall_tr.right * 5;

            overviewTargetPoint.position = newPoint;
            overviewTargetPoint.LookAt(directionPoint);
        }
    }

    void FitRoomToCameraInOverview()
    {
        //определяем на максимальной известной дистанции до стен
        //устанавливаем камеру на этой дистанции от центра комнаты без учета внутренний сдвигов

        float fovHeight = (camera_in.fieldOfView * Mathf.Deg2Rad); //угол камеры по вертикали
        // Half-height of the view plane at unit distance. Example: fieldOfView 60 gives tan(30°) ≈
        // 0.577.
        float heightPixel = Mathf.Tan(fovHeight * 0.5f); //высота смотрового порта в условных единицах
        // Horizontal field of view from the vertical one and the aspect ratio. Example: 0.577 ×
        // 1.778 (16:9) ≈ 1.026, and atan × 2 ≈ 91.5°.
        float fovWidth = Mathf.Atan(heightPixel * camera_in.aspect) * 2; //угол камеры по горизонтали
        float FacWidth = fovWidth * 57.29578f; //радианы в градусы
        float horizontalAngle = FacWidth / 2; //уголок треугольника
        // Continuing the example: half-angle ≈ 45.7°, whose sine ≈ 0.716.
        float newDist = Mathf.Sin(horizontalAngle * 3.14159274f / 180f); //длина катета треугольника - вычисляется через синус
        float maxDistance = GetMaxDistanceBetweenPoints(); //длина второго катета
        // Example: a largest point spread of 6 gives 6 / (2 × 0.716) ≈ 4.19 units of distance from
        // the room centre.
        float maxDistanceNeedForAllRoom = maxDistance / (2 * newDist); //гипотенуза треугольника, это расстояние, на котором весь периметр комнаты влезет в кадр

        Vector3 targetPoint = links.roomCreator.roomCenter;
        // The target takes the camera's own height, so the distance and the move below are purely
        // horizontal and the camera keeps its height.
        targetPoint.y = camera_in.transform.position.y;
        Vector3 cameraPoint = camera_in.transform.position; //точка установки камеры
        float distance = Vector3.Distance(targetPoint, cameraPoint); //расстояние между точкой взгляда и текущей позиции камеры
        Vector3 direction = targetPoint - cameraPoint;

        // A positive d means the camera is farther away than needed, so it moves toward the
        // centre. A negative d moves it away. Example: distance 7 against 4.19 moves it 2.81
        // inward.
        float d = distance - maxDistanceNeedForAllRoom;

        // Gaps under 0.1 units are ignored, so repeated fits do not nudge the camera by tiny
        // amounts.
        if (Mathf.Abs(d) > 0.1f)
        {
            camera_in.transform.Translate(direction.normalized * d, Space.World);
        }

        camera_in.transform.LookAt(GetTargetPoint());

        // cameraAngleX holds the yaw (euler y) and cameraAngleY the pitch (euler x), the same
        // pairing RotateCameraAnAngle uses.
        cameraAngleX = camera_in.transform.eulerAngles.y;
        cameraAngleY = camera_in.transform.eulerAngles.x;
    }

    //Устанавливает камеру в плане. Вписывает комнату в размер смотрового окна.
    public void FitRoomToCameraInTopView(bool _var01, float _addValueForBottomWalls_world, float _addValueForTopWalls_world)
    {
        // Taken from the first wall that has a door: the door top icon's local z scale minus the
        // wall width. It stays 0 when no wall has a door.
        float halfWidth_Wall = 0;
        foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
        {
            if (wall.doors.Count > 0)
            {
                halfWidth_Wall = wall.doors[0].topIcon.transform.localScale.z - links.roomCreator.wallsWidth;
                break;
            }
        }

        // Looking straight down with zero yaw, so world +z is screen up and world +x is screen
        // right.
        camera_in.transform.eulerAngles = new Vector3(90, 0, 0);
        // Shifts the centre down the screen by half the door-derived width, so that width is split
        // evenly above and below.
        Vector3 targetPoint = links.roomCreator.roomCenter - new Vector3(0, 0, halfWidth_Wall != 0 ? halfWidth_Wall / 2 : 0);

        if (_var01)
        {
            // With _var01 the centre moves by half the difference between the bottom and top
            // margins. Example: bottom 1, top 0.4 and door width 0 give z -0.5 then +0.2, a net
            // -0.3.
            targetPoint.z += (-_addValueForBottomWalls_world + halfWidth_Wall) / 2;
            targetPoint.z += +_addValueForTopWalls_world / 2f;
        }

        // Height 50 is fixed. With an orthographic projection the height does not change the
        // on-screen scale, only which objects fall inside the clip range.
        camera_in.transform.position = new Vector3(targetPoint.x, 50, targetPoint.z);
    }

    void SetNearClipPlane()
    {
        // Finds the first distance in front of the camera where a camera-facing plane cuts an edge
        // of any wall quad, then sets the near clip just short of it.
        float value = 0;
        float step = 0.05f;

        bool found = false;

        List<Wall> walls = links.roomCreator.GetWalls(GetWallsMode.All);

        // The probe starts at 0.05 and advances in 0.02 steps up to 10, which is about 500 tries.
        // Each try tests four edges of every wall.
        while (!found && step < 10)
        {
            Transform cameraTr = camera_in.transform;
            // The plane passes through the probe point and extends along the camera's right and up
            // axes, so it is parallel to the view plane.
            Plane plane = new Plane(cameraTr.position + cameraTr.forward * step, cameraTr.position + cameraTr.forward * step + cameraTr.right * 1, cameraTr.position + cameraTr.forward * step + cameraTr.up * 1, "camera", null);

            foreach (Wall wall in walls)
            {
                Line[] lines = new Line[4];
                Transform tr = wall.wall_tr;
                // The quad corners are base start, top start, top end and base end, using the base
                // height and full length. The four lines below close the loop.
                Vector3[] points = new Vector3[] { tr.position, tr.position + tr.up * wall.GetWallHeight_base(), tr.position + tr.up * wall.GetWallHeight_base() + tr.forward * wall.GetWallLength_full(), tr.position + tr.forward * wall.GetWallLength_full() };
                lines[0] = new Line(points[0], points[1]);
                lines[1] = new Line(points[1], points[2]);
                lines[2] = new Line(points[2], points[3]);
                lines[3] = new Line(points[3], points[0]);

                foreach (Line line in lines)
                {
                    Vector3 centerItem_world = Vector3.zero;
                    bool findCenterItem = TileCropTools.FindIntersectPlaneAndSegment(plane, line, out centerItem_world);

                    if (findCenterItem)
                    {
                        found = true;
                        break;
                    }
                }

                if (found)
                {
                    break;
                }
            }

            // The step advances only on a miss, so on a hit step holds the first distance that
            // touched a wall edge.
            if (!found)
            {
                step += 0.02f;
            }
        }

        // 1000 works as an "unset" marker. The check below applies the point limit only when some
        // room point was closer than 900.
        float minDistanceToPoint = 1000f;
        foreach (Point _point in links.roomCreator.roomPoints)
        {
            float distance = Vector3.Distance(camera_in.transform.position, _point.transform.position);

            if (distance < minDistanceToPoint)
            {
                minDistanceToPoint = distance;
            }
        }

        if (found)
        {
            // The near plane is placed 0.2 short of the first hit. Example: a hit at 0.45 gives
            // 0.25. A hit at 0.05 gives -0.15, which the clamp raises to 0.05.
            value = step - 0.2f;
        }
        else
        {
            // When no wall is found within 10 units, a fixed near plane of 1 is used.
            value = 1;
        }

        value = Mathf.Clamp(value, 0.05f, 100f);

        if (minDistanceToPoint < 900)
        {
            // The near plane never goes past the nearest room corner point, so that point stays
            // inside the clip range.
            value = Mathf.Clamp(value, 0, minDistanceToPoint);
        }

        camera_in.nearClipPlane = value;
    }

    public void SetCameraSizeForDrawRoom(float _size)
    {
        cameraSizeForDrawRoom = _size;
        camera_in.orthographicSize = _size;
        // false means the camera is not re-centred. Since onDrawRoom is set while drawing,
        // UpdateAllVisualSizes also leaves the new orthographic size alone and only re-lays the
        // labels for it.
        UpdateAllVisualSizes(false);
    }

    public Vector2 cameraRotateDirection { get; set; }

    public void RotateCamera(Vector2 _diff)
    {
        cameraRotateDirection = _diff;
        // Combined with the factors in RotateCameraAnAngle (50 × 0.02 = 1 for yaw, 20 × 0.02 = 0.4
        // for pitch), an input of 1 turns about 65° per second horizontally and 26° per second
        // vertically.
        RotateCameraAnAngle(_diff.x * Time.deltaTime * 65, _diff.y * Time.deltaTime * 65);
    }

    float cameraAngleX { get; set; }
    float cameraAngleY { get; set; }

    void RotateCameraAnAngle(float _angleX, float _angleY)
    {
        // Rotation is ignored while the auto layout runs or while the right mouse button is held.
        if (links.layouter.onCreateAutoLayout || Input.GetMouseButton(1)) //если включен автоподбор планировки
        {
            return;
        }

        // The angles are re-read from the transform each time, so any other code that moved the
        // camera is picked up before the increment.
        cameraAngleX = camera_in.transform.eulerAngles.y;
        cameraAngleY = camera_in.transform.eulerAngles.x;

        cameraAngleX += _angleX * 50 * 0.02f;
        cameraAngleY += _angleY * 20 * 0.02f;

        // Keeps the pitch within one turn after the increment. Unity returns euler x in 0–360, so
        // only a small step past either end needs wrapping.
        if (cameraAngleY < -360)
        {
            cameraAngleY += 360;
        }

        if (cameraAngleY > 360)
        {
            cameraAngleY -= 360;
        }

        // Small steps that land in these bands snap to their edge. Example: 79.5 + 1 = 80.5
        // becomes 79.9, which keeps the camera at least about 10° short of straight down. Likewise
        // 335 becomes 340.1.
        if (cameraAngleY > 330 && cameraAngleY < 340)
        {
            cameraAngleY = 340.1f;
        }

        if (cameraAngleY > 80 && cameraAngleY < 90)
        {
            cameraAngleY = 79.9f;
        }

        // Orbit step: keep the current distance to the target, rotate, then place the camera that
        // far back along the new forward axis, so it keeps looking at the target.
        float distance = Vector3.Distance(camera_in.transform.position, GetTargetPoint());
        Quaternion rotation = Quaternion.Euler(cameraAngleY, cameraAngleX, 0);
        Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + GetTargetPoint();

        camera_in.transform.rotation = rotation;
        camera_in.transform.position = position;

        // Refreshes the wall visibility and camera_items for the new pose.
        UpdateCameraView(false);
    }

    public void RotateCameraAnAngle_Old(float _angleX)
    {
        if (links.layouter.onCreateAutoLayout || Input.GetMouseButton(1)) //если включен автоподбор планировки
        {
            return;
        }

        // Spins around a vertical axis through the floor-level room centre, not the raised
        // GetTargetPoint. It changes yaw only.
        camera_in.transform.RotateAround(links.roomCreator.roomCenter, Vector3.up, _angleX);
        UpdateCameraView(false);
    }

    public void ZoomCamera(float _value, Camera _camera)
    {
        if (_camera.orthographic) //если орто-камера
        {
            float oneTime = 1;
            // Orthographic zoom changes the size by _value per second, limited to 0.55–10.
            // Example: size 3, _value 2 and deltaTime 0.02 give 3.04.
            float size = Mathf.Clamp(_camera.orthographicSize + oneTime * Time.deltaTime * _value, 0.55f, 10f);

            if (links.guiManager.onDrawRoom) //и рисуется комната - запоминаем ее для загрузки вместе с комнатой
            {
                // While a room is being drawn the new size also goes into cameraSizeForDrawRoom,
                // and the labels are re-laid for it.
                SetCameraSizeForDrawRoom(size);
            }
            else //иначе просто зумим
            {
                _camera.orthographicSize = size;
            }
        }

        else //если перспективная камера
        {
            // The perspective branch always moves camera_in, whatever camera was passed in.
            float oneTime = 6;
            float currentDistance = Vector3.Distance(camera_in.transform.position, GetTargetPoint());
            // The goal distance is the current distance plus 6 × _value, kept within 1–8 units of
            // the target.
            float calcDistance = Mathf.Clamp(currentDistance + _value * oneTime, 1f, 8f);
            float distance = calcDistance - currentDistance;

            Vector3 dir = (camera_in.transform.position - GetTargetPoint()).normalized;
            // Each call covers only deltaTime of the gap, which eases the motion. Example: at
            // distance 5 with _value 1 the goal is 8, so at deltaTime 0.016 the camera moves 0.048
            // away from the target.
            camera_in.transform.Translate(dir * distance * Time.deltaTime, Space.World);

            UpdateCameraView(false);
        }
    }

    public void MoveCamera(Vector2 _value, Camera _camera)
    {
        // Panning works only with an orthographic camera, and only in the two GUI modes below.
        // Otherwise the call does nothing.
        if (_camera.orthographic) //перемещение происходит только в орто камере
        {
            if (links.guiManager.onDrawRoom)
            {
                // Drawing a room pans across the world XZ plane at 10 units per second. Labels are
                // then re-laid, because their screen rects depend on where the camera is.
                _camera.transform.Translate(new Vector3(_value.x, 0, _value.y) * 10 * Time.deltaTime, Space.World);
                UpdateAllVisualSizes(false);
            }
            else if (links.guiManager.onShowEditWallLayoutWindow)
            {
                // The wall layout window pans in the camera's own XY plane at 2 units per second.
                _camera.transform.Translate(new Vector3(_value.x, _value.y, 0) * 2 * Time.deltaTime, Space.Self);
            }
        }
    }

    public void FindInvisibleWalls()
    {
        // Within the 0.1 s window the call returns at once, and the previous visibility stays in
        // effect.
        if (Time.realtimeSinceStartup - lastTimeCheckVisibility < intervalCheckVisibility)
        {
            return;
        }

        List<Wall> walls = links.roomCreator.GetWalls(GetWallsMode.All);
        List<Wall> walls_01 = links.roomCreator.GetWalls(GetWallsMode.Walls);

        // Both lists are cleared and every wall is made visible first, so nothing hidden in an
        // earlier pass carries over.
        walls_for_invisible.Clear();
        invisibleWalls.Clear();

        foreach (Wall wall in walls)
        {
            SetVisibilityWall(wall, true);
        }

        // Screen outlines must exist before the two checks below, which read screenPoints and
        // screenLines.
        GetScreenPointsForWalls(walls);

        //стены, которые полностью за камерой, помещаем в невидимые
        foreach (Wall wall in walls)
        {
            // WorldToScreenPoint puts the depth in z. A wall whose projected points all have z ≤ 0
            // lies entirely behind the camera.
            bool allPointsBehindCamera = true;
            foreach (Vector3 iPoints in wall.screenPoints)
            {
                if (iPoints.z > 0)
                {
                    allPointsBehindCamera = false;
                    break;
                }
            }

            if (allPointsBehindCamera)
            {
                walls_for_invisible.Add(wall);
            }
        }

        foreach (Wall wall in walls)
        {
            // Walls are checked in list order, and each check skips walls already marked, so
            // earlier decisions shape later ones.
            CheckVisibilityWall(wall, walls);
        }

        foreach (Wall wall in walls_01)
        {
            // A wall whose previous and next walls are both hidden is also hidden, but only while
            // at least two walls stay visible. With integer counts, "> 1.5" means ">= 2".
            if (walls_for_invisible.Contains(wall) == false && walls_for_invisible.Contains(wall.prevWall) && walls_for_invisible.Contains(wall.nextWall) && walls_01.Count - walls_for_invisible.Count > 1.5f)
            {
                // Example: 4 walls with 2 hidden leaves 4 - 2 = 2 > 1.5, so a wall between two
                // hidden neighbours is hidden too.
                walls_for_invisible.Add(wall);
            }
        }



        // Only now are the layers applied. Until this point the passes worked purely on the
        // walls_for_invisible list.
        foreach (Wall wall in walls)
        {
            if (walls_for_invisible.Contains(wall))
            {
                SetVisibilityWall(wall, false);
            }
            else
            {
                SetVisibilityWall(wall, true);
            }
        }

        // Items follow their wall. Windows and doors use alignWall_01. Corner items are hidden only
        // when both of their walls are hidden. Their miniWalls are shown or hidden to match.
        foreach (Item item in links.roomCreator.items)
        {
            // Windows and doors follow alignWall_01 whatever their align mode, and they have no
            // miniWalls step.
            if (item.roomItem_01.roomItemType == ItemType.Window || item.roomItem_01.roomItemType == ItemType.Door)
            {
                item.SetItemLayer(item.alignWall_01.isInvisible == true ? LayerMask.NameToLayer("InvisibleItem") : LayerMask.NameToLayer("Item"));
            }

            else if (item.roomItem_01.roomItemAlignMode == ItemAlighMode.Corner && item.alignWall_01 && item.alignWall_02)
            {
                bool t = item.alignWall_01.isInvisible && item.alignWall_02.isInvisible;
                item.SetItemLayer(t == true ? LayerMask.NameToLayer("InvisibleItem") : LayerMask.NameToLayer("Item"));

                foreach (Wall wall in item.miniWalls)
                {
                    // miniWalls follow the item: shown when the item is shown and hidden when it
                    // is hidden.
                    SetVisibilityWall(wall, t == false);
                }
            }

            else if (item.roomItem_01.roomItemAlignMode == ItemAlighMode.Standart && item.alignWall_01)
            {
                bool t = item.alignWall_01.isInvisible;
                item.SetItemLayer(t == true ? LayerMask.NameToLayer("InvisibleItem") : LayerMask.NameToLayer("Item"));

                foreach (Wall wall in item.miniWalls)
                {
                    SetVisibilityWall(wall, t == false);
                }
            }
        }

        // The timestamp is updated only after a full pass, so a throttled call does not push the
        // next pass further back.
        lastTimeCheckVisibility = Time.realtimeSinceStartup;
    }

    void CheckVisibilityWall(Wall _wallA, List<Wall> _walls)
    {
        // Floors are never hidden by this check. They only take part as the other wall in the
        // overlap test.
        if (walls_for_invisible.Contains (_wallA) || _wallA.isFloor)
        {
            return;
        }

        Transform tr = _wallA.wall_tr;
        // Aims at the middle of the wall face, at base height.
        Vector3 targetPoint = tr.position + tr.forward * _wallA.GetWallLength_full() / 2 + tr.up * _wallA.GetWallHeight_base() / 2;
        Ray ray01 = new Ray(camera_in.transform.position, targetPoint - camera_in.transform.position);

        RaycastHit raycastHit01 = new RaycastHit();

        // Only walls and tiles can stop the ray, so items and other layers do not affect the
        // result.
        int layerMask = 1 << LayerMask.NameToLayer("Wall") | 1 << LayerMask.NameToLayer("Tile");

        if (Physics.Raycast(ray01, out raycastHit01, Mathf.Infinity, layerMask) == true)
        {
            Vector3 localHitPoint = tr.InverseTransformPoint(raycastHit01.point);

            // The hit point is taken into the wall's local space. A local x below -0.1 means the
            // first surface hit lies more than 0.1 units on the wall's negative right side, and
            // the wall is hidden.
            if(localHitPoint.x < -0.1f)
            {
                walls_for_invisible.Add(_wallA);
                return;
            }
        }

        foreach (Wall _wallB in _walls)
        {
            if (_wallA == _wallB || walls_for_invisible.Contains(_wallB) || (_wallA.innerAngle != InnerAngle.Straight && _wallB.isFloor) || (_wallB.innerAngle != InnerAngle.Straight && _wallA.isFloor) || (camera_in.transform.position.y < 0.1f && _wallB.isFloor)) //стена сама с собой - дропаем; если стена в списке на скрыть - дропаем; если из одной стены видно пол - дропаем; если из пола видно стену - дропаем; если высота камеры низкая и виден пол - дропаем
            {
                continue;
            }

            foreach (Line lineA in _wallA.screenLines)
            {
                foreach (Line lineB in _wallB.screenLines)
                {
                    // Pairs with any endpoint at or behind the camera are skipped, because points
                    // behind the camera project to mirrored screen positions.
                    if (lineA.pointA.z <= 0 || lineA.pointB.z <= 0 || lineB.pointA.z <= 0 || lineB.pointB.z <= 0) //точка экранной проекции не за камерой
                    {
                        continue;
                    }

                    // Crossing screen edges mean the two outlines overlap on screen. The nearer
                    // one is taken to block the view of the farther one.
                    if (CrossLines(lineA, lineB)) //если на экранной проекции одна из стен стоит поверх другой
                    {
                        Vector3 centerOfWallA = _wallA.wall_tr.position + _wallA.wall_tr.forward * _wallA.GetWallLength_full() / 2 + _wallA.wall_tr.up * _wallA.GetWallHeight_base() / 2;
                        Vector3 centerOfWallB = _wallB.wall_tr.position + _wallB.wall_tr.forward * _wallB.GetWallLength_full() / 2 + _wallB.wall_tr.up * _wallB.GetWallHeight_base() / 2;
                        // Nearness is measured to each wall's face centre, not to where the edges
                        // cross. Example: centres 3 and 6 units away make A the suspect.
                        float distanceToWallA = Vector3.Distance(camera_in.transform.position, centerOfWallA);
                        float distanceToWallB = Vector3.Distance(camera_in.transform.position, centerOfWallB);

                        Wall suspectedWall = null;

                        // When B is the floor, A is always the suspect, so a wall overlapping the
                        // floor can hide but the floor cannot.
                        if (distanceToWallA < distanceToWallB || _wallB.isFloor)
                        {
                            suspectedWall = _wallA;
                        }
                        else
                        {
                            suspectedWall = _wallB;
                        }

                        // Walls with a base length of 1.5 or less are never hidden by overlap.
                        if (walls_for_invisible.Contains(suspectedWall) == false && suspectedWall.GetWallLength_base() > 1.5f)
                        {
                            walls_for_invisible.Add(suspectedWall);
                        }
                    }
                }
            }
        }
    }

    void GetScreenPointsForWalls(List<Wall> _walls)
    {
        foreach (Wall wall in _walls)
        {
            Transform wallTr = wall.wall_tr;
            // Corners are pulled 0.05 inward so walls meeting at a corner do not share projected
            // endpoints. CrossLines would count a shared endpoint as a crossing.
            float offsetValue = 0.05f;

            Vector3[] localPoints;

            if (wall.isFloor == false)
            {
                localPoints = new Vector3[] //сетка из 4-х точек. Верх.низ. лево.право каждой стены
                {
                    wallTr.position + wallTr.forward * offsetValue + wallTr.up * offsetValue,
                    wallTr.position + wallTr.forward * offsetValue + wallTr.up * wall.GetWallHeight_base() - wallTr.up * offsetValue,
                    wallTr.position + wallTr.forward * wall.GetWallLength_full() - wallTr.forward * offsetValue + wallTr.up * wall.GetWallHeight_base() - wallTr.up * offsetValue,
                    wallTr.position + wallTr.forward * wall.GetWallLength_full() - wallTr.forward * offsetValue + wallTr.up * offsetValue
                };
            }
            else
            {
                // The floor outline is the full room polygon, taken at the floor's own height,
                // with one point per room point.
                localPoints = new Vector3[links.roomCreator.roomPoints.Count];

                for (int i = 0; i < links.roomCreator.roomPoints.Count; i++)
                {
                    localPoints[i] = links.roomCreator.roomPoints[i].transform.position;
                    localPoints[i].y = wall.wall_tr.position.y;
                }
            }

            // 1. From 3d to 2d coordinates
            wall.screenPoints = new Vector3[localPoints.Length];
            // Each screen point keeps its depth in z, which FindInvisibleWalls and
            // CheckVisibilityWall use to spot points behind the camera.
            for (int i = 0; i < localPoints.Length; i++)
            {
                wall.screenPoints[i] = camera_in.WorldToScreenPoint(localPoints[i]);
            }

            // 2. Save as 2d lines
            wall.screenLines = new Line[localPoints.Length];
            // The last edge links back to the first point, so n points give n edges forming a
            // closed loop.
            for (int i = 0; i < localPoints.Length; i++)
            {
                if (i < localPoints.Length - 1)
                {
                    wall.screenLines[i] = new Line(wall.screenPoints[i], wall.screenPoints[i + 1]);
                }
                else
                {
                    wall.screenLines[i] = new Line(wall.screenPoints[i], wall.screenPoints[0]);
                }
            }
        }
    }

    public void SetVisibilityWall(Wall _wall, bool _value)
    {
        // A null wall is ignored. Item miniWalls and wall neighbours reach this method without
        // null checks.
        if (_wall == null)
        {
            return;
        }

        // Hiding adds the wall to both lists. Showing never removes it, so only FindInvisibleWalls
        // clearing the lists undoes an entry.
        if (walls_for_invisible.Contains(_wall) == false && _value == false)
        {
            walls_for_invisible.Add(_wall);
        }

        if (invisibleWalls.IndexOf(_wall) == -1 && _value == false)
        {
            invisibleWalls.Add(_wall);
        }

        _wall.isInvisible = _value == false;
        // A visible wall goes on "Wall" or "Floor". Any hidden wall or floor goes on
        // "InvisibleWall". Tiles, doors and windows switch between their own visible and invisible
        // layers.
        string _layerMaskName = _value == true ? (_wall.isFloor == false ? "Wall" : "Floor") : "InvisibleWall";
        string _layerMaskName_Tiles = _value == true ? "Tile" : "InvisibleTile";
        string _layerMaskName_Doors = _value == true ? "Door" : "InvisibleDoor";
        string _layerMaskName_Windows = _value == true ? "Item" : "InvisibleItem";
        _wall.SetWallLayer(_layerMaskName);
        _wall.SetWallLayer_tiles(_layerMaskName_Tiles);
        _wall.SetWallLayer_doors(_layerMaskName_Doors);
        _wall.SetWallLayer_windows(_layerMaskName_Windows);
        _wall.SetWallLayer_intervalLines(_layerMaskName);

        // Door top icons are switched off whichever way visibility goes.
        foreach (Item door in _wall.doors)
        {
            door.SetVisibilityTopIcon_item(false);
        }
    }

    public void UpdateAllVisualSizes(bool _allowFitRoomToCamera)
    {
        float wallsWidth = links.roomCreator.wallsWidth;

        //По задумке, эта функция должна вызываться при завершении перемещения камеры orthographic в функции, т.к. значение векторов мы можем обсчитывать лишь только после того, как угол и положение камеры будут установлены.
        //ориентированое на камеру выравнивание размеров
        //устанавливает смещение осей камеры таким образом, чтобы весь ренедеринг происходил в заданной области смотрового окна с заданными единицами измерений
        //устанавливает размеры стен и окон в заданные размеры

        bool roomClosed = links.roomCreator.GetWalls(GetWallsMode.Walls).Count > 0 && links.roomCreator.roomDrawed;

        // Only used while the room is not drawn, and found the same way as in
        // FitRoomToCameraInTopView. It is added to the room height for fitting.
        float halfWidth_Wall = 0;
        if (links.roomCreator.roomDrawed == false)
        {
            foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
            {
                if (wall.doors.Count > 0)
                {
                    halfWidth_Wall = wall.doors[0].topIcon.transform.localScale.z - wallsWidth;
                    break;
                }
            }
        }

        // The bounds start at ±infinity and shrink to the union of the wall renderers' world
        // bounds in X and Z.
        float lowX = Mathf.Infinity;
        float highX = -Mathf.Infinity;
        float lowZ = Mathf.Infinity;
        float highZ = -Mathf.Infinity;

        //Рассчитывает габариты комнаты по границам стен
        if (links.roomCreator.roomCreated == true)
        {
            foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
            {
                // Renderer bounds are a world-space axis-aligned box, so rotated walls add their
                // full box extents. Each wall transform needs a Renderer.
                Bounds targetBounds = wall.wall_tr.GetComponent<Renderer>().bounds;

                float targetMinX = targetBounds.center.x - targetBounds.extents.x;
                float targetMaxX = targetBounds.center.x + targetBounds.extents.x;
                float targetMinZ = targetBounds.center.z - targetBounds.extents.z;
                float targetMaxZ = targetBounds.center.z + targetBounds.extents.z;

                if (targetMinX < lowX)
                {
                    lowX = targetMinX;
                }

                if (targetMaxX > highX)
                {
                    highX = targetMaxX;
                }

                if (targetMinZ < lowZ)
                {
                    lowZ = targetMinZ;
                }

                if (targetMaxZ > highZ)
                {
                    highZ = targetMaxZ;
                }
            }
        }

        //находим габариты области, где могут находиться наши размеры комнаты с учетом отступов и габаритов элементов
        //рассчитываем габариты смотрового окна по ширине и высоте - чтобы разместить в нем габариты комнаты
        //вычисляем какая сторона в итоге определяет масштаб камеры
        //Устанавливаем размер камеры от этой выигравшей стороны с учетом дополнительных отступов с обоих сторон окна для выбранной итоговой стороны
        float additionalX = 0; //сводим в область пикселей
        // These pixel margins become the label box size later on. guiSizeRect uses additionalX by
        // additionalY.
        float additionalY = 0; //сводим в область пикселей

        // Pixel margins for the label boxes. Terminal and Mobile scale them by ratio. PC and Online
        // use fixed pixels, and metric labels get a narrower box (68 or 85 instead of 100 or 115).
        if (links.guiManager.guiMode == GUIMode.Terminal || links.guiManager.guiMode == GUIMode.Mobile)
        {
            // In Terminal and Mobile, the closed and open rooms use the same values.
            if (roomClosed == true)
            {
                additionalX = 180 * links.guiManager.ratio; //выделенная зона для бокового отступа
                additionalY = 60 * links.guiManager.ratio; //выделенная зона для фонового отступа
            }
            else
            {
                additionalX = 180 * links.guiManager.ratio;
                additionalY = 60 * links.guiManager.ratio;
            }
        }
        else if (links.guiManager.guiMode == GUIMode.PC || links.guiManager.guiMode == GUIMode.Online)
        {
            if (roomClosed == true)
            {
                additionalX = General.measurementSystem == MeasurementSystem.Metric ? 68 : 100; //выделенная зона для бокового отступа для кадра
                additionalY = 20; //выделенная зона для фонового отступа
            }
            else
            {
                additionalX = General.measurementSystem == MeasurementSystem.Metric ? 85 : 115;
                additionalY = 25;
            }

            if (links.settingsManager.isQuavirixTerminalVersion)
            {
                additionalX *= 1f;
                additionalY *= 1f;
            }
        }

        // Extra horizontal space so neighbouring extension lines do not overlap: 5 scaled pixels
        // in Terminal or Mobile, 11 pixels otherwise.
        float additionalExtensionX = links.guiManager.guiMode == GUIMode.Terminal || links.guiManager.guiMode == GUIMode.Mobile ? 5 * links.guiManager.ratio : 11; //выделенная зона для не дающих наезждать extension-ов

        // All offsets derive from additionalY. Example: a closed metric PC room (20) gives 20 for
        // text, 20 for the line, 10 for arrows and 4 for the size field.
        float offsetForTextMesh = additionalY;
        float offsetForLargeSizeDirectionLine = additionalY;
        float offsetForLargeSizeDirectionLineArrows = additionalY / 2f;
        float offsetForSizeField = additionalY / 5f;

        // Only non-mirrored horizontal walls with windows count, and only while the room is not
        // drawn. This reserves a second row of dimensions on that side.
        bool itemsOnWalls = false;
        if (links.roomCreator.roomDrawed == false)
        {
            foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
            {
                if (wall.windows.Count > 0 && wall.isMirror == false && wall.wallOrientation == WallOrientation.Horizontal)
                {
                    itemsOnWalls = true;
                }
            }
        }

        // Works out to 2.25 × the line offset. Example: 20 + 10/2 + 10 + 10 = 45 pixels.
        float offsetForOutSizes = offsetForLargeSizeDirectionLine + offsetForLargeSizeDirectionLineArrows / 2f + offsetForLargeSizeDirectionLine / 2 + offsetForLargeSizeDirectionLine / 2; //расстояние до линии размеров, что за стеной выше
        float offsetForOutSizes_Item = itemsOnWalls ? offsetForLargeSizeDirectionLine + offsetForLargeSizeDirectionLineArrows / 2f + offsetForLargeSizeDirectionLine / 2 + offsetForLargeSizeDirectionLine / 2 : 0; //расстояние до линии размеров, что за стеной ниже
        Rect cameraRect = links.guiManager.GetCameraRect();
        // Moves the rect by the room sizes window origin. Width and height stay the same.
        cameraRect = new Rect(links.guiManager.rectRoomSizesWindow.xMin + cameraRect.xMin, links.guiManager.rectRoomSizesWindow.yMin + cameraRect.yMin, cameraRect.width, cameraRect.height);
        Rect cameraRect_withClosing;
        // The usable area for the room after margins. Example: a 1000×700 rect with the PC metric
        // closed values gives 992×692 when placing items, 802×620 while drawing, and otherwise
        // 762×535 (490 when items are on walls).
        if (links.general.currentState == PrinevelState.PlaceRoomItems || links.guiManager.onAddWindow || links.guiManager.onAddDoor)
        {
            cameraRect_withClosing = new Rect(0, 0, cameraRect.width - offsetForSizeField * 2, cameraRect.height - offsetForSizeField * 2);
        }
        else if (links.guiManager.onDrawRoom)
        {
            cameraRect_withClosing = new Rect(0, 0, cameraRect.width - offsetForLargeSizeDirectionLine * 2 - additionalX * 2 - additionalExtensionX * 2, cameraRect.height - offsetForLargeSizeDirectionLine * 2 - additionalY * 2);
        }
        else
        {
            cameraRect_withClosing = new Rect(0, 0, cameraRect.width - offsetForTextMesh * 2 - offsetForLargeSizeDirectionLine * 2 - additionalX * 2 - additionalExtensionX * 2, cameraRect.height - offsetForTextMesh * 2 - offsetForLargeSizeDirectionLine * 2 - additionalY * 2 - offsetForOutSizes - offsetForOutSizes_Item);
        }

        #region calculationOfValuesForCamera
        // While drawing a room, the orthographic size the user zoomed to is kept and only the
        // label sizes follow it.
        float orthographicSize = camera_in.orthographicSize;

        if (links.guiManager.onDrawRoom == false)
        {
            float room_w = highX - lowX;
            float room_h = highZ - lowZ;
            room_h = room_h + halfWidth_Wall;
            CameraFitMode fitMode = CameraFitMode.Horizontal;

            // The side with the higher room-to-space ratio decides the scale. Example: a 6×4 room
            // in 762×535 gives 0.00787 against 0.00748, so horizontal.
            if (room_w / cameraRect_withClosing.width < room_h / cameraRect_withClosing.height)
            {
                fitMode = CameraFitMode.Vertical;
            }
            else
            {
                fitMode = CameraFitMode.Horizontal;
            }
            if (fitMode == CameraFitMode.Vertical)
            {
                // Half the room height, scaled up so the room fills only the usable height instead
                // of the full rect.
                orthographicSize = (room_h / 2) * (cameraRect.height / cameraRect_withClosing.height);
            }

            if (fitMode == CameraFitMode.Horizontal)
            {
                // Width is turned into orthographic half-height through height/width. Example: 3 ×
                // 0.7 × (1000/762) ≈ 2.756, so the 6-unit room spans 762 of 1000 pixels.
                orthographicSize = (room_w / 2) * ((float)cameraRect.height / (float)cameraRect.width) * (cameraRect.width / cameraRect_withClosing.width);
            }

            camera_in.orthographicSize = orthographicSize;
        }


        // World units per pixel equal 2 × size / rect height, so each line reduces to 2 × size ×
        // pixels / height. Example: 2 × 2.756 × 68 / 700 ≈ 0.535 wide, and 20 pixels ≈ 0.157 high.
        float globalLargeSide_width = orthographicSize * 2 * (cameraRect.width / cameraRect.height) / (cameraRect.width / additionalX);
        float globalLargeSide_height = orthographicSize * 2 / (cameraRect.height / additionalY);
        float globalLargeSide_addWidth = orthographicSize * 2 * (cameraRect.width / cameraRect.height) / (cameraRect.width / additionalExtensionX);

        // The extension lines are a tenth of the label height thick. The example gives about
        // 0.016.
        float worldExtensionLineWidth = globalLargeSide_height / 10;
        float globalLargeSizeLineHeight = globalLargeSide_height;
        float globalLargeSizeLineArrowWidth = globalLargeSide_height;
        float globalLargeSizeLineArrowHeight = globalLargeSide_height / 2f;

        // World counterpart of offsetForOutSizes: 2.25 × the label height, and zero for the item
        // row when no wall has windows.
        float offsetOutSizes = globalLargeSizeLineHeight + globalLargeSizeLineArrowHeight / 2f + globalLargeSizeLineHeight / 2 + globalLargeSizeLineHeight / 2;
        float offsetOutSizes_Item = itemsOnWalls ? globalLargeSizeLineHeight + globalLargeSizeLineArrowHeight / 2f + globalLargeSizeLineHeight / 2 + globalLargeSizeLineHeight / 2 : 0; //расстояние до линии размеров, что за стеной ниже
        #endregion

        #region calcByCameraFit
        // Margins reach the camera fit only when editing room sizes with no window, door or
        // drawing mode active. Otherwise the room is simply re-centred.
        if (_allowFitRoomToCamera)
        {
            FitRoomToCameraInTopView(true, links.general.currentState == PrinevelState.EditRoomSizes && links.guiManager.onAddWindow == false && links.guiManager.onAddDoor == false && links.guiManager.onDrawRoom == false ? offsetOutSizes : 0, links.general.currentState == PrinevelState.EditRoomSizes && links.guiManager.onAddWindow == false && links.guiManager.onAddDoor == false && links.guiManager.onDrawRoom == false ? offsetOutSizes_Item : 0);
        }
        #endregion

        #region calculateByCameraOperations

        // Each Size is a wall, window or door dimension, chosen by its flags. Only the component
        // that matches the flags is read.
        foreach (Size size in links.roomCreator.GetSizes())
        {
            WallSize wallSizeOnWidget = size.GetComponent<WallSize>();
            WindowSize windowSizeOnWidget = size.GetComponent<WindowSize>();
            DoorSize doorSizeOnWidget = size.GetComponent<DoorSize>();

            Item window = size.isWindowSize ? windowSizeOnWidget.window : null;
            Item door = size.isDoorSize ? doorSizeOnWidget.door : null;
            // Door and window sizes belong to their align wall. Wall sizes belong to the wall that
            // owns the widget. The measured length is the door position, the window position or
            // the base wall length.
            Wall wallForSize = size.isDoorSize ? door.alignWall_01 : size.isWindowSize ? window.alignWall_01 : wallSizeOnWidget.wallParent;
            float targetSize = size.isDoorSize ? door.doorPosition : size.isWindowSize ? window.windowPosition : wallForSize.GetWallLength_base();

            // Dimensions no longer than one label width, as judged by Tools.LessEqual_01, draw
            // their arrows outside the extension lines.
            bool isOutSize = Tools.LessEqual_01(targetSize, globalLargeSide_width);
            float offsetOuter = 0;

            // Distance from the size's own position to the matching side of the room bounds.
            // Horizontal walls use z (lowZ when mirrored), vertical walls use x (highX when
            // mirrored). The extension lines are stretched by it so they reach past the room
            // outline.
            if (links.guiManager.onDrawRoom == false)
            {
                if (wallForSize.wallOrientation == WallOrientation.Horizontal)
                {
                    if (wallForSize.isMirror == true)
                    {
                        offsetOuter = lowZ - size.transform.position.z;
                    }
                    else
                    {
                        offsetOuter = highZ - size.transform.position.z;
                    }
                }
                if (wallForSize.wallOrientation == WallOrientation.Vertical)
                {
                    if (wallForSize.isMirror == true)
                    {
                        offsetOuter = highX - size.transform.position.x;
                    }
                    else
                    {
                        offsetOuter = lowX - size.transform.position.x;
                    }
                }
                offsetOuter = Mathf.Abs(offsetOuter);
            }

            // Wall dimensions on a side that also carries door or window dimensions are pushed
            // further out. The full extra offset applies on horizontal sides and a third of it on
            // vertical sides.
            if (links.guiManager.onDrawRoom == false && size.isDoorSize == false && size.isWindowSize == false)
            {
                bool existDoor = false;
                bool existWindow = false;

                if (wallForSize.doors.Count > 0 || (door && door.alignWall_01.isMirror == wallForSize.isMirror && door.alignWall_01.wallOrientation == wallForSize.wallOrientation))
                {
                    existDoor = true;
                }

                foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
                {
                    if (wall.windows.Count > 0 && wall.isMirror == wallForSize.isMirror && wall.wallOrientation == wallForSize.wallOrientation)
                    {
                        existWindow = true;
                    }
                }

                if (existWindow || existDoor)
                {
                    if (wallForSize.wallOrientation == WallOrientation.Horizontal)
                    {
                        offsetOuter += offsetOutSizes;
                    }
                    else
                    {
                        offsetOuter += offsetOutSizes / 3;
                    }
                }
            }

            if (size.isDoorSize)
            {
                // Both extension lines sit at half the wall width on the local -x side. They start
                // at z 0 and end at the measured length; for wall sizes that end is the wall's
                // world z scale.
                size.extensionLineLeft.localPosition = new Vector3(wallsWidth / 2 * -1, 0, 0);
                size.extensionLineRight.localPosition = new Vector3(wallsWidth / 2 * -1, 0, door.doorPosition);
            }
            else if (size.isWindowSize)
            {
                size.extensionLineLeft.localPosition = new Vector3(wallsWidth / 2 * -1, 0, 0);
                size.extensionLineRight.localPosition = new Vector3(wallsWidth / 2 * -1, 0, window.windowPosition);
            }
            else
            {
                size.extensionLineLeft.localPosition = new Vector3(wallsWidth / 2 * -1, 0, 0);
                size.extensionLineRight.localPosition = new Vector3(wallsWidth / 2 * -1, 0, wallForSize.transform.lossyScale.z);
            }

            // Extension length is one label height plus the outer offset, so the label row sits
            // beyond the room outline.
            size.extensionLineRight.localScale = size.extensionLineLeft.localScale = new Vector3(globalLargeSide_height + offsetOuter, size.extensionLineLeft.localScale.y, worldExtensionLineWidth);
            // The dimension line runs at the far end of the extension lines, centred on the
            // measured span along z.
            size.sizeLineMiddle.localPosition = new Vector3(size.extensionLineLeft.localScale.x * -1 - wallsWidth / 2 + globalLargeSizeLineArrowHeight / 2, size.sizeLineMiddle.localPosition.y, size.extensionLineLeft.localPosition.z + targetSize * 0.5f);

            if (isOutSize)
            {
                // For a short span the line keeps nearly its full length, and the arrows sit
                // outside it pointing inward.
                size.sizeLineMiddle.localScale = new Vector3(targetSize - worldExtensionLineWidth, size.sizeLineMiddle.localScale.y, worldExtensionLineWidth); //длинная линиия размера
            }
            else
            {
                // For a long span the line is shortened by two arrow lengths so the arrows fit
                // inside the extension lines.
                size.sizeLineMiddle.localScale = new Vector3(targetSize - worldExtensionLineWidth - globalLargeSizeLineArrowHeight * 2, size.sizeLineMiddle.localScale.y, worldExtensionLineWidth); //длинная линиия размера
            }

            if (isOutSize)
            {
                // The outside layout swaps the arrows: the left arrow goes past the right
                // extension line and the right arrow past the left one.
                size.sizeLineArrowLeft.localPosition = new Vector3(size.sizeLineMiddle.localPosition.x, size.sizeLineArrowLeft.localPosition.y, size.extensionLineRight.localPosition.z + worldExtensionLineWidth * 0.5f + globalLargeSizeLineArrowHeight * 0.5f); //левая стрелка, движется
                size.sizeLineArrowRight.localPosition = new Vector3(size.sizeLineMiddle.localPosition.x, size.sizeLineArrowRight.localPosition.y, size.extensionLineLeft.localPosition.z - worldExtensionLineWidth * 0.5f - globalLargeSizeLineArrowHeight * 0.5f);  //правая стрелка, движется
            }
            else
            {
                size.sizeLineArrowLeft.localPosition = new Vector3(size.sizeLineMiddle.localPosition.x, size.sizeLineArrowLeft.localPosition.y, size.extensionLineLeft.localPosition.z + worldExtensionLineWidth * 0.5f + globalLargeSizeLineArrowHeight * 0.5f); //левая стрелка, движется
                size.sizeLineArrowRight.localPosition = new Vector3(size.sizeLineMiddle.localPosition.x, size.sizeLineArrowRight.localPosition.y, size.extensionLineRight.localPosition.z - worldExtensionLineWidth * 0.5f - globalLargeSizeLineArrowHeight * 0.5f);  //правая стрелка, движется
            }

            size.sizeLineArrowRight.localScale = size.sizeLineArrowLeft.localScale = new Vector3(globalLargeSizeLineArrowHeight, size.sizeLineArrowLeft.localScale.y, globalLargeSizeLineArrowHeight);

            // The label box is one label high by one label wide in world units, turned 90° about
            // y.
            size.sizeField.localScale = new Vector3(globalLargeSide_height, size.sizeField.localScale.y, globalLargeSide_width);
            size.sizeField.eulerAngles = new Vector3(0, 90, 0);

            bool alignOutWall = false;

            if (links.guiManager.onDrawRoom)
            {
                if (size.isWindowSize || size.isDoorSize)
                {
                    alignOutWall = true;
                }
                else
                {
                    // While drawing, a wall's label moves out when the horizontal and vertical
                    // gaps between its end points both fit inside one label width and height.
                    float distanceBetweenWallPointsInMeters_H = Mathf.Abs(wallForSize.nextPoint.transform.position.x - wallForSize.prevPoint.transform.position.x);
                    float distanceBetweenWallPointsInMeters_V = Mathf.Abs(wallForSize.nextPoint.transform.position.z - wallForSize.prevPoint.transform.position.z);
                    if (Tools.LessEqual_01(distanceBetweenWallPointsInMeters_H, globalLargeSide_width) && Tools.LessEqual_01(distanceBetweenWallPointsInMeters_V, globalLargeSide_height))
                    {
                        alignOutWall = true;
                    }
                }
            }
            else
            {
                if (wallForSize.wallOrientation == WallOrientation.Vertical)
                {
                    // Otherwise the drawn line length is compared with the label size plus 10%:
                    // label height for vertical walls, label width plus extension margin for
                    // horizontal walls.
                    if (Tools.LessEqual_01(size.sizeLineMiddle.localScale.x, globalLargeSide_height + globalLargeSide_height * 0.1f))
                    {
                        alignOutWall = true;
                    }
                }

                if (wallForSize.wallOrientation == WallOrientation.Horizontal)
                {
                    if (Tools.LessEqual_01(size.sizeLineMiddle.localScale.x, globalLargeSide_width + globalLargeSide_addWidth + globalLargeSide_width * 0.1f))
                    {
                        alignOutWall = true;
                    }
                }
            }

            size.isOutSize = alignOutWall;

            // Default spot is the middle of the dimension line. The branches below move it aside
            // when alignOutWall holds.
            Vector3 sizeFieldDefLocalPos = new Vector3(size.sizeLineMiddle.localPosition.x, size.sizeField.localPosition.y, size.extensionLineLeft.localPosition.z + targetSize / 2);
            if (links.guiManager.onDrawRoom)
            {
                if (size.isDoorSize)
                {
                    sizeFieldDefLocalPos.x -= globalLargeSide_height / 2 + globalLargeSizeLineArrowHeight / 2;
                    sizeFieldDefLocalPos.z -= globalLargeSide_width / 2 + globalLargeSizeLineArrowHeight / 2 + globalLargeSizeLineArrowWidth;
                }
                else if (size.isWindowSize)
                {
                    sizeFieldDefLocalPos.x -= globalLargeSide_height / 2 + globalLargeSizeLineArrowHeight / 2;
                    sizeFieldDefLocalPos.z -= globalLargeSide_width / 2 + globalLargeSizeLineArrowHeight / 2 + globalLargeSizeLineArrowWidth;
                }
                else if (alignOutWall)
                {
                    sizeFieldDefLocalPos = new Vector3(size.sizeLineMiddle.localPosition.x - globalLargeSide_width / 2, size.sizeField.localPosition.y, size.extensionLineLeft.localPosition.z + targetSize / 2);
                }
                else
                {
                    sizeFieldDefLocalPos = new Vector3(0 - wallsWidth / 2, size.sizeField.localPosition.y, size.extensionLineLeft.localPosition.z + targetSize / 2);
                }
            }
            else if (alignOutWall)
            {
                if (size.isDoorSize)
                {
                    sizeFieldDefLocalPos.x -= globalLargeSide_height / 2 + globalLargeSizeLineArrowHeight / 2;
                    sizeFieldDefLocalPos.z -= globalLargeSide_width / 2 + globalLargeSizeLineArrowHeight / 2 + globalLargeSizeLineArrowWidth;
                }
                else if (size.isWindowSize)
                {
                    sizeFieldDefLocalPos.x -= globalLargeSide_height / 2 + globalLargeSizeLineArrowHeight / 2;
                    sizeFieldDefLocalPos.z -= globalLargeSide_width / 2 + globalLargeSizeLineArrowHeight / 2 + globalLargeSizeLineArrowWidth;
                }
                else if (wallForSize.wallOrientation == WallOrientation.Vertical)
                {
                    if (wallForSize.isMirror)
                    {
                        // Vertical walls move the label sideways by half its width plus both arrow
                        // sizes, and along z by one label height plus line width: toward -z for
                        // Start, +z for End. Middle walls keep the default spot.
                        if (wallForSize.wallOrder == WallOrder.Start)
                        {
                            sizeFieldDefLocalPos.x -= globalLargeSide_width / 2 + globalLargeSizeLineArrowHeight / 2 + globalLargeSizeLineArrowWidth;
                            sizeFieldDefLocalPos.z -= globalLargeSide_height + worldExtensionLineWidth;
                        }
                        if (wallForSize.wallOrder == WallOrder.End)
                        {
                            sizeFieldDefLocalPos.x -= globalLargeSide_width / 2 + globalLargeSizeLineArrowHeight / 2 + globalLargeSizeLineArrowWidth;
                            sizeFieldDefLocalPos.z += globalLargeSide_height + worldExtensionLineWidth;
                        }
                    }
                    else
                    {
                        if (wallForSize.wallOrder == WallOrder.Start)
                        {
                            sizeFieldDefLocalPos.x -= globalLargeSide_width / 2 + globalLargeSizeLineArrowHeight / 2 + globalLargeSizeLineArrowWidth;
                            sizeFieldDefLocalPos.z -= globalLargeSide_height + worldExtensionLineWidth;
                        }
                        if (wallForSize.wallOrder == WallOrder.End)
                        {
                            sizeFieldDefLocalPos.x -= globalLargeSide_width / 2 + globalLargeSizeLineArrowHeight / 2 + globalLargeSizeLineArrowWidth;
                            sizeFieldDefLocalPos.z += globalLargeSide_height + worldExtensionLineWidth;
                        }
                    }
                }
                else if (wallForSize.wallOrientation == WallOrientation.Horizontal)
                {
                    if (wallForSize.isMirror)
                    {
                        // Horizontal walls move the label outward by half its height plus both
                        // arrow sizes. Start and End also move it along z by half the label width
                        // plus half the line length.
                        if (wallForSize.wallOrder == WallOrder.Start)
                        {
                            sizeFieldDefLocalPos.x -= globalLargeSide_height / 2 + globalLargeSizeLineArrowHeight / 2 + globalLargeSizeLineArrowWidth;
                            sizeFieldDefLocalPos.z -= globalLargeSide_width / 2 + size.sizeLineMiddle.localScale.x / 2 + worldExtensionLineWidth;
                        }
                        if (wallForSize.wallOrder == WallOrder.Middle)
                        {
                            sizeFieldDefLocalPos.x -= globalLargeSide_height / 2 + globalLargeSizeLineArrowHeight / 2 + globalLargeSizeLineArrowWidth;
                        }
                        if (wallForSize.wallOrder == WallOrder.End)
                        {
                            sizeFieldDefLocalPos.x -= globalLargeSide_height / 2 + globalLargeSizeLineArrowHeight / 2 + globalLargeSizeLineArrowWidth;
                            sizeFieldDefLocalPos.z += globalLargeSide_width / 2 + size.sizeLineMiddle.localScale.x / 2 + worldExtensionLineWidth;
                        }
                    }
                    else
                    {
                        if (wallForSize.wallOrder == WallOrder.Start)
                        {
                            sizeFieldDefLocalPos.x -= globalLargeSide_height / 2 + globalLargeSizeLineArrowHeight / 2 + globalLargeSizeLineArrowWidth;
                            sizeFieldDefLocalPos.z -= globalLargeSide_width / 2 + size.sizeLineMiddle.localScale.x / 2 + worldExtensionLineWidth;
                        }
                        if (wallForSize.wallOrder == WallOrder.Middle)
                        {
                            sizeFieldDefLocalPos.x -= globalLargeSide_height / 2 + globalLargeSizeLineArrowHeight / 2 + globalLargeSizeLineArrowWidth;
                        }
                        if (wallForSize.wallOrder == WallOrder.End)
                        {
                            sizeFieldDefLocalPos.x -= globalLargeSide_height / 2 + globalLargeSizeLineArrowHeight / 2 + globalLargeSizeLineArrowWidth;
                            sizeFieldDefLocalPos.z += globalLargeSide_width / 2 + size.sizeLineMiddle.localScale.x / 2 + worldExtensionLineWidth;
                        }
                    }
                }
            }

            size.sizeField.localPosition = sizeFieldDefLocalPos;

            // The leader line's renderer is switched on only when the item sizes window is shown
            // and no window is being added. Otherwise it keeps its previous enabled state.
            if (alignOutWall && size.sizeEditedInCurrentFrameByMouse == false) //если размер смещен за габарит объекта чертежа, то показываем линию от размера до объекта
            {
                if (links.guiManager.onAddWindow == false && links.guiManager.onShowItemSizesWindow == true)
                {
                    size.outSizeLine.GetComponent<Renderer>().enabled = true;
                }

                size.outSizeLine.localPosition = size.sizeLineMiddle.localPosition;
                if (links.guiManager.onDrawRoom && size.isDoorSize == false && size.isWindowSize == false)
                {
                    // While drawing, wall leaders start at the wall line itself (local x 0)
                    // instead of at the dimension line.
                    size.outSizeLine.localPosition = new Vector3(0, size.outSizeLine.localPosition.y, size.outSizeLine.localPosition.z);
                }

                float distance = Vector3.Distance(size.outSizeLine.position, size.sizeField.position);
                // Stretched along z to the exact label distance, then turned toward the label.
                size.outSizeLine.localScale = new Vector3(worldExtensionLineWidth, size.outSizeLine.localScale.y, distance);

                size.outSizeLine.LookAt(size.sizeField.position);
            }
            else
            {
                size.outSizeLine.GetComponent<Renderer>().enabled = false;
            }

            // Outside EditRoomSizes the leader is hidden, whatever the branch above decided.
            if (links.general.currentState != PrinevelState.EditRoomSizes) //если мы редактируем не размеры помещения
            {
                size.outSizeLine.GetComponent<Renderer>().enabled = false;
            }

            // All parts sit at local height 0.1 for a closed room and -1 otherwise.
            float verticalValue = -1;
            if (roomClosed)
            {
                verticalValue = 0.1f;
            }

            size.extensionLineLeft.localPosition = new Vector3(size.extensionLineLeft.localPosition.x, verticalValue, size.extensionLineLeft.localPosition.z);
            size.extensionLineRight.localPosition = new Vector3(size.extensionLineRight.localPosition.x, verticalValue, size.extensionLineRight.localPosition.z);
            size.sizeLineMiddle.localPosition = new Vector3(size.sizeLineMiddle.localPosition.x, verticalValue, size.sizeLineMiddle.localPosition.z);
            size.sizeLineArrowLeft.localPosition = new Vector3(size.sizeLineArrowLeft.localPosition.x, verticalValue, size.sizeLineArrowLeft.localPosition.z);
            size.sizeLineArrowRight.localPosition = new Vector3(size.sizeLineArrowRight.localPosition.x, verticalValue, size.sizeLineArrowRight.localPosition.z);
            size.outSizeLine.localPosition = new Vector3(size.outSizeLine.localPosition.x, verticalValue, size.outSizeLine.localPosition.z);

            size.sizeField.localPosition = new Vector3(size.sizeField.localPosition.x, verticalValue, size.sizeField.localPosition.z);
            Transform sizeField_tr = size.sizeField.transform;
            // Corner of the label box, found by stepping back half its size along its own forward
            // and right axes.
            Vector3 sizeField_worldLeftCorner = sizeField_tr.position - sizeField_tr.forward * sizeField_tr.localScale.z / 2 - sizeField_tr.right * sizeField_tr.localScale.x / 2;
            Vector2 viewportPointCoordinates = camera_in.WorldToViewportPoint(sizeField_worldLeftCorner);
            Vector2 sizeFieldValuesLocalCoordinates = viewportPointCoordinates;
            // Viewport y grows upward, GUI y downward, hence 1 - y. The result is then scaled into
            // cameraRect. Example: viewport (0.25, 0.6) in a rect at (10, 50) of size 1000×700
            // gives (260, 330).
            sizeFieldValuesLocalCoordinates.y = 1 - sizeFieldValuesLocalCoordinates.y;
            sizeFieldValuesLocalCoordinates.x = cameraRect.xMin + sizeFieldValuesLocalCoordinates.x * cameraRect.width;
            sizeFieldValuesLocalCoordinates.y = cameraRect.yMin + sizeFieldValuesLocalCoordinates.y * cameraRect.height;

            // While the mouse is editing a size, its GUI rect stays where the user has it, and a
            // later re-layout is requested through needDelayedUpdateVisualSizes.
            if (size.sizeEditedInCurrentFrameByMouse == false)
            {
                size.guiSizeRect = new Rect(sizeFieldValuesLocalCoordinates.x, sizeFieldValuesLocalCoordinates.y, additionalX, additionalY);
            }

            if (size.sizeEditedInCurrentFrameByMouse)
            {
                needDelayedUpdateVisualSizes = true;
            }
        }

        foreach (Size size in links.roomCreator.GetSizes())
        {
            // Visibility is tuned only after every size has been laid out.
            size.TuneVisiblitySizes();
        }

        #endregion


        #region oneFrameTricksPart03
        if (_allowFitRoomToCamera)
        {
            camera_in.Render(); //rendering camera to apply new camera position before getting sized
        }
        #endregion
    }

    public System.Collections.IEnumerator SetCameraStartPositionInLayoutWindow()
    {
        // A coroutine, so it must be started with StartCoroutine. The selected wall is read one
        // frame-end later, and a null selection ends it without changes.
        yield return new WaitForEndOfFrame();

        if (links.layouter.selectedWall == null)
        {
            yield break;
        }

        Transform wall_tr = links.layouter.selectedWall.transform;

        //устанавливаем камеру в начальную позицию перед объектом сразу же
        camera_wall.transform.position = wall_tr.position + wall_tr.forward * links.layouter.selectedWall.GetWallLength_full() / 2 + wall_tr.up * links.layouter.selectedWall.GetWallHeight_full() / 2 + wall_tr.right * 1;

        // The scrollbars start at the wall centre, matching the starting position.
        // SetCameraPositionInLayoutWindow later rebuilds the position from these values.
        links.guiManager.cameraHorizontalScrollbarValue = links.layouter.selectedWall.GetWallLength_full() / 2;
        links.guiManager.cameraVerticalScrollbarValue = links.layouter.selectedWall.GetWallHeight_full() / 2;

        // The camera sits 1 unit out along the wall's right axis and looks back along -right,
        // straight at the face.
        Vector3 lookPoint = camera_wall.transform.position - wall_tr.right;
        camera_wall.transform.LookAt(lookPoint);

        // miniWallIndex 5 rolls the view +90° and 4 rolls it -90°. Every other index keeps the
        // default roll.
        if (links.layouter.selectedWall.miniWallIndex == 5)
        {
            camera_wall.transform.Rotate(Vector3.forward, +90, Space.Self);
        }
        else if (links.layouter.selectedWall.miniWallIndex == 4)
        {
            camera_wall.transform.Rotate(Vector3.forward, -90, Space.Self);
        }

        float diff = 1;
        // The floor is sized from its collider (x by z). A wall uses its full height as y and its
        // full length as z.
        Vector3 wallSize = links.layouter.selectedWall.isFloor ? links.roomCreator.floor.wallCollider.size : new Vector3(1, links.layouter.selectedWall.GetWallHeight_full(), links.layouter.selectedWall.GetWallLength_full());

        if (links.layouter.selectedWall.isFloor)
        {
            camera_wall.orthographicSize = wallSize.z / 2;
            float cameraHeight = camera_wall.orthographicSize * 2;
            float cameraWidth = cameraHeight * (camera_wall.pixelRect.width / camera_wall.pixelRect.height);

            float d1 = wallSize.x - cameraWidth;
            float d2 = wallSize.z - cameraHeight;

            // Starts by fitting the height and grows the size by the overflow ratio when the wall
            // is wider. Example: a 4×2.7 wall in an 800×600 rect gives a 3.6-wide view, so the
            // size rises from 1.35 by 4/3.6 to 1.5.
            if (d1 > 0 || d2 > 0)
            {
                if (d1 > d2)
                {
                    diff = wallSize.x / cameraWidth;
                }

                if (d2 > d1)
                {
                    diff = wallSize.z / cameraHeight;
                }
                else
                {
                    diff = wallSize.x / cameraWidth;
                }
            }
        }
        else
        {
            camera_wall.orthographicSize = wallSize.y / 2;
            float cameraHeight = camera_wall.orthographicSize * 2;
            float cameraWidth = cameraHeight * (camera_wall.pixelRect.width / camera_wall.pixelRect.height);

            float d1 = wallSize.z - cameraWidth;
            float d2 = wallSize.y - cameraHeight;

            if (d1 > 0 || d2 > 0)
            {
                if (d1 > d2)
                {
                    diff = wallSize.z / cameraWidth;
                }

                if (d2 > d1)
                {
                    diff = wallSize.y / cameraHeight;
                }
                else
                {
                    diff = wallSize.z / cameraWidth;
                }
            }
        }

        // Only enlarges the view; a wall that already fits keeps diff = 1.
        camera_wall.orthographicSize *= diff;

        //задаем маску
        SetCullingMaskForCamera(camera_wall, 1 << links.layouter.selectedWall.gameObject.layer);
    }

    public void SetCameraPositionInLayoutWindow()
    {
        if (links.layouter.selectedWall == null)
        {
            return;
        }

        // Only PC and Online follow the scrollbars. Other GUI modes leave the camera where it is.
        // The camera's rotation is never changed here.
        if (links.guiManager.guiMode == GUIMode.PC || links.guiManager.guiMode == GUIMode.Online)
        {
            Transform wall_tr = links.layouter.selectedWall.transform;
            camera_wall.transform.position = wall_tr.position + wall_tr.forward * links.guiManager.cameraHorizontalScrollbarValue + wall_tr.up * links.guiManager.cameraVerticalScrollbarValue + wall_tr.right * 1;
        }
    }

    Vector3 GetTargetPoint()
    {
        // Bathroom uses half the room wall height. Other rooms use half the full height of the
        // same wall CreateOverviewTargetPoint picks. Example: centre (3,0,2) with a 2.8 wall gives
        // (3, 1.4, 2).
        Vector3 result = Vector3.zero;

        if (links.roomCreator.roomMode == RoomMode.Bathroom)
        {
            result = links.roomCreator.roomCenter + new Vector3(0, links.roomCreator.wallsHeight / 2, 0);
        }
        else
        {
            Wall lastWall = null;
            List<Wall> lastWalls = links.roomCreator.GetWalls(GetWallsMode.Walls);

            if (lastWalls.Count == 1)
            {
                lastWall = lastWalls[0];
            }
            else if (lastWalls.Count > 1)
            {
                lastWall = lastWalls[1];
            }

            if (lastWall != null)
            {
                result = links.roomCreator.roomCenter + new Vector3(0, lastWall.GetWallHeight_full() / 2, 0);
            }
            else
            {
                result = links.roomCreator.roomCenter + new Vector3(0, links.roomCreator.wallsHeight / 2, 0);
            }
        }

        return result;
    }

    float GetMaxDistanceBetweenPoints()
    {
        // The largest horizontal distance between any two room points, checking all pairs
        // including each point with itself. One point gives 0; with no points the result stays at
        // negative infinity.
        float result = -Mathf.Infinity;

        foreach (Point point in links.roomCreator.roomPoints)
        {
            Vector3 p1 = point.transform.position;
            p1.y = 0;
            foreach (Point point2 in links.roomCreator.roomPoints)
            {
                Vector3 p2 = point2.transform.position;
                p2.y = 0;

                if (Vector3.Distance(p1, p2) > result)
                {
                    result = Vector3.Distance(p1, p2);
                }
            }
        }

        return result;
    }

    public void SetCameraInEnabled(bool _value)
    {
        camera_in.enabled = _value;
    }

    bool CrossLines(Line _lineA, Line _lineB)
    {
        // Only x and y of the screen points are compared; depth is dropped.
        return CrossLines(_lineA.pointA.x, _lineA.pointA.y, _lineA.pointB.x, _lineA.pointB.y, _lineB.pointA.x, _lineB.pointA.y, _lineB.pointB.x, _lineB.pointB.y);
    }

    bool CrossLines(float X1, float Y1, float X2, float Y2, float X3, float Y3, float X4, float Y4)
    {
        // Each segment's end points must lie on opposite sides of, or on, the other segment's
        // line, using 2D cross products. Example: (0,0)-(2,2) against (0,2)-(2,0) gives -4 × 4 and
        // 4 × -4, both ≤ 0, so they cross. Touching counts as crossing.
        bool result = ((X3 - X1) * (Y2 - Y1) - (Y3 - Y1) * (X2 - X1)) *
        ((X4 - X1) * (Y2 - Y1) - (Y4 - Y1) * (X2 - X1)) <= 0 &&
            ((X1 - X3) * (Y4 - Y3) - (Y1 - Y3) * (X4 - X3)) *
        ((X2 - X3) * (Y4 - Y3) - (Y2 - Y3) * (X4 - X3)) <= 0;

        return result;
    }

    public void SetCullingMaskForCamera(Camera _camera, LayerMask _mask)
    {
        _camera.cullingMask = _mask;
    }

    public void TurnPostEffects(bool _value)
    {
        // Both effects are switched on and off together.
        postEffect_ssao.enabled = _value;
        postEffect_motionBlur.enabled = _value;
    }
}
