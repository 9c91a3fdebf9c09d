/*
 * Abstract base for game objects: its constructor registers the object with FlatRedBall's
 * SpriteManager and with the owning ScrGame, and Destroy undoes both registrations.
 */
using System;
using FlatRedBall;
using ELSAVEL.Screens;

namespace ELSAVEL.Entities
{
    public abstract class Entity : PositionedObject
    {
        #region Properties
        /// <summary>
        /// Written only through SetDestroyMe or by subclasses; Destroy neither reads nor clears it.
        /// </summary>
        public bool DestroyMe { get; protected set; }
        public ScrGame scrGame { get; private set; }
        #endregion

        #region Constructor
        public Entity(ScrGame scrGame)
        {
            this.scrGame = scrGame;
            DestroyMe = false;

            SpriteManager.AddPositionedObject(this);
            scrGame.AddEntity(this);
        }
        #endregion

        #region Entity
        /// <summary>
        /// With forced true, only the SpriteManager registration is removed, and removal from
        /// ScrGame is left to the caller.
        /// </summary>
        public virtual void Destroy(bool forced)
        {
            SpriteManager.RemovePositionedObject(this);
            if (!forced)
                scrGame.RemoveEntity(this);
        }
        public virtual void Update()
        { }
        public virtual void SetDestroyMe(bool destroyMe)
        {
            DestroyMe = destroyMe;
        }
        #endregion
    }
}
