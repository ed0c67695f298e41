/*
 * Draws a short-lived white text label that waits for a delay, then fades out while sliding from
 * its position toward position plus finalOffset. update drives the timers and the alive flag.
 * drawBatched draws into a SpriteBatch the caller has already begun, while draw wraps it in its
 * own Begin and End.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Aldanex.GUI
{
    class TextDecal : IDecal
    {
        int lifeSpan;
        int lifeRemaining;
        int countDown;
        SpriteFont theFont;

        string text;
        Vector2 position;
        Vector2 offset;
        Vector2 finalOffset;
        int alpha;

        public bool alive { get; protected set; }



        public TextDecal(SpriteFont _theFont, Vector2 _position, Vector2 _finalOffset, int _lifeSpan, int _countdown, string _text)
        {
            theFont = _theFont;
            lifeSpan = _lifeSpan;
            lifeRemaining = lifeSpan;
            countDown = _countdown;
            position = _position;
            offset = Vector2.Zero;
            finalOffset = _finalOffset;
            alpha = 255;
            alive = true;
            text = _text;
        }

        public void update(GameTime gameTime)
        {
            // A zero lifeSpan dies on the first update, before the division below could run.
            if (lifeRemaining <= 0)
            {
                alive = false;
                return;
            }
            if (countDown > 0)
            {
                countDown -= gameTime.ElapsedGameTime.Milliseconds;
                return;
            }

            // Values are taken before the time is subtracted. Example: a lifeSpan of 1000 with 250
            // left gives 0.25, so alpha is 63 and the label has moved three quarters of
            // finalOffset.
            float percentRemain = (float)lifeRemaining / (float)lifeSpan;

            alpha = (int)(255 * percentRemain);

            offset.X = (1.0f - percentRemain) * finalOffset.X;
            offset.Y = (1.0f - percentRemain) * finalOffset.Y;

            lifeRemaining -= gameTime.ElapsedGameTime.Milliseconds;
        }

        public void drawBatched(SpriteBatch spriteBatch)
        {
            if (alive && countDown <= 0)
            {
                // The origin is half the measured text size, so the label is centred on its
                // position, drawn at 0.6 scale.
                spriteBatch.DrawString(theFont, text, position + offset, Color.White * ((byte)alpha / 255f), 0, theFont.MeasureString(text) / 2.0f, 0.6f, SpriteEffects.None, 0);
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
