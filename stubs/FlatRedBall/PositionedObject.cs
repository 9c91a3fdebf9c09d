// Stand-in for FlatRedBall: the members this game calls, written from its callers.
using Microsoft.Xna.Framework;

namespace FlatRedBall
{
    /// <summary>
    /// An object with a position and a Z rotation that can be attached to a parent. An attached
    /// object sits at the parent's position plus its relative position turned by the parent's
    /// rotation, and its rotation adds the parent's.
    /// </summary>
    public class PositionedObject
    {
        #region Fields

        public Vector3 Position;
        public Vector3 RelativePosition;
        public float RotationZ;
        internal float RelativeRotationZ;

        #endregion
        #region Properties

        internal PositionedObject Parent { get; private set; }

        public float X { get { return Position.X; } set { Position.X = value; } }
        public float Y { get { return Position.Y; } set { Position.Y = value; } }
        public float Z { get { return Position.Z; } set { Position.Z = value; } }

        public float RelativeX { get { return RelativePosition.X; } set { RelativePosition.X = value; } }
        public float RelativeY { get { return RelativePosition.Y; } set { RelativePosition.Y = value; } }
        public float RelativeZ { get { return RelativePosition.Z; } set { RelativePosition.Z = value; } }

        #endregion
        #region Methods

        /// <summary>
        /// Attaches to a parent and keeps the relative position as it is.
        /// </summary>
        public void AttachTo(PositionedObject parent)
        {
            AttachTo(parent, false);
        }

        /// <summary>
        /// Attaches to a parent. With changeRelative the relative position and rotation are taken
        /// from where the object stands now, so it does not jump.
        /// </summary>
        public void AttachTo(PositionedObject parent, bool changeRelative)
        {
            Parent = parent;
            if (changeRelative)
            {
                parent.UpdateDependencies();
                Vector3 offset = Position - parent.Position;
                RelativePosition = Vector3.Transform(offset, Matrix.CreateRotationZ(-parent.RotationZ));
                RelativeRotationZ = RotationZ - parent.RotationZ;
            }
            UpdateDependencies();
        }

        public void Detach()
        {
            Parent = null;
        }

        /// <summary>
        /// Moves an attached object to where its parent puts it.
        /// </summary>
        internal void UpdateDependencies()
        {
            if (Parent == null)
                return;
            Parent.UpdateDependencies();
            Position = Parent.Position + Vector3.Transform(RelativePosition, Matrix.CreateRotationZ(Parent.RotationZ));
            RotationZ = Parent.RotationZ + RelativeRotationZ;
        }

        #endregion
    }
}
