/*
 * Stores GameData.saveData as XML in the file laserbreaker.sav inside the LaserBreaker container
 * of GameData.device, and reads it back. Every operation first requires GameData.CanILoadSave,
 * which is set once a connected device is chosen, and Save and Load also skip the device in trial
 * mode. Save sorts and trims the score tables before writing. Load replaces saveData, reapplies
 * language and difficulty, and falls back to built-in defaults when reading fails or the game is a
 * trial. IsSaveGame reports whether the file exists, so callers can choose between writing
 * defaults and loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using System.IO;
using Microsoft.Xna.Framework.Audio;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace LaserBreaker.Utils
{
    class SaveGameClass
    {
        public static void Save()
        {
            // Sort uses MaxScoreStruct's own ordering and Reverse flips it, so the entries that
            // ordering ranks highest come first; this happens even when nothing is written.
            GameData.saveData.maxScores.Sort();
            GameData.saveData.maxScores.Reverse();
            GameData.saveData.maxScoresSurvival.Sort();
            GameData.saveData.maxScoresSurvival.Reverse();

            if (!Guide.IsTrialMode)
            {
                // Writing needs a chosen, still connected device; otherwise Save returns without
                // touching storage.
                if (GameData.CanILoadSave && GameData.device.IsConnected)
                {

                    SaveGame _sg;

                    GameData.saveData.maxScores.Sort();
                    GameData.saveData.maxScores.Reverse();
                    GameData.saveData.maxScoresSurvival.Sort();
                    GameData.saveData.maxScoresSurvival.Reverse();

                    _sg = GameData.saveData;

                    // Only the first 10 entries are kept: with 13 scores, RemoveRange(10, 3) drops
                    // indices 10 to 12.
                    if (_sg.maxScores.Count > 10)
                    {
                        _sg.maxScores.RemoveRange(10, _sg.maxScores.Count - 10);
                    }
                    if (_sg.maxScoresSurvival.Count > 10)
                    {
                        _sg.maxScoresSurvival.RemoveRange(10, _sg.maxScoresSurvival.Count - 10);
                    }

                    // Exceptions while opening or writing are swallowed, so Save gives no sign of
                    // failure.
                    try
                    {
                        using StorageContainer container = GameData.device.OpenContainer("LaserBreaker");
                        string filepath = Path.Combine(container.Path, "laserbreaker.sav");

                        // Any existing file is deleted and a new one created before the whole
                        // SaveGame object is serialized into it.
                        if (File.Exists(filepath))
                        {
                            File.Delete(filepath);
                        }
                        using FileStream stream = File.Open(filepath, FileMode.Create);
                        XmlSerializer serializer = new XmlSerializer(typeof(SaveGame));
                        serializer.Serialize(stream, _sg);

                        stream.Close();

                        container.Dispose();
                    }
                    catch { }

                }
            }
        }
        public static void Load(Game game)
        {
            if (!Guide.IsTrialMode)
            {
                if (GameData.CanILoadSave && GameData.device.IsConnected)
                {
                    try
                    {
                        using StorageContainer container = GameData.device.OpenContainer("LaserBreaker");
                        string filepath = Path.Combine(container.Path, "laserbreaker.sav");


                        using FileStream stream = File.OpenRead(filepath);
                        XmlSerializer serializer = new XmlSerializer(typeof(SaveGame));
                        SaveGame _sg = (SaveGame)serializer.Deserialize(stream);
                        stream.Close();
                        container.Dispose();

                        // The loaded object replaces saveData, its score tables are put in the
                        // same order Save uses, and language and difficulty are reapplied from it.
                        // Vibration is always turned off after loading, whatever the file holds.
                        GameData.saveData = _sg;
                        GameData.saveData.maxScores.Sort();
                        GameData.saveData.maxScores.Reverse();
                        GameData.saveData.maxScoresSurvival.Sort();
                        GameData.saveData.maxScoresSurvival.Reverse();

                        GameData.Vibration = false;
                        GameData.LanguageDefault = GameData.saveData.DefaultLanguage;
                        GameData.Difficulty = GameData.saveData.Difficulty;
                        IngameTexts.SetLanguage(game, GameData.LanguageDefault);
                        GameData.SetDifficulty(GameData.Difficulty);

                    }
                    catch
                    {
                        // Any read or parse failure, including a missing file, falls back to a new
                        // SaveGame with difficulty 1, the current default language and only zone 1
                        // unlocked.
                        GameData.saveData = new SaveGame();
                        IngameTexts.SetLanguage(game, GameData.LanguageDefault);
                        GameData.SetDifficulty(1);

                        GameData.saveData.zone01Unlocked = true;
                        GameData.saveData.zone02Unlocked = false;
                        GameData.saveData.zone03Unlocked = false;
                        GameData.saveData.zone04Unlocked = false;
                        GameData.saveData.zone05Unlocked = false;
                        GameData.saveData.zone06Unlocked = false;
                        GameData.saveData.zone07Unlocked = false;
                        GameData.saveData.zone08Unlocked = false;
                        GameData.saveData.zone09Unlocked = false;
                        GameData.saveData.zone10Unlocked = false;
                        
                    }
                }
            }
            else
            {
                // In trial mode storage is not read at all. The defaults use empty score tables,
                // difficulty 1 and only zone 3 unlocked, which CheckForUnlockedGame in the game
                // class switches to zone 1 once trial mode ends.
                GameData.saveData = new SaveGame();
                GameData.saveData.maxScoresSurvival = new List<MaxScoreStruct>();
                GameData.saveData.maxScores = new List<MaxScoreStruct>();
                GameData.Difficulty = 1;
                GameData.SetDifficulty(1);
                IngameTexts.SetLanguage(game, GameData.LanguageDefault);

                GameData.saveData.zone01Unlocked = false;
                GameData.saveData.zone02Unlocked = false;
                GameData.saveData.zone03Unlocked = true;
                GameData.saveData.zone04Unlocked = false;
                GameData.saveData.zone05Unlocked = false;
                GameData.saveData.zone06Unlocked = false;
                GameData.saveData.zone07Unlocked = false;
                GameData.saveData.zone08Unlocked = false;
                GameData.saveData.zone09Unlocked = false;
                GameData.saveData.zone10Unlocked = false;

            }

        }
        public static bool IsSaveGame()
        {

            // Returns true only when storage is ready and the file exists in the container; having
            // no device or any exception while opening the container gives false.
            if (GameData.CanILoadSave)
            {
                try
                {
                    using (StorageContainer container = GameData.device.OpenContainer("LaserBreaker"))
                    {

                        string filepath = Path.Combine(container.Path, "laserbreaker.sav");

                        if (File.Exists(filepath))
                        {
                            container.Dispose();
                            return true;
                        }
                        else
                        {
                            container.Dispose();
                            return false;
                        }

                    }
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
    }
}
