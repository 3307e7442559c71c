/*
 * Runs a lever whose up and down flags pick its animation and move platforms that share its ID.
 * Any key or enemy standing on such a platform is carried along. Each frame the caller sets UpHeld
 * or DownHeld and passes Update the objects the lever currently collides with, so only colliding
 * platforms, keys and enemies are affected. Riders are shifted before the platform's own move
 * call, so the on-top test sees the platform where it stood at the start of the step.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Asterism
{
    class Lever : Object
    {
        /// <summary>
        /// Links the lever to platforms: Update only moves a PlatformHorizontal or PlatformVertical
        /// whose ID equals this value, and every colliding platform with that ID responds.
        /// </summary>
        private int id;
        public int ID { get { return id; } }

        /// <summary>
        /// Set from outside; Update only reads these flags and never clears them, so they stay as
        /// last set.
        /// </summary>
        private bool upHeld = false;
        public bool UpHeld { get { return upHeld; } set { upHeld = value; } }

        private bool downHeld = false;
        public bool DownHeld { get { return downHeld; } set { downHeld = value; } }

        public Lever(Texture2D tex, int startLayer, int x, int y, int id) : base(tex, startLayer)
        {
            // Size is a fixed fraction of the screen height, so the lever scales with vertical
            // resolution and ignores screen width.
            rect.Width = (int)(GameConst.ScreenHeight / 7.742);
            rect.Height = (int)(GameConst.ScreenHeight / 6.86);

            // File coordinates are multiplied by ScreenHeight / 480.0; for example x = 100 on a
            // 720-pixel-high screen gives rect.X = 150.
            rect.Y = (int)(y * (GameConst.ScreenHeight / 480.0));
            rect.X = (int)(x * (GameConst.ScreenHeight / 480.0));

            this.id = id;

            // Three clips are registered by name so that Update can switch between them with
            // SetAnimation.
            sprite = new Animation(tex, 3, 3);
            sprite.AddAnimation(0, 3, "default", -5, 4);
            sprite.AddAnimation(3, 6, "right", -5, 4);
            sprite.AddAnimation(6, 9, "left", -5, 4);
        }

        public void Update(List<Object> collisions)
        {
            // Up takes priority for the sprite: with both flags held the lever shows "right", yet
            // both movement branches below can still run.
            if (upHeld)
            {
                sprite.SetAnimation("right");
            }
            else if (downHeld)
            {
                sprite.SetAnimation("left");
            }
            else
            {
                sprite.SetAnimation("default");
            }

            // Keys and enemies are pulled out of the collision list first so that every matching
            // platform tests the same set of possible riders.
            List<Key> keys = new List<Key>();
            List<Enemy> enemies = new List<Enemy>();

            foreach (Object obj in collisions)
            {
                if (obj is Key)
                {
                    keys.Add((Key)obj);
                }
                if (obj is Enemy)
                {
                    enemies.Add((Enemy)obj);
                }
            }

            foreach (Object obj in collisions)
            {
                if (obj is PlatformHorizontal)
                {
                    PlatformHorizontal platform = (PlatformHorizontal)obj;

                    // A platform with a different ID is ignored even when it touches the lever.
                    if (id == platform.ID)
                    {
                        // Holding up moves riders right and then calls the platform's MoveUp; once
                        // AtMaxRight is true neither the riders nor the platform move.
                        if (upHeld && !platform.AtMaxRight())
                        {
                            // A key counts as a rider only if it both collides with the platform
                            // and is on top of it, so a key touching from the side stays put.
                            foreach (Key key in keys)
                            {
                                if (key.CollidesOnTop(platform) && key.Colliding(platform))
                                {
                                    key.MoveRight();
                                }
                            }

                            foreach (Enemy enemy in enemies)
                            {
                                if (enemy.CollidesOnTop(platform) && enemy.Colliding(platform))
                                {
                                    enemy.MoveRight();
                                }
                            }

                            platform.MoveUp();
                        }
                        // This is a separate if, so when up and down are both held, a platform at
                        // neither limit is asked to move both ways in one update.
                        if (downHeld && !platform.AtMaxLeft())
                        {
                            foreach (Key key in keys)
                            {
                                if (key.CollidesOnTop(platform) && key.Colliding(platform))
                                {
                                    key.MoveLeft();
                                }
                            }

                            foreach (Enemy enemy in enemies)
                            {
                                if (enemy.CollidesOnTop(platform) && enemy.Colliding(platform))
                                {
                                    enemy.MoveLeft();
                                }
                            }

                            platform.MoveDown();
                        }
                    }
                }

                if (obj is PlatformVertical)
                {
                    PlatformVertical platform = (PlatformVertical)obj;

                    if (id == platform.ID)
                    {
                        // Vertical platforms carry riders up or down with them, stopped by
                        // AtMaxTop and AtMaxBottom.
                        if (upHeld && !platform.AtMaxTop())
                        {
                            foreach (Key key in keys)
                            {
                                if (key.CollidesOnTop(platform) && key.Colliding(platform))
                                {
                                    key.MoveUp();
                                }
                            }

                            foreach (Enemy enemy in enemies)
                            {
                                if (enemy.CollidesOnTop(platform) && enemy.Colliding(platform))
                                {
                                    enemy.MoveUp();
                                }
                            }

                            platform.MoveUp();
                        }
                        if (downHeld && !platform.AtMaxBottom())
                        {
                            foreach (Key key in keys)
                            {
                                if (key.CollidesOnTop(platform) && key.Colliding(platform))
                                {
                                    key.MoveDown();
                                }
                            }

                            foreach (Enemy enemy in enemies)
                            {
                                if (enemy.CollidesOnTop(platform) && enemy.Colliding(platform))
                                {
                                    enemy.MoveDown();
                                }
                            }

                            platform.MoveDown();
                        }
                    }
                }
            }
        }
    }
}
