/*
 * Holds the inspector settings of a canvas particle effect and drives its single emitter over
 * time. The settings are grouped into serializable classes of min/max ranges that the emitter
 * samples for each particle. The cells read gravity themselves. FixedUpdate waits out startDelay,
 * then starts the emitter and steps it once per physics tick. When a looping effect's emitter goes
 * inactive, it rewinds the delay clock and restarts the emitter.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class BlParticleSystemEmissionLife
{
    public float lifeTimeMin            = 1;
    public float lifeTimeMax            = 1;
}

[Serializable]
public class BlParticleSystemEmissionGenerationCondition
{
    /// <summary>
    /// This is the time in seconds between batches, drawn fresh after each batch.
    /// </summary>
    public float emitTimeIntervalMin            = 1;
    public float emitTimeIntervalMax            = 1;
    public int emitCountPerEmissionMin          = 1;
    public int emitCountPerEmissionMax          = 1;
    /// <summary>
    /// A minimum of zero or less removes the cap. Otherwise the total per cycle is drawn from min
    /// to max inclusive.
    /// </summary>
    public int emitTotalCountLimitMin           = 1;
    public int emitTotalCountLimitMax           = 1;
}

[Serializable]
public class BlParticleSystemEmissionTransform
{
    public Vector2 positionMin;
    public Vector2 positionMax;
    public Vector3 rotationMin;
    public Vector3 rotationMax;
    /// <summary>
    /// When true, only the x scale is random and y follows the ratio of scaleMin.
    /// </summary>
    public bool scaleWithFixedAspectRatio       = true;
    public Vector2 scaleMin                     = XVector2Helper.Create(1, 1);
    public Vector2 scaleMax                     = XVector2Helper.Create(1, 1);
}

[Serializable]
public class BlParticleSystemEmissionOpacity
{
    public float opacityMin                     = 1;
    public float opacityMax                     = 1;
}

[Serializable]
public class BlParticleSystemTransformOverLifeTime
{
    public Vector2 scaleSpeedValueMin;
    public Vector2 scaleSpeedValueMax;
    public Vector3 rotationSpeedMin;
    public Vector3 rotationSpeedMax;
    public bool scaleWithFixedAspectRatio       = true;
}

[Serializable]
public class BlParticleSystemPhysicsOverLifeTime
{
    public Vector2 velocityMin;
    public Vector2 velocityMax;
    public Vector2 accelerationMin;
    public Vector2 accelerationMax;
}

[Serializable]
public class BlParticleSystemOpacityOverLifeTime
{
    /// <summary>
    /// AbsoluteValue changes alpha at a rate per second. Percent spreads the drawn change over the
    /// particle's life.
    /// </summary>
    public enum ValueType
    {
        AbsoluteValue,
        Percent
    }
    public ValueType changeOpacityWith;
    public float opacityChangeValueMin;
    public float opacityChangeValueMax;
}

[Serializable]
public class BlParticleSystemTest
{
    public bool test1                           = false;
    public bool test2                           = false;
}

public class BlParticleSystem : MonoBehaviour 
{
    /// <summary>
    /// This is the cycle length in seconds. Zero or less keeps emitting forever.
    /// </summary>
    public float duration                       = 1.0f;
    public bool looping                         = false;
    public float startDelay                     = 0;
    public Sprite[] spriteArray;
    /// <summary>
    /// Each cell adds this to its velocity every second, on top of its own acceleration.
    /// </summary>
    public Vector2 gravity                      = Vector2.zero;
    public BlParticleSystemEmissionLife emissionLife;
    public BlParticleSystemEmissionGenerationCondition emissionGenerationCondition;
    public BlParticleSystemEmissionTransform emissionTransform;
    public BlParticleSystemEmissionOpacity emissionOpacity;
    public BlParticleSystemTransformOverLifeTime transformOverLifeTime;
    public BlParticleSystemPhysicsOverLifeTime physicsOverLifeTime;
    public BlParticleSystemOpacityOverLifeTime opacityOverLifeTime;

    /// <summary>
    /// This counts only the start delay. It stops advancing once the emitter has started.
    /// </summary>
    private float playTime;
    private bool started                        = false;

    BlParticleEmitter emitter                   = new BlParticleEmitter();

	// Use this for initialization
    void Start()
    {
        emitter.owner   = this;
        playTime        = 0;
        started         = false;
	}
	
	// Update is called once per frame
    void FixedUpdate()
    {
        // With startDelay 0 the emitter starts on the first physics step. With 0.5 it starts once
        // 0.5 seconds of steps have built up.
        if (!started && playTime >= startDelay)
        {
            started = true;
            emitter.Start();
        }
        else
        {
            playTime += Time.fixedDeltaTime;
        }

        if (started)
        { 
            emitter.OnFixedUpdate();        
        }

        // emitter.Start destroys any remaining cells and begins the next cycle straight away. The
        // started flag is cleared, so the delay check runs again before the emitter is stepped.
        if (!emitter.active && looping)
        {
            playTime = 0;
            started = false;
            emitter.Start();
        }
    }
}
