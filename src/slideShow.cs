/*
 * Plays named textures as a timed slide sequence, cross-fading from each slide to the next. Slides
 * are registered once under unique names, and playSequence checks a list of names before starting
 * at the first one. update moves a single millisecond timer through an inslide phase lasting the
 * slide's timeSpan and a transition lasting its transPeriod, and finishes after the last slide's
 * timeSpan. The draw methods read the same state to show the current slide and, during a
 * transition, the next one fading in on top of it.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

public class slideShow
{

    /// <summary>
    /// One slide's display time and cross-fade time in milliseconds, plus its texture.
    /// </summary>
    public class slide
    {
        public int transPeriod;
        public int timeSpan;
        public Texture2D texture;

        public slide(int _timeSpan, int _transPeriod, Texture2D _tex)
        {
            // A negative time or a null texture is rejected with InvalidOperationException.
            if ((_timeSpan < 0) || (_tex == null) || (_transPeriod < 0))
                throw new InvalidOperationException();

            timeSpan = _timeSpan;
            texture = _tex;
            transPeriod = _transPeriod;
        }
    }


    /// <summary>
    /// Maps names to slides; a sequence only looks names up, so it may list the same name more than
    /// once.
    /// </summary>
    private Dictionary<String, slide> slides;

    private String[] cSequence;
    /// <summary>
    /// Index into cSequence, not into slides; it is set to -1 by stop.
    /// </summary>
    private int cSlide;

    private enum slideState
    {
        stopped,
        inslide,
        transition,
        finished,
    }

    private slideState currentState;

    /// <summary>
    /// Milliseconds spent in the current phase, reset at each phase change. It keeps counting while
    /// stopped or finished, and playSequence sets it back to zero.
    /// </summary>
    private int slideTimer;

    public int currentSlide() { return cSlide; }

    public slideShow()
    {
        slides = new Dictionary<string, slide>();
        currentState = slideState.stopped;
    }

    public void addSlide(String slideName, int timeSpan, int transPeriod, Texture2D tex)
    {
        slide s = new slide(timeSpan, transPeriod, tex);
        addSlide(slideName, s);
    }

    public void addSlide(String slideName, slide nSlide)
    {
        // A duplicate name throws instead of replacing the existing slide.
        if (slides.ContainsKey(slideName))
            throw new InvalidOperationException();

        slides[slideName] = nSlide;
    }

    public void DisposeContent()
    {
        // The show owns the textures: each one is disposed before the map is cleared.
        foreach (slide s in slides.Values)
        {
            s.texture.Dispose();
        }
        slides.Clear();
    }

    public void stop()
    {
        cSlide = -1;
        currentState = slideState.stopped;
    }

    public void playSequence(String[] nSeq)
    {

        // A null or empty sequence counts as a stop request.
        if (nSeq == null || nSeq.Length == 0)
        {
            cSequence = null;
            cSlide = -1;
            currentState = slideState.stopped;
            return;
        }

        // Every name is checked before any state changes, so an unknown name throws and leaves the
        // current playback as it was.
        foreach (String s in nSeq)
        {
            if (!slides.ContainsKey(s))
                throw new InvalidOperationException();
        }
        //parameters have been validated

        slideTimer = 0;
        cSlide = 0;
        cSequence = nSeq;
        currentState = slideState.inslide;

    }

    public bool isPlaying()
    {
        return ((currentState != slideState.finished) && (currentState != slideState.stopped));
    }

    public void update(GameTime gameTime)
    {
        // TotalMilliseconds is cut down to an int, so any fraction of a millisecond in a frame is
        // dropped.
        slideTimer += (int)gameTime.ElapsedGameTime.TotalMilliseconds;

        if(currentState == slideState.inslide)
        {
            if(slideTimer >= slides[cSequence[cSlide]].timeSpan)
            {
                // The last slide has no transition; after its timeSpan the show finishes, and the
                // draw methods keep showing that slide.
                if(cSlide + 1 == cSequence.Length)
                {
                    currentState = slideState.finished;
                }
                else
                {
                    slideTimer = 0;
                    currentState = slideState.transition;
                }
            }
        }
        else if(currentState == slideState.transition)
        {
            // The fade length comes from the outgoing slide's transPeriod. Example: A(2000, 500)
            // then B(1000, 0) shows A for 2000 ms, fades to B over 500 ms, shows B for 1000 ms,
            // then finishes.
            if(slideTimer >= slides[cSequence[cSlide]].transPeriod)
            {
                //we can move on
                cSlide++;
                slideTimer = 0;
                currentState = slideState.inslide;
            }
        }
    }

    public void draw(SpriteBatch spriteBatch, Rectangle movRect)
    {
        if (currentState == slideState.stopped)
            return;

        spriteBatch.Begin();
        // A zero width or height means the texture is drawn at its own size with movRect's corner
        // as its position; otherwise it is stretched to fill movRect.
        if ((movRect.Width == 0) || (movRect.Height == 0))
        {
            spriteBatch.Draw(slides[cSequence[cSlide]].texture, new Vector2(movRect.X, movRect.Y), Color.White);

            //we've got to draw the transition
            if (currentState == slideState.transition)
            {
                // update leaves the transition as soon as slideTimer reaches transPeriod, so here
                // the ratio stays below 1 and alpha below 250. Example: 200 ms into a 400 ms fade
                // gives 125.
                byte alpha = (byte)(((float)slideTimer / (float)slides[cSequence[cSlide]].transPeriod) * 250.0f);

                // cSlide + 1 is always a valid index here, because a transition is only entered
                // when another slide follows.
                spriteBatch.Draw(slides[cSequence[cSlide + 1]].texture, new Vector2(movRect.X, movRect.Y),
                    Color.White * (alpha / 255f));
            }
        }
        else
        {
            spriteBatch.Draw(slides[cSequence[cSlide]].texture, movRect, Color.White);

            //we've got to draw the transition
            if (currentState == slideState.transition)
            {
                byte alpha = (byte)(((float)slideTimer / (float)slides[cSequence[cSlide]].transPeriod) * 250.0f);

                spriteBatch.Draw(slides[cSequence[cSlide + 1]].texture, movRect,
                    Color.White * (alpha / 255f));
            }
        }
        spriteBatch.End(); 
    }

    /// <summary>
    /// Draws exactly as draw does: the next slide fades in over the current one, and no black is
    /// drawn.
    /// </summary>
    public void drawBlackFade(SpriteBatch spriteBatch, Rectangle movRect)
    {
        if (currentState == slideState.stopped)
            return;

        spriteBatch.Begin();
        if ((movRect.Width == 0) || (movRect.Height == 0))
        {
            spriteBatch.Draw(slides[cSequence[cSlide]].texture, new Vector2(movRect.X, movRect.Y), Color.White);

            //we've got to draw the transition
            if (currentState == slideState.transition)
            {
                byte alpha = (byte)(((float)slideTimer / (float)slides[cSequence[cSlide]].transPeriod) * 250.0f);

                spriteBatch.Draw(slides[cSequence[cSlide + 1]].texture, new Vector2(movRect.X, movRect.Y),
                    Color.White * (alpha / 255f));
            }
        }
        else
        {
            spriteBatch.Draw(slides[cSequence[cSlide]].texture, movRect, Color.White);

            //we've got to draw the transition
            if (currentState == slideState.transition)
            {
                // Uses the same alpha ramp as draw, starting at 0 and rising toward 250 over the
                // outgoing slide's transPeriod.
                byte alpha = (byte)(((float)slideTimer / (float)slides[cSequence[cSlide]].transPeriod) * 250.0f);

                spriteBatch.Draw(slides[cSequence[cSlide + 1]].texture, movRect,
                    Color.White * (alpha / 255f));
            }
        }
        spriteBatch.End(); 
    }
}
