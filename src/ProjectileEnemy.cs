/*
 * A drifting, tumbling obstacle. Each Update bakes a small fixed rotation and a translation into
 * world, so the motion builds up in world itself. Its speed grows with Game1.level. The
 * constructor draws lifeSpan at random below 7000 and stores it next to bornTime.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace alvivia
{
    class ProjectileEnemy : BasicModel
    {

        public Quaternion direction;
        public float rot;
        public double bornTime;
        public double lifeSpan;
        Game1 game;

        Matrix rotation = Matrix.Identity;
        Matrix displacement = Matrix.Identity;

        public float rotX;
        public float rotY;
        

        public ProjectileEnemy(Model m, Matrix w, float s, Quaternion d, double bt, Game1 game)
            : base(m, w, s)
        {
            direction = d;
            this.game = game;
            bornTime = bt;
            lifeSpan = game.random.NextDouble() * 7000;
            // Tumble rates are chosen per object and are below 1/30 radian per update on each
            // axis.
            rotX = (float)game.random.NextDouble() / 30;
            rotY = (float)game.random.NextDouble() / 30;

        }


        public override void Update()
        {

            rotation *= Matrix.CreateRotationZ(rot);
            rotation *= Matrix.CreateRotationX(rot);

            rot = .03f;


            // The step length is 0.01 times the level, along local -Z turned by direction. At
            // level 3 it moves 0.03 units per Update.
            Vector3 moveDirection = Vector3.Transform(new Vector3(0, 0, -.01f * Game1.level), direction);

            displacement = Matrix.CreateTranslation(moveDirection.X, moveDirection.Y, moveDirection.Z);
            // The rotation is prepended, so the object spins about its own origin. The translation
            // is appended, so the step is taken in world axes.
            world = Matrix.CreateFromYawPitchRoll(rotX, rotY, 0) * world * displacement;

            


        }


        public override Matrix GetWorld()
        {
            return world;
        }

    }



}
