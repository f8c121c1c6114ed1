/*
 * Loads a model from the given path and draws it at 1/200 scale about the world origin with
 * per-pixel default lighting. DrawTarget does not set the device viewport, so it draws into
 * whatever viewport was set last.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace alvivia
{
    class Target
    {
        Model targetModel;
        Game1 game;
        public Target(Game1 game, String modelPath, Vector3 position)
        {
            targetModel = game.Content.Load<Model>(modelPath);
            this.game = game;
        }

        public void DrawTarget(Camera camera)
        {
            Matrix scale = Matrix.CreateScale(.005f, .005f, .005f);
            Matrix[] transforms = new Matrix[targetModel.Bones.Count];
            targetModel.CopyAbsoluteBoneTransformsTo(transforms);
            foreach (ModelMesh mesh in targetModel.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.PreferPerPixelLighting = true;
                    effect.Projection = camera.projectionMatrix;
                    effect.View = camera.viewMatrix;
                    // The bone transform comes first, then a uniform 0.005 scale. A model 200
                    // units across is drawn one unit across.
                    effect.World = transforms[mesh.ParentBone.Index]*scale;
                }
                mesh.Draw();
            }
        }



    }
}
