/*
 * Per-player flight control: each frame Update reads input, turns the craft, then moves it and
 * handles collisions. Arrow keys steer player one only; the gamepad sets yaw, pitch, strafe,
 * thrust, firing, pause and ship choice. MoveForward adds thrust and strafe to velVector, damps it
 * and moves playerPosition. Inside a room, the walls and furniture push the craft back and cost
 * damage or a shield; with no room, the position wraps around a cube. Damage builds up in
 * playerDamage, which ends the game above 10, and gravity is added only after the move, so it
 * shows up on the next frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace alvivia
{
   public class Controller
    {
        public float damageDelay;
        public PlayerIndex playerIndex;
        /// <summary>
        /// Subtracted from the Y velocity at the end of every Update, so a positive value pulls the
        /// craft down.
        /// </summary>
        public float gravity;
        public float gameSpeed = 0.75f;
        /// <summary>
        /// Scales both the turn rate and the movement step in Update; the speed power-up raises it
        /// in steps of 0.05 while it is below 3.6.
        /// </summary>
        public float turnSpeed = 0.75f;
        /// <summary>
        /// Minimum milliseconds between two shots; the guns power-up multiplies it by 0.98 while it
        /// is above 300.
        /// </summary>
        public float fireDelay = 1200;
        /// <summary>
        /// Set false on a d-pad left or right press and true once neither is held, so each press
        /// changes the ship only once.
        /// </summary>
        public bool dPadReleased = true;
        public Vector3 playerPosition;
        public Quaternion playerRotation;
        public Vector3 modelVelocity = Vector3.Zero;
        /// <summary>
        /// Velocity in world space. MoveForward multiplies it by 0.99 each call, and walls reflect
        /// or reverse it.
        /// </summary>
        public Vector3 velVector = Vector3.Zero;
        /// <summary>
        /// This frame's thrust, pointing along the craft's facing.
        /// </summary>
        public Vector3 accelVector = Vector3.Zero;
        public Vector3 startingPosition;

        /// <summary>
        /// Set from the triggers in ProcessGamePad; the keyboard path never changes it.
        /// </summary>
        public float thrustAmount;
        public float horzStrafe;
        public float vertStrafe;

        /// <summary>
        /// Starts false, so Start must be seen released once before a press can pause the game.
        /// </summary>
        bool startButtonReleased;

        Game1 game;
        /// <summary>
        /// Game time in milliseconds of the last roll-mode toggle, used for a 500 ms debounce.
        /// </summary>
        double lastToggleTime;

        public double lastBulletTime;

        /// <summary>
        /// When true, the gamepad only yaws and pitches; when false, the right stick also rolls and
        /// pitches the craft.
        /// </summary>
        bool toggle_roll = false;

        /// <summary>
        /// Damage taken. It grows by half the speed at each unshielded collision and is checked
        /// against 10 in Update.
        /// </summary>
        public float playerDamage;

        /// <summary>
        /// Index 0 to 3 of the ship model picked with the d-pad; it wraps at both ends.
        /// </summary>
        public int modelNumber;

        public Controller(Game1 game,PlayerIndex playerIndex, Vector3 pos)
        {
            this.game = game;
            this.playerIndex = playerIndex;
            startingPosition = pos;
            // Sets position, orientation and movement state from the starting position.
            reset();   
        }

        /// <summary>
        /// playerDamage, modelNumber, gravity and the timers are left unchanged, so a reset keeps
        /// the damage already taken.
        /// </summary>
        public void reset()
        {
            gameSpeed = 0.75f;
            turnSpeed = 0.75f;
            playerPosition = startingPosition;
            // A turn of 270 degrees about Up turns the local forward (0,0,-1) toward +X.
            playerRotation = Quaternion.CreateFromAxisAngle(Vector3.Up, MathHelper.ToRadians(270));
            modelVelocity = Vector3.Zero;
            velVector = Vector3.Zero;
            accelVector = Vector3.Zero;
            fireDelay = 1200;
            thrustAmount = 0f;
            horzStrafe = 0f;
            vertStrafe = 0f;
        }

        /// <summary>
        /// Called from Update with speed = frame milliseconds / 500 * turnSpeed. Local thrust and
        /// strafe are turned into world space by playerRotation before they are added. Collisions
        /// are resolved after the step, so playerPosition may pass a wall within a frame and is
        /// pulled back in the same call.
        /// </summary>
        public void MoveForward(float speed, PlayerModel playerModel)
        {
            // The local -Z axis is forward, so a positive thrustAmount pushes toward the nose.
            accelVector = thrustAmount * Vector3.Transform(new Vector3(0, 0, -1), playerRotation);
            velVector += accelVector 
                         + Vector3.Transform(new Vector3(horzStrafe, 0, 0), playerRotation)
                         + Vector3.Transform(new Vector3(0, vertStrafe, 0), playerRotation);

            // Loses 1% per call: with no input, about 37% of the speed is left after 100 frames
            // (0.99^100 ≈ 0.37).
            velVector *= 0.99f;
            playerPosition += velVector * speed;

            // Room mode clamps the craft and bounces it off the walls; open space wraps it around
            // instead.
            if (game.roomExists)
            {
                CheckCollisionWithWorld(playerModel);
            }
            else
            {
                CheckOutOfBounds(playerModel);
            }
            // Furniture only counts while a room exists, and it is tested after the wall clamp.
            if (game.modelManager.CheckFurnitureCollision(playerPosition) && game.roomExists)
            {
                // Reverses and halves the velocity, then steps once along it, so the craft backs
                // out of the furniture.
                velVector = -velVector / 2;

                playerPosition += velVector * speed;
                if (playerModel.shielded)
                {
                    playerModel.shielded = false;
                }
                else
                {
                    // Uses the halved speed: a speed of 2 becomes 1 and costs 0.5 damage.
                    playerDamage += 0.5f * velVector.Length();
                }

                game.PlayCue("Explosions");
                game.Rumble(playerIndex);
                game.explosionParticles.AddParticle(playerPosition, new Vector3(0, 0, 0));
            }

        }

        /// <summary>
        /// Wraps each axis on its own to the opposite face of a cube with half-width 300. For
        /// example, X = -301 becomes X = 300, while Y and Z stay as they are.
        /// </summary>
        private void CheckOutOfBounds(PlayerModel playerModel)
        {
            float edge = 300;
            if (playerPosition.X < -edge)
            {
                playerPosition = new Vector3(edge, playerPosition.Y, playerPosition.Z);
            }
            if (playerPosition.X > edge)
            {
                playerPosition = new Vector3(-edge, playerPosition.Y, playerPosition.Z);
            }
            if (playerPosition.Y < -edge)
            {
                playerPosition = new Vector3(playerPosition.X, edge, playerPosition.Z);
            }
            if (playerPosition.Y > edge)
            {
                playerPosition = new Vector3(playerPosition.X, -edge, playerPosition.Z);
            }
            if (playerPosition.Z < -edge)
            {
                playerPosition = new Vector3(playerPosition.X, playerPosition.Y, edge);
            }
            if (playerPosition.Z > edge)
            {
                playerPosition = new Vector3(playerPosition.X, playerPosition.Y, -edge);
            }

        }

        /// <summary>
        /// The room box is X -22.4 to 30, Y 1.3 to 25.5 and Z -22.5 to 22.5. On each axis, at most
        /// one side is tested per call (else-if), but a corner can hit up to three walls in one
        /// frame. Each hit costs the shield if one is up, and half the speed as damage otherwise.
        /// </summary>
        void CheckCollisionWithWorld(PlayerModel playerModel)
        {
            //bottom of room
            if (playerPosition.Y < 1.3f)
            {
                playerPosition.Y = 1.3f;
                // Flipping one component keeps the speed the same, so the damage below uses the
                // full speed of the impact: a speed of 4 costs 2.
                velVector.Y = -velVector.Y;
                if (playerModel.shielded)
                {
                    playerModel.shielded = false;
                }
                else
                {
                    playerDamage += 0.5f * velVector.Length();
                }

                game.PlayCue("Explosions");
                game.Rumble(playerIndex);
                game.explosionParticles.AddParticle(playerPosition,new Vector3(0,0,0));

            }
            //top of room
            else if (playerPosition.Y > 25.5f)
            {
                // Same bounce for the ceiling; the else-if means floor and ceiling never both fire
                // in one call.
                playerPosition.Y = 25.5f;
                velVector.Y = -velVector.Y;
                if (playerModel.shielded)
                {
                    playerModel.shielded = false;
                }
                else
                {
                    playerDamage += 0.5f * velVector.Length();
                }
                game.PlayCue("Explosions");
                game.Rumble(playerIndex);
                game.explosionParticles.AddParticle(playerPosition, new Vector3(0, 0, 0));
            }

            //back of room
            if (playerPosition.Z > 22.5f)
            {
                playerPosition.Z = 22.5f;
                // Z is clamped separately from Y, so a diagonal hit can count twice.
                velVector.Z = -velVector.Z;
                if (playerModel.shielded)
                {
                    playerModel.shielded = false;
                }
                else
                {
                    playerDamage += 0.5f * velVector.Length();
                }

                game.PlayCue("Explosions");
                game.Rumble(playerIndex);
                game.explosionParticles.AddParticle(playerPosition, new Vector3(0, 0, 0));
            }
            //front of room
            else if (playerPosition.Z < -22.5f)
            {
                playerPosition.Z = -22.5f;
                velVector.Z = -velVector.Z;
                if (playerModel.shielded)
                {
                    playerModel.shielded = false;
                }
                else
                {
                    playerDamage += 0.5f * velVector.Length();
                }

                game.PlayCue("Explosions");
                game.Rumble(playerIndex);
                game.explosionParticles.AddParticle(playerPosition, new Vector3(0, 0, 0));
            }


            // left side of room
            if (playerPosition.X < -22.4f)
            {
                // The room is not symmetric in X: the left wall is at -22.4 but the right wall is
                // at 30.
                playerPosition.X = -22.4f;
                velVector.X = -velVector.X;
                 
                if (playerModel.shielded)
                {
                    playerModel.shielded = false;
                }
                else
                {
                    playerDamage += 0.5f * velVector.Length();
                }


                game.PlayCue("Explosions");
                game.Rumble(playerIndex);
                game.explosionParticles.AddParticle(playerPosition, new Vector3(0, 0, 0));

            }
            // right side of room
            else if (playerPosition.X > 30)
            {
                playerPosition.X = 30;
                velVector.X = -velVector.X;
                if (playerModel.shielded)
                {
                    playerModel.shielded = false;
                }
                else
                {
                    playerDamage += 0.5f * velVector.Length();
                }


                game.PlayCue("Explosions");
                game.Rumble(playerIndex);
                game.explosionParticles.AddParticle(playerPosition, new Vector3(0, 0, 0));

            }

        }
        /// <summary>
        /// Order matters: input first, then the game-over check on the damage so far, then the
        /// move, then gravity for the next frame.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // The one keyboard steers player one alone.
            if (playerIndex == game.PlayerOne)
            {
                ProcessKeyboard(gameTime);
            }
            
            // Gamepad input is read for every controller while controllerSelected is true, even
            // for player one, who may also use the keyboard.
            if (game.controllerSelected)
            {
                ProcessGamePad(gameTime);
            }
            
            // Tested before this frame's collisions, so damage taken here ends the game on the
            // next Update.
            if (playerDamage > 10)
            {
                game.ChangeGameState(Game1.GameState.GAMEOVER);
            }

            // Milliseconds is only the millisecond part of the elapsed time, so a frame of a
            // second or more loses its whole seconds. A 16 ms frame at turnSpeed 0.75 gives 0.024.
            float speed = gameTime.ElapsedGameTime.Milliseconds / 500.0f 
                          * turnSpeed;
            // Shows player one's turnSpeed in the window title, whichever controller runs this
            // code.
            game.Window.Title = game.controller1.turnSpeed.ToString();
            // Each player moves against their own model, whose shield the collisions use.
            if (playerIndex == game.PlayerOne)
            {
                MoveForward(speed, game.model1);
            }
            else
            {
                MoveForward(speed, game.model2);
            }
            velVector += new Vector3(0, -gravity, 0);
        }


        /// <summary>
        /// Arrow keys turn the craft by turnAmount radians per frame: seconds × 1.6 × turnSpeed, or
        /// about 0.019 for 16 ms at 0.75. Left and Right roll about the forward axis, Up and Down
        /// pitch about X, and opposite keys cancel out.
        /// </summary>
        public void ProcessKeyboard(GameTime gameTime)
        {
            float xmovement = 0;
            float ymovement = 0;
            float turnAmount = ((float)gameTime.ElapsedGameTime.TotalMilliseconds / 1000f) * 1.6f * turnSpeed;
    
            KeyboardState keyboardState = Keyboard.GetState();

            if (keyboardState.IsKeyDown(Keys.Escape))
            {
                game.Exit();
            }
            if (keyboardState.IsKeyDown(Keys.Right))
            {
                xmovement += turnAmount;
            }

            if (keyboardState.IsKeyDown(Keys.Left))
            {
                xmovement -= turnAmount;
            }

            if (keyboardState.IsKeyDown(Keys.Down))
            {
                ymovement += turnAmount;
            }

            if (keyboardState.IsKeyDown(Keys.Up))
            {
                ymovement -= turnAmount;
            }
            Quaternion deltaRotation;
             
            deltaRotation = Quaternion.CreateFromAxisAngle(new Vector3(0, 0, -1), xmovement) *
              Quaternion.CreateFromAxisAngle(new Vector3(1, 0, 0), ymovement);
           

            // Adds this frame's change to the current orientation; the quaternion is kept, not
            // rebuilt each frame.
            playerRotation *= deltaRotation;
        }

        /// <summary>
        /// The left stick yaws and pitches, and the right stick sets strafe, scaled by seconds ×
        /// turnSpeed. The triggers give thrust, A fires, B toggles roll mode, Start pauses and the
        /// d-pad cycles the ship model.
        /// </summary>
        public void ProcessGamePad(GameTime gameTime)
        {
            float timeDelta = (float)gameTime.ElapsedGameTime.TotalMilliseconds /1000;

            timeDelta *= turnSpeed; 
            
            GamePadState gamepadState = GamePad.GetState(playerIndex);
            
            float pitchMovement = 0.0f;
            float yawMovement = 0.0f;

            // Pushing the stick up gives a negative pitch.
            pitchMovement -= gamepadState.ThumbSticks.Left.Y * timeDelta;

            yawMovement = gamepadState.ThumbSticks.Left.X * timeDelta;

            // The strafe values are scaled by time like the turns, and MoveForward uses them as
            // well as the rotation below.
            horzStrafe = gamepadState.ThumbSticks.Right.X * timeDelta;
            vertStrafe = gamepadState.ThumbSticks.Right.Y * timeDelta;

            double timeSinceLastToggle = gameTime.TotalGameTime.TotalMilliseconds - lastToggleTime;

            // While B is held, roll mode flips at most once every 500 ms.
            if (timeSinceLastToggle > 500)
            {
                
                if (gamepadState.Buttons.B == ButtonState.Pressed)
                {
                    if (toggle_roll)
                    {
                        toggle_roll = false;
                    }
                    else
                    {
                        toggle_roll = true;
                    }
                    
                    lastToggleTime = gameTime.TotalGameTime.TotalMilliseconds;
                }
            }

            if (toggle_roll)
            {
                Quaternion deltaRotation;
                deltaRotation = Quaternion.CreateFromAxisAngle(new Vector3(0, -1, 0), yawMovement)
                                *Quaternion.CreateFromAxisAngle(new Vector3(1, 0, 0), pitchMovement);
                playerRotation *= deltaRotation;
            }
            else
            {
                Quaternion deltaRotation;
                // Outside roll mode, the right stick also rolls about -Z and pitches about X,
                // against vertStrafe.
                deltaRotation =
                  Quaternion.CreateFromAxisAngle(new Vector3(0, -1, 0), yawMovement) * 
                  Quaternion.CreateFromAxisAngle(new Vector3(0, 0, -1), horzStrafe) * 
                  Quaternion.CreateFromAxisAngle(new Vector3(1, 0, 0), pitchMovement) *
                  Quaternion.CreateFromAxisAngle(new Vector3(1, 0, 0), -vertStrafe);
                playerRotation *= deltaRotation;
            }
            // Only the left trigger is divided by 3, so reverse thrust is weaker: full right gives
            // 0.02, and full left alone gives about -0.0067.
            thrustAmount = (gamepadState.Triggers.Right - gamepadState.Triggers.Left / 3)/50;

            if (gamepadState.Buttons.A == ButtonState.Pressed)
            {
                double time = gameTime.TotalGameTime.TotalMilliseconds; 

                // With the default fireDelay of 1200, holding A fires at most one bullet every 1.2
                // seconds.
                if (time - lastBulletTime > fireDelay)
                {
                    game.modelManager.AddBullet(new Vector3(0, 0, 1), time, playerIndex);
                    lastBulletTime = time;
                }
            }

            if (gamepadState.Buttons.X == ButtonState.Pressed)
            {
                // Adds one explosion particle at the craft on every frame X is held.
                game.explosionParticles.AddParticle(playerPosition, new Vector3(0, 0, 0));        
            }
            
            //random fire
            if(playerDamage > 8.5 && game.random.Next(1,10) ==1)
            {
                // Next(1,10) returns 1 to 9, so once damage is above 8.5 a particle appears on
                // about one frame in nine.
                game.explosionParticles.AddParticle(playerPosition, new Vector3(0, 0, 0));  
                
            }

            
            if (gamepadState.Buttons.Start == ButtonState.Pressed)
            {
                // Pauses only on a new press; a held Start does not pause again until it has been
                // released.
                if (startButtonReleased)
                {
                    game.ChangeGameState(Game1.GameState.PAUSE);
                    startButtonReleased = false;
                }
            }
            else
            {
                startButtonReleased = true; 
            }

            // Left is tested first, so Right is ignored while Left is held. Each step loads the
            // matching model into this player's PlayerModel.
            if (gamepadState.DPad.Left == ButtonState.Pressed)
            {
                if (dPadReleased)
                {
                    dPadReleased = false;
                    this.modelNumber = this.modelNumber - 1;
                    if (this.modelNumber < 0)
                    {
                        // Wraps down: 0 goes to -1, which becomes 3.
                        this.modelNumber = 3;
                    }
                    // Player one's choice goes into model1; any other player's goes into model2.
                    if (playerIndex == game.PlayerOne)
                    {
                        switch (this.modelNumber)
                        {
                            case 0:
                                game.model1.model = game.Content.Load<Model>(@"models\spaceshuttle");
                                break;
                            case 1:
                                game.model1.model = game.Content.Load<Model>(@"models\stealth");
                                break;
                            case 2:
                                game.model1.model = game.Content.Load<Model>(@"models\hangglider");
                                break;
                            case 3:
                                game.model1.model = game.Content.Load<Model>(@"models\plane1");
                                break;

                        }
                    }
                    else
                    {
                        switch (this.modelNumber)
                        {
                            case 0:
                                game.model2.model = game.Content.Load<Model>(@"models\spaceshuttle");
                                break;
                            case 1:
                                game.model2.model = game.Content.Load<Model>(@"models\stealth");
                                break;
                            case 2:
                                game.model2.model = game.Content.Load<Model>(@"models\hangglider");
                                break;
                            case 3:
                                game.model2.model = game.Content.Load<Model>(@"models\plane1");
                                break;

                        }
                    }

                }
            }
            else if (gamepadState.DPad.Right == ButtonState.Pressed)
            {
                if (dPadReleased)
                {
                    dPadReleased = false;
                    this.modelNumber = this.modelNumber + 1;
                    if (this.modelNumber > 3)
                    {
                        // Wraps up: 3 goes to 4, which becomes 0.
                        this.modelNumber = 0;
                    }
                    if (playerIndex == game.PlayerOne)
                    {
                        switch (this.modelNumber)
                        {
                            case 0:
                                game.model1.model = game.Content.Load<Model>(@"models\spaceshuttle");
                                break;
                            case 1:
                                game.model1.model = game.Content.Load<Model>(@"models\stealth");
                                break;
                            case 2:
                                game.model1.model = game.Content.Load<Model>(@"models\hangglider");
                                break;
                            case 3:
                                game.model1.model = game.Content.Load<Model>(@"models\plane1");
                                break;

                        }
                    }
                    else
                    {
                        
                        switch (this.modelNumber)
                        {
                            case 0:
                                game.model2.model = game.Content.Load<Model>(@"models\spaceshuttle");
                                break;
                            case 1:
                                game.model2.model = game.Content.Load<Model>(@"models\stealth");
                                break;
                            case 2:
                                game.model2.model = game.Content.Load<Model>(@"models\hangglider");
                                break;
                            case 3:
                                game.model2.model = game.Content.Load<Model>(@"models\plane1");
                                break;

                        }
                    }
                
                }
            }
            else dPadReleased = true;
        }


    }
}
