/*
 * Runs storage-device selection for player one as a dialog driven by a small state machine. The
 * constructor builds a PlayerSaveDevice once, adds it as a game component and hooks its events.
 * The deviceSelected and promptUser handlers move the state when the selector closes. onShow picks
 * the starting state from Game1's storageState and whether a valid device exists, and may open the
 * system selector. Update then acts on the state: it asks through a YesNoDialog whether to go on
 * without saving, or it sends "deviceselectioncomplete" or "nodeviceselected" to the listener and
 * pops itself.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Aldanex.Input;
using Aldanex.GUI;
using EasyStorage;
using Aldanex.Gamestate;
using Aldanex;
using M3Game;

/*
 * this is a dialog version of the device selected stuff
 */

class DeviceSelectDialog : GameDialog
{
    /// <summary>
    /// Holds the yes/no dialog, and afterwards the OK notice, pushed from here, so that Update can
    /// read the result.
    /// </summary>
    static GameDialog theDialog;

    private enum dialogState
    {
        askForSave,
        deviceSelection,
        selectedStorage,
        noStorage
    }
    /// <summary>
    /// This is static so the static deviceSelected handler can set it, and every instance shares
    /// it.
    /// </summary>
    static dialogState currentState;

    protected static void deviceSelected(object s, EventArgs e)
    {
        // Without a valid device, the user is asked whether to continue without saving. Update
        // reads the answer in the askForSave state.
        if (!Game1.instance.playerSave.HasValidStorageDevice)
        {
            theDialog = Game1.instance.pushDialog(new YesNoDialog("Are you sure you want to continue without saving?"));
            currentState = dialogState.askForSave;
            return;
        }
        Game1.instance.storageState = Game1.storageDeviceState.selectedStorage;
        currentState = dialogState.selectedStorage;
    }

    /// <summary>
    /// Handles a cancelled selector by recording that nothing was chosen, so later onShow calls go
    /// straight to noStorage without prompting again.
    /// </summary>
    protected void promptUser(SaveDeviceEventArgs e)
    {
        // canceled so thats like it
        Game1.instance.storageState = Game1.storageDeviceState.selectedNothing;
        currentState = dialogState.noStorage;
    }

    public DeviceSelectDialog()
    {
        // The save device is created only once, and later instances reuse it and its handlers. If
        // player one is not signed in, nothing is created, and onShow then ends in noStorage.
        if (Game1.instance.playerSave == null)
        {
            if (Gamer.SignedInGamers[LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)] == null)
            {
                // @exit strategy
                Game1.instance.storageState = Game1.storageDeviceState.selectedNothing;
                return;
            }

            Game1.instance.playerSave = new PlayerSaveDevice(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One));
            Game1.instance.Components.Add(Game1.instance.playerSave);

            Game1.instance.playerSave.DeviceSelected += deviceSelected;
            Game1.instance.playerSave.DeviceSelectorCanceled += (s, e) => promptUser(e);
            // On disconnection the response is set to Prompt, which asks the save device to show
            // the selector again.
            Game1.instance.playerSave.DeviceDisconnected += (s, e) =>
                {
                    e.Response = SaveDeviceEventResponse.Prompt;
                };
        }
    }

    protected override void onShow()
    {
        base.onShow();

        if (Game1.instance.playerSave == null)
        {
            currentState = dialogState.noStorage;
            return;
        }

        // have we previously done this
        if (Game1.instance.storageState == Game1.storageDeviceState.selectedNothing)
        {
            currentState = dialogState.noStorage;
            return;
        }

        // if not valid device
        if (!Game1.instance.playerSave.HasValidStorageDevice)
        {
            // With no valid device and no earlier choice, the system selector opens and the dialog
            // waits in deviceSelection. A device that was chosen before but is now gone turns into
            // noStorage.
            switch (Game1.instance.storageState)
            {
                case Game1.storageDeviceState.nothing:
                    currentState = dialogState.deviceSelection;
                    Game1.instance.playerSave.PromptForDevice();
                    break;


                case Game1.storageDeviceState.selectedNothing:
                    currentState = dialogState.selectedStorage;
                    break;

                case Game1.storageDeviceState.selectedStorage:
                    // The device chosen before is gone: there is no storage now.
                    Game1.instance.storageState = Game1.storageDeviceState.selectedNothing;
                    currentState = dialogState.noStorage;
                    break;
            };
        }
        else
        {
            currentState = dialogState.selectedStorage;
            // A valid device is already present, so no prompt is needed and the listener is told
            // at once.
            if (listener != null)
                listener.sendMessage("deviceselectioncomplete");
        }
    }

    public override void Update(GameTime gameTime, GameScreen callingScreen, InputState input)
    {
        base.Update(gameTime, callingScreen, input);

        // deviceSelection has no case here, so the dialog stays up until a save-device event
        // changes the state.
        switch (currentState)
        {
            // This is checked every frame until the yes/no dialog has a result. "no" shows an OK
            // notice and records that nothing was chosen; "yes" opens the selector again.
            case dialogState.askForSave:
                // have we a result?
                if (theDialog.result == "no")
                {
                    theDialog = Game1.instance.pushDialog(new OkDialog("Your progress will not be saved"));
                    Game1.instance.storageState = Game1.storageDeviceState.selectedNothing;
                    currentState = dialogState.noStorage;
                }

                if (theDialog.result == "yes")
                {
                    currentState = dialogState.deviceSelection;
                    Game1.instance.playerSave.PromptForDevice();
                }
                break;


            // The end states report to the listener and then pop through Game1.instance rather
            // than callingScreen.
            case dialogState.selectedStorage:
                if (listener != null)
                    listener.sendMessage("deviceselectioncomplete");

                Game1.instance.popDialog();
                break;


            case dialogState.noStorage:
                if (listener != null)
                    listener.sendMessage("nodeviceselected");

                Game1.instance.popDialog();
                break;
        }

        // pause game
        callingScreen.mainGame.paused = true;
    }

    /// <summary>
    /// Draws nothing itself; the yes/no and OK dialogs pushed from here do their own drawing.
    /// </summary>
    public override void Draw(SpriteBatch spriteBatch)
    {
    }
}
