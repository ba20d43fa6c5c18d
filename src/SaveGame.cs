using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using System.Xml.Serialization;
using LaserBreaker;

namespace LaserBreaker
{
    /// <summary>
    /// This structure keeps the max scores, normal and survival.
    /// This structure keeps even the unlocked zones, default languages and difficulty and
    /// whether there is vibration or not.
    /// </summary>
    [Serializable()]
    public struct SaveGame
    {
        #region Fields		


        /// <summary>
        /// One unlock flag per zone, zones 01 to 10.
        /// </summary>
        public bool zone01Unlocked;
        public bool zone02Unlocked;
        public bool zone03Unlocked;
        public bool zone04Unlocked;
        public bool zone05Unlocked;
        public bool zone06Unlocked;
        public bool zone07Unlocked;
        public bool zone08Unlocked;
        public bool zone09Unlocked;
        public bool zone10Unlocked;

        /// <summary>
        /// Because this is a struct, a default instance has both score lists null until they are
        /// assigned.
        /// </summary>
        public List<MaxScoreStruct> maxScores;

        public List<MaxScoreStruct> maxScoresSurvival;

        public int DefaultLanguage;
        public int Difficulty;
        public bool Vibration;

        #endregion
    }




}
