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
/// Shared base for message boxes. The font and background are static and are loaded once for every
/// instance.
/// </summary>
class baseNotificationDialog : GameDialog
{
    protected static SpriteFont mainFont;
    protected static Texture2D backGround;

    // default size and location of the dialog
    public static Vector2 defaultSize = new Vector2(700, 420);
    public static Vector2 defaultPosition = new Vector2(290, 150);
    public string text;

    protected Menu tMenu;

    protected baseNotificationDialog()
    { }

    /// <summary>
    /// constructor that sets the menu item text
    /// </summary>
    protected void init(string _text, Vector2 _position)
    {
        position = _position;
        size = defaultSize;
        text = _text;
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

    protected static void LoadStaticContent(ContentManager content)
    {
        // Once the font has been loaded, a later call skips loading both assets again.
        if (mainFont != null)
            return;

        mainFont = content.Load<SpriteFont>("Shared/Fonts/mainYellow");
        backGround = content.Load<Texture2D>("Shared/Dialogs/messagebox");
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

            // Once the trial line grows wider than the limit, the line built so far is kept and
            // the word that overflowed starts the next line.
            if (spriteFont.MeasureString(templine).X > width)
            {
                paragraph.Add(line);
                templine = line = word + " ";
                continue;
            }

            line += word + " ";
        }
        // The last line is added even when it is empty, for example when the text is empty.
        paragraph.Add(line);

        // remove cr
        string strlines = "";
        foreach (string st in paragraph)
        {
            strlines += st + "\n";
        }

        // The last line's trailing space and newline go; an empty text has no space to drop.
        strlines = strlines.TrimEnd(' ', '\n');

        return strlines;
    }

    public override void Draw(SpriteBatch spriteBatch)
    {
        // The wrapped text is saved back into text, so the next frame wraps text that has already
        // been wrapped.
        text = formatStringForWidth(text, mainFont, menuRect.Width - 100);

        // find y position
        int textHeigth = (int)mainFont.MeasureString(text).Y;
        int bodyHeigth = textHeigth + 20 + tMenu.height();
        // The block of text and menu is centred vertically in the dialog and then pushed 20 pixels
        // down. The menu sits just below the text.
        int yPos = (menuRect.Height / 2) - (bodyHeigth / 2) + 20;

        tMenu.vOffset = yPos + textHeigth;

        /*
         * get ready for draw
         */
        spriteBatch.Begin();

        // draw the interface lairs
        spriteBatch.Draw(backGround, menuRect, null, Color.White);

        // draw text at position
        spriteBatch.DrawString(mainFont, text, new Vector2(menuRect.X + menuRect.Width/2 - mainFont.MeasureString(text).X / 2 , menuRect.Y + yPos), Color.White);

        // draw the menu
        tMenu.draw(spriteBatch, menuRect, true, true);
        spriteBatch.End();
    }
}


/// <summary>
/// box with a message on it
/// </summary>
class OkDialog :  baseNotificationDialog
{
    protected static imageMenuItem OKButtonTemplate;

    private void createMenu()
    {
        tMenu = new Menu("menuSelect", "menuClick");
        // Each dialog gets its own copy of the shared OK template.
        tMenu.addMenuItem("OK", OKButtonTemplate.copy());
    }

    /// <summary>
    /// This constructor does not build a menu. LoadContent builds one later.
    /// </summary>
    public OkDialog()
    {
        // init to nothing
        init("", defaultPosition);
    }

    public OkDialog(string _text)
    {
        init(_text, defaultPosition);
        createMenu();
    }

    public OkDialog(string _text, Vector2 _position)
    {
        init(_text, _position);
        createMenu();
    }

    public static void LoadStaticContent(ContentManager content)
    {
        baseNotificationDialog.LoadStaticContent(content);

        OKButtonTemplate = imageMenuItem.create("Shared/Buttons/ok", content);
    }

    public override void LoadContent(ContentManager content)
    {
        // Static content is loaded only once. createMenu needs OKButtonTemplate to exist first.
        if (mainFont == null)
            LoadStaticContent(content);

        createMenu();
    }

    public override void Update(GameTime gameTime, GameScreen callingScreen, InputState input)
    {
        base.Update(gameTime, callingScreen, input);

        tMenu.update(gameTime, input);

        if (tMenu.getActivated(false) == "OK")
        {
            if (listener != null)
                listener.sendMessage("ok");

            // The listener hears "ok" before the dialog is popped.
            callingScreen.popDialog();
        }

        // pause game
        callingScreen.mainGame.paused = true;
    }
}
