/*
 * Holds a fixed table of platform kinds. Each entry gives a name, a texture name, a collision
 * behaviour, a draw layer, and either a collision point list or an auto-align flag. A Platform
 * object is one placed instance. Init must run first: it registers a graphics object with the
 * given GraphicsManager, keeps its id and the manager, and sets up texture, wrapping, layer and
 * world scrolling from the table entry picked by the type index. SetPlatform, SetRotation, Delete
 * and Dispose all reach that same graphics object through the stored id, so they fail on a null
 * manager if called before Init.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

//handles platform objects
namespace XNAGame
{
    public class Platform
    {
        /// <summary>
        /// One table entry. The two constructors set the last two fields in opposite ways. An entry
        /// built with a collision point list always has _autoAlign false, and an entry built
        /// without one always has a null _collisondata.
        /// </summary>
        public struct platformClassData
        {
            public readonly String _name;
            public readonly String _texure;
            public readonly PlatformCollisonType _collisiontype;
            public readonly float _layer;
            public readonly Vector2[] _collisondata;
            public readonly bool _autoAlign;

            public platformClassData(String Name, String textureName, PlatformCollisonType type, float layer, bool autoalign)
            {
                _name = Name;
                _texure = textureName;
                _collisiontype = type;
                _layer = layer;
                _collisondata = null;
                _autoAlign = autoalign;
            }
            public platformClassData(String Name, String textureName, PlatformCollisonType type, float layer, Vector2[] collisondata)
            {
                _name = Name;
                _texure = textureName;
                _collisiontype = type;
                _layer = layer;
                _collisondata = collisondata;
                _autoAlign = false;
            }
        }


        public enum PlatformCollisonType
        {
            generic = 0,
            safezone = 1,
            deathzone_spikes = 2,
            deathzone_lava = 3,
            nonsolid = 4,
            unstickable = 5,
            goal = 6,
            safezonesticky = 7,
            savezone = 8,
        }

        public enum Platformtype
        {
            grass,
            mud,
            spikes,
            platform,
        }


        /// <summary>
        /// The index into this array is the type number passed to Init. Reordering or inserting
        /// entries changes what every stored type number means. Entry 8 is Lava, which Init also
        /// checks for by its number.
        /// </summary>
        public static readonly platformClassData[] PlatformData = new platformClassData[]
        {
            new platformClassData("Grass", "plat0", PlatformCollisonType.nonsolid, 0.4f, false),
            new platformClassData("Mud", "plat1", PlatformCollisonType.generic, 0.3f, true),
            new platformClassData("Spikes UP", "plat2", PlatformCollisonType.deathzone_spikes, 0.25f, false),
            new platformClassData("Platform", "plat3", PlatformCollisonType.safezone, 0.3f, false),
            new platformClassData("Win Platform", "plat4", PlatformCollisonType.goal, 0.3f, false),
            new platformClassData("Drill", "drillbit", PlatformCollisonType.generic, 0.35f, collisonmesh.drillbit),
            new platformClassData("Mud Tri TL", "rocktri", PlatformCollisonType.generic, 0.2f, collisonmesh.TriTopLef),
            new platformClassData("Sticky Platform", "plat5", PlatformCollisonType.safezonesticky, 0.3f, false),
            new platformClassData("Lava", "TexLava", PlatformCollisonType.deathzone_lava, 0.15f, true),
            new platformClassData("Metal", "TexMetal", PlatformCollisonType.generic, 0.3f, true),
            new platformClassData("Mud Tri BL", "rocktri_Bl", PlatformCollisonType.generic, 0.2f, collisonmesh.TriBotLef),
             new platformClassData("Mud Tri BR", "rocktri_BR", PlatformCollisonType.generic, 0.2f, collisonmesh.TriBotRigh),
            new platformClassData("Mud Tri TR", "rocktri_TR", PlatformCollisonType.generic, 0.2f, collisonmesh.TriTopRig),
            new platformClassData("Spikes DWN", "spikesdown", PlatformCollisonType.deathzone_spikes, 0.25f, false),
            new platformClassData("Save Platform", "plat3", PlatformCollisonType.savezone, 0.3f, false),
            new platformClassData("Invisble", "invis", PlatformCollisonType.generic, 0.1f, false),
            new platformClassData("Drill Body", "drillBody", PlatformCollisonType.generic, 0.2f, false),
            new platformClassData("Tree Bare", "TreeDead", PlatformCollisonType.nonsolid, 0.39f, false),
            new platformClassData("Tree Alive", "TreeLive", PlatformCollisonType.nonsolid, 0.39f, false),
        };



        /// <summary>
        /// type must be a valid index into PlatformData, or the lookup throws
        /// IndexOutOfRangeException. grMan is kept for all later graphics calls.
        /// </summary>
        public void Init(Vector2 pos, Vector2 size, int type, ref GraphicsManager grMan)
        {
            _position = pos;
            _size = size;
            _type = type;
            _gOID = grMan.AddGraphicsObject();
            GraphicsObject get = grMan.GetGraphicsObject(_gOID);
            get.SetPosition(_position);
            get.LoadTexture(PlatformData[_type]._texure);

            // Only entries without a collision point list get a wrapped texture, with a wrap size
            // twice the platform size. If they auto-align, the texture offset is also twice the
            // position, so a platform at (100, 50) gets offset (200, 100).
            if (PlatformData[_type]._collisondata == null) { 
                get.SetWrapBlend(); get.SetSizeWrap(_size * 2); 
                if (PlatformData[_type]._autoAlign) {
                    get.SetTexOffset(_position*2);
                }
            }



            // This tests the index, not the collision type, so only the Lava entry gets a texture
            // offset velocity of (0, -20).
            if (_type == 8){
                get.SetTexOffsetVel( new Vector2(0,-20));
            }

            get.SetSize(_size);

            get.SetScrollWithWorld(true);
            get.SetLayer(PlatformData[_type]._layer);

            _graphicsManager = grMan;
        }
        /// <summary>
        /// Moves and resizes an existing platform. Unlike Init, it always sets the wrap size to
        /// twice the new size, even for entries with a collision point list. It leaves any texture
        /// offset unchanged.
        /// </summary>
        public void SetPlatform(float x, float y, float sizeX, float sizeY)
        {
            _position = new Vector2(x, y);
            _size = new Vector2(sizeX, sizeY);
            GraphicsObject get = _graphicsManager.GetGraphicsObject(_gOID);
            get.SetPosition(_position);
            get.SetSize(_size);
            get.SetSizeWrap(_size*2);
        }

        /// <summary>
        /// The rotation is only stored and passed on to the graphics object. Init never sets it, so
        /// it starts at 0.
        /// </summary>
        public float GetRotation() { return _rotation; }
        public void SetRotation(float rotation)
        {
            _rotation = rotation;
            _graphicsManager.GetGraphicsObject(_gOID).SetRotation(_rotation);
        }

        public Vector2 GetPos() { return _position; }
        /// <summary>
        /// Centre of the unrotated box: position (10, 20) with size (40, 10) gives (30, 25).
        /// </summary>
        public Vector2 GetPosCentered() { return new Vector2(_position.X + _size.X / 2, _position.Y + _size.Y / 2); }
        public Vector2 GetSize() { return _size; }


        public int GetPlatformType() { return _type; }
        /// <summary>
        /// Hides the graphics object before removing it from the manager. Dispose only removes it.
        /// </summary>
        public void Delete() { 
            _graphicsManager.GetGraphicsObject(_gOID).SetActive(false);
            _graphicsManager.RemoveGraphicsObject(_gOID);
        }
        public void Dispose() { _graphicsManager.RemoveGraphicsObject(_gOID); }
        private Vector2 _position;
        private Vector2 _size;
        private float _rotation;
        /// <summary>
        /// Id returned by GraphicsManager.AddGraphicsObject; every graphics call on this platform
        /// goes through it.
        /// </summary>
        private int _gOID;
        private int _type;
        private GraphicsManager _graphicsManager;
    }
}
