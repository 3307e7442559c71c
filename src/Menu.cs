/*
 * Runs the in-game pause menu as one flat list of MenuItems whose positions in the list carry
 * their meaning. The main page fills indices 0–6, the options page appends 7–9, and the audio or
 * gameplay page appends items from 10 and cuts them off again when closed. Update moves the
 * selection with the arrow bindings, acts on the jump (confirm) and swap (back) keys, drives the
 * volume sliders and captures new key bindings. Draw renders the panel, the items and a fading
 * warning. Load must run before Update, because Update reads items by fixed index.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Asterism
{
    class Menu
    {
        /// <summary>
        /// Counted in Update calls. Held sliders step once every MAX_TIMER / 5 = 4 updates.
        /// </summary>
        private static int MAX_TIMER = 20;

        public bool Exit
        {
            get { return exit; }
        }

        private Texture2D gradient, bar, checkbox, check, box;

        /// <summary>
        /// Countdown lowered once per Update. Opening a submenu sets it so the confirming jump
        /// press is not reused, and sliders wait for it to reach zero before each step.
        /// </summary>
        private int timer = 0;

        private List<MenuItem> menuItems;
        /// <summary>
        /// Set only by the Exit Game item; unlike exit, Reset leaves it unchanged.
        /// </summary>
        public bool exitGame = false;

        private bool exit = false;
        /// <summary>
        /// Names the open page: "menu", "options", "audio" or "gameplay". Every index-based branch
        /// in Update checks it, so it must match the items currently in the list.
        /// </summary>
        private string currMenu = "menu";
        /// <summary>
        /// True while the gameplay page waits for a new key. It freezes arrow navigation and the
        /// back key until a free key is taken.
        /// </summary>
        private bool locked = false;
        /// <summary>
        /// Brightness and alpha of the "Already in use" warning. It is set to 255 and lowered by 5
        /// per Draw, so it fades out over 51 draws.
        /// </summary>
        private int whoopsTimer = 0;

        /// <summary>
        /// Pending bindings edited on the gameplay page. They start from Input at construction and
        /// reach Input only when APPLY is confirmed.
        /// </summary>
        private Keys left = Input.left;
        private Keys right = Input.right;
        private Keys up = Input.up;
        private Keys down = Input.down;
        private Keys jump = Input.jump;
        private Keys swap = Input.swap;

        /// <summary>
        /// Position in menuItems of the selected item. It must stay in step with whichever item
        /// last had Select called.
        /// </summary>
        private int index;

        /// <summary>
        /// Kept outside menuItems so showing it never shifts the fixed indices.
        /// </summary>
        private MenuItem whoops = new MenuItem(false, new Vector2(16, 4), "Already in use");

        /// <summary>
        /// Slider step per repeat, truncated to int before being passed to Move.
        /// </summary>
        private double speed = 5;

        int[] xRes = { 640, 720, 800, 1024, 1152, 1280, 1280, 1280, 1280, 1360, 1400, 1440, 1600, 1600, 1680, 1920 };
        int[] yRes = { 480, 480, 600, 768, 864, 720, 800, 960, 1024, 768, 1050, 900, 900, 1200, 1050, 1080 };

        public Menu()
        {
            menuItems = new List<MenuItem>();
        }

        /// <summary>
        /// Clears only the resume flag so the menu can be shown again. The current page and
        /// selection stay as they were.
        /// </summary>
        public void Reset()
        {
            exit = false;
        }

        public void Update(KeyboardState keyState, KeyboardState oldState, ref GameWorld world)
        {
            // Navigation is skipped while a key is being captured, so the pressed key is not also
            // taken as movement.
            if (!locked)
            {
                int tempIndex = 0;
                // Down picks the selectable item lying wholly below the current one with the
                // smallest Top; tempIndex equal to index means none has been found yet. For
                // example, from Resume (row 4), Options (row 6) beats Return to Hub (row 8). If
                // nothing lies below, the selection stays.
                if (keyState.IsKeyDown(Input.down) && oldState.IsKeyUp(Input.down))
                {
                    tempIndex = index;
                    for (int i = 0; i < menuItems.Count; i++)
                    {
                        if (menuItems[i].Top > menuItems[index].Bottom && menuItems[i].Selectable)
                        {
                            if (tempIndex == index)
                                tempIndex = i;
                            else
                            {
                                if (menuItems[i].Top < menuItems[tempIndex].Top)
                                    tempIndex = i;
                            }
                        }
                    }

                    if (index != tempIndex)
                    {
                        menuItems[index].Deselect();
                        index = tempIndex;
                        menuItems[index].Select();
                    }
                }
                // Mirror of down: the selectable item wholly above with the largest Bottom.
                if (keyState.IsKeyDown(Input.up) && oldState.IsKeyUp(Input.up))
                {
                    tempIndex = index;
                    for (int i = 0; i < menuItems.Count; i++)
                    {
                        if (menuItems[i].Bottom < menuItems[index].Top && menuItems[i].Selectable)
                        {
                            if (tempIndex == index)
                                tempIndex = i;
                            else
                            {
                                if (menuItems[i].Bottom > menuItems[tempIndex].Bottom)
                                    tempIndex = i;
                            }
                        }
                    }

                    if (index != tempIndex)
                    {
                        menuItems[index].Deselect();
                        index = tempIndex;
                        menuItems[index].Select();
                    }
                }
                // Left and right do not navigate on the audio page, because there they move the
                // sliders.
                if (keyState.IsKeyDown(Input.right) && oldState.IsKeyUp(Input.right) && currMenu != "audio")
                {
                    tempIndex = index;
                    for (int i = 0; i < menuItems.Count; i++)
                    {
                        if (menuItems[i].Left > menuItems[index].Right && menuItems[i].Selectable)
                        {
                            if (tempIndex == index)
                                tempIndex = i;
                            else
                            {
                                if (menuItems[i].Left < menuItems[tempIndex].Left)
                                    tempIndex = i;
                            }
                        }
                    }

                    if (index != tempIndex)
                    {
                        menuItems[index].Deselect();
                        index = tempIndex;
                        menuItems[index].Select();
                    }
                }
                // Nearest selectable item wholly to the left, chosen by largest Right.
                if (keyState.IsKeyDown(Input.left) && oldState.IsKeyUp(Input.left) && currMenu != "audio")
                {
                    tempIndex = index;
                    for (int i = 0; i < menuItems.Count; i++)
                    {
                        if (menuItems[i].Right < menuItems[index].Left && menuItems[i].Selectable)
                        {
                            if (tempIndex == index)
                                tempIndex = i;
                            else
                            {
                                if (menuItems[i].Right > menuItems[tempIndex].Right)
                                    tempIndex = i;
                            }
                        }
                    }


                    if (index != tempIndex)
                    {
                        menuItems[index].Deselect();
                        index = tempIndex;
                        menuItems[index].Select();
                    }
                }
            }

            if (timer > 0)
                timer--;

            // Jump confirms. Item 1 (Resume) is tested on every page, then page-specific items. On
            // the gameplay page only APPLY acts here; starting a rebind on items 11–16 happens
            // further down.
            if (keyState.IsKeyDown(Input.jump) && oldState.IsKeyUp(Input.jump))
            {
                if (menuItems[1].Selected)
                    exit = true;
                else if (menuItems[2].Selected && currMenu == "menu")
                    OpenOptions();
                else if (menuItems[3].Selected && currMenu == "menu")
                {
                    // Loads the hub level through the GameWorld passed by ref, then closes the
                    // menu.
                    world.LoadLevel("hub", -1, -1);
                    exit = true;
                }
                else if (menuItems[4].Selected && currMenu == "menu")
                {
                }
                else if (menuItems[5].Selected && currMenu == "menu")
                {
                    exitGame = true;
                }
                else if (menuItems[7].Selected && currMenu == "options")
                {
                    OpenGameplay();
                    // currMenu is already "gameplay", so the rebind block below runs later in this
                    // same Update; the nonzero timer keeps this jump press from starting a
                    // capture.
                    timer = MAX_TIMER;
                }
                else if (menuItems[8].Selected && currMenu == "options")
                {
                    OpenAudio();
                    timer = MAX_TIMER;
                }
                else if (currMenu == "gameplay")
                {
                    // APPLY copies all six pending bindings to Input at once, then returns to the
                    // options page.
                    if (menuItems[23].Selected)
                    {
                        Input.left = left;
                        Input.right = right;
                        Input.up = up;
                        Input.down = down;
                        Input.jump = jump;
                        Input.swap = swap;

                        CloseGameplay();
                    }
                }
            }
            else if (keyState.IsKeyDown(Input.swap) && oldState.IsKeyUp(Input.swap) && !locked)
            {
                // Swap acts as back, one page per press. It is ignored while capturing, but Esc
                // below still closes the menu from any page.
                if (currMenu == "menu")
                    exit = true;
                else if (currMenu == "options")
                    CloseOptions();
                else if (currMenu == "gameplay")
                    CloseGameplay();
                else if (currMenu == "audio")
                    CloseAudio();
            }
            else if (keyState.IsKeyDown(Input.esc) && oldState.IsKeyUp(Input.esc))
                exit = true;

            // Each held arrow moves the selected knob by speed while the knob stays inside the
            // bar, then waits MAX_TIMER / 5 = 4 updates before the next step.
            if (currMenu == "audio")
            {
                if (timer == 0)
                {
                    if (keyState.IsKeyDown(Input.left))
                    {
                        if (menuItems[12].Selected && menuItems[12].Left > menuItems[11].Left)
                        {
                            menuItems[12].Move((int)-speed);
                            timer = MAX_TIMER / 5;
                        }
                        // Knob 16 is bounded by bar 11 as well. Both bars are built with the same
                        // X and width, so their edges match.
                        if (menuItems[16].Selected && menuItems[16].Left > menuItems[11].Left)
                        {
                            menuItems[16].Move((int)-speed);
                            timer = MAX_TIMER / 5;
                        }

                    }
                    if (keyState.IsKeyDown(Input.right))
                    {
                        if (menuItems[12].Selected && menuItems[12].Right < menuItems[11].Right)
                        {
                            menuItems[12].Move((int)speed);
                            timer = MAX_TIMER / 5;
                        }
                        if (menuItems[16].Selected && menuItems[16].Right < menuItems[11].Right)
                        {
                            menuItems[16].Move((int)speed);
                            timer = MAX_TIMER / 5;
                        }

                    }

                }

                // Volume is the knob's offset from the bar start times 30 / 2.5, which is 12 per
                // unit of Left; an offset of 5 gives 150 / 2.5 = 60. It is written on every update
                // of this page, which also replaces the "100" placeholder labels.
                GameConst.musicVolume = (int)(((menuItems[12].Left * 30) - (menuItems[11].Left * 30)) / 2.5);
                GameConst.soundVolume = (int)(((menuItems[16].Left * 30) - (menuItems[11].Left * 30)) / 2.5);
                menuItems[13].Text = GameConst.musicVolume.ToString();
                menuItems[17].Text = GameConst.soundVolume.ToString();
            }

            // Labels 17–22 are refreshed from the pending bindings on every update, so a captured
            // key shows before APPLY.
            if (currMenu == "gameplay")
            {
                menuItems[17].Text = left.ToString();
                menuItems[18].Text = right.ToString();
                menuItems[19].Text = up.ToString();
                menuItems[20].Text = down.ToString();
                menuItems[21].Text = jump.ToString();
                menuItems[22].Text = swap.ToString();
                // Capture has two steps. First, jump on a key row sets locked and starts the
                // timer. Once the timer reaches zero, the last entry of GetPressedKeys is taken if
                // InUse reports it free; otherwise the warning is shown and the wait goes on.
                if (keyState.GetPressedKeys().Length > 0)
                {
                    if (!locked && timer == 0 && keyState.IsKeyDown(Input.jump) && oldState.IsKeyUp(Input.jump))
                    {
                        locked = true;
                        timer = MAX_TIMER;
                    }
                    else if (locked && timer == 0 && keyState.GetPressedKeys()[keyState.GetPressedKeys().Length - 1] != Keys.None && !InUse(keyState.GetPressedKeys()[keyState.GetPressedKeys().Length - 1]))
                    {
                        // Indices 11–16 are the Left to Secondary rows, matching left to swap in
                        // order.
                        if (index == 11)
                            left = keyState.GetPressedKeys()[keyState.GetPressedKeys().Length - 1];
                        else if (index == 12)
                            right = keyState.GetPressedKeys()[keyState.GetPressedKeys().Length - 1];
                        else if (index == 13)
                            up = keyState.GetPressedKeys()[keyState.GetPressedKeys().Length - 1];
                        else if (index == 14)
                            down = keyState.GetPressedKeys()[keyState.GetPressedKeys().Length - 1];
                        else if (index == 15)
                            jump = keyState.GetPressedKeys()[keyState.GetPressedKeys().Length - 1];
                        else if (index == 16)
                            swap = keyState.GetPressedKeys()[keyState.GetPressedKeys().Length - 1];

                        // Unlocking happens only when a free key is stored.
                        locked = false;
                    }
                    else if (locked && timer == 0 && InUse(keyState.GetPressedKeys()[keyState.GetPressedKeys().Length - 1]))
                        whoopsTimer = 255;
                }
            }
        }

        /// <summary>
        /// Must run before Update, which reads menuItems[1] to [5]. Initialize comes after the
        /// textures because the bar item uses the bar texture.
        /// </summary>
        public void Load(ContentManager Content)
        {
            // Load textures
            gradient = Content.Load<Texture2D>("Effects//gradient");
            bar = Content.Load<Texture2D>("Effects//vert-bar");
            checkbox = Content.Load<Texture2D>("Icons//checkbox");
            check = Content.Load<Texture2D>("Icons//check");
            box = Content.Load<Texture2D>("Icons//box");

            // Init menu items
            Initialize();
        }

        /// <summary>
        /// Appends rather than replaces, so it should run once per Menu. A second call would put
        /// another main page at indices 7 onward, where the submenus expect their own items.
        /// </summary>
        public void Initialize()
        {
            menuItems.Add(new MenuItem(false, new Vector2(1, 2), "PAUSED"));
            menuItems.Add(new MenuItem(true, new Vector2(2, 4), "Resume"));
            menuItems.Add(new MenuItem(true, new Vector2(2, 6), "Options"));
            menuItems.Add(new MenuItem(true, new Vector2(2, 8), "Return to Hub"));
            menuItems.Add(new MenuItem(true, new Vector2(2, 10), "Credits"));
            menuItems.Add(new MenuItem(true, new Vector2(2, 12), "Exit Game"));
            menuItems.Add(new MenuItem(false, new Rectangle(8, 0, 2, 360), bar));


            // Resume starts selected, and index must agree.
            menuItems[1].Select();
            index = 1;
        }

        /// <summary>
        /// Options items land at 7 (Gameplay), 8 (Audio) and 9 (bar). The main items are locked
        /// while the page is open, and CloseOptions removes exactly these three.
        /// </summary>
        private void OpenOptions()
        {
            index = 7;
            currMenu = "options";
            menuItems[2].Deselect();
            menuItems.Add(new MenuItem(true, new Vector2(10, 2), "Gameplay"));
            menuItems.Add(new MenuItem(true, new Vector2(15, 2), "Audio"));
            menuItems.Add(new MenuItem(false, new Rectangle(8, 4, 388, 2), bar));

            menuItems[1].Lock();
            menuItems[2].Lock();
            menuItems[3].Lock();
            menuItems[4].Lock();
            menuItems[5].Lock();
            menuItems[7].Select();
        }

        private void CloseOptions()
        {
            currMenu = "menu";
            index = 2;
            menuItems[7].Deselect();
            // Removes indices 7–9. No audio or gameplay items remain after them, because those
            // pages close back to options first.
            menuItems.RemoveRange(7, 3);
            menuItems[2].Select();
            menuItems[2].Unlock();
            menuItems[1].Unlock();
            menuItems[3].Unlock();
            menuItems[4].Unlock();
            menuItems[5].Unlock();
        }

        /// <summary>
        /// Appends eight items at 10–17. Each slider gets a label, a bar (11, 15), a selectable
        /// knob (12, 16) and a value label (13, 17). CloseAudio removes exactly these eight.
        /// </summary>
        private void OpenAudio()
        {
            currMenu = "audio";
            index = 12;
            menuItems.Add(new MenuItem(false, new Vector2(9, 5), "Music Volume"));
            menuItems.Add(new MenuItem(false, new Rectangle(10, 8, 250, 2), bar));
            menuItems.Add(new MenuItem(true, new Rectangle(18, 7, 35, 35), box));
            menuItems.Add(new MenuItem(false, new Vector2(20, 7), "100"));

            menuItems.Add(new MenuItem(false, new Vector2(9, 11), "Sound Volume"));
            menuItems.Add(new MenuItem(false, new Rectangle(10, 14, 250, 2), bar));
            menuItems.Add(new MenuItem(true, new Rectangle(18, 13, 35, 35), box));
            menuItems.Add(new MenuItem(false, new Vector2(20, 13), "100"));

            menuItems[8].Deselect();
            menuItems[12].Select();
            menuItems[7].Lock();
            menuItems[8].Lock();
        }

        private void CloseAudio()
        {
            // Deselects by index before the selected knob is removed.
            menuItems[index].Deselect();
            currMenu = "options";
            index = 8;
            menuItems[8].Select();
            menuItems[7].Unlock();
            menuItems[8].Unlock();
            menuItems.RemoveRange(10, 8);
        }

        /// <summary>
        /// Appends fourteen items at 10–23: a heading, six key rows (11–16), six binding labels
        /// (17–22) and APPLY (23). CloseGameplay removes exactly these fourteen.
        /// </summary>
        private void OpenGameplay()
        {
            currMenu = "gameplay";
            index = 11;

            menuItems.Add(new MenuItem(false, new Vector2(9, 5), "Configure Input"));
            menuItems.Add(new MenuItem(true, new Vector2(15, 7), "Left"));
            menuItems.Add(new MenuItem(true, new Vector2(15, 9), "Right"));
            menuItems.Add(new MenuItem(true, new Vector2(15, 11), "Up"));
            menuItems.Add(new MenuItem(true, new Vector2(15, 13), "Down"));
            menuItems.Add(new MenuItem(true, new Vector2(15, 15), "Primary"));
            menuItems.Add(new MenuItem(true, new Vector2(15, 17), "Secondary"));

            // Labels start from the applied bindings in Input, but Update overwrites them with the
            // pending copies on its first pass.
            menuItems.Add(new MenuItem(false, new Vector2(10, 7), Input.left.ToString()));
            menuItems.Add(new MenuItem(false, new Vector2(10, 9), Input.right.ToString()));
            menuItems.Add(new MenuItem(false, new Vector2(10, 11), Input.up.ToString()));
            menuItems.Add(new MenuItem(false, new Vector2(10, 13), Input.down.ToString()));
            menuItems.Add(new MenuItem(false, new Vector2(10, 15), Input.jump.ToString()));
            menuItems.Add(new MenuItem(false, new Vector2(10, 17), Input.swap.ToString()));

            menuItems.Add(new MenuItem(true, new Vector2(9, 19), "APPLY"));

            menuItems[7].Deselect();
            menuItems[11].Select();
            menuItems[7].Lock();
            menuItems[8].Lock();
        }

        /// <summary>
        /// Leaves the pending bindings untouched, so Input changes only through APPLY.
        /// </summary>
        private void CloseGameplay()
        {
            menuItems[index].Deselect();
            currMenu = "options";
            index = 7;
            menuItems[7].Select();
            menuItems[7].Unlock();
            menuItems[8].Unlock();
            menuItems.RemoveRange(10, 14);
        }

        /// <summary>
        /// Compares against the six applied bindings in Input and the six pending copies, so two
        /// actions never share a key after APPLY, and ignores esc. Returns on the first match.
        /// </summary>
        public bool InUse(Keys key)
        {
            List<Keys> use = new List<Keys>();
            use.Add(Input.up);
            use.Add(Input.left);
            use.Add(Input.right);
            use.Add(Input.down);
            use.Add(Input.jump);
            use.Add(Input.swap);
            use.Add(up);
            use.Add(left);
            use.Add(right);
            use.Add(down);
            use.Add(jump);
            use.Add(swap);

            foreach (Keys k in use)
                if (key == k)
                    return true;

            return false;
        }

        /// <summary>
        /// The panel is placed from screen size; at 1280×720 it is (128, 72, 960, 540).
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            // draw background
            Rectangle bgRect = new Rectangle(GameConst.ScreenWidth / 10, GameConst.ScreenHeight / 10, (int)(GameConst.ScreenWidth * 0.75), (int)(GameConst.ScreenHeight * 0.75));
            spriteBatch.Draw(GameConst.blankTexture, bgRect, new Color(0, 0, 10, 210));
            spriteBatch.Draw(gradient, bgRect, new Color(0, 0, 20, 20));

            foreach (MenuItem item in menuItems)
                item.Draw(spriteBatch, Color.White);

            // Drawn every frame; at whoopsTimer 0 its colour is fully transparent.
            whoops.Draw(spriteBatch, new Color(whoopsTimer, whoopsTimer, whoopsTimer, whoopsTimer));

            if (whoopsTimer > 0)
                whoopsTimer -= 5;
        }
    }
}
