/*
 * Runs one level of the game: it loads the level's objects from ReadLevel, updates and collides
 * them with the player each frame, moves the camera, and draws the world and a sliding HUD.
 * Initialize must run once, then LoadLevel, because the clone and the backdrop only exist after
 * LoadLevel. After that, Update and Draw run each frame. Star progress moves through SavedValues:
 * LoadLevel saves the outgoing level's stars and then restores the incoming level's stars. The
 * swap key flips all objects between two states through the same pass that LoadLevel uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;




namespace Asterism
{
    class GameWorld
    {
        //List to store every game object
        List<Object> gameObjects = new List<Object>();
        /// <summary>
        /// Floor pieces are kept apart from gameObjects so that Draw can render them after
        /// everything else.
        /// </summary>
        List<Floor> floorPieces = new List<Floor>();

        KeyboardState keyState;
        /// <summary>
        /// Holds the previous frame's keyboard state, so that CheckInput reacts only to a fresh key
        /// press and not to a held key.
        /// </summary>
        KeyboardState oldState;
        Player player;
        Backdrop backdrop;
        Camera cam;
        Player clone;
        Texture2D playerTexture;
        Texture2D hatTexture;

        /// <summary>
        /// The HUD starts hidden above the top edge, one fifteenth of the screen height up, and
        /// DrawHud slides it in and out from there.
        /// </summary>
        int hudPos = -(GameConst.ScreenHeight / 15);
        /// <summary>
        /// The world header starts hidden a quarter of the screen height above the top edge.
        /// </summary>
        int headerPos = -(GameConst.ScreenHeight / 4);

        /// <summary>
        /// Total stars available in each world, read once in Initialize and shown in the hub
        /// header.
        /// </summary>
        int w1Stars;
        int w2Stars;
        int w3Stars;
        int w4Stars;


        int levelWidth = 0;
        int numStars = 0;

        /// <summary>
        /// Alpha of the black fade-in overlay that Draw paints; LoadLevel sets it to 350 and Update
        /// lowers it to 0.
        /// </summary>
        int transition = 0;

        string currLevel = "";

        bool gravitySwitchEnabled = false;
        bool cloneEnabled = false;
        bool gravityDown = true;
        bool displayHud = true;
        bool newClone = false;

        Texture2D headerTexture;
        Texture2D springHeader, summerHeader, autumnHeader, winterHeader;

        int worldStars = 0;
        int collectedWorldStars = 0;

        public void Initialize(ContentManager Content, GraphicsDeviceManager graphics)
        {
            
            playerTexture = Content.Load<Texture2D>("SpriteSheets//player");
            hatTexture =  Content.Load<Texture2D>("SpriteSheets//hat");

            player = new Player(playerTexture, hatTexture);

           

            

            

            cam = new Camera(graphics);
            //moves cam to center position
            cam.pos.X += GameConst.ScreenWidth / 2;
            cam.pos.Y += GameConst.ScreenHeight / 2;

            springHeader = Content.Load<Texture2D>("Textures//spring");
            summerHeader = Content.Load<Texture2D>("Textures//summer");
            autumnHeader = Content.Load<Texture2D>("Textures//autumn");
            winterHeader = Content.Load<Texture2D>("Textures//winter");

            w1Stars = ReadLevel.GetStarsWorld(1);
            w2Stars = ReadLevel.GetStarsWorld(2);
            w3Stars = ReadLevel.GetStarsWorld(3);
            w4Stars = ReadLevel.GetStarsWorld(4);

            starAnim = new Animation(Content.Load<Texture2D>("SpriteSheets//star"), 1, 3);
            starAnim.AddAnimation(0, 3, "default", -5, 4);


            // Init runs before Load, so the saved values are set up before stored progress is read
            // into them.
            SavedValues.Init();

            SavedValues.Load();

        }

        public float CamX
        {
            get { return cam.pos.X; }
        }

        Animation starAnim;

        /// <summary>
        /// Must not run before LoadLevel, because it reads clone and backdrop, which LoadLevel
        /// creates.
        /// </summary>
        public void Update()
        {
            keyState = Keyboard.GetState();

            List<Object> playerCollisionables = new List<Object>();

            List<Object> cloneCollisionables = new List<Object>();




            foreach (Object obj in gameObjects)
            {
                //if level has to restart for whatever reason

                if( obj is Platform)
                {
                    if( player.IsDead() )
                    {
                        Platform plat = (Platform)obj;
                        plat.Reset();
                    }
                }

               


                //allow movement for both player and clone
                if (obj.CurrentLayer != player.CurrentLayer && newClone || !newClone)
                {
                    obj.Update(gravityDown, gravitySwitchEnabled);

                    
                    if( obj is Enemy )
                    {
                        //for enemies, check for collision with other objects
                        Enemy e = (Enemy)obj;
                        e.Update(gameObjects);
                    }
                    if (obj is Key)
                    {
                        Key k = (Key)obj;
                        k.Update(gameObjects);

                        if(player.IsDead())
                        {
                            k.ResetPos();
                        }
                    }
                    if( obj is Lock )
                    {
                        //remove unnecessary locks
                        Lock l = (Lock)obj;
                        if( !l.IsLocked() )
                        {
                            // Removing from gameObjects while iterating over it would break the
                            // foreach, so the loop ends at once, and the remaining objects skip
                            // this frame's update and collision tests.
                            gameObjects.Remove(obj);
                            break;
                        }
                    }
                    if(obj is Lever)
                    {
                        Lever l = (Lever)obj;
                        // UpHeld and DownHeld are cleared right after the lever reads them, so
                        // they last only one frame and must be set again each frame.
                        l.Update(gameObjects);
                        l.UpHeld = false;
                        l.DownHeld = false;
                    }
                    

                }

                //player collision checks
                if (obj.Rect.X > player.Rect.X - GameConst.ScreenWidth / 2 && obj.Rect.X < player.Rect.X + GameConst.ScreenWidth / 2 || obj is Floor)
                {
                    if (player.Colliding(obj))
                    {
                        playerCollisionables.Add(obj);
                    }
                }

                //clone collision checks
                if (obj.Rect.X > clone.Rect.X - GameConst.ScreenWidth / 2 && obj.Rect.X < clone.Rect.X + GameConst.ScreenWidth / 2 || obj is Floor)
                {
                    if (clone.Colliding(obj))
                    {
                        cloneCollisionables.Add(obj);
                    }
                }

                
            }

            // The default checkpoint is 100 pixels on a 960-high screen and scales with height, so
            // it becomes 50 when the height is 480.
            int currcheckPoint = (int)(100 * ((double)GameConst.ScreenHeight / 960));

            // In list order, the last checkpoint whose X the player has passed becomes the respawn
            // point.
            foreach (int cp in checkPoints)
            {
                if (player.Rect.X > cp)
                {
                    currcheckPoint = cp;
                }
            }
            // The right bound is the level width scaled by screenHeight/480, as in MoveCam, plus half
            // a screen.
            player.Update(playerCollisionables, currcheckPoint, (int)(levelWidth * ((double)GameConst.ScreenHeight / 480)) + GameConst.ScreenWidth/2 );
           // Collision resolution runs first, then the gravity-aware update, then the key and door
           // checks; CheckDoors receives this world, so it can load another level.
           player.Update(gravityDown, gravitySwitchEnabled);
           player.UpdateKey(cloneEnabled);
           player.CheckDoors(this);


            MoveCam();

            CheckInput();
            // Stored after CheckInput, so that the next frame compares against this frame's keys.
            oldState = keyState;


            // The fade goes down 4 per frame and is clamped at 0. Starting from 350, it takes
            // about 88 frames to clear.
            if (transition > 0)
            {
                transition -= 4;
            }
            if (transition < 0)
            {
                transition = 0;
            }
        }

        public void Save()
        {
            // The hub, the test level and the empty name at start-up have no star slots, so only
            // real levels write star flags. SavedValues.Save still runs for every level.
            if (currLevel != "hub" && currLevel != "" && currLevel != "test")
            {
                List<Star> stars = new List<Star>();


                foreach (Object o in gameObjects)
                {
                    if (o is Star)
                    {
                        stars.Add((Star)o);
                    }
                }

                // Level names carry the world digit at index 1 and the level digit at index 3. For
                // "w2l3" this gives world 2, level 3, and slot (3-1)+(2-1)*4 = 6, with four slots
                // per world.
                int levelNum = int.Parse(currLevel[3].ToString());
                int worldNum = int.Parse(currLevel[1].ToString());

                // Star objects are matched to saved flags by their order in gameObjects, so Load
                // must find them in the same order.
                for (int i = 0; i < numStars; i++)
                {
                    SavedValues.stars[(levelNum - 1) + (worldNum - 1) * 4][i] = stars[i].Collected;
                }

                int count;

                // Recounts every collected star across the four level slots of the current world
                // and stores the world total used by the hub header. World 1 uses slots 0–3, world
                // 2 uses 4–7, world 3 uses 8–11 and world 4 uses 12–15.
                if (currLevel.Contains("w1"))
                {
                    count = 0;

                    for (int i = 0; i < 4; i++)
                    {
                        for (int j = 0; j < SavedValues.stars[i].Count; j++)
                        {
                            if (SavedValues.stars[i][j])
                            {
                                count++;
                            }
                        }
                    }

                    SavedValues.w1Stars = count;
                }
                if (currLevel.Contains("w2"))
                {
                    count = 0;

                    for (int i = 0; i < 4; i++)
                    {
                        for (int j = 0; j < SavedValues.stars[4 + i].Count; j++)
                        {
                            if (SavedValues.stars[4 + i][j])
                            {
                                count++;
                            }
                        }
                    }
                    SavedValues.w2Stars = count;
                }
                if (currLevel.Contains("w3"))
                {
                    count = 0;

                    for (int i = 0; i < 4; i++)
                    {
                        for (int j = 0; j < SavedValues.stars[8 + i].Count; j++)
                        {
                            if (SavedValues.stars[8 + i][j])
                            {
                                count++;
                            }
                        }
                    }
                    SavedValues.w3Stars = count;
                }
                if (currLevel.Contains("w4"))
                {
                    count = 0;

                    for (int i = 0; i < 4; i++)
                    {
                        for (int j = 0; j < SavedValues.stars[12 + i].Count; j++)
                        {
                            if (SavedValues.stars[12 + i][j])
                            {
                                count++;
                            }
                        }
                    }
                    SavedValues.w4Stars = count;
                }

            }
            

            SavedValues.Save();



        }

        

        /// <summary>
        /// Reverses Save: each saved flag marks the matching Star as collected, and the player's
        /// star counter is set to the number restored.
        /// </summary>
        public void Load()
        {
            if (currLevel != "hub" && currLevel != "" && currLevel != "test")
            {
                int levelNum = int.Parse(currLevel[3].ToString());
                int worldNum = int.Parse(currLevel[1].ToString());

                // levelNum is reused here as the flat slot index, with the same mapping that Save
                // uses.
                levelNum = (levelNum - 1) + (worldNum - 1) * 4;

                int collected = 0;

                List<Star> stars = new List<Star>();

                foreach (Object o in gameObjects)
                {
                    if (o is Star)
                    {
                        stars.Add((Star)o);
                    }
                }

                for (int i = 0; i < stars.Count; i++)
                {
                    if (SavedValues.stars[levelNum][i])
                    {
                        stars[i].Collect();
                        collected++;

                    }
                }

                player.SetStars(collected);
            }

           

           

        }

        /// <summary>
        /// px and py move the new player only when both are given, meaning neither is -1; otherwise
        /// the player keeps the start position its constructor gives it.
        /// </summary>
        public void LoadLevel(string levelName, int px = -1, int py = -1)
        {

            // Saving comes first, while currLevel and gameObjects still describe the level being
            // left; doing it later would write the new level's stars into the old level's slot.
            Save();

            //destroy everything in world
            gameObjects.Clear();
            floorPieces.Clear();
            checkPoints.Clear();

            // CreateLevel replaces gameObjects and fills the level width, star count, ability
            // flags, checkpoints and floor pieces through its ref arguments.
            gameObjects = ReadLevel.CreateLevel(levelName, ref levelWidth, ref numStars, ref gravitySwitchEnabled, ref cloneEnabled, ref checkPoints, ref floorPieces);

            player = new Player(playerTexture, hatTexture);

            clone = new Player(playerTexture, hatTexture);
            // The clone is put on layer 1, while the player keeps the layer its constructor gives.
            clone.CurrentLayer = 1;
            
            if(px != -1 && py != -1)
            {
                player.SetPos(px, py);
            }


            // Anything above 255 is clamped by the int Color constructor, so the screen stays
            // fully black for about 24 frames before it starts to fade.
            transition = 350;

            ContentManager Content = ReadLevel.Content;

            backdrop = new Backdrop(Content.Load<Texture2D>("Backdrops//" + levelName + "//layer1"),
                Content.Load<Texture2D>("Backdrops//" + levelName + "//layer2"),
                Content.Load<Texture2D>("Backdrops//" + levelName + "//layer3"));

            // Set before Load, because Load parses currLevel to find the star slot.
            currLevel = levelName;

            Load();


            // Gravity is reset for the fresh level before the objects are flipped.
            gravityDown = true;
            List<Object> wallObjects = new List<Object>();

            // Runs the same flip-and-wall-swap pass as one press of the swap key in CheckInput,
            // twice in a row, but without toggling gravityDown.
            for (int i = 0; i < 2; i++)
            {
                foreach (Object o in gameObjects)
                {
                    if (o is Wall)
                    {
                        wallObjects.Add(o);
                    }
                    if (!gravitySwitchEnabled)
                    {
                        if (!(o is Floor))
                        {
                            o.Flip();
                        }
                    }
                    else
                    {
                        o.Flip();
                    }
                }

                foreach (Object o in wallObjects)
                {
                    o.SwapIgnorePlatform(wallObjects);
                }
            }


        }

        /// <summary>
        /// Picks the body to follow: the clone, when newClone is set and the clone is on layer 0,
        /// and the player otherwise.
        /// </summary>
        public void MoveCam()
        {
            Player currPlayer = player;

            if (newClone && clone.CurrentLayer == 0)
            {
                currPlayer = clone;
            }

            // The level width is given in 480-high design pixels and scaled to the screen; a width
            // of 2000 on a 960-high screen gives a border of 4000.
            int border = (int)(levelWidth * ((double)GameConst.ScreenHeight / 480));

            // A living player between half a screen and the border is followed exactly, and the
            // backdrop scrolls with the player's velocity. Beyond the border, the camera stays
            // where it was.
            if (currPlayer.Rectangle.X >= GameConst.ScreenWidth / 2 && currPlayer.Rectangle.X <= border && !currPlayer.IsDead())
            {
                cam.pos.X = currPlayer.Rect.X;
                backdrop.Update(currPlayer.XVeloc);

            }
            else if (currPlayer.CurrentCheckpoint < GameConst.ScreenWidth / 2 && currPlayer.Rectangle.X <= border && !currPlayer.IsDead())
            {
                cam.pos.X = GameConst.ScreenWidth / 2;
            }
            else if (currPlayer.Rectangle.X <= border && currPlayer.IsDead())
            {
                // After death, the camera pans to the checkpoint, clamped to at least half a
                // screen. The step is one fiftieth of the distance from where the player died:
                // dying at 3000 with a checkpoint of 500 gives 50 per frame, so the pan takes
                // about 50 frames.
                int tempPosition = currPlayer.CurrentCheckpoint;
                if (tempPosition < GameConst.ScreenWidth / 2)
                {
                    tempPosition = GameConst.ScreenWidth / 2;
                }

                int speed = (Math.Abs(currPlayer.LastLivingLocation - tempPosition)) / 50;

                

                // When the camera is within one step of the target, it snaps there, so it does not
                // overshoot.
                if ( Math.Abs(cam.pos.X - tempPosition) > speed )
                {
                    
                    if (cam.pos.X > tempPosition)
                    {
                        cam.pos.X -= speed;
                    }
                    else if (cam.pos.X < tempPosition)
                    {
                        cam.pos.X += speed;
                    }

                }
                else
                {
                    cam.pos.X = tempPosition;
                }
            }


        }

        List<int> checkPoints = new List<int>();



        public void CheckInput()
        {
            // Fires once per press: the key must be down now and up in the previous frame, the
            // player must be alive, and the player must have a charge.
            if (keyState.IsKeyDown(Input.swap) && oldState.IsKeyUp(Input.swap) && !player.IsDead() && player.HasCharge)
            {
                List<Object> wallObjects = new List<Object>();

                foreach (Object o in gameObjects)
                {
                    if( o is Wall )
                    {
                        wallObjects.Add(o);
                    }
                    

                    // Without the gravity switch, floors stay as they are and only the other
                    // objects flip; with it, floors flip too.
                    if (!gravitySwitchEnabled)
                    {
                        if (!(o is Floor))
                        {
                            o.Flip();
                        }
                    }
                    else
                    {
                        o.Flip();
                    }
                }

                // Walls swap only after every object has flipped, and each wall receives the full
                // wall list.
                foreach (Object o in wallObjects)
                {
                    o.SwapIgnorePlatform(wallObjects);
                }

                if(gravitySwitchEnabled)
                {
                    if (gravityDown)
                    {
                        gravityDown = false;
                    }
                    else
                    {
                        gravityDown = true;
                    }
                }

                if (cloneEnabled)
                {
                    player.SwitchClone();
                    player.ReleaseKey();
                }

                // In world 2 levels, each swap uses up one of the player's charges.
                if (currLevel.Contains("w2"))
                {
                    player.RemoveCharge();
                }

                



            }

        }

        public void Draw(SpriteBatch spriteBatch, bool forceDisplay = false)
        {
            // The backdrop draws itself before the camera-transformed batch begins, so it sits
            // behind everything.
            backdrop.Draw(spriteBatch, cam);

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.LinearWrap, DepthStencilState.Default, RasterizerState.CullNone, null, cam.getTransformation());

            foreach (Object o in gameObjects)
            {
                // Floors are skipped here and drawn from floorPieces later, so that they appear on
                // top of the objects and the player.
                if( !(o is Floor) )
                    o.Draw(spriteBatch);

            }

            player.Draw(spriteBatch);

            if (currLevel.Contains("w4"))
            {
                player.DrawHat(spriteBatch);
            }


            if (cloneEnabled)
            {
                player.DrawClone(spriteBatch);
            }

           


            foreach (Floor f in floorPieces)
            {
                f.Draw(spriteBatch);
            }


            if (transition != 255)
            {
                // The overlay is placed in world coordinates at the camera's left edge, so it
                // covers exactly the visible screen under the camera transform.
                spriteBatch.Draw(GameConst.blankTexture, new Rectangle((int)cam.pos.X - GameConst.ScreenWidth / 2, 0, GameConst.ScreenWidth, GameConst.ScreenHeight), new Color(0,0,0,transition));

            }

            spriteBatch.End();
            // The HUD draws in its own batch without the camera transform, so it stays fixed on
            // screen.
            DrawHud(spriteBatch, forceDisplay);
        }

        public void DrawHud(SpriteBatch spriteBatch, bool forceDisplay = false)
        {
            spriteBatch.Begin();

            // The HUD is shown while the player is idle, or when the caller forces it.
            if (player.Idle() || forceDisplay)
            {
                displayHud = true;
            }
            else
            {
                displayHud = false;
            }

            //move star counter

            if (displayHud)
            {
                if (hudPos < 15)
                {
                    // The HUD slides by a three-hundredth of the screen height per frame; at a
                    // height of 960 it moves 3 pixels a frame, from -64 to 15.
                    hudPos += (int)(GameConst.ScreenHeight/ 300.0);
                }
                else
                {
                    hudPos = 15;
                }
            }
            else
            {
                if (hudPos > -(GameConst.ScreenHeight / 15))
                {
                    hudPos -= (int)(GameConst.ScreenHeight / 300.0);
                }
                else
                {
                    hudPos = -(GameConst.ScreenHeight / 15);
                }
            }


            //move header texture if in hub

            if (player.DoorLink == "w1l1" && currLevel == "hub" || player.DoorLink == "w2l1" && currLevel == "hub" 
                || player.DoorLink == "w3l1" && currLevel == "hub" || player.DoorLink == "w4l1" && currLevel == "hub")
            {
                if (headerPos < 0)
                {
                    headerPos += (GameConst.ScreenHeight / 100);
                }
                else
                {
                    headerPos = 0;
                }
            }
            else
            {
                if (headerPos > -(GameConst.ScreenHeight / 4))
                {
                    headerPos -= (GameConst.ScreenHeight / 100);
                }
                else
                {
                    headerPos = -(GameConst.ScreenHeight / 4);
                }
            }

            //setup what header texture is drawn based off which door is Entered

            if (player.DoorLink == "w1l1" && currLevel == "hub")
            {
                headerTexture = springHeader;
                worldStars = w1Stars;
                collectedWorldStars = SavedValues.w1Stars;
            }
            else if (player.DoorLink == "w2l1" && currLevel == "hub")
            {
                headerTexture = summerHeader;
                worldStars = w2Stars;
                collectedWorldStars = SavedValues.w2Stars;
            }
            else if (player.DoorLink == "w3l1" && currLevel == "hub")
            {
                headerTexture = autumnHeader;
                worldStars = w3Stars;
                collectedWorldStars = SavedValues.w3Stars;
            }
            else if (player.DoorLink == "w4l1" && currLevel == "hub")
            {
                headerTexture = winterHeader;
                worldStars = w4Stars;
                collectedWorldStars = SavedValues.w4Stars;
            }

            //draw texture

            if (headerTexture != null)
            {
                // The header art is made for a 960-high screen and scales with the screen height,
                // then is centred horizontally.
                int width = (int)(headerTexture.Width * ((double)GameConst.ScreenHeight / 960));
                int height = (int)(headerTexture.Height * ((double)GameConst.ScreenHeight / 960));

                

                spriteBatch.Draw(headerTexture,
                        new Rectangle(GameConst.ScreenWidth / 2 - (width / 2), headerPos,
                        width,
                        height), Color.White);

                spriteBatch.DrawString(GameConst.menuFontLarge, collectedWorldStars + "/" + worldStars,
                    new Vector2(GameConst.ScreenWidth / 2 - width / 2 + GameConst.ScreenHeight / 2.5f, headerPos + GameConst.ScreenHeight / 7.25f), Color.Black,
                    0, Vector2.Zero, (float)(GameConst.ScreenHeight / 960.0), SpriteEffects.None, 0);

            }

            //if not the overworld

            if (!currLevel.Contains("hub"))
            {
                Rectangle starRect = new Rectangle(GameConst.ScreenHeight/100, hudPos, GameConst.ScreenHeight / 15, GameConst.ScreenHeight / 15);
                starAnim.Update();
                starAnim.Draw(spriteBatch, starAnim.Texture, starRect, Color.White, false, false);
                // The counter is drawn twice, first in black slightly higher and then in white,
                // which gives the white text a dark edge.
                spriteBatch.DrawString(GameConst.menuFontLarge, player.CollectedStars + " / " + numStars.ToString(), new Vector2(starRect.Right + GameConst.ScreenHeight / 100, hudPos - GameConst.ScreenHeight / 320), Color.Black, 0,
                    Vector2.Zero, (float)(GameConst.ScreenHeight / 960.0), SpriteEffects.None, 0);
                spriteBatch.DrawString(GameConst.menuFontLarge, player.CollectedStars + " / " + numStars.ToString(), new Vector2(starRect.Right + GameConst.ScreenHeight / 100, hudPos), Color.White, 0,
                    Vector2.Zero, (float)(GameConst.ScreenHeight / 960.0), SpriteEffects.None, 0);
            }

            

            spriteBatch.End();
        }
    }
}
