/*
 * Sets up the game's services, store products and UI widgets at startup. BuildServices fills the
 * in-app product list, adds one component to each root object that the root callback returns, and
 * keeps a question template and an admin slot template under a hidden Prefabs object. It then
 * calls the helpers in turn: the sale button, the gender chooser, the name input, the sign-in
 * indicator, a standalone slot and the admin panel. Most wiring uses public fields, and private
 * fields are filled by name through Set.
 */
using System;
using CnControls;
using GALMEZA.Plugins.Firebase.Push;
using GALMEZA.Portable.UI;
using GALMEZA.Reusable;
using GALMEZA.Services.Analytics;
using GALMEZA.StoreSale;
using GALMEZA.StoreSale.UI;
using PG.Mastermind;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// Settings, economy, services and the UI widgets: their objects and inspector fields.
    /// </summary>
    public static partial class GameScene
    {
        /// <summary>The store's products, as the billing plug-in's settings list them.</summary>
        static readonly string[] StoreProducts = { "coins100.50", "coins200.50", "coins500.30", "coins1000.50" };

        static void BuildServices(Func<string, GameObject> root, Transform canvas)
        {
            // The list is cleared first so that a second build does not add each product twice;
            // every product uses its id as its display name and title, with the same price of
            // 0.99.
            UM_InAppPurchaseManager.InAppProducts.Clear();
            foreach (string id in StoreProducts) UM_InAppPurchaseManager.InAppProducts.Add(new UM_InAppProduct { id = id, DisplayName = id, Title = id, ActualPriceValue = 0.99f });

            // The inactive parent keeps every child created under it inactive in the hierarchy, so
            // those templates' components do not wake up while they sit here.
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            root("SettingsController").AddComponent<SettingsController>();
            root("Sky").AddComponent<TOD_Sky>();
            root("AnalyticsService").AddComponent<AnalyticsService>();
            root("FirebasePushController").AddComponent<FirebasePushController>();
            root("StoreSaleController").AddComponent<StoreSaleController>();
            root("UserControl").AddComponent<UserControl>();
            root("PremiumAccount").AddComponent<PremiumAccount>();
            root("DayCycleManager").AddComponent<DayCycleManager>();
            root("ResolutionManager").AddComponent<ResolutionManager>();
            root("GoogleServicesManager").AddComponent<GoogleServicesManager>();
            // The interface draws its questions under the canvas's own "Questions" child.
            root("QuestionsInterface").AddComponent<QuestionsInterface>().QuestionsRoot = Child(canvas, "Questions").transform;

            var question = Child(prefabs.transform, "Question");
            // The label is a Text on the same object as the button, not a child.
            question.AddComponent<QuestionButton>().Label = question.AddComponent<Text>();
            root("Callers").AddComponent<Callers>().QuestionPrefab = question;

            root("SoundZoneManager").AddComponent<SoundZoneManager>();
            var zones = root("SoundZones");
            // Each zone is a child of SoundZones scaled evenly, so Beach becomes 40 by 40 by 40
            // and Cave 8 by 8 by 8; each name must match an AmbientSoundState member, or
            // Enum.Parse throws.
            foreach (var (name, scale) in new[] { ("Beach", 40f), ("Cave", 8f) })
            {
                var zone = Child(zones.transform, name);
                zone.transform.localScale = Vector3.one * scale;
                var soundZone = zone.AddComponent<SoundZone>();
                soundZone.state = Enum.Parse<AmbientSoundState>(name);
                // The bounds are initialized only after the scale and the state are set.
                soundZone.InitializeBounds();
            }

            var touch = Child(canvas, "ScreenTouch").AddComponent<SimpleButton>();
            // The button is tied to UserControl through this shared name.
            touch.ButtonName = UserControl.ScreenTouchButtonName;

            var fps = Child(canvas, "Fps").AddComponent<FramesCounterUIController>();
            fps.display = fps.GetComponent<Text>();

            // The sale widget goes under its own SaleCanvas root, not the main canvas.
            BuildSale(root("SaleCanvas").transform);
            BuildGenderChoose(canvas);
            BuildPlayerName(canvas);
            BuildSignInIndicator(canvas);
            BuildSlot(canvas);
            BuildAdminPanel(canvas, prefabs.transform);
        }

        static void BuildSale(Transform canvas)
        {
            var sale = Child(canvas, "Sale");
            var button = sale.AddComponent<ShowSaleButton>();
            var view = Child(sale.transform, "View");
            // The sale view starts hidden.
            view.SetActive(false);
            Set(button, "_view", view);
            Set(button, "_contentRoot", Child(view.transform, "Content").AddComponent<RectTransform>());
            Set(button, "_timer", Child(sale.transform, "Timer").AddComponent<Text>());
            Set(button, "_enableIfConfigAvailable", true);
        }

        /// <summary>The panel's buttons call SetGender(0) and SetGender(1).</summary>
        static void BuildGenderChoose(Transform canvas)
        {
            var chooser = Child(canvas, "GenderChoose").AddComponent<GenderChooseUIContoller>();
            chooser.Panel = Child(chooser.transform, "Panel");
            // One button per Gender value; the foreach variable is fresh on each pass, so each
            // listener keeps its own value, for example 0 and 1.
            foreach (Gender gender in Enum.GetValues(typeof(Gender)))
            {
                var button = Child(chooser.Panel.transform, gender.ToString());
                button.AddComponent<Button>().onClick.AddListener(() => chooser.SetGender((int)gender));
                button.AddComponent<GameButton>();
            }
        }

        static void BuildPlayerName(Transform canvas)
        {
            var manager = Child(canvas, "PlayerName").AddComponent<PlayerNameManager>();
            manager.InputField = Child(manager.transform, "Input").AddComponent<InputField>();
            manager.InputField.textComponent = Child(manager.InputField.transform, "Text").AddComponent<Text>();
        }

        static void BuildSignInIndicator(Transform canvas)
        {
            var indicator = Child(canvas, "SignIn").AddComponent<GPConnectionIndicator>();
            indicator.iconPanel = Child(indicator.transform, "IconPanel");
            indicator.icon = Child(indicator.iconPanel.transform, "Icon").AddComponent<Image>();
        }

        /// <summary>A slot with its text, icon, background and border, and a description module.</summary>
        static GameObject SlotObject(Transform parent, string name)
        {
            // The Button sits on the slot's root, and its parts are the children Icon, Text,
            // Background, Border and Description.
            var go = Child(parent, name);
            var slot = go.AddComponent<SimpleUISlot>();
            slot._button = go.AddComponent<Button>();
            slot.SlotImage = Child(go.transform, "Icon").AddComponent<Image>();
            Set(slot, "SlotText", Child(go.transform, "Text").AddComponent<Text>());
            Set(slot, "BackgroundImage", Child(go.transform, "Background").AddComponent<Image>());
            var border = go.AddComponent<BorderUIModule>();
            Set(border, "_border", Child(go.transform, "Border").AddComponent<Image>());
            var description = go.AddComponent<DescriptionUIModule>();
            description.Description = Child(go.transform, "Description").AddComponent<Text>();
            // The border and description modules are listed in that order.
            slot.Modules = new SimpleUIModule[] { border, description };
            return go;
        }

        static void BuildSlot(Transform canvas)
        {
            var slot = SlotObject(canvas, "Slot").GetComponent<SimpleUISlot>();
            // Only this slot's click is wired here; the AdminSlot template made by SlotObject is
            // left unwired.
            slot._button.onClick.AddListener(slot.Click);
        }

        /// <summary>
        /// The admin panel starts hidden; the AdminButton opens it. Its child panel is listed by
        /// Initialize; its sliders feed the time, shader LOD and resolution handlers.
        /// </summary>
        static void BuildAdminPanel(Transform canvas, Transform prefabs)
        {
            var go = Child(canvas, "AdminPanel");
            var panel = go.AddComponent<AdminPanelUIContoller>();
            // The slot template lives under the hidden Prefabs object.
            panel._slotPrefab = SlotObject(prefabs, "AdminSlot").GetComponent<SimpleUISlot>();
            panel._root = Child(go.transform, "Buttons").transform;
            var services = Child(go.transform, "Services");
            services.SetActive(false);
            // The hidden Services child is the panel's only listed controller.
            panel.UIControllers = new UIController[] { services.AddComponent<ServiciesAdminUIController>() };
            Child(go.transform, "TimeSlider").AddComponent<Slider>();
            // The LOD slider keeps Unity's default minimum of 0 and runs up to 300.
            Child(go.transform, "LodSlider").AddComponent<Slider>().maxValue = 300;
            var resolution = Child(go.transform, "ResolutionSlider").AddComponent<Slider>();
            // With the default maximum of 1, the resolution slider covers 0.5 to 1 and starts at
            // 1.
            resolution.minValue = 0.5f;
            resolution.value = 1;

            var open = Child(canvas, "AdminButton");
            open.AddComponent<Button>().onClick.AddListener(() => panel.SetActive(true));
            open.AddComponent<GameButton>();
            // The manager sits inside the admin panel and is given the panel's controller.
            Set(Child(go.transform, "GameAdminManager").AddComponent<GameAdminManager>(), "_uiController", panel);
        }
    }
}
