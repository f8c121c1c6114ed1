/*
 * Tests ParticleSystem through its private particles list: how long a particle lives, the cap on
 * live particles, and the motion, size, fade and rotation that Evaluate works out. After gives a
 * GameTime whose elapsed part is the given number of seconds.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Xunit;

namespace alvivia.Tests
{
    public class ParticleSystemTests
    {
        static GameTime After(double seconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));
        }

        [Fact]
        public void AParticleLivesItsDurationAndIsThenRetired()
        {
            // Title loads content, which includes the static smoke plume system.
            Game1 game = Play.Title();
            List<ParticleVertex> particles = Play.List<ParticleVertex>(Game1.smokePlumeParticles, "particles");
            Game1.smokePlumeParticles.AddParticle(Vector3.Zero, Vector3.Zero);
            // 3.9 s is inside the 4 s life, so the particle stays. The further 0.2 s brings it to
            // 4.1 s, and it is removed.
            Game1.smokePlumeParticles.Update(After(3.9));
            Assert.Single(particles);
            Game1.smokePlumeParticles.Update(After(0.2));
            Assert.Empty(particles);
        }

        [Fact]
        public void NoMoreThanMaxParticlesLive()
        {
            Game1 game = Play.Title();
            for (int i = 0; i < 150; i++)
            {
                game.explosionParticles.AddParticle(Vector3.Zero, Vector3.Zero);
            }
            // After 150 adds, only 100 particles remain in the explosion system.
            Assert.Equal(100, Play.List<ParticleVertex>(game.explosionParticles, "particles").Count);
        }

        [Fact]
        public void VelocityGravitySizeAndFadeFollowTheSettings()
        {
            Game1 game = Play.Title();
            ParticleSystem smoke = Game1.smokePlumeParticles;
            ParticleVertex particle;
            particle.Position = new Vector3(1, 2, 3);
            particle.Velocity = new Vector3(0.4f, 0.2f, 0);
            particle.Random = new Color(0, 0, 0, 0);
            particle.Time = 0;

            // Halfway through its 4 s life the speed has eased from 1 to 0.875 of its start,
            // so it has covered 1.875 s at its start speed; gravity (-0.2, -0.5, 0) adds
            // (-0.4, -1, 0).
            Vector3 position;
            float size, rotation;
            Color color;
            smoke.Evaluate(particle, 2, out position, out size, out color, out rotation);
            // The 1.875 s at start speed moves the particle by (0.75, 0.375, 0). Adding this to
            // (1, 2, 3) and then adding the gravity term gives (1.35, 1.375, 3).
            Assert.True(Vector3.Distance(new Vector3(1.35f, 1.375f, 3), position) < 1e-4f, position.ToString());
            Assert.Equal(0.505f, size, 4);
            // At half its life the particle's alpha is 127, and its rotation after 2 s is -2.
            Assert.Equal(127, color.A);
            Assert.Equal(-2, rotation, 4);

            // Each new particle gets a horizontal speed of 0 to 0.5 in any direction and a
            // vertical one of 0.1 to 0.65, on top of the velocity it is given.
            List<ParticleVertex> particles = Play.List<ParticleVertex>(smoke, "particles");
            for (int i = 0; i < 200; i++)
            {
                smoke.AddParticle(Vector3.Zero, Vector3.UnitX);
            }
            foreach (ParticleVertex added in particles)
            {
                Vector3 velocity = added.Velocity - Vector3.UnitX;
                Assert.InRange(new Vector2(velocity.X, velocity.Z).Length(), 0, 0.5f);
                Assert.InRange(velocity.Y, 0.1f, 0.65f);
            }
            // These two checks show the random horizontal spread also points toward negative X and
            // negative Z.
            Assert.Contains(particles, added => added.Velocity.X < 0.9f);
            Assert.Contains(particles, added => added.Velocity.Z < -0.1f);
        }
    }
}
