/*
 * A decal that waits out a countdown, then grows an image from nothing to finalScale about its
 * centre while fading it over lifeSpan milliseconds, and then reports that it is no longer alive.
 * update must run every frame to move the timers. drawBatched expects the caller to have begun the
 * SpriteBatch already, while draw wraps it in its own Begin and End.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Aldanex.GUI;

namespace Aldanex.GUI
{
    /// <summary>
    /// Image version of ScaleTextDecal with the same timing. The text is stored but never drawn.
    /// </summary>
    class ScaleImageDecal : IDecal
    {
        private int lifeSpan;
        private int lifeRemaining;
        /// <summary>
        /// Delay in milliseconds before growth and fading begin; nothing is drawn while it is
        /// positive.
        /// </summary>
        private int countDown;

        private Texture2D theImage;

        private String text;

        private Vector2 position;
        private Vector2 offset;

        private float scale;
        private float finalScale;

        private int alpha;

        public bool alive { get; protected set; }

        public ScaleImageDecal(Texture2D _theImage, Vector2 _position, float _finalScale, int _lifeSpan, int _countdown, string _text)
        {
            theImage = _theImage;
            lifeSpan = _lifeSpan;
            lifeRemaining = lifeSpan;
            countDown = _countdown;
            position = _position;
            offset = Vector2.Zero;
            scale = 0.0f;
            finalScale = _finalScale;
            alpha = 255;
            alive = true;
            text = _text;
        }

        public void update(GameTime gameTime)
        {
            // This check comes before the countdown, so a lifeSpan of zero or less kills the decal
            // on its first update.
            if (lifeRemaining <= 0)
            {
                alive = false;
                return;
            }
            else if (countDown > 0)
            {
                countDown -= gameTime.ElapsedGameTime.Milliseconds;
                return;
            }

            // Alpha and scale come from the life left before this frame's time is taken off, so
            // each frame shows the state at its start.
            float lifeLeft = ((float)lifeRemaining / (float)lifeSpan);


            // The +20 holds alpha at 255 until lifeLeft drops below about 0.92. Example: lifeLeft
            // 0.5 gives 147.5, stored as 147.
            alpha = (int)MathHelper.Clamp(255.0f * lifeLeft + 20, 0, 255);

            // With finalScale 2 and half the life gone, scale is 1.
            scale = (1.0f - lifeLeft) * finalScale;
            lifeRemaining -= gameTime.ElapsedGameTime.Milliseconds;
        }

        public void drawBatched(SpriteBatch spriteBatch)
        {
            if (alive && countDown <= 0)
            {
                // Using the texture centre as the origin makes position the image's centre, so the
                // image grows evenly in every direction.
                spriteBatch.Draw(this.theImage, this.position + offset, null,
                     Color.White * ((byte)this.alpha / 255f), 0, new Vector2(theImage.Width / 2, theImage.Height / 2), scale, SpriteEffects.None, 0);
            }
        }

        public void draw(SpriteBatch spriteBatch)
        {
            if (alive)
            {
                spriteBatch.Begin();
                drawBatched(spriteBatch);
                spriteBatch.End();
            }
        }
    }
}
