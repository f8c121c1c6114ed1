/*
 * A stationary model: its world is fixed at construction, Update does nothing, and position is
 * copied from the world translation. FireMissile returns true only when isPlanet is set and a draw
 * from 0 to 99 lands on one value, which is about one call in a hundred.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace alvivia
{
    class Enemy : BasicModel
    {
        Matrix rotation = Matrix.Identity;
        Matrix displacement = Matrix.Identity;
        Random random = new Random();

        public override bool FireMissile()
        {
            if (random.Next(0,100) == 47  && isPlanet )
                return true;
            else
                return false;

        }



        public Enemy(Model m, Matrix w, float s)
            : base(m, w, s)
        {
            position = w.Translation;
        }

        public Enemy(String n, Model m, Matrix w, float s)
            : base(n, m, w, s)
        {
            position = w.Translation;
        }


        public override void Update()
        {
        }

        public override Matrix GetWorld()
        {

            return world;
        }
    }
}
