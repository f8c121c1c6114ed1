/*
 * Tests power-ups in two ways. Some are placed in the manager's private powerUps list and left to
 * the frame loop, which handles pickup and expiry. Others are applied straight to controller1 and
 * model1 to check each kind's effect and its limit. The helper builds a power-up from a name, a
 * position and a birth time.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Xunit;

namespace alvivia.Tests
{
    public class PowerUpTests
    {
        static PowerUp PowerUp(Game1 game, string name, Vector3 position, double bornTime)
        {
            return new PowerUp(Play.Model(game), Matrix.CreateTranslation(position), 1, bornTime, name, game);
        }

        [Fact]
        public void ACraftPicksUpAPowerUpWhileAnUntouchedOneExpires()
        {
            Game1 game = Play.Start(false);
            List<PowerUp> powerUps = Play.List<PowerUp>(game.modelManager, "powerUps");
            game.controller1.playerDamage = 3;
            powerUps.Add(PowerUp(game, "health", new Vector3(-20, 20, 15), Play.Time));
            // Only this power-up, 3 units from the craft, is picked up; the far one stays in the
            // list.
            powerUps.Add(PowerUp(game, "health", game.controller1.playerPosition + new Vector3(3, 0, 0), Play.Time));
            Play.Frame(game);
            Assert.Single(powerUps);
            // The health pickup takes 2.5 off the damage: 3 becomes 0.5.
            Assert.Equal(0.5f, game.controller1.playerDamage);

            // Ageing it by a full life span makes the next frame remove it with no effect on the
            // craft.
            powerUps[0].bornTime -= game.modelManager.powerUpLifeSpan;
            Play.Frame(game);
            Assert.Empty(powerUps);
            Assert.Equal(0.5f, game.controller1.playerDamage);
        }

        [Fact]
        public void EachPowerUpDoesItsOwnThingWithinItsLimits()
        {
            Game1 game = Play.Start(false);
            Controller controller = game.controller1;

            PowerUp(game, "speed", Vector3.Zero, 0).Apply(controller, game.model1);
            Assert.Equal(0.8f, controller.turnSpeed, 4);
            controller.turnSpeed = 3.65f;
            PowerUp(game, "speed", Vector3.Zero, 0).Apply(controller, game.model1);
            // At 3.65, speed no longer raises turnSpeed.
            Assert.Equal(3.65f, controller.turnSpeed);

            controller.playerDamage = 1;
            PowerUp(game, "health", Vector3.Zero, 0).Apply(controller, game.model1);
            // Health takes damage of 1 down to 0, not below it.
            Assert.Equal(0, controller.playerDamage);

            PowerUp(game, "guns", Vector3.Zero, 0).Apply(controller, game.model1);
            // guns takes fireDelay from 1200 to 1176, that is 1200 × 0.98. At 300 it leaves the
            // value unchanged.
            Assert.Equal(1176, controller.fireDelay, 2);
            controller.fireDelay = 300;
            PowerUp(game, "guns", Vector3.Zero, 0).Apply(controller, game.model1);
            Assert.Equal(300, controller.fireDelay);

            PowerUp(game, "shield", Vector3.Zero, 0).Apply(controller, game.model1);
            Assert.True(game.model1.shielded);

            PowerUp(game, "hourglass", Vector3.Zero, 0).Apply(controller, game.model1);
            Assert.True(game.modelManager.stopClock);
        }
    }
}
