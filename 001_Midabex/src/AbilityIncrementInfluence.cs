/*
 * Each frame, once its level is above zero, adds a share of fidelityIncrement to the fidelity
 * increment of the CountryData on the same object.
 */
using UnityEngine;
using Assets.Scripts.Abilities;

public class AbilityIncrementInfluence : AbilityEffect {

	private CountryData _countryData;

    public FidelityLabels abilityLabel;
    public float fidelityIncrement;

    public override FidelityLabels AbilityLabel { get { return abilityLabel; } }

	// Use this for initialization
	void Start () {
		_countryData = GetComponent<CountryData> ();
	}
	
	// Update is called once per frame
	void Update () {
        if (Level == 0) {
            return;
        }
        
		// The divisor 5 - Level sets the share: level 1 adds a quarter of fidelityIncrement and
		// level 4 adds all of it.
		_countryData.FidelityIncrement += fidelityIncrement / (5 - Level);
	}
}
