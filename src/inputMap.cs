using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using Aldanex.Input;
using Aldanex.Gamestate;


using Aldanex.Interface;

/// <summary>
/// Maps command names to one or more gamepad buttons. A command fires if any of its buttons
/// matches.
/// </summary>
class inputMap
{
    //to map a player input to a command
    //command = action
    Dictionary<string, List<int>> buttonMap;


    private inputMap()
    {
        buttonMap = new Dictionary<string, List<int>>();
    }


    /// <summary>
    /// Always returns 0 whatever the button.
    /// </summary>
    private float getAnalogue(InputState input, string button)
    {
        return 0.0f;
    }


    /// <summary>
    /// Registers a new key command to a button.
    /// Duplicate commands will register an "OR" of the keys
    /// </summary>
    /// <param name="command">The command to register the key to</param>
    /// <param name="_button">The button to do the action</param>
    private void registerButton(string command, Buttons _button)
    {
        if (!buttonMap.ContainsKey(command))
            buttonMap[command] = new List<int>(); 

        // Buttons are stored as ints and cast back to Buttons when queried.
        buttonMap[command].Add((int)_button);
    }

    /// <summary>
    /// Throws KeyNotFoundException for a command that was never registered.
    /// </summary>
    public bool buttonHit(InputState input, string button)
    {
        foreach (int currentButton in buttonMap[button])
        {
            if(input.buttonHit((Buttons)currentButton))
                return true;
        }

        return false;
    }


    public bool buttonRelease(InputState input, string button)
    {
        foreach (int currentButton in buttonMap[button])
        {
            if (input.buttonRelease((Buttons)currentButton))
                return true;
        }

        return false;
    }


    public bool buttonDown(InputState input, string button)
    {
        foreach (int currentButton in buttonMap[button])
        {
            if (input.buttonDown((Buttons)currentButton))
                return true;
        }

        return false;
    }


    public bool buttonUp(InputState input, string button)
    {
        foreach (int currentButton in buttonMap[button])
        {
            if (input.buttonUp((Buttons)currentButton))
                return true;
        }

        return false;
    }
}
