/*
 * Plays one star's reveal animation and sound, then freezes the star on a final sprite and raises
 * AnimationFinished so listeners can react, for example by starting the next star.
 */
using System;
using Midabex.Audio;
using Midabex.Util;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Image))]
public class EstrellaController : GUIController
{
    public event EventHandler AnimationFinished;
    public Sprite LastFrame;

    public DalteVexSoundManager.Fx AnimationSound;

    private Animator _animator;
    private Image _image;

    public override bool Init()
    {
        _animator = GetComponent<Animator>();
        _image = GetComponent<Image>();

        return base.Init() &&
               CheckCampo(_animator, "Animator") &&
               CheckCampo(_image, "Image");
    }

    public void StartAnimation()
    {
        _animator.SetTrigger("ShowStar");

        DalteVexSoundManager.Instance.PlayFX(AnimationSound);
    }

    public void OnAnimationFinished()
    {
        // The Animator is turned off first so it no longer drives the Image, letting the assigned
        // LastFrame sprite stay. When LastFrame is null, the sprite the image has at that moment
        // is kept.
        _animator.enabled = false;

        if (LastFrame != null)
        {
            _image.sprite = LastFrame;
        }

        FireAnimationFinished();
    }

    protected virtual void FireAnimationFinished()
    {
        // Copying the delegate first means the null check and the call use the same handler list,
        // even if a listener unsubscribes in between.
        var handler = AnimationFinished;
        if (handler != null) handler(this, EventArgs.Empty);
    }
}
