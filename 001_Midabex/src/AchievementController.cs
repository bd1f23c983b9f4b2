using System;
using Midabex.Configuration;
using Midabex.Happenings;
using Midabex.Model;
using UnityEngine;

/// <summary>
/// Desbloquea en Google Play los logros cuya regla (AchievementInfo) se cumple en la época actual
/// (o en cualquiera si la regla es de Todos). Logros[i] es la regla del logro (CharlieAchievement)i.
/// </summary>
public class AchievementController : MonoBehaviour
{
    public static AchievementController Instance { get; private set; }

    [Tooltip("Regla de cada logro, en el orden de CharlieAchievement")]
    public AchievementInfo[] Logros = new AchievementInfo[0];

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void TerritorioConquistado(SimulationModel.TerritoryNames territorio)
    {
        Desbloquear(logro => logro.tipo == AchievementInfo.Tipo.Conquista && logro.territorio == territorio);
    }

    public void RetoConseguido(GameHappeningDescription reto)
    {
        Desbloquear(logro => logro.tipo == AchievementInfo.Tipo.Reto && logro.reto == reto);
    }

    /// <summary>
    /// Al terminar una misión (ya con su récord guardado): fidelidad total de los territorios de Carlos
    /// y todas las estrellas de la época en la dificultad actual.
    /// </summary>
    public void CampanyaTerminada(int puntos)
    {
        GameMgr gameMgr = GameMgr.Instance;
        bool fidelidadTotal = gameMgr.GameModel.Simulation.GetPorcentajeFielesDeCarlos() >= 1f;
        Periodo periodo = gameMgr.GameConfiguration.GetPeriodo(gameMgr.CurrentEpochData.Id);
        bool todasLasEstrellas = periodo != null
            && periodo.GetTotalEstrellas(gameMgr.Dificultad) == 3 * periodo.Misiones.List.Count;

        Desbloquear(logro => (logro.tipo == AchievementInfo.Tipo.FidelidadTotal && fidelidadTotal)
                             || (logro.tipo == AchievementInfo.Tipo.TodasLasEstrellas && todasLasEstrellas));
    }

    private void Desbloquear(Func<AchievementInfo, bool> regla)
    {
        Periodo.EnumPeriodId epoca = GameMgr.Instance.CurrentEpochData.Id;
        for (int i = 0; i < Logros.Length; i++)
        {
            AchievementInfo logro = Logros[i];
            if ((logro.epoca == epoca || logro.epoca == Periodo.EnumPeriodId.Todos) && regla(logro))
            {
                GameCenterManager.Instance.UnlockAchievement(AchievementId.Get((CharlieAchievement) i));
            }
        }
    }
}
