/*
 * Tests of building, written as typed lines for the game. Each test drops stone items, picks a
 * recipe from the build menu, stands the player to aim the builder, and accepts or cancels. It
 * then checks the BuildController and MatrixManager log lines, the remaining item counts from the
 * database dump, and where the placed clones stand. House is one shared sequence of a foundation
 * with three walls. Later Play calls on the same Game check what comes back from a save.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    public class BuildTests
    {
        /// <summary>
        /// The trailing space lets a count be appended, so Stones + "10" drops 10 of that item.
        /// </summary>
        const string Stones = "Items Items.Drop 12000001 ";
        const string Show = "DataBase DataBaseConsole.Show";
        const string Menu = "UI/GameCanvas/Hud HudMenuUIContoller.OpenBuildMenu";
        const string Accept = "UI/GameCanvas/BuildingUI BuildingUIController.Accept";
        const string Cancel = "UI/GameCanvas/BuildingUI BuildingUIController.Cansel";

        /// <summary>Opens the build menu and taps its n-th recipe: 1 foundation, 2 wall, 3 floor.</summary>
        static string Choose(int n) => Menu + "\nUI/GameCanvas/BuildMenu/Recepies/List/BuildSlot(Clone)[" + n + "] SimpleUISlot.Click";

        /// <summary>Stands the player so that the builder aims 4 units ahead at (x, y - 1, z + 4).</summary>
        static string Stand(int x, int y, int z) => $"Player Transform.position=({x}, {y}, {z})";

        /// <summary>A foundation at (0, 0, 4) and walls at its corners (-2, 0, 2), (2, 0, 2), (-2, 0, 6).</summary>
        static readonly string[] House =
        {
            Choose(1), Accept, Choose(2), Stand(-2, 1, -2), Accept, Choose(2), Stand(2, 1, -2), Accept, Choose(2), Stand(-2, 1, 2), Accept
        };

        [Fact]
        public void MenuListsTheRecipesWithWhatTheyNeedAndStartsPlacingOnlyWithEnough()
        {
            using var game = new Game();
            // With 3 stones the foundation row shows 3/4, so tapping it only shows the tip and
            // never starts placing. The wall can start.
            string played = game.Play(Stones + "3", Choose(1), Choose(2));
            Assert.Contains("[UI] UI/GameCanvas/BuildMenu/Recepies/List/BuildSlot(Clone)/Text = Foundation", played);
            Assert.Contains("[UI] UI/GameCanvas/BuildMenu/Recepies/List/BuildSlot(Clone)/Resources/ResourceSlot(Clone)/Text = 3/4", played);
            Assert.Contains("[UI] UI/GameCanvas/BuildMenu/Recepies/List/BuildSlot(Clone)/Text = Floor", played);
            Assert.Contains("[UI] Canvas/Tips/Text = Not enought resources!", Game.After(played, "[1] SimpleUISlot.Click"));
            Assert.DoesNotContain("BuildResources Foundation", played);
            // The Name text is set right after BuildResources, with a bare \n between the two
            // lines.
            Assert.Contains("[BuildController] -> BuildResources Wall\n[UI] UI/GameCanvas/BuildingUI/Name = Wall", played);
        }

        [Fact]
        public void AcceptPlacesThePartAndTakesItsResourcesCancelNeither()
        {
            using var game = new Game();
            // Cancel leaves all 10 stones and no Foundation(Clone). Accept places it at (0, 0, 4)
            // and takes 4 stones, leaving 6.
            string played = game.Play(Stones + "10", Choose(1), Cancel, Show, "Foundation(Clone) Transform.position",
                Choose(1), Accept, Show, "Foundation(Clone) Transform.position");
            string cancelled = Game.After(played, Cancel);
            Assert.Contains("Count = 10,", cancelled);
            Assert.Contains("[Input] -> No active object Foundation(Clone)", cancelled);
            string accepted = Game.After(played, Accept);
            Assert.Contains("[BuildController] -> Placed Foundation at (0.0, 0.0, 4.0)", accepted);
            Assert.Contains("Count = 6,", accepted);
            Assert.Contains("Foundation(Clone) Transform.position = (0.0, 0.0, 4.0)", accepted);
        }

        [Fact]
        public void TheInventorysBuildPlacesTheConstructionAndTakesTheItemInsteadOfResources()
        {
            using var game = new Game();
            // One item of 15000001 is dropped and built through its inventory action. Its count
            // falls from 1 to 0 while stones stay untouched.
            string played = game.Play("Items Items.Drop 15000001 1", "UI/GameCanvas/Hud HudMenuUIContoller.OpenInventoryMenu",
                "UI/PlayerCanvas/Inventory/Items InventoryUIController.CreateSlots 5",
                "UI/PlayerCanvas/Inventory/Items/Grid/InventorySlot(Clone) SimpleUISlot.Click",
                "UI/PlayerCanvas/Inventory/Items/Grid/InfoSlot(Clone)/Actions/ActionButton(Clone) SimpleUISlot.Click", Accept, Show);
            string accepted = Game.After(played, Accept);
            Assert.Contains("[BuildController] -> Placed Foundation at (0.0, 0.0, 4.0)", accepted);
            Assert.Contains("Id = 15000001, Count = 0,", accepted);
        }

        [Fact]
        public void WallsAndFloorsJoinWhereHeldAndAFloorFallsWithTheWallUnderIt()
        {
            using var game = new Game();
            // The first floor, aimed at (0, 4, 4), joins the foundation but nothing holds it, so
            // Cancel ends that placing. House.Skip(2) then adds only the three walls, since the
            // foundation already stands. After that the same floor is placed.
            string played = game.Play(new[] { Stones + "40", Choose(1), Accept, Choose(3), Stand(0, 5, 0), Accept, Cancel }
                .Concat(House.Skip(2)).Concat(new[] { Choose(3), Stand(0, 5, 0), Accept,
                    "BuildController BuildController.DeleteItem @Wall(Clone)[1]", "Floor(Clone) Transform.position" }).ToArray());
            Assert.Contains("[BuildController] -> Floor joins Foundation(Clone) at (0.0, 4.0, 4.0), cell (-1.0, 4.0, -1.0) from it", played);
            Assert.Contains("[BuildController] -> Nothing holds Floor here", played);
            Assert.Contains("[BuildController] -> Placed Wall at (-2.0, 0.0, 6.0)", played);
            Assert.Contains("[BuildController] -> Placed Floor at (0.0, 4.0, 4.0)", played);
            string deleted = Game.After(played, "DeleteItem");
            // Deleting a wall under the floor moves the floor down from y 4 to y 0, with the
            // warning logged.
            Assert.Contains("Warning: [MatrixManager] Move Floor To Free Position (0.0, 1.0, 0.0)", deleted);
            Assert.Contains("Floor(Clone) Transform.position = (0.0, 0.0, 4.0)", deleted);
        }

        [Fact]
        public void DeletingAPartDropsWhatItHeldBesideItsOwnColumn()
        {
            using var game = new Game();
            // Here the full House is built, then a floor over it.
            string played = game.Play(new[] { Stones + "40" }.Concat(House).Concat(new[] { Choose(3), Stand(0, 5, 0), Accept,
                "BuildController BuildController.DeleteItem @Wall(Clone)[2]", "Floor(Clone) Transform.position",
                "BuildController BuildController.DeleteItem @Foundation(Clone)", "Wall(Clone)[2] Transform.position" }).ToArray());
            Assert.Contains("[Input] -> No active object Floor(Clone)", Game.After(played, "@Wall(Clone)[2]"));
            // Removing Wall(Clone)[2] takes the floor with it. Removing the foundation then leaves
            // the wall placed at (-2, 0, 6) standing 4 lower, at y -4.
            Assert.Contains("Wall(Clone)[2] Transform.position = (-2.0, -4.0, 6.0)", Game.After(played, "@Foundation(Clone)"));
        }

        [Fact]
        public void PlacedPartsComeBackWithTheirGridAfterARestart()
        {
            using var game = new Game();
            string played = game.Play(new[] { Stones + "40" }.Concat(House).Concat(new[] { "SaveController SaveController.SaveAll 1" }).ToArray());
            // The save holds 4 elements: the foundation and its three walls.
            Assert.Contains("[MatrixManager] -> Elements Count: 4", played);

            string restart = game.Play("Wall(Clone)[3] Transform.position", Choose(3), Stand(0, 5, 0), Accept);
            Assert.Contains("[MatrixManager] -> LOADING DATA: 4", restart);
            // After the restart, the 4 saved elements load and the third wall is back at (-2, 0,
            // 6). A floor can still be placed on top, so the grid links are restored too.
            Assert.Contains("Wall(Clone)[3] Transform.position = (-2.0, 0.0, 6.0)", restart);
            Assert.Contains("[BuildController] -> Placed Floor at (0.0, 4.0, 4.0)", restart);
        }

        [Fact]
        public void LoadingASaveWhilePartsStandPutsThemUpOnce()
        {
            using var game = new Game();
            // SetServer loads the save while the foundation already stands. No second
            // Foundation(Clone) appears.
            string played = game.Play(Stones + "40", Choose(1), Accept, "SaveController SaveController.SaveAll 1",
                "Canvas/ServerChoose ServerChooseUIController.SetServer 1", "Foundation(Clone)[2] Transform.position");
            Assert.Contains("[MatrixManager] -> LOADING DATA: 1", played);
            Assert.Contains("[Input] -> No active object Foundation(Clone)[2]", played);
        }

        [Fact]
        public void RewrittenCarcassDotsAreWhereTheMarkersAre()
        {
            using var game = new Game();
            string played = game.Play(Stones + "10", Choose(1), Accept, Choose(2), Cancel, "BuildEditor/Foundation CarcassDataCreator.Set", Choose(2));
            string before = Game.After(played, Accept);
            // Before CarcassDataCreator.Set, the wall chosen after the foundation joins nothing.
            // After it, the wall joins at (1, 0, 4), cell (1, 0, 0).
            Assert.DoesNotContain("joins", before.Substring(0, before.IndexOf("> BuildEditor")));
            Assert.Contains("[BuildController] -> Wall joins Foundation(Clone) at (1.0, 0.0, 4.0), cell (1.0, 0.0, 0.0) from it",
                Game.After(played, "CarcassDataCreator.Set"));
        }
    }
}
