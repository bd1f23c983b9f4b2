/*
 * Plain data written by SaveGame. XmlSerializer stores every public field of SaveData and of the
 * nested save classes. The ISerializable members give formatter-based serializers a keyed form of
 * a subset of those fields. The Policy and WarManager.War conversions let callers add live model
 * objects straight into the save lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Midabex.Model;

/// <summary>
///     Data for saving and loading game state.
/// </summary>
[Serializable]
public class SaveData : ISerializable
{
    #region Serialization names
    /// <summary>
    /// These keys are shared by GetObjectData and the deserializing constructor. A key must be
    /// written under the same name it is read with, or GetValue and GetString throw
    /// SerializationException.
    /// </summary>
    private const string ROUND_CONFIGURATION_NAME = "RoundConfigurationName";
    private const string AVAILABLE_PP = "AvailablePP";
    private const string CONFIGURATION_BONUS = "ConfigurationBonus";
    private const string TERRITORIES = "Territories";
    private const string POLICIES = "Policies";
    private const string HAPPENING_SUCCESS = "HappeningSuccess";
    private const string HAPPENING_FAILURE = "HappeningFailure";
    private const string USED_ALLIES = "UsedAllies";
    private const string WAR = "War";
    #endregion
    
    public string RoundConfigurationName;
    public EnmDificultad Dificultad;
    public Midabex.Configuration.Periodo.EnumPeriodId EpochId;
    public float CurrentTimeSeconds;
    public float AvailablePP;
    public float ConfigurationBonus;
    public List<TerritorySaveData> Territories;
    public List<PolicySaveData> Policies;
    public List<string> HappeningSuccess;
    public List<string> HappeningFailure;
    public List<string> UsedAllies;
    public List<WarSaveData> War;

    /// <summary>
    /// XmlSerializer needs this public parameterless constructor to create instances.
    /// </summary>
    public SaveData()
    {
    }
    
    #region Serialization
    /// <summary>
    /// Called by formatters through ISerializable. Dificultad, EpochId and CurrentTimeSeconds are
    /// not read here, so on this path they keep their defaults.
    /// </summary>
    public SaveData(SerializationInfo info, StreamingContext ctxt)
    {
        RoundConfigurationName = info.GetString(ROUND_CONFIGURATION_NAME);
        AvailablePP = info.GetSingle(AVAILABLE_PP);
        ConfigurationBonus = info.GetSingle(CONFIGURATION_BONUS);
        Territories = (List<TerritorySaveData>)info.GetValue(TERRITORIES, typeof(List<TerritorySaveData>));
        Policies = (List<PolicySaveData>)info.GetValue(POLICIES, typeof(List<PolicySaveData>));
        HappeningSuccess = (List<string>)info.GetValue(HAPPENING_SUCCESS, typeof(List<string>));
        HappeningFailure = (List<string>)info.GetValue(HAPPENING_FAILURE, typeof(List<string>));
        UsedAllies = (List<string>)info.GetValue(USED_ALLIES, typeof(List<string>));
        War = (List<WarSaveData>)info.GetValue(WAR, typeof(List<WarSaveData>));
    }
    
    public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
    {
        info.AddValue(ROUND_CONFIGURATION_NAME, RoundConfigurationName);
        info.AddValue(AVAILABLE_PP, AvailablePP);
        info.AddValue(CONFIGURATION_BONUS, ConfigurationBonus);
        info.AddValue(TERRITORIES, Territories);
        info.AddValue(POLICIES, Policies);
        info.AddValue(HAPPENING_SUCCESS, HappeningSuccess);
        info.AddValue(HAPPENING_FAILURE, HappeningFailure);
        info.AddValue(USED_ALLIES, UsedAllies);
        info.AddValue(WAR, War);
    }
    #endregion
}

[Serializable]
public class PolicySaveData
{
    public int Tree;
    public int Subtree;
    public int Id;

    /// <summary>
    /// Tree and Subtree are stored as ints, so the save holds these enum values as numbers. For
    /// example, list.Add(policy) converts through this operator.
    /// </summary>
    public static implicit operator PolicySaveData(Policy policy)
    {
        return new PolicySaveData
        {
            Tree = (int) policy.Tree,
            Subtree = (int) policy.Subtree,
            Id = policy.Id
        };
    }
}

/// <summary>
/// One entry per saved territory, holding its fidelity values, classification enums, war state,
/// military power and reserved power points.
/// </summary>
[Serializable]
public class TerritorySaveData
{
    public SimulationModel.TerritoryNames Name;
    public float Fidelity;
    public float MaxTotalFidelity;
    public float CurrentFidelityIncrement;
    public SimulationModel.EnmReligion Religion;
    public SimulationModel.EnmEstamentos SocialClass;
    public SimulationModel.EnmEconomia Economy;
    public bool DeCarlos;
    public bool AtWar;
    public int MilitaryPower;
    public float ReservedPP;
}

[Serializable]
public class WarSaveData
{
    public SimulationModel.TerritoryNames Territory;
    public int Batttles;
    public int Won;
    public int Lost;

    /// <summary>
    /// Copies the war's territory and battle counts; Battles fills the field spelled Batttles,
    /// which is also its XML element name.
    /// </summary>
    public static implicit operator WarSaveData(WarManager.War war)
    {
        return new WarSaveData
        {
            Territory = war.Territorio,
            Batttles = war.Battles,
            Won = war.Won,
            Lost = war.Lost
        };
    }
}
