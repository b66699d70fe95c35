/*
 * Drives a unit's animation through whichever component it carries: an Animator, driven by
 * parameters, or else a legacy Animation, played by clip name. Animate picks the path on each call
 * and prefers the Animator. IsPlaying, DebugState and HasParameter read only the Animator. They
 * compare its layer-0 state short-name hash with hashes of the action names, so those Animator
 * states must be named Run, Idle, Die and Skill.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitAnimationManager {
    public enum AnimationAction {Run, Idle, Die, Skill};
    private const int ANIMATION_LAYER = 0;
    private Dictionary<AnimationAction, int> statesToHashes = new Dictionary<AnimationAction, int>() {
        {AnimationAction.Run, Animator.StringToHash("Run")},
        {AnimationAction.Idle, Animator.StringToHash("Idle")},
        {AnimationAction.Die, Animator.StringToHash("Die")},
        {AnimationAction.Skill, Animator.StringToHash("Skill")}
    };
    /// <summary>
    /// Reverse of statesToHashes, filled in the constructor and used to turn the current state hash
    /// back into an action name.
    /// </summary>
    private Dictionary<int, AnimationAction> hashesToStates;
    private UnitComponent unit;
    private Animator newAnimator;
    private Animation oldAnimator;

    public UnitAnimationManager(UnitComponent u) {
        unit = u;
        newAnimator = unit.GetComponent<Animator>();
        oldAnimator = unit.GetComponent<Animation>();
        hashesToStates = new Dictionary<int, AnimationAction>();
        foreach (KeyValuePair<AnimationAction, int> entry in statesToHashes) {
            hashesToStates.Add(entry.Value, entry.Key);
        }
    }

    public void Animate(AnimationAction animation) {
        if (newAnimator != null) {
            _AnimateNew(animation);
        } else if (oldAnimator != null) {
            _AnimateOld(animation);
        }
    }

    /// <summary>
    /// Run and Idle share the IsRunning bool, Die sets IsDead, which nothing here clears, and Skill
    /// fires a one-shot trigger.
    /// </summary>
    public void _AnimateNew(AnimationAction animation) {
        if (animation == AnimationAction.Run) {
            newAnimator.SetBool("IsRunning", true);
        } else if (animation == AnimationAction.Idle) {
            newAnimator.SetBool("IsRunning", false);
        } else if (animation == AnimationAction.Die) {
            newAnimator.SetBool("IsDead", true);
        } else if (animation == AnimationAction.Skill) {
            newAnimator.SetTrigger("UseSkill");
        }
    }

    public void _AnimateOld(AnimationAction animation) {
        if (animation == AnimationAction.Run) {
            oldAnimator.Play("Run");
        } else if (animation == AnimationAction.Idle) {
            oldAnimator.Play("Idle");
        } else if (animation == AnimationAction.Die) {
            oldAnimator.Play("Die");
        } else if (animation == AnimationAction.Skill) {
            oldAnimator.Play("Skill");
        }
    }

    /// <summary>
    /// True only once the Animator has actually entered the state. For Skill that is after the
    /// UseSkill trigger's transition, not when the trigger is set.
    /// </summary>
    public bool IsPlaying(AnimationAction animation) {
        return statesToHashes[animation] == newAnimator.GetCurrentAnimatorStateInfo(ANIMATION_LAYER).shortNameHash;
    }

    public void DebugState(string prepend) {
        AnimationAction currentState = hashesToStates[newAnimator.GetCurrentAnimatorStateInfo(ANIMATION_LAYER).shortNameHash];
        Debug.Log(prepend + " Animator is playing: " + currentState);
    }

    public bool HasParameter(string paramName) {
        foreach(AnimatorControllerParameter param in newAnimator.parameters) {
            if (param.name == paramName) {
                return true;
            }
        }
        return false;
    }
}
