/*
 * Plays a territory's animations and sound effects in response to its model events. SetTerritory
 * subscribes to an owned territory's tendency and loyalty events, and the owner-change handler adds or
 * removes those same subscriptions. A negative tendency starts smoke, and a change of tendency
 * direction stops it after a delay. An external loyalty increment plays a heart cloud or a broken
 * heart with a matching sound.
 */
using System;
using Midabex.Audio;
using Midabex.Model;
using Midabex.Util;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class TerritoryAnimationController : MonoBehaviour
{
    private Animator _animator;
  
    [HideInInspector]
    public bool conHumo;

    /// <summary>
    /// Set by StopHumo and cleared by StartHumo, so smoke restarted during the delay cancels the
    /// pending stop.
    /// </summary>
    private bool _stopping = false;
    public event EventHandler AnimationClipFinished;

    void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    public void StartCorazonRoto()
    {        
        _animator.SetTrigger("CorazonRoto");
    }

    public void StartCorazonNube()
    {
        _animator.SetTrigger("CorazonNube");
    }

    public void StartHumo()
    {
        _stopping = false;
        _animator.SetBool("Humo", true);
        conHumo = true;
    }

    public void StopHumo()
    {
        _stopping = true;
        // The smoke ends four seconds later, and only if nothing restarted it in between.
        Invoke("DoStopHumo", 4f);
    }

    private void DoStopHumo()
    {
        if (!_stopping)
            return;

        _animator.SetBool("Humo", false);
        conHumo = false;
        _stopping = false;
    }

    public void UnsetStopAnimation()
    {
        _animator.ResetTrigger("FinishAnimation");
    }

    void OnEnable()
    {
        _animator.SetBool("Humo", conHumo);
    }

    public void SetTerritory(Territory territory) {
        if (territory.DeCarlos) {
            territory.TendencyTracker.NegativeTendency += TendencyTrackerOnNegativeTendency;
            territory.TendencyTracker.TendencyDirectionChanged += TendencyTrackerOnTendencyDirectionChanged;
            territory.ExternalFielesIncrement += TerritoryOnExternalFielesIncrement;
        }
        // OwnerChanged stays subscribed whatever the owner, so the other three subscriptions can
        // be added back later.
        territory.OwnerChanged += TerritoryOnOwnerChanged;
    }

    void TerritoryOnOwnerChanged(object sender, PropertyChangedEventArgs<bool> args) {
        var territory = (Territory) sender;
        // A false value stops any smoke and removes the three subscriptions, so no loyalty
        // animations play until it becomes true again.
        if (args.NewValue) {
            territory.TendencyTracker.NegativeTendency += TendencyTrackerOnNegativeTendency;
            territory.TendencyTracker.TendencyDirectionChanged += TendencyTrackerOnTendencyDirectionChanged;
            territory.ExternalFielesIncrement += TerritoryOnExternalFielesIncrement;
        } else {
            if (conHumo) {
                StopHumo();
            }
            territory.TendencyTracker.NegativeTendency -= TendencyTrackerOnNegativeTendency;
            territory.TendencyTracker.TendencyDirectionChanged -= TendencyTrackerOnTendencyDirectionChanged;
            territory.ExternalFielesIncrement -= TerritoryOnExternalFielesIncrement;
        }
    }

    void TendencyTrackerOnTendencyDirectionChanged(object sender, PropertyChangedEventArgs<int> propertyChangedEventArgs) {
        StopHumo();
    }

    void TerritoryOnExternalFielesIncrement(object sender, PropertyChangedEventArgs<float> args) {
        // A zero change plays nothing; for example +5 plays the heart cloud with KingdomLoveCrash,
        // and -5 plays the broken heart with KingdomAngry.
        if (args.NewValue > 0) {
            StartCorazonNube();
            DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.KingdomLoveCrash);
        } else if (args.NewValue < 0) {
            StartCorazonRoto();
            DalteVexSoundManager.Instance.PlayFX(DalteVexSoundManager.Fx.KingdomAngry);
        }
    }

    void TendencyTrackerOnNegativeTendency(object sender, FidelityTendencyTracker.TendencyTimePassedEventArgs args) {
        StartHumo();
    }
}
