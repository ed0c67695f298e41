/*
 * Steps through the frames of a horizontal sprite strip and exposes the source rectangle of the
 * current frame. A texture must be set, either directly or through the copy constructor, before
 * frames advance. update then moves on one frame whenever enough time has passed, as long as
 * animate is set or a cycle is under way.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public class BlockAnim
{
    public bool animate;
    public Rectangle currentRect { get; protected set; }
    Texture2D theTex;

   int width;
   int height;
   int frameCount;

   int currentFrame;
   int elapsedMillis;

   int fps;

    /// <summary>
    /// Copies the size, frame count, speed and shared texture, but starts at frame 0 with animate
    /// false.
    /// </summary>
    public BlockAnim(BlockAnim oBlock)
    {
        theTex = oBlock.theTex;
        width = oBlock.width;
        height = oBlock.height;
        frameCount = oBlock.frameCount;
        fps = oBlock.fps;
        currentFrame = 0;
        elapsedMillis = 0;
        setFrameRect(0);
    }

    public BlockAnim(int _width, int _height, int _fps, int _frameCount)
    {
        if (_width <= 0 || _height <= 0 || _frameCount <= 0)
        {
            throw new InvalidOperationException("Invalid anim paramteres");
        }

        width = _width;
        height = _height;
        frameCount = _frameCount;
        currentFrame = 0;
        elapsedMillis = 0;
        fps = _fps;
    }

    public BlockAnim(int _width, int _height, int _fps)
    {
        width = _width;
        height = _height;
        frameCount = 0;
        currentFrame = 0;
        elapsedMillis = 0;
        fps = _fps;
    }

    public bool setTexture(Texture2D _theTex)
    {
        if (_theTex == null)
        {
            return false;
        }
        if (frameCount == 0)
        {
            int frames = _theTex.Width / width;

            if (frames == 0)
            {
                return false;
            }
        }
        else
        {
            int theCount = _theTex.Width / width;
            if (theCount < frameCount)
            {
                return false;
            }
        }

        // The frame count is always worked out again from the texture width, so a 320-pixel strip
        // with 32-pixel frames gives 10 frames even if fewer were requested.
        frameCount = _theTex.Width / width;

        theTex = _theTex;
        setFrameRect(0);
        return true;
    }

    public void update(GameTime gameTime)
    {
        if (frameCount <= 0)
        {
            return;
        }

        // animate is cleared at the end of every update, so it must be set each frame. Once past
        // frame 0, though, the strip keeps running until it wraps back to 0.
        if (!animate && currentFrame == 0)
        {
            return;
        }

        // Example: fps 10 gives 100 ms frames, so with 16 ms updates the frame advances on the
        // seventh update and 12 ms carries over.
        int frameLength = 1000 / fps;

        elapsedMillis += gameTime.ElapsedGameTime.Milliseconds;

        if (elapsedMillis >= frameLength)
        {
            currentFrame = (currentFrame + 1) % frameCount;
            elapsedMillis -= frameLength;

            setFrameRect(currentFrame);
        }
        animate = false;
    }

    private void setFrameRect(int frame)
    {
        if (frame < 0 || frame >= frameCount)
        {
            return;
        }
        currentRect = new Rectangle(width * frame, 0, width, height);
    }
    




}
