/*
 * Moves a spinning model through space, driven by an acceleration that the game's model manager
 * supplies, and steers it back toward the origin when it strays. Construction reads the start
 * position from the world matrix and picks a random velocity and spin rate. UpdateGravity stores
 * the acceleration, and the next Update adds it into velocity before moving the model, capping its
 * speed and pulling it inward. GetWorld combines the accumulated spin with the translation-only
 * world matrix. Planet instances may also fire missiles at random.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace alvivia
{
    public class MassEnemy : BasicModel
    {
        private Quaternion rotation;
        /// <summary>
        /// Static, so every instance shares one generator.
        /// </summary>
        static private Random random = new Random();
        public Game1 game;
        Vector3 accelVector;
        public float rotX;
        public float rotY;
        public float dRotX;
        public float dRotY;

        public override bool FireMissile()
        {
            // Next(0, 100) yields 0 to 99, so each call has a 1 in 100 chance of firing, and only
            // for planets.
            return random.Next(0, 100) == 47 && isPlanet;
        }

        /* Responsible for setting position, rotation, and scale*/
        public MassEnemy(Model m, Matrix w, float s, Game1 game)
            : base(m, w, s)
        {
            Vector3 v_Scale;
            world.Decompose(out v_Scale, out rotation, out position);
            this.game = game;
            velocityVector = new Vector3((float)random.NextDouble(), (float)random.NextDouble(), (float)random.NextDouble());
            velocityVector *= .3f;
            accelVector = new Vector3(0, 0, 0);
            // Normalizing after the 0.3 scaling leaves a speed of exactly 0.1, in a direction
            // whose components are all non-negative.
            velocityVector.Normalize();
            velocityVector *= .1f;
            flagged = false;
            // Spin rates fall in [0, 0.02) radians per frame on each axis.
            dRotX = (float)random.NextDouble()/50;
            dRotY = (float)random.NextDouble()/50;
        }
        public MassEnemy(string n, Model m, Matrix w, float s, Game1 game)
            : base(n, m, w, s)
        {
            Vector3 v_Scale;
            world.Decompose(out v_Scale, out rotation, out position);
            this.game = game;
            // This constructor does not normalize, so the starting speed ranges up to about 0.52
            // (0.3 times the square root of 3).
            velocityVector = new Vector3((float)random.NextDouble(), (float)random.NextDouble(), (float)random.NextDouble());
            velocityVector *= .3f;
            accelVector = new Vector3(0, 0, 0);
            flagged = false;
            dRotX = (float)random.NextDouble() / 50;
            dRotY = (float)random.NextDouble() / 50;
        }
        /* This is the function that is called each frame to update the model, such as adjusting its 
        * rotation and position */
        public override void Update()
        {
            rotX += dRotX;
            rotY += dRotY;
            velocityVector += .01f * accelVector;

            position += velocityVector;

            Vector3 toCenter = -position;
            if (position.Length() > 15f)
            {
                // Beyond radius 15 the position itself moves 0.5% of the way to the origin each
                // frame, so (20,0,0) becomes (19.9,0,0).
                position += 0.005f * toCenter;
            }
            if (velocityVector.Length() > .8f)
            {
                velocityVector.Normalize();
                velocityVector *= .8f;
            }
            // Past 20 units on an axis, velocity is nudged against the whole position vector. Each
            // out-of-range axis adds another nudge, so at (25,25,0) the velocity loses twice
            // 0.000001 times the position.
            float barrier = 20f;
            if (position.X > barrier)
            {
                velocityVector -= 0.000001f * position;
            }
            else if (position.X < -barrier)
            {
                velocityVector -= 0.000001f * position;
            }
            if (position.Y > barrier)
            {
                velocityVector -= 0.000001f * position;
            }
            else if (position.Y < -barrier)
            {
                velocityVector -= 0.000001f * position;
            }
            if (position.Z > barrier)
            {
                velocityVector -= 0.000001f * position;
            }
            else if (position.Z < -barrier)
            {
                velocityVector -= 0.000001f * position;
            }

            // A translation-only world drops the rotation and scale decomposed in the constructor;
            // the spin is applied later in GetWorld.
            world = Matrix.CreateTranslation(position);
        }
        public override void UpdateGravity()
        {
            // The stored acceleration only affects motion on the next Update call.
            accelVector = game.modelManager.EnforceGravity(this);
            flagged = false;
        }

        public override Matrix GetWorld()
        {
            return Matrix.CreateFromYawPitchRoll(rotY, rotX, 0) * world;
        }

    }
}
