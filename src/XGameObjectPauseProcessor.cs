/*
 * Pauses and resumes the animators, 2D rigidbodies and particle systems on one GameObject and its
 * children. OnUpdatePause collects these components, stops each one that is running, and keeps
 * only the ones it stopped in three lists. OnUpdateResume restarts exactly those and empties the
 * lists, so components that were already disabled, kinematic or not playing stay as they were.
 * Pause and resume are meant to alternate, because each pause rebuilds the lists from the current
 * state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GameObject 处理挂起等操作
/// </summary>
public class XGameObjectPauseProcessor
{
    /// <summary>
    /// GameObject
    /// </summary>
    private GameObject gameObject;

    /// <summary>
    /// List of stopped animator
    /// </summary>
    private List<Animator> stoppedAnimatorList = new List<Animator>();
    /// <summary>
    /// List of stopped rigidbody2d
    /// </summary>
    private List<Rigidbody2D> stoppedRigidbody2DList = new List<Rigidbody2D>();
    /// <summary>
    /// List of particle system
    /// </summary>
    private List<ParticleSystem> particleSystemList = new List<ParticleSystem>();

    /// <summary>
    /// Init
    /// </summary>
    /// <param name="gameObject">GameObject</param>
    public XGameObjectPauseProcessor(GameObject gameObject)
    {
        this.gameObject = gameObject;
    }

    /// <summary>
    /// Update pause
    /// </summary>
    /// <returns></returns>
    public void OnUpdatePause()
    {
        // 暂停动画
        stoppedAnimatorList = gameObject.GetAllComponentsInHierarchy<Animator>();
        // Iterates over a copy because entries that are not running are removed from the list
        // during the loop.
        foreach (Animator animator in stoppedAnimatorList.ToArray())
        {
            if (animator.enabled)
            {
                animator.enabled = false;
            }
            else
            {
                // Dropping it here keeps resume from enabling an animator that was already off
                // before the pause.
                stoppedAnimatorList.Remove(animator);
            }
        }

        // 暂停刚体2D
        stoppedRigidbody2DList = gameObject.GetAllComponentsInHierarchy<Rigidbody2D>();
        foreach (Rigidbody2D rigidbody2D in stoppedRigidbody2DList.ToArray())
        {
            if (!rigidbody2D.isKinematic)
            {
                // Making the body kinematic stops physics from moving it; only bodies switched
                // here are switched back.
                rigidbody2D.isKinematic = true;
            }
            else
            {
                stoppedRigidbody2DList.Remove(rigidbody2D);
            }
        }

        // 暂停粒子
        particleSystemList = gameObject.GetAllComponentsInHierarchy<ParticleSystem>();
        foreach (ParticleSystem particleSystem in particleSystemList.ToArray())
        {
            if (particleSystem.isPlaying)
            {
                particleSystem.Pause();
            }
            else
            {
                particleSystemList.Remove(particleSystem);
            }
        }
    }
    /// <summary>
    /// Update resume
    /// </summary>
    /// <returns></returns>
    public void OnUpdateResume()
    {
        // 恢复动画
        foreach (Animator animator in stoppedAnimatorList)
        {
            animator.enabled = true;
        }
        stoppedAnimatorList.Clear();

        // 恢复刚体2D
        foreach (Rigidbody2D rigidbody2D in stoppedRigidbody2DList)
        {
            rigidbody2D.isKinematic = false;
        }
        stoppedRigidbody2DList.Clear();

        // 恢复粒子
        foreach (ParticleSystem particleSystem in particleSystemList)
        {
            // Play continues a paused particle system instead of restarting it.
            particleSystem.Play();
        }
        particleSystemList.Clear();
    }
}
