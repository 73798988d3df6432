/*
 * Animates one UI particle for each physics step. It ages the particle by the fixed timestep,
 * moves it by velocity, scales it by scaleSpeed, turns it by rotationSpeed and changes its image
 * alpha. Velocity gains its own acceleration plus the owner's gravity. The emitter creates the
 * cell, fills in these fields and destroys it after active turns false.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlParticleCell : MonoBehaviour 
{
    public RectTransform rectTransform { get; private set; }

    public Image image { get; private set; }

    public BlParticleSystem owner;
    public float originalLifeTime;
    public float lifeTime;
    public Vector2 velocity;
    public Vector2 acceleration;
    public BlParticleSystemOpacityOverLifeTime.ValueType opacityChangeValueType;
    public float opacityOriginal;
    public float opacityChangeValue;
    public Vector3 rotationSpeed;
    public Vector3 scaleSpeed;
    public bool active;

    void Awake()
    {
        // Adding a RectTransform, CanvasRenderer and Image lets a bare GameObject draw on the
        // owner's canvas.
        rectTransform   = gameObject.AddComponent<RectTransform>();
        CanvasRenderer _canvasRenderer = gameObject.AddComponent<CanvasRenderer>();
        image           = gameObject.AddComponent<Image>();
    }

    /// <summary>
    /// The emitter calls this before it sets lifeTime and colour. Unity calls Start again before
    /// the first FixedUpdate, so the recorded originals come from the values the emitter assigned.
    /// </summary>
    public void Start()
    {
        active              = true;
        originalLifeTime    = lifeTime;
        opacityOriginal     = image.color.a;
    }

    void FixedUpdate()
    {
        if (!active)
        { 
            active = false;
            return;
        }

        lifeTime            -= Time.fixedDeltaTime;
        // Reaching zero only clears active. This step still moves the cell, and the emitter
        // destroys it on its next pass.
        if (lifeTime <= 0)
        {
            lifeTime = 0;
            active = false;
        }

        transform.localPosition = transform.localPosition + (velocity * Time.fixedDeltaTime).ToVector3();
        Vector2 _localScale = (transform.localScale + scaleSpeed * Time.fixedDeltaTime);
        // Scale is clamped at zero, so a negative scaleSpeed shrinks the particle away instead of
        // flipping it.
        if (_localScale.x < 0)
        {
            _localScale.x = 0;
        }
        if (_localScale.y < 0)
        {
            _localScale.y = 0;
        }
        transform.localScale                = _localScale;
        velocity                            = velocity + acceleration * Time.fixedDeltaTime + owner.gravity * Time.fixedDeltaTime;

        // Percent spreads the change over the whole life. For example, original alpha 1, change -1
        // and half the life left gives 1 + 0.5 × -1 = 0.5.
        if (opacityChangeValueType == BlParticleSystemOpacityOverLifeTime.ValueType.Percent)
        {
            image.color = XColorHelper.Create(image.color.r, image.color.g, image.color.b, 
              opacityOriginal + (1 - lifeTime / originalLifeTime) * opacityChangeValue);
        }
        else
        {
            // AbsoluteValue changes alpha by opacityChangeValue per second on top of the current
            // alpha.
            image.color = XColorHelper.Create(image.color.r, image.color.g, image.color.b,
              image.color.a + opacityChangeValue * Time.fixedDeltaTime);
        }

        transform.localRotation             = Quaternion.Euler(transform.localRotation.eulerAngles + rotationSpeed * Time.fixedDeltaTime);
    }
}
