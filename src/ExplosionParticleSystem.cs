/*
 * Sets up a particle system for explosion puffs: gray particles that drift outward in all
 * directions, spin slowly and swell from size 1 to a much larger size, drawn with additive
 * blending.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace alvivia
{
    class ExplosionParticleSystem : ParticleSystem
    {
        public ExplosionParticleSystem(Game game, ContentManager content)
            : base(game, content)
        { }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "explosion3";

            settings.MaxParticles = 100;

            // Lifetime is set to 1.5 seconds with a randomness of 1.0, so individual puffs do not
            // all vanish together.
            settings.Duration = TimeSpan.FromSeconds(1.5);
            settings.DurationRandomness = 1.0f;
            settings.MinHorizontalVelocity = -2.0f;
            settings.MaxHorizontalVelocity = 2.0f;

            settings.MinVerticalVelocity = -2.0f;
            settings.MaxVerticalVelocity = 2.0f;
            settings.EndVelocity = 0;

            // Both color bounds are grays, so the puffs read as smoke rather than bright fire.
            settings.MinColor = Color.DarkGray;
            settings.MaxColor = Color.Gray;

            settings.MinRotateSpeed = -1;
            settings.MaxRotateSpeed = 1;

            // Start size is fixed at 1 while end size ranges from 100 to 200, so each puff grows
            // by a factor of 100 to 200 over its life.
            settings.MinStartSize = 1;
            settings.MaxStartSize = 1;
            settings.MinEndSize = 100;
            settings.MaxEndSize = 200;



            // Use additive blending.
            settings.SourceBlend = Blend.SourceAlpha;
            settings.DestinationBlend = Blend.One;
        }

    }
}
