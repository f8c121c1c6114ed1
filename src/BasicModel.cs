/*
 * Base class for drawable scene objects. It holds a model, a world matrix and public physics-style
 * fields that other code reads and writes directly. Drawing and the distance collision test both
 * go through the virtual GetWorld, so a subclass that builds extra transforms into GetWorld is
 * drawn and tested at that placement. Update and UpdateGravity do nothing here, and FireMissile
 * returns false; subclasses such as Enemy override some of them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace alvivia
{
    public class BasicModel
    {

        public Matrix world;
        public float scale;
        public bool isPlanet;
        public float mass;
        public Vector3 position;
        public Vector3 velocityVector;
        public Vector3 oldVelVec;
        public bool flagged;
        public bool canBeDestroyed = true;
        public Model model { get; protected set; }
        /// <summary>
        /// Default score that getValue returns unless a subclass overrides it.
        /// </summary>
        public long value = 10;
        public string name = "";

        public virtual void UpdateGravity()
        {

        }

        public virtual bool FireMissile()
        {
            return false;
        }

        public virtual long getValue()
        {
            return this.value;
        }



        public BasicModel(Model m, Matrix w, float s)
        {
            model = m;
            world = w;
            scale = s;
        }

        public BasicModel(String n, Model m, Matrix w, float s)
        {
            name = n;
            model = m;
            world = w;
            scale = s;
        }


        /// <summary>
        /// Compares every mesh of this model with every mesh of the other by their bounding spheres
        /// moved into world space, and returns true at the first overlap. The worst case is meshes
        /// times other meshes sphere tests.
        /// </summary>
        public bool Old_CollidesWith(Model otherModel, Matrix otherWorld)
        {
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (ModelMesh otherMesh in otherModel.Meshes)
                {
                    // Create bounding spheres (remember the transformation!)
                    BoundingSphere sphere1 = mesh.BoundingSphere;
                    BoundingSphere transformedSphere1 = sphere1.Transform(GetWorld());

                    if (transformedSphere1.Intersects(otherMesh.BoundingSphere.Transform(otherWorld)))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses only the translations of the two matrices and discards scale and rotation from
        /// Decompose. Example: origins at (0,0,0) and (3,4,0) are 5 apart, so a distance of 5
        /// returns true and 4.9 returns false.
        /// </summary>
        public bool CollidesWith(Matrix m2, float distance)
        {
            Quaternion rotationQuaternion;
            Vector3 scaleVector, vec1, vec2;

            GetWorld().Decompose(out scaleVector, out rotationQuaternion, out vec1);
            m2.Decompose(out scaleVector, out rotationQuaternion, out vec2);

            Vector3 vec3 = vec1 - vec2;

            float separation = vec3.Length();

            if (separation <= distance)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        public virtual void Update()
        {



        }

        public virtual void Draw(Camera camera)
        {
            // Absolute bone transforms place each mesh relative to the model root before the
            // object's world matrix is applied.
            Matrix[] transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.Projection = camera.projectionMatrix;
                    effect.View = camera.viewMatrix;
                    // The mesh bone transform comes first and GetWorld second, so an override of
                    // GetWorld moves the whole model.
                    effect.World = transforms[mesh.ParentBone.Index] * GetWorld();
                }
                mesh.Draw();
            }
        }

        public virtual Matrix GetWorld()
        {
            return world;
        }

    }

}
