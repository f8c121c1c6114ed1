/*
 * Vertex layout for point sprites: a position followed by three floats, described to the graphics
 * device by VertexElements. The offsets in VertexElements must match the order of the fields,
 * because the device reads the vertex data by byte offset.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace alvivia
{
    public struct VertexPointSprite
    {
        public Vector3 Position;
        public float Size;          // Size, in pixels, of vertex
        public float Opacity;       // Opacity of vertex (0.0f-1.0f)
        public float Rotation;
        /// <summary>
        /// Four floats plus two floats give 24 bytes, which covers the three position floats plus
        /// size, opacity and rotation.
        /// </summary>
        public static int SizeInBytes = (sizeof(float) * 4) + sizeof(float) * 2;         // Size of vertex structure


        /// <summary>
        /// The offsets are 0, 12, 16 and 20. By field order, Opacity and Rotation are sent as Color
        /// usage 0 and Color usage 1.
        /// </summary>
        public static VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
            new VertexElement(sizeof(float) * 3, VertexElementFormat.Single, VertexElementUsage.PointSize, 0),
            new VertexElement(sizeof(float) * 4, VertexElementFormat.Single, VertexElementUsage.Color, 0),
            new VertexElement(sizeof(float) * 5, VertexElementFormat.Single, VertexElementUsage.Color, 1)
        };


        public VertexPointSprite(Vector3 position, float size)
        {
            Position = position;
            Size = size;
            // New vertices start fully opaque and unrotated.
            Opacity = 1;
            Rotation = 0;
        }
    }
}
