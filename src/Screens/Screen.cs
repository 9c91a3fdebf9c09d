using System;
using System.Collections.Generic;
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Math;
using FlatRedBall.Math.Geometry;

namespace ELSAVEL.Screens
{
    /// <summary>
    /// A layer that also tracks the Entities added to it, so that Screen.Destroy can destroy them.
    /// </summary>
    public class MyLayer : Layer
    {
        #region Fields

        internal PositionedObjectList<Entities.Entity> entities;

        #endregion
        #region Constructors

        public MyLayer(FlatRedBall.Camera camera)
            : base(camera)
        {}

        #endregion
        #region Methods

        public void AddEntity(Entities.Entity entity, ScrollingType scrollType)
        {
            // The list is created on the first add, so a layer with no entities keeps it null.
            if (entities == null)
                entities = new PositionedObjectList<Entities.Entity>();
            entities.Add(entity);
            this.Add(entity, scrollType);
        }

        public void RemoveEntity(Entities.Entity entity)
        {
            entities.Remove(entity);
            this.Remove(entity);
        }

        #endregion
    }

    public enum AsyncLoadingState {
        NotStarted,
        LoadingScreen,
        Done
    } ;

    #region Screen

    /// <summary>
    /// Base screen that owns a list of layers and tears down everything in them in Destroy.
    /// </summary>
    public class Screen : IDisposable
    {
        #region Fields

        protected string strContentManager;

        private AsyncLoadingState asyncLoadingState;
        private string moveToScreen;

        private List<string> listMoveToScreens;
        private List<Layer> layers;

        #endregion
        #region Constructors

        public Screen(string strContentManager)
        {
            this.strContentManager = strContentManager;
            // The initial capacity is 4, which only sets the starting allocation.
            layers = new List<Layer>(4);
        }

        #endregion
        #region Public methods

        /// <summary>
        /// Called once by the screen manager when the screen is created, before its first Activity.
        /// </summary>
        /// <param name="addToManagers">Whether the screen's objects are added to the managers</param>
        public virtual void Initialize(bool addToManagers)
        {
        }

        /// <summary>
        /// Clears and destroys all objects included in this screen.
        /// </summary>
        public virtual void Destroy()
        {
            #region Remove objects

            // Destroy all objects in the scene, clear all lists and dispose of the ContentManager
            for (int layer = layers.Count - 1; layer >= 0; layer--)
            {
                Layer l = layers[layer];
                #region Destroy entities
                if (l is MyLayer && (l as MyLayer).entities != null)
                {
                    var list = (l as MyLayer).entities;
                    // Entities are destroyed back to front, since Destroy may remove them from
                    // this same list.
                    for (int item = list.Count - 1; item > -1; item--)
                    {
                        list[item].Destroy(true);
                    }
                }
                #endregion
                #region Destroy shapes
                if (l.Circles != null)
                {
                    for (int item = l.Circles.Count - 1; item >= 0; item--)
                    {
                        l.Circles[item].RemoveFromManagers();
                    }
                }
                if (l.Polygons != null)
                {
                    for (int item = l.Polygons.Count - 1; item >= 0; item--)
                    {
                        l.Polygons[item].RemoveFromManagers();
                    }
                }
                #endregion
                // The layer is unregistered from ShapeManager after its shapes are removed and
                // before its sprites are.
                ShapeManager.RemoveLayer(l);
                layers.Remove(l);
                #region Destroy sprites
                if (l.Sprites != null)
                {
                    for (int item = l.Sprites.Count - 1; item >= 0; item--)
                    {
                        // Each sprite is removed one way only, which leaves this layer's sprite
                        // list for the reverse loop to walk.
                        l.Sprites[item].RemoveFromManagersOneWay();
                    }
                }
                #endregion
            }


            #endregion
        }

        /// <summary>
        /// The function run every frame by screens after all game physics have been completed.
        /// </summary>
        /// <param name="firstTimeCalled">Whether we are entering this function for the first time since the screen was created</param>
        public virtual void Activity(bool firstTimeCalled)
        {
            if (firstTimeCalled)
            {
                // State from an earlier run is reset, so a reused screen does not keep a pending
                // move.
                moveToScreen = null;
                asyncLoadingState = AsyncLoadingState.NotStarted;
            }
            #region Handle loading if load is not done and we have reached this function the first time

            if (asyncLoadingState == AsyncLoadingState.NotStarted)
            {
                #region Start loading proccess. We are not going to load between screens. Load now.

                // Loading is synchronous, so the only step is adopting the top layer, and the
                // state moves straight to Done.
                AddLayer(SpriteManager.TopLayer);
                
                #endregion
                asyncLoadingState = AsyncLoadingState.Done;
            }

            #endregion
        }


        #region Layer stuff

        /// <summary>
        /// Adds a layer to the list of layers owned by this screen.
        /// </summary>
        /// <param name="layer">Layer to add</param>
        public void AddLayer(Layer layer)
        {
            layers.Add(layer);
        }

        public void AddEntityToLayer(Entities.Entity entity, ScrollingType type)
        {
            foreach (Layer l in layers)
            {
                // Entities go to the first MyLayer in the list. A new one is created only when
                // none exists.
                if (l is MyLayer)
                {
                    (l as MyLayer).AddEntity(entity, type);
                    return;
                }
            }
            // This cast assumes that only a ScrGame calls this method, because it needs its
            // Camera.
            MyLayer layer = new MyLayer(((ScrGame)this).CameraController.Camera);
            this.AddLayer(layer);
            layer.AddEntity(entity, type);
        }

        #endregion
        #region ScreenChanging

        /// <summary>
        /// Registers a screen to move to as soon as possible. This is changed into an actual change when CurrentScreen.Activity is called, which
        /// is a chance for the game to destroy the current screen and load any data to be carried between screens.
        /// </summary>
        /// <param name="strScreenFullName">Name of the screen to go to (i.e. "GameScreenPackage.Screens.Level1")</param>
        public void MoveToScreen(string strScreenFullName)
        {
            // The most recent call wins in moveToScreen. The list, when present, keeps every
            // request, under a lock.
            moveToScreen = strScreenFullName;
            if (listMoveToScreens != null)
            {
                lock (listMoveToScreens)
                {
                    listMoveToScreens.Add(strScreenFullName);
                }
            }
        }

        #endregion

        #region Data

        public string NextScreen
        {
            get { return moveToScreen; }
        }
        public AsyncLoadingState AsyncLoadingState
        {
            get { return asyncLoadingState; }
        }

        #endregion

        #region Interface IDisposable Implemented

        private bool disposed = false;

        /// <summary>
        /// Implemented the IDisposable interface to allow the screen to be disposed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool bDisposing)
        {
            if (!disposed)
            {
                disposed = true;
            }
        }

        #endregion

        #endregion
    }

    #endregion
}
