using System.Collections.Generic;
using System.Linq;
using Firebase.Messaging;
using GALMEZA.Services.Analytics;
using PG.Mastermind;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// Plays the part of the game's callers that no typed tap reaches (money that the shop or
    /// crafting take, the store's purchase and the language menu, which the game lacks, the
    /// quiz, the push service): typed lines reach the game's static API
    /// through it, and it logs game events that show no text (an island's loading, which holds the
    /// character, among them).
    /// </summary>
    public class Callers : MonoBehaviour
    {
        public GameObject QuestionPrefab;

        void OnEnable()
        {
            UserControl.OnClicked += LogClicked;
            UserControl.OnLongClick += LogLongClick;
            SettingsController.OnSensitivityChange += LogSensitivity;
            Wallet.OnCurrencyChanged += LogCurrency;
            GenderChooseUIContoller.OnSetGender += LogGender;
            GALMEZA.Game.Boating.GlobalMap.PathManager.OnTravelFinished += LogTravelFinished;
            GALMEZA.Game.SeamlessWorld.LocationManager_v2.OnLoadingStateChanged += LogLoading;
        }

        void OnDisable()
        {
            UserControl.OnClicked -= LogClicked;
            UserControl.OnLongClick -= LogLongClick;
            SettingsController.OnSensitivityChange -= LogSensitivity;
            Wallet.OnCurrencyChanged -= LogCurrency;
            GenderChooseUIContoller.OnSetGender -= LogGender;
            GALMEZA.Game.Boating.GlobalMap.PathManager.OnTravelFinished -= LogTravelFinished;
            GALMEZA.Game.SeamlessWorld.LocationManager_v2.OnLoadingStateChanged -= LogLoading;
        }

        void LogClicked(Vector3 position) => Debug.Log($"[Callers] -> OnClicked {position}");
        void LogLongClick(Vector3 position) => Debug.Log($"[Callers] -> OnLongClick {position}");
        void LogSensitivity(int value) => Debug.Log($"[Callers] -> OnSensitivityChange {value}");
        void LogCurrency(string code) => Debug.Log($"[Callers] -> OnCurrencyChanged {code} {Wallet.GetCurrency(code)}");
        void LogGender(Gender gender) => Debug.Log($"[Callers] -> OnSetGender {gender}");
        void LogLoading(bool loading) => Debug.Log($"[Callers] -> OnLoadingStateChanged {loading}");
        void LogTravelFinished(GALMEZA.Game.Boating.GlobalMap.IslandInfo.IslandData island) => Debug.Log($"[Callers] -> OnTravelFinished {island.DisplayName}");

        static string[] Words(string text) => text.Split(' ');

        /// <summary>"GOLD 10"</summary>
        public void Spend(string currency)
            => Debug.Log($"[Callers] -> Spend {currency}: {Wallet.Spend(Words(currency)[0], int.Parse(Words(currency)[1]))}");

        /// <summary>"category action label"</summary>
        public void SendEvent(string text) => AnalyticsService.SendEvent(Words(text)[0], Words(text)[1], Words(text)[2]);

        /// <summary>"category action 5"</summary>
        public void SendValue(string text) => AnalyticsService.SendEvent(Words(text)[0], Words(text)[1], int.Parse(Words(text)[2]));

        /// <summary>"page provider"</summary>
        public void SendPage(string text) => AnalyticsService.SendPage(Words(text)[0], Words(text)[1]);

        public void Push(string body)
            => FirebaseMessaging.Deliver(new FirebaseMessage { MessageId = "1", CollapseKey = "game", Notification = new FirebaseNotification { Body = body, Badge = "1" } });

        public void PushToken(string token) => FirebaseMessaging.DeliverToken(token);

        /// <summary>"question:cost question:cost ..."</summary>
        public void Questions(string text)
        {
            IEnumerable<QuestionStruct> questions = Words(text).Select(w => new QuestionStruct { Question = w.Split(':')[0], Cost = int.Parse(w.Split(':')[1]) });
            QuestionsInterface.Instance.InitQuestions(default(QuestionStruct), QuestionPrefab, questions.ToList());
        }

        /// <summary>The shop's buy button of a store product.</summary>
        public void Buy(string productId) => UM_InAppPurchaseManager.Client.Purchase(productId);

        /// <summary>The language menu's choice, e.g. "ru".</summary>
        public void SetLanguage(string locale) => Localization.SetLanguage(locale);
    }
}
