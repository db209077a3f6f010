/*
 * Owns every drawable object in a dictionary keyed by integer handles issued from 1 upward, and
 * draws them each frame. Init must run before any other method, because it creates the sprite
 * batches and the dictionary they all use. Update visits handles in numeric order, while Render
 * and the group methods follow the dictionary's enumeration order, which SortObjectListByDepth
 * rebuilds by layer. Render draws each active object twice, offset by the shared scroll vector:
 * first with alpha blending and argument 0, then with additive blending sorted front to back and
 * argument 2.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace XNAGame
{
    public class GraphicsManager
    {
        public GraphicsDevice graphicsDev;
        private ContentManager content;
        private SpriteBatch spriteBatch;
        private SpriteBatch spriteBatchWrap;
        private SpriteBatch spriteBatch2;

        private Dictionary<int, GraphicsObject> objectList;
        private int currentObjectIndex;

        private Vector2 scrollVec;

        /// <summary>
        /// Builds a new dictionary by inserting entries in layer order, so later enumerations in
        /// Render and the group methods visit them that way. Keys are kept, so handles held by
        /// callers stay valid. OrderBy is stable, so objects on equal layers keep their previous
        /// relative order.
        /// </summary>
        public void SortObjectListByDepth(bool ascending)
        {
            if (ascending)
            {
                var l = objectList.OrderBy(t => t.Value.GetLayer());
                var o = new Dictionary<int, GraphicsObject>();
                foreach (var a in l) { o.Add(a.Key, a.Value); }
                objectList = o;
            }
            else
            {
                var l = objectList.OrderByDescending(t => t.Value.GetLayer());
                var o = new Dictionary<int, GraphicsObject>();
                foreach (var a in l) { o.Add(a.Key, a.Value); }
                objectList = o;
            }
        }

        public void Init(GraphicsDevice grDev, ContentManager cntnt)
        {
            graphicsDev = grDev;
            content = cntnt;

            // Handles start at 1, so 0 is never issued and can be used by callers to mean no
            // object.
            currentObjectIndex = 1;

            spriteBatch = new SpriteBatch(grDev);
            spriteBatchWrap = new SpriteBatch(grDev);
            spriteBatch2 = new SpriteBatch(grDev);
            objectList = new Dictionary<int, GraphicsObject>();

            scrollVec.X = 0;
            scrollVec.Y = 0;
        }

        /// <summary>
        /// Stores the new object under the current counter and then advances it; for example, the
        /// first call stores under 1, moves the counter to 2 and returns 1. Handles are not reused
        /// after removal.
        /// </summary>
        public int AddGraphicsObject()
        {
            objectList.Add(currentObjectIndex, new GraphicsObject());
            objectList[currentObjectIndex].Init(this, graphicsDev, content);
            currentObjectIndex++;
            return (currentObjectIndex - 1);
        }

        /// <summary>
        /// Returns true whether or not the handle existed, so the result does not report absence.
        /// An object with particles also removes each particle's own entry, since particles are
        /// registered as separate objects under their own handles.
        /// </summary>
        public bool RemoveGraphicsObject(int index)
        {
            if (!(objectList.ContainsKey(index)))
            {
                return true;
            }

            // remove any particles held too!
            if (objectList[index].useParticles)
            {
                foreach (GraphicsObject.Particle go in objectList[index].particleArray)
                {
                    objectList.Remove(go.graphicsObjectIndex);
                }
            }

            objectList.Remove(index);
            return true;
        }

        public void ShowGroup(string name)
        {
            foreach (var pair in objectList)
            {
                pair.Value.GroupShow(name);
            }
        }

        public void HideGroup(string name)
        {
            foreach (var pair in objectList)
            {
                pair.Value.GroupHide(name);
            }
        }

        public void HideAllGroups()
        {
            foreach (var pair in objectList)
            {
                pair.Value.GroupHide();
            }
        }
        
        /// <summary>
        /// Reaches entries by position with ElementAt and passes the given manager reference on to
        /// each object's KillParticles; the count is re-read on every pass.
        /// </summary>
        public void KillAllParticles(ref GraphicsManager gman)
        {
            for (int i = 0; i < objectList.Count; i++)
            {
                objectList.ElementAt(i).Value.KillParticles(ref gman);
            }
        }

        /// <summary>
        /// An unknown handle yields a new GraphicsObject whose Init was never called and which is
        /// not stored, so nothing done to it is drawn.
        /// </summary>
        public GraphicsObject GetGraphicsObject(int index)
        {
            if (objectList.ContainsKey(index))
            {
                return objectList[index];
            }
            else
            {
                return new GraphicsObject();
            }
        }

        
        public void SetScroll(Vector2 scroll)
        {
            scrollVec = scroll;
        }

        public Vector2 GetScroll()
        {
            return scrollVec;
        }

        public void MoveScroll(Vector2 scrollAmount)
        {
            scrollVec = scrollVec + scrollAmount;
        }

        /// <summary>
        /// When false, Update returns at once and objects stop updating, but Render still draws
        /// them.
        /// </summary>
        public bool doUpdate = true;
        public void Update(GameTime gt)
        {
            if (!doUpdate)
            {
                return;
            }
            // Walks every handle from 0 below the next unused one and skips removed ones, so
            // update order is always by handle and ignores any depth sort.
            for (int i = 0; i < currentObjectIndex; i++)
            {
                if (objectList.ContainsKey(i))
                {
                    objectList[i].Update(gt);
                }
            }
        }

        public void Render()
        {
            graphicsDev.Clear(Color.Black);
            // Linear filtering with wrap addressing lets textures tile when source rectangles exceed
            // the texture size.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null);
            foreach(var pair in objectList)
            {
                if (pair.Value.GetActive())
                {
                    pair.Value.Render(spriteBatch, scrollVec, 0);
                }
            }
            spriteBatch.End();

            // FrontToBack orders this pass by each draw's layer depth instead of by submission
            // order, and additive blending brightens whatever the first pass drew.
            spriteBatch2.Begin(SpriteSortMode.FrontToBack, BlendState.Additive, SamplerState.LinearWrap, null, null);
            foreach(var pair in objectList)
            {
                if (pair.Value.GetActive())
                {
                    pair.Value.Render(spriteBatch2, scrollVec, 2);
                }
            }
            spriteBatch2.End();
        }

    }
}
