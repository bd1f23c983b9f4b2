/*
 * Boots a DataBases object the way the boot scene would, with a language definitions file, one
 * common text file per language and one animation-action container, and checks what the databases
 * answer. Boot fills every inspector field while the object is inactive and only then activates
 * it, so each database component wakes with its data already in place. The tests cover switching
 * languages, the special-command converter, missing keys and languages, and loading per-language
 * level files on top of the common ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Pada1.Utils;
using Push.Animation;
using Push.Databases;
using UnityEngine;
using Xunit;

namespace Push.Tests
{
    // The game's converter: puts the player's name in the texts.
    public class PlayerName : SpecialCommandConverter
    {
        public string m_Name;
        /// <summary>
        /// Replaces each occurrence of the {player} token with m_Name; any other text passes
        /// through unchanged.
        /// </summary>
        public override string Process(string text) { return text.Replace("{player}", m_Name); }
    }

    public class DatabaseTests
    {
        static TextAsset Text(string name) { return Resources.Load<TextAsset>(name); }

        // The boot scene's DataBases object, with its inspector fields set before it wakes.
        static DataBases Boot(string defaultLang, out GameObject hero)
        {
            EngineLoop.Reset();
            // AppContext.BaseDirectory is the folder the test binaries run from, so the Data
            // folder beside them is used as the game's data path.
            Application.dataPath = Path.Combine(AppContext.BaseDirectory, "Data");
            hero = new GameObject("Hero");
            hero.AddComponent<AnimActionCollection>().m_AnimActionsName = "Jump";
            var go = new GameObject("DataBases");
            // Kept inactive while fields are set, so DataBases and its sibling databases see these
            // values when they wake on SetActive(true) below.
            go.SetActive(false);
            var dbs = go.AddComponent<DataBases>();
            dbs.m_LangDefinitionsFile = Text("Languages");
            dbs.m_DefaultLang = defaultLang;
            // The test expects GetLanguages to return en then es.
            go.AddComponent<TextDatabase>().m_LangCommonFiles = new List<LangFileAsset>
            {
                new LangFileAsset { m_LCID = "en", m_LangFile = Text("Texts_en") },
                new LangFileAsset { m_LCID = "es", m_LangFile = Text("Texts_es") }
            };
            // The AnimActionCollection on hero named Jump is what GetAnimActions("Jump") must hand
            // back.
            go.AddComponent<AnimActionsDatabase>().m_AnimActionsContainers = new[] { hero };
            go.SetActive(true);
            return dbs;
        }

        [Fact]
        public void TextsComeInTheChosenLanguageThroughTheConverter()
        {
            GameObject hero;
            DataBases dbs = Boot("es", out hero);
            Assert.Same(dbs, DataBases.Singleton);
            Assert.Equal(new[] { "en", "es" }, dbs.GetLanguages());
            Assert.Equal("Español", dbs.GetLangDefinition("es").name);
            TextDatabase texts = dbs.GetDB<TextDatabase>();
            Assert.False(texts.ErrorOnLoad);
            // From here GetText passes each text through the converter, while GetRawText returns
            // it untouched, as the two HUD_HELLO checks below show.
            dbs.SetSpecialCommandConverter(new PlayerName { m_Name = "Ana" });
            Assert.Equal("¡Hola, Ana!", texts.GetText("HUD_HELLO"));
            Assert.True(dbs.SetLanguage("en"));
            Assert.Equal("en", texts.CurrentLang);
            Assert.Equal("Hello, Ana!", texts.GetText("HUD_HELLO"));
            Assert.Equal("Hello, {player}!", texts.GetRawText("HUD_HELLO"));
            // Assert.Same: the database returns the very component on hero.
            Assert.Same(hero.GetComponent<AnimActionCollection>(), dbs.GetDB<AnimActionsDatabase>().GetAnimActions("Jump"));
        }

        [Fact]
        public void FirstLanguageIsTheDefaultAndUnknownLanguagesOrCodesChangeNothing()
        {
            GameObject hero;
            // With an empty default language, the first defined language, en, becomes current.
            DataBases dbs = Boot("", out hero);
            TextDatabase texts = dbs.GetDB<TextDatabase>();
            Assert.Equal("en", dbs.CurrentLanguage);
            // fr has no definition, so SetLanguage returns false and en stays current.
            Assert.False(dbs.SetLanguage("fr"));
            Assert.Null(dbs.GetLangDefinition("fr"));
            Assert.Equal("en", dbs.CurrentLanguage);
            Assert.Equal("Play", texts.GetText("MENU_PLAY"));
            // A missing key yields an empty string rather than null.
            Assert.Equal("", texts.GetText("NOWHERE"));
            Assert.Null(dbs.GetDB<AnimActionsDatabase>().GetAnimActions("Swim"));
        }

        [Fact]
        public void LevelTextsLoadPerLanguageAndAreCheckedAcrossLanguages()
        {
            GameObject hero;
            TextDatabase texts = Boot("es", out hero).GetDB<TextDatabase>();
            // Level files add keys to languages already loaded; the es call uses the default
            // values for the optional arguments.
            Assert.True(texts.LoadLangFile(Text("Cellar_en"), "en", true, false));
            Assert.True(texts.LoadLangFile(Text("Cellar_es"), "es"));
            Assert.Equal("Abre la puerta", texts.GetText("CELLAR_DOOR"));
            // Loading the common en file again with false as the third argument fails, and
            // ErrorOnLoad reports it.
            Assert.False(texts.LoadLangFile(Text("Texts_en"), "en", false));
            Assert.True(texts.ErrorOnLoad);
        }
    }
}
