/*
 * Loads the sale configuration once, when the singleton wakes. A coroutine downloads JSON from
 * URL, parses it into SaleConfigStorage, saves the raw text in PlayerPrefs and raises
 * OnLoadedConfig. If the download fails, the last saved text is parsed instead, and the event is
 * raised only when something had been saved. SaleConfig turns its day.month.year strings into
 * dates to decide whether a sale is running and how long it has left.
 */
using System;
using System.Collections;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.Networking;

namespace GALMEZA.StoreSale
{
    public class StoreSaleController : SingletonMonoBehaviour<StoreSaleController>
    {
        private string _textConfig;
        public SaleConfigStorage ConfigStorage { get { return this._config; } }
        private SaleConfigStorage _config;

        public event Action<SaleConfigStorage> OnLoadedConfig;
        private const string URL = "http://203.0.113.10/actionConfig";
        private const string SALE_CFG = "SALE_CFG";
        [SerializeField]
        private bool _isTest;
        private double _mockDate = 1;

        public SaleConfig GetFistConfig()
        {
            // Returns null until a configuration has loaded, and also when the loaded storage
            // holds no ActionSurvival entries.
            if (this.ConfigStorage == null)
                return null;
            if (this.ConfigStorage.ActionSurvival == null || this.ConfigStorage.ActionSurvival.Length == 0)
                return null;
            return this.ConfigStorage.ActionSurvival[0];
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            this.StartCoroutine(GetSaleConfig());
        }

        private void CreateMockConfig()
        {
            var skus = new System.Collections.Generic.List<string>()
            {
                "coins100.50",
                "coins200.50",
                "coins500.30",
                "coins1000.50",
                "coins1000.70",
                "coins2000.40",
                "coins2000.60",
                "coins6000.30",
                "coins6000.80"
            };

            this._config = new SaleConfigStorage();
            this._config.ActionSurvival = new SaleConfig[1];
            // Dates are written as day.month.year without zero padding, the order GetDate parses;
            // the end date is _mockDate days after today.
            var startDate = string.Format("{0}.{1}.{2}", DateTime.Now.Day, DateTime.Now.Month, DateTime.Now.Year);
            var endDate = string.Format("{0}.{1}.{2}", DateTime.Now.AddDays(_mockDate).Day, DateTime.Now.AddDays(_mockDate).Month, DateTime.Now.AddDays(_mockDate).Year);
            // PeekRandom picks one SKU from the list, and the active flag is always "1".
            this._config.ActionSurvival[0] = new SaleConfig(skus.PeekRandom(),
                true ? "1" : "0",
                startDate,
                endDate);
        }

        IEnumerator GetSaleConfig()
        {
            WWW www = new WWW(URL);
            yield return www;

            // On a network error the copy saved in PlayerPrefs is used and nothing new is written.
            if (www.error != null)
            {
                this.GetConfigFromPrefs();
                www.Dispose();
                yield break;
            }

            this._textConfig = www.text;
            this._config = JsonUtility.FromJson<SaleConfigStorage>(this._textConfig);
            // The config is saved before listeners run, so a later failed download can fall back
            // to this text.
            this.WriteConfig();
            this.RaiseOnLoadedConfig();
            www.Dispose();
        }

        private void RaiseOnLoadedConfig()
        {
            if (this.OnLoadedConfig != null)
                this.OnLoadedConfig(this._config);
        }

        private void GetConfigFromPrefs()
        {
            var strConfig = PlayerPrefs.GetString(SALE_CFG, string.Empty);
            if (!string.IsNullOrEmpty(strConfig))
            {
                this._config = JsonUtility.FromJson<SaleConfigStorage>(strConfig);
                this.RaiseOnLoadedConfig();
            }
        }

        private void WriteConfig()
        {
            // The raw downloaded text is stored, not a re-serialized object, and only when parsing
            // produced a non-null config.
            if (this._config != null)
                PlayerPrefs.SetString(SALE_CFG, this._textConfig);
        }
    }

    [Serializable]
    public sealed class SaleConfigStorage
    {
        public SaleConfig[] ActionSurvival;
    }

    [Serializable]
    public sealed class SaleConfig
    {
        public string SKU;
        public string Active;
        public string StartDate;
        public string EndDate;

        public SaleConfig(string sku, string active, string startDate, string endDate)
        {
            this.SKU = sku;
            this.Active = active;
            this.StartDate = startDate;
            this.EndDate = endDate;
        }

        private DateTime GetDate(string date)
        {
            // The parts are read as day, then month, then year; fewer than three parts or a
            // non-numeric part throws, and the result is midnight of that day.
            var split = date.Split(new char[] { '.' });
		

            var day = int.Parse(split[0]);
            var month = int.Parse(split[1]);
            var year = int.Parse(split[2]);
            return new DateTime(year, month, day);
			
        }

        public bool IsAvailable()
        {
            // The start day counts from its midnight and the end day is excluded, so a sale stops
            // at the midnight when its end day begins.
            return DateTime.Compare(DateTime.Now, this.GetDate(this.StartDate)) >= 0 &&
            DateTime.Compare(DateTime.Now, this.GetDate(this.EndDate)) < 0;
        }

        public TimeSpan GetTimeToEnd()
        {
            return this.GetDate(this.EndDate) - DateTime.Now;
        }

        public string GetTimer()
        {
            var time = this.GetTimeToEnd();
            // Under a day the first figure is total hours, so 3 h 4 min 5 s gives 3h:4m:5s; from
            // one day on the format switches, so 1 day 2 h 5 min gives 1d:2h:5m.
            var timer = string.Format("{0}h:{1}m:{2}s", Mathf.FloorToInt((float)time.TotalHours), time.Minutes, time.Seconds);
            if (time.TotalDays >= 1f)
            {
                timer = string.Format("{0}d:{1}h:{2}m", Mathf.FloorToInt((float)time.TotalDays), time.Hours, time.Minutes);
            }
            return timer;
        }
    }
}
