/*
 * Tests the inventory from the start: adding items by name on the admin panel, stacking limits and
 * inventory slots, the inventory screen's tabs, info row, delete and per-category actions, and
 * opening a pack. Game.Tab and Game.Use build the typed taps, with a category tab number of id /
 * 1000000 - 10. SaveWallet and a second Play test what the data folder keeps over a restart.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The item data, the inventory's storage, its screen and the pack opening, played from the start.</summary>
    public class InventoryTests
    {
        const string Add = "Items Items.Drop ";
        const string Admin = "Canvas/AdminPanel/Inventory";
        const string Open = "UI/GameCanvas/Hud HudMenuUIContoller.OpenInventoryMenu";
        const string Items = "UI/PlayerCanvas/Inventory/Items";
        const string Take = "UI/PlayerCanvas/Craft/Panel CraftPanelUIController.TakeCrafted";

        /// <summary>The first item of the category is tapped, then its action.</summary>
        static string[] Use(int type) => Game.Tab(type).Append(Game.Action).ToArray();

        [Fact]
        public void AnItemIsFoundByItsNameShowsItsTypeAndAnUnknownNameIsRefused()
        {
            using var game = new Game();
            // Cake is added with the count of 5 still in its field. Tab 2 then lists Stone and its
            // slot is tapped to show the info row.
            string played = game.Play("Canvas/AdminButton GameButton.OnClick", Admin + "/Name InputField.text=Stone", Admin + "/Count InputField.text=5",
                Admin + " InventoryAdminUIController.Add", Admin + "/Name InputField.text=Cake", Admin + " InventoryAdminUIController.Add", Open, Game.Tab(2)[0], Game.Tab(2)[1]);
            // The name Stone resolves to id 12000001.
            Assert.Contains("AddInventoryRecord: 12000001", played);
            Assert.Contains("[UI] UI/GameCanvas/ItemsLog/LogSlot(Clone)/Text = Stone x5", played);
            Assert.Contains("[DataBaseManager] Cant Find Name : Cake", Game.After(played, Admin + "/Name InputField.text=Cake"));
            // The unknown name adds no record at all.
            Assert.DoesNotContain("AddInventoryRecord:", Game.After(played, Admin + "/Name InputField.text=Cake"));
            Assert.Contains("InfoSlot(Clone)/Title = Stone", played);
            Assert.Contains("ActionButton(Clone)/Text = Destroy", played);
        }

        [Fact]
        public void StacksStopAtAThousandAFullInventoryGivesBackABoughtSlotTakesOneMoreAndSlotsAreSavedPerSlot()
        {
            using var game = new Game();
            game.SaveWallet("SOFT", 10);
            // Eleven different ids, one each, and 12000001 makes twelve records. The restart's "12
            // 13" shows 12 slots before one SLOT is bought.
            string[] fill = Enumerable.Range(1, 11).Select(i => Add + (19000000 + i) + " 1").ToArray();
            // Stacking 998 and then 5 more of 12000001 runs into the limit of a thousand. The
            // craft that follows takes 3, so 1000 - 3 = 997 after the restart.
            string played = game.Play(fill.Concat(new[] { "DataBase DataBaseConsole.Stack 12000001 998", "DataBase DataBaseConsole.Stack 12000001 5",
                "UI/GameCanvas/Hud HudMenuUIContoller.OpenCraftMenu", "UI/PlayerCanvas/Craft/Recipes CraftRecepiesUIController.CreateSlots 3",
                "UI/PlayerCanvas/Craft/Recipes/Grid/RecipeSlot(Clone) SimpleUISlot.Click", "UI/PlayerCanvas/Craft/Panel CraftPanelUIController.StartCraft",
                "UI/PlayerCanvas/Craft/Panel CraftPanelUIController.AccelerateCraft", Take, "SaveController SaveController.SaveAll 1" }).ToArray());
            Assert.Contains("Drop: -2", played);
            Assert.Contains("Drop: 3", played);
            // Taking the crafted item when no slot is free shows the full-inventory tip.
            Assert.Contains("[UI] Canvas/Tips/Text = Inventory is full!", Game.After(played, Take));

            // One SLOT is saved before the restart; the next added record takes the extra slot.
            game.SaveWallet("SLOT", 1);
            string restart = game.Play("DataBase DataBaseConsole.Show", Add + "19000012 1", "Canvas/ServerChoose ServerChooseUIController.SelectServer 2",
                "Canvas/ServerChoose ServerChooseUIController.Connect", Open);
            Assert.Contains("Id = 12000001, Count = 997,", restart);
            Assert.Contains("AddInventoryRecords (currentSlotsStart != currentSlots) 12 13", Game.After(restart, Add + "19000012 1"));
            Assert.Contains("[GameButtonIndicator] -> Inventory: 1", Game.After(restart, Add + "19000012 1"));
            // The second server's save has no inventory records, so inventories are kept apart by
            // save slot.
            Assert.Contains("There is No Inventroy Records.", Game.After(restart, "Canvas/ServerChoose ServerChooseUIController.Connect"));
        }

        [Fact]
        public void TheScreenListsByCategoryShowsTheInfoRowDestroysAndRunsEachAction()
        {
            using var game = new Game();
            // One id per category, first two digits 11 to 18. 12000001 gets 9 and the rest get 2
            // each.
            string[] items = { "11000051", "12000001", "13000001", "14000002", "15000001", "16000001", "18000051" };
            // Tab 2's Stone is deleted and its slot tapped again. Then categories 1, 3, 4, 6, 8
            // and 5 each run their first item's action; last, tab 0's second slot is deleted and
            // the action is tapped.
            string played = game.Play(items.Select(id => Add + id + (id == "12000001" ? " 9" : " 2")).Append(Open)
                .Concat(Game.Tab(2)).Append(Items + " InventoryUIController.DeleteRecord").Append(Game.Tab(2)[1])
                .Concat(Use(1)).Concat(Use(3)).Concat(Use(4)).Concat(Use(6)).Concat(Use(8)).Concat(Use(5))
                .Append(Open).Concat(Game.Tab(0, 2)).Append(Items + " InventoryUIController.DeleteRecord").Append(Game.Action).ToArray());
            Assert.Contains("Grid/InventorySlot(Clone)/Text = 7/12", played);
            Assert.Contains("InfoSlot(Clone)/Description = Stone", played);
            Assert.Contains("Grid/InventorySlot(Clone)/Text = 6/14", Game.After(played, Game.Tab(3)[0]));
            // Between the delete and the next tab, no stack of 9 or 2 appears.
            Assert.DoesNotContain("Text = 9", Game.After(played, Items + " InventoryUIController.DeleteRecord").Split(Game.Tab(1)[0])[0]);
            Assert.DoesNotContain("InventorySlot(Clone)/Text = 2", Game.After(played, Items + " InventoryUIController.DeleteRecord").Split(Game.Tab(1)[0])[0]);
            // The deleted record's slot is gone, so tapping it finds no target.
            Assert.Contains("[Input] -> No active object " + Game.Tab(2)[1].Split(' ')[0], Game.After(played, Items + " InventoryUIController.DeleteRecord"));
            Assert.Contains("[Input] -> No active object " + Game.Action.Split(' ')[0], Game.After(played, Game.Tab(0)[0]));
            // Tabs 1, 3, 4, 6, 8 and 5 are expected to use ids 11, 13, 14, 16, 18 and 15.
            foreach (var use in new[] { "Use Armour 11000051", "Use Weapon 13000001", "Use Consumable 14000002", "Use Supply 16000001", "Use Crystels 18000051", "Use Constructions 15000001" })
                Assert.Contains(use, played);
            Assert.Contains("[ShopManager] -> Activate: ADS_CRYSTAL x300", played);
            // Using the construction of tab 5 returns to the game's canvas.
            Assert.Contains("[UIControllerParent] -> SetActiveController GameCanvas", Game.After(played, Game.Tab(5)[0]));
        }

        [Fact]
        public void APackGivesAWeightedRewardAndIsUsedUp()
        {
            using var game = new Game();
            // Pack 17000051 is in tab 17 - 10 = 7. StartOpen is tapped seven times, then a wait,
            // the close and a Show of the records.
            string played = game.Play(new[] { Add + "17000051 1", Open }.Concat(Use(7)).Concat(Enumerable.Repeat("UI/Pack OpenPackUIController.StartOpen", 7))
                .Concat(new[] { "wait 15", "UI/Pack OpenPackUIController.ClosePanel", "DataBase DataBaseConsole.Show" }).ToArray());
            Assert.Contains("[UI] UI/Pack/Panel/Name = Wooden Pack", played);
            // The reward is one of three ids.
            Assert.Matches(@"AddInventoryRecord: (12000001|14000002|14000003)", Game.After(played, "wait 15"));
            Assert.Contains("[UI] UI/Pack/Panel/Count = x0", played);
            // The pack's record stays with a count of 0 once it has been used.
            Assert.Contains("Id = 17000051, Count = 0,", played);
        }
    }
}
