/*
 * Simulates the player's ball for one level: a mouse drag aims and launches it, and each frame
 * adds gravity, rolls the sprite, checks the side walls and the lower bound, and counts down and
 * resets a ball that has stalled. Platform contact is found by a swept test in collide. It steps a
 * probe position along the velocity toward the nearest point on a box, rotated box or outline mesh
 * until the ball touches or the frame's time runs out. DetectPlatformCollisions then places the
 * ball at the contact and applies the platform type's rule: stop, save the spawn point, win, die,
 * stick or bounce. The shared _stopped flag links these parts: aiming works only while it is set,
 * and motion, stall checks and collisions only while it is clear. Init must run first, and when
 * trails are enabled refreshballdata (called by SetStartPosition) must have created the trail
 * object before update uses it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XNAGame
{
    /// <summary>
    /// Owns one ball graphics object, its aimer preview dots, its countdown text, its trail and the
    /// ids of its sound effects; radius, elasticity, friction and the other physics settings come
    /// from the static BallProperties.
    /// </summary>
    class Ball
    {
        GraphicsManager graphicsMan;
        SoundManager soundMan;
        /// <summary>
        /// True while the ball rests and can be aimed; set on spawn, landing, sticking, win and
        /// game over, and cleared only by LaunchBall.
        /// </summary>
        bool _stopped = true;
        /// <summary>
        /// Where gameover returns the ball; changed by SetStartPosition, by landing on a save
        /// platform and by the size adjustment in refreshballdata.
        /// </summary>
        Vector2 spawnPos = new Vector2(0, 0);
        
        GraphicsObject _GOball;
        /// <summary>
        /// Id of the ball's graphics object within the graphics manager.
        /// </summary>
        int ballGOID;

        /// <summary>
        /// Count of consecutive moving frames in which the ball barely moved; once it passes 100
        /// the stall countdown runs.
        /// </summary>
        uint slowsamples = 0;
        /// <summary>
        /// Graphics object id of the countdown text; it is meaningful only while _ballstalltime is
        /// above zero.
        /// </summary>
        int _ballstalltext = 0;
        /// <summary>
        /// Seconds elapsed in the current stall countdown; zero means no countdown is showing.
        /// </summary>
        float _ballstalltime = 0f;
        /// <summary>
        /// Ball position from the previous moving frame, used to measure how far the ball moved in
        /// one frame.
        /// </summary>
        Vector2 comparepos = new Vector2(0, 0);
        /// <summary>
        /// Last digit shown, so the text is replaced and the tick plays only when the digit
        /// changes.
        /// </summary>
        string _prevBallStallText = "";
        /// <summary>
        /// Graphics object id of the particle trail, or -1 when none exists.
        /// </summary>
        int _gObjBalltrails = -1;


        /// <summary>
        /// Stick events since the last safe landing or game over, compared against
        /// BallProperties.maxstickcount.
        /// </summary>
        byte _noofsticks = 0;

        //Sound
        int ballcollsion_hit;
        /// <summary>
        /// Sound slot ids returned by LoadSoundFX; each is played through
        /// soundMan.GetSoundObject(id).
        /// </summary>
        int ballcollsion_sticky;
        int ballcollsion_powerup;
        int ballcollsion_gameover;
        int ballcollsion_spikes;
        int ballcollsion_lava;
        int ballcollision_win;
        int countdown_tick;


        /// <summary>
        /// Adds a fresh ball graphics object, drawn centred on its position, and leaves the ball
        /// stopped, ready to aim. The sounds are loaded once for each sound manager, so calling
        /// this again (as reset_game does) neither loses nor doubles them.
        /// </summary>
        public void Init(ref GraphicsManager grMan, ref SoundManager sMan, ContentManager c)
        {
            graphicsMan = grMan;
            // The content manager must be stored before the sounds below are loaded, because
            // LoadSoundFX reads cmanager.
            SetContentManager(ref c);
            ballGOID = graphicsMan.AddGraphicsObject();
            _GOball = graphicsMan.GetGraphicsObject(ballGOID);
            _GOball.LoadTexture(BallProperties.texture);
            _GOball.SetSize(new Vector2(BallProperties.RADIUS * 2, BallProperties.RADIUS * 2));
            // With centre alignment, the single stored position serves as the centre that
            // GetPositionCentered and the collision code work with.
            _GOball.SetAlignCentre(true);
            _GOball.SetScrollWithWorld(true);
            _stopped = true;

            if (soundMan != sMan)
            {
                soundMan = sMan;
                ballcollsion_hit = LoadSoundFX("ballcollsion_hit");
                ballcollsion_sticky = LoadSoundFX("ballcollsion_sticky");
                ballcollsion_powerup = LoadSoundFX("ballcollsion_powerup");
                ballcollsion_gameover = LoadSoundFX("ballcollsion_gameover");
                ballcollsion_spikes = LoadSoundFX("ballcollsion_spikes");
                ballcollsion_lava = LoadSoundFX("ballcollsion_lava");
                ballcollision_win = LoadSoundFX("ballcollision_win");
                countdown_tick = LoadSoundFX("countdown_tick");
            }
        }

        /// <summary>
        /// Reserves a SoundFX slot, loads the named SoundEffect asset through cmanager and binds it
        /// to that slot; the returned slot id is what later calls play.
        /// </summary>
        private int LoadSoundFX(string assetname)
        {
            int id = soundMan.AddSound<SoundFX>();
            object sound = soundMan.GetLoadedSound(soundMan.LoadSound<SoundEffect>(assetname, cmanager));
            soundMan.GetSoundObject(id).set_sound(ref sound);
            return id;
        }

        /// <summary>
        /// Get Position of spawn 
        /// </summary>
        public Vector2 SpawnPosition
        {
            get
            {
                return spawnPos;
            }

        }

        public void SetPos(Vector2 v)
        {
            _GOball.SetPosition(v);
        }

        public void SetContentManager(ref ContentManager c)
        {
           cmanager = c;
        }

        public void SetVelocity(Vector2 v)
        {
            _GOball.SetVelocity(v);
        }

        public GraphicsObject GetGraphicsObject()
        {
            return _GOball;
        }

        public int GraphicsObjectID()
        {
            return ballGOID;
        }

        /// <summary>
        /// Launches ball - does not reset ball.
        /// </summary>
        /// <param name="launchvector">velocity to launch</param>
        public void LaunchBall(Vector2 launchvector)
        {            
            // A launch is ignored while the ball is already moving, so a second launch cannot
            // change its flight.
            if (_stopped)
            {
                _GOball.SetVelocity(launchvector);                
                _stopped = false;
            }
        }

        /// <summary>
        /// Returns the ball to spawnPos at rest and clears the stick count; it plays no sound
        /// itself, so callers that want one play it first.
        /// </summary>
        public void gameover()
        {
            _noofsticks = 0;
            _stopped = true;
            _GOball.SetVelocity(new Vector2(0, 0));
            _GOball.SetPosition(spawnPos);
        }

        /// <summary>
        /// Stops the ball where it is, switches the global game state to levelComplete and plays
        /// the win sound; unlike gameover, it does not move the ball.
        /// </summary>
        public void win()
        {
            _stopped = true;
            _GOball.SetVelocity(new Vector2(0, 0));
            Game1.currentGameState = Game1.GameState.levelComplete;
            soundMan.GetSoundObject(ballcollision_win).vplay();
        }

        /// <summary>
        /// Updates Motion of Ball as well as sprite rotation. Also controls Aimer
        /// </summary>
        /// <param name="dt">Time of last update</param>
        public void update(GameTime dt,GraphicsManager grMan)
        {
            //Aimer Start
            MouseState ms = Mouse.GetState();
            // A new press starts aiming only while the ball rests and no drag is in progress; it
            // creates aimPredCount small dots for the trajectory preview.
            if (ms.LeftButton == ButtonState.Pressed && !_mouseDown && _stopped)
            {
#region Setup Aimer graphics objects
                _gObjClick = new Int32[BallProperties.aimPredCount];
                for (int i = 0; i < BallProperties.aimPredCount; i++)
                {
                    _gObjClick[i] = grMan.AddGraphicsObject();
                    GraphicsObject GO = grMan.GetGraphicsObject(_gObjClick[i]);
                    GO.SetPosition(GetPositionCentered());
                    GO.SetScrollWithWorld(true);
                    GO.LoadTexture("plat3");
                    GO.SetSize(new Vector2(2, 2));                    
                }
#endregion
                _mouseDown = true;
                // The drag origin is the ball position with the graphics manager's vertical scroll
                // added, and it is compared with raw mouse coordinates below.
                _mouseStartClick = new Vector2(GetPositionCentered().X, GetPositionCentered().Y + graphicsMan.GetScroll().Y);
            }else
                if (ms.LeftButton == ButtonState.Pressed && _mouseDown)
                {
                    Vector2 mouseEnd = new Vector2(ms.X, ms.Y);
                    Vector2 aimDir = (mouseEnd - _mouseStartClick);
                    float aimDirLength = aimDir.Length();
                    float powerModifier;
                    // Power grows linearly with drag length up to _ballaimersensitivity (50) and
                    // is capped there: a 25-unit drag gives half of launchpower, and any drag of
                    // 50 or more gives all of it.
                    if (_ballaimersensitivity > aimDirLength)
                    {
                        powerModifier = (aimDirLength / _ballaimersensitivity) * BallProperties.launchpower;                        
                    }
                    else
                    {
                        powerModifier = BallProperties.launchpower;
                    }
                    
                    // A zero-length drag stays a zero vector, at zero power.
                    if (aimDirLength > 0)
                        aimDir /= aimDirLength; //into unit vector
                    aimDir *= powerModifier;
                    // Dot i shows where the ball would be t = 0.1·i seconds after a launch with
                    // -aimDir: x moves linearly, and y adds 250·t², which is half of the 500
                    // units/s² gravity applied in flight. At t = 0.2 the drop term is 10 units.
                    for (int i = 0; i < BallProperties.aimPredCount; i++)
                    {
                        float t = i * 0.1f;
                        GraphicsObject GO = grMan.GetGraphicsObject (_gObjClick [i]);
                        float xpred = GetPositionCentered().X + t * -aimDir.X;
                        float ypred = GetPositionCentered().Y + t * (-aimDir.Y +  250 * t);
                        GO.SetPosition(new Vector2(xpred, ypred));
                        
                    }
                }
            // Release repeats the power calculation and launches the ball opposite the drag, like
            // a slingshot; the shot counter goes up and the preview dots are removed.
            if (ms.LeftButton == ButtonState.Released && _mouseDown)
            {
                Vector2 mouseEnd = new Vector2(ms.X, ms.Y);
                Vector2 aimDir = (mouseEnd - _mouseStartClick);
                float aimDirLength = aimDir.Length();
                float powerModifier;
                if (_ballaimersensitivity > aimDirLength)
                {
                    powerModifier = (aimDirLength / _ballaimersensitivity) * BallProperties.launchpower;
                }
                else
                {
                    powerModifier = BallProperties.launchpower;
                }
                Vector2 launchVector;
                if (aimDirLength > 0)
                    aimDir /= aimDirLength; //into unit vector
                aimDir *= powerModifier;
                launchVector = -aimDir;                
                LaunchBall(launchVector);
                _mouseDown = false;
                BallProperties.noofshots++;
                for (int i = 0; i < BallProperties.aimPredCount; i++)
                {
                    grMan.RemoveGraphicsObject(_gObjClick [i]);
                }


                _gObjClick = null;
            }
            //Aimer End

            //Update Ball Movement
            if (!_stopped)
            {
                string stallnumberAsString;
                // A frame counts as slow when the squared distance moved is under 16·dt. At 60
                // frames per second that limit is about 0.27, meaning less than roughly 0.5 units
                // of movement.
                if ((comparepos - GetPosition()).LengthSquared() < (16d * dt.ElapsedGameTime.TotalSeconds))
                {
                    slowsamples++;
                    if (slowsamples > 100)
                    {
                        // After 2.5 seconds of countdown the ball counts as stuck: the text is
                        // removed, the game-over sound plays and the ball respawns. The return
                        // skips the rest of this frame's movement.
                        if (_ballstalltime > 2.5f)
                        {
                            _prevBallStallText = "";
                            _ballstalltime = 0f;
                            graphicsMan.RemoveGraphicsObject(_ballstalltext);
                            soundMan.GetSoundObject(ballcollsion_gameover).vplay();
                            gameover();
                            return;
                        }
                        else
                            if (_ballstalltime == 0)
                            {
                                _ballstalltext = graphicsMan.AddGraphicsObject();
                                graphicsMan.GetGraphicsObject(_ballstalltext).LoadAsText("arialFont24", "3", Color.White);
                                _prevBallStallText = "3";
                                graphicsMan.GetGraphicsObject(_ballstalltext).SetScrollWithWorld(false);
                                graphicsMan.GetGraphicsObject(_ballstalltext).SetPosition(new Vector2(240f, 350f));
                                _ballstalltime += (float)dt.ElapsedGameTime.TotalSeconds;
                                soundMan.GetSoundObject(countdown_tick).vplay();
                            }
                            else
                            {
                                _ballstalltime += (float)dt.ElapsedGameTime.TotalSeconds;
                                // The digit shown is 3.5 minus the elapsed time, rounded to a
                                // whole number: 3 at 0.4 s, 2 at 1.2 s and 1 at 2.2 s.
                                stallnumberAsString = (string.Format("{0:0}", 3.5f - _ballstalltime));
                                if (_prevBallStallText != stallnumberAsString)
                                {
                                    graphicsMan.GetGraphicsObject(_ballstalltext).SetTextToUse(stallnumberAsString);
                                    _prevBallStallText = stallnumberAsString;
                                    soundMan.GetSoundObject(countdown_tick).vplay();

                                }
                                
                            }
                    }
                }
                else
                {
                    // Any frame with normal movement resets the slow count; if a countdown was
                    // showing, it is cancelled and its text removed.
                    if (slowsamples != 0)
                    {
                        slowsamples = 0;
                        if (_ballstalltime > 0)
                        {
                            _ballstalltime = 0f;
                            graphicsMan.RemoveGraphicsObject(_ballstalltext);
                        }
                    }
                }
                // Stored after the check, so the next frame measures exactly one frame's movement.
                comparepos = GetPosition();
                //gravity
                _GOball.SetVelocity(new Vector2(_GOball.GetVelocity().X,
                                                _GOball.GetVelocity().Y + 500 * (float)dt.ElapsedGameTime.TotalSeconds));
                //rotation
                float circumference = (float)Math.PI * (2 * BallProperties.RADIUS);
                // Horizontal speed divided by circumference gives revolutions per second, and
                // multiplying by 2π and dt gives this frame's turn. With radius 10 and a speed of
                // about 62.8, the ball turns once per second.
                float distance = _GOball.GetVelocity().X / circumference; // distance / full rotation
                _GOball.SetRotation(_GOball.GetRotation() + distance * MathHelper.TwoPi * (float)dt.ElapsedGameTime.TotalSeconds);

                //world boundries
                if ((GetPosition().X + BallProperties.RADIUS) > Game1.WINDOW_WIDTH)
                {
                    // The ball is pushed back inside the window, and its horizontal speed is
                    // reversed and scaled by elasticity only while it still moves outward, so it
                    // is not flipped back and forth while pressed to the wall.
                    _GOball.SetPosition(new Vector2(Game1.WINDOW_WIDTH - BallProperties.RADIUS, GetPosition().Y));
                    if (_GOball.GetVelocity().X > 0)
                        _GOball.SetVelocity(new Vector2(_GOball.GetVelocity().X * -BallProperties._elasticity,
                                                        _GOball.GetVelocity().Y));
                }
                // The left wall at x = 0 is handled the same way.
                if ((GetPosition().X - BallProperties.RADIUS) < 0.0f)
                {
                    _GOball.SetPosition(new Vector2(BallProperties.RADIUS, GetPosition().Y));
                    if (_GOball.GetVelocity().X < 0)
                        _GOball.SetVelocity(new Vector2(_GOball.GetVelocity().X * -BallProperties._elasticity,
                                                        _GOball.GetVelocity().Y));
                }
                // Once the ball's lower edge passes y = 0 it respawns without a sound; gravity
                // adds to y, so the playable world lies at negative y.
                if ((GetPosition().Y + BallProperties.RADIUS) > 0.0f)
                {                    
                    gameover();                    
                }


                if (BallProperties.trailEnabled)
                {
                    // The trail emits while in flight; the else branch sets mode 0 to stop
                    // emitting once stopped.
                    graphicsMan.GetGraphicsObject(_gObjBalltrails).particleEmitterMode = GraphicsObject.EMITTER_TRAIL;
                    // The emitter follows the ball each moving frame, which requires
                    // refreshballdata to have created the trail object while trails were enabled.
                    graphicsMan.GetGraphicsObject(_gObjBalltrails).SetPosition(GetPositionCentered());
                }

            }else
            {
                if(BallProperties.trailEnabled)
                    graphicsMan.GetGraphicsObject(_gObjBalltrails).particleEmitterMode = 0;
            }
            
        }

        /// <summary>
        /// Returns top-left of ball 
        /// </summary>
        public Vector2 GetPosition()
        {
            return _GOball.GetPosition();
        }

        /// <summary>
        /// Returns the same value as GetPosition; callers use it as the ball's centre.
        /// </summary>
        public Vector2 GetPositionCentered()
        {

            return (_GOball.GetPosition());
        }

        /// <summary>
        /// Sets spawn position of ball and moves the ball there
        /// </summary>
        /// <param name="newpos">New Spawn Position</param>
        public void SetStartPosition(Vector2 newpos)
        {
            spawnPos = newpos;
            _GOball.SetPosition(spawnPos);
            // A new start resets the shot count, and refreshballdata then reapplies the texture,
            // size and trail from the current BallProperties.
            BallProperties.noofshots = 0;
            refreshballdata();
        }

        public Vector2 GetVelocity()
        {
            return _GOball.GetVelocity();
        }

        /// <summary>
        /// Tests the moving ball against each platform in order. For each hit it moves the ball to
        /// the contact, pushes it out of any overlap and applies that platform type's response.
        /// Velocity v is read again for every platform, so a bounce off one platform changes what
        /// the next one sees.
        /// </summary>
        public void DetectPlatformCollisions(Platform[] platformArray, GameTime gt)
        {
            if (!_stopped)
            {
                for (int i=0; i < platformArray.Length; i++)
                {
                    // Non-solid platforms never collide and are skipped before any geometry work.
                    if (Platform.PlatformData[platformArray[i].GetPlatformType()]._collisiontype == Platform.PlatformCollisonType.nonsolid)
                    { continue; }
                                        
                    float TimeatCollision;
                    Vector2 colpos;
                    Vector2 v = _GOball.GetVelocity(); 

                    // collide reports the time within this frame at which contact begins and the
                    // nearest platform point at that time.
                    bool colided = collide(platformArray[i],(float)gt.ElapsedGameTime.TotalSeconds,out TimeatCollision,out colpos);
                    if (colided)
                    {
                        //Move ball without changes in velocity
                        Vector2 Newpos = GetPositionCentered() + v * (TimeatCollision * 0.999f - 0.001f);
                        // The ball moves along its unchanged velocity to just short of the contact
                        // time (99.9% of it, minus 0.001 s), so it ends slightly outside the
                        // platform; a hit at time 0 moves it back by 0.001·v.
                        _GOball.SetPosition(Newpos);
                        // pn points from the contact point to the ball and serves as the collision
                        // normal; pnc is the ball's offset from the platform centre and is used by
                        // the landing rules.
                        Vector2 pn = GetPositionCentered() - colpos;
                        Vector2 pnc = GetPositionCentered() - platformArray[i].GetPosCentered();


                        //ensure that the ball doesnt escape and clip into a plat block
                        if (pn.LengthSquared() < (BallProperties.RADIUS * BallProperties.RADIUS))
                        {
                            // If the ball still overlaps, pn is rescaled to the missing distance
                            // and added, leaving the ball one radius from the contact: with radius
                            // 10 and a 7-unit gap it moves 3 units out. A near-zero pn is skipped
                            // because it has no usable direction.
                            if (pn.LengthSquared() > 0.0001f)
                            {
                                pn *= (BallProperties.RADIUS - pn.Length()) / pn.Length();
                                Newpos = GetPosition() + pn;
                                _GOball.SetPosition(Newpos);

                            }
                        }
                        switch (Platform.PlatformData[platformArray[i].GetPlatformType()]._collisiontype)
                        {
                            case Platform.PlatformCollisonType.safezone:
                                // Safe and save platforms catch the ball only when it falls
                                // onto them (v.Y > 0) with its centre within the platform width.
                                if (v.Y > 0)
                                    if (Math.Abs(pnc.X) < platformArray[i].GetSize().X/2)
                                    {
                                        _GOball.SetVelocity(new Vector2(0, 0));
                                        _stopped = true;
                                        _noofsticks = 0;
                                    }
                                break;

                            // Works like a safe landing, but the landing spot also becomes the new
                            // spawnPos.
                            case Platform.PlatformCollisonType.savezone:
                                if (v.Y > 0)
                                    if (Math.Abs(pnc.X) < platformArray[i].GetSize().X / 2)
                                    {
                                        _GOball.SetVelocity(new Vector2(0, 0));
                                        _stopped = true;
                                        _noofsticks = 0;
                                        spawnPos = _GOball.GetPosition();
                                    }
                                break;

                            // Sticky platforms catch the ball from any side when its centre lies
                            // within the half-width horizontally or within the half-height
                            // vertically, and they play the sticky sound.
                            case Platform.PlatformCollisonType.safezonesticky:
                                if ((Math.Abs(pnc.X) < platformArray[i].GetSize().X / 2) | (Math.Abs(pnc.Y) < platformArray[i].GetSize().Y/2))
                                {
                                    soundMan.GetSoundObject(ballcollsion_sticky).vplay();
                                    _GOball.SetVelocity(new Vector2(0, 0));
                                    _stopped = true;
                                    _noofsticks = 0;
                                }                                    
                                break;

                            // The goal is won only when the ball is falling and the contact's
                            // horizontal offset pn.X is under 2 units.
                            case Platform.PlatformCollisonType.goal:
                                if (v.Y > 0)
                                    if (Math.Abs(pn.X) < 2f)
                                        win();
                                break;

                            // Spikes and lava both end the attempt, each with its own sound.
                            case Platform.PlatformCollisonType.deathzone_spikes: //spikes
                                soundMan.GetSoundObject(ballcollsion_spikes).vplay();
                                gameover();
                                break;

                            case Platform.PlatformCollisonType.deathzone_lava: //lava
                                soundMan.GetSoundObject(ballcollsion_lava).vplay();
                                gameover();
                                break;
                        }

                        // Only a ball that no platform rule stopped goes on to stick or bounce.
                        if (!_stopped)
                        {

                            // With ceiling stickiness any contact sticks. With wall stickiness a
                            // contact sticks when it is mostly sideways (|pn.X| above 2) or the
                            // ball is falling. Once maxstickcount sticks are used the ball bounces
                            // instead, and continue skips the bounce for this platform.
                            if ((BallProperties.ceilingsticky) || ((BallProperties.wallsticky) && ((Math.Abs(pn.X) > 2)||(v.Y > 0))))
                            {
                                if (_noofsticks < BallProperties.maxstickcount)
                                {
                                    _noofsticks++;
                                    _GOball.SetVelocity(new Vector2(0, 0));
                                    _stopped = true;
                                    soundMan.GetSoundObject(ballcollsion_sticky).vplay();
                                    continue;
                                }
                            }
                            // The bounce reflects the normal part of the velocity scaled by
                            // elasticity and adds friction along the sign of the horizontal speed.
                            // For v = (0, 100), normal (0, -1) and elasticity 0.8, dot is -100 and
                            // the new velocity is (0, -60). Only an approaching ball (dot < 0)
                            // changes, and the hit sound needs dot² over 2000, an approach speed
                            // above about 44.7.
                            pn.Normalize();
                            float dot = (v.X * pn.X) + (v.Y * pn.Y);
                            if (dot < 0)
                            {
                                _GOball.SetVelocity(v - 2 * dot * pn * BallProperties._elasticity +
                                                    new Vector2(Math.Sign(v.X) * BallProperties._friction, 0));
                                if ((dot * dot) > 2000)
                                    soundMan.GetSoundObject(ballcollsion_hit).vplay();
                            }
                        }
                    }                     
                }
            }
        }

#region Platform Ball Collision Detection

        /// <summary>
        /// Find closest point on plane between point A and B. 
        /// </summary>
        /// <param name="posA">Staring point of plane</param>
        /// <param name="posB">Ending point of plane</param>
        /// <param name="PointToTest">Actual ball pos</param>
        private Vector2 findClosePointToPlane(Vector2 posA,Vector2 posB,Vector2 PointToTest,out bool intersects)
        {
            // Projects the point onto segment A-B, clamped to its ends. intersects is the sign of
            // the 2D cross product of B-A and P-A, and which side counts as inside depends on the
            // outline's winding. For A = (0,0), B = (10,0) and P = (4,-3), the point is (4,0) and
            // the cross product is -30, so intersects is true.
            Vector2 lineDir = posB - posA;
            Vector2 normLineDir = Vector2.Normalize(lineDir);
            float distAlong = Vector2.Dot(normLineDir, (PointToTest - posA));
            distAlong = MathHelper.Clamp(distAlong, 0, lineDir.Length());
            intersects = ((posB.X - posA.X) * (PointToTest.Y - posA.Y) - (posB.Y - posA.Y) * (PointToTest.X - posA.X)) < 0f;
            return posA + distAlong*normLineDir;
        }

        /// <summary>
        /// Mesh vertices are scaled by the platform size and offset from GetPos, and each edge
        /// joins consecutive vertices, with the last joined back to the first. The result is the
        /// nearest point over all edges, and intersected stays true only if every edge test is
        /// true. If no edge point is within 100 units (squared 10000), the origin is returned.
        /// </summary>
        private Vector2 findClosestMesh(Vector2 pos, Vector2[] meshlist, Vector2 PlatformPos, Vector2 dimensions, out bool intersected)
        {
            intersected = true;
            Vector2 bestpt = new Vector2(0f,0f);
            float sqrd_dist = 10000f;
            for (int i = 0; i < (meshlist.Length); i++)
            {                
                Vector2 closestpt;
                bool pointintersected;
                if (i != (meshlist.Length-1))
                    closestpt = findClosePointToPlane(meshlist[i]*dimensions+PlatformPos, meshlist[i + 1]*dimensions+PlatformPos, pos,out pointintersected);
                else
                    closestpt = findClosePointToPlane(meshlist[i] * dimensions + PlatformPos, meshlist[0]*dimensions + PlatformPos, pos,out pointintersected);


                float dist = (pos - closestpt).LengthSquared();
                if (dist < sqrd_dist)
                {
                    sqrd_dist = dist;
                    bestpt = closestpt;
                }
                if (!pointintersected)
                {
                    intersected = false;
                }
            }
            return bestpt;
        }

        /// <summary>
        /// Handles a rotated box by turning the point into the platform's unrotated frame with the
        /// inverse rotation, solving the axis-aligned case around the origin, then rotating and
        /// translating the answer back.
        /// </summary>
        private Vector2 findclosestpointtorotplat(Vector2 pos, Vector2 Platformcenter, Vector2 dimensions, float rotation,out bool intersected)
        {
            Matrix mat = Matrix.CreateRotationZ(rotation);
            Vector2 posRelPlat = pos - Platformcenter;
            posRelPlat = Vector2.Transform(posRelPlat, Matrix.Invert(mat));
            //Platform will now be unrotated
            Vector2 closestpt = findclosestpointtoplatform(posRelPlat, new Vector2(0, 0), dimensions,out intersected);
            closestpt = Vector2.Transform(closestpt, mat);
            closestpt += Platformcenter;
            return closestpt;
        }

        /// <summary>
        /// For a 40 by 20 box at the origin, the point (5, 8) is inside with margins of 15 and 2,
        /// so the y face is nearer and the result is (5, 10). The outside point (30, 4) clamps only
        /// x, giving (20, 4).
        /// </summary>
        private Vector2 findclosestpointtoplatform(Vector2 pos, Vector2 Platformcenter, Vector2 dimensions,out bool intersected)
        {
            dimensions = dimensions/2;
            Vector2 offset = pos - Platformcenter;
            // Inside the box only the axis of the nearest face snaps to that face, on the sign
            // side; outside, only the exceeding axes are clamped. A zero sign gives the centre on
            // that axis.
            intersected = ((Math.Abs(offset.X) < dimensions.X)&&(Math.Abs(offset.Y) < dimensions.Y));
            bool nearestX = (dimensions.X - Math.Abs(offset.X)) < (dimensions.Y - Math.Abs(offset.Y));
            Vector2 closestOffset = offset;
            if (!(Math.Abs(offset.X) < dimensions.X) || (intersected && nearestX))
            { closestOffset.X = dimensions.X*Math.Sign(offset.X); }
            if (!(Math.Abs(offset.Y) < dimensions.Y) || (intersected && !nearestX))
            { closestOffset.Y = dimensions.Y*Math.Sign(offset.Y); }
            return Platformcenter + closestOffset;
        }

        

        /// <summary>
        /// Finds when, within MaxTime seconds, the moving ball first touches the platform, by
        /// stepping a probe position along the velocity. Shape 0 is an axis-aligned box, 1 a
        /// rotated box and 2 an outline mesh, and the mesh takes precedence over rotation.
        /// </summary>
        private bool collide(Platform plat, float MaxTime, out float TimeAtCollison, out Vector2 PositionAtCollision)
        {
            float currentTime = 0;
            byte shape = 0;
            bool col;
            Vector2 closestpoint;
            PositionAtCollision = new Vector2(0,0);
            Vector2 testPos = GetPositionCentered();

            if (plat.GetRotation() != 0.0f){shape = 1; }
            if (Platform.PlatformData[plat.GetPlatformType()]._collisondata != null) {shape = 2; }

           while (true)
            {
                col = false;
                switch (shape)
                {
                    case 0: closestpoint = PositionAtCollision = findclosestpointtoplatform(testPos, plat.GetPosCentered(), plat.GetSize(), out col);
                        break;
                     
                    case 1: closestpoint = PositionAtCollision = findclosestpointtorotplat(testPos,plat.GetPosCentered(),plat.GetSize(),plat.GetRotation(),out col);
                        break;

                    case 2: closestpoint = PositionAtCollision = findClosestMesh(testPos, Platform.PlatformData[plat.GetPlatformType()]._collisondata, plat.GetPos(), plat.GetSize(),out col);
                        break;

                    default: closestpoint = PositionAtCollision = findclosestpointtoplatform(testPos, plat.GetPosCentered(), plat.GetSize(), out col);
                        break;
                }

                float TCollisionDetected;

                // A probe inside the shape, or within radius plus 0.01 of it, counts as a hit at
                // the current probe time.
                if (col)
                {
                    TimeAtCollison = currentTime;
                    return(true);
                }

                Vector2 diff = testPos - closestpoint;
                float _radius = BallProperties.RADIUS+0.01f;
                if (diff.LengthSquared() < (_radius * _radius))
                {
                    TimeAtCollison = currentTime;
                    return (true);
                }
                // N points from the nearest platform point to the probe. closingVel is the
                // velocity along N and is negative when approaching; dNdotN is the ball's actual
                // current distance from that point along N.
                Vector2 N = diff / diff.Length();
                float closingVel = _GOball.GetVelocity().X * N.X + _GOball.GetVelocity().Y * N.Y;
                Vector2 dist = GetPositionCentered() - closestpoint;
                float dNdotN = dist.X*N.X+dist.Y*N.Y;
                // A ball that is not approaching, or that lies on the far side of the nearest
                // point, cannot hit this frame.
                if ((closingVel > -1E-7f)||(dNdotN < 0))
                {
                    //moving away from platform
                    TimeAtCollison = 0f;
                    return(false);
                }
                
                // Time for the gap along N to shrink to one radius, measured from the ball's
                // actual position: with distance 30, radius 10 and closingVel -400 it is (10 - 30)
                // / -400 = 0.05 s.
                TCollisionDetected = (BallProperties.RADIUS - dNdotN) / closingVel;


                // A contact later than this frame's time is left to a later frame.
                if ((TCollisionDetected > MaxTime) || (TCollisionDetected < 0))
                {
                    TimeAtCollison = 0f;
                    return(false);
                }


                // The probe moves to the predicted contact and the loop tests again, because on
                // corners, rotated boxes and meshes the nearest point can change as the ball
                // moves.
                testPos = GetPositionCentered() + _GOball.GetVelocity() * ((TCollisionDetected));
                currentTime = TCollisionDetected;

            }
        }


        /// <summary>
        /// Checks circle overlap against each power-up; when collect returns true, the ball's
        /// settings are reapplied through refreshballdata. A null array is ignored, and the return
        /// value is always 0.
        /// </summary>
        public int DetectPowerupCollisions(Powerup[] powerupArray)
        {
            if (powerupArray != null)
            {
                for (int i = 0; i < powerupArray.Length; i++)
                {
                    float x = powerupArray[i].getPos().X - GetPositionCentered().X;
                    float y = powerupArray[i].getPos().Y - GetPositionCentered().Y;

                    float dist_sq = (x * x) + (y * y);
                    // Power-up hit radius is ball RADIUS plus POWERUP_RADIUS; collected ones are
                    // skipped so sounds do not repeat.
                    if (dist_sq < ((BallProperties.RADIUS+Powerup.POWERUP_RADIUS)*(BallProperties.RADIUS+Powerup.POWERUP_RADIUS)) && !powerupArray[i].iscollected()) //powerup collision 
                    {
                        soundMan.GetSoundObject(ballcollsion_powerup).vplay();
                        // collect receives the running game from Program.game as a GameControl.
                        GameControl gameControl = Program.game;
                        if (powerupArray[i].collect(graphicsMan,ref gameControl))
                            refreshballdata();   
                    }

                }
            }
            return 0;
        }




#endregion
        /// <summary>
        /// Used when containing data about ball changes, allows realtimeupdating of Ball Physics
        /// </summary>
        public void refreshballdata()
        {
            // The old size is kept so spawnPos can be raised by half the growth. Going from radius
            // 10 to 15 (size 20 to 30) lowers spawnPos.Y by 5, which keeps the ball's bottom at
            // the same height; a smaller ball moves it down instead.
            Vector2 sz = _GOball.GetSize();
            _GOball.LoadTexture(BallProperties.texture);
            _GOball.SetSize(new Vector2(BallProperties.RADIUS * 2, BallProperties.RADIUS * 2));
            spawnPos.Y -= ((_GOball.GetSize().Y / 2) - (sz.Y / 2)); //makes it so when you change ball, it doesnt get stuck


            // With trails on, any existing trail is replaced by a new continuous particle trail at
            // the ball. With trails off, an existing one is removed and the id reset to -1.
            if (BallProperties.trailEnabled)
            {
                if (_gObjBalltrails != -1)
                {
                    graphicsMan.RemoveGraphicsObject(_gObjBalltrails);
                }
                _gObjBalltrails = graphicsMan.AddGraphicsObject();
                GraphicsObject _GObTrail = graphicsMan.GetGraphicsObject(_gObjBalltrails);
                _GObTrail.LoadAsParticleSystem();
                _GObTrail.SpawnContinuousTrail(GetPositionCentered(), Color.AliceBlue, 1.0f, 2.0f, 100.0f, 5);
            }
            if (!BallProperties.trailEnabled)
            {
                if (_gObjBalltrails != -1)
                {
                    graphicsMan.RemoveGraphicsObject(_gObjBalltrails);
                    _gObjBalltrails = -1;
                }
            }
        }

        /// <summary>
        /// Mouse Variables
        /// </summary>
        private Vector2 _mouseStartClick;
        /// <summary>
        /// True from the press that starts aiming until the release that launches.
        /// </summary>
        private bool _mouseDown = false;

        /// <summary>
        /// Graphics object ids of the trajectory preview dots; null when not aiming.
        /// </summary>
        private int[] _gObjClick = null;
        /// <summary>
        /// Drag length, in mouse units, that gives full launch power.
        /// </summary>
        float _ballaimersensitivity = 50f;

        /// <summary>
        /// Content manager used to load sound assets; Init sets it before any sound is loaded.
        /// </summary>
        private ContentManager cmanager;

    }
}
