using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace alvivia
{
    /// <summary>
    /// Base for the particle effects. Keeps up to MaxParticles live particles, works out each
    /// one's place, size, colour and turn from its age, retires it when its life is over, and
    /// draws the live ones as camera-facing textured quads for the camera given to SetCamera.
    /// </summary>
    public abstract class ParticleSystem : DrawableGameComponent
    {
        ParticleSettings settings = new ParticleSettings();
        ContentManager content;
        BasicEffect effect;
        BlendState blendState;
        // Six corners for each particle that can live, filled anew on every draw.
        VertexPositionColorTexture[] vertices;
        List<ParticleVertex> particles = new List<ParticleVertex>();
        Random random = new Random();
        // Seconds since the system started; each particle's Time is its birth on this clock.
        float currentTime;
        Matrix view = Matrix.Identity;
        Matrix projection = Matrix.Identity;

        protected ParticleSystem(Game game, ContentManager content)
            : base(game)
        {
            this.content = content;
        }

        protected abstract void InitializeSettings(ParticleSettings settings);

        public override void Initialize()
        {
            InitializeSettings(settings);
            base.Initialize();
        }

        protected override void LoadContent()
        {
            effect = new BasicEffect(GraphicsDevice);
            effect.TextureEnabled = true;
            effect.VertexColorEnabled = true;
            effect.Texture = content.Load<Texture2D>(settings.TextureName);

            blendState = new BlendState();
            blendState.ColorSourceBlend = blendState.AlphaSourceBlend = settings.SourceBlend;
            blendState.ColorDestinationBlend = blendState.AlphaDestinationBlend = settings.DestinationBlend;
            vertices = new VertexPositionColorTexture[settings.MaxParticles * 6];
            base.LoadContent();
        }

        /// <summary>
        /// Adds a particle at position with the given velocity plus a random horizontal one (random
        /// direction, length between the min and max) and a random vertical one. Nothing is added
        /// while MaxParticles are alive.
        /// </summary>
        public void AddParticle(Vector3 position, Vector3 velocity)
        {
            if (particles.Count >= settings.MaxParticles)
            {
                return;
            }
            float horizontalVelocity = MathHelper.Lerp(settings.MinHorizontalVelocity, settings.MaxHorizontalVelocity, (float)random.NextDouble());
            double horizontalAngle = random.NextDouble() * MathHelper.TwoPi;
            velocity.X += horizontalVelocity * (float)Math.Cos(horizontalAngle);
            velocity.Z += horizontalVelocity * (float)Math.Sin(horizontalAngle);
            velocity.Y += MathHelper.Lerp(settings.MinVerticalVelocity, settings.MaxVerticalVelocity, (float)random.NextDouble());

            ParticleVertex particle;
            particle.Position = position;
            particle.Velocity = velocity;
            particle.Random = new Color(random.Next(256), random.Next(256), random.Next(256), random.Next(256));
            particle.Time = currentTime;
            particles.Add(particle);
        }

        public void SetCamera(Matrix view, Matrix projection)
        {
            this.view = view;
            this.projection = projection;
        }

        public override void Update(GameTime gameTime)
        {
            currentTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            particles.RemoveAll(particle => currentTime - particle.Time >= Life(particle));
            base.Update(gameTime);
        }

        // Duration, lengthened by up to DurationRandomness times it by the particle's first random.
        float Life(ParticleVertex particle)
        {
            return (float)settings.Duration.TotalSeconds * (1 + settings.DurationRandomness * particle.Random.ToVector4().X);
        }

        /// <summary>
        /// Where a particle stands at this age and how it looks. Its speed eases from the start
        /// velocity to EndVelocity times it over its life, gravity accelerates it, its size goes
        /// from a start size to an end size, its colour lies between MinColor and MaxColor, it
        /// turns at its rotate speed and fades out as it ages.
        /// </summary>
        internal void Evaluate(ParticleVertex particle, float age, out Vector3 position, out float size, out Color color, out float rotation)
        {
            Vector4 randomValues = particle.Random.ToVector4();
            float life = Life(particle);
            float normalizedAge = age / life;

            float distance = age + (settings.EndVelocity - 1) * age * normalizedAge / 2;
            position = particle.Position + particle.Velocity * distance + settings.Gravity * age * age / 2;

            float startSize = MathHelper.Lerp(settings.MinStartSize, settings.MaxStartSize, randomValues.Y);
            float endSize = MathHelper.Lerp(settings.MinEndSize, settings.MaxEndSize, randomValues.Y);
            size = MathHelper.Lerp(startSize, endSize, normalizedAge);

            color = Color.Lerp(settings.MinColor, settings.MaxColor, randomValues.Z);
            color.A = (byte)(color.A * MathHelper.Clamp(1 - normalizedAge, 0, 1));

            rotation = MathHelper.Lerp(settings.MinRotateSpeed, settings.MaxRotateSpeed, randomValues.W) * age;
        }

        public override void Draw(GameTime gameTime)
        {
            if (particles.Count == 0)
            {
                return;
            }
            Matrix cameraWorld = Matrix.Invert(view);
            for (int i = 0; i < particles.Count; i++)
            {
                Vector3 position;
                float size, rotation;
                Color color;
                Evaluate(particles[i], currentTime - particles[i].Time, out position, out size, out color, out rotation);

                // The quad faces the camera, turned by the particle's rotation; its corners go
                // clockwise as seen, so the default culling keeps it.
                float cos = (float)Math.Cos(rotation), sin = (float)Math.Sin(rotation);
                Vector3 right = (cameraWorld.Right * cos + cameraWorld.Up * sin) * size / 2;
                Vector3 up = (cameraWorld.Up * cos - cameraWorld.Right * sin) * size / 2;

                vertices[i * 6] = new VertexPositionColorTexture(position - right + up, color, new Vector2(0, 0));
                vertices[i * 6 + 1] = new VertexPositionColorTexture(position + right + up, color, new Vector2(1, 0));
                vertices[i * 6 + 2] = new VertexPositionColorTexture(position + right - up, color, new Vector2(1, 1));
                vertices[i * 6 + 3] = vertices[i * 6];
                vertices[i * 6 + 4] = vertices[i * 6 + 2];
                vertices[i * 6 + 5] = new VertexPositionColorTexture(position - right - up, color, new Vector2(0, 1));
            }

            GraphicsDevice.BlendState = blendState;
            GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
            effect.World = Matrix.Identity;
            effect.View = view;
            effect.Projection = projection;
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, particles.Count * 2);
            }
            base.Draw(gameTime);
        }
    }
}
