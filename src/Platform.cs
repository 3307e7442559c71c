using System;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace Asterism
{
    //The Platform class is the base for the
    //horizontal and vertical moving platforms
    class Platform : Object
    {
        //Origin point for the platform
        private Vector2 initPos;
        //Current position of the platform
        //as the platform moves the current position changes
        protected int currPos;
        
        //Platform constructor
        //Takes in a Texture2D to represents the sprite/picture - passed to Object
        //takes in a int currLayer used to determine the current layer - passed to Object
        //Takes in a x and y cordinate to determine the location of the Platform
        public Platform(Texture2D tex, int startLayer, int x, int y) : base(tex, startLayer)
        {

            

            //Declares Rectangle width
            rect.Width = (int)(GameConst.ScreenHeight / 4.36);
            //Declares Rectangle height
            rect.Height = (int)(GameConst.ScreenHeight / 19.2);
            //Declares Rectangle y axis 
            rect.Y = (int)(y * (GameConst.ScreenHeight / 480.0));
            //Declares Rectangle x axis
            rect.X = (int)(x * (GameConst.ScreenHeight / 480.0));

            //Creat temporary X and Y cordinates for origin point
            initPos.X = rect.X;
            // The origin is stored in scaled screen pixels, so Reset needs no rescaling.
            initPos.Y = rect.Y;

            //Creates animation with specognized rectangles on a sprite sheet for animations
            sprite = new Animation(tex, 1, 3);
            //Gives the sprite a key word represention the name of the animation
            sprite.AddAnimation(0, 3, "default", -5, 5);

        }
        //Calls base class update method
        //Overriden to handle new variables
        public override void Update(bool gd, bool gravEnabled)
        {
            // No behaviour is added here; the base one-time gravity pass and particle and tint
            // updates still run for platforms.
            base.Update(gd, gravEnabled);
        }
        
        //Resets platform to its origin position
        public void Reset()
        {
            //Resets position
            //Does not clear on/off collision status
            rect.X = (int)initPos.X;
            // Position is restored; the ignorePlatform flag is left as it was.
            rect.Y = (int)initPos.Y;

            //Check if horizontal platform
            //If yes, reset current horizontal position
            if (this is PlatformHorizontal)
            {
                // Any Platform that is not a PlatformHorizontal is treated as vertical, including
                // a plain Platform.
                currPos = (int)initPos.X;
            }
            //Platform is vertical, reset current vertical position
            else
            {
                // currPos holds Y for vertical platforms, so subclasses must read it on the
                // matching axis.
                currPos = (int)initPos.Y;
            }
        }

        
    }
}
