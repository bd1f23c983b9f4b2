/*
 * Plays the configured logos one after another through the animation controller, then reports that
 * initialization is complete. Start sets the index to zero, subscribes to the controller's finish
 * event and assigns the first entry. Each finish advances the index and assigns the next entry,
 * and the CurrentAnimation setter starts that entry's animation. Once the index passes the end of
 * the array, IsInitialized returns true and InitializationComplete fires.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;


/// <summary>
/// Cambia los logos de una escena
/// </summary>
public class LogoChanger : IInitializableElement
{

    //---------------------------- PROPIEDADES PROPIAS DEL INSPECTOR -----
    public LogoAnimationController LogoAnimationController;
    public float offsetTimeForIos;

    public LogoData[] Logos;
    //--------------------------------------------------------------------

    //---------- OBJETOS INTERNOS ----------------------
    private LogoData _currentAnimation;
    /// <summary>
    /// Stays at -1 until Start runs, which keeps IsInitialized false even when Logos is empty.
    /// </summary>
    private int _currentLogo = -1;
    //--------------------------------------------------
	

    //-------------- PROPIEDADES EXPUESTAS AL INSPECTOR ------
    public LogoData CurrentAnimation
    {
		get { return _currentAnimation; }
        set
        {
            // Assigning the entry already current returns without starting another animation.
            if (_currentAnimation == value)
            {
                return;
            }
    		
            _currentAnimation = value;

            // Times packs the three durations in seconds: x is the fade-in, y the hold and z the
            // fade-out.
            LogoAnimationController.SetAnimation(_currentAnimation.BackColor
                , _currentAnimation.Sprite, _currentAnimation.Times.x, _currentAnimation.Times.y, _currentAnimation.Times.z);
        }
    }
    //--------------------------------------------------------

    //------------------MONOBEHAVIOURS -----------
    void Awake()
    {
		if (LogoAnimationController == null)
		{
			GameMgr.Warning("No has asignado LogoAnimationController en " + name);
		}
    }


	void Start ()
    {
		_currentLogo = 0;

		LogoAnimationController.AnimationFinished += LogoAnimationControllerOnAnimationFinished;

		CurrentAnimation = Logos[_currentLogo];
	}
	


	#region Métodos
	private void LogoAnimationControllerOnAnimationFinished(object sender, EventArgs eventArgs)
	{
		_currentLogo++;
        // With three logos, the third finish raises the index to 3, so completion fires instead of
        // an out-of-range entry being assigned.
        if (_currentLogo >= Logos.Length)
		{
            //se ha completado el proceso de logos
			OnInitializationComplete();
		}
		else
		{
			CurrentAnimation = Logos[_currentLogo];
		}
	}

    //------------- From IInitializable -----
    /// <summary>
    /// Se dispara cuando todo este elemento ha terminada de inicializarse
    /// </summary>
    public override event EventHandler InitializationComplete;

    public override bool IsInitialized()
    {
        return _currentLogo >= Logos.Length;
    }
    //------------------------------------------

	protected virtual void OnInitializationComplete()
	{
        EventHandler handler = InitializationComplete;
        if (handler != null) handler(this, EventArgs.Empty);
	}
	#endregion
}
