/*
 * Tests what a hit does. Play.Toys replaces the level's toys with the given ones plus one far off,
 * so the level does not end. Play.Shoot fires from just beside a toy and runs the frame. The tests
 * then look at the manager's private lists of models, shots, tethers, asteroids and power-ups, and
 * at each player's score and speeds. The helper's name argument chooses a named toy's effect; an
 * empty name makes a plain toy.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace alvivia.Tests
{
    public class ShootTests
    {
        static Enemy Toy(Game1 game, string name, Vector3 position)
        {
            return new Enemy(name, Play.Model(game), Matrix.CreateTranslation(position), 1);
        }

        [Fact]
        public void AShotThatHitsAToyRemovesItAndScoresAndSpeedsUpItsShooter()
        {
            Game1 game = Play.Start(false);
            Enemy toy = Toy(game, "", new Vector3(5, 15, 0));
            Play.Toys(game, toy);
            Play.Shoot(game, game.controller1, toy);

            Assert.DoesNotContain(toy, Play.List<BasicModel>(game.modelManager, "models"));
            Assert.Empty(Play.List<Bullet>(game.modelManager, "shots"));
            Assert.Equal(10, game.playerScore[0]);
            // From a start of 1200 and 0.75, a hit by player one multiplies fireDelay by 0.98,
            // turnSpeed by 1.025 and gameSpeed by 1.015.
            Assert.Equal(1200 * 0.98f, game.controller1.fireDelay, 2);
            Assert.Equal(0.75f * 1.025f, game.controller1.turnSpeed, 4);
            Assert.Equal(0.75f * 1.015f, game.controller1.gameSpeed, 4);
            Assert.Equal(0, game.playerScore[1]);
        }

        [Fact]
        public void PlayerTwosHitsScoreForPlayerTwoWithHalfTheSpeedUp()
        {
            Game1 game = Play.Start(true);
            Enemy toy = Toy(game, "", new Vector3(5, 15, 0));
            Play.Toys(game, toy);
            game.controller2.fireDelay = 250;
            Play.Shoot(game, game.controller2, toy);

            Assert.Equal(10, game.playerScore[1]);
            Assert.Equal(0, game.playerScore[0]);
            // fireDelay at or below 300 stops the fire and turn speed-ups, not the game speed.
            Assert.Equal(250, game.controller2.fireDelay);
            Assert.Equal(0.75f, game.controller2.turnSpeed);
            Assert.Equal(0.75f * 1.015f, game.controller2.gameSpeed, 4);

            toy = Toy(game, "", new Vector3(5, 15, 0));
            Play.Toys(game, toy);
            game.controller2.fireDelay = 1000;
            Play.Shoot(game, game.controller2, toy);
            Assert.Equal(20, game.playerScore[1]);
            // For player two, fireDelay falls by 1% and turnSpeed rises by 1.25%, half of player
            // one's 2% and 2.5% steps.
            Assert.Equal(1000 * 0.99f, game.controller2.fireDelay, 2);
            Assert.Equal(0.75f * 1.0125f, game.controller2.turnSpeed, 4);
        }

        [Fact]
        public void NamedToysSetOffTheirOwnEffects()
        {
            Game1 game = Play.Start(false);
            List<BasicModel> models = Play.List<BasicModel>(game.modelManager, "models");
            List<ProjectileEnemy> asteroids = Play.List<ProjectileEnemy>(game.modelManager, "asteroids");

            // The trash can lets two planes out from level 3 on.
            Game1.level = 2;
            Enemy trashcan = Toy(game, "trashcan", new Vector3(6.6f, 2, -19));
            Play.Toys(game, trashcan);
            Play.Shoot(game, game.controller1, trashcan);
            // At level 2 the trash can releases nothing, so only the far toy is left.
            Assert.Single(models);
            Game1.level = 3;
            trashcan = Toy(game, "trashcan", new Vector3(6.6f, 2, -19));
            Play.Toys(game, trashcan);
            Play.Shoot(game, game.controller1, trashcan);
            Assert.Equal(2, models.OfType<FlyingEnemy>().Count());

            // Planets burst into asteroids only outside the room: 3 for an earth, 4 for a jupiter.
            Enemy earth = Toy(game, "earth", new Vector3(5, 15, 0));
            Play.Toys(game, earth);
            Play.Shoot(game, game.controller1, earth);
            // With the room present, a shot earth leaves no asteroids.
            Assert.Empty(asteroids);
            game.roomExists = false;
            earth = Toy(game, "earth", new Vector3(5, 15, 0));
            Enemy jupiter = Toy(game, "jupiter", new Vector3(5, -15, 0));
            Play.Toys(game, earth, jupiter);
            Play.Shoot(game, game.controller1, earth);
            Assert.Equal(3, asteroids.Count);
            Play.Shoot(game, game.controller1, jupiter);
            // 3 asteroids from the earth plus 4 from the jupiter make 7.
            Assert.Equal(7, asteroids.Count);

            // The clock freezes the toys.
            Enemy clock = Toy(game, "Clock", new Vector3(-4, 7.4f, -18.8f));
            Play.Toys(game, clock);
            Play.Shoot(game, game.controller1, clock);
            Assert.Equal(Game1.GameState.FREEZE, game.currentGameState);
        }

        [Fact]
        public void AShotToyTakesItsOwnTetherWithIt()
        {
            Game1 game = Play.Start(false);
            List<BasicModel> models = Play.List<BasicModel>(game.modelManager, "models");
            List<BasicModel> tethers = Play.List<BasicModel>(game.modelManager, "tethers");
            Enemy earth = Toy(game, "earth", new Vector3(5, 15, 0));
            Enemy plane = Toy(game, "", new Vector3(5, -15, 0));
            models.Clear();
            models.AddRange(new BasicModel[] { earth, plane, Toy(game, "", new Vector3(0, 100, 0)) });
            tethers.Clear();
            // Each tether shares its toy's world matrix. Shooting the earth removes only the
            // tether whose world matches the earth's.
            tethers.Add(new BasicModel(Play.Model(game), earth.world, 1));
            tethers.Add(new BasicModel(Play.Model(game), plane.world, 1));

            Play.Shoot(game, game.controller1, earth);
            Assert.Equal(plane.world, Assert.Single(tethers).world);
            Play.Shoot(game, game.controller1, plane);
            Assert.Empty(tethers);
        }

        [Fact]
        public void AKillSometimesDropsOneOfTheFivePowerUps()
        {
            Game1 game = Play.Start(false);
            List<PowerUp> powerUps = Play.List<PowerUp>(game.modelManager, "powerUps");
            for (int i = 0; i < 200; i++)
            {
                game.modelManager.DropPowerUp(Matrix.CreateTranslation(5, 15, 0), Play.Time);
            }
            // At level 1, five in eleven kills drop one.
            Assert.InRange(powerUps.Count, 50, 130);
            string[] kinds = { "speed", "health", "guns", "shield", "hourglass" };
            Assert.All(powerUps, powerUp => Assert.Contains(powerUp.name, kinds));
            // Every dropped power-up is one of the five kinds, and all five appear.
            Assert.Equal(kinds.Length, powerUps.Select(powerUp => powerUp.name).Distinct().Count());
        }

        [Fact]
        public void NoMoreThanThirtyShotsFlyAndEachExpiresAfterItsLifeSpan()
        {
            Game1 game = Play.Start(false);
            Play.Toys(game);
            List<Bullet> shots = Play.List<Bullet>(game.modelManager, "shots");
            for (int i = 0; i < 35; i++)
            {
                game.modelManager.AddBullet(Vector3.Zero, 1000, game.PlayerOne);
            }
            // Of the 35 shots added, only 30 are kept.
            Assert.Equal(30, shots.Count);

            // Born at 1000 ms, the shots live while no more than 2000 ms have passed.
            while (Play.Time < 3000)
            {
                // After Play.Start the clock reads 1016 ms, and 124 frames of 16 ms bring it to
                // exactly 3000 ms.
                Play.Frame(game);
            }
            Assert.Equal(30, shots.Count);
            Play.Frame(game);
            // One frame later some shots are gone but not all.
            Assert.InRange(shots.Count, 1, 29);
            for (int i = 0; i < 5; i++)
            {
                Play.Frame(game);
            }
            Assert.Empty(shots);
        }
    }
}
