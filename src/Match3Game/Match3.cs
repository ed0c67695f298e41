/*
 * Runs the match-three game screen. Showing it pushes the "ingame" dialog. Entering it picks the
 * music and backdrop from the current level number, and leaving it switches back to the title
 * music.
 */
using Aldanex.Gamestate;
using Microsoft.Xna.Framework;
using Aldanex.Interface.Transitions;
using Microsoft.Xna.Framework.Input;
using Aldanex.Audio;
using Aldanex.GUI;
using Microsoft.Xna.Framework.Graphics;
using M3Game;

namespace Match3Game
{
    class Match3 : GameScreen
    {
        Texture2D[] backDrops;

        public Match3(MintGame game)
            : base(game)
        {
        }
        

        public override void onShow()
        {
            base.onShow();
            pushDialog("ingame");
        }

        public override void onEnterTrans()
        {
            base.onEnterTrans();

            // Five music tracks are used in turn: level 12 gives 12 % 5 = 2, so "level2" plays.
            Aldanex.Audio.Instance.Manager.playMusic("level"+(Game1.instance.gameLevels.currentLevel.levelNumber % 5).ToString(), 500);
            // Level 12 gives 12 % 10 = 2, which is index 2, the texture loaded from "bg3".
            this.backDrop = this.backDrops[Game1.instance.gameLevels.currentLevel.levelNumber % 10];
        }

        public override void onExitTrans()
        {
            base.onExitTrans();

            Aldanex.Audio.Instance.Manager.playMusic("title", 500);
        }

        public override void loadContent()
        {
            base.loadContent();

            this.backDrops = new Texture2D[10];

            // The files are numbered from 1 to 10 but stored at indices 0 to 9, which is why i - 1
            // is used.
            for (int i = 1; i <= 10; i++)
            {   
                this.backDrops[i-1] = content.Load<Texture2D>("Match3/Backs/bg" + i.ToString());
            }
            
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
        }

        public override void draw()
        {
            base.draw();
        }
    }
}
