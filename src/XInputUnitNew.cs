using UnityEngine;

/// <summary>
/// 输入单元类
/// </summary>
public class XInputUnitNew
{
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
    /// 状态
    /// </summary>
    public State state { get; private set; }

    /// <summary>
    /// 标识
    /// </summary>
    public int fingerIdentifier;
    /// <summary>
    /// 开始的位置
    /// </summary>
    public Vector2 beginPosition;
    /// <summary>
    /// 当前位置
    /// </summary>
    public Vector2 currentPosition;
    /// <summary>
    /// 是否已经更新过
    /// </summary>
    public bool updated;

    /// <summary>
    /// 更新输入记录
    /// </summary>
    /// <param name="newState">新状态</param>
    /// <param name="position">新位置</param>
    public void Update(State newState, Vector2 position)
    {
        // updated marks the record as seen this frame. XInputManagerNew relies on it to cancel
        // inputs that stopped reporting.
        this.state = newState;
        this.updated = true;
        switch (newState)
        {
            case State.Pressed:
                {
                    // Only a press moves the begin position. Every other state updates just the
                    // current position.
                    this.beginPosition = position;
                    this.currentPosition = position;
                    break;
                }
            default:
                {
                    this.currentPosition = position;
                    break;
                }
        }
    }

    /// <summary>
    /// 重置记录
    /// </summary>
    public void Reset()
    {
        // Only the state is cleared. The positions and fingerIdentifier remain until the next
        // press overwrites them.
        this.state = State.None;
    }
}
