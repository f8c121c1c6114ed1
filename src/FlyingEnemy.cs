/*
 * An enemy craft that only moves from level 3 on. Each Update its yaw and pitch drift at random
 * and decay. Its direction is blended with an orientation built from the offset to a player chosen
 * at construction, and it moves at a pace set by planeSpeed. It is kept inside a room box and its
 * world matrix is rebuilt. Now and then it fills the game's enemy-bullet fields so that a shot is
 * queued.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace alvivia
{
    class FlyingEnemy : BasicModel
    {
        /// <summary>
        /// Static, so all enemies draw from one sequence.
        /// </summary>
        static Random random = new Random();
        Vector3 velVector;
        Vector3 ScaleVector3;
        Game1 game;
        Controller target;
        Quaternion direction;
        /// <summary>
        /// Per-frame turn amounts; each decays by 0.98 per frame and gets a small random step. roll
        /// is never assigned, so it stays 0.
        /// </summary>
        float yaw;
        float pitch;
        float roll;
        float dYaw, dPitch;

        public FlyingEnemy(Model m, Matrix w, float s, Game1 game):base(m,w,s)
        {
            this.game = game;
            
            // In two-player games, each player has an even chance of being the target.
            if (random.NextDouble() < 0.5 && game.twoPlayer)
            {
                target = game.controller2;
            }
            else
            {
                target = game.controller1;
            }

            velVector = new Vector3(0, 0, -1);
            
            // Takes the starting orientation and position from the given world matrix.
            w.Decompose(out ScaleVector3, out direction, out position);
        }

        public override void Update()
        {
            MoveForward();
        }

        public void MoveForward()
        {
            // At level 2 or below the enemy stays where it is and keeps its world matrix.
            if (Game1.level > 2)
            {
                Vector3 toTarget = position - target.playerPosition;

                float yawToPlayer = (float)Math.Atan2(toTarget.X, toTarget.Z);
                float pitchToPlayer = (float)Math.Atan2(-toTarget.Y,
                                                          Math.Sqrt(toTarget.X * toTarget.X + toTarget.Z * toTarget.Z));

                Quaternion dirToPlayer;
                dirToPlayer = Quaternion.CreateFromYawPitchRoll(yawToPlayer, pitchToPlayer, 0.0f);

                // Next(0,1000) returns 0 to 999. At level 5, only 998 and 999 pass, so 0.2% per
                // frame; at level 3 nothing passes.
                if ((random.Next(0, 1000) + Game1.level) > 1002)
                {
                    // The queued shot's direction is 10% of the way toward the enemy's current
                    // facing.
                    dirToPlayer = Quaternion.Lerp(dirToPlayer, direction, 0.1f);
                    game.enemyBulletQued = true;
                    game.enemyBulletDirection = dirToPlayer;
                    game.enemyBulletOrigin = position;
                }

                // Next(-100,100) returns -100 to 99, so each step is at most 0.001 × planeSpeed in
                // size.
                dYaw = 0.00001f * random.Next(-100, 100) * Game1.planeSpeed;
                dPitch = 0.00001f * random.Next(-100, 100) * Game1.planeSpeed;
                
                // A steady step d makes the value settle near 50d, so the turning wanders smoothly
                // instead of jittering.
                yaw = 0.98f* yaw + dYaw;
                pitch = 0.98f * pitch + dPitch;

                direction *= Quaternion.CreateFromYawPitchRoll(yaw, pitch, roll);                
                direction = Quaternion.Lerp(direction, dirToPlayer, -0.006f * Game1.planeSpeed);

                // The speed is planeSpeed / 2 along the local +Z axis, moved by 2.5% of that each
                // frame.
                velVector = Vector3.Transform(new Vector3(0, 0, Game1.planeSpeed / 2), direction);
                position += velVector * .025f;

                if (game.roomExists)
                {
                    CheckCollisionWithWorld();
                }
                
                // Rotation first, then translation, matching how the player ships are placed.
                world = Matrix.CreateFromQuaternion(direction) * Matrix.CreateTranslation(position);
            }
        }

        /// <summary>
        /// Clamps the enemy to X -21.4 to 26, Y 6 to 22.5 and Z -16 to 15.5. velVector is rebuilt
        /// from direction on the next move, so the position clamp is what keeps the enemy inside.
        /// </summary>
        void CheckCollisionWithWorld()
        {
            //bottom of room
            if (position.Y < 6)
            {
                position.Y = 6;
                velVector.Y = -velVector.Y;
            }
            //top of room
            else if (position.Y > 22.5f)
            {
                position.Y = 22.5f;
                velVector.Y = -velVector.Y;
            }
            //back of room
            if (position.Z > 15.5f)
            {
                position.Z = 15.5f;
                velVector.Z = -velVector.Z;
            }
            //front of room
            else if (position.Z < -16)
            {
                position.Z = -16;
                velVector.Z = -velVector.Z;
            }
            // left side of room
            if (position.X < -21.4f)
            {
                position.X = -21.4f;
                velVector.X = -velVector.X;
            }
            // right side of room
            else if (position.X > 26)
            {
                position.X = 26;
                velVector.X = -velVector.X;
            }
        }

        public override Matrix GetWorld()
        {
            return world;
        }

        public override void Draw(Camera camera)
        {
            Matrix[] transforms = new Matrix[model.Bones.Count];
            // Bone transforms are copied fresh on every draw and put each mesh in its place on the
            // model, so changes to the model's bones show up without extra bookkeeping.
            model.CopyAbsoluteBoneTransformsTo(transforms);
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    // Each effect is set up again from the camera on every draw.
                    effect.EnableDefaultLighting();
                    effect.Projection = camera.projectionMatrix;
                    effect.View = camera.viewMatrix;
                    effect.World = transforms[mesh.ParentBone.Index] * world;
                }

                mesh.Draw();
            }
        }
    }
}
