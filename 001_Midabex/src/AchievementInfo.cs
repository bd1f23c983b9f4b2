/*
 * Serializable record of an achievement: its Tipo kind, plus the epoch, challenge and territory
 * values that go with it.
 */
using Midabex.Happenings;
using Midabex.Model;
using Midabex.Configuration;

[System.Serializable]
public class AchievementInfo {
	public Tipo tipo;
	public Periodo.EnumPeriodId epoca;
	public GameHappeningDescription reto;
	public SimulationModel.TerritoryNames territorio;

	
	public enum Tipo {
		Conquista = 0,
		Reto = 1,
        FidelidadTotal = 2,
		TodasLasEstrellas = 3,
	}
}
