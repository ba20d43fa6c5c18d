/*
 * A serializable high-score record holding gamertag, level, score and date. CompareTo orders
 * records by score alone, ascending, and ignores the other fields.
 */
using System;

namespace LaserBreaker
{
    [Serializable]
    public class MaxScoreStruct : IComparable
    {
        public string _gamertag;
        public int _level;
        public int _score;
        /// <summary>
        /// No constructor sets this, so it stays DateTime's default unless assigned.
        /// </summary>
        public DateTime _date;

        public MaxScoreStruct() { }

        public MaxScoreStruct(string gamertag, int level, int score)
        {
            _gamertag = gamertag;
            _level = level;
            _score = score;
        }

        public int CompareTo(object obj)
        {
            if (obj is MaxScoreStruct)
            {
                MaxScoreStruct _p = (MaxScoreStruct)obj;
                return this._score.CompareTo(_p._score);
            }
            // Reached for null or any other type, because `is` is false in both cases.
            throw new ArgumentException("Object is not a MaxScoreStruct.");
        }
    }
}
