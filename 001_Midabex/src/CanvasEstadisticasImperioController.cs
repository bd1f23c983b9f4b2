/*
 * Shows statistics for the territories whose DeCarlos flag is set. For each of religion, estates
 * and economy, it counts how many of those territories hold each value, and a triangle widget
 * places the most common value in a large slot and the other two in small slots. Init must run
 * before SetRankings, because it builds the small-slot table and the value names that SetRankings
 * reads. OnEnable refreshes the counts each time the canvas is shown. Start fills the period and
 * objectives texts once.
 */
using System;
using Midabex.Configuration;
using Midabex.Model;
using Midabex.Util;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class CanvasEstadisticasImperioController : GUIController
{
    public ContenedorTrianguloController TrianguloReligion;
    public ContenedorTrianguloController TrianguloEconomia;
    public ContenedorTrianguloController TrianguloEstamentos;

    public Text TextPeriodo;
    public Text TextObjetivos;

    public override bool Init()
    {
        // The && chain stops at the first failure, so a triangle's own Init runs only when all
        // three fields have passed CheckCampo.
        return 
            CheckCampo(TrianguloReligion, "TrianguloReligion") &&
            CheckCampo(TrianguloEconomia, "TrianguloEconomia") &&
            CheckCampo(TrianguloEstamentos, "TrianguloEstamentos") &&
            TrianguloReligion.Init() &&
            TrianguloEconomia.Init() &&
            TrianguloEstamentos.Init();

    }

	// Use this for initialization
	void Start ()
	{
	    TextPeriodo.text = GameMgr.Instance.CurrentEpochData.Description;

	    TextObjetivos.text = (string)GameMgr.Instance.GameModel.Configuration.Objetivos;

	}

    void OnEnable()
    {
        // The canvas can be enabled before the game manager or its model exists; in that case the
        // refresh is skipped rather than read a null model.
        if (GameMgr.Instance != null && GameMgr.Instance.GameModel != null)
        {
            UpdateInfo();
        }
    }

    public void UpdateInfo()
    {
        Territory[] territories = GameMgr.Instance.GameModel.Simulation.Territories;

        // Each array has one counter per attribute value, three per domain.
        int[][] rankings = { new int[3], new int[3], new int[3] };
        int[] rankR = rankings[0];
        int[] rankE = rankings[1];
        int[] rankS = rankings[2];

        foreach (Territory territory in territories)
        {
            // Territories without the DeCarlos flag are left out of every count.
            if (!territory.DeCarlos) continue;

            // The enum value is used directly as the array index, so each attribute enum must have
            // values 0, 1 and 2 to fit the three counters.
            rankR[(int)territory.Religion]++;
            rankS[(int)territory.Estamentos]++;
            rankE[(int)territory.Economia]++;
        }


        TrianguloReligion.SetRankings(rankR);
        TrianguloEstamentos.SetRankings(rankS);
        TrianguloEconomia.SetRankings(rankE);
    }

	// Update is called once per frame
	void Update () {
	
	}
}

public class ContenedorTrianguloController : GUIController
{
    /// <summary>
    /// Chooses which enum's names label this triangle; it must be set before Init.
    /// </summary>
    public SimulationModel.AttributeDomains Atributo;

    struct ImageAndText
    {
        public Image Image;
        public Text Text;
    }
    public Image ImageGrande;
    public Text TextGrande;
    public Image ImageIz;
    public Text TextIz;
    public Image ImageDer;
    public Text TextDer;

    private string[] _atributoNames;
    private ImageAndText[] _imagesPeque;

    public override bool Init()
    {
        // Small slots are filled in this order, left before right, by SetRankings.
        _imagesPeque = new ImageAndText[] { new ImageAndText{Image = ImageIz, Text = TextIz},new ImageAndText{Image =ImageDer, Text = TextDer} }; 

        // If Atributo matches none of these cases, _atributoNames stays null and SetRankings
        // writes nothing.
        switch (Atributo)
        {
            case SimulationModel.AttributeDomains.Economia:
                _atributoNames = Enum.GetNames(typeof (SimulationModel.EnmEconomia));
                break;
            case SimulationModel.AttributeDomains.Estamentos:
                _atributoNames = Enum.GetNames(typeof(SimulationModel.EnmEstamentos));
                break;
            case SimulationModel.AttributeDomains.Religion:
                _atributoNames = Enum.GetNames(typeof(SimulationModel.EnmReligion));
                break;
        }       

        return base.Init() &&
               CheckCampo(ImageGrande, "ImageGrande") &&
               CheckCampo(TextGrande, "TextGrande") &&
               CheckCampo(ImageIz, "ImageIz") &&
               CheckCampo(TextIz, "TextIz") &&
               CheckCampo(ImageDer, "ImageDer") &&
               CheckCampo(TextDer, "TextDer");
    }

    /// <summary>
    /// Expects three counts: the largest goes to the large slot and the other two fill the two
    /// small slots in index order. For {2,5,5}, index 1 wins because the later 5 is not strictly
    /// greater. The large slot shows index 1, and indices 0 and 2 go to left and right.
    /// </summary>
    public void SetRankings(int[] ranking)
    {
        int max = ranking[0];
        int imax = 0;
        for (int i = 1; i < ranking.Length; i++)            
        {
            if (ranking[i] > max)
            {
                max = ranking[i];
                imax = i;
            }            
        }

        if (_atributoNames == null) 
            return;

        int pos = 0;
        for (int i = 0; i < ranking.Length; i++)
        {
            // Enum.GetNames returns names ordered by value, so position i names the value counted
            // at ranking[i].
            string name = _atributoNames[i];
            if (imax == i)
            {
                TextGrande.text = SmartLocalization.LanguageManager.Instance.GetAttributeName(name);
                ImageGrande.sprite = ResourcesHelper.GetEstadisticasPaisesSprite(name);
            }
            else
            {
                _imagesPeque[pos].Text.text = SmartLocalization.LanguageManager.Instance.GetAttributeName(name);
                _imagesPeque[pos].Image.sprite = ResourcesHelper.GetEstadisticasPaisesSprite(name);
                pos++;
            }
        }
    }
}
