/*
 * Checks Animation on a 30 by 20 sheet cut into 3 by 2 frames of 10 pixels: a looping run wraps, a
 * play-once run holds its last frame, restarting the current run is ignored, and pausing stops the
 * frames.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Asterism.Tests
{
    [Collection("Game")]
    public class AnimationTests
    {
        readonly GameFixture fixture;

        public AnimationTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void FramesAdvanceByDelayLoopOrHoldAndAreCutFromTheSheet()
        {
            var sheet = new Texture2D(fixture.Game.GraphicsDevice, 30, 20);
            var sprite = new Animation(sheet, 3, 2);
            sprite.AddAnimation(0, 3, "loop", -5, 2);
            sprite.AddAnimation(3, 5, "once", 0, 1);

            // With delay 2, six updates go 0, 1, 2 and wrap back to 0.
            for (int i = 0; i < 6; i++)
            {
                sprite.Update();
            }
            Assert.Equal(0, sprite.currentFrame);

            sprite.SetAnimation("once");
            Assert.Equal(3, sprite.currentFrame);
            sprite.Update();
            // Already current, so nothing resets; frame 4 is reached on the next update and then
            // held.
            sprite.SetAnimation("once");
            sprite.Update();
            sprite.Update();
            Assert.Equal(4, sprite.currentFrame);
            // Frame 4 is column 1, row 1.
            Assert.Equal(new Rectangle(10, 10, 10, 10), sprite.GetSourceRect());

            sprite.SetAnimation("loop");
            sprite.Pause();
            sprite.Update();
            sprite.Update();
            Assert.Equal(0, sprite.currentFrame);
        }
    }
}
