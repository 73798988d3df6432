/*
 * Turns pointer drags into vertical scroll deltas with inertia and rubber-band edges, and hands
 * each delta to UpdatePositionCallback rather than moving anything itself. The owner forwards its
 * pointer events to the OnPoint methods and calls OnUpdate once per frame. After release, OnUpdate
 * slows the fling inside the range 0..EndPosition.y and pulls back toward the nearer edge outside
 * it. Every range check reads CurrentOffsetPosition, which only the owner sets, so it must be kept
 * in step with the deltas the owner applies.
 */
using UnityEngine;

public class BlScrolling : MonoBehaviour
{
    public delegate void UpdatePosition(Vector2 deltaPos);

    private Vector2 m_currentoffsetPosition;
    private Vector2 m_endPosition;
    private Vector2 m_ScrollScreenSize;

    private Vector2 m_velocity;
    private Vector2 m_currentVelocity;
    private Vector3 m_movedOffsetDistance;

    private float m_oldTime;
    private Vector3 m_oldMousePos;
    private bool m_bScrolling;

    private Vector2 m_friction = new Vector2(0f, 2f);
    private float m_sensitiveScroll = 0.7f;
    private float m_moduleOfElasticity = 2f;
    private bool m_bBoundary = true;

    private UpdatePosition m_updateCallback;
    private float m_autoScrollTime;
    private bool m_bEnableScrolling = true;

    public Vector2 CurrentOffsetPosition
    {
        get { return m_currentoffsetPosition; }
        set { m_currentoffsetPosition = value; }
    }

    public Vector2 EndPosition
    {
        get { return m_endPosition; }
        set { m_endPosition = value; }
    }

    public Vector2 ScrollScreenSize
    {
        get { return m_ScrollScreenSize; }
        set { m_ScrollScreenSize = value; }
    }

    public Vector2 Friction
    {
        get { return m_friction; }
        set { m_friction = value; }
    }

    public float ScrollSensitive
    {
        get { return m_sensitiveScroll; }
        set { m_sensitiveScroll = value; }
    }

    public float BoundaryElasticity
    {
        get { return m_moduleOfElasticity; }
        set { m_moduleOfElasticity = value; }
    }

    public bool EnableBoundary
    {
        get { return m_bBoundary; }
        set { m_bBoundary = value; }
    }
	
    public UpdatePosition UpdatePositionCallback
    {
        get { return m_updateCallback; }
        set { m_updateCallback = value; }
    }

    // 관성 스크롤 활성/비활성 설정
    public bool IsEnable
    {
        get
        {
            return m_bEnableScrolling;
        }
        set
        {
            m_bEnableScrolling = value;
        }
    }

    public void OnUpdate()
    {
        // With EnableBoundary off, OnUpdate returns at once, so neither inertia nor the edge
        // bounce runs.
        if (m_bBoundary == false)
        {
            return;
        }
		
        if (m_bScrolling == false)
        {
			if(float.IsInfinity(m_currentVelocity.y) || float.IsNaN(m_currentVelocity.y))
            {
                m_currentVelocity.y = 0;
            }
			
            if (m_currentoffsetPosition.y < 0) // top range
            {
                AdjustCurrentVelocityForBounce(0, 0.1f, Time.deltaTime);
            }
            else if (m_currentoffsetPosition.y > m_endPosition.y) // bottom range
            {  
                AdjustCurrentVelocityForBounce(m_endPosition.y, 0.1f, Time.deltaTime);
            }
			
            if (Mathf.Abs(m_currentVelocity.y) > 0)
            {
                // Out of range the spring alone brings the offset back to the edge.
                if (m_currentoffsetPosition.y >= 0 && m_currentoffsetPosition.y <= m_endPosition.y)
                {
                    Decelerate(100f);
                }
                m_updateCallback(m_currentVelocity * Time.deltaTime);
            }
        }
    }
	
    /// <summary>
    /// Uses SmoothDamp only for the velocity it writes back, a spring toward destination with a 0.1
    /// s smooth time; the damped position it returns is discarded, and OnUpdate applies the new
    /// velocity through the callback itself.
    /// </summary>
    void AdjustCurrentVelocityForBounce(float destination, float smoothTime, float deltaTime)
    {
        float velocity = m_currentVelocity.y;
        Mathf.SmoothDamp(m_currentoffsetPosition.y, destination, ref velocity, smoothTime, Mathf.Infinity, Time.deltaTime);
        m_currentVelocity.y = velocity;
    }

    /// <summary>
    /// Deceleration grows with time since release: at 50 frames per second the first call removes
    /// 100*0.02 = 2, the second 100*0.04 = 4, and so on. If a step would flip the sign, the speed
    /// is set to zero instead of reversing.
    /// </summary>
    void Decelerate(float accel)
    {
        m_autoScrollTime += Time.deltaTime;
        float sign = Mathf.Sign(m_currentVelocity.y);

        m_currentVelocity.y -= sign * accel * m_autoScrollTime;
		
        if (sign * Mathf.Sign(m_currentVelocity.y) < 0)
        {
            m_currentVelocity.y = 0;
        }
    }

    /// <summary>
    /// Sends the difference from the current offset, not the target, so the content lands on
    /// offsetPosition only if CurrentOffsetPosition is up to date.
    /// </summary>
    public void SetForceOffsetPosition(Vector2 offsetPosition)
    {
		Vector2 deltaPosition = offsetPosition - m_currentoffsetPosition;
        m_updateCallback(deltaPosition);
    }
	
    public void OnPointDown()
    {
        m_oldMousePos = Input.mousePosition;
        m_currentVelocity = Vector2.zero;
        m_velocity = Vector2.zero;
        m_bScrolling = true;
    }

    public void OnPointDrag()
    {
        // IsEnable gates only dragging; OnUpdate keeps running inertia and bounce while it is off.
        if(m_bEnableScrolling == false)
        {
            return;
        }
        
        Vector3 curMousePos = Input.mousePosition;
        Vector3 deltaPosition = curMousePos - m_oldMousePos;
        m_oldMousePos = curMousePos;
		
        deltaPosition *= m_sensitiveScroll;
		
        m_movedOffsetDistance = deltaPosition;
		
        // Outside the range, each step shrinks by its overshoot as a share of 20% of
        // ScrollScreenSize.y. With a height of 1000 and an overshoot of 100, a delta of 10 becomes
        // 10 - 10*100/200 = 5, and at an overshoot of 200 it becomes 0.
        if (m_currentoffsetPosition.y < 0 || m_currentoffsetPosition.y > m_endPosition.y)
        {
            Vector2 boundaryRange = m_currentoffsetPosition.y < 0 ? Vector2.zero : m_endPosition;

            deltaPosition.y = deltaPosition.y - deltaPosition.y * Mathf.Abs(m_currentoffsetPosition.y - boundaryRange.y) / (m_ScrollScreenSize.y * 0.2f);
        }

        m_updateCallback(deltaPosition);
		
        m_oldTime = Time.time;
        m_bScrolling = true;
    }

    public void OnPointBeginDrag()
    {
        m_oldMousePos = Input.mousePosition;
    }

    public void OnPointEndDrag()
    {
        float deltaTime = Time.time - m_oldTime;
		
        // The fling velocity starts from the last drag step, already scaled once by sensitivity
        // before rubber-band damping, divided by the time since that step. It is then scaled by
        // sensitivity again and halved: 7 units and 0.02 s give 350*0.7 = 245, then 122.5 per
        // second.
        m_velocity = (m_movedOffsetDistance / deltaTime) * m_sensitiveScroll;
        m_currentVelocity = m_velocity * 0.5f;

        m_autoScrollTime = 0;
        m_bScrolling = false;
    }
}
