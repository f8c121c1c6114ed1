using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace alvivia
{
    /// <summary>
    /// How one particle system's particles look and move; each system fills it in its
    /// InitializeSettings, and whatever it leaves keeps these plain defaults.
    /// </summary>
    public class ParticleSettings
    {
        public string TextureName = null;

        public int MaxParticles = 100;

        // Each particle lives Duration, lengthened at random by up to DurationRandomness times it.
        public TimeSpan Duration = TimeSpan.FromSeconds(1);
        public float DurationRandomness = 0;

        public float MinHorizontalVelocity = 0;
        public float MaxHorizontalVelocity = 0;

        public float MinVerticalVelocity = 0;
        public float MaxVerticalVelocity = 0;

        public Vector3 Gravity = Vector3.Zero;

        // The velocity at the end of a particle's life, as a multiple of its start velocity.
        public float EndVelocity = 1;

        public Color MinColor = Color.White;
        public Color MaxColor = Color.White;

        // Radians per second.
        public float MinRotateSpeed = 0;
        public float MaxRotateSpeed = 0;

        // Sizes are in world units.
        public float MinStartSize = 1;
        public float MaxStartSize = 1;
        public float MinEndSize = 1;
        public float MaxEndSize = 1;

        public Blend SourceBlend = Blend.SourceAlpha;
        public Blend DestinationBlend = Blend.InverseSourceAlpha;
    }
}
