/*
 * Runs a two-phase fade between two screens. The outgoing screen is drawn while delay counts down
 * from fadeTime, then the incoming screen is drawn while delay counts back up. At the switch
 * point, onEnterTrans is called on the new screen and onExitTrans on the old one, and finished
 * reports true once delay passes fadeTime again. begin must be called before update or draw, since
 * both rely on the screens it stores.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Aldanex.Gamestate;

namespace Aldanex.Interface.Transitions
{
    public class DelayTrans : ITransition
    {
        int fadeTime, delay;
        byte opac;
        bool secondScreen, fin;
        Rectangle screenRect;
        IChangeable from, to;
        Texture2D fadeImg;

        /// <summary>
        /// The default is a 500 ms phase using the game's shared fade image, covering the whole
        /// screen.
        /// </summary>
        public DelayTrans()
        {
            fadeTime = 500;
            delay = fadeTime;
            secondScreen = false;
            fin = false;
            
            fadeImg = MintGame.instance.fadeImg;
            screenRect = new Rectangle(0, 0, MintGame.SCREENW, MintGame.SCREENH);
        }
        public DelayTrans(Texture2D _fadeImg, int _fadeTime)
        {
            if (_fadeTime < 0)
            {
                throw new InvalidOperationException();
            }
            if (_fadeImg == null)
            {
                throw new InvalidOperationException();
            }
            fadeTime = _fadeTime;
            delay = fadeTime;
            fadeImg = _fadeImg;
            screenRect = new Rectangle(0, 0, MintGame.SCREENW, MintGame.SCREENH);
        }
        public void begin(IChangeable _from, IChangeable _to)
        {
            from = _from;
            to = _to;
            if (from == null)
            {
                // With no outgoing screen the first phase is skipped: delay starts at 0 and the
                // new screen is entered at once.
                secondScreen = true;
                to.onEnterTrans();
                delay = 0;
            }
        }

        public void update(GameTime gameTime)
        {
            if (!secondScreen)
            {
                delay -= gameTime.ElapsedGameTime.Milliseconds;
            }
            else
            {
                delay += gameTime.ElapsedGameTime.Milliseconds;
            }
            // The overlay alpha runs from 55 at delay = fadeTime to 255 at delay 0. With fadeTime
            // 500 and delay 250, opac = 255 - 0.5 * 200 = 155.
            opac = (byte)(255 - (float)Math.Max(0, delay) / (float)fadeTime * 200);
            if (delay < 0 && !secondScreen)
            {
                secondScreen = true;
                to.onEnterTrans();
                from.onExitTrans();
            }
            if (delay > fadeTime)
            {
                fin = true;
            }
        }

        public void draw(SpriteBatch spriteBatch)
        {
            if (!secondScreen)
            {
                from.transDraw();
            }
            else
            {
                to.transDraw();
            }
            spriteBatch.Begin();
            // The image is tinted black at opac / 255 and stretched over the screen, on top of
            // whichever screen was just drawn.
            spriteBatch.Draw(fadeImg, screenRect, Color.Black * (opac / 255f));
            spriteBatch.End();
        }
        public bool finished()
        {
            return fin;
        }
    }
}
