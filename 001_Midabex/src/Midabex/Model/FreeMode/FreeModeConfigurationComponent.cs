/*
 * Generates the random rounds of the free mode. A copy of ConfiguracionBase gets type Free and new
 * religion, economy and estates for its territories: AttributeMatrix places the 16 territories in
 * distinct cells of the 3x3x3 attribute matrix and then, one step per frame, passes territories
 * from the most repeated value of an attribute to the least repeated one until no value has more
 * than one territory over another. While this runs Generating is true; at the end the round
 * becomes LastConfigurationGenerated and GameMgr's next mission, and NewConfigurationGenerated is
 * raised. Start generates the first round; GenerateConfiguration (button) generates another one.
 */
using System;
using System.Collections;
using Midabex.Configuration;
using Midabex.Util;
using UnityEngine;

namespace Midabex.Model.FreeMode
{
    public class FreeModeConfigurationComponent : MonoBehaviour
    {
        private const int MAX_PASOS_EQUILIBRADO = 100;

        private static FreeModeConfigurationComponent _instance;

        public static FreeModeConfigurationComponent Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<FreeModeConfigurationComponent>();
                }

                return _instance;
            }
        }

        [Tooltip("Configuración de la que se copian los datos de las partidas generadas, salvo los atributos de los territorios")]
        public RoundConfiguration ConfiguracionBase;

        public bool Generating { get; private set; }

        public RoundConfiguration LastConfigurationGenerated { get; private set; }

        public event EventHandler NewConfigurationGenerated;

        private void Awake()
        {
            if (_instance == null)
                _instance = this;

            if (!ConfiguracionBase)
            {
                GameObjectChecker.DestroyComponent(this, "No has asignado el ConfiguracionBase en " + name + ".");
            }
        }

        private void Start()
        {
            GenerateConfiguration();
        }

        public void GenerateConfiguration()
        {
            if (Generating)
                return;

            Generating = true;
            StartCoroutine(GenerateCoroutine(new System.Random()));
        }

        private IEnumerator GenerateCoroutine(System.Random random)
        {
            AttributeMatrix matrix = new AttributeMatrix();
            matrix.RandomInitialization(SimulationModel.TERRITORY_COUNT, random);

            for (int paso = 0; paso < MAX_PASOS_EQUILIBRADO && Equilibrar(matrix, random); paso++)
            {
                yield return null;
            }

            AttributeMatrix.AttributeConfiguration[] atributos = matrix.RandomizeAttributeConfigurations(random);

            RoundConfiguration configuration = Instantiate(ConfiguracionBase);
            configuration.ConfigurationType = RoundConfiguration.EnmConfigurationType.Free;
            int i = 0;
            foreach (TerritoryConfiguration territory in configuration.Territories)
            {
                territory.Religion = atributos[i].Religion;
                territory.Economia = atributos[i].Economia;
                territory.Estamentos = atributos[i].Estamentos;
                i++;
            }

            LastConfigurationGenerated = configuration;
            GameMgr.Instance.NextMissionConfiguration = configuration;
            Generating = false;
            FireNewConfigurationGenerated();
        }

        // Pasa un territorio del valor más repetido al menos repetido en cada atributo desequilibrado.
        // Devuelve false si todos los atributos ya estaban equilibrados.
        private static bool Equilibrar(AttributeMatrix matrix, System.Random random)
        {
            int[,] count = matrix.AttributeCount();
            bool desequilibrado = false;

            for (int atributo = 0; atributo < 3; atributo++)
            {
                int max = 0;
                int min = 0;
                for (int valor = 1; valor < 3; valor++)
                {
                    if (count[atributo, valor] > count[atributo, max]) max = valor;
                    if (count[atributo, valor] < count[atributo, min]) min = valor;
                }

                if (count[atributo, max] - count[atributo, min] > 1)
                {
                    matrix.TryToPassValue(atributo, max, min, random);
                    desequilibrado = true;
                }
            }

            return desequilibrado;
        }

        protected virtual void FireNewConfigurationGenerated()
        {
            EventHandler handler = NewConfigurationGenerated;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }
}
