/*
 * Polls gamepads and the keyboard for menu-style presses, and keeps one InputState per logical
 * player; it registers itself as the game's IInputManagerService. The wait methods do not block:
 * each reads the current device state once and returns whether the press is held, so callers poll
 * them every frame. setLogicalPlayer binds a logical player to a physical pad and creates or
 * reuses that player's InputState. Update then refreshes every bound state each frame.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Aldanex.Input;

namespace Aldanex.Components
{
    public class InputManager : GameComponent, IInputManagerService
    {
        public Microsoft.Xna.Framework.PlayerIndex lastPlayerStartButton { get; protected set; }
        public bool lastPlayerStartKeyboard { get; protected set; }

        public Dictionary<LogicalGamerIndex, InputState> playerInputs { get; protected set; }

        /// <summary>
        /// Pads are checked in order from 0 to 3, and the first one with Start held wins. The Space
        /// key counts only when no pad has Start down, and a keyboard start leaves
        /// lastPlayerStartButton at its previous value.
        /// </summary>
        public bool waitForStartButtonPress()
        {
            for (int i = 0; i < 4; i++)
            {
                GamePadState inputState = GamePad.GetState((PlayerIndex)i);

                if (inputState.Buttons.Start == ButtonState.Pressed)
                {
                    lastPlayerStartButton = (PlayerIndex)i;
                    lastPlayerStartKeyboard = false;
                    return true;
                }
            }

            KeyboardState keyState = Keyboard.GetState();
            if (keyState.IsKeyDown(Keys.Space))
            {
                lastPlayerStartKeyboard = true;
                return true;
            }
         
            return false;
        }

        public bool waitForButtonPress(Buttons button)
        {
            for (int i = 0; i < 4; i++)
            {
                GamePadState inputState = GamePad.GetState((PlayerIndex)i);

                // The argument is a flag set, so a combined value such as Buttons.A | Buttons.B
                // returns true when any one of those buttons is held on any pad.
                if (inputState.AreAnyButtonsPressed(button))
                {
                    return true;
                }
            }
            return false;
        }

        public bool waitForButtonPress()
        {
            for (int i = 0; i < 4; i++)
            {
                GamePadState inputState = GamePad.GetState((PlayerIndex)i);

                if (inputState.AreAnyButtonsPressed(Buttons.A | Buttons.B | Buttons.X | Buttons.Y | Buttons.Start | Buttons.Back))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Calling this again for the same logical player keeps its existing InputState and only
        /// changes the keyboard flag. It then runs one Update with no game time.
        /// </summary>
        public void setLogicalPlayer(LogicalGamerIndex logicalPlayer, PlayerIndex player, bool useKeyboard)
        {
            LogicalGamer.SetPlayerIndex(logicalPlayer, player);

            if (!playerInputs.ContainsKey(logicalPlayer))
            {
                playerInputs[logicalPlayer] = new InputState(logicalPlayer);
            }

            playerInputs[logicalPlayer].KeyboardUser = useKeyboard;
            playerInputs[logicalPlayer].Update(null);
        }

        public InputManager(Game game)
            : base(game)
        {
            game.Services.AddService(typeof(IInputManagerService), this);
            playerInputs = new Dictionary<LogicalGamerIndex, InputState>();
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            foreach (InputState state in playerInputs.Values)
            {
                state.Update(gameTime);
            }


            base.Update(gameTime);
        }
    }
}
