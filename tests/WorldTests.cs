using System.Globalization;
using System.Linq;
using Xunit;

namespace Tests
{
    public class WorldTests
    {
        [Fact]
        public void GrassHidesWhileARockOnTheGroundLayerOverlapsItAndShowsWhenItLeaves()
        {
            using var game = new Game();
            string played = game.Play("Rock Transform.position=(0, 0.5, 0)", "wait 1.5", "Spot CheckCollider.Count", "Spot/Grass Transform.position",
                "Rock Transform.position=(0, 5, 0)", "wait 1.5", "Spot CheckCollider.Count", "Spot/Grass Transform.name");
            string hidden = Game.After(played, "wait 1.5"), shown = Game.After(hidden, "wait 1.5");
            Assert.Contains("Spot CheckCollider.Count = 1", hidden);
            Assert.Contains("[Input] -> No active object Spot/Grass", hidden);
            Assert.Contains("Spot CheckCollider.Count = 0", shown);
            Assert.Contains("Spot/Grass Transform.name = Grass", shown);
        }

        [Fact]
        public void ZoneHoldsPointsInsideItsBoundsAndGivesRandomPositionsInside()
        {
            using var game = new Game();
            string played = game.Play("Zone GameZone.Check (20, 1, 20)", "Zone GameZone.Check (0, 0, 0)", "Zone GameZone.GetRandomPosition");
            Assert.Contains("GameZone.Check (20, 1, 20) = True", played);
            Assert.Contains("GameZone.Check (0, 0, 0) = False", played);
            string position = Game.After(played, "GetRandomPosition").Split('(', ')')[1];
            float[] p = position.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            Assert.InRange(p[0], 18f, 22f);
            Assert.InRange(p[1], 0f, 2f);
            Assert.InRange(p[2], 18f, 22f);
        }
    }
}
