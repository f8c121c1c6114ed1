/*
 * Checks the strings that the Hud and the LevelChangeScreen build, read from their private fields
 * through Play.Field after a frame or an Update call.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace alvivia.Tests
{
    public class HudTests
    {
        [Fact]
        public void TheHudShowsEachPlayersScoreAndHealthAndTheLevel()
        {
            Game1 game = Play.Start(false);
            Hud hud = game.Components.OfType<Hud>().Single();
            game.playerScore[0] = 120;
            game.controller1.playerDamage = 2.5f;
            Game1.level = 2;
            Play.Frame(game);
            // With one player, textToDraw stays empty and the whole line goes into the secondary
            // text. Health is 100 minus ten times the damage: 2.5 gives 75%.
            Assert.Equal("", Play.Field<string>(hud, "textToDraw"));
            Assert.Equal("Score: 120   Health: 75%        Level: 2", Play.Field<string>(hud, "secondaryTextToDraw").Trim());

            game = Play.Start(true);
            hud = game.Components.OfType<Hud>().Single();
            game.playerScore[1] = 30;
            game.controller1.playerDamage = 10.5f;
            Play.Frame(game);
            // With two players, player one's line is textToDraw and player two's line carries the
            // level. Damage 10.5 shows -5%, so health is not held at zero.
            Assert.Equal("Score: 0   Health: -5%", Play.Field<string>(hud, "textToDraw").Trim());
            Assert.Equal("Score: 30   Health: 100%        Level: 1", Play.Field<string>(hud, "secondaryTextToDraw").Trim());
        }

        [Fact]
        public void TheLevelScreenNamesTheLevelAndWhatIsNewInIt()
        {
            Game1 game = Play.Start(false);
            LevelChangeScreen screen = game.Components.OfType<LevelChangeScreen>().Single();
            string[] news = { "Getting Faster.", "The planets are armed.", "The planes are active.", "The planes are armed.",
                "Let's take it outside.", "Odds are 3,720 to 1.", "More Toys.", "Getting Faster.", "Getting Faster." };
            for (int level = 1; level <= 9; level++)
            {
                Game1.level = level;
                // An Update with an empty GameTime is enough to rebuild both lines from
                // Game1.level.
                screen.Update(new GameTime());
                Assert.Equal("Level " + level + ".  Get Ready!", Play.Field<string>(screen, "textToDraw"));
                Assert.Equal(news[level - 1], Play.Field<string>(screen, "textToDraw2"));
            }
        }
    }
}
