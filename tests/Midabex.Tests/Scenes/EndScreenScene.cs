/*
 * Builds the Game scene's end-of-mission objects on top of those made by GameScene.Build, once
 * Register has put both builders under SCENE_GAME. Each piece is created inactive and wired
 * through public fields. Only the GUIManagerProxy and the GameFinishController are activated at
 * the end, after every reference is set. PlayStars then lets a test finish the stars' animations
 * without animation frames running.
 */
using System;
using Midabex.Audio;
using Midabex.Model;
using UnityEngine;
using UnityEngine.UI;
using static ShopScene;

/// <summary>
/// The end of a mission in the "Game" scene, on top of the mission's objects (GameScene), as the scene holds them: the
/// quit button, the GameFinishController, the end screen ("CanvasFinal": title, goals, the three animated stars, the allies'
/// multipliers, the score and the continue button) and the contest message over it, both added by a GUIManagerProxy.
/// </summary>
public static class EndScreenScene
{
    public const string FINAL = "CanvasFinal", CONCURSO = "CanvasConcursoFinal";

    public static void Register()
    {
        // GameScene.Build has to run first because Build parents the quit button under
        // GameScene.Canvas. The entry replaces any earlier builder for that scene.
        EngineLoop.Scenes[GameMgr.SCENE_GAME] = () => { GameScene.Build(); Build(); };
    }

    static void Build()
    {
        var salir = Child(GameScene.Canvas, "BotonSalir", typeof(Button), typeof(EndSimulationComponent));
        var end = salir.GetComponent<EndSimulationComponent>();
        end.Cause = SimulationEndEventArgs.EndCause.UserQuit;
        salir.GetComponent<Button>().onClick.AddListener(end.EndSimulation);

        var final = Inactive(FINAL);
        var canvas = final.AddComponent<CanvasFinalController>();
        canvas.TextTitulo = Text(final, "Titulo");
        canvas.TextObjetivos = Text(final, "Objetivos");
        canvas.TextPuntos = Text(final, "Puntos");
        canvas.PanelEstrellasController = Child(final, "PanelEstrellas", typeof(PanelEstrellasController)).GetComponent<PanelEstrellasController>();
        canvas.PanelEstrellasController.Estrellas = new EstrellaController[3];
        // Array.Find returns null if the sheet has no "estrella_on" sprite, which leaves every
        // star's LastFrame null.
        var estrellaOn = Array.Find(Resources.LoadAll<Sprite>("AtributosCampana_SPRITE"), s => s.name == "estrella_on");
        for (int i = 0; i < 3; i++)
        {
            var estrella = Child(canvas.PanelEstrellasController.gameObject, "Estrella" + (i + 1), typeof(Animator), typeof(Image), typeof(EstrellaController));
            var controller = canvas.PanelEstrellasController.Estrellas[i] = estrella.GetComponent<EstrellaController>();
            // Star i gets the Fx value i steps after StarOne, that is 0, 1 and 2 steps for the
            // three stars.
            controller.AnimationSound = DalteVexSoundManager.Fx.StarOne + i;
            controller.LastFrame = estrellaOn;
        }
        var multiplicadores = Child(final, "PanelMultiplicadores", typeof(PanelMultiplierController)).GetComponent<PanelMultiplierController>();
        multiplicadores.ImagenesPersonaje = new Image[3];
        multiplicadores.TextosMultiplicador = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            multiplicadores.ImagenesPersonaje[i] = Child(multiplicadores.gameObject, "Aliado" + i, typeof(Image)).GetComponent<Image>();
            // Portrait and multiplier text share the index 0 to 2, so slot i pairs Aliado{i} with
            // Multiplicador{i}.
            multiplicadores.TextosMultiplicador[i] = Text(multiplicadores.gameObject, "Multiplicador" + i);
        }
        canvas.PanelMultiplierController = multiplicadores;
        var continuar = Child(final, "BotonContinuar", typeof(Button), typeof(LoadNextScene));
        continuar.GetComponent<Button>().onClick.AddListener(() => continuar.GetComponent<LoadNextScene>().Load(false));

        var concurso = Inactive(CONCURSO);
        // The popup's ActiveCanvases holds the end screen, the canvas it is shown over.
        concurso.AddComponent<PopupManagedGUI>().ActiveCanvases = new[] { final };
        canvas.CanvasContestFinalController = concurso.AddComponent<CanvasContestFinalController>();
        canvas.CanvasContestFinalController.TextInfo = Text(concurso, "Info");

        var proxy = Inactive("GUIManagerProxy").AddComponent<GUIManagerProxy>();
        // The proxy's list holds the end screen's SimpleManagedGUI first, then the popup component
        // created above.
        proxy.GUIS = new IManagedGUI[] { final.AddComponent<SimpleManagedGUI>(), concurso.GetComponent<PopupManagedGUI>() };
        var finish = Inactive("GameFinish").AddComponent<GameFinishController>();
        finish.CanvasFinalController = canvas;
        // Activated last, so the Awake and OnEnable that Unity runs on activation see every field
        // already set.
        proxy.gameObject.SetActive(true);
        finish.gameObject.SetActive(true);
    }

    /// <summary>The star's animator plays its "ShowStar" state machine to its end, whose FinishStarAnimation reports it.</summary>
    public static void PlayStars()
    {
        foreach (var estrella in UnityEngine.Object.FindObjectsOfType<EstrellaController>())
        {
            var animator = estrella.GetComponent<Animator>();
            // Skips stars that were not asked to show. Resetting the trigger means a second call
            // won't finish the same star again.
            if (!animator.enabled || !animator.GetBool("ShowStar")) continue;
            animator.ResetTrigger("ShowStar");
            // Calls a fresh FinishStarAnimation's exit directly with a path hash of 0, doing what
            // the end of the ShowStar state machine would do.
            ScriptableObject.CreateInstance<FinishStarAnimation>().OnStateMachineExit(animator, 0);
        }
    }

    /// <summary>
    /// Named like the Text type, this helper shadows it inside the class, so Text(parent, name)
    /// creates a child with a Text component and returns that component.
    /// </summary>
    static Text Text(GameObject parent, string name) => Child(parent, name, typeof(Text)).GetComponent<Text>();
}
