using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace alvivia
{
    // The vertices that make up our particles.
    struct ParticleVertex
    {
        // Store the starting position of the particle.
        public Vector3 Position;
        // Store the starting velocity of the particle.
        public Vector3 Velocity;
        /// <summary>
        /// A per-particle color value, read by the shader as a color. The layout below is Position
        /// at 0 (12 bytes), Velocity at 12 in the Normal slot (12 bytes), this Color at 24 (4
        /// bytes) and Time at 28 as a texture coordinate (4 bytes), 32 bytes in total. SizeInBytes
        /// and the offsets must change together.
        /// </summary>
        public Color Random;

        // Store the current time, in seconds.
        public float Time;

        // Describe the size of this vertex in bytes.
        public const int SizeInBytes = 32;


        // Describe the layout of this vertex structure.
        public static readonly VertexElement[] VertexElements =
            new VertexElement[]
            {
                new VertexElement(0, VertexElementFormat.Vector3,
                                  VertexElementUsage.Position, 0),

                new VertexElement(12, VertexElementFormat.Vector3,
                                  VertexElementUsage.Normal, 0),

                new VertexElement(24, VertexElementFormat.Color,
                                  VertexElementUsage.Color, 0),

                new VertexElement(28, VertexElementFormat.Single,
                                  VertexElementUsage.TextureCoordinate, 0)
            };
    }
}
