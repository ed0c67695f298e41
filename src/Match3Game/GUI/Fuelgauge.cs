using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Aldanex.GUI;
using Aldanex.Gamestate;


namespace Match3Game.GUI
{
    /**
     *  Class that handles fuel gauges
     */
    class FuelGauge
    {
        // the main gauge
        Texture2D fuel;
        // its casing
        Texture2D fuelGauge;

        // right edges
        Texture2D rightFuel;
        Texture2D rightFuelGauge;

        // left edge
        Texture2D leftFuel;
        Texture2D leftFuelGauge;

        // Variables
        Vector2 _position;
        Vector2 _gaugeSize;
        int _progress;
        int _maxVal;
        // last three will be handled internally to speed up calcs
        Rectangle gaugeRect;
        Rectangle fuelRect;
        Rectangle fillToRect;

        public int maxVal
        {
            get { return this._maxVal; }
            set
            {
                if (value < 1)
                {
                    // A max below 1 is refused because it is the divisor in recalcRects.
                    throw (new System.InvalidOperationException("Cannot set a max value of < 1"));
                    
                }
                else
                {
                    this._maxVal = value;

                    // forces recalculation of the inner stuff
                    this.recalcRects();
                }
            }
        }

        public int progress
        {
            get { return this._progress; }
                        // forces recalculation of the inner stuff
            set { this._progress = (int)MathHelper.Clamp(value, 0, this.maxVal); this.recalcRects(); }
        }

        public Vector2 gaugeSize
        {
            get { return this._gaugeSize; }

            // forces recalculation of the inner stuff
            set { this._gaugeSize = value; this.recalcRects(); }
        }

        public Vector2 position
        {
            get { return this._position; }

            // forces recalculation of the inner stuff
            set { this._position = value; this.recalcRects(); }
        }

        // recalculations of rectangles of fuelgauge gfx, don't think is too processor intensive so will recalc every set
        // ignores the fact we have multiple gfx that need separate calcs, cos its GFX no bother
        private void recalcRects()
        {
            // first main gauge
            this.gaugeRect = new Rectangle((int)this.position.X + 11, (int)this.position.Y, (int)this.gaugeSize.X - 11, (int)this.gaugeSize.Y);
            // Progress is scaled by gauge width per unit, e.g. a 389-pixel inner width with maxVal
            // 100 gives 3.89 pixels per unit, so progress 50 fills 194 pixels after truncation.
            float fuelMultiplier = (float)this.gaugeRect.Width / (float)this.maxVal;

            // fuel gauge (handed in units)
            this.fuelRect = new Rectangle((int)this.position.X + 11, (int)this.position.Y, (int)(fuelMultiplier * this.progress), (int)this.gaugeSize.Y);
        }

        /// <summary>
        /// Defaults give a 400 by 30 gauge at the origin, out of 100 units.
        /// </summary>
        public FuelGauge()
        {
            // setting vars to safe
            this.position = Vector2.Zero;
            // Every setter calls recalcRects, so maxVal must already be nonzero by the time
            // position and size are set; the default int 0 divides to infinity here until maxVal
            // is set below.
            this.gaugeSize = new Vector2(400, 30);
            //for sanity checking
            this.maxVal = 100;

        }

        // content loaders
        public void loadContent(ContentManager content)
        {
            fuel = content.Load<Texture2D>("Match3\\GUI\\FuelGauge\\fuel");
            fuelGauge = content.Load<Texture2D>("Match3\\GUI\\FuelGauge\\fuelGauge");

            rightFuel = content.Load<Texture2D>("Match3\\GUI\\FuelGauge\\rightFuel");
            rightFuelGauge = content.Load<Texture2D>("Match3\\GUI\\FuelGauge\\rightFuelGauge");

            leftFuel = content.Load<Texture2D>("Match3\\GUI\\FuelGauge\\leftFuel");
            leftFuelGauge = content.Load<Texture2D>("Match3\\GUI\\FuelGauge\\leftFuelGauge");

        }

        public void update(GameTime gameTime)
        {

        }

        // just needs to know when draws happen
        public void draw(SpriteBatch spriteBatch)
        {

            // Begins and ends its own batch, so it must not be called inside another Begin/End
            // pair.
            spriteBatch.Begin();

            // left edges
            spriteBatch.Draw(leftFuelGauge, this.position, Color.White);

            // main gauge
            spriteBatch.Draw(fuelGauge, this.gaugeRect, Color.White);
            spriteBatch.Draw(rightFuelGauge, new Vector2(this.position.X + this.gaugeSize.X, this.position.Y), Color.White);
            // At zero progress the fuel graphics are skipped entirely so no left cap or faded
            // right cap shows on an empty gauge.
            if (this.progress > 0)
            {
            spriteBatch.Draw(leftFuel, this.position, Color.White);

            spriteBatch.Draw(fuel, this.fuelRect, Color.White);
            // The right cap follows the current fill end, drawn partly transparent.
            spriteBatch.Draw(rightFuel, new Vector2(this.fuelRect.X + this.fuelRect.Width, this.position.Y), Color.White * (150 / 255f));

            }
            spriteBatch.End();


        }
    }



}
