/*
 * Holds triangle vertex lists, each made of three points inside the unit square from 0 to 1.
 * readonly fixes only the array references, so the vertices themselves can still be overwritten.
 */
using Microsoft.Xna.Framework;

namespace XNAGame
{
    public static class collisonmesh
    {
        /// <summary>
        /// drillbit's third vertex sits midway along the edge where y is 1, at x 0.5.
        /// </summary>
        public static readonly Vector2[] drillbit = { new Vector2(0, 0), 
                                                         new Vector2(1, 0), 
                                                         new Vector2(0.5f, 1) };
        public static readonly Vector2[] TriTopLef = { new Vector2(0, 0),
                                                       new Vector2(1,0),
                                                       new Vector2(0,1) };

        public static readonly Vector2[] TriTopRig = { new Vector2(1, 0),
                                                       new Vector2(1,1),
                                                       new Vector2(0,0) };

        public static readonly Vector2[] TriBotLef = { new Vector2(0,1),
                                                       new Vector2(0,0),
                                                       new Vector2(1,1)};

        public static readonly Vector2[] TriBotRigh = { new Vector2(1,1),
                                                        new Vector2(0,1),
                                                        new Vector2(1,0) };
    }
}
