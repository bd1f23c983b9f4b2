using System;
using UnityEngine;

namespace Assets.Scripts.Misc
{
    /// <summary>
    /// Calcula con el reloj el último capítulo emitido (milestone) y el día desde su emisión (1 el mismo día).
    /// Guarda en PlayerPrefs la última fecha vista: si el reloj vuelve antes de ella, el jugador es tramposo.
    /// </summary>
    public class MilestonesController : MonoBehaviour
    {
        private const string ULTIMA_FECHA_KEY = "MilestonesUltimaFecha";

        public static MilestonesController Instance { get; private set; }

        [Tooltip("Fecha de emisión de cada capítulo, en el orden de GameMilestone")]
        public MilestoneDates MilestoneDates = new MilestoneDates();

        public bool Initialized { get; private set; }

        public GameMilestone CurrentMilestone { get; private set; }

        public int CurrentMilestoneOffset { get; private set; }

        private bool _tramposo;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        // GameMgr espera a Initialized antes de leer el milestone
        private void Start()
        {
            DateTime ahora = DateTime.Now;
            DateTime ultimaFecha = new DateTime(long.Parse(PlayerPrefs.GetString(ULTIMA_FECHA_KEY, "0")));
            _tramposo = ahora < ultimaFecha;
            if (!_tramposo)
            {
                PlayerPrefs.SetString(ULTIMA_FECHA_KEY, ahora.Ticks.ToString());
                PlayerPrefs.Save();
            }

            int milestone = 0;
            for (int i = 1; i < MilestoneDates.dates.Count && MilestoneDates.dates[i].Date <= ahora.Date; i++)
            {
                milestone = i;
            }
            CurrentMilestone = (GameMilestone) milestone;
            CurrentMilestoneOffset = (ahora.Date - MilestoneDates.dates[milestone].Date).Days + 1;

            Initialized = true;
        }

        public bool IsTramposo()
        {
            return _tramposo;
        }
    }
}
