using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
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

        // A game on its title screen.
        public static Game1 Title()
        {
            Game1 game = new Game1();
            games.Add(game);
            game.RunOneFrame();
            return game;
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
            game.RunOneFrame();
            return game;
        }

        public static List<T> List<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); ; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                {
                    return (List<T>)field.GetValue(owner);
                }
            }
        }
    }
}
