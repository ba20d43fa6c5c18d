/*
 * Holds the game's on-screen texts as static strings and fills them from a localized string list
 * loaded through the game's content manager. SetLanguage picks one of four language assets by
 * index, then copies entries 0 to 79 into the fields by fixed position, so the asset's entry order
 * must match the positions used here. Each entry either has the escaped two-character break
 * sequence turned into a real line break, or is flattened to spaces, and some flattened entries
 * are then passed through StringUtils.AddEnters. ChangeLanguage records the chosen index in the
 * save data and reloads through the game kept from an earlier SetLanguage call, so SetLanguage
 * must run first.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using LaserBreaker.Utils;

namespace LaserBreaker
{
    public static class IngameTexts
    {
        /// <summary>
        /// Every string field stays null until SetLanguage runs, and each later call overwrites all
        /// of them together.
        /// </summary>
        public static string ImportantNotice;
        public static string Press;
        public static string ToContinue;
        public static string OnePlayerGame;
        public static string Multiplayer;
        public static string MaxScores;
        public static string Credits;
        public static string OnePlayerGameCaption;
        public static string MultiplayerCaption;
        public static string MaxScoresCaption;
        public static string CreditsCaption;
        public static string ArcadeMode;
        public static string PanicMode;
        public static string TrainingMode;
        public static string ArcadeModeCaption;
        public static string PanicModeCaption;
        public static string TrainingModeCaption;
        public static string SelectOption;
        public static string BackToMainMenu;
        public static string CreditsContent;
        public static string StartTraining;
        public static string NextPage;
        public static string StartGame;
        public static string Discover;
        public static string Age1Caption;
        public static string Age1Name;
        public static string Age2Caption;
        public static string Age2Name;
        public static string Age3Caption;
        public static string Age3Name;
        public static string Age4Caption;
        public static string Age4Name;
        public static string Age5Caption;
        public static string Age5Name;
        public static string Age6Caption;
        public static string Age6Name;
        public static string Age7Caption;
        public static string Age7Name;
        public static string Age8Caption;
        public static string Age8Name;
        public static string Age9Caption;
        public static string Age9Name;
        public static string Age10Caption;
        public static string Age10Name;
        public static string Unlocked;
        public static string HasANewRecord;
        public static string Pause;
        public static string ResumeGame;
        public static string ExitGame;
        public static string Welcome;
        public static string Options;
        public static string OptionsCaption;
        public static string BackSaving;
        public static string BackWOSaving;
        public static string Language;
        public static string Difficulty;
        public static string Dif0;
        public static string Dif1;
        public static string Dif2;
        public static string Vibration;
        public static string Yes;
        public static string No;
        public static string InstructionsC1;
        public static string InstructionsC2;
        public static string Instructions1;
        public static string Instructions2Move;
        public static string Instructions2Rotate;
        public static string Instructions2Pause;
        public static string Instructions2Blue;
        public static string Instructions2Red;
        public static string Instructions2Yellow;
        public static string Instructions2Green;
        public static string Purchase;
        public static string GoToDash;
        public static string LoginPurchase;
        public static string Exit;
        public static string ImportantNotice2;
        public static string Instructions2;
        public static string Instructions3;
        public static string Instructions4;
        public static string InstructionsGlobal;

        /// <summary>
        /// Kept by SetLanguage so ChangeLanguage can reload without a Game argument; it is null
        /// until the first SetLanguage call.
        /// </summary>
        public static Microsoft.Xna.Framework.Game _game;

        /// <summary>
        /// Index 0 to 3 selects English, Espanol, Italiano or Frances under Languages. Any other
        /// index leaves the list empty, so reading entry 0 throws ArgumentOutOfRangeException
        /// before any field changes. A loaded list with fewer than 80 entries throws partway
        /// through, leaving the earlier fields in the new language and the later ones in the old.
        /// </summary>
        public static void SetLanguage(Microsoft.Xna.Framework.Game game, int languageIndex)
        {
            _game = game;
            List<string> languageFile = new List<string>();
            // These are separate ifs rather than else-ifs, but the indexes differ, so at most one
            // asset is loaded.
            if (languageIndex == 0)
            {
                languageFile = game.Content.Load<List<string>>(@"Languages/English");
            }
            if (languageIndex == 1)
            {
                languageFile = game.Content.Load<List<string>>(@"Languages/Espanol");
            }
            if (languageIndex == 2)
            {
                languageFile = game.Content.Load<List<string>>(@"Languages/Italiano");
            }
            if (languageIndex == 3)
            {
                languageFile = game.Content.Load<List<string>>(@"Languages/Frances");
            }
            // Replacing the escaped sequence, a backslash followed by n in the stored text, with a
            // real newline lets one entry span several lines. For example, a stored Line one\nLine
            // two becomes two lines.
            ImportantNotice = languageFile[0].Replace("\\n", "\n");
            Press = languageFile[1].Replace("\\n", "\n");
            ToContinue = languageFile[2].Replace("\\n", "\n");
            OnePlayerGame = languageFile[3].Replace("\\n", "\n");
            Multiplayer = languageFile[4].Replace("\\n", "\n");
            MaxScores = languageFile[5].Replace("\\n", "\n");
            Credits = languageFile[6].Replace("\\n", "\n");
            // Captions are flattened instead: each escaped break becomes a space, so a stored A\nB
            // reaches StringUtils.AddEnters as A B. Any line layout of the result comes from that
            // call with the arguments 80, 1, false, not from the file.
            OnePlayerGameCaption = StringUtils.AddEnters(languageFile[7].Replace("\\n", " "), 80, 1, false);
            MultiplayerCaption = StringUtils.AddEnters(languageFile[8].Replace("\\n", " "), 80, 1, false);
            MaxScoresCaption = StringUtils.AddEnters(languageFile[9].Replace("\\n", " "), 80, 1, false);
            CreditsCaption = StringUtils.AddEnters(languageFile[10].Replace("\\n", " "), 80, 1, false);
            ArcadeMode = languageFile[11].Replace("\\n", "\n");
            PanicMode = languageFile[12].Replace("\\n", "\n");
            // TrainingMode is flattened and passed through AddEnters like the captions, while
            // ArcadeMode and PanicMode above keep their breaks.
            TrainingMode = StringUtils.AddEnters(languageFile[13].Replace("\\n", " "), 80, 1, false);
            ArcadeModeCaption = StringUtils.AddEnters(languageFile[14].Replace("\\n", " "), 80, 1, false);
            PanicModeCaption = StringUtils.AddEnters(languageFile[15].Replace("\\n", " "), 80, 1, false);
            TrainingModeCaption = StringUtils.AddEnters(languageFile[16].Replace("\\n", " "), 80, 1, false);
            SelectOption = languageFile[17].Replace("\\n", "\n");
            BackToMainMenu = languageFile[18].Replace("\\n", "\n");
            CreditsContent = languageFile[19].Replace("\\n", "\n");
            StartTraining = languageFile[20].Replace("\\n", "\n");
            NextPage = languageFile[21].Replace("\\n", "\n");
            StartGame = languageFile[22].Replace("\\n", "\n");
            Discover = languageFile[23].Replace("\\n", "\n");

            // Each age has a caption at an even index and its name at the next odd one, from 24
            // and 25 for age 1 up to 42 and 43 for age 10. Captions are flattened to spaces
            // without AddEnters, while names keep their breaks.
            Age1Caption = languageFile[24].Replace("\\n", " ");
            Age1Name = languageFile[25].Replace("\\n", "\n");

            Age2Caption = languageFile[26].Replace("\\n", " ");
            Age2Name = languageFile[27].Replace("\\n", "\n");

            Age3Caption = languageFile[28].Replace("\\n", " ");
            Age3Name = languageFile[29].Replace("\\n", "\n");

            Age4Caption = languageFile[30].Replace("\\n", " ");
            Age4Name = languageFile[31].Replace("\\n", "\n");

            Age5Caption = languageFile[32].Replace("\\n", " ");
            Age5Name = languageFile[33].Replace("\\n", "\n");

            Age6Caption = languageFile[34].Replace("\\n", " ");
            Age6Name = languageFile[35].Replace("\\n", "\n");

            Age7Caption = languageFile[36].Replace("\\n", " ");
            Age7Name = languageFile[37].Replace("\\n", "\n");

            Age8Caption = languageFile[38].Replace("\\n", " ");
            Age8Name = languageFile[39].Replace("\\n", "\n");

            Age9Caption = languageFile[40].Replace("\\n", " ");
            Age9Name = languageFile[41].Replace("\\n", "\n");

            Age10Caption = languageFile[42].Replace("\\n", " ");
            Age10Name = languageFile[43].Replace("\\n", "\n");

            Unlocked = languageFile[44].Replace("\\n", "\n");
            HasANewRecord = languageFile[45].Replace("\\n", "\n");

            Pause = languageFile[46].Replace("\\n", "\n");
            ResumeGame = languageFile[47].Replace("\\n", "\n");
            ExitGame = languageFile[48].Replace("\\n", "\n");

            Welcome = languageFile[49].Replace("\\n", "\n");
            Options = languageFile[50].Replace("\\n", "\n");
            OptionsCaption = languageFile[51].Replace("\\n", "\n");
            BackSaving = languageFile[52].Replace("\\n", "\n");
            BackWOSaving = languageFile[53].Replace("\\n", "\n");
            Language = languageFile[54].Replace("\\n", "\n");
            Difficulty = languageFile[55].Replace("\\n", "\n");
            Dif0 = languageFile[56].Replace("\\n", "\n");
            Dif1 = languageFile[57].Replace("\\n", "\n");
            Dif2 = languageFile[58].Replace("\\n", "\n");
            Vibration = languageFile[59].Replace("\\n", "\n");
            Yes = languageFile[60].Replace("\\n", "\n");
            No = languageFile[61].Replace("\\n", "\n");

            InstructionsC1 = languageFile[62].Replace("\\n", "\n");
            InstructionsC2 = languageFile[63].Replace("\\n", "\n");
            // Instructions1 is flattened like entries 77 to 79 because the four are later joined
            // into InstructionsGlobal.
            Instructions1 = languageFile[64].Replace("\\n", " ");
            Instructions2Move = languageFile[65].Replace("\\n", "\n");
            Instructions2Rotate = languageFile[66].Replace("\\n", "\n");
            Instructions2Pause = languageFile[67].Replace("\\n", "\n");
            Instructions2Blue = languageFile[68].Replace("\\n", "\n");
            Instructions2Red = languageFile[69].Replace("\\n", "\n");
            Instructions2Yellow = languageFile[70].Replace("\\n", "\n");
            Instructions2Green = languageFile[71].Replace("\\n", "\n");

            Purchase = languageFile[72].Replace("\\n", "\n");
            GoToDash = languageFile[73].Replace("\\n", "\n");
            LoginPurchase = languageFile[74].Replace("\\n", "\n");
            // Exit is stored exactly as read, so an escaped break in this entry stays as the two
            // characters.
            Exit = languageFile[75];

            // This notice is flattened and passed through AddEnters with 67, 2, false, unlike the
            // 80, 1, false used for the captions above.
            ImportantNotice2 = StringUtils.AddEnters(languageFile[76].Replace("\\n", " "), 67, 2, false);
            Instructions2 = languageFile[77].Replace("\\n", " ");
            Instructions3 = languageFile[78].Replace("\\n", " ");
            Instructions4 = languageFile[79].Replace("\\n", " ");

            // The four parts are joined with no separator, so any space between them must already
            // sit at the end or start of the stored entries; for example, parts ending in step and
            // starting with Then run together as stepThen.
            InstructionsGlobal = Instructions1 + Instructions2 + Instructions3 + Instructions4;
        }

        /// <summary>
        /// The index is written to the save data before reloading, so an index outside 0 to 3 is
        /// recorded even though the reload then throws. Calling this before any SetLanguage passes
        /// a null game, and the Content access inside SetLanguage then throws
        /// NullReferenceException.
        /// </summary>
        public static void ChangeLanguage(int languageIndex)
        {
            GameData.saveData.DefaultLanguage = languageIndex;
            SetLanguage(_game, languageIndex);
        }
    }
}
