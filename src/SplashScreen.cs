/*
 * Draws the menu as a full-screen component. Until a controller is selected it shows a controls
 * image. After that it shows the menu picture matching the game's current menu selection. It does
 * no update work of its own beyond the base call, and every texture and the sprite batch are
 * created in LoadContent, which must run before Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace alvivia
{
    public class SplashScreen : DrawableGameComponent
    {

        private Texture2D main;
        private Texture2D start;
        private Texture2D reset;
        private Texture2D mainQuit;

        private Texture2D imageToDisplay;
        private Texture2D controlsImage2;

        SpriteBatch spriteBatch;
        private Game1 game;

        public SplashScreen(Game1 game)
            : base(game)
        {
            this.game = game;
        }

        public override void Initialize()
        {
            base.Initialize();
        }


        protected override void LoadContent()
        {
            this.main = Game.Content.Load<Texture2D>("Menu\\main");
            this.start = Game.Content.Load<Texture2D>("Menu\\start");
            this.reset = Game.Content.Load<Texture2D>("Menu\\reset");
            this.mainQuit = Game.Content.Load<Texture2D>("Menu\\mainQuit");
            this.controlsImage2 = Game.Content.Load<Texture2D>("Models\\fbx\\controls2");
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);
            base.LoadContent();

        }

        public override void Update(GameTime gameTime)
        {


            base.Update(gameTime);

        }

        public override void Draw(GameTime gameTime)
        {
            // Resets to the default viewport so the menu is not confined to whatever viewport was
            // last set on the device.
            game.device.Viewport = game.defaultViewPort;
            spriteBatch.Begin();

            // Before a controller is chosen, the larger controls image is drawn instead of the
            // menu.
            if (game.controllerSelected)
            {
                // Each selection has its own pre-rendered image with that entry highlighted; a
                // value outside these four cases leaves the image from the previous frame in
                // place.
                switch (game.menuSelection)
                {
                    case Game1.MenuSelection.MAIN:
                        imageToDisplay = this.main;
                        break;
                    case Game1.MenuSelection.START:
                        imageToDisplay = this.start;
                        break;
                    case Game1.MenuSelection.RESET:
                        imageToDisplay = this.reset;
                        break;
                    case Game1.MenuSelection.QUIT:
                        imageToDisplay = this.mainQuit;
                        break;

                }
                // The menu is stretched into a fixed 500×400 rectangle at (420, 100) in pixels,
                // regardless of the texture's own size.
                spriteBatch.Draw(imageToDisplay, new Rectangle(420, 100, 500, 400), Color.White);
            }
            else
            {
                imageToDisplay = controlsImage2;
                spriteBatch.Draw(imageToDisplay, new Rectangle(300, 50, 600, 600), Color.White);
            }
            spriteBatch.End();

            base.Draw(gameTime);
        }


    }
}
