/*
 * Tracks one logical gamer's controls as either gamepad or keyboard, chosen by KeyboardUser,
 * keeping a previous and a current snapshot so that edges can be detected. Update has to run once
 * per frame before the query methods: it shifts the current snapshot into the old one and reads
 * fresh state, and the hit and release methods compare the two. Keyboard users get the same
 * Buttons API through a fixed key map. On the gamepad, the D-pad directions also accept the left
 * thumbstick.
 */
#region Using Statements
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace Aldanex.Input
{
    /// <summary>
    /// Helper for reading input from keyboard and gamepad. This class tracks both
    /// the current and previous state of both input devices.
    /// </summary>
    public class InputState
    {
        private bool activated;

        private GamePadState oldState;
        private GamePadState currentState;

        private KeyboardState oldKBState;
        private KeyboardState currentKBState;
        /// <summary>
        /// Resolved to a PlayerIndex through LogicalGamer on every read, not once at construction.
        /// </summary>
        private LogicalGamerIndex gIndex;
        private bool kbUser;
        private GameTime stateLastChanged;
        private bool connected;
        public bool KeyboardUser
        {
            get
            {
                return kbUser;
            }
            set
            {
                kbUser = value;
            }
        }
        /// <summary>
        /// Holds the GameTime passed to the last Update that counted as a change. For a gamepad,
        /// that is only when the packet number moved. For the keyboard, it is every timed Update.
        /// </summary>
        public GameTime lastChangeTime 
        {
            get
            {
                return stateLastChanged;
            }
            protected set
            {
                stateLastChanged = value;
            }
        }
        public bool isConnected
        {
            get
            {
                return connected;
            }
            protected set
            {
                connected = value;
            }
        }
        /// <summary>
        /// Constructs a new input state.
        /// </summary>
        public InputState(LogicalGamerIndex index)
        {
            this.gIndex = index;
        }

        /// <summary>
        /// Default states report every button and key as up. After a reset, the first timed Update
        /// therefore sees anything already held as a fresh hit and cannot report a release.
        /// </summary>
        public void ResetInput()
        {
            oldState = new GamePadState();
            currentState = new GamePadState();
            currentKBState = new KeyboardState();
            oldKBState = new KeyboardState();
        }

        /// <summary>
        /// Reads the latest state of the keyboard and gamepad.
        /// </summary>
        public void Update(GameTime cGameTime)
        {
            // A disconnected pad clears all state and returns early unless the player uses the
            // keyboard, so keyboard users always stay connected, whatever the pad reports.
            if (GamePad.GetState(LogicalGamer.GetPlayerIndex(gIndex)).IsConnected == false && KeyboardUser != true)
            {
                ResetInput();
                isConnected = false;
                return;
            }
            else
            {
                isConnected = true;
            }
            if (cGameTime != null)
            {
                if (!KeyboardUser)
                {
                    oldState = currentState;
                    currentState = GamePad.GetState(LogicalGamer.GetPlayerIndex(gIndex));
                    // The packet number changes when the pad reports new input, so lastChangeTime
                    // marks the last real change rather than every frame.
                    if (currentState.PacketNumber != oldState.PacketNumber)
                    {
                        this.lastChangeTime = cGameTime;
                    }
                }
                else            //keyboard input
                {
                    oldKBState = currentKBState;
                    currentKBState = Keyboard.GetState();
                    lastChangeTime = cGameTime;   
                }
            }
            else
            {
                // A null GameTime reads the device and copies the result into the old snapshot as
                // well. No hit or release can be seen on that frame, but held buttons still read
                // as down.
                if (!KeyboardUser)
                {
                    currentState = GamePad.GetState(LogicalGamer.GetPlayerIndex(gIndex));
                    oldState = currentState;
                }
                else        //keyboard input
                {
                    currentKBState = Keyboard.GetState();
                    oldKBState = currentKBState;
                }
            }
        }

        /// <summary>
        /// Fixed keyboard layout for keyboard users; any button not listed maps to Keys.None.
        /// </summary>
        private Keys translateButton(Buttons button)
        {
            switch (button)
            {
                case Buttons.A:
                    return Keys.A;
                case Buttons.B:
                    return Keys.S;
                case Buttons.Back:
                    return Keys.Escape;
                case Buttons.DPadDown:
                    return Keys.Down;
                case Buttons.DPadLeft:
                    return Keys.Left;
                case Buttons.DPadRight:
                    return Keys.Right;
                case Buttons.DPadUp:
                    return Keys.Up;
                case Buttons.LeftShoulder:
                    return Keys.D1;
                case Buttons.LeftTrigger:
                    return Keys.D2;
                case Buttons.RightShoulder:
                    return Keys.D4;
                case Buttons.RightTrigger:
                    return Keys.D3;
                case Buttons.Start:
                    return Keys.Space;
                case Buttons.X:
                    return Keys.Z;
                case Buttons.Y:
                    return Keys.X;
            }
            return Keys.None;
        }

        /// <summary>
        /// A D-pad direction counts as pressed when the D-pad is down or the left stick passes 0.2
        /// along that axis. For example, stick Y 0.3 reads as DPadUp, while -0.1 reads as nothing.
        /// Any other button returns false.
        /// </summary>
        private bool mapDTOStick(Buttons button, GamePadState state)
        {
            switch (button)
            {
                case Buttons.DPadUp:
                    return (state.DPad.Up == ButtonState.Pressed || state.ThumbSticks.Left.Y > 0.2f);
                case Buttons.DPadRight:
                    return (state.DPad.Right == ButtonState.Pressed || state.ThumbSticks.Left.X > 0.2f);
                case Buttons.DPadDown:
                    return (state.DPad.Down == ButtonState.Pressed || state.ThumbSticks.Left.Y < -0.2f);
                case Buttons.DPadLeft:
                    return (state.DPad.Left == ButtonState.Pressed || state.ThumbSticks.Left.X < -0.2f);
            }
            return false;
        }

        /// <summary>
        /// True only on the frame a button goes down: it is down in the current snapshot and up in
        /// the previous one, with D-pad directions judged through the stick mapping.
        /// </summary>
        public bool buttonHit(Buttons button)
        {
            if (!KeyboardUser)
            {
                if (button == Buttons.DPadDown || button == Buttons.DPadUp || button == Buttons.DPadRight || button == Buttons.DPadLeft)
                {
                    return (mapDTOStick(button, currentState) && !mapDTOStick(button, oldState));
                }
                else if (currentState.IsButtonDown(button) && oldState.IsButtonUp(button))
                {
                    return true;
                }
            }
            else
            {
                if (currentKBState.IsKeyDown(translateButton(button)) && oldKBState.IsKeyUp(translateButton(button)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The mirror of buttonHit: true only on the frame a button goes from down to up.
        /// </summary>
        public bool buttonRelease(Buttons button)
        {
            if (!KeyboardUser)
            {
                if (button == Buttons.DPadDown || button == Buttons.DPadUp || button == Buttons.DPadRight || button == Buttons.DPadLeft)
                {
                    return (!mapDTOStick(button, currentState) && mapDTOStick(button, oldState));
                }
                else if (currentState.IsButtonUp(button) && oldState.IsButtonDown(button))
                {
                    return true;
                }
            }
            else
            {
                if (currentKBState.IsKeyUp(translateButton(button)) && oldKBState.IsKeyDown(translateButton(button)))
                {
                    return true;
                }
            }
            return false;
        }

        public bool buttonDown(Buttons button)
        {
            if (!KeyboardUser)
            {
                if (button == Buttons.DPadDown || button == Buttons.DPadUp || button == Buttons.DPadRight || button == Buttons.DPadLeft)
                {
                    return mapDTOStick(button, currentState);
                }
                else
                {
                    return currentState.IsButtonDown(button);
                }
            }
            else
            {
                return currentKBState.IsKeyDown(translateButton(button));
            }
        }

        /// <summary>
        /// Reads the raw button or mapped key state, without the stick mapping that the other
        /// queries apply to D-pad directions.
        /// </summary>
        public bool buttonUp(Buttons button)
        {
            if (!KeyboardUser)
            {
                return currentState.IsButtonUp(button);
            }
            else
            {
                return currentKBState.IsKeyUp(translateButton(button));
            }
        }
    }
}
