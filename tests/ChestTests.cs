/*
 * Plays the chest screen through the Game harness: items are dropped into the inventory, a
 * numbered chest is opened with a use line aimed at it, and slots are tapped and moved between the
 * chest and the inventory. A second Play on the same Game starts the program again on the same
 * data folder, so its output shows what each chest kept.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The chests behind the player and their screen beside the inventory.</summary>
    public class ChestTests
    {
        const string Connect = "Canvas/ServerChoose ServerChooseUIController.Connect";
        const string Chest = "UI/PlayerCanvas/Inventory/Chest";
        /// <summary>
        /// The clone slot of the chest screen; its Text is the stack count the assertions read.
        /// </summary>
        const string ChestSlot = Chest + "/Slots/ChestSlot(Clone)";
        const string ItemSlot = "UI/PlayerCanvas/Inventory/Items/Grid/InventorySlot(Clone)";
        const string ToChest = Chest + " ChestUIController.MoveToChest";
        /// <summary>
        /// The number picks the chest, so Open(1) and Open(2) reach two separate chests.
        /// </summary>
        static string Open(int chest) => "ScreenUseController ScreenUseController.Use @Chest" + chest;

        [Fact]
        public void ItemsMoveBetweenAChestAndTheInventoryAndEachChestKeepsItsOwnAfterARestart()
        {
            using var game = new Game();
            // The 7 stack of 12000001 goes into chest 1 first, then the 2 stack, then the chest's
            // first slot (the 7) goes back to the inventory and on into chest 2. That leaves chest
            // 1 with 2 and chest 2 with 7, which the restart checks.
            string played = game.Play(Connect, "Items Items.Drop 12000001 7", "Items Items.Drop 14000002 2", Open(1),
                ItemSlot + " SimpleUISlot.Click", ToChest, ItemSlot + " SimpleUISlot.Click", ToChest,
                ChestSlot + " SimpleUISlot.Click", Chest + " ChestUIController.MoveToInventory",
                Open(2), ItemSlot + " SimpleUISlot.Click", ToChest, "SaveController SaveController.SaveAll 1");
            Assert.Contains("[UIControllerParent] -> SetActiveController Chest", Game.After(played, Open(1)));
            Assert.Contains($"[UI] {ChestSlot}/Text = 7", Game.After(played, ToChest));
            Assert.Contains($"[UI] {ItemSlot}/Text = 7", Game.After(played, Chest + " ChestUIController.MoveToInventory"));
            Assert.Contains($"[UI] {ChestSlot}/Text = 7", Game.After(played, Open(2)));

            string restart = game.Play(Connect, Open(1), Open(2));
            // Splitting on Open(2) keeps only the output between the two opens, so chest 1 is
            // checked alone.
            Assert.Contains($"[UI] {ChestSlot}/Text = 2", Game.After(restart, Open(1)).Split(Open(2))[0]);
            Assert.DoesNotContain($"{ChestSlot}/Text = 7", Game.After(restart, Open(1)).Split(Open(2))[0]);
            Assert.Contains($"[UI] {ChestSlot}/Text = 7", Game.After(restart, Open(2)));
        }

        [Fact]
        public void AFullChestTakesNoNewItemButStacksTheSameOne()
        {
            using var game = new Game();
            // Five different ids, 19000001 to 19000005, one of each, so no two can stack.
            string[] add = Enumerable.Range(1, 5).Select(i => "Items Items.Drop " + (19000000 + i) + " 1").ToArray();
            // Five tap-and-move pairs, each moving the first inventory slot.
            string[] fill = Enumerable.Repeat(new[] { ItemSlot + " SimpleUISlot.Click", ToChest }, 5).SelectMany(x => x).ToArray();
            // After the fill, another 19000001 is dropped and the second inventory slot is moved.
            // The assertions expect it to stack onto the chest's 19000001.
            string played = game.Play(add.Append(Open(1)).Concat(fill).Append("/Items Items.Drop 19000001 1").Append(ItemSlot + "[2] SimpleUISlot.Click").Append(ToChest).ToArray());
            // Only the output before the extra drop is counted. Its number of MoveToChest lines is
            // the split length minus one, so 4 of the 5 moves went in.
            Assert.Equal(4, played.Split("> /Items")[0].Split("[ChestController] -> MoveToChest").Length - 1);
            Assert.Contains("[ChestController] -> Chest is full", played);
            Assert.Contains($"[UI] {ChestSlot}/Text = 2", Game.After(played, "/Items Items.Drop 19000001 1"));
        }
    }
}
