/*
 * Pans and pinch-zooms a map UI element by changing its anchoredPosition and localScale from
 * touches the input manager delivers, after registering with it on awake. Touches that begin over
 * any of the three info cards are ignored. One finger drags the map from its position at touch
 * start, and two fingers scale it around the current view centre. CameraRect and SetCameraFocus
 * convert between the transform and map coordinates, and the view can be saved to a memory stream
 * or to a single backup slot.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;


public class MapCamera : XMonoObject, IXInputManagerNew, IXMemoryStream
{
    static int Version = 1;

    public static MapCamera Current { get; private set; }
    public RectTransform rectTransform { get; private set; }
    public bool touching { get; private set; }
    public bool moving { get; private set; }
    public bool zooming { get; private set; }
    /// <summary>
    /// Marks a touch as a drag rather than a tap. It stays set after the finger is released and is
    /// cleared by OnUpdate once no valid input remains, or by a cycle with no valid touches.
    /// </summary>
    public bool movedInThisTouchProcess { get; private set; }

    Vector2 cameraPosition;
    Vector2 cameraScale;
    /// <summary>
    /// Map position when a single-finger touch started. Panning sets the position to this plus the
    /// finger's total offset, so moves are measured from touch start and are not accumulated per
    /// cycle.
    /// </summary>
    [HideInInspector]public Vector2 originalMapPosition;
    double minimumMoveDistanceForTouchEvent;



    /// <summary>
    /// One backup slot: a later backup overwrites it, and restoring before any backup applies the
    /// default (0,0) position and scale.
    /// </summary>
    Vector2 backupPosition;
    Vector2 backupScale;

    /// <summary>
    /// ReadFrom consumes the same order: version, position x, y, scale x, y.
    /// </summary>
    public void WriteTo(XMemoryStream memoryStream)
    {
        memoryStream.Write(Version);          
        memoryStream.Write(cameraPosition.x);
        memoryStream.Write(cameraPosition.y);
        memoryStream.Write(cameraScale.x);
        memoryStream.Write(cameraScale.y);

    }

    /// <summary>
    /// Applies the values straight to rectTransform, so OnAwake must have run first.
    /// </summary>
    public void ReadFrom(XMemoryStream memoryStream)
    {
        int version = memoryStream.ReadInt();

        float px = memoryStream.ReadFloat();
        float py = memoryStream.ReadFloat();
        float sx = memoryStream.ReadFloat();
        float sy = memoryStream.ReadFloat();

        cameraPosition = XVector2Helper.Create( px, py );
        cameraScale = XVector2Helper.Create(sx, sy);
        rectTransform.anchoredPosition = cameraPosition;
        rectTransform.localScale = cameraScale;

    }

    protected override void OnAwake()
    {
        base.OnAwake();
        Current = this;
        rectTransform = GetComponent<RectTransform>();
        touching = false;
        moving = false;
        zooming = false;

        // Both branches set the scale to screen width over element width so the map spans the
        // screen horizontally, and only the narrower-screen branch floors it at 0.8. Example: a
        // 1280 screen and a 1920 element give 0.667, which is raised to 0.8.
        Vector2 screenCoordinateSize = XDeviceInfo.ScreenSizeScreenCoordinate();
        if (screenCoordinateSize.x > rectTransform.sizeDelta.x)
        {
            // UI 엘리먼트의 가로 길이가 넘어갈 경우이다.
            rectTransform.localScale = XVector2Helper.Create( screenCoordinateSize.x / rectTransform.sizeDelta.x );
        }
        else
        {
            rectTransform.localScale = XVector2Helper.Create(screenCoordinateSize.x / rectTransform.sizeDelta.x );
            if(rectTransform.localScale.x < 0.8f)
            {
                rectTransform.localScale = XVector2Helper.Create(0.8f, 0.8f);
            }
        }

        movedInThisTouchProcess = false;
        XSingleton<XInputManagerNew>.Instance.EventListener_Register(this);

        // Distance from the origin to (width/200, height/200) in pixels. On 1920x1080 those
        // components are 9.6 and 5.4, so larger screens need a longer drag before a touch counts
        // as moved.
        minimumMoveDistanceForTouchEvent = XVector2Helper.Create(0.0f).Distance(XVector2Helper.Create
  (Screen.width / 200.0f, Screen.height / 200.0f));
    }

    protected override void OnRelease()
    {
        base.OnRelease();
        if (XSingleton<XInputManagerNew>.InstanceValid)
        {
            XSingleton<XInputManagerNew>.Instance.EventListener_Unregister(this);
        }   
    }

    protected override void OnStart()
    {
        base.OnStart();
        cameraPosition = rectTransform.anchoredPosition;
        cameraScale = rectTransform.localScale;
    }

    /// <summary>
    /// A pinch sets doNotProcessMoveInCurrentCycle, which blocks one-finger panning until a release
    /// or a cycle without valid input, so a finger left over from a pinch never pans.
    /// checkTouchValid is set on release for OnUpdate.
    /// </summary>
    bool doNotProcessMoveInCurrentCycle;
    bool checkTouchValid;
    protected override void OnUpdate()
    {
        base.OnUpdate();
        // The release branch of HandleTouch keeps movedInThisTouchProcess, so it is cleared here
        // only once ValidInputExists reports false.
        if(checkTouchValid)
        {
            if (false == XSingleton<XInputManagerNew>.Instance.ValidInputExists())
            {
                checkTouchValid = false;
                movedInThisTouchProcess = false;
            }   
        }
        
    }
       
    float zoomBeginScale;

    public void IXInputManagerNew_HandleTouch(List<XInputUnitNew> inputUnitList)
    {        
        RectTransform parentTransform = transform.parent.GetComponent<RectTransform>();

        List<XInputUnitNew> validInputList = XInputRectTransform.ValidInputUnitList(parentTransform, inputUnitList);
        
        // 현재 지도 상의 유효 터치인지를 체크하자.
        
        
        foreach(XInputUnitNew inputUnit in validInputList.Clone())
        {
            if (null != BattleUnitInfoCardController.Current)
            {
                if (true == BattleUnitInfoCardController.Current.rectTransform.Contains(inputUnit.beginPosition))
                {
                    // 포커스 카드 위에 있을 경우는 처리하지 않음 .
                    validInputList.Remove(inputUnit);
                    continue;
                }
            }

            if (null != NationInfocardController.Current)
            {
                if (true == NationInfocardController.Current.rectTransform.Contains(inputUnit.beginPosition))
                {
                    // 포커스 카드 위에 있을 경우는 처리하지 않음 .
                    validInputList.Remove(inputUnit);
                    continue;
                }
            }

            if (null != ScenePlayBuildingCommandCardController.Current)
            {
                if (true == ScenePlayBuildingCommandCardController.Current.rectTransform.Contains(inputUnit.beginPosition))
                {
                    // 포커스 카드 위에 있을 경우는 처리하지 않음 .
                    validInputList.Remove(inputUnit);
                    continue;
                }
            }
        }

        if (validInputList.Count == 0)
        {         
            touching = false;
            moving = false;
            zooming = false;
            doNotProcessMoveInCurrentCycle = false;
            movedInThisTouchProcess = false;
        }
        else if (validInputList.Count == 1)
        {
            if (validInputList[0].state == XInputUnitNew.State.Released ||
                validInputList[0].state ==  XInputUnitNew.State.Canceled)
            {
                touching = false;
                moving = false;
                zooming = false;
                doNotProcessMoveInCurrentCycle = false;
                checkTouchValid = true;
            }
            else if (!doNotProcessMoveInCurrentCycle)
            {
                if (!touching)
                {
                    touching = true;
                    originalMapPosition = rectTransform.anchoredPosition;
                    movedInThisTouchProcess = false;
                }
                if (validInputList[0].state == XInputUnitNew.State.Moved &&
                    validInputList[0].beginPosition.Distance(validInputList[0].currentPosition) >
                    minimumMoveDistanceForTouchEvent)
                {
                    movedInThisTouchProcess = true;
                }
                touching = true;
                Vector2 diff = validInputList[0].currentPosition - validInputList[0].beginPosition;
                rectTransform.anchoredPosition = originalMapPosition + diff;
                moving = true;
                CheckCameraBound();
                zooming = false;
            }
        }
        else if (validInputList.Count == 2)
        {
            // zoomBeginScale is taken once per pinch, so each cycle scales from the pinch start
            // instead of compounding.
            if (!zooming)
            {
                zooming = true;
                zoomBeginScale = rectTransform.localScale.x;
            }
            movedInThisTouchProcess = true;
            doNotProcessMoveInCurrentCycle = true;
            
            // Zoom in / out !!
            XInputUnitNew unit0 = validInputList[0];
            XInputUnitNew unit1 = validInputList[1];

            float beginSquareDistance =
                (unit0.beginPosition - unit1.beginPosition).sqrMagnitude;

            float currentSquareDistance =
                (unit0.currentPosition - unit1.currentPosition).sqrMagnitude;

            // A ratio of squared distances, so scale follows the square of the finger spread.
            // Fingers going from 100 to 200 apart at scale 1 give 4, and going to 50 apart give
            // 0.25.
            float scaleOfZoom = zoomBeginScale * currentSquareDistance / beginSquareDistance;

            
            // Captured before rescaling so its centre can be refocused afterwards, keeping the
            // same map point in the middle of the view.
            var rect2D = CameraRect();
            rectTransform.localScale = XVector2Helper.Create(scaleOfZoom, scaleOfZoom);

            zooming = true;
            moving = true;
            movedInThisTouchProcess = true;

            SetCameraFocus(rect2D.Center());
        }
        cameraPosition = rectTransform.anchoredPosition;
        cameraScale = rectTransform.localScale;
    }

    /// <summary>
    /// Visible area in map units: anchoredPosition negated and parent size, each divided by scale.
    /// Example: anchored (-200,-100), scale 2 and parent 800x600 give origin (100,50) and size
    /// 400x300.
    /// </summary>
    public XRect2D CameraRect()
    {
        return new XRect2D(
            -rectTransform.anchoredPosition.x / rectTransform.localScale.x,
            -rectTransform.anchoredPosition.y / rectTransform.localScale.y,
            rectTransform.parent.GetComponent<RectTransform>().sizeDelta.x / rectTransform.localScale.x,
            rectTransform.parent.GetComponent<RectTransform>().sizeDelta.y / rectTransform.localScale.y
            );
    }

    public void SetCameraFocus(RectTransform rectTransform)
    {
        SetCameraFocus(PositionInMap(rectTransform));
    }

    /// <summary>
    /// The parameter shadows the property, so this.rectTransform is the map that the position is
    /// converted into.
    /// </summary>
    public Vector2 PositionInMap(RectTransform rectTransform)
    {
        return this.rectTransform.PositionInTransformAsReferenceResolution( rectTransform.position );
    }


    public void SetCameraFocus( TileController tileController)
    {
        SetCameraFocus(tileController.rectTransform);
    }

    /// <summary>
    /// Half the view size times scale is half the parent size, so anchoredPosition = parentSize/2 -
    /// center*scale. Example: center (300,200), scale 2 and parent 800x600 give (-200,-100), which
    /// CameraRect centres on (300,200).
    /// </summary>
    public void SetCameraFocus( Vector2 cameraCenter)
    {
        float anchoredPositionX =  -cameraCenter.x * rectTransform.localScale.x + CameraRect().size.x / 2 * rectTransform.localScale.x;
        float anchoredPositionY =  -cameraCenter.y * rectTransform.localScale.y + CameraRect().size.y / 2 * rectTransform.localScale.y;
        rectTransform.anchoredPosition = XVector2Helper.Create(anchoredPositionX, anchoredPositionY);

        CheckCameraBound();
    }

    public void CameraInfoBackup()
    {
        backupPosition = this.rectTransform.anchoredPosition;
        backupScale = this.rectTransform.localScale;
    }

    public void CameraInfoRestore()
    {
        this.rectTransform.anchoredPosition = backupPosition;
        this.rectTransform.localScale = backupScale;
        CheckCameraBound();
    }

    public void CheckCameraBound()
    {
    }

    /// <summary>
    /// Without a fixed ratio each axis is scaled separately from the origin. With it, the smaller
    /// ratio is used and the map is centred by half the leftover space. Example: parent 800x600 and
    /// map 1000x500 give ratios 0.8 and 1.2, scale 0.8 and margins (0,100).
    /// </summary>
    public void SetZoomFiilToParentTransform(bool fixedAspectRatio)
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        
        RectTransform parentRectTransform = transform.parent.GetComponent<RectTransform>();
        float widthScale = parentRectTransform.sizeDelta.x / rectTransform.sizeDelta.x;
        float heightScale = parentRectTransform.sizeDelta.y / rectTransform.sizeDelta.y;
        
        if (false == fixedAspectRatio)
        {
            // 비율이 안맞을떄
            rectTransform.anchoredPosition = XVector2Helper.Create(0.0f);
            rectTransform.localScale = XVector2Helper.Create(widthScale, heightScale);
        }
        else
        {
            // 고정 비율일때
            float usedScale;
            if (widthScale < heightScale)
            {
                usedScale = widthScale;    
            }
            else
            {
                usedScale = heightScale;
            }

            float marginY = 0;
            float marginX = 0;
            marginX = (parentRectTransform.sizeDelta.x - rectTransform.sizeDelta.x * usedScale ) / 2;
            marginY = (parentRectTransform.sizeDelta.y - rectTransform.sizeDelta.y * usedScale ) / 2;
            
            rectTransform.anchoredPosition = XVector2Helper.Create(marginX, marginY);
            rectTransform.localScale = XVector2Helper.Create(usedScale, usedScale);

        }
    }
}
