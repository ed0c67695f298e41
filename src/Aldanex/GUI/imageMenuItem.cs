/*
 * A menu entry drawn as a texture centred on a point, with optional hover and clicked variants.
 * Textures come either from the public constructor or from create, which loads a base asset plus
 * any "MO" and "Clicked" siblings. Both routes end in setTextures, which also fixes the draw
 * origin at the base texture's centre. Each frame, update records the selection edge and advances
 * a sine-based scale and the pulse modifier, and draw picks the texture from the clicked and
 * selected state.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Aldanex.GUI.Modifiers;
using Aldanex.Input;

namespace Aldanex.GUI
{
    public class imageMenuItem : IMenuItem
    {
        // The Texture we want to draw.
        Texture2D imageTexture;
        Texture2D imageSelTexture;
        Texture2D imageClickTexture;

        Vector2 orig;

        bool amSelected = false;
        bool wasSelected = false;

        public bool clicked = false;

        float scale = 0;
        float scaleRot = 0;

        IGUIModifier pulse;

        public bool visible { get; set; }

        public int Height
        {
            get
            {
                return imageTexture.Height;
            }
        }

        public int Width
        {
            get
            {
                return imageTexture.Width;
            }
        }

        public Vector2 position { get; set; }

        /// <summary>
        /// This is a shallow copy through MemberwiseClone. The clone gets its own position,
        /// visibility and selection fields but shares the texture objects and the pulse modifier
        /// with the original.
        /// </summary>
        public imageMenuItem copy()
        {
            return (imageMenuItem)this.MemberwiseClone();
        }

        protected void setTextures(Texture2D _imageTexture, Texture2D _imageSelTexture, Texture2D _imageClickTexture)
        {
            imageTexture = _imageTexture;
            imageSelTexture = _imageSelTexture;
            imageClickTexture = _imageClickTexture;

            // Integer division, so a 65×33 texture gives an origin of (32, 16). The hover and
            // click textures are drawn with this same origin, so they stay centred only if they
            // have the base texture's size.
            orig = new Vector2(imageTexture.Width / 2, imageTexture.Height / 2);
        }

        public imageMenuItem(Texture2D _imageTexture)
        {
            if (_imageTexture == null)
            {
                throw new InvalidOperationException("Cannot pass null texture");
            }

            setTextures(_imageTexture, null, null);


            pulse = new SinModifier(1, 0);
        }

        ~imageMenuItem()
        {
        }

        /// <summary>
        /// Used by create, which supplies the textures afterwards through setTextures.
        /// </summary>
        protected imageMenuItem()
        {
            pulse = new SinModifier(1, 0.5f);

            visible = true;
        }

        /// <summary>
        /// Load takes the asset name as given, while File.Exists checks the filesystem, so the
        /// checks use the name under the content root with forward slashes, which every platform
        /// reads. Hover and click textures are optional files with the suffixes "MO" and "Clicked"
        /// next to the base asset.
        /// </summary>
        public static imageMenuItem create(string fileName, ContentManager content)
        {
            // Load our texture.
            string filePath = Path.Combine(content.RootDirectory, fileName.Replace('\\', '/'));

            // Checking first makes a missing base asset fail with this exception before Load is
            // attempted.
            if (!File.Exists(filePath + ".xnb"))
            {
                throw new InvalidOperationException("resource file does not exist");
            }


            Texture2D loadTexture = content.Load<Texture2D>(fileName);

            Texture2D loadSelectTexture = null;
            if (File.Exists(filePath + "MO.xnb"))
            {
                loadSelectTexture = content.Load<Texture2D>(fileName + "MO");
            }

            Texture2D loadClickTexture = null;
            if (File.Exists(filePath + "Clicked.xnb"))
            {
                loadClickTexture = content.Load<Texture2D>(fileName + "Clicked");
            }

            imageMenuItem item = new imageMenuItem();
            item.setTextures(loadTexture, loadSelectTexture, loadClickTexture);

            return item;
        }

        public void reset()
        {
            scaleRot = 0;
            pulse.reset();
            visible = true;
        }

        public void SetVisible(bool _visible)
        {
            this.visible = _visible;
        }

        public void update(GameTime gameTime,
            bool selected, MenuAction action)
        {
            // Keeping the previous frame's flag lets the next check fire only on the frame
            // selection starts, not on every selected frame.
            wasSelected = amSelected;
            amSelected = selected;

            if (!wasSelected && amSelected)
            {
                scaleRot = 1.55f;
            }


            // The angle advances 3.14/1000 rad per ms, about half a turn per second, and wraps
            // below 6.28. After the 1.55 jump on selection, sin starts near 1, so scale starts
            // near its 1.2 peak and then swings between 0.8 and 1.2.
            scaleRot = (scaleRot + (3.14f / 1000.0f) * gameTime.ElapsedGameTime.Milliseconds) % 6.28f;
            scale = 1.0f + (float)Math.Sin(scaleRot) / 5.0f;


            pulse.update(gameTime);
        }

        public void draw(SpriteBatch spriteBatch, Rectangle menuRect)
        {
            draw(spriteBatch, menuRect, true);
        }

        public void draw(SpriteBatch spriteBatch, Rectangle menuRect, bool centered)
        {
            draw(spriteBatch, menuRect, centered, true);
        }

        public void draw(SpriteBatch spriteBatch, Rectangle menuRect, bool centered, bool menuCenter)
        {
            draw(spriteBatch, menuRect, centered, menuCenter, Color.White);
        }


        public void draw(SpriteBatch spriteBatch, Rectangle menuRect, bool centered, bool menuCenter, Color color)
        {

            if (!visible)
            {
                return;
            }

            // Set the drawing position.
            Vector2 drawPosition;

            drawPosition = new Vector2();

            drawPosition.X = (float)menuRect.X;
            drawPosition.Y = (float)menuRect.Y;

            // With menuCenter, position.X is measured from the menu's horizontal centre, otherwise
            // from its left edge; Y is always measured from the top. For example, menuRect (100,
            // 50, 400, 300) with position (0, 20) gives (300, 70), and the image's centre lands
            // there because of orig.
            drawPosition.X += (menuCenter == true ? (menuRect.Width / 2) : 0);

            drawPosition += position;

            Texture2D tex = imageTexture;

            // Clicked wins over selected, and a missing variant falls back to the base texture.
            if (clicked && imageClickTexture != null)
            {
                tex = imageClickTexture;
            }
            else if (amSelected && imageSelTexture != null)
            {
                tex = imageSelTexture;
            }

            spriteBatch.Draw(tex, drawPosition, null, Color.White, 0, orig, 1, SpriteEffects.None, 0);
        }

    } // End imageMenuItem

}
