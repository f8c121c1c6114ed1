/*
 * Loads one room model and draws it at a fixed quarter scale with per-pixel default lighting. It
 * has no position of its own, so the room sits at the world origin. DrawRoom sets the device
 * viewport to the camera's viewport before drawing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace alvivia
{
    class Room
    {

        Model roomModel;
        Game1 game;

        public Room(Game1 game)
        {

            roomModel = game.Content.Load<Model>("Models\\jr5");
			
			this.game = game;
        }

        public void DrawRoom(Camera camera)
        {
			game.GraphicsDevice.Viewport = camera.viewport;

			Matrix scale = Matrix.CreateScale(.25f, .25f, .25f);
            Matrix[] transforms = new Matrix[roomModel.Bones.Count];
            roomModel.CopyAbsoluteBoneTransformsTo(transforms);
            foreach (ModelMesh mesh in roomModel.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.PreferPerPixelLighting = true;
                    effect.Projection = camera.projectionMatrix;
                    effect.View = camera.viewMatrix;
                    // The scale comes after the bone transform, so the assembled model shrinks
                    // uniformly, bone offsets included.
                    effect.World = transforms[mesh.ParentBone.Index]*scale;
                }
                mesh.Draw();
            }
        }



    }
}
