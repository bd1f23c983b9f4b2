/*
 * Checks saving and loading game slots through ISaveLoader coroutines that report back to an
 * ISaveLoadListener. Menu deletes a Game folder beside the tests, points Application.dataPath into
 * it and expects the save file at Game/Saves/savegame.psg; SaveMenu is both the coroutine host and
 * the listener. Save and Load clear the matching error field and run frames until the listener
 * sets it, so null means no answer yet and an empty string means success. The PC tests cover
 * slots, deletion, separators and line breaks, an older one-line file format, and errors, and the
 * unsupported-platform loader answers with nothing.
 */
using System;
using System.IO;
using Pada1.Utils;
using Push.SaveLoad;
using UnityEngine;
using Xunit;

namespace Push.Tests
{
    public class SaveMenu : MonoBehaviour, ISaveLoadListener
    {
        public string m_SaveError, m_LoadError, m_Loaded;
        public void OnSaveDataCompleted(string error) { m_SaveError = error; }
        public void OnLoadDataCompleted(string error, string loadedData) { m_LoadError = error; m_Loaded = loadedData; }
    }

    public class SaveLoadTests
    {
        /// <summary>
        /// Reversing twice gives the input back, so the same function serves as both directions of
        /// Flipper.
        /// </summary>
        static string Flip(string s) { char[] c = s.ToCharArray(); Array.Reverse(c); return new string(c); }

        static readonly Obfuscator<string, string> Flipper = new Obfuscator<string, string>(Flip, Flip);

        // A fresh game folder beside the tests; saves go next to its data folder.
        static SaveMenu Menu(out string saveFile)
        {
            EngineLoop.Reset();
            string dir = Path.Combine(AppContext.BaseDirectory, "Game");
            // Deleting the whole folder removes any save left by an earlier test.
            if (Directory.Exists(dir)) { Directory.Delete(dir, true); }
            Application.dataPath = Path.Combine(dir, "Game_Data");
            saveFile = Path.Combine(dir, "Saves", "savegame.psg");
            return new GameObject("SaveMenu").AddComponent<SaveMenu>();
        }

        /// <summary>
        /// Starts the save on the menu and fails the test unless the listener answers within five
        /// frames.
        /// </summary>
        static void Save(SaveMenu menu, ISaveLoader saver, string data, int slot, string name = "Hero", string desc = "Cellar door")
        {
            menu.m_SaveError = null;
            menu.StartCoroutine(saver.SaveGame(data, name, desc, slot));
            Assert.True(EngineLoop.RunUntil(() => menu.m_SaveError != null, 5));
        }

        static void Load(SaveMenu menu, ISaveLoader loader)
        {
            menu.m_LoadError = null;
            menu.StartCoroutine(loader.LoadGame());
            Assert.True(EngineLoop.RunUntil(() => menu.m_LoadError != null, 5));
        }

        [Fact]
        public void SlotsAreSavedLoadedAndDeletedThroughTheListener()
        {
            string file;
            SaveMenu menu = Menu(out file);
            var saver = new SaveLoader_PC(menu, Flipper);
            Assert.True(saver.Initialize(gameName: "Cellar", saveSlots: 2));
            // Slot 1 data holds comma, ¡ and | characters; the save succeeds, and with Flipper
            // applied the name does not appear as written in the file.
            Save(menu, saver, "1,2¡3|4", 1);
            Assert.Equal("", menu.m_SaveError);
            Assert.DoesNotContain("Hero", File.ReadAllText(file));

            // A second loader with the same Flipper reads what the first wrote; slot 0 was never
            // saved and reads as empty data.
            var loader = new SaveLoader_PC(menu, Flipper);
            loader.Initialize(saveSlots: 2);
            Load(menu, loader);
            Assert.Equal("", menu.m_LoadError);
            Assert.Equal("Hero", loader.GetSaveData(1).Name);
            Assert.Equal("Cellar door", loader.GetSaveData(1).Description);
            Assert.Equal("1,2¡3|4", loader.GetSaveData(1).Data);
            Assert.Equal("", loader.GetSaveData(0).Data);

            // After deleting slot 1 and saving slot 0, a fresh load finds slot 1 empty and slot 0
            // holding 5.
            loader.DeleteSaveData(1);
            Save(menu, loader, "5", 0);
            Load(menu, loader);
            Assert.Equal("", loader.GetSaveData(1).Data);
            Assert.Equal("5", loader.GetSaveData(0).Data);
        }

        [Fact]
        public void SeparatorsAndLineBreaksInASaveComeBackAndOldFilesStillLoad()
        {
            string file;
            SaveMenu menu = Menu(out file);
            // Without a transform, the name, description and data hold |, line breaks and
            // backslash sequences, and all must come back unchanged.
            var saver = new SaveLoader_PC(menu, null);
            saver.Initialize(saveSlots: 2);
            Save(menu, saver, "a\\n|b\r\nc", 0, "Hero|2", "Cellar\ndoor \\s");
            Save(menu, saver, "5", 1);
            Load(menu, saver);
            Assert.Equal("", menu.m_LoadError);
            Assert.Equal("Hero|2", saver.GetSaveData(0).Name);
            Assert.Equal("Cellar\ndoor \\s", saver.GetSaveData(0).Description);
            Assert.Equal("a\\n|b\r\nc", saver.GetSaveData(0).Data);
            // Saving stamps a date on the slot; only its year is compared with now.
            Assert.Equal(DateTime.Now.Year, saver.GetSaveData(0).Date.Year);
            Assert.Equal("5", saver.GetSaveData(1).Data);

            // A single line of name, description, file-time date and data separated by | still
            // loads, and the data keeps its own | characters.
            File.WriteAllText(file, "Old|Slot|" + DateTime.Now.ToFileTime() + "|1,2¡3|4\n");
            Load(menu, saver);
            Assert.Equal("Old", saver.GetSaveData(0).Name);
            Assert.Equal("1,2¡3|4", saver.GetSaveData(0).Data);
        }

        [Fact]
        public void MissingFileAndBadSlotReportErrors()
        {
            string file;
            SaveMenu menu = Menu(out file);
            var saver = new SaveLoader_PC(menu, null);
            // With default settings and no file yet, loading reports a missing file; saving to
            // slot 1 reports an invalid slot and writes no file.
            saver.Initialize();
            Load(menu, saver);
            Assert.StartsWith("No savegame file found!", menu.m_LoadError);
            Save(menu, saver, "data", 1);
            Assert.Contains("invalid slot [1]", menu.m_SaveError);
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void UnsupportedPlatformHasNoSlotsAndAnswersEmpty()
        {
            string file;
            SaveMenu menu = Menu(out file);
            var saver = new SaveLoader_UnsupportedPlatform(menu);
            // Initialize returns false and leaves no slots; saving and loading still answer the
            // listener with empty strings, and GetSaveData returns null.
            Assert.False(saver.Initialize(saveSlots: 3));
            Assert.Equal(0, saver.SaveSlotsNum);
            Save(menu, saver, "data", 0);
            Assert.Equal("", menu.m_SaveError);
            Load(menu, saver);
            Assert.Equal("", menu.m_Loaded);
            Assert.Null(saver.GetSaveData(0));
        }
    }
}
