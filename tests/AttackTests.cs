/*
 * Checks, through the game's own update loop, how each kind of attack hurts player one. It covers
 * missiles capped by level, missile homing and wall bursts, enemy shots spaced 300 ms apart,
 * asteroids, and touching a toy. Each test starts a single-player game with Play.Start(false) and
 * steps frames with Play.Frame. The common rule is that a hit costs damage unless the craft is
 * shielded; a shielded hit uses up the shield and leaves damage unchanged.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace alvivia.Tests
{
    public class AttackTests
    {
        [Fact]
        public void PlanetsLaunchMissilesThatHomeAndCostAPlayerOneDamage()
        {
            Game1 game = Play.Start(false);
            Play.Toys(game);
            List<Missile> missiles = Play.List<Missile>(game.modelManager, "missiles");
            game.controller1.playerPosition = new Vector3(20, 15, 0);

            // Up to one missile fewer than the level number flies at once.
            game.modelManager.AddMissile(Play.Time, Matrix.CreateTranslation(0, 15, 0), Quaternion.Identity);
            // At level 1, the cap allows no missile at all.
            Assert.Empty(missiles);
            Game1.level = 3;
            for (int i = 0; i < 3; i++)
            {
                // Launched 0.5 from the craft at X 20, so each missile reaches it on the next
                // frame. Level 3 lets two of the three requests through.
                game.modelManager.AddMissile(Play.Time, Matrix.CreateTranslation(20.5f, 15, 0), Quaternion.Identity);
            }
            Assert.Equal(2, missiles.Count);

            // One missile bursts on the craft each frame.
            Play.Frame(game);
            Assert.Single(missiles);
            Assert.Equal(1, game.controller1.playerDamage);
            // The second missile meets the shield, so the shield goes and damage stays at 1.
            game.model1.shielded = true;
            Play.Frame(game);
            Assert.Empty(missiles);
            Assert.False(game.model1.shielded);
            Assert.Equal(1, game.controller1.playerDamage);
        }

        [Fact]
        public void AMissileTurnsTowardsItsTargetAndExplodesOnTheRoomsWalls()
        {
            Game1 game = Play.Start(false);
            Game1.level = 5;
            game.controller1.playerPosition = new Vector3(25, 15, 0);
            // Built directly, outside the model manager's list.
            Missile missile = new Missile(Play.Model(game), Matrix.CreateTranslation(-15, 15, 0), 1, game, 0);
            Vector3 before = missile.position;
            // After 400 updates, the heading of the last step must point within about 26 degrees
            // of the target, since the dot product is over 0.9.
            for (int i = 0; i < 400; i++)
            {
                before = missile.position;
                missile.Update();
            }
            Vector3 heading = Vector3.Normalize(missile.position - before);
            Vector3 toTarget = Vector3.Normalize(game.controller1.playerPosition - missile.position);
            Assert.True(Vector3.Dot(heading, toTarget) > 0.9f, heading + " towards " + toTarget);
            Assert.False(missile.exploding);

            // One update at X 27 sets exploding and puts the missile back at X 26.
            missile.position = new Vector3(27, 15, 0);
            missile.Update();
            Assert.True(missile.exploding);
            Assert.Equal(26, missile.position.X);
        }

        [Fact]
        public void AnEnemyCraftIsDrawnWhereItsModelsBonesPutIt()
        {
            Game1 game = Play.Start(false);
            Model model = Play.Model(game);
            // The root bone lifts the mesh by 1, so a world at (5, 15, 0) should reach the effect
            // as (5, 16, 0).
            model.Root.Transform = Matrix.CreateTranslation(0, 1, 0);
            FlyingEnemy enemy = new FlyingEnemy(model, Matrix.CreateTranslation(5, 15, 0), 1, game);
            enemy.Draw(game.camera);
            Assert.Equal(Matrix.CreateTranslation(5, 16, 0), ((BasicEffect)model.Meshes[0].Effects[0]).World);
        }

        [Fact]
        public void EnemyShotsComeAtMostEvery300msAndCostOneDamageUnlessShielded()
        {
            Game1 game = Play.Start(false);
            Play.Toys(game);
            List<Bullet> shots = Play.List<Bullet>(game.modelManager, "shots");
            // The shot starts 1 unit from the craft, so in one frame it is fired, hits and is
            // gone, and the queue flag is cleared.
            game.enemyBulletOrigin = game.controller1.playerPosition + new Vector3(1, 0, 0);
            game.enemyBulletQued = true;
            Play.Frame(game);
            Assert.False(game.enemyBulletQued);
            Assert.Equal(Play.Time, game.enemyBulletBornTime);
            Assert.Empty(shots);
            Assert.Equal(1, game.controller1.playerDamage);

            game.model1.shielded = true;
            game.enemyBulletOrigin = game.controller1.playerPosition;
            game.enemyBulletQued = true;
            // A second request less than 300 ms after the first stays queued.
            Play.Frame(game);
            Assert.True(game.enemyBulletQued);
            // Moving the last birth 300 ms back lets the queued shot fire on the next frame, where
            // it takes the shield.
            game.enemyBulletBornTime -= 300;
            Play.Frame(game);
            Assert.False(game.enemyBulletQued);
            Assert.False(game.model1.shielded);
            Assert.Equal(1, game.controller1.playerDamage);
        }

        [Fact]
        public void AsteroidsCostOneDamageUnlessShielded()
        {
            Game1 game = Play.Start(false);
            List<ProjectileEnemy> asteroids = Play.List<ProjectileEnemy>(game.modelManager, "asteroids");
            for (int i = 0; i < 2; i++)
            {
                ProjectileEnemy asteroid = new ProjectileEnemy(Play.Model(game), Matrix.CreateTranslation(game.controller1.playerPosition), 1, Quaternion.Identity, Play.Time, game);
                // A long life keeps both asteroids from expiring, so only hits remove them, one
                // per frame.
                asteroid.lifeSpan = 10000;
                asteroids.Add(asteroid);
            }
            Play.Frame(game);
            Assert.Single(asteroids);
            Assert.Equal(1, game.controller1.playerDamage);
            game.model1.shielded = true;
            Play.Frame(game);
            Assert.Empty(asteroids);
            Assert.False(game.model1.shielded);
            Assert.Equal(1, game.controller1.playerDamage);
        }

        [Fact]
        public void TouchingAToyPushesTheCraftAwayAndCostsDamageAtMostOnceASecond()
        {
            Game1 game = Play.Start(false);
            Play.Toys(game, new Enemy(Play.Model(game), Matrix.CreateTranslation(5, 15, 0), 1));
            // The craft sits 1.2 below the toy, and one frame pushes it down to between Y 13 and
            // 13.55, sets its velocity to (0, -2, 0) and costs 0.2.
            game.controller1.playerPosition = new Vector3(5, 13.8f, 0);
            Play.Frame(game);
            Assert.InRange(game.controller1.playerPosition.Y, 13, 13.55f);
            Assert.Equal(new Vector3(0, -2, 0), game.controller1.velVector);
            Assert.Equal(0.2f, game.controller1.playerDamage, 4);

            game.controller1.playerPosition = new Vector3(5, 13.8f, 0);
            // A second touch within the second costs nothing more.
            Play.Frame(game);
            Assert.Equal(0.2f, game.controller1.playerDamage, 4);

            game.model1.shielded = true;
            // Setting the last hit 1000 ms back allows another hit, which takes the shield instead
            // of damage.
            game.modelManager.modelsLastCollisionWithOne -= 1000;
            game.controller1.playerPosition = new Vector3(5, 13.8f, 0);
            Play.Frame(game);
            Assert.False(game.model1.shielded);
            Assert.Equal(0.2f, game.controller1.playerDamage, 4);
        }
    }
}
