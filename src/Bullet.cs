/*
 * A projectile that spins about Z and steps a fixed distance along its direction quaternion on
 * each Update. The motion accumulates in a private displacement matrix, which GetWorld places in
 * front of the spawn world matrix. It stores the firing player in owner and the spawn time in
 * bornTime, and AddLife moves bornTime later by the given amount.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace alvivia
{
    class Bullet : BasicModel
    {


        public Quaternion direction;
        public double bornTime;
        public float rot;
        public PlayerIndex owner;

        public void AddLife(double life)
        {
            bornTime += life;
        }


        Matrix rotation = Matrix.Identity;
        Matrix displacement = Matrix.Identity;

        public Bullet(Model m, Camera c, Matrix w, float s, Quaternion d, double bt, PlayerIndex owner)
            : base(m, w, s)
        {
            this.owner = owner;

            direction = d;
            bornTime = bt;
        }


        public override void Update()
        {

            

            rotation *= Matrix.CreateRotationZ(rot);
            rot += 1.3f;


            // Local -Z of length 0.3 is turned by direction, so each Update moves 0.3 units no
            // matter how long the frame took.
            Vector3 moveDirection = Vector3.Transform(new Vector3(0,0,-.3f), direction);

            // The spin is prepended and the translation appended, so the accumulated matrix both
            // turns and advances. Because rot grows by 1.3 per call, the Z turn added on each step
            // keeps increasing.
            displacement = Matrix.CreateRotationZ(rot) * displacement * Matrix.CreateTranslation(moveDirection.X, moveDirection.Y, moveDirection.Z);

        }

        public override void Draw(Camera camera)
        {
            Matrix[] transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.SpecularPower = 100f;
                    effect.Projection = camera.projectionMatrix;
                    effect.View = camera.viewMatrix;
                    effect.World = transforms[mesh.ParentBone.Index] * GetWorld();
                }
                mesh.Draw();
            }
        }


        public override Matrix GetWorld()
        {
            // Displacement is applied before world, so its steps are taken in the frame of the
            // spawn matrix.
            return displacement * world;
        }

    }
}
