/*
 * A spinning pickup whose name picks its effect. Update turns it 0.013 radians about Z and Y on
 * every call. Apply raises turnSpeed while it is under 3.6, takes 2.5 off the damage down to 0, or
 * lowers fireDelay by 2% while it is above 300. It can also shield the model or set the model
 * manager's stopClock, and an unknown name does nothing.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace alvivia
{
    class PowerUp : BasicModel
    {
        Matrix rotation = Matrix.Identity;
        float rot;
        Random random = new Random();
        public double bornTime;
        public Game1 game;

        public PowerUp(Model m, Matrix w, float s,double bt, string n, Game1 game)
            : base(m, w, s)
        {
            bornTime = bt;
            name = n;
            this.game = game;
        }

        public override void Update()
        {
            rot = 0.013f;
            rotation = Matrix.CreateRotationZ(rot) * Matrix.CreateRotationY(rot);
            // The rotation is multiplied on the left, so the pickup spins about its own origin and
            // keeps its place.
            world = rotation * world;
        }

        public override Matrix GetWorld()
        {
            return world;
        }

        public void Apply(Controller controller,PlayerModel playerModel)
        {
            switch (name)
            {
                case "speed":
                    // From the reset value 0.75, it takes about 57 pickups to reach the 3.6 cap.
                    if (controller.turnSpeed < 3.6)
                    {
                        controller.turnSpeed += 0.05f;
                        game.PlayCue("accel");
                    }
                    break;
                case "health":
                    controller.playerDamage -= 2.5f;
                    if (controller.playerDamage < 0)
                        controller.playerDamage = 0;
                    break;
                case "guns":
                    // From 1200, about 69 pickups bring the delay below 300, after which it stops
                    // falling.
                    if (controller.fireDelay > 300)
                    {
                        controller.fireDelay *= 0.98f;
                        game.PlayCue("shotgun");
                    }
                    break;
                case "shield":
                    playerModel.shielded = true;
                    break;
                case "hourglass":
                    game.modelManager.stopClock = true;       
                    break;
            }
        }
    }
}
