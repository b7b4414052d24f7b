using System;

namespace PG.Mastermind
{
    /// <summary>
    /// One question of a quiz and what it costs to ask.
    /// </summary>
    [Serializable]
    public struct QuestionStruct
    {
        public string Question;
        public int Cost;
    }
}
