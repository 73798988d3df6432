/*
 * Spawns and retires the particle cells of one BlParticleSystem and reads every setting from that
 * owner. The owner calls Start to begin or restart a cycle, then calls OnFixedUpdate once per
 * physics step. Each step removes finished cells, emits a random-sized batch when the next
 * generation time has come, and advances playTime until the owner's duration ends the cycle. Every
 * spawned cell gets random position, scale, rotation, sprite, opacity, life, motion and
 * opacity-change values drawn between the owner's min and max settings.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BlParticleEmitter
{
    public BlParticleSystem owner;
    public float playTime;
    private float nextGenerationTime;
    /// <summary>
    /// Zero means no cap. Otherwise CellPoolRequest refuses new cells once emitTotalCount reaches
    /// this value.
    /// </summary>
    private int emitTotalCountLimit;
    private int emitTotalCount;
    public bool active;

    public List<BlParticleCell> currentCellList = new List<BlParticleCell>();

    // Use this for initialization
    public void Start()
    {
        active              = true;
        playTime            = 0;
        emitTotalCount      = 0;

        if (owner.emissionGenerationCondition.emitTotalCountLimitMin > 0)
        {
            // Integer Random.Range excludes its max, so the +1 makes the range inclusive. For
            // example, min 3 and max 5 gives 3, 4 or 5.
            emitTotalCountLimit = Random.Range(owner.emissionGenerationCondition.emitTotalCountLimitMin, owner.emissionGenerationCondition.emitTotalCountLimitMax + 1);
        }
        else
        {
            emitTotalCountLimit = 0;    // 무한대 이미터
        }


        // Zero makes the first batch appear on the first UpdateCellList call, because playTime
        // also starts at zero.
        nextGenerationTime  = 0;

        CellPoolReset();
    }

    // Update is called once per frame
    public void OnFixedUpdate()
    {
        // Once the duration has run out, the next call destroys every remaining cell at once
        // instead of letting it finish its life.
        if(!active)
        {
            CellPoolReset();
            return;
        }

        // This runs before playTime advances, so a batch due at time t is emitted in the step
        // where playTime still equals t.
        UpdateCellList();

        playTime += Time.fixedDeltaTime;
        // A duration of zero or less never ends the emitter.
        if (owner.duration > 0)
            if (playTime >= owner.duration)
            {
                playTime = owner.duration;
                active = false;
            }
    }

    public void UpdateNextGenerationTime()
    {
        // The float overload of Random.Range includes both ends, so equal min and max give a fixed
        // interval.
        nextGenerationTime = playTime + Random.Range(owner.emissionGenerationCondition.emitTimeIntervalMin,
          owner.emissionGenerationCondition.emitTimeIntervalMax);
    }

    public void UpdateCellList()
    { 
        for (int _i = 0; _i < currentCellList.Count; _i++)
        {
            BlParticleCell _cell = currentCellList[_i];
            if (!_cell.active)
            {
                CellPoolReturn(_cell);
                // Removing a cell shifts the next one into this slot, so the index steps back to
                // check that slot again.
                _i--;
            }
        }

        if (nextGenerationTime <= playTime)
        {
            // The batch size is drawn inclusively, and the batch stops early when the total limit
            // refuses a cell.
            for (int _i = Random.Range(owner.emissionGenerationCondition.emitCountPerEmissionMin,
              owner.emissionGenerationCondition.emitCountPerEmissionMax + 1); _i > 0; _i--)
            {
                BlParticleCell _cell = CellPoolRequest();

                if (_cell == null)
                    break;

                _cell.Start();
                _cell.transform.localPosition = XVector2Helper.Create(Random.Range(owner.emissionTransform.positionMin.x, 
                  owner.emissionTransform.positionMax.x), Random.Range(owner.emissionTransform.positionMin.y, 
                  owner.emissionTransform.positionMax.y));

                Vector3 _localScale     = XVector3Helper.Create(Random.Range(owner.emissionTransform.scaleMin.x,
                  owner.emissionTransform.scaleMax.x), Random.Range(owner.emissionTransform.scaleMin.y,
                  owner.emissionTransform.scaleMax.y), 1);

                if (owner.emissionTransform.scaleWithFixedAspectRatio)
                { 
                    // The minimum scale sets a fixed y:x ratio. For example, scaleMin (2, 1) and a
                    // drawn x of 3 give y = 1.5.
                    _localScale.y       = _localScale.x * owner.emissionTransform.scaleMin.y / owner.emissionTransform.scaleMin.x;
                }

                _cell.transform.localScale      = _localScale;
                _cell.transform.localRotation   = Quaternion.Euler(Random.Range(owner.emissionTransform.rotationMin.x, 
                  owner.emissionTransform.rotationMax.x), Random.Range(owner.emissionTransform.rotationMin.y, 
                  owner.emissionTransform.rotationMax.y), Random.Range(owner.emissionTransform.rotationMin.z, 
                  owner.emissionTransform.rotationMax.z));
                _cell.image.sprite  = owner.spriteArray.GetRandomItem();
                _cell.image.color   = XColorHelper.Create(1, 1, 1, Random.Range(owner.emissionOpacity.opacityMin,
                  owner.emissionOpacity.opacityMax));

                _cell.lifeTime      = Random.Range(owner.emissionLife.lifeTimeMin,
                  owner.emissionLife.lifeTimeMax);
                _cell.velocity      = XVector2Helper.Create(Random.Range(owner.physicsOverLifeTime.velocityMin.x, 
                  owner.physicsOverLifeTime.velocityMax.x), Random.Range(owner.physicsOverLifeTime.velocityMin.y,
                  owner.physicsOverLifeTime.velocityMax.y));
                _cell.acceleration  = XVector2Helper.Create(Random.Range(owner.physicsOverLifeTime.accelerationMin.x,
                  owner.physicsOverLifeTime.accelerationMax.x), Random.Range(owner.physicsOverLifeTime.accelerationMin.y,
                  owner.physicsOverLifeTime.accelerationMax.y));
                _cell.rotationSpeed = XVector3Helper.Create(Random.Range(owner.transformOverLifeTime.rotationSpeedMin.x,
                  owner.transformOverLifeTime.rotationSpeedMax.x), Random.Range(owner.transformOverLifeTime.rotationSpeedMin.y,
                  owner.transformOverLifeTime.rotationSpeedMax.y), Random.Range(owner.transformOverLifeTime.rotationSpeedMin.z,
                  owner.transformOverLifeTime.rotationSpeedMax.z));

                Vector3 _scaleSpeed = XVector3Helper.Create(Random.Range(owner.transformOverLifeTime.scaleSpeedValueMin.x,
                  owner.transformOverLifeTime.scaleSpeedValueMax.x), Random.Range(owner.transformOverLifeTime.scaleSpeedValueMin.y,
                  owner.transformOverLifeTime.scaleSpeedValueMax.y), 0);

                if (owner.transformOverLifeTime.scaleWithFixedAspectRatio)
                {
                    // This keeps the growth rate in the same y:x ratio as scaleSpeedValueMin, just
                    // as the spawn scale uses scaleMin.
                    _scaleSpeed.y = _scaleSpeed.x * owner.transformOverLifeTime.scaleSpeedValueMin.y / owner.transformOverLifeTime.scaleSpeedValueMin.x;
                }

                _cell.scaleSpeed = _scaleSpeed;
                _cell.opacityChangeValueType    = owner.opacityOverLifeTime.changeOpacityWith;
                _cell.opacityChangeValue        = Random.Range(owner.opacityOverLifeTime.opacityChangeValueMin,
                  owner.opacityOverLifeTime.opacityChangeValueMax);
                _cell.active = true;
            }

            UpdateNextGenerationTime();
        }
    }

    public BlParticleCell CellPoolRequest()
    {
        // Returns null only when a positive limit has been reached. Callers treat null as the end
        // of emission for the cycle.
        if (emitTotalCountLimit > 0 && emitTotalCount >= emitTotalCountLimit)
            return null;

        emitTotalCount++;

        // Each request builds a new GameObject, and CellPoolReturn destroys it, so no cells are
        // kept for reuse.
        GameObject _newObject   = new GameObject();
        _newObject.name         = "BlParticleCell";
        BlParticleCell _cell    = _newObject.AddComponent<BlParticleCell>();
        _cell.transform.AttachTo(owner.transform);

        _cell.owner             = owner;
        currentCellList.Add(_cell);

        return _cell;
    }

    public void CellPoolReturn(BlParticleCell cell)
    {
        currentCellList.Remove(cell);
        Object.Destroy(cell.gameObject);
    }

    public void CellPoolReset()
    {
        // This takes the first cell repeatedly because each CellPoolReturn shrinks the list, and
        // it stops when the list is empty.
        while (currentCellList.Count > 0)
        {
            CellPoolReturn(currentCellList.FirstItem());
        }
    }
}
