/*
 * Stores whole-game snapshots as XML strings. SerializeGame and DeserializeGame convert a SaveData
 * to and from XML. Save, Load, ExistsSave and DeleteSave read or write that string through
 * SoomlaPersistenceHelper, under a key picked by configuration type. VersionDeserializationBinder
 * resolves serialized type names against the executing assembly.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Assets.GameManaging;
using Midabex.Configuration;
using Midabex.Model;

/// <summary>
///     Implements saving and loading for the game.
/// </summary>
public static class SaveGame
{
    /// <summary>
    /// Indexed by the configuration type's integer value, so that value must be 0 or 1.
    /// </summary>
    private static readonly string[] SaveGameName = { "Cam", "Fre" };

    public static string SerializeGame(SaveData game)
    {
        using (var stringWriter = new StringWriter())
        {
            var xmlSerializer = new XmlSerializer(typeof (SaveData));
            xmlSerializer.Serialize(stringWriter, game);
            return stringWriter.ToString();
        }
    }

    public static SaveData DeserializeGame(string gameStr)
    {
        using (StringReader reader = new StringReader(gameStr))
        {
            // A null XmlResolver stops the reader from fetching external DTDs or entities that the
            // text refers to.
            var settings = new XmlReaderSettings { XmlResolver = null };
            using (XmlReader xmlReader = XmlReader.Create(reader, settings))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof (SaveData));
                return (SaveData) xmlSerializer.Deserialize(xmlReader);
            }
        }
    }

    public static void Save(SaveData game, RoundConfiguration.EnmConfigurationType configurationType)
    {
        var serialized = SerializeGame(game);
        SoomlaPersistenceHelper.SetString(SaveGameName[(int)configurationType], serialized);
    }

    public static SaveData Load(RoundConfiguration.EnmConfigurationType configurationType)
    {
        string savedGame = SoomlaPersistenceHelper.GetString(SaveGameName[(int)configurationType], null);
        return DeserializeGame(savedGame);
    }

    public static bool ExistsSave(RoundConfiguration.EnmConfigurationType configurationType)
    {
        return SoomlaPersistenceHelper.HasKey(SaveGameName[(int)configurationType]);
    }

    public static void DeleteSave(RoundConfiguration.EnmConfigurationType configurationType)
    {
        SoomlaPersistenceHelper.DeleteKey(SaveGameName[(int)configurationType]);
    }
}

sealed class VersionDeserializationBinder : System.Runtime.Serialization.SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        if (!String.IsNullOrEmpty(assemblyName) && !String.IsNullOrEmpty(typeName))
        {
            Type typeToDeserialize = null;

            // The recorded assembly name is replaced by the running assembly's name. A type
            // recorded under a different assembly identity therefore still resolves, as long as
            // its full type name matches.
            assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;

            // The following line of code returns the type.
            typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));

            return typeToDeserialize;
        }

        // Returning null leaves the formatter to its default binding.
        return null;
    }
}
