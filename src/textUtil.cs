/*
 * Draws text in a SpriteFont after swapping any character the font lacks for a space, optionally
 * centred on a point.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

public static class textUtil
{
    public static void drawTextCentered(SpriteBatch spriteBatch, SpriteFont spriteFont, string text, int x, int y, bool horiz, bool vert)
    {
        drawTextCentered(spriteBatch, spriteFont, text, new Vector2(x, y), horiz, vert);
    }

    public static void drawTextCentered(SpriteBatch spriteBatch, SpriteFont spriteFont, string text, Vector2 pos, bool horiz, bool vert)
    {
        string validString = getValidString(spriteFont, text);

        Vector2 offset = Vector2.Zero;

        // The offset is measured on the filtered text, the one that is drawn.
        offset.X = horiz ? -spriteFont.MeasureString(validString).X / 2.0f : 0;
        offset.Y = vert ? -spriteFont.MeasureString(validString).Y / 2.0f : 0;

        
        // With both flags set, the centre of the text lands on pos; with neither set, pos is its
        // top-left corner.
        spriteBatch.DrawString(spriteFont, validString, pos + offset, Color.White);
    }

    public static string getValidString(SpriteFont spriteFont, string text)
    {
        string validString = "";

        for (int i = 0; i < text.Length; i++)
        {
            if (spriteFont.Characters.Contains(text[i]))
            {
                // Replacing rather than dropping keeps the string the same length, so "héllo" in a
                // font without é becomes "h llo".
                validString += text[i];
            }
            else {
                validString += ' ';
            }
        }
        return validString;
    }
}
