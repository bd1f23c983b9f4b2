using System;
using Midabex.Model;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The objects of the "Game" scene, as the scene holds them: the game model, the main canvas (the map with its
/// territories, the HUD counters, the tacks, the challenges, the clouds, the allies and the tooltips) and the popup GUIs
/// (challenge info, challenge/war result, statistics and character info) under the scene's GUIManager.
/// </summary>
public static class GameScene
{
    public const string CANVAS = "Canvas";
    public static GameObject Prefabs, Canvas, Mapa, InfoReto, FinalReto, Estadisticas, EstadisticasImperio, Personaje;

    public static void Register()
    {
        EngineLoop.Scenes[GameMgr.SCENE_GAME] = Build;
    }

    public static void Build()
    {
        // The model first: the scene's other objects read it in their Awake or Start.
        new GameObject("GameModel", typeof(GameModel), typeof(AchievementController));
        var sprites = Resources.LoadAll<Sprite>("Juego_SPRITE");
        Func<string, Sprite> sprite = n => Array.Find(sprites, s => s.name == n);

        Prefabs = Inactive("Prefabs");
        var animacion = Child(Prefabs, "TerritoryAnimation", typeof(Animator), typeof(TerritoryAnimationController));
        var chincheta = Child(Prefabs, "Chincheta", typeof(Image), typeof(ChinchetaComponent));
        chincheta.GetComponent<ChinchetaComponent>().ChinchetaImage = chincheta.GetComponent<Image>();
        var numero = Child(Prefabs, "Numero", typeof(Text));
        var nube = Child(Prefabs, "Nube", typeof(Image), typeof(NubeController));
        var mancha = Child(Prefabs, "Mancha", typeof(ManchaController));
        var reto = Child(Prefabs, "Reto", typeof(Image), typeof(Button), typeof(RetoExecutionComponent));
        var retoComponent = reto.GetComponent<RetoExecutionComponent>();
        retoComponent.RetoButtonImage = reto.GetComponent<Image>();
        retoComponent.BarraTiempoImage = Child(reto, "BarraTiempo", typeof(Image)).GetComponent<Image>();
        retoComponent.BarraObjetivoImage = Child(reto, "BarraObjetivo", typeof(Image)).GetComponent<Image>();

        Canvas = Inactive(CANVAS);
        ((RectTransform)Canvas.transform).sizeDelta = new Vector2(1024, 768);
        var canvasGui = Canvas.AddComponent<AlwaysShowManagedGUI>();
        var capaAnimaciones = Child(Canvas, "CapaAnimaciones");
        Mapa = Child(Canvas, "Mapa", typeof(ToggleGroup), typeof(Toggle), typeof(FireSoundController));
        Mapa.tag = "Mapa";
        var grupo = Mapa.GetComponent<ToggleGroup>();
        Mapa.GetComponent<Toggle>().group = grupo;
        Mapa.GetComponent<Toggle>().isOn = true;
        int i = 0;
        foreach (SimulationModel.TerritoryNames nombre in Enum.GetValues(typeof(SimulationModel.TerritoryNames)))
        {
            if (nombre == SimulationModel.TerritoryNames.Global) continue;
            var territorio = Child(Mapa, nombre.ToString(), typeof(Toggle), typeof(TerritoryComponent), typeof(HUDController));
            ((RectTransform)territorio.transform).anchoredPosition = new Vector2(-400 + 50 * i++, 100);
            ((RectTransform)territorio.transform).sizeDelta = new Vector2(40, 40);
            var component = territorio.GetComponent<TerritoryComponent>();
            component.AnimationLayer = capaAnimaciones;
            component.TerritoryAnimationPrefab = animacion;
            var toggle = territorio.GetComponent<Toggle>();
            toggle.group = grupo;
            toggle.onValueChanged.AddListener(on => territorio.GetComponent<HUDController>().OnToggleClicked());
            Child(Child(Child(territorio, "Background"), "Overlay", typeof(Image)), "Guerra", typeof(Image));
        }

        var hud = Child(Canvas, "HUD", typeof(HUDManager));
        ((RectTransform)hud.transform).sizeDelta = new Vector2(200, 100);
        var hudManager = hud.GetComponent<HUDManager>();
        hudManager.ImageReligion = Child(hud, "Religion", typeof(Image)).GetComponent<Image>();
        hudManager.ImageEstamentos = Child(hud, "Estamentos", typeof(Image)).GetComponent<Image>();
        hudManager.ImageEconomia = Child(hud, "Economia", typeof(Image)).GetComponent<Image>();
        hudManager.IconoMilitar = Child(hud, "Militar", typeof(Image)).GetComponent<Image>();

        var panelFidelidad = Child(Canvas, "PanelSliderFidelidad", typeof(PanelSliderFidelidadController)).GetComponent<PanelSliderFidelidadController>();
        panelFidelidad.SliderFidelidad = Child(panelFidelidad.gameObject, "SliderFidelidad", typeof(Slider)).GetComponent<Slider>();
        panelFidelidad.MarcadorMin = Child(panelFidelidad.gameObject, "MarcadorMin", typeof(Slider)).GetComponent<Slider>();
        panelFidelidad.MarcadorMax = Child(panelFidelidad.gameObject, "MarcadorMax", typeof(Slider)).GetComponent<Slider>();
        Child(Canvas, "SliderFidelidadMapa", typeof(Slider), typeof(SliderFidelidadController));
        Child(Canvas, "NombreEstado", typeof(Text), typeof(NombreEstadoController));
        var tiempo = Child(Canvas, "SliderTiempo", typeof(Slider));
        tiempo.GetComponent<Slider>().fillRect = (RectTransform)Child(tiempo, "Fill", typeof(Image)).transform;
        tiempo.AddComponent<SliderTiempoController>();
        var puntos = Child(Canvas, "PuntosDePoder", typeof(Text), typeof(PuntosDePoderController), typeof(EventTrigger), typeof(TooltipActivator));
        puntos.GetComponent<TooltipActivator>().TooltipText = "Power points";
        var activator = puntos.GetComponent<TooltipActivator>();
        puntos.GetComponent<EventTrigger>().triggers.Add(Entry(EventTriggerType.PointerDown, activator.PointerDown));
        puntos.GetComponent<EventTrigger>().triggers.Add(Entry(EventTriggerType.PointerUp, activator.PointerUp));

        var nubes = Child(Canvas, "CapaNubes", typeof(CapaNubesController));
        ((RectTransform)nubes.transform).sizeDelta = new Vector2(1024, 768);
        nubes.GetComponent<CapaNubesController>().PrefabNube = nube;
        nubes.GetComponent<CapaNubesController>().PrefabMancha = mancha;
        var guerra = Child(Canvas, "IndicadorGuerra", typeof(ColorAnimator));
        guerra.GetComponent<ColorAnimator>().StartColor = Color.white;
        guerra.GetComponent<ColorAnimator>().EndColor = Color.red;
        guerra.GetComponent<ColorAnimator>().Period = 1;
        var aviso = Child(Canvas, "AvisoGuerra", typeof(Image), typeof(ImageAlphaChanged));
        aviso.GetComponent<ImageAlphaChanged>().image = aviso.GetComponent<Image>();

        var chinchetas = Child(Canvas, "CapaChinchetas", typeof(ChinchetaController));
        chinchetas.GetComponent<ChinchetaController>().ChinchetaPrefab = chincheta;
        chinchetas.GetComponent<ChinchetaController>().CapaChincheta = chinchetas;
        var efecto = Child(Canvas, "EfectoPuntosPoder", typeof(EffectPuntosPoderController)).GetComponent<EffectPuntosPoderController>();
        efecto.PrefabNumero = numero;
        efecto.Destino = (RectTransform)puntos.transform;

        var tooltips = Child(Canvas, "Tooltips", typeof(TooltipManager));
        ((RectTransform)tooltips.transform).sizeDelta = new Vector2(1024, 768);
        var tooltip = Child(tooltips, "Tooltip", typeof(TooltipController));
        ((RectTransform)tooltip.transform).sizeDelta = new Vector2(100, 40);
        tooltip.GetComponent<TooltipController>().TextTooltip = Child(tooltip, "Text", typeof(Text)).GetComponent<Text>();
        tooltip.SetActive(false);
        tooltips.GetComponent<TooltipManager>().TooltipController = tooltip.GetComponent<TooltipController>();
        tooltips.GetComponent<TooltipManager>().TooltipOffset = new Vector2(0, 30);

        // Popups.
        InfoReto = Inactive("CanvasInfoReto");
        var info = InfoReto.AddComponent<CanvasInfoRetoController>();
        info.ImageEscudo = Child(InfoReto, "Escudo", typeof(Image)).GetComponent<Image>();
        info.TextTitulo = Text(InfoReto, "Titulo");
        info.TextDescripcion = Text(InfoReto, "Descripcion");
        info.TextRecompensa = Text(InfoReto, "Recompensa");
        info.TextFecha = Text(InfoReto, "Fecha");
        info.SliderObjetivo = Child(InfoReto, "SliderObjetivo", typeof(Slider)).GetComponent<Slider>();
        info.ButtonSumar = Child(InfoReto, "ButtonSumar", typeof(Button)).GetComponent<Button>();
        info.ButtonSumar.onClick.AddListener(info.OnButtonSumar);
        info.TextObjetivo = Text(InfoReto, "Objetivo");
        info.TextPuntosUsados = Text(InfoReto, "PuntosUsados");

        FinalReto = Inactive("CanvasFinalReto");
        var final = FinalReto.AddComponent<CanvasFinalRetoController>();
        final.ImageEscudo = Child(FinalReto, "Escudo", typeof(Image)).GetComponent<Image>();
        final.TextTitulo = Text(FinalReto, "Titulo");
        final.ButtonCerrar = Child(FinalReto, "ButtonCerrar", typeof(Button)).GetComponent<Button>();
        final.ButtonCerrar.onClick.AddListener(final.OnButtonPressed);
        var contenido = Child(FinalReto, "ContenidoDefault", typeof(FinalContenidoDefaultController)).GetComponent<FinalContenidoDefaultController>();
        contenido.ImageDescripcion = Child(contenido.gameObject, "Imagen", typeof(Image)).GetComponent<Image>();
        contenido.TextGlobal = Text(contenido.gameObject, "Global");
        contenido.TextResultado = Text(contenido.gameObject, "Resultado");
        contenido.TextObjetivos = Text(contenido.gameObject, "Objetivos");
        contenido.SpriteSuccess = sprite("Exito");
        contenido.SpriteFailure = sprite("Fracaso");
        contenido.SpritePeace = sprite("Paz");
        contenido.SpriteWonWar = sprite("Victoria");
        var batalla = Child(FinalReto, "ContenidoBatalla", typeof(FinalContenidoBatallaController)).GetComponent<FinalContenidoBatallaController>();
        batalla.SliderAnimation = Child(batalla.gameObject, "Dado", typeof(SliderAnimation)).GetComponent<SliderAnimation>();
        batalla.SliderAnimation.Speed = 2;
        batalla.TextoResultado = Text(batalla.gameObject, "Resultado");
        batalla.TextoObjetivos = Text(batalla.gameObject, "Objetivos");
        final.FinalContenidoDefaultController = contenido;
        final.FinalContenidoBatallaController = batalla;

        var retos = Child(Canvas, "PanelRetos", typeof(RetosMgr));
        var retosMgr = retos.GetComponent<RetosMgr>();
        retosMgr.PanelRetos = retos.transform;
        retosMgr.RetoPrefab = reto;
        retosMgr.CanvasInfoRetoController = info;
        retosMgr.CanvasFinalRetoController = final;

        EstadisticasImperio = Inactive("CanvasEstadisticasImperio");
        var imperio = EstadisticasImperio.AddComponent<CanvasEstadisticasImperioController>();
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
        estadisticas.IconoMilitar = Child(Estadisticas, "Militar", typeof(Image)).GetComponent<Image>();
        estadisticas.TrianguloReligion = Triangulo(Estadisticas, SimulationModel.AttributeDomains.Religion);
        estadisticas.TrianguloEconomia = Triangulo(Estadisticas, SimulationModel.AttributeDomains.Economia);
        estadisticas.TrianguloEstamentos = Triangulo(Estadisticas, SimulationModel.AttributeDomains.Estamentos);
        var boton = Child(Canvas, "BotonEstadisticas", typeof(Button), typeof(CurrentTerritorySetter));
        var setter = boton.GetComponent<CurrentTerritorySetter>();
        setter.TerritoryToggleGroup = grupo;
        setter.CanvasEstadisticasController = estadisticas;
        setter.CanvasEstadisticas = Estadisticas.AddComponent<SimpleManagedGUI>();
        setter.CanvasEstadisticasImperio = EstadisticasImperio.AddComponent<SimpleManagedGUI>();
        boton.GetComponent<Button>().onClick.AddListener(setter.SetInformationInStatisticsPanel);

        Personaje = Inactive("CanvasPersonaje");
        var popup = Personaje.AddComponent<CanvasEpochGiftController>();
        popup.Title = Text(Personaje, "Titulo");
        popup.Subtitle = Text(Personaje, "Subtitulo");
        var ventaja = Child(Prefabs, "VentajaPersonaje", typeof(VentajaPersonajeController)).GetComponent<VentajaPersonajeController>();
        ventaja.TextTerritorio = Text(ventaja.gameObject, "Territorio");
        ventaja.PanelEfectosController = Child(ventaja.gameObject, "Efectos", typeof(PanelEfectosController)).GetComponent<PanelEfectosController>();
        ventaja.PanelEfectosController.PrefabEfecto = Child(Prefabs, "Efecto", typeof(Image), typeof(TooltipActivator));
        Child(ventaja.PanelEfectosController.PrefabEfecto, "Cantidad", typeof(Image));
        var descripcion = Child(Personaje, "Descripcion", typeof(PanelDescripcionPersonajeController)).GetComponent<PanelDescripcionPersonajeController>();
        descripcion.TextNombre = Text(descripcion.gameObject, "Nombre");
        descripcion.ImagePersonaje = Child(descripcion.gameObject, "Imagen", typeof(Image)).GetComponent<Image>();
        descripcion.TextDescripcion = Text(descripcion.gameObject, "Texto");
        descripcion.ContenedorVentajasController = Child(descripcion.gameObject, "Ventajas", typeof(ContenedorVentajasController)).GetComponent<ContenedorVentajasController>();
        descripcion.ContenedorVentajasController.PrefabVentajaPersonaje = ventaja.gameObject;
        descripcion.SpriteBloqueado = sprite("Bloqueado");
        popup.DescripcionPersonaje = descripcion;

        var aliados = Child(Canvas, "PanelAliados", typeof(PanelAliadosController), typeof(PersonajeInfoPopupActivator));
        aliados.GetComponent<PersonajeInfoPopupActivator>().CanvasEpochGiftController = popup;
        var panelAliados = aliados.GetComponent<PanelAliadosController>();
        panelAliados.SpriteAliadoVacio = sprite("AliadoVacio");
        panelAliados.BotonAliadosControllers = new BotonAliadosController[3];
        for (int b = 0; b < 3; b++)
        {
            var aliado = Child(aliados, "Aliado" + b, typeof(Image), typeof(Button), typeof(BotonAliadosAnimatorController));
            panelAliados.BotonAliadosControllers[b] = aliado.GetComponent<BotonAliadosController>();
            panelAliados.BotonAliadosControllers[b].SpriteAliadoVacio = sprite("AliadoVacio");
        }

        var guiManager = Inactive("GUIManager").AddComponent<GUIManager>();
        guiManager.GUIS = new IManagedGUI[] { canvasGui, InfoReto.AddComponent<SimpleManagedGUI>(), FinalReto.AddComponent<SimpleManagedGUI>(),
            setter.CanvasEstadisticas, setter.CanvasEstadisticasImperio, Personaje.AddComponent<SimpleManagedGUI>() };
        guiManager.InitialGUI = canvasGui;
        setter.GuiManager = guiManager;

        foreach (var root in new[] { Canvas, InfoReto, FinalReto, Estadisticas, EstadisticasImperio, Personaje, guiManager.gameObject })
            root.SetActive(true);
    }

    static EventTrigger.Entry Entry(EventTriggerType id, UnityEngine.Events.UnityAction<BaseEventData> call)
    {
        var entry = new EventTrigger.Entry { eventID = id };
        entry.callback.AddListener(call);
        return entry;
    }

    static ContenedorTrianguloController Triangulo(GameObject parent, SimulationModel.AttributeDomains atributo)
    {
        var go = Child(parent, "Triangulo" + atributo, typeof(ContenedorTrianguloController));
        var triangulo = go.GetComponent<ContenedorTrianguloController>();
        triangulo.Atributo = atributo;
        triangulo.ImageGrande = Child(go, "ImageGrande", typeof(Image)).GetComponent<Image>();
        triangulo.TextGrande = Text(go, "TextGrande");
        triangulo.ImageIz = Child(go, "ImageIz", typeof(Image)).GetComponent<Image>();
        triangulo.TextIz = Text(go, "TextIz");
        triangulo.ImageDer = Child(go, "ImageDer", typeof(Image)).GetComponent<Image>();
        triangulo.TextDer = Text(go, "TextDer");
        return triangulo;
    }

    static Text Text(GameObject parent, string name) => Child(parent, name, typeof(Text)).GetComponent<Text>();

    // A root object whose components wake together when it is activated, as a scene's objects do.
    static GameObject Inactive(string name)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        return go;
    }

    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        foreach (var c in components) go.AddComponent(c);
        return go;
    }
}
