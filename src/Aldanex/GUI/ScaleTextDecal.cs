/*
 * A floating text decal that sits idle through a countdown and then grows its string from scale
 * zero to finalScale, centred on position. It fades the text over lifeSpan milliseconds and then
 * marks itself not alive. Its timers work exactly as in ScaleImageDecal.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Aldanex.GUI;

namespace Aldanex.GUI
{
    class ScaleTextDecal : IDecal
    {
        private int lifeSpan;
        private int lifeRemaining;
        private int countDown;

        private SpriteFont theFont;

        private String text;

        private Vector2 position;
        private Vector2 offset;

        private float scale;
        private float finalScale;

        private int alpha;

        public bool alive { get; protected set; }

        public ScaleTextDecal(SpriteFont _theFont, Vector2 _position,float _finalScale, int _lifeSpan, int _countdown, string _text)
        {
            theFont = _theFont;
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
            // A zero or negative lifeSpan ends the decal here before anything is drawn after the
            // first update.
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

            // The check above returns first whenever lifeRemaining is zero or less, so this
            // division only runs with a positive lifeSpan.
            float lifeLeft = ((float)lifeRemaining / (float)lifeSpan);


            // Example: lifeLeft 0.25 gives 255 * 0.25 + 20 = 83.75, stored as 83.
            alpha = (int)MathHelper.Clamp(255.0f * lifeLeft + 20, 0, 255);

            scale = (1.0f - lifeLeft) * finalScale;
            lifeRemaining -= gameTime.ElapsedGameTime.Milliseconds;
        }

        public void drawBatched(SpriteBatch spriteBatch)
        {
            if (alive && countDown <= 0)
            {
                // Using half the measured string size as the origin keeps the text centred on
                // position at every scale. Alpha is already clamped to 0..255, so the byte cast
                // does not change it.
                spriteBatch.DrawString(this.theFont, text, this.position + offset,
                    Color.White * ((byte)this.alpha / 255f), 0, theFont.MeasureString(text) / 2, scale, SpriteEffects.None, 0);
            }
        }

        public void draw(SpriteBatch spriteBatch)
        {
            if (alive)
            {
                // draw opens its own batch, so it must not be called between another Begin and
                // End.
                spriteBatch.Begin();
                drawBatched(spriteBatch);
                spriteBatch.End();
            }
        }
    }
}
