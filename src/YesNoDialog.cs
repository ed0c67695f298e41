/*
 * A notification dialog with Yes and No buttons. The button images are loaded once into static
 * templates, and each dialog builds its own menu from copies of them. On each Update, an activated
 * button records "yes" or "no" in result, pops the dialog from the calling screen and sends the
 * same word to the listener if one is set. The game stays paused for as long as the dialog keeps
 * updating.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Aldanex.Input;
using Aldanex.Gamestate;
using Aldanex.GUI;


class YesNoDialog : baseNotificationDialog
{

    #region Static Assets
    protected static imageMenuItem YesButtonTemplate;

    protected static imageMenuItem NoButtonTemplate;


    #endregion



    private void createMenu()
    {
        tMenu = new Menu("menuSelect", "menuClick");
        // Copies are used so each dialog owns its items, and their state is not shared through the
        // static template.
        tMenu.addMenuItem("Yes", YesButtonTemplate.copy());
        tMenu.addMenuItem("No", NoButtonTemplate.copy());
    }

    #region Constructors
    /// <summary>
    /// Create an empty YesNo dialog
    /// </summary>
    public YesNoDialog()
    {
        // This constructor builds no menu; LoadContent creates it, so LoadContent must run before
        // Update.
        init("", defaultPosition);
    }

    /// <summary>
    /// Create a YesNo dialog with text.
    /// </summary>
    /// <param name="_text">the text to display</param>
    public YesNoDialog(string _text)
    {
        init(_text, defaultPosition);
        createMenu();
    }

    public YesNoDialog(string _text, Vector2 _position)
    {
        init(_text, _position);
        createMenu();
    }
    #endregion

    #region Content Management
    /// <summary>
    /// Load shared content for all yes/no dialogs.
    /// </summary>
    public static void LoadStaticContent(ContentManager content)
    {
        baseNotificationDialog.LoadStaticContent(content);
        YesNoDialog.YesButtonTemplate = imageMenuItem.create("Shared/Buttons/yes", content);
        YesNoDialog.NoButtonTemplate = imageMenuItem.create("Shared/Buttons/no", content);
    }

    
    public override void LoadContent(ContentManager content)
    {
        // The static templates are loaded lazily on first use; a null Yes template is taken to
        // mean nothing has been loaded yet.
        if (YesNoDialog.YesButtonTemplate == null)
        {
            YesNoDialog.LoadStaticContent(content);
        }

        createMenu();
    }

    #endregion

    #region Update

    public override void Update(GameTime gameTime, GameScreen callingScreen, InputState input)
    {
        base.Update(gameTime, callingScreen, input);

        tMenu.update(gameTime, input);

        // The listener is read into a local before popDialog, so the same reference receives the
        // message whatever the pop does to the dialog.
        IListener listen = listener;
        if (tMenu.getActivated(false) == "Yes")
        {
            result = "yes";
            callingScreen.popDialog();
            if (listen != null)
                listen.sendMessage("yes");
        }
        if (tMenu.getActivated(false) == "No")
        {
            result = "no";
            callingScreen.popDialog();
            if (listen != null)
                listen.sendMessage("no");
        }

        // Set on every update, so the game stays paused while the dialog is shown.
        callingScreen.mainGame.paused = true;
    }

    #endregion
}
