/*
 * Keeps a list of decals that are advanced and drawn together. addDecal rejects null and any decal
 * already in the list. update ticks every decal and then removes those whose alive flag is false.
 * draw wraps drawBatched in its own Begin/End pair for callers with no batch open, while
 * drawBatched is meant to run inside a batch the caller has already begun.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Aldanex.GUI
{
    class decalManager : List<IDecal>
    {
        public decalManager()
        {
        }

        public void clearDecals()
        {
            Clear();
        }

        public void addDecal(IDecal newDecal)
        {
            if (newDecal == null)
            {
                throw new InvalidOperationException("Cannot add null decal to list");
            }

            if (Contains(newDecal))
            {
                throw new InvalidOperationException("Cannot readd same decal");
            }

            Add(newDecal);
        }

        public void update(GameTime gameTime)
        {
            // Dead decals are gathered here and removed after the loop, because removing from a
            // List while enumerating it throws.
            List<IDecal> deadDecals = new List<IDecal>();

            foreach (IDecal decal in this)
            {
                decal.update(gameTime);

                if (!decal.alive)
                {
                    deadDecals.Add(decal);
                }
            }

            foreach (IDecal decal in deadDecals)
            {
                Remove(decal);
            }
        }

        public void draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            drawBatched(spriteBatch);
            spriteBatch.End();
        }

        public void drawBatched(SpriteBatch spriteBatch)
        {
            foreach (IDecal decal in this)
            {
                decal.drawBatched(spriteBatch);
            }
        }
    }
}
