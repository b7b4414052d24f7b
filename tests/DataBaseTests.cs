/*
 * Checks through DataBaseConsole lines how inventory records stack, and that the shipped balance
 * data gives items and recipes. Each later Play restarts on the same data folder, so it shows what
 * was saved and whether the balance is loaded again.
 */
using Xunit;

namespace Tests
{
    public class DataBaseTests
    {
        const string Console = "DataBase DataBaseConsole.";

        [Fact]
        public void RecordsOfOneIdStackRecordsOfTwoDoNotAndTheyComeBackFromTheSlotsDatabase()
        {
            using var game = new Game();
            // Two drops of 13000001 (5 and 2) stack together. Merging two different ids raises the
            // exception whose text is asserted.
            string played = game.Play("Items Items.Drop 13000001 5", "Items Items.Drop 13000001 2", Console + "Merge 13000001 14000001", "SaveController SaveController.SaveAll 1");
            Assert.Contains("Exception: Exception: Cant add Records with defferent id", played);

            string restart = game.Play(Console + "Show");
            Assert.Contains("[UltimateDataService] -> Open 1AndroidGameUltimate.db", restart);
            // The restart reads 5 + 2 = 7 from the saved database.
            Assert.Contains("[DataBaseConsole] -> Id = 13000001, Count = 7,", restart);
        }

        [Fact]
        public void ShippedBalanceDataGivesItemsAndRecipesAndNothingForAMissingItem()
        {
            using var game = new Game();
            // Two ids and two names are looked up. 19999999 and Cake are expected to be unknown.
            string played = game.Play(Console + "Weapon 13000001", Console + "Food BadWater", Console + "Weapon 19999999", Console + "Food Cake", Console + "Recipe 1");
            Assert.Contains("[UltimateDataService] -> Loaded BalanceUltimate.txt", played);
            Assert.Contains("Id=13000001, Name=WoodenAxe,  GetExp=5, StackCount=1, EquipReference = Weapon, Damage = 12,AttackType = Melee ] Durability=100, AttackRange=2.5", played);
            Assert.Contains("Name=BadWater,  GetExp=0, StackCount=100 ] FoodRegen=0, HealthRegen=-5, WaterRegen=15, EnergyRegen=0", played);
            Assert.Contains("[DataBaseConsole] -> No item 19999999", played);
            Assert.Contains("[DataBaseConsole] -> No item Cake", played);
            Assert.Contains("[ RecepieId : 1, ResultId 13000001] x1 in 5s", played);
            Assert.Contains("takes 12000001 x3", played);
            // A Play with no typed lines just starts and ends. It shows that the second start
            // reuses the loaded balance and does not load the text file again.
            string restart = game.Play();
            Assert.DoesNotContain("Loaded BalanceUltimate", restart);
            Assert.Contains("[DataBaseManager] -> Connectiong loaded balance.", restart);
        }
    }
}
