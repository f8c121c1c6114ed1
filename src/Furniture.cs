/*
 * A piece of scenery whose collision uses its own box limits on X and Z and a top height on Y, not
 * the model's world matrix.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace alvivia
{
    class Furniture : BasicModel
    {
        float left, right, front, rear, top;

        public Furniture(Model m, Matrix w, float s, float left, float right, float front, float rear, float top)
            : base(m, w, s)
        {
            this.left = left;
            this.right = right;
            this.front = front;
            this.rear = rear;
            this.top = top;
        }

        public bool CollidesWith(Vector3 position)
        {
            // The comparisons are strict, so a point exactly on a face counts as outside. There is
            // no lower Y limit. Example: with left 0, right 2, front 0, rear 3 and top 1, the
            // point (1, 0.5, 1) collides and (2, 0.5, 1) does not.
            if (position.X > left && position.X < right && position.Z > front && position.Z < rear && position.Y < top)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        public override Matrix GetWorld()
        {
            return world;
        }
    }
}
