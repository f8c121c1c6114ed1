using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace alvivia.Tests
{
    public class LevelTests
    {
        [Fact]
        public void ClearingEveryToyBringsTheNextLevelAndLevelFiveLeavesTheRoom()
        {
            Game1 game = Play.Start(false);
            List<BasicModel> models = Play.List<BasicModel>(game.modelManager, "models");
            List<Furniture> furniture = Play.List<Furniture>(game.modelManager, "furniture");
            // Level 1: the tethered toys and planets, the room's toys and its furniture.
            Assert.Equal(24, models.Count);
            Assert.Equal(7, furniture.Count);

            Game1.level = 4;
            models.Clear();
            Play.Frame(game);
            Assert.Equal(Game1.GameState.NEXTLEVEL, game.currentGameState);
            Assert.Equal(5, Game1.level);
            Assert.False(game.roomExists);
            Assert.Equal(15, models.Count);
            Assert.Empty(furniture);
            Assert.Equal(-1, Game1.planeSpeed);

            // Past -3 the planes speed up by half a step a level.
            Game1.planeSpeed = -3;
            models.Clear();
            game.ChangeGameState(Game1.GameState.PLAY);
            Play.Frame(game);
            Assert.Equal(6, Game1.level);
            Assert.Equal(-3.5f, Game1.planeSpeed);
            Assert.Equal(16, models.OfType<MassEnemy>().Count());
            Assert.Empty(Play.List<BasicModel>(game.modelManager, "tethers"));
        }

        [Fact]
        public void MassesPullOnEachOtherAndAreHeldNearTheMiddle()
        {
            Game1 game = Play.Start(false);
            List<BasicModel> models = Play.List<BasicModel>(game.modelManager, "models");
            models.Clear();
            MassEnemy mass = new MassEnemy(Play.Model(game), Matrix.Identity, 1, game);
            models.Add(mass);

            // A far mass adds twice its direction over the squared distance.
            models.Add(new MassEnemy(Play.Model(game), Matrix.CreateTranslation(10, 0, 0), 1, game));
            Assert.Equal(new Vector3(0.02f, 0, 0), game.modelManager.EnforceGravity(mass));
            // Near ones (under about 3.16 away) push it back by their offset over half the squared
            // distance, each on its own.
            models.Add(new MassEnemy(Play.Model(game), Matrix.CreateTranslation(0, 2, 0), 1, game));
            models.Add(new MassEnemy(Play.Model(game), Matrix.CreateTranslation(0, 0, 2), 1, game));
            Assert.Equal(new Vector3(0.02f, -1, -1), game.modelManager.EnforceGravity(mass));

            // Beyond radius 15 a mass is drawn 0.5% of the way back to the middle; its speed is
            // held to 0.8.
            mass.position = new Vector3(0, 0, 16);
            mass.velocityVector = new Vector3(0, 0, 2);
            mass.Update();
            Assert.Equal(18 * 0.995f, mass.position.Z, 4);
            Assert.Equal(0.8f, mass.velocityVector.Length(), 4);
        }
    }
}
