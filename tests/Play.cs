using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

// One game window at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace alvivia.Tests
{
    /// <summary>
    /// Starts the game as players would from the title, and reaches the lists that the game's
    /// parts keep to themselves.
    /// </summary>
    static class Play
    {
        // Every game made stays referenced and undisposed: disposing one shuts MonoGame's OpenAL
        // down for the whole process, so the next game's sounds fail to load, and a game left to
        // the garbage collector crashes the process when it is finalized.
        static List<Game1> games = new List<Game1>();
        static TimeSpan time;

        // A game on its title screen.
        public static Game1 Title()
        {
            Game1 game = new Game1();
            games.Add(game);
            game.RunOneFrame();
            time = TimeSpan.FromSeconds(1);
            return game;
        }

        // The game time of the last Frame, in milliseconds.
        public static double Time
        {
            get { return time.TotalMilliseconds; }
        }

        // One 16 ms update and a draw of the game, presented, as its loop runs them; the loop's
        // own frames take as many updates as the real time between them asks for.
        public static void Frame(Game1 game)
        {
            TimeSpan elapsed = TimeSpan.FromMilliseconds(16);
            time += elapsed;
            GameTime gameTime = new GameTime(time, elapsed);
            typeof(Game).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game, new object[] { gameTime });
            typeof(Game).GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game, new object[] { gameTime });
            game.GraphicsDevice.Present();
        }

        public static Game1 Start(bool twoPlayer)
        {
            Game1 game = Title();
            game.MenuPress(PlayerIndex.One, Buttons.Start);
            if (twoPlayer)
            {
                game.MenuPress(PlayerIndex.One, Buttons.DPadDown);
                game.MenuPress(PlayerIndex.One, Buttons.A);
                game.MenuPress(PlayerIndex.Two, Buttons.Start);
            }
            else
            {
                game.MenuPress(PlayerIndex.One, Buttons.A);
            }
            Frame(game);
            return game;
        }

        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); ; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                {
                    return (T)field.GetValue(owner);
                }
            }
        }

        public static List<T> List<T>(object owner, string name)
        {
            return Field<List<T>>(owner, name);
        }

        public static Model Model(Game1 game)
        {
            return game.Content.Load<Model>("models\\b");
        }

        // Empties the level of toys and puts these in, with one more far off so that shooting
        // them does not clear the level.
        public static void Toys(Game1 game, params BasicModel[] toys)
        {
            List<BasicModel> models = List<BasicModel>(game.modelManager, "models");
            models.Clear();
            models.Add(new Enemy(Model(game), Matrix.CreateTranslation(0, 100, 0), 1));
            models.AddRange(toys);
        }

        // Fires the shooter's shot from just beside the toy, aimed at it, puts the craft back
        // where it was and runs the frame in which the shot flies.
        public static void Shoot(Game1 game, Controller shooter, BasicModel toy)
        {
            Vector3 at = shooter.playerPosition;
            shooter.playerRotation = Quaternion.CreateFromAxisAngle(Vector3.Up, MathHelper.ToRadians(270));
            shooter.playerPosition = toy.GetWorld().Translation - new Vector3(0.5f, 0, 0);
            game.modelManager.AddBullet(Vector3.Zero, 0, shooter.playerIndex);
            shooter.playerPosition = at;
            Frame(game);
        }
    }
}
