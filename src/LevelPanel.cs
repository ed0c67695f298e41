/*
 * Side panel showing score, level number, elapsed time and a bonus gauge. Each frame, update
 * copies values from the Level, formats the time and rebuilds the gauge rectangles from
 * gaugeLevel. On the frame the gauge first reaches its cap, it also plays a sound and raises a
 * toast decal. draw renders the panel in one batch, then the decals and the "magic" particles.
 * LoadContent must run before reset, update or draw, since they use the gauge textures and the
 * decal list it creates.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

using Aldanex.Audio;
using Aldanex.GUI;
using Aldanex.GUI.Modifiers;
using Aldanex.Particles;


public class LevelPanel
{
    /// <summary>
    /// The gauge holds 0 to 120 points, and bonusReady turns true at 120; it is drawn at 1.32 times
    /// its texture size.
    /// </summary>
    private static readonly int GAUGE_MAX = 120;
	private static readonly float GAUGE_SCALE_FACT = 1.32f;

    // Panel Font.
    SpriteFont mainFont;

	Texture2D GaugeEmpty;
	Texture2D GaugeFull;
	Texture2D GaugeMax;

	Rectangle GaugeSourceRect;
	Rectangle GaugeDestRect;

	Rectangle GaugeSourceFullRect;
	Rectangle GaugeDestFullRect;

    // Level Panel.
    Texture2D levelPanelTex;

	public Vector2 position;

    SinModifier modifier;

    // GUI
    int gaugeLevel = 0;

    int levelScore;
    int levelTime;
    int levelNumber;

	decalManager decals;
	Texture2D goToast;
	/// <summary>
	/// True from the frame the gauge first hits the cap until it drops below it, so the full sound
	/// and toast fire once per fill.
	/// </summary>
	bool becomeFull = false;

    string levelTimeString = "";

	public bool bonusReady
	{
		get
		{
			if (gaugeLevel >= GAUGE_MAX)
			{
				return true;
			}

			return false;
		}
	}

    public void resetGauge()
    {
        gaugeLevel = 0;

		GaugeSourceRect = new Rectangle(0, 0, GaugeEmpty.Width, GaugeEmpty.Height);
		setDestRect();

		GaugeSourceFullRect = new Rectangle(0, 0, 0, 0);
		GaugeDestFullRect = new Rectangle(0, 0, 0, 0);

		decals.clearDecals();
    }

    public void reset()
    {
        resetGauge();
    }

    public LevelPanel()
    {
        modifier = new SinModifier(1.0f, 1);
    }

	/// <summary>
	/// Recomputed on every update because it follows position. The gauge sits at (110, 480) from
	/// the panel's corner.
	/// </summary>
	private void setDestRect()
	{
		GaugeDestRect = new Rectangle((int)position.X + 110, (int)position.Y + 480, (int)(GaugeEmpty.Width * GAUGE_SCALE_FACT), (int)(GaugeEmpty.Height * GAUGE_SCALE_FACT));
	}

    public void LoadContent(ContentManager content)
    {
		levelPanelTex = content.Load<Texture2D>(@"Match3/GUI/Panel/panel");


		GaugeEmpty = content.Load<Texture2D>(@"Match3/GUI/Panel/GaugeEmpty");
		GaugeFull = content.Load<Texture2D>(@"Match3/GUI/Panel/GaugeFull");
		GaugeMax = content.Load<Texture2D>(@"Match3/GUI/Panel/GaugeMax");

        mainFont = content.Load<SpriteFont>("Shared\\Fonts\\panelFont");


		GaugeSourceRect = new Rectangle(0, 0, GaugeEmpty.Width, GaugeEmpty.Height);
		GaugeDestRect = new Rectangle(0, 0, GaugeEmpty.Width, GaugeEmpty.Height);

		GaugeSourceFullRect = new Rectangle(0, 0, 0, 0);
		GaugeDestFullRect = new Rectangle(0, 0, 0, 0);

		decals = new decalManager();

		goToast = content.Load<Texture2D>("Match3/GUI/Toast/doublebonuspower");
    }


    public void addToGauge(int amount)
    {
		// Gains are doubled when the gauge is exactly empty or exactly at 100, then capped. From
		// 0, adding 10 gives 20; from 100, adding 15 becomes 30 and the result is capped at 120.
		if (gaugeLevel == 0 || gaugeLevel == 100)
		{
			amount *= 2;
		}

		gaugeLevel = Math.Min(GAUGE_MAX, gaugeLevel + amount);
    }

    public void update(GameTime gameTime, Level level)
    {
		decals.update(gameTime);
		Aldanex.Particles.Instance.Manager.Update(gameTime, "magic");

        modifier.update(gameTime);

		setDestRect();

        levelScore = level.currentScore;
        levelTime = level.levelSeconds;
        levelNumber = level.levelNumber;

		// Hours appear only from one hour on: 125 s shows "02:05", and 3725 s shows "01:02:05".
		TimeSpan time = TimeSpan.FromSeconds(levelTime);

		if (time.Hours > 0)
		{
			levelTimeString = string.Format("{0:D2}:{1:D2}:{2:D2}",
				time.Hours,
				time.Minutes,
				time.Seconds);
		}
		else
		{
			levelTimeString = string.Format("{0:D2}:{1:D2}",
				time.Minutes,
				time.Seconds);
		}


		if (gaugeLevel == GAUGE_MAX && becomeFull)
		{
			GaugeSourceFullRect = new Rectangle(0, 0, 0, 0);
			GaugeDestFullRect = new Rectangle(0, 0, 0, 0);
		}
		else if (gaugeLevel == GAUGE_MAX)
		{
			becomeFull = true;
			Aldanex.Audio.Instance.Manager.playSound("gaugefull", 200);

			decals.Add(new ScaleImageDecal(goToast, new Vector2(640, 360), 2.5f, 2000, 0, ""));

			GaugeSourceFullRect = new Rectangle(0, 0, 0, 0);
			GaugeDestFullRect = new Rectangle(0, 0, 0, 0);
		}
		else
		{
			becomeFull = false;

			// Affects both source and dest
			float scaleLevel = (float)(GAUGE_MAX - gaugeLevel) / GAUGE_MAX;

			// Source
			int offsetY = GaugeSourceRect.Y + (int)(GaugeSourceRect.Height * scaleLevel);
			// scaleLevel is the empty fraction, so the fill is cut from the bottom of the texture.
			// With a 200-pixel source height and a gauge at 60, scaleLevel is 0.5, giving source
			// rows 100 to 199. The 264-pixel destination then starts 132 pixels down and is 264 -
			// 132 = 132 high.
			int offsetHeight = GaugeSourceRect.Height - offsetY;

			GaugeSourceFullRect = new Rectangle(0, offsetY, GaugeSourceRect.Width, offsetHeight);

			// Dest
			int offsetYDest = GaugeDestRect.Y + (int)(GaugeDestRect.Height * scaleLevel);
			int offsetHeightDest = GaugeDestRect.Height - (int)(offsetY * GAUGE_SCALE_FACT);

			GaugeDestFullRect = new Rectangle(GaugeDestRect.X, offsetYDest, GaugeDestRect.Width, offsetHeightDest);
		}
    }

    public void draw(SpriteBatch spriteBatch)
    {
        spriteBatch.Begin();

        spriteBatch.Draw(levelPanelTex, position, Color.White);

        textUtil.drawTextCentered(spriteBatch, mainFont, levelScore.ToString(), position + new Vector2(175, 255), true, true);
		textUtil.drawTextCentered(spriteBatch, mainFont, (levelNumber + 1).ToString(), position + new Vector2(175, 360), true, true);
        textUtil.drawTextCentered(spriteBatch, mainFont, levelTimeString, position + new Vector2(175, 460), true, true);


		if (gaugeLevel == GAUGE_MAX)
		{
			spriteBatch.Draw(GaugeFull, GaugeDestRect, GaugeSourceRect, Color.White);
			// At the cap, the full texture is drawn whole and GaugeMax is laid over it. Its colour
			// is scaled by modifier.scaleInt(255) / 255, so it pulses with the modifier.
			spriteBatch.Draw(GaugeMax, GaugeDestRect, GaugeSourceRect, Color.White * ((byte)modifier.scaleInt(255) / 255f));
		}
		else
		{
			spriteBatch.Draw(GaugeEmpty, GaugeDestRect, GaugeSourceRect, Color.White);
			spriteBatch.Draw(GaugeFull, GaugeDestFullRect, GaugeSourceFullRect, Color.White);
		}

        // The batch ends before decals.draw, which opens its own Begin/End.
        spriteBatch.End();

		decals.draw(spriteBatch);
		Aldanex.Particles.Instance.Manager.Draw("magic");
    }
}
