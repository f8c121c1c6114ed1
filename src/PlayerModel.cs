/*
 * Draws a player ship placed by its Controller. The world matrix is the controller's rotation
 * followed by its position, rebuilt on every draw. When shielded is set, a shield model is drawn
 * around the ship with a random yaw and pitch each frame. DrawModel first sets the device viewport
 * to the camera's viewport, so the ship lands in the screen region that camera was built with.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace alvivia
{
    public class PlayerModel
    {
        public Model model;
        public Game1 game;
        public Controller controller;
        public bool shielded;
        Model shield;



        public PlayerModel(Game1 game, string modelPath, Controller controller)
        {
            model = game.Content.Load<Model>(modelPath);
            this.game = game;
            this.controller = controller;
            shield = game.Content.Load<Model>("models\\shield9");
        }

        public Matrix getWorld()
        {
            // Rotation comes before translation, so the ship turns about its own origin and then
            // moves. DrawModel builds the same matrix.
            return Matrix.CreateFromQuaternion(controller.playerRotation) * Matrix.CreateTranslation(controller.playerPosition);
        }

        public void DrawModel(Camera camera)
        {
            game.device.Viewport = camera.viewport;
            Matrix world = Matrix.CreateFromQuaternion(controller.playerRotation) * Matrix.CreateTranslation(controller.playerPosition);
            // No bone transforms are applied here; each mesh uses the world matrix directly.
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.Projection = camera.projectionMatrix;
                    effect.View = camera.viewMatrix;
                    effect.World = world;
                }
                mesh.Draw();
            }

            if (shielded)
            {
                foreach (ModelMesh mesh in shield.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        effect.SpecularPower = 100;
                        effect.Projection = camera.projectionMatrix;
                        effect.View = camera.viewMatrix;
                        // A random yaw and pitch in [0,1) radians each frame, applied before the
                        // ship's world matrix, make the shield jitter around the ship.
                        effect.World = Matrix.CreateFromYawPitchRoll((float)game.random.NextDouble(), (float)game.random.NextDouble(), 0) * world;
                    }
                    mesh.Draw();
                }
            }

        }

    }
}
