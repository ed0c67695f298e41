using M3Game;
using System;
using System.Linq;

using Aldanex.Input;


//stores persistent data about a player.
//to be serialized to xml to be saved
public class playerData
{
    #region Sound and Music
    //music volume of the game
    public int volume;

    //sound vol of game
    public int sound;
    #endregion



    public int currentLevel;

    public playerData()
    {
        // Default volumes, kept when no save exists or it cannot be read.
        this.volume = 70;
        this.sound = 70;
    }

    #region File Management

    //save player data file for quick resume
    public Boolean pushToFile()
    {
        Boolean toReturn = false;
        try
        {
            // Any exception during saving is reported as false, not thrown.
            toReturn = Game1.instance.playerSave.Save("holidaybonusdata", "userData.xml", saveData);
        }
        catch(Exception e)
        {
            toReturn = false;
        }

        return toReturn;
    }

    //load player data file
    public Boolean pullFromFile()
    {
        bool toReturn = false;
        try
        {
            toReturn = Game1.instance.playerSave.Load("holidaybonusdata", "userData.xml", loadData);
        }
        catch(Exception e)
        {
            toReturn = false;
        }
        
        //unsuccessful load
        if (!toReturn)
            return toReturn;

        //set the persistent volume stuff
        Aldanex.Audio.Instance.Manager.musicVolume = volume;
        Aldanex.Audio.Instance.Manager.soundVolume = sound;

        return true;
    }

    /// <summary>
    /// Reads xml from stored file.  Called from save device.  do not call directly
    /// </summary>
    /// <param name="stream">file to be processed</param>
    protected void loadData(System.IO.Stream stream)
    {

        try
        {
            System.Xml.Serialization.XmlSerializer mySerializer = new System.Xml.Serialization.XmlSerializer(typeof(playerData));

            //get first layer of data
            playerData data = (playerData)mySerializer.Deserialize(System.Xml.XmlReader.Create(stream));

            // A failed parse is swallowed, so the defaults stay in place.
            if (data == null)
                return;

            //store the data into the current puzzle
            volume = data.volume;
            sound = data.sound;
            currentLevel = data.currentLevel;
            //set this in the level manager, so it knows what we are at
            Game1.instance.gameLevels.currentLevelIndex = currentLevel;
        }
        catch(Exception e)
        {

        }

    }

    //passed to save device .  should not be called
    protected void saveData(System.IO.Stream stream)
    {

        try
        {

            //store current level data
            currentLevel = Game1.instance.gameLevels.currentLevelIndex;

            //store  ..stuff
            System.Xml.Serialization.XmlSerializer mySerializer = new System.Xml.Serialization.XmlSerializer(typeof(playerData));

            mySerializer.Serialize(stream, this);
        }
        catch (Exception e)
        {
            // The save device reports the failure.
            throw;
        }
    }

    #endregion
}
