/*
 * Describes one menu entry that is either an image, placed by a rectangle, or text, placed by a
 * vector. Both kinds sit on a grid of 30 columns and 30 rows, inset by a tenth of the screen. An
 * item counts as an image item when its vector is zero. Left, Right, Top and Bottom give its
 * bounds in grid units, so that menu code can compare item positions. Select, Lock and Move change
 * only how it is drawn and whether it can be chosen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Asterism
{
    class MenuItem
    {
        Rectangle rect;
        Vector2 vect;
        Texture2D image;
        string text;
        bool visible = true;
        /// <summary>
        /// Horizontal shift from Move. Draw scales it by screen height, and Left and Right add it
        /// divided by 30.
        /// </summary>
        int offset = 0;
        bool selected, selectable;

        public Rectangle Rect
        {
            get { return rect; }
            set { rect = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }


        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public bool Selectable
        {
            get { return selectable; }
        }

        public bool Selected
        {
            get { return selected; }
        }

        public double Left
        {
            get
            {
                if (vect == Vector2.Zero)
                {
                    // An image item's X is already in grid columns.
                    return rect.X + offset / 30.0;
                }
                else
                {
                    return vect.X;
                }

            }
        }
        public double Right
        {
            get
            {
                if (vect == Vector2.Zero)
                {
                    // Converts the image width from 800-wide design pixels to columns; a width of
                    // 160 spans 160*30/800 = 6 columns.
                    return rect.X + rect.Width * (GameConst.ScreenWidth / 800.0) / (GameConst.ScreenWidth / 30.00) + offset / 30.00;
                }
                else
                {
                    // The measured text width is converted to columns and scaled like the drawn
                    // text, whose scale is height/960.
                    return (vect.X + (GameConst.menuFontSmall.MeasureString(text).X / (GameConst.ScreenWidth / 30.00)) * (GameConst.ScreenHeight / 960.00));
                }
            }
        }

        public double Top
        {
            get
            {
                if (vect == Vector2.Zero)
                {
                    return rect.Y;
                }
                else
                {
                    return vect.Y;
                }                
            }
        }
        
        public double Bottom 
        { 
            get 
            {
                if (vect == Vector2.Zero)
                {
                    // The height is in design pixels, 16 to a grid row of a 480-pixel screen.
                    return rect.Y + rect.Height / 16.0; 
                }
                else
                {
                    return (vect.Y + (GameConst.menuFontSmall.MeasureString(text).Y / (GameConst.ScreenHeight / 30.00)) * (GameConst.ScreenHeight / 960.00));
                }
            } 
        }
        
        public MenuItem( bool selectable, Rectangle rect, Texture2D image)
        {
            this.selectable = selectable;
            this.rect = rect;
            this.image = image;

        }

        public MenuItem(bool selectable, Vector2 vect, string text)
        {
            this.selectable = selectable;
            this.vect = vect;
            this.text = text;
        }

        public void Select()
        {
            selected = true;
        }
        public void Deselect()
        {
            selected = false;
        }

        public void Lock()
        {
            selectable = false;
        }
        public void Unlock()
        {
            selectable = true;
        }


        /// <summary>
        /// Offsets add up over calls; only image items use the offset in Draw.
        /// </summary>
        public void Move( int num)
        {
            offset += num;
        }

        public void Draw(SpriteBatch spriteBatch, Color color)
        {
            Color selectedColor = new Color(137, 102, 209);
            if (visible)
            {
                if (image != null)
                {
                    // Grid position times a thirtieth of the screen, plus a tenth-screen margin,
                    // gives pixels; sizes scale from 800 by 480 design pixels.
                    Rectangle modif = new Rectangle(rect.X * GameConst.ScreenWidth / 30 + GameConst.ScreenWidth / 10 + (int)(offset * (GameConst.ScreenHeight / 480.0)),
                                rect.Y * GameConst.ScreenHeight / 30 + GameConst.ScreenHeight / 10,
                                (int)(rect.Width * (GameConst.ScreenWidth / 800.0)),
                                (int)(rect.Height * (GameConst.ScreenHeight / 480.0)));

                    if (!selected)
                    {
                        // An unselected image gets a light grey, slightly transparent tint; a
                        // selected one gets the purple highlight.
                        spriteBatch.Draw(image,
                            modif, new Color(235, 235, 235, 235));
                    }
                    else
                    {
                        spriteBatch.Draw(image,
                            modif, selectedColor);
                    }
                }
                else
                {
                    Vector2 modif = new Vector2(vect.X * GameConst.ScreenWidth / 30 + GameConst.ScreenWidth / 10, 
                                                vect.Y * GameConst.ScreenHeight / 30 + GameConst.ScreenHeight / 10);

                    //add a slight offset to indicate highlighting

                    if (selected)
                    {
                        // Selected text moves 2 pixels up and left, draws 0.1 larger in purple,
                        // and ignores the color the caller passes in.
                        modif.X -= 2;
                        modif.Y -= 2;

                        spriteBatch.DrawString(GameConst.menuFontSmall, text, modif, selectedColor, 0, Vector2.Zero, (float)(GameConst.ScreenHeight / 960.0) + 0.1f, SpriteEffects.None, 0);
                    }
                    else
                    {
                        spriteBatch.DrawString(GameConst.menuFontSmall, text, modif, color, 0, Vector2.Zero, (float)(GameConst.ScreenHeight / 960.0), SpriteEffects.None, 0);
                    }
                    
                }
                
                
            }

        }
    }
}
