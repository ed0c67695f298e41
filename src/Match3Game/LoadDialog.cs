/*
 * Loads saved level data from storage. When shown it pushes a storage device selection dialog and
 * makes itself that dialog's listener. The replies come back through processMessage, and Update
 * then tries the load once a device is selected. Corrupt data leads to an OkDialog, and its "ok"
 * reply deletes the save file.
 */
using EasyStorage;
using Aldanex.Gamestate;
using Aldanex.GUI;
using Microsoft.Xna.Framework;
using Aldanex.Audio;
using M3Game;

namespace Match3Game
{
    class LoadDialog : GameDialog
    {
        protected override void processMessage(string message)
        {
            switch (message)
            {
                // Nothing is done here. The load is started by Update, once the device is valid
                // and the state is selectedStorage.
                case "deviceselectioncomplete":
                    break;
                case "nodeviceselected":
                    if (this.listener != null)
                    {
                        this.listener.sendMessage("doneload");
                    }
                    Game1.instance.popDialog();
                    break;
                case "ok":
                    Game1.instance.playerSave.Delete("holidaybonusdata", "levelData.xml");
                    Game1.instance.popDialog();
                    break;
                // "Yes" runs onShow again, which pushes a new device selection dialog so the
                // player can pick again.
                case "Yes":
                    this.onShow();
                    break;
                case "No":
                    // "No" records that no storage was chosen, tells the listener that loading is
                    // done, and closes this dialog.
                    Game1.instance.storageState = Game1.storageDeviceState.selectedNothing;
                    if (this.listener != null)
                    {
                        this.listener.sendMessage("doneload");
                    }
                    Game1.instance.popDialog();
                    break;
            }
        }

        protected override void onShow()
        {
            base.onShow();
            Game1.instance.pushDialog(new DeviceSelectDialog(), this);
        }

        public override void Update(GameTime gameTime, GameScreen callingScreen, Aldanex.Input.InputState input)
        {
            base.Update(gameTime, callingScreen, input);

            if (Game1.instance.playerSave.HasValidStorageDevice && Game1.instance.storageState == Game1.storageDeviceState.selectedStorage)
            {
                if (!this.doLoad())
                {
                    // This dialog is the OkDialog's listener, so its "ok" reply reaches the "ok"
                    // case, which deletes levelData.xml.
                    Game1.instance.pushDialog(new OkDialog("Error, data seems to be corrupt, it will have to be deleted"), this);
                }
                else
                {
                    Game1.instance.popDialog();
                }
            }
            else
            {
                    Game1.instance.popDialog();
            }
        }

        bool doLoad()
        {
            // A missing save file counts as success, so a player with no data simply starts with
            // nothing loaded.
            if (!Game1.instance.playerSave.FileExists("holidaybonusdata", "levelData.xml"))
            {
                return true;
            }
            Game1.instance.playerInfo.pullFromFile();

            // If playerInfo has already been read and this read fails, false is returned and
            // Update reports the data as corrupt.
            if (!Game1.instance.infoCombiner.pullFromFile())
            {
                return false;
            }
            // The combiner is first pulled from gameLevels and then pushed back to it, in that
            // order.
            Game1.instance.infoCombiner.pullFromLevelsInfo(Game1.instance.gameLevels);

            Game1.instance.infoCombiner.pushToLevelsInfo(Game1.instance.gameLevels);
            return true;
        }
    }
}
