using System;
using Midabex.Configuration;
using UnityEngine;

/// <summary>
/// Récords de las misiones: la mejor puntuación de cada misión superada y dificultad se guarda en PlayerPrefs
/// y se vuelca en DifficultyConfiguration (Superado, Puntuacion), de donde el menú saca las estrellas.
/// Cada misión superada publica su puntuación en el leaderboard de su época, misión y dificultad.
/// </summary>
public class GameProgressController : MonoBehaviour
{
    private const string RECORD_KEY = "Record.";

    public static GameProgressController Instance { get; private set; }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void Start()
    {
        foreach (Periodo periodo in GameMgr.Instance.GameConfiguration.Periodos)
        {
            foreach (RoundConfiguration mision in periodo.Misiones)
            {
                foreach (EnmDificultad dificultad in Enum.GetValues(typeof(EnmDificultad)))
                {
                    string key = GetKey(mision, dificultad);
                    if (PlayerPrefs.HasKey(key))
                    {
                        DifficultyConfiguration record = mision.GetDifficultyConfiguration(dificultad);
                        record.Superado = true;
                        record.Puntuacion = PlayerPrefs.GetInt(key);
                    }
                }
            }
        }
    }

    public void setRecord(RoundConfiguration mision, EnmDificultad dificultad, bool exito, int puntos)
    {
        if (!exito)
        {
            return;
        }

        DifficultyConfiguration record = mision.GetDifficultyConfiguration(dificultad);
        if (!record.Superado || puntos > record.Puntuacion)
        {
            record.Superado = true;
            record.Puntuacion = puntos;
            PlayerPrefs.SetInt(GetKey(mision, dificultad), puntos);
            PlayerPrefs.Save();
        }

        GameMgr gameMgr = GameMgr.Instance;
        string leaderboard = CharlieLeaderboards.Get(dificultad, gameMgr.CurrentEpochData.Id, gameMgr.GetNumMision());
        if (leaderboard != string.Empty)
        {
            GameCenterManager.Instance.PostScoreToLeaderboard(puntos, leaderboard);
        }
    }

    private static string GetKey(RoundConfiguration mision, EnmDificultad dificultad)
    {
        return RECORD_KEY + mision.name + "." + dificultad;
    }
}
