using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Midabex.Configuration;
using Midabex.Store;
using Midabex.Model;
using Midabex.Util;

using Soomla;
using Soomla.Profile;

using Assets.Scripts.Analytics;
using Assets.Scripts.Social;
using Assets.Scripts.Misc;

[Serializable]
public class EpochData
{
    public Midabex.Configuration.Periodo.EnumPeriodId Id;
    
    public string Description;
}

/// <summary>
/// GameMgr
/// Entidad que gestiona el estado global de la aplicación y las transiciones de pantalla
/// </summary>
public class GameMgr : IInitializableElement
{
    /// <summary>
    /// Nombre de la escena del Spash de la aplication
    /// </summary>
    public const string SCENE_SPLASH_SCREEN = "Splash";
    /// <summary>
    /// Nombre de la escena de menú de de la aplicacion
    /// </summary>
    public const string SCENE_MENU = "Menu";
    /// <summary>
    /// Nombre de la escena de carga de la aplicación
    /// </summary>
    public const string SCENE_LOAD = "LoadScene";
    /// <summary>
    /// Nombre de la escena de juego de la aplicación
    /// </summary>
    public const string SCENE_GAME = "Game";

    public const string FSM_PARAM_BOOL_SHOP_INITIALIZED = "ShopInitialized";
    public const string FSM_PARAM_BOOL_PROFILE_INITIALIZED = "ProfileInitialized";
    public const string FSM_PARAM_TRIGGER_START_BUTTON_CLICKED = "StartButtonClicked";
    public const string FSM_PARAM_TRIGGER_ANIMATION_FINISHED = "AnimationFinished";


    public GameConfiguration GameConfiguration;
    
    // Instancia obtenida de la escena. No la de GameMgr
    [HideInInspector]
    public GameModel GameModel;

    /// Se utiliza en el SimulationMgr y el SimulationInfo
    public RoundConfiguration NextMissionConfiguration;
    public EpochData CurrentEpochData;

    public GameObject[] SoomlaPrefabs;
    public GameObject GoogleAnalyticsPrefab;

    public EnmDificultad Dificultad;

    public RoundConfiguration.EnmConfigurationType LoadGame = RoundConfiguration.EnmConfigurationType.None;
    
    public bool StoreNagWindowShown = false;

    [HideInInspector]
    public ILogger Logger;
    [HideInInspector]
    public GUIManager GUIManager;

    public Midabex.Store.MidabexStoreController StoreController
    {
        get { return this.GetComponent<MidabexStoreController>(); }
    }
    
    public event EventHandler ContestInfoUpdated;
    public string ContestInfoShown;

    public GameMilestone Milestone
    {
        get { return MilestonesController.Instance.CurrentMilestone; }
    }
    public int MilestoneOffset
    {
        get { return MilestonesController.Instance.CurrentMilestoneOffset; }
    }
    
    private ContestInfo _contestInfo;
    public ContestInfo ContestInfo
    {
        get { return _contestInfo; }
        set
        {
            if (_contestInfo != value)
            {
                _contestInfo = value;
                OnContestInfoUpdated();
            }
        }
    }
    
	
	public static GameMgr Instance = null;
    public static byte[] ImCad = { };
    public static byte[] MesCad = { };

    public override event EventHandler InitializationComplete;
    private void FireInitializationCompleteEvent()
    {
        if (this.InitializationComplete != null)
        {
            this.InitializationComplete(this, EventArgs.Empty);
        }
    }
    public bool Initialized { get; private set; }

    public override bool IsInitialized()
    {
        return Initialized ;
    }

    public int GetNumMision()
    {
        if (NextMissionConfiguration == null)
        {
            return -1;
        }

        var periodo = GameConfiguration.GetPeriodo(CurrentEpochData.Id);
        if (periodo == null)
        {
            return -1;
        }

        for(int i=0;i< periodo.Misiones.List.Count;i++)
        {
            if (periodo.Misiones.List[i] == NextMissionConfiguration)
                return i;
        }
        return -1;
    }


    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        Initialized = false;
        if (Instance == null)
        {
            Instance = this;

            DontDestroyOnLoad(this.gameObject);

            Initialize();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    
    /// <summary>
    /// Initialization of the script
    /// </summary>
    private void Initialize() 
	{
        HashHelper.ImageSalt = GetString (ImCad);
        HashHelper.MessageSalt = GetString (MesCad);

        MidabexAnalyticsController analyticsController = this.GetComponent<MidabexAnalyticsController>();
        analyticsController.ComScoreId = "YOUR_COMSCORE_ID";
        analyticsController.ComScoreKey = "YOUR_COMSCORE_KEY";
        analyticsController.GoogleAnalyticsPrefab = GoogleAnalyticsPrefab;
        analyticsController.GATrackingCode = "YOUR_GA_TRACKING_CODE";
        analyticsController.GAAppName = "Carlos Rey Emperador";
        analyticsController.GABundleId = "com.obmevik.carlosreyemperador";

        //Initialize Store
        byte[] aux;
        aux = new byte[]{ };
        CoreSettings.SoomlaSecret = GetString (aux);
        aux = new byte[]{ };
        Soomla.Store.StoreSettings.AndroidPublicKey = GetString (aux);

        aux = new byte[]{ };
        ProfileSettings.TwitterConsumerKey = GetString (aux);

        aux = new byte[]{ };
        ProfileSettings.TwitterConsumerSecret = GetString (aux);
        //Instantiate Soomla Prefabs
        foreach (GameObject prefabToInstantiate in SoomlaPrefabs)
        {
            Instantiate (prefabToInstantiate);
        }

        Logger = this.GameConfiguration.GetLogger();
        
        //We authenticate with GamecenterManager because it doesn't ask login in gamecenter if we don't do that and
        //It can cause problem when we actually want to show gamecenter achievements and we haven't activated gamecenter.
        if (!GameCenterManager.Instance.DontLoginOnStartup)
        {
            //if the plater has never logged: dont allow login now, so we give him all info before
            if (!GameCenterManager.Instance.HasLoggedBefore) GameCenterManager.Instance.DontLoginOnStartup = true;
            GameCenterManager.Instance.Authenticate();
        }
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        StartCoroutine(InitializationCoroutine());
    }

    IEnumerator InitializationCoroutine()
    {
        while (
            !MilestonesController.Instance.Initialized
            || !MidabexStoreController.Instance.InitializationEnded
            || !MidabexProfileController.Instance.Initialized
            || !MidabexAnalyticsController.Instance.Initialized)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (MilestonesController.Instance.IsTramposo())
        {
            this.StoreController.revokeDailyGifts();
        }

        this.Initialized = true;
        FireInitializationCompleteEvent();
    }

    /// <summary>
    /// Loads the scene.
    /// Fuerza la recolección de memoria antes y después de la carga
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    public void LoadScene(string sceneName) 
	{
        System.GC.Collect();
        Application.LoadLevel(sceneName);
        System.GC.Collect();
	}
	
	public void LoadSceneAdditive(string sceneName) 
    {
        Application.LoadLevelAdditive( sceneName);
    }

    public void SetGameModel(GameModel gameModel)
    {
        GameModel = gameModel;

        if (this.NextMissionConfiguration != null)
        {
            GameModel.Configuration = this.NextMissionConfiguration;
        }
        else if (Logger != null)
        {
            Logger.Error("No hay configuración que cargar... Esto va a petar");
        }
        else
        {
            Debug.LogError("No hay configuración que cargar... Esto va a petar");
        }

        
    }

    /// <summary>
    /// Muestra un mensaje en los logs de seguimiento del estudio
    /// </summary>
    /// <param name="message">Message.</param>
    public static void Warning(string message)
    {
        if (Instance != null && Instance.Logger != null)
        {
            Instance.Logger.Warning(message);
        }
        else
        {
            Debug.LogWarning(message);
        }
    }

    /// <summary>
    /// Muestra un mensaje en los logs de seguimiento del estudio como error crítico.
    /// </summary>
    /// <param name="message">Message.</param>
    public static void Error(string message)
    {
        if (Instance != null && Instance.Logger != null)
        {
            Instance.Logger.Error(message);
        }
        else
        {
            Debug.LogError(message);
        }
    }

    /// <summary>
    /// Informa de un mensaje de Debug
    /// </summary>
    /// <param name="message">Message.</param>
    public static void Info(string message)
    {
        if (Instance != null && Instance.Logger != null)
        {
            Instance.Logger.Info(message);
        }
        else
        {
            Debug.Log(message);
        }
    }

    /// <summary>
    /// Ends the simulation.
    /// </summary>
    /// <param name="scene">Scene.</param>
    public void EndSimulation(string scene = null)
    {
        Destroy(GameModel);

        if (scene != null)
        {
            this.LoadScene(scene);
        }

    }

    public void ExitApplication()
    {
        PlayerPrefs.Save();
        Application.Quit();
    }
    
    public static string GetString(byte[] of)
    {
        var aux = of.Length;
        if (aux % 2 != 0) return string.Empty;

        aux /= 2;
        var chars = new char[aux];
        var key = 0xca05;
        key = key << 8;

        for (int i = 0; i < aux; i++)
        {
            var dec = key;
            
            var enc = of[2*i] << 8;
            enc = enc | (of[2*i + 1] << 16);

            key = enc;

            enc = enc ^ dec;
            enc = enc >> 12;

            chars[aux - i-1] = (char)enc;
        }

        return new string(chars);
    }
    protected virtual void OnContestInfoUpdated()
    {
        EventHandler handler = ContestInfoUpdated;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }
}
