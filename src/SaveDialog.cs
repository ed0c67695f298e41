/*
 * A dialog that saves progress once the player picks a storage device: showing it pushes a
 * device-selection dialog with itself as listener, and the reply message decides whether to write
 * the save before a dialog is popped from the game's stack.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Aldanex.Audio;
using Aldanex.Gamestate;
using Aldanex.Input;

class SaveDialog : GameDialog
{
	protected override void processMessage(string message)
	{
		if (message == "deviceselectioncomplete")
		{
			EasyStorage.SaveDevice dev = M3Game.Game1.instance.playerSave;
			if (dev.HasValidStorageDevice)
			{
				this.doSave();
			}

			M3Game.Game1.instance.popDialog();
			return;
		}
		else if (message == "nodeviceselected")
		{
			M3Game.Game1.instance.popDialog();
			return;
		}
	}

	protected override void onShow()
	{
		base.onShow();

		M3Game.Game1.instance.pushDialog(new DeviceSelectDialog(), this);
	}

	public override void Update(GameTime gameTime, GameScreen callingScreen, InputState input)
	{
		base.Update(gameTime, callingScreen, input);
	}

	private void doSave()
	{
		// Reads the existing save file first, merges in the current level data, then writes the
		// combined result back.
		M3Game.Game1.instance.infoCombiner.pullFromFile();
		M3Game.Game1.instance.infoCombiner.pullFromLevelsInfo(M3Game.Game1.instance.gameLevels);
		M3Game.Game1.instance.infoCombiner.pushToFile();
	}

}
