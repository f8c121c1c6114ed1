/*
 * Builds the game's components, loads the shared models, cameras and sounds, then runs a state
 * machine from Update. Each frame it reads new menu-button presses from all four pads, advances
 * the current state, and stops any rumble whose time is up. MenuPress and NewGame move between
 * states only through ChangeGameState, which decides which components update and which screens
 * show. Draw renders the room, enemies, players and particles once per active camera. In
 * two-player games the scene is therefore drawn twice, into the top and bottom halves, before the
 * components draw over it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace alvivia
{
    /// <summary>
    /// Creates and joins every part of the game and runs its states: the title (START), PLAY,
    /// the PAUSE menu, FREEZE, the level screen (NEXTLEVEL) and GAMEOVER.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        public enum GameState { START, PLAY, PAUSE, FREEZE, NEXTLEVEL, GAMEOVER }
        /// <summary>
        /// One enum holds both menus. SINGLEPLAYER to QUIT2 are the title menu, and MAIN to QUIT
        /// are the pause menu. MoveChoice depends on each menu's values staying consecutive and in
        /// this order.
        /// </summary>
        public enum MenuSelection { SINGLEPLAYER, TWOPLAYER, QUIT2, MAIN, START, RESET, QUIT }

        GraphicsDeviceManager graphics;
        public GraphicsDevice device;
        public Viewport defaultViewPort;

        /// <summary>
        /// Static, so it outlives a single game; NewGame puts it back to 1 and planeSpeed back to
        /// 0.
        /// </summary>
        public static int level = 1;
        public static float planeSpeed = 0;
        public static ParticleSystem smokePlumeParticles;
        public ParticleSystem explosionParticles;

        public Controller controller1, controller2;
        public PlayerModel model1, model2;
        public ModelManager modelManager;
        // camera follows player one, camera2 player two.
        public Camera camera, camera2;
        public Random random = new Random();
        /// <summary>
        /// Index 0 is player one and 1 is player two; NewGame clears both.
        /// </summary>
        public long[] playerScore = new long[2];

        public bool roomExists = true;
        /// <summary>
        /// PlayerOneAlreadySelected is set once player one's pad is known, and nothing in this
        /// class clears it, so a return to the title keeps that pad. controllerSelected is false
        /// only while the title waits for player two's Start.
        /// </summary>
        public bool twoPlayer, controllerSelected, PlayerOneAlreadySelected, enemyBulletQued, missileQued;
        /// <summary>
        /// 1 for a single-player game, 2 for two players, set when the title menu choice is taken.
        /// </summary>
        public float twoPlayerMod = 1;
        /// <summary>
        /// The pads picked on the title; NewGame copies them into the two controllers.
        /// </summary>
        public PlayerIndex PlayerOne = PlayerIndex.One, PlayerTwo = PlayerIndex.Two;

        public GameState currentGameState = GameState.START;
        public MenuSelection menuSelection = MenuSelection.SINGLEPLAYER;

        public Vector3 enemyBulletOrigin;
        public Quaternion enemyBulletDirection;
        /// <summary>
        /// Milliseconds on the same clock as currentTime. Update compares powerUpStartTime in
        /// FREEZE and nextLevelPauseTime in NEXTLEVEL.
        /// </summary>
        public double enemyBulletBornTime, powerUpStartTime, nextLevelPauseTime;

        Hud hud;
        MenuScreen menuScreen;
        SplashScreen splashScreen;
        LevelChangeScreen levelChangeScreen;
        Room room;
        Dictionary<string, SoundEffect> cues = new Dictionary<string, SoundEffect>();
        /// <summary>
        /// Only these buttons are edge-checked by ReadMenuButtons, so no other button ever reaches
        /// MenuPress.
        /// </summary>
        static readonly Buttons[] menuButtons = { Buttons.Start, Buttons.A, Buttons.DPadUp, Buttons.DPadDown, Buttons.LeftThumbstickUp, Buttons.LeftThumbstickDown };
        /// <summary>
        /// Indexed by PlayerIndex; keeps the last frame's state so a held button counts once.
        /// </summary>
        GamePadState[] lastPadStates = new GamePadState[4];
        /// <summary>
        /// 0 means no rumble is waiting to be stopped for that pad.
        /// </summary>
        double[] rumbleEndTimes = new double[4];
        double currentTime;
        /// <summary>
        /// Set on entering FREEZE and cleared by the first FREEZE update.
        /// </summary>
        bool freezeStarting;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            // The screens draw at fixed pixel rectangles made for a 1280x720 window.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            modelManager = new ModelManager(this);
            Components.Add(modelManager);
            hud = new Hud(this);
            Components.Add(hud);
            menuScreen = new MenuScreen(this);
            Components.Add(menuScreen);
            splashScreen = new SplashScreen(this);
            Components.Add(splashScreen);
            levelChangeScreen = new LevelChangeScreen(this);
            Components.Add(levelChangeScreen);

            // The particles are drawn by DrawScene, once for each player's camera.
            explosionParticles = new ExplosionParticleSystem(this, Content);
            // With Visible false, the component loop in base.Draw does not draw them a second time
            // over the whole window.
            explosionParticles.Visible = false;
            Components.Add(explosionParticles);
            smokePlumeParticles = new SmokePlumeParticleSystem(this, Content);
            smokePlumeParticles.Visible = false;
            Components.Add(smokePlumeParticles);

            // base.Initialize initializes every added component and then calls LoadContent.
            base.Initialize();
        }

        protected override void LoadContent()
        {
            device = GraphicsDevice;
            // The full window, kept so NewGame can split it and reset a single player's camera to
            // it.
            defaultViewPort = device.Viewport;
            room = new Room(this);
            // Both controllers are built even for one player; their start points differ only in Z,
            // -5 and 5.
            controller1 = new Controller(this, PlayerIndex.One, new Vector3(-10, 13, -5));
            controller2 = new Controller(this, PlayerIndex.Two, new Vector3(-10, 13, 5));
            model1 = new PlayerModel(this, "models\\spaceshuttle", controller1);
            model2 = new PlayerModel(this, "models\\spaceshuttle", controller2);
            camera = new Camera(defaultViewPort);
            camera2 = new Camera(defaultViewPort);
            modelManager.LoadContent();
            // Each sound loads from Audio under its own name, and PlayCue looks it up by that
            // name.
            foreach (string cue in new string[] { "Explosions", "Shot", "clock", "klaxon", "accel", "shotgun" })
            {
                cues[cue] = Content.Load<SoundEffect>("Audio\\" + cue);
            }
            // Applies the title's visibility and disables the model manager before the first
            // frame.
            ChangeGameState(GameState.START);
        }

        protected override void Update(GameTime gameTime)
        {
            currentTime = gameTime.TotalGameTime.TotalMilliseconds;
            // Presses are handled before the state switch, so a choice such as resume takes effect
            // in this same Update.
            ReadMenuButtons();

            // START, PAUSE and GAMEOVER have no case here; only menu presses leave them.
            switch (currentGameState)
            {
                case GameState.FREEZE:
                    // The shots get the freeze's 5000 ms added once, as it starts.
                    if (freezeStarting)
                    {
                        freezeStarting = false;
                        modelManager.ResetBulletTime(gameTime);
                    }
                    // If the power-up began at 10000 ms, the first frame after 15000 ms returns to
                    // PLAY.
                    if (currentTime - powerUpStartTime > 5000)
                    {
                        ChangeGameState(GameState.PLAY);
                    }
                    // The players keep flying during FREEZE.
                    UpdatePlayers(gameTime);
                    break;
                case GameState.PLAY:
                    UpdatePlayers(gameTime);
                    break;
                case GameState.NEXTLEVEL:
                    // After 3000 ms on the level screen, the craft and cameras reset. Each camera
                    // keeps its own viewport, so a split screen stays split.
                    if (currentTime - nextLevelPauseTime > 3000)
                    {
                        controller1.reset();
                        controller2.reset();
                        camera.Reset(camera.viewport);
                        camera2.Reset(camera2.viewport);
                        ChangeGameState(GameState.PLAY);
                    }
                    break;
            }

            // If Rumble ran at 1000 ms, the end time is 1300, and the vibration stops on the first
            // frame past 1300.
            for (int i = 0; i < rumbleEndTimes.Length; i++)
            {
                if (rumbleEndTimes[i] > 0 && currentTime > rumbleEndTimes[i])
                {
                    GamePad.SetVibration((PlayerIndex)i, 0, 0);
                    rumbleEndTimes[i] = 0;
                }
            }
            // Runs the enabled components; ChangeGameState enables the model manager and particles
            // only in PLAY and FREEZE.
            base.Update(gameTime);
        }

        void UpdatePlayers(GameTime gameTime)
        {
            controller1.Update(gameTime);
            camera.Update(controller1.playerRotation, controller1.playerPosition, camera.viewport, PlayerOne);
            // In a single-player game, controller2 and camera2 are never updated.
            if (twoPlayer)
            {
                controller2.Update(gameTime);
                camera2.Update(controller2.playerRotation, controller2.playerPosition, camera2.viewport, PlayerTwo);
            }
        }

        /// <summary>
        /// Hands each new press of a menu button, on any pad, to MenuPress.
        /// </summary>
        void ReadMenuButtons()
        {
            // All four pads are read, even idle ones, so any pad can become player one.
            for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
            {
                GamePadState state = GamePad.GetState(index);
                foreach (Buttons button in menuButtons)
                {
                    // A press counts only on its first frame down. lastPadStates starts with every
                    // button up, so a button already held on the first frame counts as a press.
                    if (state.IsButtonDown(button) && lastPadStates[(int)index].IsButtonUp(button))
                    {
                        MenuPress(index, button);
                    }
                }
                lastPadStates[(int)index] = state;
            }
        }

        /// <summary>
        /// The menus. On the title the first pad to press Start is player one, who then picks
        /// single player, two players (another pad's Start is player two) or quit. In PAUSE the
        /// choice is the title, resume, a new game or quit. After game over player one's Start
        /// leads back to the title. Up and down move the choice, A takes it.
        /// </summary>
        internal void MenuPress(PlayerIndex index, Buttons button)
        {
            // The title has three stages: waiting for player one's Start, waiting for player two's
            // Start, then player one's menu.
            if (currentGameState == GameState.START)
            {
                // Until a pad presses Start, every other button is ignored.
                if (!PlayerOneAlreadySelected)
                {
                    if (button == Buttons.Start)
                    {
                        PlayerOne = index;
                        PlayerOneAlreadySelected = true;
                        // Marks the pads as settled, so the next presses drive the title menu and
                        // not the wait for player two.
                        controllerSelected = true;
                        menuSelection = MenuSelection.SINGLEPLAYER;
                    }
                }
                else if (!controllerSelected)
                {
                    // Player two must use a different pad. While waiting, only a Start from
                    // another pad does anything.
                    if (button == Buttons.Start && index != PlayerOne)
                    {
                        PlayerTwo = index;
                        controllerSelected = true;
                        // twoPlayer was already set true by the TWOPLAYER choice.
                        NewGame();
                    }
                }
                else if (index == PlayerOne && button == Buttons.A)
                {
                    switch (menuSelection)
                    {
                        case MenuSelection.SINGLEPLAYER:
                            // Cleared here because the previous game may have been for two
                            // players.
                            twoPlayer = false;
                            twoPlayerMod = 1;
                            NewGame();
                            break;
                        case MenuSelection.TWOPLAYER:
                            twoPlayer = true;
                            twoPlayerMod = 2;
                            // Clearing controllerSelected and re-entering START shows the splash
                            // screen as the wait for player two's pad.
                            controllerSelected = false;
                            ChangeGameState(GameState.START);
                            break;
                        case MenuSelection.QUIT2:
                            Exit();
                            break;
                    }
                }
                else if (index == PlayerOne)
                {
                    // Only player one moves the cursor. A Start press gives MoveChoice no step, so
                    // the choice stays put.
                    menuSelection = MoveChoice(button, MenuSelection.SINGLEPLAYER, MenuSelection.QUIT2);
                }
            }
            else if (currentGameState == GameState.PAUSE)
            {
                // In PAUSE, presses from any pad count, not only player one's.
                if (button == Buttons.A)
                {
                    switch (menuSelection)
                    {
                        case MenuSelection.MAIN:
                            // Puts the title cursor back on single player.
                            menuSelection = MenuSelection.SINGLEPLAYER;
                            ChangeGameState(GameState.START);
                            break;
                        case MenuSelection.START:
                            ChangeGameState(GameState.PLAY);
                            break;
                        case MenuSelection.RESET:
                            // Restarts with the same player count and pads.
                            NewGame();
                            break;
                        case MenuSelection.QUIT:
                            Exit();
                            break;
                    }
                }
                else
                {
                    menuSelection = MoveChoice(button, MenuSelection.MAIN, MenuSelection.QUIT);
                }
            }
            else if (currentGameState == GameState.GAMEOVER && index == PlayerOne && button == Buttons.Start)
            {
                menuSelection = MenuSelection.SINGLEPLAYER;
                ChangeGameState(GameState.START);
            }
        }

        // Up or down moves the choice one place within first to last, wrapping round.
        MenuSelection MoveChoice(Buttons button, MenuSelection first, MenuSelection last)
        {
            // Up adds count - 1, which is one step back modulo count. This keeps the left side of
            // % from going negative. Title menu: count 3, and up from SINGLEPLAYER gives (0 + 2) %
            // 3 = 2, QUIT2. Pause menu: first is MAIN (3) and count is 4, so up from START (4)
            // gives (1 + 3) % 4 = 0, MAIN.
            int count = last - first + 1;
            int step = 0;
            if (button == Buttons.DPadUp || button == Buttons.LeftThumbstickUp)
            {
                step = count - 1;
            }
            else if (button == Buttons.DPadDown || button == Buttons.LeftThumbstickDown)
            {
                step = 1;
            }
            // menuSelection must already lie between first and last. Entering PAUSE and every way
            // onto the title set it that way.
            return first + (menuSelection - first + step) % count;
        }

        /// <summary>
        /// Starts level 1 in the room with scores, damage and shields cleared, for one player on
        /// the whole window or two on its top and bottom halves.
        /// </summary>
        void NewGame()
        {
            level = 1;
            planeSpeed = 0;
            roomExists = true;
            playerScore[0] = 0;
            playerScore[1] = 0;
            // The controllers read the pads chosen on the title.
            controller1.playerIndex = PlayerOne;
            controller2.playerIndex = PlayerTwo;
            controller1.playerDamage = 0;
            controller2.playerDamage = 0;
            model1.shielded = false;
            model2.shielded = false;
            controller1.reset();
            controller2.reset();
            if (twoPlayer)
            {
                // Viewport is a struct, so these are copies. A 720-pixel window gives top rows 0
                // to 359 and a bottom half starting at Y 360, both 360 high.
                Viewport top = defaultViewPort;
                top.Height /= 2;
                Viewport bottom = top;
                bottom.Y = top.Height;
                camera.Reset(top);
                camera2.Reset(bottom);
            }
            else
            {
                // camera2 keeps its old viewport, but it is neither updated nor drawn while
                // twoPlayer is false.
                camera.Reset(defaultViewPort);
            }
            modelManager.ResetEnemies();
            ChangeGameState(GameState.PLAY);
        }

        /// <summary>
        /// Sets the state and what runs and shows in it: the models and particles move only in
        /// PLAY and FREEZE, and each state shows its own screen.
        /// </summary>
        public void ChangeGameState(GameState state)
        {
            // Entering PAUSE preselects START, so A at once resumes the game.
            currentGameState = state;
            if (state == GameState.PAUSE)
            {
                menuSelection = MenuSelection.START;
            }
            else if (state == GameState.GAMEOVER)
            {
                menuSelection = MenuSelection.MAIN;
            }
            else if (state == GameState.FREEZE)
            {
                freezeStarting = true;
            }

            // Disabling the particle systems stops their Update, which is what ages the particles,
            // so puffs hang still while paused.
            bool playing = state == GameState.PLAY || state == GameState.FREEZE;
            modelManager.Enabled = playing;
            explosionParticles.Enabled = playing;
            smokePlumeParticles.Enabled = playing;
            hud.Visible = playing;
            menuScreen.Visible = state == GameState.START || state == GameState.GAMEOVER;
            // The splash screen is the pause menu, and the wait for player two's pad.
            splashScreen.Visible = state == GameState.PAUSE || (state == GameState.START && PlayerOneAlreadySelected && !controllerSelected);
            levelChangeScreen.Visible = state == GameState.NEXTLEVEL;
        }

        public void PlayCue(string cueName)
        {
            // A name not loaded in LoadContent makes the dictionary throw KeyNotFoundException.
            cues[cueName].Play();
        }

        // Shakes the pad; Update stops it 300 ms later.
        public void Rumble(PlayerIndex playerIndex)
        {
            // Full strength on both motors. Calling again within 300 ms pushes the stop time
            // later.
            GamePad.SetVibration(playerIndex, 1, 1);
            rumbleEndTimes[(int)playerIndex] = currentTime + 300;
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            // Outside PLAY and FREEZE only the components draw, over the black clear.
            if (currentGameState == GameState.PLAY || currentGameState == GameState.FREEZE)
            {
                DrawScene(gameTime, camera);
                if (twoPlayer)
                {
                    DrawScene(gameTime, camera2);
                }
            }
            // The Hud and the screens draw over the scene.
            base.Draw(gameTime);
        }

        void DrawScene(GameTime gameTime, Camera sceneCamera)
        {
            // The camera's viewport confines this pass to its half of the window.
            device.Viewport = sceneCamera.viewport;
            // SpriteBatch leaves its own blend and depth states behind.
            device.BlendState = BlendState.Opaque;
            device.DepthStencilState = DepthStencilState.Default;
            // With the room gone, there is open space and the room model is not drawn.
            if (roomExists)
            {
                room.DrawRoom(sceneCamera);
            }
            modelManager.Draw(gameTime, sceneCamera);
            // Player one's craft is drawn in both views, so each player sees it.
            model1.DrawModel(sceneCamera);
            if (twoPlayer)
            {
                model2.DrawModel(sceneCamera);
            }
            // The camera is set just before each Draw, because a particle system builds its quads
            // facing the camera it was last given.
            explosionParticles.SetCamera(sceneCamera.viewMatrix, sceneCamera.projectionMatrix);
            explosionParticles.Draw(gameTime);
            smokePlumeParticles.SetCamera(sceneCamera.viewMatrix, sceneCamera.projectionMatrix);
            smokePlumeParticles.Draw(gameTime);
        }
    }
}
