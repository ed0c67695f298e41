/*
 * A screen that closes the game as soon as it is shown, so changing to it ends the program.
 */
using Aldanex.Gamestate;
using Microsoft.Xna.Framework;
using Aldanex.Interface.Transitions;
using Aldanex;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Match3Game
{
    class GameExit : GameScreen
    {
        public GameExit(MintGame mainGame)
            : base(mainGame)
        {
        }
        
        public override void onShow()
        {
            base.onShow();
            MintGame.instance.Exit();
        }


    }
}
