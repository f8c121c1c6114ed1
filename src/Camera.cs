/*
 * A chase camera. Each Update eases its rotation toward the target's rotation, places the camera
 * above and behind the target in that rotated frame, and rebuilds the view and projection. The
 * D-pad on the given controller changes the follow distance zPos. The constructor and Reset set
 * the same fixed starting view.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace alvivia
{
	public class Camera
	{
        public Quaternion Rotation;
        public Matrix viewMatrix;
        public Matrix projectionMatrix;
        public float zPos;
        public Vector3 position;
        public Viewport viewport;

        public void Reset(Viewport viewport)
        {
            this.viewport = viewport;
            Rotation = Quaternion.Identity;
            viewMatrix = Matrix.CreateLookAt(new Vector3(20, 13, -5), new Vector3(8, 0, -7), new Vector3(0, 1, 0));
            // 45 degree vertical field of view, near plane 0.2, far plane 500, aspect ratio taken
            // from the viewport.
            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45), viewport.AspectRatio, .2f, 500);

            zPos = 8;

        }

		public Camera(Viewport viewport)
		{
			this.viewport = viewport;
			Rotation = Quaternion.Identity;
			viewMatrix = Matrix.CreateLookAt (new Vector3 (20, 13, -5), new Vector3 (8, 0, -7), new Vector3 (0, 1, 0));
            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45), viewport.AspectRatio, .2f, 500);
            
            zPos = 8;
		}

        public void Update(Quaternion targetRotation, Vector3 targetPosition, Viewport viewPort, PlayerIndex playerIndex)
        {

            GamePadState input = GamePad.GetState(playerIndex);
            Vector3 up;

            // Up adds 0.1 while zPos is below 14, and Down subtracts 0.1 while it is above 2. Up
            // wins when both are pressed. The check comes before the add, so 13.95 can step to
            // 14.05.
            if (input.DPad.Up == ButtonState.Pressed)
            {
                if (zPos < 14)
                    zPos += .1f;
            }
            else if (input.DPad.Down == ButtonState.Pressed && zPos > 2)
            {
                zPos -= .1f;
            }

            // Moves 7.5% of the remaining way toward the target rotation on each update, so the
            // camera lags behind turns.
            Rotation = Quaternion.Lerp(Rotation, targetRotation, .075f);

            // The offset is one unit up and zPos units along local +Z. It is rotated by the camera
            // rotation and then moved to the target.
            position = new Vector3(0,1,zPos);
            position = Vector3.Transform(position, Matrix.CreateFromQuaternion(Rotation));
            position += targetPosition;

            up = new Vector3(0, 1, 0);
            // Up is rotated with the camera, so the view rolls along with the target.
            up = Vector3.Transform(up, Matrix.CreateFromQuaternion(Rotation));


            viewMatrix = Matrix.CreateLookAt(position, targetPosition, up);
            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45), viewPort.AspectRatio, .2f, 500);


        }



	}
}
