/*
 * Represents one collectible on the level and also manages the power-ups the player holds.
 * Collecting runs a fixed sequence: remove the sprite, burst particles in the type's colour, and
 * record the type in a static three-slot table of type and level shared by every instance. The
 * first time a type is seen, it then pauses the game and shows a popup; finally it applies the
 * effect to the static BallProperties through CastPowerupEffect. The type number indexes
 * PowerupData, selects the switch case and forms the texture name. Init must run before the other
 * instance methods, since it stores the managers they use.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;


namespace XNAGame
{
    public class Powerup
    {
        /// <summary>
        /// Fixed display data for one power-up type: its burst colour, plus the name and
        /// description shown in the popup.
        /// </summary>
        public struct powerupClassData
        {
            public readonly Color _col;
            public readonly String _name;
            public readonly String _desc;
            public powerupClassData(String Name, Color col, String Description)
            {
                _col = col;
                _name = Name;
                _desc = Description;
            }
        }
        /// <summary>
        /// Indexed by power-up type, so the entry order must match the cases in CastPowerupEffect
        /// and the numbered powerup textures.
        /// </summary>
        public static readonly powerupClassData[] PowerupData = new powerupClassData[6] {new powerupClassData("Art", Color.Green,
            "Adds particle effect to ball\n" +
            "With an Art Degree, you could become\n" +
            "a Concept Artist, Architecture Designer\n" +
            "Editorial Illustrator or Freelance Artist")
            ,new powerupClassData("Physics", Color.Blue,
            "Increases Launch Power\n" +
            "With a Physics Degree, you could become\n" +
            "a Nuclear Engineer, Aeronautics technician\n" +
            "or materials scientist")
            ,new powerupClassData("Chemistry", Color.Orange, 
            "Increases Ball Stickiness\n" +
            "With a Chemistry Degree, you could be\n" +
            "a Scientific Researcher, Paint Technician\n " +
            "or work for a Pharmaceutical company")
            ,new powerupClassData("Biology", Color.Red, 
            "Decreases ball size\n" +
            "With a Biology Degree, you could become\n" +
            "a Zoo Biologist, Forensic Scientist\n"+
            "or work in Health Care")
            ,new powerupClassData("Maths", Color.Cyan, 
            "Longer aiming guide\n" +
            "With a Maths Degree, you could become\n" +
            "an Aeronautics Researcher, Engineer,\n" +
            "Computer Programmer or Accountant")
            ,new powerupClassData("Sports Science", Color.Lime, 
            "Enables the bouncier football\n"+
            "With a Sports Science Degree you could\n"+
            "become a Sports Therapist, Sports Coach\n"+
            "or Fitness Instructor")};
        private const int POWERUP_TYPE = 0;
        private const int POWERUP_LEVEL = 1;
        /// <summary>
        /// Number of power-ups held at once; collecting a new type when every slot is taken drops
        /// the oldest.
        /// </summary>
        private const int MAX_POWERUPS = 3;
        /// <summary>
        /// Half of the 32 pixel sprite, used to turn the centre position into the sprite's top-left
        /// corner.
        /// </summary>
        public const float POWERUP_RADIUS = 16f;
        private int _gOID;
        private Vector2 _pos;
        private int _type;
        private bool _collected;
        private GraphicsManager _graphicsManager;
        private UIPopupManager _popmgr;
        /// <summary>
        /// One row per slot. Column POWERUP_TYPE holds the type, or -1 when the slot is empty, and
        /// column POWERUP_LEVEL holds its level. Being static, the table outlives any single
        /// pickup.
        /// </summary>
        private static int[,] currentpowerups = new int[MAX_POWERUPS, 2] { { -1, 0 }, { -1, 0 }, { -1, 0 } };
        /// <summary>
        /// Marks the types whose popup has been shown. resetcollectedpowerups leaves it alone, so
        /// each popup appears only once.
        /// </summary>
        private static bool[] viewedPowerups = new bool[PowerupData.Length];
        /// <summary>
        /// Casts each held type back to level 0 before emptying its slot, so BallProperties returns
        /// to its base values instead of keeping the old effects.
        /// </summary>
        public static void resetcollectedpowerups()
        {
            for (int i = 0; i < MAX_POWERUPS; ++i)
            {
                if (currentpowerups[i, POWERUP_TYPE] != -1)
                    CastPowerupEffect(currentpowerups[i, POWERUP_TYPE], 0);
                currentpowerups[i, POWERUP_TYPE] = -1;
                currentpowerups[i, POWERUP_LEVEL] = 0;
            }
        }
        /// <summary>
        /// Applies the effect of powerup type powerupType at the given level to the shared
        /// BallProperties; level 0 means the base state. Unknown types fall through the switch and
        /// return false. Several cases write BallProperties.texture, so the last type cast decides
        /// which ball texture shows.
        /// </summary>
        public static bool CastPowerupEffect(int powerupType, int level)
        {
            bool bChanged = false;
            switch(powerupType)
            {
                //TRAIL
                case 0:
                    // Level 0 turns the trail off; every higher level gives the same trail and
                    // texture.
                    if (level == 0) 
                    { 
                        BallProperties.trailEnabled = false;
                        BallProperties.texture = "ball";
                        bChanged = true; 
                    }
                    else 
                    { 
                        BallProperties.trailEnabled = true;
                        BallProperties.texture = "ball2";
                        bChanged = true;
                    }
                    break;
                //LAUNCH POWER
                case 1:
                    // Each level adds 50: level 0 gives 600 and level 2 gives 700.
                    BallProperties.launchpower = 600 + (50*level);
                    if(level == 0)
                    {
                        BallProperties.texture = "ball";                    
                    }
                    else
                    {
                        BallProperties.texture = "ball_physics";
                    }
                    bChanged = true;
                    break;
                //ELASTICITY
                case 2:
                    if(level == 0)
                    {
                        BallProperties._elasticity = 0.8f;
                        BallProperties._friction = -0.8f;
                        BallProperties.ceilingsticky = false;
                        BallProperties.wallsticky = false;
                        BallProperties.maxstickcount = 1;
                    BallProperties.texture = "ball";
                    }
                    else
                    {
                        // Effects build up by level: level 1 raises friction only, level 2 adds
                        // wall sticking, level 3 adds ceiling sticking, and level 4 or more allows
                        // a stick count of 2. Only the level 0 branch restores elasticity,
                        // stickiness and stick count.
                        BallProperties._friction = -10.8f;
                        BallProperties.texture = "ball_chem";
                        if (level >= 2)
                            BallProperties.wallsticky = true;
                        if (level >= 3) 
                            BallProperties.ceilingsticky = true;
                        if (level >= 4) 
                            BallProperties.maxstickcount = 2;
                    }
                    bChanged = true;
                   
                    break;
                //RADIUS
                case 3:
                    // Radius shrinks 4 per level from 24, e.g. level 2 gives 16, and stops at 4
                    // from level 5 on, so the ball never reaches zero size.
                    BallProperties.RADIUS = Math.Max(4f, 24 - (4.0f*level));
                    
                    bChanged = true;
                    break;
                //AIM TRAJECTORY
                case 4:
                    // Three more prediction points per level: level 0 gives 5 and level 3 gives
                    // 14.
                    BallProperties.aimPredCount = 5 + (3 * level);
                    if (level == 0)
                    {
                        BallProperties.texture = "ball";
                    }
                    else
                    {
                        BallProperties.texture = "ball_maths";
                    }
                        bChanged = true;
                    break;
                //FOOTBALL SHAPED
                case 5:
                    // Only the ball texture changes for this type.
                    if (level == 0)
                    {
                        BallProperties.texture = "ball";
                    }
                    else
                    {
                        BallProperties.texture = "football";
                    }
                    bChanged =true;
                    break;
            }
            return bChanged;
        }
        public static void update(GameTime dt)
        {

        }
        /// <summary>
        /// Creates this pickup's sprite in the manager and keeps its id for later Delete,
        /// SetPowerup or collect calls. With pos (100, 200), the 32 by 32 sprite's corner goes to
        /// (84, 184), which centres it on pos.
        /// </summary>
        public void Init(Vector2 pos, int powerupType, ref GraphicsManager gman, ref UIPopupManager popman)
        {
            _graphicsManager = gman;
            _pos = pos;
            _type = powerupType;
            _gOID = gman.AddGraphicsObject();
            _popmgr = popman;
            GraphicsObject smallcircle = gman.GetGraphicsObject(_gOID);
            smallcircle.SetPosition(new Vector2((_pos.X - POWERUP_RADIUS), (_pos.Y - POWERUP_RADIUS)));
            smallcircle.LoadTexture("powerup"+_type);
            smallcircle.SetSize(new Vector2(32, 32));
            smallcircle.SetScrollWithWorld(true);
            smallcircle.SetLayer(0.5f);
        }
        /// <summary>
        /// Switches the sprite off before removing it from the manager.
        /// </summary>
        public void Delete()
        {
            _graphicsManager.GetGraphicsObject(_gOID).SetActive(false);
            _graphicsManager.RemoveGraphicsObject(_gOID);
        }
        /// <summary>
        /// Reuses the sprite Init created, giving it a new place and type texture.
        /// </summary>
        public void SetPowerup(Vector2 pos, int powerupType)
        {
            _pos = pos;
            _type = powerupType;
            _graphicsManager.GetGraphicsObject(_gOID).SetPosition(new Vector2((_pos.X - POWERUP_RADIUS), (_pos.Y - POWERUP_RADIUS)));
            _graphicsManager.GetGraphicsObject(_gOID).LoadTexture("powerup"+_type);
        }
        public Vector2 getPos() { return _pos; }
        public int getType() { return _type; }
        public bool iscollected() { return _collected; }
        /// <summary>
        /// Marks this pickup collected and returns whether the effect was applied. The type must
        /// lie within PowerupData, which is indexed directly. The burst uses a fresh object turned
        /// into a particle system, so each collection adds MAX_PARTICLES graphics objects plus the
        /// emitter itself.
        /// </summary>
        public bool collect(GraphicsManager gman, ref GameControl gc)
        {
            _collected = true;
            gman.RemoveGraphicsObject(_gOID);
            int explosionID = gman.AddGraphicsObject();
            gman.GetGraphicsObject(explosionID).LoadAsParticleSystem();
            gman.GetGraphicsObject(explosionID).SpawnExplosion(_pos, PowerupData[_type]._col, 10);

            //this updates the powerup array.
            //if we have not already collected the type of powerup we wish to collect, add it to the array
            int ourslot = -1;
            // Slots fill from the front. A matching slot means the type is already held, so its
            // level rises; otherwise the first empty slot takes the new type at level 1.
            for (int i = 0; i < MAX_POWERUPS; ++i)
            {
                //simple increment to level if we already have a powerup of the desired type
                if (currentpowerups[i, POWERUP_TYPE] == _type)
                {
                    currentpowerups[i, POWERUP_LEVEL]++;
                    ourslot = i;
                    break;
                }
                else //if the slot is unoccupied, add the new powerup
                    if (currentpowerups[i, POWERUP_TYPE] == -1)
                    {
                        currentpowerups[i, POWERUP_TYPE] = _type;
                        currentpowerups[i, POWERUP_LEVEL] = 1;
                        ourslot = i;
                        break;
                    }
            }
            //we couldn't find a free slot, nor the powerup already.
            if (ourslot == -1)
            {
                //shuffle the array forwards and put the powerup at the back.

                int i = 0;
                // All slots are full with no match. Slot 0 holds the earliest type, so its effect
                // is undone before the rows shift up one place and the new type goes into the last
                // slot at level 1. For example, [Art 2, Physics 1, Maths 1] collecting Biology
                // leaves [Physics 1, Maths 1, Biology 1]. The loop exits with i equal to
                // MAX_POWERUPS - 1.
                CastPowerupEffect(currentpowerups[i, POWERUP_TYPE], 0);
                for (i = 0; i < MAX_POWERUPS - 1; ++i)
                {
                    currentpowerups[i, POWERUP_TYPE] = currentpowerups[i + 1, POWERUP_TYPE];
                    currentpowerups[i, POWERUP_LEVEL] = currentpowerups[i + 1, POWERUP_LEVEL];
                }
                currentpowerups[i, POWERUP_TYPE] = _type;
                currentpowerups[i, POWERUP_LEVEL] = 1;
                ourslot = i;
            }
            // The pause set here is lifted by the popup's accept button.
            if (!viewedPowerups[_type])
            {
                gc.PauseGame();
                ShowPowerupPopup(gc);
                viewedPowerups[_type] = true;
            }
            //make sure powerup effect is properly cast
            return CastPowerupEffect(currentpowerups[ourslot, POWERUP_TYPE], currentpowerups[ourslot, POWERUP_LEVEL]);
        }
        /// <summary>
        /// Builds a popup of background, text, type icon and accept button, registers it with the
        /// popup manager and makes it the active popup. Every part ignores world scroll and is
        /// placed relative to the background at (85, 150).
        /// </summary>
        UIPopup ShowPowerupPopup(GameControl gc)
        {
            UIPopup p = new UIPopup();

            UImage popup_back = new UImage();
            int popup_back_graph_id = _graphicsManager.AddGraphicsObject();
            var temp = _graphicsManager.GetGraphicsObject(popup_back_graph_id);
            popup_back.SetGraphicsObject(ref temp);
            popup_back.GetGraphicsObject().LoadTexture("textBox");
            popup_back.GetGraphicsObject().SetPosition(new Vector2(85, 150));
            popup_back.GetGraphicsObject().SetScrollWithWorld(false);
            // LoadTexture resets size, so scaling after it shrinks the background to three
            // quarters of its texture. p_size below reads this scaled size.
            popup_back.GetGraphicsObject().SetScale(new Vector2(0.75f, 0.75f));
            popup_back.GetGraphicsObject().SetLayer(0.6f);
            p.SetPopupBackground(ref popup_back);

            UITextbox popup_txt = new UITextbox();
            XFont popup_font = new XFont();
            int gid = _graphicsManager.AddGraphicsObject();
            _graphicsManager.GetGraphicsObject(gid).LoadAsText("arialFont18", "", Color.Black);
            var temp2 = _graphicsManager.GetGraphicsObject(gid);
            popup_txt.SetGraphicsObject(ref temp2);
            popup_txt.SetFont(ref popup_font);
            // The name goes on the first line, followed by the type's description lines.
            popup_txt.SetText(PowerupData[_type]._name + "\n" +
                                PowerupData[_type]._desc);
            popup_txt.GetGraphicsObject().SetScrollWithWorld(false);

            //adjust popup_txt position...

            Vector2 p_pos = popup_back.GetGraphicsObject().GetPosition();
            Vector2 p_size = popup_back.GetGraphicsObject().GetSize();
            // The text sits 50 pixels right of and 20 pixels below the background's corner,
            // leaving room for the icon placed 15 pixels in.
            p_pos.X += 50;
            p_pos.Y += 20;
            popup_txt.SetPosition(p_pos);

            p.SetUITextBox(ref popup_txt);


            UIButton popup_powerup = new UIButton();
            var temp3 = _graphicsManager.GetGraphicsObject(_graphicsManager.AddGraphicsObject());
            popup_powerup.SetGraphicsObject(ref temp3);
            popup_powerup.GetGraphicsObject().LoadTexture("powerup" + _type);

            Vector2 p_posi = popup_back.GetGraphicsObject().GetPosition();
            p_posi.X += 15;
            p_posi.Y += 15;
            popup_powerup.SetPosition(p_posi);
            popup_powerup.GetGraphicsObject().SetLayer(0.85f);
            popup_powerup.GetGraphicsObject().SetScrollWithWorld(false);
            p.AddButton(ref popup_powerup);

            UIButton popup_accept_button = new UIButton();
            var temp4 = _graphicsManager.GetGraphicsObject(_graphicsManager.AddGraphicsObject());
            popup_accept_button.SetGraphicsObject(ref temp4);
            popup_accept_button.GetGraphicsObject().LoadTexture("btn_test");
            Vector2 p_posit = popup_back.GetGraphicsObject().GetPosition();
            // The button is placed relative to the scaled background: for a 300 by 225 background,
            // its left edge is about 214 pixels in and its vertical centre sits 150 pixels down.
            p_posit.X += p_size.X / 1.4f; //offset the button appropriately
            p_posit.Y += (p_size.Y / 1.5f) - (popup_accept_button.GetGraphicsObject().GetSize().Y / 2); //offset the button appropriately
            popup_accept_button.SetPosition(p_posit);
            popup_accept_button.GetGraphicsObject().SetLayer(0.85f); //on top of everything
            popup_accept_button.GetGraphicsObject().SetScrollWithWorld(false);

            // Accepting hides every popup and resumes the game that collect paused.
            popup_accept_button.SetOnLClickEvent(() =>
            {
                _popmgr.DisableAll();
                gc.ResumeGame();
            });

            p.AddButton(ref popup_accept_button);

            p.SetGroupName("gameplay");
            // Added inactive and then handed to SetActivePopup using the id that AddPopup returns.
            p.SetActive(false);

            int pID = _popmgr.AddPopup(ref p);
            _popmgr.SetActivePopup(pID);


            return p;
        }
        /// <summary>
        /// Removes the sprite by its id, as Delete does, but without switching it off first.
        /// </summary>
        public void Dispose()
        {
            _graphicsManager.RemoveGraphicsObject(_gOID);
        }
    }
}
