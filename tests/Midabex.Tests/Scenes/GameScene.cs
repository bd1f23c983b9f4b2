/*
 * Builds the "Game" scene in one pass and keeps its roots in static fields. Templates go under a
 * "Prefabs" root, which this method never activates. The main canvas follows, with the map
 * toggles, HUD, counters, layers and tooltip, and then the popups. Each controller is handed the
 * objects and templates made for it, and only then are the roots activated. The canvas and popups
 * are listed in a GUIManager whose initial GUI is the canvas; the statistics button reaches that
 * manager through its CurrentTerritorySetter.
 */
using System;
using Midabex.Model;
using Midabex.Util;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static ShopScene;

/// <summary>
/// The objects of the "Game" scene, as the scene holds them: the game model, the main canvas (the map with its
/// territories, the HUD counters, the tacks, the challenges, the clouds, the allies and the tooltips) and the popup GUIs
/// (challenge info, challenge/war result, statistics and character info) under the scene's GUIManager.
/// </summary>
public static class GameScene
{
    public const string CANVAS = "Canvas";
    /// <summary>
    /// Each Build call sets these roots and overwrites the previous values; they stay null until
    /// the scene has been built once.
    /// </summary>
    public static GameObject Prefabs, Canvas, Mapa, InfoReto, FinalReto, Estadisticas, EstadisticasImperio, Personaje;

    public static void Register()
    {
        // Only registers Build under GameMgr.SCENE_GAME; nothing is created until the engine loop
        // runs it.
        EngineLoop.Scenes[GameMgr.SCENE_GAME] = Build;
    }

    public static void Build()
    {
        // The model first: the scene's other objects read it in their Awake or Start.
        new GameObject("GameModel", typeof(GameModel), typeof(AchievementController));
        var sprites = Resources.LoadAll<Sprite>("Juego_SPRITE");
        // Looks a sprite up by exact name in the loaded sheet. Array.Find yields null when no
        // sprite matches, so a missing name leaves the field it is assigned to null. If nothing
        // loads from "Juego_SPRITE", every lookup gives null.
        Func<string, Sprite> sprite = n => Array.Find(sprites, s => s.name == n);

        // The territory animation, tack, number, cloud, stain and challenge objects are made here
        // and handed to the controllers below as their prefabs.
        Prefabs = Inactive("Prefabs");
        var animacion = Child(Prefabs, "TerritoryAnimation", typeof(Animator), typeof(TerritoryAnimationController));
        var chincheta = Child(Prefabs, "Chincheta", typeof(Image), typeof(ChinchetaComponent));
        chincheta.GetComponent<ChinchetaComponent>().ChinchetaImage = chincheta.GetComponent<Image>();
        var numero = Child(Prefabs, "Numero", typeof(Text));
        var nube = Child(Prefabs, "Nube", typeof(Image), typeof(NubeController));
        var mancha = Child(Prefabs, "Mancha", typeof(ManchaController));
        // The challenge template carries its own button image plus two child bar images, one for
        // time and one for the objective.
        var reto = Child(Prefabs, "Reto", typeof(Image), typeof(Button), typeof(RetoExecutionComponent));
        var retoComponent = reto.GetComponent<RetoExecutionComponent>();
        retoComponent.RetoButtonImage = reto.GetComponent<Image>();
        retoComponent.BarraTiempoImage = Add<Image>(reto, "BarraTiempo");
        retoComponent.BarraObjetivoImage = Add<Image>(reto, "BarraObjetivo");

        Canvas = Inactive(CANVAS);
        ((RectTransform)Canvas.transform).sizeDelta = new Vector2(1024, 768);
        var canvasGui = Canvas.AddComponent<AlwaysShowManagedGUI>();
        var capaAnimaciones = Child(Canvas, "CapaAnimaciones");
        // The map is itself a Toggle in the group its territories join, and it starts on, so the
        // group holds the map until a territory is chosen.
        Mapa = Child(Canvas, "Mapa", typeof(ToggleGroup), typeof(Toggle), typeof(FireSoundController));
        Mapa.tag = "Mapa";
        var grupo = Mapa.GetComponent<ToggleGroup>();
        Mapa.GetComponent<Toggle>().group = grupo;
        Mapa.GetComponent<Toggle>().isOn = true;
        int i = 0;
        foreach (SimulationModel.TerritoryNames nombre in Enum.GetValues(typeof(SimulationModel.TerritoryNames)))
        {
            // Global is skipped before the counter moves, so the territories form one row without
            // a gap. The first placed territory sits at x = -400, the second at -350 and the third
            // at -300, each 40 by 40 at y = 100.
            if (nombre == SimulationModel.TerritoryNames.Global) continue;
            var territorio = Child(Mapa, nombre.ToString(), typeof(Toggle), typeof(TerritoryComponent), typeof(HUDController));
            ((RectTransform)territorio.transform).anchoredPosition = new Vector2(-400 + 50 * i++, 100);
            ((RectTransform)territorio.transform).sizeDelta = new Vector2(40, 40);
            var component = territorio.GetComponent<TerritoryComponent>();
            component.AnimationLayer = capaAnimaciones;
            component.TerritoryAnimationPrefab = animacion;
            var toggle = territorio.GetComponent<Toggle>();
            toggle.group = grupo;
            // The new state is ignored, so the HUD controller is told both when the territory is
            // switched on and when it is switched off.
            toggle.onValueChanged.AddListener(on => territorio.GetComponent<HUDController>().OnToggleClicked());
            // Builds the chain Background, Overlay, Guerra, each one a child of the object
            // returned by the call inside it.
            Child(Child(Child(territorio, "Background"), "Overlay", typeof(Image)), "Guerra", typeof(Image));
        }

        var hud = Child(Canvas, "HUD", typeof(HUDManager));
        ((RectTransform)hud.transform).sizeDelta = new Vector2(200, 100);
        var hudManager = hud.GetComponent<HUDManager>();
        hudManager.ImageReligion = Add<Image>(hud, "Religion");
        hudManager.ImageEstamentos = Add<Image>(hud, "Estamentos");
        hudManager.ImageEconomia = Add<Image>(hud, "Economia");
        hudManager.IconoMilitar = Add<Image>(hud, "Militar");

        var panelFidelidad = Add<PanelSliderFidelidadController>(Canvas, "PanelSliderFidelidad");
        panelFidelidad.SliderFidelidad = Add<Slider>(panelFidelidad.gameObject, "SliderFidelidad");
        panelFidelidad.MarcadorMin = Add<Slider>(panelFidelidad.gameObject, "MarcadorMin");
        panelFidelidad.MarcadorMax = Add<Slider>(panelFidelidad.gameObject, "MarcadorMax");
        Child(Canvas, "SliderFidelidadMapa", typeof(Slider), typeof(SliderFidelidadController));
        Child(Canvas, "NombreEstado", typeof(Text), typeof(NombreEstadoController));
        var tiempo = Child(Canvas, "SliderTiempo", typeof(Slider));
        // The slider's fill rect is the RectTransform of its Image child "Fill".
        tiempo.GetComponent<Slider>().fillRect = (RectTransform)Child(tiempo, "Fill", typeof(Image)).transform;
        tiempo.AddComponent<SliderTiempoController>();
        var puntos = Child(Canvas, "PuntosDePoder", typeof(Text), typeof(PuntosDePoderController), typeof(TooltipActivator));
        var activator = puntos.GetComponent<TooltipActivator>();
        activator.TooltipText = "Power points";
        // Pointer down and up on the power-points counter are forwarded to its TooltipActivator,
        // which holds the "Power points" text.
        puntos.GetComponent<EventTrigger>().AddEvent(EventTriggerType.PointerDown, activator.PointerDown);
        puntos.GetComponent<EventTrigger>().AddEvent(EventTriggerType.PointerUp, activator.PointerUp);

        var nubes = Add<CapaNubesController>(Canvas, "CapaNubes");
        ((RectTransform)nubes.transform).sizeDelta = new Vector2(1024, 768);
        nubes.PrefabNube = nube;
        nubes.PrefabMancha = mancha;
        // The war indicator's color goes between white and red with a period of 1.
        var guerra = Add<ColorAnimator>(Canvas, "IndicadorGuerra");
        guerra.StartColor = Color.white;
        guerra.EndColor = Color.red;
        guerra.Period = 1;
        var aviso = Add<ImageAlphaChanged>(Canvas, "AvisoGuerra");
        aviso.image = aviso.gameObject.AddComponent<Image>();

        // The tack layer gets the tack template and is given its own object as CapaChincheta.
        var chinchetas = Add<ChinchetaController>(Canvas, "CapaChinchetas");
        chinchetas.ChinchetaPrefab = chincheta;
        chinchetas.CapaChincheta = chinchetas.gameObject;
        // The floating numbers start from the number template and take the power-points counter's
        // RectTransform as their destination.
        var efecto = Add<EffectPuntosPoderController>(Canvas, "EfectoPuntosPoder");
        efecto.PrefabNumero = numero;
        efecto.Destino = (RectTransform)puntos.transform;

        var tooltips = Add<TooltipManager>(Canvas, "Tooltips");
        ((RectTransform)tooltips.transform).sizeDelta = new Vector2(1024, 768);
        tooltips.TooltipController = Add<TooltipController>(tooltips.gameObject, "Tooltip");
        ((RectTransform)tooltips.TooltipController.transform).sizeDelta = new Vector2(100, 40);
        tooltips.TooltipController.TextTooltip = Text(tooltips.TooltipController.gameObject, "Text");
        tooltips.TooltipController.gameObject.SetActive(false);
        tooltips.TooltipOffset = new Vector2(0, 30);

        // Popups.
        InfoReto = Inactive("CanvasInfoReto");
        var info = InfoReto.AddComponent<CanvasInfoRetoController>();
        info.ImageEscudo = Add<Image>(InfoReto, "Escudo");
        info.TextTitulo = Text(InfoReto, "Titulo");
        info.TextDescripcion = Text(InfoReto, "Descripcion");
        info.TextRecompensa = Text(InfoReto, "Recompensa");
        info.TextFecha = Text(InfoReto, "Fecha");
        info.SliderObjetivo = Add<Slider>(InfoReto, "SliderObjetivo");
        info.ButtonSumar = Add<Button>(InfoReto, "ButtonSumar");
        info.ButtonSumar.onClick.AddListener(info.OnButtonSumar);
        info.TextObjetivo = Text(InfoReto, "Objetivo");
        info.TextPuntosUsados = Text(InfoReto, "PuntosUsados");

        FinalReto = Inactive("CanvasFinalReto");
        var final = FinalReto.AddComponent<CanvasFinalRetoController>();
        final.ImageEscudo = Add<Image>(FinalReto, "Escudo");
        final.TextTitulo = Text(FinalReto, "Titulo");
        final.ButtonCerrar = Add<Button>(FinalReto, "ButtonCerrar");
        final.ButtonCerrar.onClick.AddListener(final.OnButtonPressed);
        // The result popup holds two contents: a default one with the success, failure, peace and
        // won-war sprites, and a battle one with the dice slider. Its controller gets both.
        var contenido = Add<FinalContenidoDefaultController>(FinalReto, "ContenidoDefault");
        contenido.ImageDescripcion = Add<Image>(contenido.gameObject, "Imagen");
        contenido.TextGlobal = Text(contenido.gameObject, "Global");
        contenido.TextResultado = Text(contenido.gameObject, "Resultado");
        contenido.TextObjetivos = Text(contenido.gameObject, "Objetivos");
        contenido.SpriteSuccess = sprite("Exito");
        contenido.SpriteFailure = sprite("Fracaso");
        contenido.SpritePeace = sprite("Paz");
        contenido.SpriteWonWar = sprite("Victoria");
        var batalla = Add<FinalContenidoBatallaController>(FinalReto, "ContenidoBatalla");
        batalla.SliderAnimation = Add<SliderAnimation>(batalla.gameObject, "Dado");
        batalla.SliderAnimation.Speed = 2;
        batalla.TextoResultado = Text(batalla.gameObject, "Resultado");
        batalla.TextoObjetivos = Text(batalla.gameObject, "Objetivos");
        final.FinalContenidoDefaultController = contenido;
        final.FinalContenidoBatallaController = batalla;

        // The challenge panel gets the challenge template and the controllers of both challenge
        // popups.
        var retosMgr = Add<RetosMgr>(Canvas, "PanelRetos");
        retosMgr.PanelRetos = retosMgr.transform;
        retosMgr.RetoPrefab = reto;
        retosMgr.CanvasInfoRetoController = info;
        retosMgr.CanvasFinalRetoController = final;

        EstadisticasImperio = Inactive("CanvasEstadisticasImperio");
        var imperio = EstadisticasImperio.AddComponent<CanvasEstadisticasImperioController>();
        // Both statistics popups get one triangle per attribute domain, built by Triangulo.
        imperio.TrianguloReligion = Triangulo(EstadisticasImperio, SimulationModel.AttributeDomains.Religion);
        imperio.TrianguloEconomia = Triangulo(EstadisticasImperio, SimulationModel.AttributeDomains.Economia);
        imperio.TrianguloEstamentos = Triangulo(EstadisticasImperio, SimulationModel.AttributeDomains.Estamentos);
        imperio.TextPeriodo = Text(EstadisticasImperio, "Periodo");
        imperio.TextObjetivos = Text(EstadisticasImperio, "Objetivos");
        Estadisticas = Inactive("CanvasEstadisticas");
        var estadisticas = Estadisticas.AddComponent<CanvasEstadisticasController>();
        estadisticas.TextNombre = Text(Estadisticas, "Nombre");
        estadisticas.TextDescripcion = Text(Estadisticas, "Descripcion");
        estadisticas.TextFieles = Text(Estadisticas, "Fieles");
        estadisticas.IconoMilitar = Add<Image>(Estadisticas, "Militar");
        estadisticas.TrianguloReligion = Triangulo(Estadisticas, SimulationModel.AttributeDomains.Religion);
        estadisticas.TrianguloEconomia = Triangulo(Estadisticas, SimulationModel.AttributeDomains.Economia);
        estadisticas.TrianguloEstamentos = Triangulo(Estadisticas, SimulationModel.AttributeDomains.Estamentos);
        // The setter is given the territory group, the territory statistics controller and both
        // statistics GUIs; its GuiManager is set only once the manager exists further down.
        var boton = Child(Canvas, "BotonEstadisticas", typeof(Button), typeof(CurrentTerritorySetter));
        var setter = boton.GetComponent<CurrentTerritorySetter>();
        setter.TerritoryToggleGroup = grupo;
        setter.CanvasEstadisticasController = estadisticas;
        // These SimpleManagedGUI instances are the same ones listed in the GUIManager below.
        setter.CanvasEstadisticas = Estadisticas.AddComponent<SimpleManagedGUI>();
        setter.CanvasEstadisticasImperio = EstadisticasImperio.AddComponent<SimpleManagedGUI>();
        boton.GetComponent<Button>().onClick.AddListener(setter.SetInformationInStatisticsPanel);

        Personaje = Inactive("CanvasPersonaje");
        var popup = Personaje.AddComponent<CanvasEpochGiftController>();
        popup.Title = Text(Personaje, "Titulo");
        popup.Subtitle = Text(Personaje, "Subtitulo");
        // The advantage template sits under Prefabs with its territory text and effects panel; the
        // effect template, with a "Cantidad" image child, is also placed there.
        var ventaja = Add<VentajaPersonajeController>(Prefabs, "VentajaPersonaje");
        ventaja.TextTerritorio = Text(ventaja.gameObject, "Territorio");
        ventaja.PanelEfectosController = Add<PanelEfectosController>(ventaja.gameObject, "Efectos");
        ventaja.PanelEfectosController.PrefabEfecto = Child(Prefabs, "Efecto", typeof(Image), typeof(TooltipActivator));
        Child(ventaja.PanelEfectosController.PrefabEfecto, "Cantidad", typeof(Image));
        var descripcion = Add<PanelDescripcionPersonajeController>(Personaje, "Descripcion");
        descripcion.TextNombre = Text(descripcion.gameObject, "Nombre");
        descripcion.ImagePersonaje = Add<Image>(descripcion.gameObject, "Imagen");
        descripcion.TextDescripcion = Text(descripcion.gameObject, "Texto");
        descripcion.ContenedorVentajasController = Add<ContenedorVentajasController>(descripcion.gameObject, "Ventajas");
        descripcion.ContenedorVentajasController.PrefabVentajaPersonaje = ventaja.gameObject;
        descripcion.SpriteBloqueado = sprite("Bloqueado");
        popup.DescripcionPersonaje = descripcion;

        var aliados = Child(Canvas, "PanelAliados", typeof(PanelAliadosController), typeof(PersonajeInfoPopupActivator));
        aliados.GetComponent<PersonajeInfoPopupActivator>().CanvasEpochGiftController = popup;
        var panelAliados = aliados.GetComponent<PanelAliadosController>();
        panelAliados.SpriteAliadoVacio = sprite("AliadoVacio");
        // Makes three ally buttons, "Aliado0" to "Aliado2"; the array size and the loop bound have
        // to stay equal.
        panelAliados.BotonAliadosControllers = new BotonAliadosController[3];
        for (int b = 0; b < 3; b++)
        {
            var aliado = Child(aliados, "Aliado" + b, typeof(Image), typeof(Button), typeof(BotonAliadosAnimatorController));
            panelAliados.BotonAliadosControllers[b] = aliado.GetComponent<BotonAliadosController>();
            panelAliados.BotonAliadosControllers[b].SpriteAliadoVacio = sprite("AliadoVacio");
        }

        var guiManager = Inactive("GUIManager").AddComponent<GUIManager>();
        // Lists the always-shown canvas, challenge info, result, both statistics popups and the
        // character popup; the canvas is the initial GUI.
        guiManager.GUIS = new IManagedGUI[] { canvasGui, InfoReto.AddComponent<SimpleManagedGUI>(), FinalReto.AddComponent<SimpleManagedGUI>(),
            setter.CanvasEstadisticas, setter.CanvasEstadisticasImperio, Personaje.AddComponent<SimpleManagedGUI>() };
        guiManager.InitialGUI = canvasGui;
        setter.GuiManager = guiManager;

        // The roots are activated only after every reference is wired, with the GUIManager last;
        // Prefabs is not in this list.
        foreach (var root in new[] { Canvas, InfoReto, FinalReto, Estadisticas, EstadisticasImperio, Personaje, guiManager.gameObject })
            root.SetActive(true);
    }

    /// <summary>
    /// Builds a triangle container named after its domain, for example "TrianguloReligion" for
    /// AttributeDomains.Religion, with a large, a left and a right image, each paired with a text.
    /// </summary>
    static ContenedorTrianguloController Triangulo(GameObject parent, SimulationModel.AttributeDomains atributo)
    {
        var triangulo = Add<ContenedorTrianguloController>(parent, "Triangulo" + atributo);
        var go = triangulo.gameObject;
        triangulo.Atributo = atributo;
        triangulo.ImageGrande = Add<Image>(go, "ImageGrande");
        triangulo.TextGrande = Text(go, "TextGrande");
        triangulo.ImageIz = Add<Image>(go, "ImageIz");
        triangulo.TextIz = Text(go, "TextIz");
        triangulo.ImageDer = Add<Image>(go, "ImageDer");
        triangulo.TextDer = Text(go, "TextDer");
        return triangulo;
    }

    static Text Text(GameObject parent, string name) => Add<Text>(parent, name);

    /// <summary>
    /// Adds a child with a component of type T and returns that component; GetComponent gives null
    /// unless Child added that type.
    /// </summary>
    static T Add<T>(GameObject parent, string name) where T : Component => Child(parent, name, typeof(T)).GetComponent<T>();
}
