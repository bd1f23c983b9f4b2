/*
 * Each frame, once its level is above zero, pushes this country's fidelity increment toward the
 * average fidelity of its neighbours. The step is limited to maxIncrement and scaled by level.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Abilities;

public class AbilityNeighbourInfluence : AbilityEffect
{
    private CountryData _countryData;

    public FidelityLabels abilityLabel;
    public float maxIncrement;

    public override FidelityLabels AbilityLabel { get { return abilityLabel; } }

    void Start()
    {
        _countryData = GetComponent<CountryData>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Level == 0)
        {
            return;
        }

        List<CountryData> neighbours = _countryData.GetNeighbours();
        // With no neighbours there is no average, and returning here also avoids dividing by a
        // zero count.
        if (neighbours.Count == 0)
        {
            return;
        }

        float neighboursFidelity = 0;
        foreach (var neighbour in neighbours)
        {
            neighboursFidelity += neighbour.Fidelity;
        }

        // Example: neighbours at 0.6 and 0.8 average 0.7; with own fidelity 0.5 the gap is 0.2,
        // clamped to 0.1 when maxIncrement is 0.1, then level 3 divides by 2 and adds 0.05.
        neighboursFidelity /= neighbours.Count;
        neighboursFidelity -= _countryData.Fidelity;
        // clamp to [-maxIncrement, maxIncrement].
        neighboursFidelity = Mathf.Clamp(neighboursFidelity, -maxIncrement, maxIncrement);
        // decrease by level.
        neighboursFidelity /= 5 - Level;

        _countryData.FidelityIncrement += neighboursFidelity;
    }

}
