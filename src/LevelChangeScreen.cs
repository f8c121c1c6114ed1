/*
 * A game component that shows the message between levels. Update builds a heading from the static
 * Game1.level and picks a second line for that level. Draw writes three lines in gold. LoadContent
 * must run before Draw because it creates the fonts and the sprite batch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;



namespace alvivia
{
    public class LevelChangeScreen : Microsoft.Xna.Framework.DrawableGameComponent
    {
        string textToDraw;
        string textToDraw2;
        string textToDraw3;
        SpriteFont spriteFont;
        SpriteFont secondFont;
        SpriteBatch spriteBatch;
        Game1 game;

        public LevelChangeScreen(Game1 game)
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
            spriteFont = Game.Content.Load<SpriteFont>("fonts\\Arial Black");
            secondFont = Game.Content.Load<SpriteFont>("fonts\\Arial");
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);
            base.LoadContent();

        }

        public override void Update(GameTime gameTime)
        {
            // Rebuilt on every update, so the text follows Game1.level.
            textToDraw = "Level " + Game1.level + ".  Get Ready!";
            // The third line is always empty but is still drawn.
            textToDraw3 = "";

            // Any level without a case uses the default, so level 1 and every level above 8 show
            // the same line as level 8.
            switch(Game1.level)
            {
                case 2: textToDraw2 = "The planets are armed."; break;
                case 3: textToDraw2 = "The planes are active."; break;
                case 4: textToDraw2 = "The planes are armed."; break;
                case 5: textToDraw2 = "Let's take it outside."; break;
                case 6: textToDraw2 = "Odds are 3,720 to 1."; break;
                case 7: textToDraw2 = "More Toys."; break;
                case 8: textToDraw2 = "Getting Faster."; break;
                default: textToDraw2 = "Getting Faster."; break;
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Sets the device to game.defaultViewPort, so the text is placed in that viewport and
            // not in whichever viewport was set last.
            game.GraphicsDevice.Viewport = game.defaultViewPort;
            spriteBatch.Begin();
            // All lines start at x 500. They sit 100 above the vertical middle, at the middle, and
            // 60 below it. Example: a window 720 high gives y values of 260, 360 and 420.
            spriteBatch.DrawString(spriteFont, textToDraw, new Vector2(500, (Game.Window.ClientBounds.Height / 2) - 100), Color.Gold);
            spriteBatch.DrawString(secondFont, textToDraw2, new Vector2(500, (Game.Window.ClientBounds.Height / 2)), Color.Gold);
            spriteBatch.DrawString(secondFont, textToDraw3, new Vector2(500, (Game.Window.ClientBounds.Height / 2) + 60), Color.Gold);
            spriteBatch.End();
            base.Draw(gameTime);
        }



    }
}
