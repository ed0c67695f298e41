/*
 * Shows a loading backdrop and a progress dialog while a background thread builds the remaining
 * screens, dialogs, dialog content, songs and particle pool, then switches to the start screen.
 * The thread only writes percComp and loadDone; update reads them each frame, passing percComp to
 * the dialog and changing screens once loadDone is true.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Threading;
using Aldanex;
using Aldanex.Gamestate;
using Aldanex.Particles;

class LoadingScreen : GameScreen
{
	ContentLoadingDialog lDialog;
	Thread lThread;
	bool loadDone;
	int t;
	int percComp;

	public LoadingScreen(MintGame game)
		: base(game)
	{
		lThread = new Thread(loadThread);
		lThread.IsBackground = true;
		loadDone = false;
		lDialog = new ContentLoadingDialog();
		percComp = 0;
	}

	public override void loadContent()
	{
		base.loadContent();
		backDrop = content.Load<Texture2D>("Match3/Backs/loadingscreen");
		lDialog.LoadContent(content);
	}

	public override void onShow()
	{
		base.onShow();
		lThread.IsBackground = true;
		lThread.Start();
		Aldanex.Audio.Instance.Manager.playMusic("title", 500);
	}

	public override void onEnterTrans()
	{
		base.onEnterTrans();
		// Loads content and then calls init, which fetches the input service that the base update
		// reads; draw needs the backDrop and spriteBatch created here.
		loadContent();
		init();
	}

	public override void update(GameTime gameTime)
	{
		base.update(gameTime);
		lDialog.Update(gameTime, this, null, percComp);

		if (loadDone)
		{
			// Forces a collection after the bulk load before handing over to the start screen.
			GC.Collect();
			this.changeScreen("startscreen", null);
		}
	}

	public override void draw()
	{
		base.draw();
		lDialog.Draw(spriteBatch);
	}

	/// <summary>
	/// Runs on the background thread. The percComp steps (10+20+20+20+20+10) add up to 100.
	/// </summary>
	protected void loadThread()
	{
		List<string> screensToMake = new List<string>();
		percComp = percComp + 10;
		screensToMake.Add("m3game");
		screensToMake.Add("mapscreen");
		screensToMake.Add("titlescreen");
		screensToMake.Add("startscreen");
		this.mainGame.loadScreenList(screensToMake);

		percComp = percComp + 20;
		this.mainGame.loadDialogs();
		percComp = percComp + 20;
		this.mainGame.loadDialogContent();
		percComp = percComp + 20;
		this.mainGame.audioComponent.loadSongs();

		percComp = percComp + 20;
		Aldanex.Particles.Instance.Manager.initPool("explode", 0);
		percComp = percComp + 10;
		loadDone = true;
	}



}
