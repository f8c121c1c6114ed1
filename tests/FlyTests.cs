/*
 * Checks player one's flight: drag on velocity, thrust and strafe turned by the craft's rotation,
 * the room's walls and furniture, and the wrap-around of open space once the room is gone. Each
 * test starts a single-player game, then steps a frame with Play.Frame or calls MoveForward
 * directly.
 */
using Microsoft.Xna.Framework;
using Xunit;

namespace alvivia.Tests
{
    public class FlyTests
    {
        static void Near(Vector3 expected, Vector3 actual)
        {
            // Float arithmetic makes exact equality too strict, so vectors count as equal within
            // 1e-4.
            Assert.True(Vector3.Distance(expected, actual) < 1e-4f, "expected " + expected + ", was " + actual);
        }

        [Fact]
        public void TheCraftFliesOnWithItsVelocityLessDrag()
        {
            Game1 game = Play.Start(false);
            Vector3 start = game.controller1.playerPosition;
            game.controller1.velVector = new Vector3(1, 0, 0);
            Play.Frame(game);
            // A 16 ms frame at turnSpeed 0.75 moves the craft 0.024 of its velocity.
            Near(new Vector3(0.99f, 0, 0), game.controller1.velVector);
            Near(start + new Vector3(0.99f * 0.024f, 0, 0), game.controller1.playerPosition);
        }

        [Fact]
        public void ThrustAndStrafeFollowTheCraftsHeading()
        {
            Game1 game = Play.Start(false);
            Controller controller = game.controller1;
            controller.playerPosition = new Vector3(0, 15, 0);
            controller.playerRotation = Quaternion.CreateFromAxisAngle(Vector3.Up, MathHelper.PiOver2);
            controller.thrustAmount = 0.1f;
            controller.horzStrafe = 0.05f;
            controller.MoveForward(2, game.model1);
            // Turned a quarter about up, forward (local -Z) is -X and local X is -Z.
            Near(new Vector3(-0.099f, 0, -0.0495f), controller.velVector);
            Near(new Vector3(-0.198f, 15, -0.099f), controller.playerPosition);
        }

        [Fact]
        public void RoomWallsClampAndReflectTheCraftAtTheCostOfDamageOrTheShield()
        {
            Game1 game = Play.Start(false);
            Controller controller = game.controller1;
            int puffs = Play.List<ParticleVertex>(game.explosionParticles, "particles").Count;

            // Beyond the right wall and below the floor at once, so both bounces happen in one
            // call.
            controller.playerPosition = new Vector3(35, 0.5f, 0);
            controller.velVector = new Vector3(1, -1, 0);
            controller.MoveForward(0, game.model1);
            Assert.Equal(new Vector3(30, 1.3f, 0), controller.playerPosition);
            Near(new Vector3(-0.99f, 0.99f, 0), controller.velVector);
            // Half the speed after each bounce, on the floor and then the right wall.
            Assert.Equal(1.4f, controller.playerDamage, 3);
            // Each bounce adds one explosion particle.
            Assert.Equal(puffs + 2, Play.List<ParticleVertex>(game.explosionParticles, "particles").Count);

            game.model1.shielded = true;
            // Past the back wall at Z -23, the craft is clamped to -22.5, and the shield is used
            // instead of damage.
            controller.playerPosition = new Vector3(0, 15, -23);
            controller.MoveForward(0, game.model1);
            Assert.Equal(-22.5f, controller.playerPosition.Z);
            Assert.False(game.model1.shielded);
            Assert.Equal(1.4f, controller.playerDamage, 3);
        }

        [Fact]
        public void FurnitureInTheRoomPushesTheCraftBack()
        {
            Game1 game = Play.Start(false);
            Controller controller = game.controller1;
            // Inside the dresser's box.
            controller.playerPosition = new Vector3(25, 10, 0);
            controller.velVector = new Vector3(2, 0, 0);
            controller.MoveForward(1, game.model1);
            // A velocity of 2 becomes 1.98 after drag. The dresser reverses it to -0.99, so the
            // craft ends 0.99 short of the full move. The damage of 0.495 is half that reversed
            // speed.
            Near(new Vector3(-0.99f, 0, 0), controller.velVector);
            Near(new Vector3(25 + 1.98f - 0.99f, 10, 0), controller.playerPosition);
            Assert.Equal(0.495f, controller.playerDamage, 4);

            // Without the room, the furniture is gone too, so the same spot neither moves the
            // craft nor costs damage.
            game.roomExists = false;
            controller.playerPosition = new Vector3(25, 10, 0);
            controller.velVector = Vector3.Zero;
            controller.MoveForward(1, game.model1);
            Assert.Equal(new Vector3(25, 10, 0), controller.playerPosition);
            Assert.Equal(0.495f, controller.playerDamage, 4);
        }

        [Fact]
        public void OutsideTheRoomSpaceWrapsAtThreeHundred()
        {
            Game1 game = Play.Start(false);
            game.roomExists = false;
            // Past 300 on an axis, the position jumps to the opposite side, from 301 to -300 and
            // from -301 to 300. An axis at 299 stays put, and there is no damage.
            game.controller1.playerPosition = new Vector3(301, -301, 299);
            game.controller1.MoveForward(0, game.model1);
            Assert.Equal(new Vector3(-300, 300, 299), game.controller1.playerPosition);
            Assert.Equal(0, game.controller1.playerDamage);
        }
    }
}
