/*
 * Holds one drawable item, which may be an image, a line of text or a particle emitter, together
 * with its own motion state, and draws it through a SpriteBatch. The constructor only makes sure
 * the shared texture cache exists. Init must run next, because it stores the GraphicsManager and
 * ContentManager and allocates the particle array that LoadTexture, LoadAsText and
 * LoadAsParticleSystem rely on. Each frame, Update integrates position, velocity and texture
 * offset; for emitters it also spawns particles into other GraphicsObjects held by the same
 * GraphicsManager. Render draws only when both the object's own flag and its group flag are on,
 * and only in the pass whose drawMode matches its blend setting.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace XNAGame
{
    public class GraphicsObject
    {
        //DATA STORAGE

        //cached data
        Vector2 pos;
        /// <summary>
        /// Units per second; Update moves pos by this amount each second of game time.
        /// </summary>
        Vector2 vel;
        /// <summary>
        /// Constant acceleration in units per second squared; Update applies it to both pos and
        /// vel.
        /// </summary>
        Vector2 acc;
        Vector2 size;
        float textScale;
        /// <summary>
        /// Size of the source rectangle used in wrap mode; LoadTexture sets it to the texture's
        /// pixel size.
        /// </summary>
        Vector2 sizeWrap;
        /// <summary>
        /// Top-left corner of the source rectangle in wrap mode. Update moves it by texOffsetVel,
        /// so the drawn region scrolls across the texture.
        /// </summary>
        Vector2 texOffset;
        Vector2 texOffsetVel;
        float rotation;
        /// <summary>
        /// Depth value passed to SpriteBatch.Draw and DrawString; Init sets it to 0.5.
        /// </summary>
        float layer;
        bool alignCentre;
        /// <summary>
        /// When true, Render adds the world scroll times parallaxFactor. When false, the object
        /// stays fixed on screen, as the popups and menu items set it.
        /// </summary>
        bool scrollWithWorld;
        bool active;
        /// <summary>
        /// Second visibility flag, switched by group name. Render needs both this and active to be
        /// true, while Update checks only active, so objects in a hidden group keep moving.
        /// </summary>
        bool groupActive;
        string groupName;

        //graphics data
        GraphicsDevice graphicsDev;
        GraphicsManager graphicsMan;
        Microsoft.Xna.Framework.Content.ContentManager content;

        //type
        Texture2D texture;
        bool displayImage;
        Color color;
        SpriteFont font;
        string textToDisplay;
        bool displayText;

        //special objects
        public const int MAX_PARTICLES = 100; //max number of particles in the system.
        /// <summary>
        /// Each entry refers by index to a separate GraphicsObject in graphicsMan. The emitter
        /// pushes position, velocity and appearance into those objects when it spawns a particle.
        /// </summary>
        public Particle[] particleArray;
        //particle
        public int currentParticle; // the current next place to put a particle in the system. cyclic array.
        public bool useParticles;
        
        bool particleUpdateEachFrame;
        float timeSinceLastUpdate; //for internal timing
        /// <summary>
        /// Seconds between trail spawns; SpawnContinuousTrail sets it to one divided by the rate.
        /// </summary>
        float timeBetweenNewParticles;

        //particle emitter types
        public const int EMITTER_TRAIL = 1; //particle emitter spews forth particles in a trail.
        public int particleEmitterMode;
        float particleEmitterDirection;
        float particleEmitterDispersalAngle;
        float particleEmitterSpeed;
        //graphics object data
        int spriteDrawMode; // 0 is normal, 1 is wrap texture, 2 is additive blending
        float parallaxFactor;
        Random rand;

        /// <summary>
        /// Shared by every instance and keyed by content asset name. Each texture name goes through
        /// the ContentManager once, and later loads reuse the same Texture2D.
        /// </summary>
        static Dictionary<string, Texture2D> textureList;
        public Color GetColor() {return color;}
        public SpriteFont GetSpriteFont() { return font; }
        public void SetSpriteFont(SpriteFont spf) { font = spf; }
        /// <summary>
        /// Only creates the shared cache on the first construction; all other fields keep their
        /// defaults until Init runs.
        /// </summary>
        public GraphicsObject()
        {
            if(textureList == null)
            {
                textureList = new Dictionary<string, Texture2D>();
            }
        }
        /// <summary>
        /// Resets every motion, display and particle setting to its default. It must come before
        /// any load call, because LoadTexture and LoadAsText read content, and the particle methods
        /// read graphicsMan and particleArray.
        /// </summary>
        public void Init(GraphicsManager grMan, GraphicsDevice grDev, Microsoft.Xna.Framework.Content.ContentManager cntnt)
        {
            graphicsMan = grMan;
            graphicsDev = grDev;
            content = cntnt;
            pos.X = 0;
            pos.Y = 0;
            vel.X = 0;
            vel.Y = 0;
            size.X = 100;
            size.Y = 100;
            textScale = 1;
            texOffset.X = 0;
            texOffset.Y = 0;
            texOffsetVel.X = 0;
            texOffsetVel.Y = 0;
            rotation = 0;
            layer = 0.5f;
            parallaxFactor = 1.0f; // 1.0f for normal, less for further away, more for front

            alignCentre = false;
            scrollWithWorld = true;
            displayImage = false;
            displayText = false;

            color = Color.White;
            particleArray = new Particle[MAX_PARTICLES];
            particleUpdateEachFrame=false;
            timeSinceLastUpdate = 0;
            timeBetweenNewParticles = 0.1f;
            particleEmitterMode = 0;
            active = true;
            groupActive = true;
            groupName = "gameplay";
            rand = new Random();
            spriteDrawMode = 0; // normal drawing
        }
        public void SetActive(bool act)
        {
            active = act;
        }
        public bool GetActive()
        {
            return active;
        }
        public void SetGroupName(string name)
        {
            groupName = name;
        }
        public string GetGroupName()
        {
            return groupName;
        }
        public void GroupShow()
        {
            groupActive = true;
        }
        public void GroupHide()
        {
            groupActive = false;
        }
        /// <summary>
        /// Lets a caller broadcast to many objects at once: only an object whose group name equals
        /// name changes, and the rest are left as they were.
        /// </summary>
        public void GroupShow(string name)
        {
            if (groupName == name)
                groupActive = true;
        }
        public void GroupHide(string name)
        {
            if (groupName == name)
                groupActive = false;
        }
        public void SetTextSize(float scaleFactor)
        {
            textScale = scaleFactor;
        }
        public float GetTextScaleFactor()
        {
            return textScale;
        }
        /// <summary>
        /// Checks the shared cache before loading. Size and sizeWrap are reset to the texture's
        /// pixel size, so SetSize or SetScale must come after this call. For example, a 64 by 32
        /// texture followed by SetScale(0.75, 0.75) ends at 48 by 24.
        /// </summary>
        public void LoadTexture(string nameTex)
        {
            if(textureList.ContainsKey(nameTex))
            {
                texture = textureList[nameTex];
            }
            else
            {
                texture = content.Load<Texture2D>(nameTex);
                textureList.Add(nameTex, texture);
            }
            size.X = texture.Width;
            size.Y = texture.Height;
            sizeWrap.X = texture.Width;
            sizeWrap.Y = texture.Height;

            displayImage = true;
        }
        /// <summary>
        /// Text and image use separate flags in Render, so one object can draw both. The text uses
        /// font, color and textScale.
        /// </summary>
        public void LoadAsText(string fontName, string textToUse, Color colorToUse)
        {
            font = content.Load<SpriteFont>(fontName);
            textToDisplay = textToUse;
            displayText = true;
            color = colorToUse;
        }
        /// <summary>
        /// Deactivates and then removes all MAX_PARTICLES particle objects through the given
        /// manager. It relies on LoadAsParticleSystem having filled in the indices.
        /// </summary>
        public void KillParticles(ref GraphicsManager gman)
        {
            for (int i = 0; i < MAX_PARTICLES; ++i)
            {
                gman.GetGraphicsObject(particleArray[i].graphicsObjectIndex).SetActive(false);
                gman.RemoveGraphicsObject(particleArray[i].graphicsObjectIndex);
            }
        }
        /// <summary>
        /// Creates MAX_PARTICLES extra graphics objects in graphicsMan, each with the particle01
        /// texture and switched off until SpawnParticle reuses it. Setting useParticles turns on
        /// spawning and ageing in Update. This must run before any Spawn method, since those read
        /// these indices.
        /// </summary>
        public void LoadAsParticleSystem()
        {
            useParticles = true;
            currentParticle = 0;
            for (int i = 0; i < MAX_PARTICLES; ++i)
            {
                particleArray[i].graphicsObjectIndex = graphicsMan.AddGraphicsObject();
                graphicsMan.GetGraphicsObject(particleArray[i].graphicsObjectIndex).LoadTexture("particle01");
                graphicsMan.GetGraphicsObject(particleArray[i].graphicsObjectIndex).SetActive(false);
                particleArray[i].alive = false;
            }
        }
        public void SetTextToUse(string textToUse)
        {
            textToDisplay = textToUse;
        }
        public void SetColorToUse(Color colorToUse)
        {
            color = colorToUse;
        }

        public void SetPosition(Vector2 setPos)
        {
            pos = setPos;
        }
        public Vector2 GetPosition()
        {
            return pos;
        }
        public void SetVelocity(Vector2 setVel)
        {
            vel = setVel;
        }
        public Vector2 GetVelocity()
        {
            return vel;
        }
        public void SetAcceleration(Vector2 setAcc)
        {
            acc = setAcc;
        }
        public Vector2 GetAcceleration()
        {
            return acc;
        }
        /// <summary>
        /// Multiplies the current size component by component rather than setting it, so repeated
        /// calls compound: 100 by 100 scaled by (0.5, 2) gives 50 by 200.
        /// </summary>
        public void SetScale(Vector2 scale)
        {
            size = size*scale;
        }
        public void SetSize(Vector2 setSize)
        {
            size = setSize;
        }
        public Vector2 GetSize()
        {
            return size;
        }
        public void SetTexOffset(Vector2 setOffset)
        {
            texOffset = setOffset;
        }
        public Vector2 GetTexOffset()
        {
            return texOffset;
        }
        public void SetTexOffsetVel(Vector2 setOffsetVel)
        {
            texOffsetVel = setOffsetVel;
        }
        public Vector2 GetTexOffsetVel()
        {
            return texOffsetVel;
        }
        public void SetSizeWrap(Vector2 setSize)
        {
            sizeWrap = setSize;
        }
        public Vector2 GetSizeWrap()
        {
            return sizeWrap;
        }
        public void SetRotation(float rotationToUse)
        {
            rotation = rotationToUse;
        }
        public float GetRotation()
        {
            return rotation;
        }
        public void SetLayer(float layerToUse)
        {
            layer = layerToUse;
        }
        public float GetLayer()
        {
            return layer;
        }
        public void SetNormalBlend()
        {
            spriteDrawMode = 0;
        }
        public bool GetNormalBlend()
        {
            return (spriteDrawMode == 0);
        }
        public void SetWrapBlend()
        {
            spriteDrawMode = 1;
        }
        public bool GetWrapBlend()
        {
            return (spriteDrawMode == 1);
        }
        public void SetAdditiveBlend()
        {
            spriteDrawMode = 2;
        }
        public bool GetAdditiveBlend()
        {
            return (spriteDrawMode == 2);
        }
        public void SetAlignCentre(bool setAlign)
        {
            alignCentre = setAlign;
        }
        public bool GetAlignCentre()
        {
            return alignCentre;
        }
        public void SetScrollWithWorld(bool setScroll)
        {
            scrollWithWorld = setScroll;
        }
        public bool GetScrollWithWorld()
        {
            return scrollWithWorld;
        }
        public void SetParallax(float setParallax)
        {
            parallaxFactor = setParallax;
        }
        public float GetParallax()
        {
            return parallaxFactor;
        }
        public void Update(GameTime gt)
        {
            if (active)
            {
                // Frame time in seconds; for example, 16 ms gives 0.016. Every rate in this object
                // is per second.
                float ms = (float)(gt.ElapsedGameTime.Milliseconds / 1000.0);
                //integrate the data
                pos = pos + (vel * ms) + (0.5f * acc * (ms*ms));
                vel = vel + (acc * ms);
                // Only matters in wrap mode, where texOffset is the corner of the source
                // rectangle.
                texOffset = texOffset + (texOffsetVel * ms);
                if (useParticles)
                {
                    //update internal timing
                    timeSinceLastUpdate += ms;
                    //spawn new particles
                    if (particleEmitterMode == EMITTER_TRAIL)
                    {
                        //need to spawn particles only if the time reaches a new stage
                        while (timeSinceLastUpdate > timeBetweenNewParticles)
                        {
                            // Subtracting instead of zeroing keeps the remainder. With 0.1 s
                            // spacing and 0.25 s banked, the loop spawns two particles and carries
                            // 0.05 s forward, so one long frame can spawn several. The comparison
                            // is strict, so exactly 0.1 s waits for a later frame.
                            timeSinceLastUpdate -= timeBetweenNewParticles;
                            // Picks a direction spread evenly in 1000 steps across the dispersal
                            // angle, centred on the emitter direction. Direction 0 with dispersal
                            // 1 gives angles from -0.5 up to 0.499 radians.
                            float dir = particleEmitterDirection - particleEmitterDispersalAngle * 0.5f + particleEmitterDispersalAngle * (rand.Next(1000) / 1000.0f);
                            Vector2 veltoUse = new Vector2((float)Math.Cos(dir) * particleEmitterSpeed, (float)Math.Sin(dir) * particleEmitterSpeed);
                            // Each trail particle starts at the emitter's current position in the
                            // emitter's colour, 32 pixels wide, with a lifetime of 2.1.
                            SpawnParticle(pos, veltoUse, color, 32, 2.1f);
                        }
                    }
                    //age each spawned particle
                    for (int i = 0; i < MAX_PARTICLES; ++i)
                    {
                        particleArray[i].timeSpentAlive += ms;
                    }
                }
            }
        }
        /// <summary>
        /// Reuses the slot at currentParticle whatever its state, sets its graphics object up as a
        /// centred, additive sprite and switches it on. The slot index wraps, so after
        /// MAX_PARTICLES spawns the oldest particle is overwritten; after slot 99 the next spawn
        /// goes to slot 0. Additive objects draw only in the drawMode 2 pass, so particles appear
        /// only in that pass.
        /// </summary>
        public void SpawnParticle(Vector2 pPos, Vector2 pVel, Color pCol, int particleSize, float lifetime)
        {
            int gID = particleArray[currentParticle].graphicsObjectIndex;
            graphicsMan.GetGraphicsObject(gID).SetPosition(pPos);
            graphicsMan.GetGraphicsObject(gID).SetVelocity(pVel);
            graphicsMan.GetGraphicsObject(gID).SetSize(new Vector2(particleSize, particleSize));
            graphicsMan.GetGraphicsObject(gID).SetAlignCentre(true);
            graphicsMan.GetGraphicsObject(gID).SetColorToUse(pCol);
            graphicsMan.GetGraphicsObject(gID).SetAdditiveBlend();
            graphicsMan.GetGraphicsObject(gID).SetActive(true);
            particleArray[currentParticle].alive = true;
            particleArray[currentParticle].lifetime = lifetime; //how long the particle lives for
            particleArray[currentParticle].timeSpentAlive = 0;

            //inc the current alive particle id
            currentParticle += 1;
            if (currentParticle >= MAX_PARTICLES)
                currentParticle = 0;
        }
        public void SpawnExplosion(Vector2 pPos, Color pCol, int numParticles)
        {
            for (int i = 0; i < numParticles; ++i)
            {
                // Directions cover the full circle and speeds run from 80 up to 100 per second.
                // Asking for more than MAX_PARTICLES overwrites particles from the same burst.
                float angle = (float)rand.NextDouble() * (float)Math.PI * 2.0f;
                float speed = 80 + (float)rand.NextDouble() * 20;
                float velX = (float)Math.Cos(angle) * speed;
                float velY = (float)Math.Sin(angle) * speed;
                SpawnParticle(pPos, new Vector2(velX, velY), pCol, 32, 3); //exploding particle
            }
        }
        /// <summary>
        /// Only configures the emitter. Update spawns the particles, and only once
        /// LoadAsParticleSystem has set useParticles. With 20 particles a second the spacing is
        /// 0.05 s; with 0 the float division gives infinity, so nothing is spawned.
        /// </summary>
        public void SpawnContinuousTrail(Vector2 pPos, Color pCol, float trailDirection, float dispersalAngle, float speed, int numParticlesASecond)
        {
            particleUpdateEachFrame = true;
            timeSinceLastUpdate = 0;
            timeBetweenNewParticles = 1.0f / numParticlesASecond;

            //EMITTER_TRAIL to 1
            particleEmitterMode = EMITTER_TRAIL;
            particleEmitterDirection = trailDirection;
            particleEmitterDispersalAngle = dispersalAngle;
            particleEmitterSpeed = speed;
            color = pCol;
            // New trail particles start from this object's own pos, so moving the emitter moves
            // where they appear.
            pos = pPos;
        }
        /// <summary>
        /// drawMode names the pass being rendered. Normal and wrap images draw only when it is 0,
        /// additive images only when it is 2, and text only when it is 0.
        /// </summary>
        public void Render(SpriteBatch batch, Vector2 scroll, int drawMode)
        {
            if (active && groupActive)
            {
                Vector2 dispPos = pos;
                if(scrollWithWorld)
                {
                    // Parallax scales the world scroll: scroll (-200, 0) with a factor of 0.5
                    // shifts the object by (-100, 0), so it appears further away.
                    dispPos = pos + (scroll * parallaxFactor);
                }
                Vector2 align = new Vector2(0, 0);
                if(alignCentre)
                {
                    // The origin is in texture pixels, so pos becomes the texture's centre and
                    // rotation turns about it. Integer division drops the half pixel for odd
                    // sizes.
                    align.X = texture.Width / 2;
                    align.Y = texture.Height / 2;
                }
                if (displayImage)
                {
                    // The destination rectangle stretches the whole texture to size; position and
                    // size are truncated to whole pixels.
                    if(drawMode == 0 && spriteDrawMode == 0)
                        batch.Draw(texture, new Rectangle((int)dispPos.X, (int)dispPos.Y, (int)size.X, (int)size.Y), null, color, rotation, align, SpriteEffects.None, layer);
                    
                    // Wrap mode samples the source rectangle at texOffset with size sizeWrap, so
                    // the drawn part of the texture follows texOffset.
                    if(drawMode == 0 && spriteDrawMode == 1)
                        batch.Draw(texture, new Rectangle((int)dispPos.X, (int)dispPos.Y, (int)size.X, (int)size.Y), new Rectangle((int)texOffset.X, (int)texOffset.Y, (int)sizeWrap.X, (int)sizeWrap.Y), color, rotation, align, SpriteEffects.None, layer);

                    if (drawMode == 2 && spriteDrawMode == 2)
                        batch.Draw(texture, new Rectangle((int)dispPos.X, (int)dispPos.Y, (int)size.X, (int)size.Y), null, color, rotation, align, SpriteEffects.None, layer);

                }
                if(displayText)
                {
                    if(drawMode == 0)
                        batch.DrawString(font, textToDisplay, dispPos, color, 0, new Vector2(0,0), textScale, SpriteEffects.None, layer);
                }

            }
        }
        /// <summary>
        /// This is a value type, and its fields are changed in place through particleArray[i].
        /// Copying an element out and editing the copy would leave the array unchanged.
        /// </summary>
        public struct Particle
        {
            public int graphicsObjectIndex; //an index into the graphicsObjects
            public float damping;
            public bool alive;
            public float size; //current size of this particle
            public float lifetime; // how long a particle will live for in the first place
            public float timeSpentAlive; // how long the particle has spent alive
            public bool affectedByAttraction; //is the particle affected by surrounding for such
        }
    }
}
