/*
 * Settings for one level: start cell (-1 until set), random seed, mask file, target score,
 * thumbnail and name, plus a levelSaveInfo for its saved state. Setting levelNumber also writes it
 * into saveInfo, which is the key saveInfoCombiner matches on. unlocked reads and writes
 * saveInfo.completed.
 */
using Microsoft.Xna.Framework.Graphics;

public class LevelInfo
{

    public int startX;
    public int startY;

    public int randSeed;

    public string maskFile;

    public int targetScore;

	public Texture2D levelThumb;
	public string levelName;

    int _levelNumber;

    public levelSaveInfo saveInfo { get; protected set; }

    public LevelInfo()
    {
        saveInfo = new levelSaveInfo();

        startX = -1;
        startY = -1;
    }

    public int levelNumber
    {
        get
        {
            return _levelNumber;
        }
        set
        {
            _levelNumber = value;
            saveInfo.levelNumber = value;
        }
    }

    public bool unlocked
    {
        get
        {
            return saveInfo.completed;
        }
        set
        {
            saveInfo.completed = value;
        }
    }

}
