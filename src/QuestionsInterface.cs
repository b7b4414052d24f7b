/*
 * Rebuilds the question buttons under QuestionsRoot from pooled instances, one per entry, in
 * ascending cost order.
 */
using PG.Constants;
using PG.Constants.Prefab;
using PG.Mastermind;
using PG.Network.ServerModule;
using PG.Patterns;
using PG.Portable.Background.Coroutines;
using PG.Portable.DC.Extension;
using PG.Portable.Disposable;
using PG.Portable.Pool;
using PG.Portable.Tween;
using PG.Utils;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuestionsInterface : Singleton<QuestionsInterface>
{
    public Transform QuestionsRoot;

    public void InitQuestions(QuestionStruct questionTheme, GameObject questionButtonPrefab, IEnumerable<QuestionStruct> questionsData)
    {
        // Clears previously spawned buttons first so repeated calls replace the list instead of
        // appending to it.
        SmartPool.Instance.DespawnAll(QuestionsRoot);

        // OrderBy is stable, so questions with equal Cost keep their input order.
        foreach (QuestionStruct questionData in questionsData.OrderBy(x => x.Cost))
        {
             // The prefab must carry a QuestionButton component for InitQuestion to be reached.
             SmartPool.Instance.Spawn(questionButtonPrefab, QuestionsRoot, Vector3.one)
                    .GetComponent<QuestionButton>()
                    .InitQuestion(questionData);
        }
    }
}
