/*
 * Configures a particle system for a smoke plume: small textured sprites that rise, spin slowly
 * and swell over four seconds. All particle behavior comes from the base ParticleSystem; this
 * class only fills in its settings.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace alvivia
{
    /// <summary>
    /// Custom particle system for creating a smoke plume effect.
    /// </summary>
    class SmokePlumeParticleSystem : ParticleSystem
    {

        public SmokePlumeParticleSystem(Game game, ContentManager content)
            : base(game, content)
        { }


        /// <summary>
        /// Sets the particle system settings.
        /// </summary>
        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Particles\\blue_smoke2";

            // Caps the number of live particles at 600.
            settings.MaxParticles = 600;

            settings.Duration = TimeSpan.FromSeconds(4);

            settings.MinHorizontalVelocity = 0;
            settings.MaxHorizontalVelocity = 0.5f;

            settings.MinVerticalVelocity = .1f;
            settings.MaxVerticalVelocity = .65f;

            // Gravity drifts the plume toward negative X and downward over each particle's life.
            settings.Gravity = new Vector3(-.2f, -.5f, 0);

            settings.EndVelocity = .75f;

            settings.MinRotateSpeed = -1;
            settings.MaxRotateSpeed = 1;

            settings.MinStartSize = .01f;
            settings.MaxStartSize = .1f;

            // End sizes of 1 to 6 against start sizes of 0.01 to 0.1 mean every particle grows at
            // least tenfold.
            settings.MinEndSize = 1;
            settings.MaxEndSize = 6;
        }
    }
}
