/*
 * Polls the mouse and touch screen each frame and turns their input into XInputUnit state
 * histories. XInputManager creates one mouse controller and one touch controller in Awake and
 * calls OnUpdate on both every frame. Each controller does work only while the current EventSystem
 * input module matches its kind. A controller owns a fixed set of units, one per mouse button or
 * touch index, and each frame it first ages last frame's states (Pressed becomes HeldDown,
 * Released is cleared) before writing new ones. The Valid and ValidUnitList queries report units
 * holding at least one record, optionally filtered by current state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Input 控制器基类
/// </summary>
public abstract class XInputController
{
    /// <summary>
    /// 控制器类型
    /// </summary>
    public enum Type
    {
        Mouse,
        Touch,
    }

    /// <summary>
    /// Filled once in the constructor with MaxInputUnitCount units and never resized, so index i
    /// always maps to the same button or touch slot.
    /// </summary>
    protected List<XInputUnit> inputUnitList { get; private set; }

    protected abstract int MaxInputUnitCount();
    public abstract void OnUpdate();

    public XInputController(Type controller)
    {
        this.inputUnitList = new List<XInputUnit>();
        // MaxInputUnitCount is called while the base constructor runs, before any derived
        // constructor body, so overrides must return a value that needs no derived fields.
        for (int i = 0; i < this.MaxInputUnitCount(); i++) 
        {
            this.inputUnitList.Add(new XInputUnit(controller));
            // The identifier equals the slot index, e.g. 1 for the right mouse button.
            this.inputUnitList[i].identifier = i;
        }
    }

    /// <summary>
    /// 是否有效
    /// </summary>
    /// <returns></returns>
    public bool Valid()
    {
        for (int i = 0; i < this.inputUnitList.Count; i++)
        {
            if (this.inputUnitList[i].Valid())
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 有效的输入单元列表
    /// </summary>
    /// <returns></returns>
    public List<XInputUnit> ValidUnitList()
    {
        List<XInputUnit> inputUnitList = new List<XInputUnit>();
        foreach (XInputUnit inputUnit in this.inputUnitList)
        {
            if (inputUnit.Valid())
            {
                inputUnitList.Add(inputUnit);
            }
        }
        return inputUnitList;
    }
    /// <summary>
    /// 有效的输入单元列表
    /// </summary>
    /// <returns></returns>
    public List<XInputUnit> ValidUnitList(XInputUnit.State currentState)
    {
        List<XInputUnit> inputUnitList = ValidUnitList();
        for (int i = 0; i < inputUnitList.Count; i++)
        {
            // Removing shifts the next item into index i, so i is stepped back to test that item
            // too; e.g. filtering states [Moved, Moved, Pressed] for Pressed removes index 0,
            // rechecks index 0, removes it again, and leaves [Pressed].
            if (inputUnitList[i].state != currentState)
            {
                inputUnitList.RemoveAt(i);
                i--;
            }
        }
        return inputUnitList;
    }
}

/// <summary>
/// Input mouse
/// </summary>
public class XInputControllerMouse : XInputController
{
    public XInputControllerMouse(Type controller) : base(controller) { }
    protected override int MaxInputUnitCount()
    {
        return 3;
    }
    public override void OnUpdate()
    {
        // Requires EventSystem.current to exist; while another input module is active, this
        // controller leaves its units untouched for the frame.
        if (!(UnityEngine.EventSystems.EventSystem.current.currentInputModule is UnityEngine.EventSystems.StandaloneInputModule))
        { 
            return; 
        }

        XInputUnit inputUnit;
        // DateTime ticks are 100 ns units, so dividing by 10,000,000 gives seconds.
        double time = System.DateTime.Now.Ticks / 10000000.0;
        // Ages last frame's states first: a press seen last frame continues as HeldDown at the
        // same position, and a release is cleared, so a Released unit is visible for exactly one
        // frame.
        foreach (XInputUnit unit in inputUnitList)
        {
            switch (unit.state)
            {
                case XInputUnit.State.Pressed:
                    unit.Add(XInputUnit.State.HeldDown, unit.RecordCurrent().positionPixel, time);
                    break;
                case XInputUnit.State.Released:
                    unit.Reset();
                    break;
            }
        }
        // Indices 0, 1 and 2 are Unity's left, right and middle mouse buttons, one unit each.
        for (int index = 0; index < MaxInputUnitCount(); ++index)
        {
            inputUnit = this.inputUnitList[index];

            if (Input.GetMouseButtonDown(index))
            {
                // A new press discards the unit's previous history before recording Pressed.
                inputUnit.Reset();
                inputUnit.Add(XInputUnit.State.Pressed, Input.mousePosition.ToVector2(), time);
            }
            else if (Input.GetMouseButton(index))
            {
                // XInputUnit.Add merges consecutive HeldDown records and turns them into Moved
                // when the position has changed.
                inputUnit.Add(XInputUnit.State.HeldDown, Input.mousePosition.ToVector2(), time);
            }
            else if (Input.GetMouseButtonUp(index))
            {
                inputUnit.Add(XInputUnit.State.Released, Input.mousePosition.ToVector2(), time);
            }
        }
    }
}
/// <summary>
/// Input touch
/// </summary>
public class XInputControllerTouch : XInputController
{
    public XInputControllerTouch(Type controller) : base(controller) { }
    protected override int MaxInputUnitCount()
    {
        // Up to 20 simultaneous touches are tracked.
        return 20;
    }
    public override void OnUpdate()
    {
        if (!(UnityEngine.EventSystems.EventSystem.current.currentInputModule is UnityEngine.EventSystems.TouchInputModule))
        {
            return;
        }

        XInputUnit inputUnit;
        double time = System.DateTime.Now.Ticks / 10000000.0;
        foreach (XInputUnit unit in inputUnitList)
        {
            switch (unit.state)
            {
                case XInputUnit.State.Pressed:
                    unit.Add(XInputUnit.State.HeldDown, unit.RecordCurrent().positionPixel, time);
                    break;
                case XInputUnit.State.Released:
                    unit.Reset();
                    break;
            }
        }

        Touch touch;
        // Units are matched to touches by their index in the current touch list, not by fingerId,
        // so a unit follows whichever touch currently sits at that index.
        for (int i = 0; i < inputUnitList.Count; i++)
        {
            inputUnit = this.inputUnitList[i];
            if (i < Input.touchCount)
            {
                touch = Input.GetTouch(i);

                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        inputUnit.Reset();
                        inputUnit.Add(XInputUnit.State.Pressed, touch.position, time);
                        break;
                    case TouchPhase.Moved:
                        // If the unit has no open gesture, because it is empty or its last gesture
                        // ended, a Pressed record is inserted first, so every history begins with
                        // Pressed even when the Began phase was missed.
                        if (!inputUnit.Valid() || inputUnit.RecordCurrent().state == XInputUnit.State.Canceled || inputUnit.RecordCurrent().state == XInputUnit.State.Released)
                        {
                            inputUnit.Reset();
                            inputUnit.Add(XInputUnit.State.Pressed, touch.position, time);
                        }
                        inputUnit.Add(XInputUnit.State.Moved, touch.position, time);
                        break;
                    case TouchPhase.Stationary:
                        if (!inputUnit.Valid() || inputUnit.RecordCurrent().state == XInputUnit.State.Canceled || inputUnit.RecordCurrent().state == XInputUnit.State.Released)
                        {
                            inputUnit.Reset();
                            inputUnit.Add(XInputUnit.State.Pressed, touch.position, time);
                        }
                        inputUnit.Add(XInputUnit.State.HeldDown, touch.position, time);
                        break;
                    case TouchPhase.Canceled:
                        if (!inputUnit.Valid() || inputUnit.RecordCurrent().state == XInputUnit.State.Canceled || inputUnit.RecordCurrent().state == XInputUnit.State.Released)
                        {
                            inputUnit.Reset();
                            inputUnit.Add(XInputUnit.State.Pressed, touch.position, time);
                        }
                        inputUnit.Add(XInputUnit.State.Canceled, touch.position, time);
                        break;
                    case TouchPhase.Ended:
                        if (!inputUnit.Valid() || inputUnit.RecordCurrent().state == XInputUnit.State.Canceled || inputUnit.RecordCurrent().state == XInputUnit.State.Released)
                        {
                            inputUnit.Reset();
                            inputUnit.Add(XInputUnit.State.Pressed, touch.position, time);
                        }
                        inputUnit.Add(XInputUnit.State.Released, touch.position, time);
                        break;
                }
            }
            else
            {
                // Slots beyond the current touch count are cleared every frame.
                inputUnit.Reset();
            }
        }
    }
}

/// <summary>
/// 输入管理类
/// </summary>
public class XInputManager : XSingleton<XInputManager>
{
    private List<XInputController> controllerList = new List<XInputController>();

    private void Awake()
    {
        XInputController controller;
        // Both controllers are always created; the active input module decides each frame which
        // one records input.
        controller = new XInputControllerMouse(XInputController.Type.Mouse);
        this.controllerList.Add(controller);

        controller = new XInputControllerTouch(XInputController.Type.Touch);
        this.controllerList.Add(controller);
    }
    public void WakeUp()
    {
    }
    private void Start()
    {
    }
    private void Update()
    {
        foreach (XInputController controller in controllerList)
        {
            controller.OnUpdate();
        }
    }

    /// <summary>
    /// 是否有效
    /// </summary>
    /// <returns></returns>
    public bool Valid()
    {
        foreach (XInputController controller in this.controllerList)
        {
            if (controller.Valid())
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 是否有效
    /// </summary>
    /// <param name="checkState">检查的输入记录状态</param>
    /// <returns>检查到输入是否有效</returns>
    public bool Valid(XInputUnit.State checkState)
    {
        // True when any controller has at least one unit whose current state equals checkState.
        List<XInputUnit> inputUnitList = ValidUnitList(checkState);
        if (inputUnitList.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 有效的输入单元列表
    /// </summary>
    /// <returns></returns>
    public List<XInputUnit> ValidUnitList()
    {
        List<XInputUnit> inputUnitList = new List<XInputUnit>();
        foreach (XInputController controller in this.controllerList)
        {
            inputUnitList.Add(controller.ValidUnitList());
        }
        return inputUnitList;
    }
    /// <summary>
    /// 有效的输入单元列表
    /// </summary>
    /// <returns></returns>
    public List<XInputUnit> ValidUnitList(XInputUnit.State currentState)
    {
        List<XInputUnit> inputUnitList = new List<XInputUnit>();
        foreach (XInputController controller in this.controllerList)
        {
            inputUnitList.Add(controller.ValidUnitList(currentState));
        }
        return inputUnitList;
    }
}
