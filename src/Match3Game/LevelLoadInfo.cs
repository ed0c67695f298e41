using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Match3Game;
namespace Match3Game
{
    /// <summary>
    /// the to xml transformable class, containing all the level load info
    /// </summary>
    public class levelLoadInfo
    {
        /// <summary>
        /// list of powerups that are activated for saving (like hints)
        /// </summary>
        public List<String> powersEnabled;

        /// <summary>
        /// range of the grid the game will create the level
        /// </summary>
        public blockStateInfo[] blockArray;

        //this must have all public variables with default values that the xml can modify
        //the save/load methods are automatically handled by the game levels Class
        public levelLoadInfo()
        {
        }
    }
}
