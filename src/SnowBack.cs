/*
 * Draws a falling-snow background of 100 flakes. Each flake has a fixed depth that sets its size,
 * fall speed and spin, and a flake that falls below the screen respawns above it. The owner calls
 * loadContent once, update every frame, and draw outside any active SpriteBatch, since draw begins
 * and ends its own.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Aldanex.Gamestate;
using Aldanex.Components;
using Aldanex.Particles;
using Aldanex.GUI.Modifiers;

public class SnowBack
{
    private class Snow
    {
        /// <summary>
        /// One generator shared by all flakes, created on first use.
        /// </summary>
        private static Random rand;
        
        private Vector2 Position;
        private float scale;
        private float rotation;
        private int rotDir;
        private float distance;
        private float speed;

        private PulseModifier wav;

        public Snow()
        {
            // The first placement spans from 320 above the screen down to its bottom, so snow
            // already covers the screen at the start; later resets place flakes only above it.
            reset(false);
        }

        public void reset()
        {
            reset(true);
        }
        public void reset(bool offScreen)
        {
            if (rand == null)
            {
                rand = new Random();
            }

            if (offScreen)
            {
                Position = new Vector2(rand.Next(0, MintGame.SCREENW), rand.Next(-MintGame.SCREENH, 0));
            }
            else
            {
                Position = new Vector2(rand.Next(0, MintGame.SCREENW), rand.Next(-320, MintGame.SCREENH));
            }

            rotDir = (rand.Next(0, 10) < 5) ? -1 : 1;
            // A flake's depth is chosen once, from 1 to 99, and kept across resets.
            if (distance == 0)
                distance = rand.Next(1, 100);
            // Example: distance 50 gives scale 0.42 and speed 25; distance 99 gives scale 0.83 and
            // speed 98.
            scale = distance / 120f;
            speed = distance * distance * .010f;

            rotation = MathHelper.ToRadians(rand.Next(0, 360));
        }

        public void update(float deltaT)
        {
            // The fall rate is speed times 0.2 pixels per second: 5 for distance 50 and about 19.6
            // for distance 99.
            Position += new Vector2(0, speed * deltaT * 0.2f);
            // Divides by distance, which is never 0.
            rotation += ((speed / (1f * distance)) % 6.282f) * deltaT * rotDir;

            // A flake respawns only once it is more than 30 pixels below the bottom edge.
            if (Position.Y > (MintGame.SCREENH + 30))
            {
                reset();
            }
        }

        public void render(SpriteBatch spriteBatch, Texture2D texture)
        {
            // The flake sways sideways by up to 50 times its scale in pixels, following the sine
            // of its rotation, and the texture rotates about its top-left corner.
            spriteBatch.Draw(texture, Position + new Vector2((float)Math.Sin(rotation) * (50 * scale), 0),
                null, Color.White, rotation, Vector2.Zero, scale, 0, 1.0f);
        }
    }

    List<Snow> Snows;
    Texture2D SnowTex;

    public SnowBack()
    {
        Snows = new List<Snow>();

        for (int i = 0; i < 100; i++)
        {
            Snows.Add(new Snow());
        }
    }

    //============================================
    // Content Methods
    //============================================
    public void loadContent(ContentManager content)
    {
        SnowTex = content.Load<Texture2D>("Shared\\Particles\\Textures\\snowflake");
    }

    public void update(GameTime gameTime)
    {
        // Converts the Milliseconds component of the frame time to seconds for the flakes.
        float deltaT = gameTime.ElapsedGameTime.Milliseconds / 1000f;

        foreach (Snow snow in Snows)
        {
            snow.update(deltaT);
        }
    }

    public void draw(SpriteBatch spriteBatch)
    {
        spriteBatch.Begin();
        foreach (Snow snow in Snows)
        {
            snow.render(spriteBatch, SnowTex);
        }
        spriteBatch.End();
    }
}
