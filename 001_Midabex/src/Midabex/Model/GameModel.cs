/*
 * Unity component that owns the running SimulationModel for a round. OnEnable builds the
 * simulation, either from a pending saved game or fresh from Configuration, and registers itself
 * with GameMgr. It then deletes the save for the simulation's configuration type. Update advances
 * the simulation every frame, quitting writes a new save, and Start only decides whether to show
 * the tutorial.
 */
namespace Midabex.Model
{
	using Configuration;
	using UnityEngine;
	using System.Linq;
	using UI;

	public class GameModel : MonoBehaviour
	{

		public RoundConfiguration Configuration;
		public GameObject PrefabTutorial;

		public SimulationModel Simulation;

		public float TimeScale
		{
			get { return Simulation.TimeManagement.TimeMultiplier; }
			set { Simulation.TimeManagement.TimeMultiplier = value; }
		}

		void Awake()
		{
		}
		
		void Start ()
		{
			if(Configuration.EsTutorial && GameMgr.Instance.Dificultad == EnmDificultad.Facil)
			{
				var go = Instantiate(PrefabTutorial);
				go.SetActive(true);
			}
		}

		void OnEnable ()
		{
			GameMgr gameMgr = GameMgr.Instance;
			RoundConfiguration.EnmConfigurationType config = gameMgr.LoadGame;
			Simulation = new SimulationModel ();
			// A save is restored only when a load was requested and a save exists for that type.
			// LoadGame is reset at once, so the request is consumed a single time.
			if (config != RoundConfiguration.EnmConfigurationType.None && SaveGame.ExistsSave(config))
			{
				gameMgr.LoadGame = RoundConfiguration.EnmConfigurationType.None;
				SaveData saveData = SaveGame.Load (config);
				string roundConfigName = saveData.RoundConfigurationName;
				// Saved names can carry the "(Clone)" suffix that Unity gives instantiated assets,
				// so it is stripped to find the asset. For Free rounds a copy is made again, so
				// setting ConfigurationType leaves the loaded asset untouched.
				RoundConfiguration savedRound = Resources.Load<RoundConfiguration> (roundConfigName.Replace ("(Clone)", ""));
				if (config == RoundConfiguration.EnmConfigurationType.Free)
				{
					savedRound = Instantiate (savedRound);
					savedRound.ConfigurationType = config;
				}
				gameMgr.NextMissionConfiguration = savedRound;
				gameMgr.Dificultad = saveData.Dificultad;
				gameMgr.CurrentEpochData.Id = saveData.EpochId;
				gameMgr.CurrentEpochData.Description = gameMgr.GameConfiguration.GetPeriodo (saveData.EpochId).Description;
				PersonajeList personajes = gameMgr.GameConfiguration.Personajes;
				// Used allies are cleared and then marked again from the save, skipping any for
				// which IsOwned is false.
				personajes.RemoveAllUsados ();
				foreach (string allyName in saveData.UsedAllies)
				{
					PersonajeConfiguration pc = personajes.Personajes.FirstOrDefault(configuration => configuration.name == allyName);
					if(pc.IsOwned())
						personajes.SetUsado (pc);
				}

				gameMgr.SetGameModel(this);
				Simulation.LoadConfiguration(Configuration);
				Simulation.LoadSaveData (saveData);
			}
			else
			{
				gameMgr.SetGameModel(this);
				Simulation.LoadConfiguration (Configuration);
			}
			RoundConfiguration.EnmConfigurationType configurationType = Simulation.ConfigurationType;
			// Whatever save exists is removed once the round has started; OnApplicationQuit writes
			// a new one.
			if (SaveGame.ExistsSave (configurationType)) {
				SaveGame.DeleteSave (configurationType);
			}
		}

		void Update ()
		{
			Simulation.Update (Time.deltaTime);
		}

		void OnApplicationQuit ()
		{
			SaveGame.Save (Simulation.GenerateSaveData (), Simulation.ConfigurationType);
		}
	}
}
