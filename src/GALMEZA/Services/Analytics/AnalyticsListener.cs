/*
 * Forwards game events to analytics. While enabled it subscribes to static events for level-ups,
 * equipment, scene loads, balance and bundle loads, language changes, in-app purchases, finished
 * map travel and animal taming, and OnDisable removes the same handlers. Each handler builds a
 * DevToDev custom event, an AnalyticsService call or both from the event's arguments. Static
 * events keep a reference to every subscribed handler, so OnDisable mirrors OnEnable to release
 * this object.
 */
using UnityEngine;
using System.Linq;
using GALMEZA.Game.Boating.GlobalMap;
using static GALMEZA.Game.Boating.GlobalMap.IslandInfo;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person.Level;
using GALMEZA.Services.Billings;

namespace GALMEZA.Services.Analytics
{
    using DevToDev;
    using GALMEZA.Game.Person.Equip;
    using GALMEZA.Portable.Singletons;
    using UnityEngine.SceneManagement;

	public class AnalyticsListener : MonoBehaviour
	{
		/// <summary>
		/// Scene names that count as screens; ListenLoadScenes reports any other scene as an island
		/// page.
		/// </summary>
		string[] _screensList = new string[]{"GameScene", "MenuScene", "SceneLoader"};


        #region Unity lifecycle
        public void OnEnable()
        {
            PlayerLevelManager.OnPlayerLevelUp += this.OnPlayerLevelUp;
            PlayerEquipManager.OnEquipedRecord += this.ListenPlayerEquip;
            SceneManager.sceneLoaded += this.ListenLoadScenes;
            BalanceLoader.OnBalanceLoad += this.OnBalanceLoad;
			BundlesLoader.OnBundlesLoad += this.OnBundlesLoad;
            Localization.OnLocalizationChanged += this.OnLocalizationChanged;
            BillingManager.OnProductProcessed += this.ListenInAppProcessed;
            PathManager.OnTravelFinished += this.ListenMapTravelFinished;
            GALMEZA.Game.AI.SmartAITame.OnTameThis += ListenAnimalTame;
        }

        public void OnDisable()
        {
            BalanceLoader.OnBalanceLoad -= this.OnBalanceLoad;
			BundlesLoader.OnBundlesLoad -= this.OnBundlesLoad;
            PlayerLevelManager.OnPlayerLevelUp -= this.OnPlayerLevelUp;
            PlayerEquipManager.OnEquipedRecord -= this.ListenPlayerEquip;
            SceneManager.sceneLoaded -= this.ListenLoadScenes;
            BillingManager.OnProductProcessed -= this.ListenInAppProcessed;
            Localization.OnLocalizationChanged -= this.OnLocalizationChanged;
            PathManager.OnTravelFinished -= this.ListenMapTravelFinished;
            GALMEZA.Game.AI.SmartAITame.OnTameThis -= ListenAnimalTame;
        }
        #endregion


        #region Private
        private void OnPlayerLevelUp(int lvl)
        {
            CustomEventParams eventParams = new CustomEventParams();
            // The average is read from PlayerLevelManager's singleton when the event is sent and
            // cast to double for the custom-event parameter.
            eventParams.AddParam("AverageExp/Min", (double)PlayerLevelManager.Instance.GetAverageExpMin());
            eventParams.AddParam("LevelUp", lvl);
            Analytics.CustomEvent("Player", eventParams);

            // The int level selects the int SendEvent overload, which turns it into a text label
            // before sending.
            AnalyticsService.SendEvent("Player", "LevelUp", lvl, GA_ContentGroup.Player);
            AnalyticsService.SendEvent("Player", "Average", PlayerLevelManager.Instance.GetAverageExpMin(), GA_ContentGroup.Statistics);
        }

        private void ListenPlayerEquip(IEquipable equipable, InventoryRecord inventoryRecord)
        {
            // A null inventory record is ignored and no event is sent.
            if (inventoryRecord == null)
                return;

            CustomEventParams eventParams = new CustomEventParams();
            eventParams.AddParam("Equip", inventoryRecord.Name);
            Analytics.CustomEvent("Player", eventParams);
        }

		private void OnBundlesLoad (string version)
		{
			// The version string goes out as the label of a Server event in the Statistics group;
			// balance loads below use the same shape with the Balance action.
			AnalyticsService.SendEvent ("Server", "Bundles", version, GA_ContentGroup.Statistics);
		}

		private void OnBalanceLoad (string version)
		{
			AnalyticsService.SendEvent ("Server", "Balance", version, GA_ContentGroup.Statistics);
		}

        private void ListenLoadScenes(Scene scene, LoadSceneMode mode)
        {
            CustomEventParams eventParams = new CustomEventParams();
            eventParams.AddParam("Load", scene.name);
            Analytics.CustomEvent("Level", eventParams);

            // For example MenuScene is sent as the screen Level_MenuScene, while a scene not in
            // the list, say one named Harbor, becomes the page Island_Harbor with provider None.
            if (_screensList.Contains(scene.name))
                AnalyticsService.SendScreen("Level_" + scene.name);
            else
                AnalyticsService.SendPage("Island_" + scene.name, "None", true);
        }

        /// <summary>
        /// Analytics.
        /// </summary>
        /// <param name="locale">Locale.</param>
        private void OnLocalizationChanged(string locale)
        {
            CustomEventParams eventParams = new CustomEventParams();
            eventParams.AddParam("SetLanguage", locale);
            Analytics.CustomEvent("Language", eventParams);
        }

        /// <summary>
        /// Listens for InApp purchase.
        /// </summary>
        /// <param name="product">Product.</param>
        private void ListenInAppProcessed(UM_InAppProduct product)
        {
            CustomEventParams eventParams = new CustomEventParams();
            eventParams.AddParam("Buy InApp", product.DisplayName);
            Analytics.CustomEvent("Shop", eventParams);

            // The product id is passed as the transaction id and its Title as the SKU, with the
            // default quantity of one.
            AnalyticsService.SendInApp(product.id, product.DisplayName, product.Title, product.ActualPriceValue);
        }
        /// <summary>
        /// Listens for map travel finished.
        /// </summary>
        /// <param name="islandInfo">Island info.</param>
        private void ListenMapTravelFinished(IslandData islandInfo)
        {
            CustomEventParams eventParams = new CustomEventParams();
            eventParams.AddParam("TravelFinished", islandInfo.DisplayName);
            Analytics.CustomEvent("Map", eventParams);

            // With three string arguments this resolves to the label overload, so the label reads
            // "To: " followed by the island name and the group is None.
            AnalyticsService.SendEvent("Game", "MapTravelFinish", "To: " + islandInfo.DisplayName);
        }

        private void ListenAnimalTame(GALMEZA.Game.AI.SmartAITame obj)
        {
            CustomEventParams eventParams = new CustomEventParams();
            eventParams.AddParam("AnimalTamed", obj.Entity.SourceName);
            Analytics.CustomEvent("Game", eventParams);

            // The tamed entity's SourceName is sent both as a DevToDev parameter and as the label
            // of a Game event.
            AnalyticsService.SendEvent("Game", "AnimalTamed", obj.Entity.SourceName);
        }
        #endregion
	}
}
