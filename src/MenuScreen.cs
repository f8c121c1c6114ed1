/*
 * Draws the game's menu and controls screens as an XNA drawable component that reads selection
 * state from the owning Game1 on each frame. LoadContent gets the fonts and textures through the
 * game's content manager and creates the sprite batch, so Draw depends on it having run first.
 * Draw resets the viewport, then picks what to show from the controller flag and the current menu
 * selection. Update does nothing beyond the base call.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace alvivia
{
    public class MenuScreen : Microsoft.Xna.Framework.DrawableGameComponent
    {
        private string textToDraw0;
        private string textToDraw1;
        private SpriteFont spriteFont;
        private SpriteFont smallFont;
        private Texture2D controlsImage1;
        private SpriteBatch spriteBatch;
        /// <summary>
        /// Stored as the concrete Game1 so that Draw can read its menu fields, device and default
        /// viewport.
        /// </summary>
        private Game1 game;
        private Texture2D singlePlayer;
        private Texture2D twoPlayer;
        private Texture2D playerQuit;
        private Texture2D imageToDisplay;

        public MenuScreen(Game1 game) : base(game)
        {
            this.game = game;
        }
        public override void Initialize()
        {
            base.Initialize();
        }
        protected override void LoadContent()
        {
            spriteFont = game.Content.Load<SpriteFont>("fonts\\Arial Black");
            smallFont = game.Content.Load<SpriteFont>("fonts\\Arial");
            controlsImage1 = game.Content.Load<Texture2D>("Models\\fbx\\controls1");
            singlePlayer = game.Content.Load<Texture2D>("Menu\\singlePlayer");
            twoPlayer = game.Content.Load<Texture2D>("Menu\\twoPlayer");
            playerQuit = game.Content.Load<Texture2D>("Menu\\playerQuit");
            spriteBatch = new SpriteBatch(game.GraphicsDevice);
            base.LoadContent();
        }
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Setting the default viewport first places the fixed rectangles below against that
            // viewport rather than against whatever viewport was last set on the device.
            game.device.Viewport = game.defaultViewPort;

            spriteBatch.Begin();
            if (game.controllerSelected)
            {
                // Each of the three menu options draws its own image into the same 500x400
                // rectangle at (420, 100). The text fields are cleared in those cases but are not
                // drawn.
                switch (game.menuSelection)
                {
                    case Game1.MenuSelection.SINGLEPLAYER:
                        textToDraw0 = "";
                        textToDraw1 = "";
                        imageToDisplay = singlePlayer;
                        spriteBatch.Draw(imageToDisplay, new Rectangle(420, 100, 500, 400), Color.White);
                        break;
                    case Game1.MenuSelection.TWOPLAYER:
                        textToDraw0 = "";
                        textToDraw1 = "";
                        imageToDisplay = twoPlayer;
                        spriteBatch.Draw(imageToDisplay, new Rectangle(420, 100, 500, 400), Color.White);
                        break;
                    case Game1.MenuSelection.QUIT2:
                        textToDraw0 = "";
                        textToDraw1 = "";
                        imageToDisplay = playerQuit;
                        spriteBatch.Draw(imageToDisplay, new Rectangle(420, 100, 500, 400), Color.White);
                        break;
                    // Any other selection shows two gold lines centred horizontally. x is half the
                    // window width minus half the measured string width, so a 200-pixel string in
                    // an 800-pixel window starts at x = 300. The lines sit 180 and 80 pixels above
                    // the vertical centre.
                    default:
                        textToDraw0 = "Game Over";
                        textToDraw1 = "Press Start";
                        spriteBatch.DrawString(spriteFont, textToDraw0, new Vector2(
                        Game.Window.ClientBounds.Width / 2 - spriteFont.MeasureString(textToDraw0).X / 2,
                        Game.Window.ClientBounds.Height / 2 - 180), Color.Gold);
                        spriteBatch.DrawString(spriteFont, textToDraw1, new Vector2(
                        Game.Window.ClientBounds.Width / 2 - spriteFont.MeasureString(textToDraw1).X / 2,
                        Game.Window.ClientBounds.Height / 2 - 80), Color.Gold);
                        break;
                }
            }
            else if(!game.PlayerOneAlreadySelected)
            {
                // Before a controller is selected, the controls image is shown only while
                // PlayerOneAlreadySelected is false. Otherwise nothing is drawn between Begin and
                // End.
                spriteBatch.Draw(controlsImage1, new Rectangle(320, 50, 600, 600), Color.White);
            }

            // Pairs with the Begin call above and sends the batched sprites to the device.
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
