/*
 * Base class whose subclasses call FireAnimationFinished to raise AnimationFinished, with empty
 * arguments, when their animation ends.
 */
using UnityEngine;

public class AnimatedElement : MonoBehaviour {

    public event System.EventHandler AnimationFinished;

    protected virtual void FireAnimationFinished() {
        var handler = AnimationFinished;
        if (handler != null) {
            handler(this, System.EventArgs.Empty);
        }
    }

}
