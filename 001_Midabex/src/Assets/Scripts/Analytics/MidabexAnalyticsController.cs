/*
 * Turns game events into Google Analytics events, each public method building the action, label
 * and value for one kind of event and passing them through the private Send. Awake keeps the first
 * instance as Instance. Start clones GoogleAnalyticsPrefab, keeps the clone across scene loads,
 * gives the same tracking code to the Android, iOS and other slots, and starts the session. The
 * send methods need Start to have run first, because _tracker is set only there.
 */
using Midabex.Model;
using UnityEngine;

namespace Assets.Scripts.Analytics
{
    /// <summary>
    /// Envía los eventos del juego al tracker de Google Analytics que lleva GoogleAnalyticsPrefab:
    /// categoría = tipo de evento, acción y etiqueta = sus datos, valor = la puntuación si la hay.
    /// GameMgr le asigna la configuración en su Awake, así que el tracker se crea en Start.
    /// </summary>
    public class MidabexAnalyticsController : MonoBehaviour
    {
        public enum EnmAnalyticsType
        {
            ModoRey,
            ModoEmperador,
            PublicadoFacebook,
            PublicadoTwitter,
            PersonajeUsado,
            MisionEmpezada,
            MisionFinalizada,
            PolicyBought,
            PolicyRevoked
        }

        public static MidabexAnalyticsController Instance { get; private set; }

        public string ComScoreId;
        public string ComScoreKey;
        public GameObject GoogleAnalyticsPrefab;
        public string GATrackingCode;
        public string GAAppName;
        public string GABundleId;

        public bool Initialized { get; private set; }

        private GoogleAnalyticsV3 _tracker;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        private void Start()
        {
            GameObject trackerObject = Instantiate(GoogleAnalyticsPrefab);
            // DontDestroyOnLoad keeps the tracker and its session alive when later scenes load.
            DontDestroyOnLoad(trackerObject);
            _tracker = trackerObject.GetComponent<GoogleAnalyticsV3>();
            _tracker.androidTrackingCode = GATrackingCode;
            _tracker.IOSTrackingCode = GATrackingCode;
            _tracker.otherTrackingCode = GATrackingCode;
            _tracker.productName = GAAppName;
            _tracker.bundleIdentifier = GABundleId;
            _tracker.StartSession();
            // Set only after StartSession, so callers can wait on Initialized before sending
            // events.
            Initialized = true;
        }

        private void Send(EnmAnalyticsType tipo, string accion, string etiqueta, long valor)
        {
            _tracker.LogEvent(tipo.ToString(), accion, etiqueta, valor);
        }

        public void SendKingMode()
        {
            // Both difficulty modes are reported by their difficulty name as the action: king mode
            // sends Facil here, and emperor mode below sends Normal.
            Send(EnmAnalyticsType.ModoRey, EnmDificultad.Facil.ToString(), string.Empty, 0);
        }

        public void SendEmperorMode()
        {
            Send(EnmAnalyticsType.ModoEmperador, EnmDificultad.Normal.ToString(), string.Empty, 0);
        }

        public void SendFacebookPublication()
        {
            Send(EnmAnalyticsType.PublicadoFacebook, "Facebook", string.Empty, 0);
        }

        public void SendTwitterPublication()
        {
            Send(EnmAnalyticsType.PublicadoTwitter, "Twitter", string.Empty, 0);
        }

        public void SendCharacterUsed(string marketId)
        {
            // The character's market id is the action, so each character can be counted
            // separately.
            Send(EnmAnalyticsType.PersonajeUsado, marketId, string.Empty, 0);
        }

        public void SendMissionStarted(EnmDificultad dificultad, string missionName)
        {
            // Missions are grouped by name as the action, with the difficulty as the label and no
            // value.
            Send(EnmAnalyticsType.MisionEmpezada, missionName, dificultad.ToString(), 0);
        }

        // Las estrellas van en la etiqueta: el evento sólo lleva un valor
        public void SendMissionEnded(EnmDificultad dificultad, string missionName, int score, int stars)
        {
            // Example: a mission finished on Normal with 2 stars and 1500 points sends the label
            // "Normal.2" and the value 1500.
            Send(EnmAnalyticsType.MisionFinalizada, missionName, dificultad + "." + stars, score);
        }

        public void SendPolicyBought(Policy policy)
        {
            // Both policy events send the policy's Name as the action and differ only in their
            // category.
            Send(EnmAnalyticsType.PolicyBought, policy.Name, string.Empty, 0);
        }

        public void SendPolicyRevoked(Policy policy)
        {
            Send(EnmAnalyticsType.PolicyRevoked, policy.Name, string.Empty, 0);
        }
    }
}
