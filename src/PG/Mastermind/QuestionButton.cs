using UnityEngine;
using UnityEngine.UI;

namespace PG.Mastermind
{
    /// <summary>
    /// A button that shows one question with its cost.
    /// </summary>
    public class QuestionButton : MonoBehaviour
    {
        public Text Label;
        public QuestionStruct Question;

        public void InitQuestion(QuestionStruct question)
        {
            Question = question;
            Label.text = $"{question.Question} ({question.Cost})";
        }
    }
}
