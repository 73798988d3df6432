/*
 * Animator helpers that read the current state of layer 0 and look up clips in the runtime
 * controller. GetClip by name returns the first exact, case-sensitive match, or null if there is
 * none.
 */
using UnityEngine;

public static class XAnimatorExtension {
	public static float		CurrentPlaybackTime(this Animator thisAnimator) {
								// The integer part of normalizedTime counts completed loops and
								// the fraction is the progress through the current one.
								return thisAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime;
							}

	public static float		CurrentAnimationLength(this Animator thisAnimator) {
								return thisAnimator.GetCurrentAnimatorStateInfo(0).length;
							}

	public static AnimationClip	GetClip(this Animator thisAnimator, int indexClip) {
								return thisAnimator.runtimeAnimatorController.animationClips[indexClip];
							}

	public static AnimationClip	GetClip(this Animator thisAnimator, string clipName) {
								foreach(AnimationClip clip in thisAnimator.runtimeAnimatorController.animationClips) {
									if(clip.name.Equals(clipName) == true) {
										return clip;
									}
								}

								return null;
							}
}
