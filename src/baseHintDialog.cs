using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Aldanex.GUI;
using Microsoft.Xna.Framework.Input;
using Aldanex.Input;
using Microsoft.Xna.Framework.Content;
using Aldanex.Gamestate;

/// <summary>
/// very basic dialog that consists of single ok
/// </summary>
public class baseHintDialog : GameDialog
{
    public static Vector2 defaultSize = new Vector2(700, 572);
    public static Vector2 defaultPosition = new Vector2(290, 74);

    // the displayable objects
    protected static SpriteFont mainFont;
    protected static Texture2D backGround;
    protected static imageMenuItem OKButtonTemplate;
    public Texture2D hintTexture;
    public string text;

    // the component objects
    protected Menu tMenu;

    /// <summary>
    /// This constructor does not build a menu, so tMenu stays null until a subclass assigns it.
    /// </summary>
    protected baseHintDialog()
    {
        // initialize some safe parameters
        init("", defaultPosition, null);
    }

    /// <summary>
    /// constructor that sets the menu item text
    /// </summary>
    public baseHintDialog(string _text)
    {
        // initialize some safe parameters
        init(_text, defaultPosition, null);
        createMenu();
    }

    /// <summary>
    /// constructor that sets the menu item text
    /// </summary>
    public baseHintDialog(string _text, Vector2? _position)
    {
        // A null position falls back to defaultPosition.
        if (!_position.HasValue)
            _position = defaultPosition;

        init(_text, _position.Value, null);
        createMenu();
    }

    /// <summary>
    /// constructor that sets the menu item text
    /// </summary>
    public baseHintDialog(string _text, Vector2? _position, Texture2D _texture)
    {
        if (!_position.HasValue)
            _position = defaultPosition;

        init(_text, _position.Value, _texture);
        createMenu();
    }

    private void createMenu()
    {
        tMenu = new Menu("menuSelect", "menuClick");
        // OKButtonTemplate must already be loaded through LoadStaticContent, or this throws on a
        // null reference.
        tMenu.addMenuItem("OK", OKButtonTemplate.copy());
    }

    /// <summary>
    /// constructor that sets the menu item text
    /// </summary>
    protected void init(string _text, Vector2 _position, Texture2D _hintTexture)
    {
        position = _position;
        size = defaultSize;
        text = _text;
        hintTexture = _hintTexture;
    }

    // get called when the dialog is shown
    protected override void onShow()
    {
        base.onShow();
    }

    // gets called when the dialog is about to be destroyed
    protected override void onHide()
    {
        base.onHide();
    }

    public static void LoadStaticContent(ContentManager content)
    {
        // The whole static set is loaded only once, guarded by the font.
        if (mainFont != null)
            return;

        mainFont = content.Load<SpriteFont>("Shared/Fonts/mainYellow");
        backGround = content.Load<Texture2D>("Shared/Dialogs/scrollbody");
        OKButtonTemplate = imageMenuItem.create("Shared/Buttons/ok", content);
    }

    // piece of string formatter
    protected string formatStringForWidth(string text, SpriteFont spriteFont, int width)
    {
        // remove cr
        text = text.Replace("\n", " ");

        // split on white spaces
        string[] words = text.Split(' ');

        // the line/paragraph
        List<string> paragraph = new List<string>();
        string line = "";

        string templine = "";
        string word;
        foreach (string str in words)
        {
            word = str.Trim();
            if (word == "")
                continue;

            templine += word + " ";

            // Wrapping is greedy: a line is closed as soon as the next word would push it wider
            // than the limit.
            if (spriteFont.MeasureString(templine).X > width)
            {
                paragraph.Add(line);
                templine = line = word + " ";
                continue;
            }


            line += word + " ";
        }
        paragraph.Add(line);

        // remove cr
        string strlines = "";
        foreach (string st in paragraph)
        {
            strlines += st + "\n";
        }

        // The last line's trailing space and newline go.
        strlines = strlines.TrimEnd(' ', '\n');

        return strlines;
    }

    public override void Update(GameTime gameTime, GameScreen callingScreen, InputState input)
    {
        base.Update(gameTime, callingScreen, input);

        tMenu.update(gameTime, input);

        if (tMenu.getActivated(false) == "OK")
        {
            callingScreen.popDialog();
        }

        // pause game
        callingScreen.mainGame.paused = true;
    }

    public override void Draw(SpriteBatch spriteBatch)
    {
        // The text is wrapped again on every draw, and the result is stored back into text.
        text = formatStringForWidth(text, mainFont, menuRect.Width - 100);


        // find y position
        int textHeigth = (int)mainFont.MeasureString(text).Y;
        int bodyHeigth = textHeigth + 20 + tMenu.height();

        int texturePosY = 0;
        int texturePosX = 0;
        int yPos;
        int texturePadding = 40;

        if (hintTexture != null)
        {
            // The image and its 40 pixel padding are added to the body height, so image, text and
            // menu are centred as one block.
            bodyHeigth += texturePadding + hintTexture.Height;
            texturePosX = (menuRect.Width / 2) - hintTexture.Width / 2;
            texturePosY = (menuRect.Height / 2) - (bodyHeigth / 2) + 10;

            // When there is an image, the text starts below the image plus its padding.
            yPos = texturePosY + texturePadding + hintTexture.Height;
        }
        else
        {
            yPos = (menuRect.Height / 2) - (bodyHeigth / 2);
        }


        // The menu is placed 20 pixels below the bottom of the text.
        tMenu.vOffset = yPos + 20 + textHeigth;


        /*
         * get ready for draw
         */
        spriteBatch.Begin();

        // draw the interface lairs
        spriteBatch.Draw(backGround, menuRect, null, Color.White);

        if (hintTexture != null)
        {
            spriteBatch.Draw(hintTexture, new Vector2(menuRect.X + texturePosX, menuRect.Y + texturePosY), null, Color.White);
        }

        // draw text at position
        spriteBatch.DrawString(mainFont, text, new Vector2(menuRect.X + menuRect.Width / 2 - mainFont.MeasureString(text).X / 2, menuRect.Y + yPos), Color.White);

        // draw the menu
        tMenu.draw(spriteBatch, menuRect, true, true);
        spriteBatch.End();
    }
}
