/*
 * Draws a gold score, health and level readout once a controller has been selected. Update
 * rebuilds the text every frame from the game's scores, controller damage and level. Draw writes
 * that text with the font and sprite batch that LoadContent creates. In two-player mode each
 * player gets a line, and the level appears only on the second line.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace alvivia
{
    public class Hud : Microsoft.Xna.Framework.DrawableGameComponent
    {
        private string textToDraw;
        private string secondaryTextToDraw;
        private SpriteFont spriteFont;
        private SpriteBatch spriteBatch;
        Game1.GameState currentGameState;
        Game1 game;

        public Hud(Game1 game)
            :base(game)
        {
            this.game = game;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteFont = this.Game.Content.Load<SpriteFont>("fonts\\Arial");
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            if (game.twoPlayer)
            {
                // Health drops 10 percent per unit of damage and is cast to int, so a playerDamage
                // of 3 shows 70%. The leading spaces push the text right of the 120-pixel draw
                // offset.
                textToDraw = "                                Score: " + game.playerScore[0].ToString() + "   Health: " + (int)(100 - (10*game.controller1.playerDamage)) + "%";
                secondaryTextToDraw = "                                Score: " + game.playerScore[1].ToString() + "   Health: " + (int)(100 - (10 * game.controller2.playerDamage)) + "%        Level: " + Game1.level.ToString();
            }
            else
            {
                // A blank first line leaves only the bottom readout in single-player play.
                textToDraw = "";
                secondaryTextToDraw = "                                Score: " + game.playerScore[0].ToString() + "   Health: " + (int)(100 - (10 * game.controller1.playerDamage)) + "%        Level: " + Game1.level.ToString();
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // The default viewport is restored before drawing, so the positions below are measured
            // from the window height.
            GraphicsDevice.Viewport = game.defaultViewPort; 
            spriteBatch.Begin();

            if (game.controllerSelected)
            {
                // In a window 720 pixels high, the first line lands at y 300, just above the
                // middle, and the second at y 660 near the bottom.
                spriteBatch.DrawString(spriteFont, textToDraw, new Vector2(120, (Game.Window.ClientBounds.Height / 2) - 60), Color.Gold);
                spriteBatch.DrawString(spriteFont, secondaryTextToDraw, new Vector2(120, Game.Window.ClientBounds.Height - 60), Color.Gold);
            }

            spriteBatch.End(); 
            base.Draw(gameTime);
        }

        public void SetData(string main, Game1.GameState currGameState)
        {
            // Both strings are replaced again on the next Update call.
            textToDraw = main;
            currentGameState = currGameState;
            secondaryTextToDraw = "";
        }
    }
}
