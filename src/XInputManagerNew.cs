/*
 * Tracks touches as a reusable pool of XInputUnitNew records keyed by fingerId, and once per frame
 * passes the active records to registered listeners. Update runs four steps in a fixed order: age
 * last frame's records, apply this frame's touches, cancel any active record that no touch
 * updated, then notify listeners. A record returns to the pool by going to state None, and
 * GetEmptyUnit reuses such a record before growing the list. The updated flag is cleared in the
 * first step and set by XInputUnitNew.Update, which lets the third step tell which fingers
 * vanished.
 */
using UnityEngine;
using System.Collections.Generic;


public class XInputManagerNew : XSingleton<XInputManagerNew>
{
    /// <summary>
    /// The list never shrinks; records in state None are free slots.
    /// </summary>
    private List<XInputUnitNew> inputUnitList;
    private List<IXInputManagerNew> eventListenerList;

    private bool touchInputExists = false;


    void Awake()
    {
        inputUnitList = new List<XInputUnitNew>();
        eventListenerList = new List<IXInputManagerNew>();

        InstanceValid = true;
    }
    void Update()
    {
        // Must run before touches are read, because it clears each record's updated flag, which
        // the later steps depend on.
        this.UpdateOldInput();
        this.UpdateInputTypeTouch();
        // Must run after the touch pass, so that only records no touch reached this frame are
        // marked Canceled.
        this.UpdateUnhandledInput();

        // Listeners see the records after all of this frame's changes have been applied.
        this.CallEventHandler();
    }

    /// <summary>
    /// 注册的监听器重置
    /// </summary>
    public void EventListener_Reset()
    {
        this.eventListenerList.Clear();
    }
    /// <summary>
    /// 注册监听器
    /// </summary>
    /// <param name="eventListener"></param>
    public void EventListener_Register(IXInputManagerNew eventListener)
    {
        this.eventListenerList.Add(eventListener);
    }
    /// <summary>
    /// 删除注册的监听器
    /// </summary>
    /// <param name="eventListener"></param>
    public void EventListener_Unregister(IXInputManagerNew eventListener)
    {
        this.eventListenerList.Remove(eventListener);
    }

    /// <summary>
    /// 获得当前有效的输入状态
    /// </summary>
    /// <returns>有效输入记录列表</returns>
    public List<XInputUnitNew> ValidInputList()
    {
        // Builds a new list on each call, but it holds the pooled record objects themselves, so
        // their contents change on later frames.
        List<XInputUnitNew> inputList = new List<XInputUnitNew>();

        foreach (XInputUnitNew record in this.inputUnitList)
        {
            // 跳过未使用的输入记录
            if (XInputUnitNew.State.None == record.state)
            {
                continue;
            }
            // 添加到已记录的状态中
            inputList.Add(record);
        }
        return inputList;
    }

    /// <summary>
    /// 调用监听器方法
    /// </summary>
    void CallEventHandler()
    {
        List<XInputUnitNew> inputList = this.ValidInputList();
        // Listeners are not called on frames with no active record.
        if (inputList.Count > 0)
        {
            List<IXInputManagerNew> eventListenerList = this.eventListenerList.Clone();
            foreach (IXInputManagerNew eventListener in eventListenerList)
            {
                eventListener.IXInputManagerNew_HandleTouch(inputList);
            }
        }
    }

    /// <summary>
    /// Get 相应的 record 如果找不到相应 fingerIndentifier 的记录
    /// 则返回 null
    /// </summary>
    /// <param name="fingerIdentifier"></param>
    /// <returns></returns>
    public XInputUnitNew GetInputUnit(int fingerIdentifier)
    {
        // Free records are skipped, so a stale fingerIdentifier left in a recycled record cannot
        // match a new finger.
        foreach (XInputUnitNew record in this.inputUnitList)
        {
            // 跳过未使用的输入记录
            if (XInputUnitNew.State.None == record.state)
            {
                continue;
            }
            // 搜索拥有对应 fingerIdentifier 的输入
            if (record.fingerIdentifier != fingerIdentifier)
            {
                continue;
            }
            // 返回对应 fingerIdentifier 的输入
            return record;
        }
        return null;
    }

    /// <summary>
    /// 获取一个空的
    /// </summary>
    /// <returns></returns>
    XInputUnitNew GetEmptyUnit()
    {
        foreach (XInputUnitNew record in this.inputUnitList)
        {
            // 跳过使用过的输入记录
            if (XInputUnitNew.State.None != record.state)
            {
                continue;
            }
            // 返回一个未使用的输入记录
            return record;
        }
        // 如果没有找到一个空的 则新建一个
        XInputUnitNew emptyRecord = new XInputUnitNew();
        // The new record joins the pool at once and stays free (None) until the caller sets its
        // state.
        this.inputUnitList.Add(emptyRecord);
        emptyRecord.Reset();
        return emptyRecord;
    }

    /// <summary>
    /// 是否存在检查到的输入
    /// </summary>
    /// <returns>是否存在检查到的输入</returns>
    public bool ValidInputExists()
    {
        foreach (XInputUnitNew record in this.inputUnitList)
        {
            // 跳过未使用的输入记录
            if (XInputUnitNew.State.None == record.state)
            {
                continue;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// 上一帧没有检测到的输入清空
    /// </summary>
    void UpdateOldInput()
    {
        foreach (XInputUnitNew record in this.inputUnitList)
        {
            // Cleared for every record so that UpdateUnhandledInput can tell which records were
            // touched this frame.
            record.updated = false;
            switch (record.state)
            {
                case XInputUnitNew.State.Pressed:
                    {
                        // Pressed lasts one frame and then continues as HeldDown at the last
                        // position.
                        record.Update(XInputUnitNew.State.HeldDown, record.currentPosition);
                        break;
                    }
                case XInputUnitNew.State.Canceled:
                case XInputUnitNew.State.Released:
                    {
                        // Canceled and Released also last one frame; after that the record is free
                        // for reuse.
                        record.Reset();
                        break;
                    }
            }
        }
    }
    /// <summary>
    /// 未处理的输入
    /// </summary>
    void UpdateUnhandledInput()
    {
        // An active record that no touch updated has lost its finger without an Ended or Canceled
        // phase, so it is canceled here and freed on the next frame.
        foreach (XInputUnitNew record in this.inputUnitList)
        {
            // 跳过未使用的输入记录
            if (XInputUnitNew.State.None == record.state)
            {
                continue;
            }
            // 跳过已经更新过的输入记录
            if (record.updated)
            {
                continue;
            }
            // 将未更新的输入记录标记为 Canceled
            record.Update(XInputUnitNew.State.Canceled, record.currentPosition);
        }
    }

    /// <summary>
    /// 检测 TouchInput 输入
    /// </summary>
    void UpdateInputTypeTouch()
    {
        // 检查 Touch 输入
        {
            XInputUnitNew record;
            Touch touch;

            int touchLength = Input.touchCount;
            for (int index = 0; index < touchLength; ++index)
            {
                this.touchInputExists = true;

                touch = Input.GetTouch(index);
                // Looks up the active record already following this finger; a new finger gets a
                // free record tagged with its fingerId.
                record = this.GetInputUnit(touch.fingerId);
                // 不存在则添加
                if (null == record)
                {
                    record = this.GetEmptyUnit();
                    record.fingerIdentifier = touch.fingerId;
                }

                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        {
                            // Began always starts a fresh record, even if one with this fingerId
                            // was active, and sets the begin position anew.
                            record.Reset();
                            record.Update(XInputUnitNew.State.Pressed, touch.position);
                            break;
                        }
                    case TouchPhase.Moved:
                        {
                            record.Update(XInputUnitNew.State.Moved, touch.position);
                            break;
                        }
                    case TouchPhase.Stationary:
                        {
                            record.Update(XInputUnitNew.State.HeldDown, touch.position);
                            break;
                        }
                    case TouchPhase.Canceled:
                        {
                            record.Update(XInputUnitNew.State.Canceled, touch.position);
                            break;
                        }
                    case TouchPhase.Ended:
                        {
                            record.Update(XInputUnitNew.State.Released, touch.position);
                            break;
                        }
                }
            }
        }
    }
    /// <summary>
    /// 检测 MouseInput 输入
    /// </summary>
    void UpdateInputTypeMouse()
    {
        // 如果在当前帧里检查到 Touch 输入 则这一帧不检查 Mouse 输入
        if (this.touchInputExists)
        {
            return;
        }
        // 检查当前出现的 Mouse 输入
        {
            XInputUnitNew record;
            Touch touch;

            const int mouseLeft = 0;
            const int mouseRight = 1;
            const int mouseMiddle = 2;

            for (int index = mouseLeft; index < 3; ++index)
            {
                // 跳过未检测到的 Mouse 输入
                if (!Input.GetMouseButton(index) && 
                    !Input.GetMouseButton(index) && 
                    !Input.GetMouseButtonUp(index))
                {
                    continue;
                }

                record = this.GetInputUnit(index);
                // 不存在则添加
                if (null == record)
                {
                    record = this.GetEmptyUnit();
                    record.fingerIdentifier = index;
                }

                if (Input.GetMouseButtonDown(index))
                {
                    record.Reset();
                    record.Update(XInputUnitNew.State.Pressed, XVector3Extension.ToVector2(Input.mousePosition));
                }
                else if (Input.GetMouseButton(index))
                {

                    if (record.beginPosition != XVector3Extension.ToVector2(Input.mousePosition))
                    {
                        record.Update(XInputUnitNew.State.Moved, XVector3Extension.ToVector2(Input.mousePosition));
                    }
                    else
                    {
                        record.Update(XInputUnitNew.State.HeldDown, XVector3Extension.ToVector2(Input.mousePosition));
                    }
                }
                else if (Input.GetMouseButtonUp(index))
                {
                    record.Update(XInputUnitNew.State.Released, XVector3Extension.ToVector2(Input.mousePosition));
                }
            }
        }
    }
}
