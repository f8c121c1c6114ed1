/*
 * These tests drive Game1 the way a player would. Play.Title and Play.Start build a game on the
 * title screen or in play. MenuPress stands in for one pad's button, and Play.Frame runs one 16 ms
 * update and draw. Between frames the tests write public fields such as damage, the static level
 * and the start times, to force a state change. The next frame then shows how the game reacts.
 * Game1.level is static, so the tests that depend on it set it themselves.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace alvivia.Tests
{
    public class Game1Tests
    {
        [Fact]
        public void GameStartsOnTheTitleWithEveryAssetLoaded()
        {
            // Title has already run one frame, so content is loaded and no pad has yet claimed
            // player one.
            Game1 game = Play.Title();
            Assert.Equal(Game1.GameState.START, game.currentGameState);
            Assert.False(game.controllerSelected);
        }

        [Fact]
        public void TitleChoicesStartOneOrTwoPlayerGames()
        {
            Game1 game = Play.Title();
            // A does not claim a pad on the title; only Start does.
            game.MenuPress(PlayerIndex.Three, Buttons.A);
            Assert.False(game.controllerSelected);

            // Whichever pad presses Start first becomes player one, even if it is not pad One.
            game.MenuPress(PlayerIndex.Three, Buttons.Start);
            Assert.Equal(PlayerIndex.Three, game.PlayerOne);
            Assert.True(game.PlayerOneAlreadySelected && game.controllerSelected);

            // Up from the first choice wraps round to quit; only player one moves the choice.
            game.MenuPress(PlayerIndex.Three, Buttons.DPadUp);
            Assert.Equal(Game1.MenuSelection.QUIT2, game.menuSelection);
            game.MenuPress(PlayerIndex.One, Buttons.DPadDown);
            Assert.Equal(Game1.MenuSelection.QUIT2, game.menuSelection);
            // Each press moves one step. From QUIT2, the first step down wraps to the first choice
            // and the second lands on TWOPLAYER.
            game.MenuPress(PlayerIndex.Three, Buttons.LeftThumbstickDown);
            game.MenuPress(PlayerIndex.Three, Buttons.DPadDown);
            Assert.Equal(Game1.MenuSelection.TWOPLAYER, game.menuSelection);

            // Two players: the title waits for another pad's Start.
            game.MenuPress(PlayerIndex.Three, Buttons.A);
            // Choosing two players stays on START and clears controllerSelected, so a second pad
            // must claim player two.
            Play.Frame(game);
            Assert.Equal(Game1.GameState.START, game.currentGameState);
            Assert.False(game.controllerSelected);
            // Start from the pad that is already player one does not also take player two.
            game.MenuPress(PlayerIndex.Three, Buttons.Start);
            Assert.False(game.controllerSelected);

            game.MenuPress(PlayerIndex.One, Buttons.Start);
            Assert.Equal(Game1.GameState.PLAY, game.currentGameState);
            Assert.True(game.twoPlayer);
            Assert.Equal(2, game.twoPlayerMod);
            Assert.Equal(PlayerIndex.Three, game.controller1.playerIndex);
            Assert.Equal(PlayerIndex.One, game.controller2.playerIndex);
            // The 1280x720 screen is split into two 360-high bands: player one's camera on top,
            // player two's below.
            Assert.Equal(new Rectangle(0, 0, 1280, 360), game.camera.viewport.Bounds);
            Assert.Equal(new Rectangle(0, 360, 1280, 360), game.camera2.viewport.Bounds);

            // Both crafts fly and are followed by their own cameras.
            game.controller2.velVector = Vector3.Right;
            Play.Frame(game);
            Assert.NotEqual(game.controller2.startingPosition, game.controller2.playerPosition);
            // After one frame camera2 sits sqrt(65), about 8.062, from player two's craft, checked
            // to three decimal places.
            Assert.Equal(System.Math.Sqrt(65), Vector3.Distance(game.controller2.playerPosition, game.camera2.position), 3);
        }

        [Fact]
        public void PauseMenuResumesStartsAnewOrGoesBackToTheTitle()
        {
            Game1 game = Play.Start(false);
            // With one player, the single camera keeps the full default viewport.
            Assert.Equal(game.defaultViewPort.Bounds, game.camera.viewport.Bounds);

            game.ChangeGameState(Game1.GameState.PAUSE);
            // Entering PAUSE sets the selection to START, so pressing A at once resumes play.
            Assert.Equal(Game1.MenuSelection.START, game.menuSelection);
            Play.Frame(game);
            game.MenuPress(game.PlayerOne, Buttons.A);
            Assert.Equal(Game1.GameState.PLAY, game.currentGameState);

            // Score, damage and level are set away from their starting values so that RESET can be
            // seen restoring each one.
            game.playerScore[0] = 50;
            game.controller1.playerDamage = 4;
            Game1.level = 3;
            game.ChangeGameState(Game1.GameState.PAUSE);
            game.MenuPress(game.PlayerOne, Buttons.DPadDown);
            Assert.Equal(Game1.MenuSelection.RESET, game.menuSelection);
            game.MenuPress(game.PlayerOne, Buttons.A);
            Assert.Equal(Game1.GameState.PLAY, game.currentGameState);
            Assert.Equal(1, Game1.level);
            Assert.Equal(0, game.playerScore[0]);
            Assert.Equal(0, game.controller1.playerDamage);

            game.ChangeGameState(Game1.GameState.PAUSE);
            // One step up from START, then A, returns to the title. The selection is set back to
            // SINGLEPLAYER and the title is drawn once.
            game.MenuPress(game.PlayerOne, Buttons.DPadUp);
            game.MenuPress(game.PlayerOne, Buttons.A);
            Assert.Equal(Game1.GameState.START, game.currentGameState);
            Assert.Equal(Game1.MenuSelection.SINGLEPLAYER, game.menuSelection);
            Play.Frame(game);
        }

        [Fact]
        public void FreezeGivesShotsItsTimeOnceAndEndsAfterFiveSeconds()
        {
            Game1 game = Play.Start(false);
            // The shot is born at 100 ms. The assertion below expects 5100, which is 100 plus the
            // 5000 ms freeze.
            game.modelManager.AddBullet(Vector3.Backward, 100, game.PlayerOne);
            Bullet shot = Play.List<Bullet>(game.modelManager, "shots")[0];

            // Setting stopClock makes the next frame switch to FREEZE.
            game.modelManager.stopClock = true;
            Play.Frame(game);
            Assert.Equal(Game1.GameState.FREEZE, game.currentGameState);
            Play.Frame(game);
            Play.Frame(game);
            // After two more frozen frames bornTime is 5100, not 10100, so the 5000 ms is added
            // once and not on every frame.
            Assert.Equal(5100, shot.bornTime);

            Play.Frame(game);
            Assert.Equal(Game1.GameState.FREEZE, game.currentGameState);
            // Moving the freeze start back 5000 ms makes five seconds appear to have passed, so
            // the next frame returns to PLAY.
            game.powerUpStartTime -= 5000;
            Play.Frame(game);
            Assert.Equal(Game1.GameState.PLAY, game.currentGameState);
        }

        [Fact]
        public void LevelScreenResumesPlayWithThePlayersBackAtTheStart()
        {
            Game1 game = Play.Start(false);
            // The craft is moved off its start so the reset after the level screen can be seen.
            game.controller1.playerPosition = new Vector3(0, 10, 0);
            // With no toys left, the next frame ends the level.
            Play.List<BasicModel>(game.modelManager, "models").Clear();
            Play.Frame(game);
            Assert.Equal(Game1.GameState.NEXTLEVEL, game.currentGameState);
            Assert.Equal(2, Game1.level);

            Play.Frame(game);
            Assert.Equal(Game1.GameState.NEXTLEVEL, game.currentGameState);
            // The level screen lasts 3000 ms; moving its start back that far ends it on the next
            // frame.
            game.nextLevelPauseTime -= 3000;
            Play.Frame(game);
            Assert.Equal(Game1.GameState.PLAY, game.currentGameState);
            Assert.Equal(game.controller1.startingPosition, game.controller1.playerPosition);
        }

        [Fact]
        public void DamageOverTenEndsTheGameAndPlayerOnesStartLeadsToTheTitle()
        {
            Game1 game = Play.Start(false);
            // Damage of exactly 10 keeps the game going; only a value above 10 ends it.
            game.controller1.playerDamage = 10;
            Play.Frame(game);
            Assert.Equal(Game1.GameState.PLAY, game.currentGameState);

            game.controller1.playerDamage = 10.5f;
            Play.Frame(game);
            Assert.Equal(Game1.GameState.GAMEOVER, game.currentGameState);
            Assert.Equal(Game1.MenuSelection.MAIN, game.menuSelection);
            // One frame draws the game-over screen before any buttons are pressed.
            Play.Frame(game);

            // On game over, Start from a pad that is not player one is ignored.
            game.MenuPress(PlayerIndex.Two, Buttons.Start);
            Assert.Equal(Game1.GameState.GAMEOVER, game.currentGameState);
            game.MenuPress(game.PlayerOne, Buttons.Start);
            Assert.Equal(Game1.GameState.START, game.currentGameState);
            Assert.Equal(Game1.MenuSelection.SINGLEPLAYER, game.menuSelection);
        }
    }
}
