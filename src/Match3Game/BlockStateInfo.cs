using System;
using System.Xml.Serialization;
using Match3Game;

namespace Match3Game
{
    /// <summary>
    /// a single block
    /// to transform into xml
    /// also for loading used to transform xml into object
    /// </summary>
    public class blockStateInfo
    {
        public bool unmasked;
        public bool frozen;
        public bool painted;
        public bool doublePaint;
        public String powerUp;

        public blockStateInfo()
        {
            // Starts empty rather than null so serialization always has a value.
            powerUp = "";
        }

        
    }
}
