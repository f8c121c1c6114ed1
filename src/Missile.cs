/*
 * Models a homing missile that steers toward one player's position, trails smoke, and is flagged
 * as exploding when it reaches the room bounds. The constructor picks the target and starting
 * orientation from the spawn matrix. Each Update then blends a small random wobble and a pull
 * toward the target into the orientation, advances the position along it, clamps it to the room,
 * and rebuilds the world matrix that Draw and GetWorld use.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace alvivia
{
    class Missile : BasicModel
    {
        Vector3 velVector;
        private Vector3 ScaleVector3;
        private Game1 game;
        /// <summary>
        /// Shared by every missile, so all of them draw from a single random sequence.
        /// </summary>
        private static Random random = new Random();
        public float missileSpeed = 4.0f;
        Controller target;
        public double bornTime;
        public bool exploding;
        Quaternion direction;
        float yaw = 0;
        float pitch = 0;
        float roll = 0;
        /// <summary>
        /// Wobble angles; yaw and pitch accumulate across updates and decay by 0.98 each frame, so
        /// they stay small (about ±0.05 radians at most).
        /// </summary>
        float dYaw, dPitch;


        public Missile(Model m, Matrix w, float s, Game1 game, double bornTime)
            : base(m, w, s)
        {

            this.game = game;
            // In two-player games each player has an even chance of being chosen; otherwise player
            // one is always the target.
            if (random.NextDouble() < 0.50 && game.twoPlayer)
            {
                target = game.controller2;
            }
            else
            {
                target = game.controller1;
            }

            // Splits the spawn matrix into scale, rotation and position, then overwrites the
            // rotation's X, Y and Z with the spawn position (Y negated), keeping the decomposed W.
            w.Decompose(out ScaleVector3, out direction, out this.position);

            direction.X = position.X;
            direction.Y = -position.Y;
            direction.Z = position.Z;

            this.bornTime = bornTime;
            game.PlayCue("klaxon"); 

        }

        public override void Update()
        {
            // The vector points from the target to the missile, so the yaw and pitch below
            // describe a rotation whose local -Z axis faces the target.
            Vector3 diff = position - target.playerPosition;

            float yawToTarget = (float)Math.Atan2(diff.X, diff.Z); 
            float pitchToTarget = (float)Math.Atan2(-diff.Y, Math.Sqrt(diff.X * diff.X + diff.Z * diff.Z));

            Quaternion targetDirection = Quaternion.CreateFromYawPitchRoll(yawToTarget, pitchToTarget, 0);

            // random.Next(-100, 100) yields -100..99, so each step adds between -0.001 and 0.00099
            // radians.
            dYaw = 0.00001f * random.Next(-100, 100);
            dPitch = 0.00001f * random.Next(-100, 100);

            yaw = 0.98f * yaw + dYaw;
            pitch = 0.98f * pitch + dPitch;

            direction *= Quaternion.CreateFromYawPitchRoll(yaw, pitch, roll);

            // The blend weight grows with level and game speed; for example, level 2 at speed 1
            // gives 0.014 per update.
            direction = Quaternion.Lerp(direction, targetDirection, 0.007f * Game1.level * target.gameSpeed);

            // Forward is local -Z scaled by game speed; at speed 4 the missile moves 4 × 0.025 =
            // 0.1 units per update.
            this.velVector = Vector3.Transform(new Vector3(0.0f, 0.0f, -target.gameSpeed), direction);
            this.position += velVector * 0.025f;

            Game1.smokePlumeParticles.AddParticle(position, new Vector3(0, 0, 0));
            if (game.roomExists)
            {
                CheckCollisionWithWorld(); 
            }
            // Built after the collision clamp so the drawn model matches the corrected position.
            world = Matrix.CreateFromQuaternion(direction) * Matrix.CreateTranslation(position);
        }

        public void MoveForward()
        {
        }


        /// <summary>
        /// Clamps the position into the room box (X -21.4 to 26, Y 6 to 24.5, Z -20 to 16.5) and
        /// sets exploding on any contact; the flag is never cleared here.
        /// </summary>
        private void CheckCollisionWithWorld()
        {

            if (position.Y < 6.0f)
            {
                position.Y = 6.0f;
                exploding = true;
            }

            if (position.Y > 24.5f)
            {
                position.Y = 24.5f;
                exploding = true;
            }

            if (position.Z > 16.5f)
            {
                position.Z = 16.5f;
                exploding = true;
            }

            if (position.Z < -20.0f)
            {
                position.Z = -20.0f;
                exploding = true;
            }

            if (position.X < -21.4f)
            {
                position.X = -21.4f;
                exploding = true;
            }

            if (position.X > 26.0f)
            {
                position.X = 26.0f;
                exploding = true;
            }

        }


        public override Matrix GetWorld()
        {
            return world;
        }

        public override void Draw(Camera camera)
        {
            Matrix[] transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);

            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect be in mesh.Effects)
                {
                    be.EnableDefaultLighting();
                   
                    be.Projection = camera.projectionMatrix; // viewing volume (camera lense)
                    be.View = camera.viewMatrix;             // where camera is and points
                    // Each mesh's absolute bone transform is applied first, then the missile's
                    // world matrix.
                    be.World = transforms[mesh.ParentBone.Index] * world; // where current model mesh is in 3D space
                }
                mesh.Draw();
            }
        }
    }
}
