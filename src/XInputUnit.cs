/*
 * Holds the record history and current state of one input slot, such as a mouse button or touch
 * index. Records live in a list pre-filled with 100 entries that grows by 10 when full.
 * validRecordCount marks how many records at the front are in use, and Reset only zeroes that
 * count, so record objects are reused rather than recreated. Add appends a record, except that
 * consecutive HeldDown or Moved samples overwrite the last record, so a long hold does not grow
 * the history.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 拥有整个周期记录的输入类
/// </summary>
public class XInputUnit
{
    /// <summary>
    /// 输入状态
    /// </summary>
    public enum State
    {
        None,
        Pressed,
        HeldDown,
        Moved,
        Canceled,
        Released,
    }

    /// <summary>
    /// 控制器
    /// </summary>
    public XInputController.Type controller;

    /// <summary>
    /// 当前状态
    /// </summary>
    public State state;
    /// <summary>
    /// 标识
    /// </summary>
    public int identifier;
    /// <summary>
    /// 有效记录总数
    /// </summary>
    public int validRecordCount;
    /// <summary>
    /// 开始的位置
    /// </summary>
    public Vector2 beginPosition;

    /// <summary>
    /// 状态记录列表
    /// </summary>
    public List<XInputRecord> recordList = new List<XInputRecord>();

    /// <summary>
    /// Shared by all units; the constructor allocates this many records for each unit.
    /// </summary>
    static int InitialRecordCount = 100;
    public XInputUnit(XInputController.Type controller)
    {
        // 添加初始化记录 InitialRecordCount 个
        for (int i = 0; i < InitialRecordCount; i++)
        {
            this.recordList.Add(new XInputRecord());
        }
        this.controller = controller;
        // Reset sets the state to None and the count to 0, so a fresh unit is not Valid.
        this.Reset();
    }

    /// <summary>
    /// 添加一个记录
    /// </summary>
    /// <param name="state">状态</param>
    /// <param name="position">屏幕坐标系下的位置</param>
    public void Add(State state, Vector2 position, double time)
    {
        // 获取一个空的输入记录
        XInputRecord inputRecord = FirstInvalidRecord();

        // 开始位置记录
        if (state == State.Pressed)
        {
            // Pressed is the only state that moves beginPosition, which then stays fixed for the
            // rest of the gesture.
            this.beginPosition = position;
        }

        switch (state)
        {
            case State.HeldDown:
            case State.Moved:
                {
                    // Example: the last record is HeldDown at (10,10); Add(HeldDown, (12,10))
                    // rewrites that record as Moved at (12,10) instead of appending, and the state
                    // becomes Moved.
                    if (this.state == State.Moved || this.state == State.HeldDown)
                    {
                        // 替换最后收到的 HeldDown 记录
                        XInputRecord lastInput = RecordCurrent();

                        // 如果位置不同 则为移动状态
                        if (lastInput.positionPixel != position)
                        {
                            state = State.Moved;
                        }

                        lastInput.state = state;
                        lastInput.positionPixel = position;
                        lastInput.time = time;
                        this.state = state;
                        return;
                    }
                    break;
                }
        }

        if (this.state == State.HeldDown && state == State.HeldDown)
        {
            // 替换最后收到的 HeldDown 记录
            XInputRecord lastInput = RecordCurrent();

            lastInput.state = state;
            lastInput.positionPixel = position;
            lastInput.time = time;
            this.state = state;
            return;
        }

        // 记录一个输入状态
        inputRecord.state = state;
        inputRecord.positionPixel = position;
        inputRecord.time = time;

        this.state = state;
        // Only appended records advance the count; overwritten HeldDown or Moved samples do not.
        this.validRecordCount++;
    }

    /// <summary>
    /// 重置记录 使其 RecordCount = 0; state = None;
    /// </summary>
    public void Reset()
    {
        this.validRecordCount = 0;
        this.state = State.None;
    }

    /// <summary>
    /// 返回一个空的可用的 Record
    /// </summary>
    XInputRecord FirstInvalidRecord()
    {
        // 如果记录状态已经使用完毕 则 Add 一个空 Record
        if (this.validRecordCount >= this.recordList.Count)
        {
            // One growth step is enough, because Add uses at most one new record per call.
            for (int i = 0; i < 10; i++)
            {
                this.recordList.Add(new XInputRecord());
            }
        }
        return this.recordList[this.validRecordCount];
    }

    /// <summary>
    /// 状态记录总数
    /// </summary>
    public int RecordCount()
    {
        return this.validRecordCount;
    }
    /// <summary>
    /// 获取到当前帧记录的状态
    /// </summary>
    public XInputRecord RecordCurrent()
    {
        // Needs at least one valid record; with validRecordCount 0 the index is -1, and List
        // throws ArgumentOutOfRangeException.
        return this.recordList[this.validRecordCount - 1];
    }
    /// <summary>
    /// 获取相应的输入状态记录
    /// </summary>
    /// <param name="recordIndex">相应的记录索引</param>
    public XInputRecord Record(int recordIndex)
    {
        // Not bounded by validRecordCount; entries at or past it keep data from earlier gestures.
        return this.recordList[recordIndex];
    }

    /// <summary>
    /// 是否有效
    /// </summary>
    /// <returns></returns>
    public bool Valid()
    {
        if (this.validRecordCount > 0)
        {
            return true;
        }
        return false;
    }
}
