// Replaces Farseer Physics: the members this game calls, written from its callers.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics
{
    public enum BodyType
    {
        Static,
        Dynamic
    }

    /// <summary>
    /// A rigid body in a World. Static bodies never move by themselves; dynamic ones are moved by
    /// World.Step. Positions are in physics units (metres).
    /// </summary>
    public class Body
    {
        #region Fields

        internal Vector2 Force;

        #endregion
        #region Properties

        public BodyType BodyType { get; set; }
        public object UserData { get; set; }
        public bool SleepingAllowed { get; set; }
        public bool IgnoreGravity { get; set; }
        public float LinearDamping { get; set; }
        public float AngularDamping { get; set; }
        public Vector2 Position { get; set; }
        public float Rotation { get; set; }
        public Vector2 LinearVelocity { get; set; }
        public List<Fixture> FixtureList { get; private set; }

        /// <summary>
        /// Sets the restitution of every fixture of the body.
        /// </summary>
        public float Restitution
        {
            set
            {
                foreach (Fixture fixture in FixtureList)
                    fixture.Restitution = value;
            }
        }

        /// <summary>
        /// Sum of the fixtures' masses (density times area).
        /// </summary>
        internal float Mass
        {
            get
            {
                float mass = 0;
                foreach (Fixture fixture in FixtureList)
                    mass += fixture.Density * fixture.Shape.Area;
                return mass;
            }
        }

        #endregion

        internal Body()
        {
            FixtureList = new List<Fixture>();
        }

        public void SetTransform(Vector2 position, float rotation)
        {
            Position = position;
            Rotation = rotation;
        }
    }
}
