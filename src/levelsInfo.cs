/*
 * Builds the fixed table of 55 level descriptions and loads each level's preview image when its
 * compiled file exists. Levels are looked up by their levelNumber, and currentLevel reads the one
 * chosen by currentLevelIndex.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Microsoft.Xna.Framework.Content;

public class levelsInfo
{
    LevelInfo[] _levels;

    public LevelInfo[] lLevels
    {
        get
        {
            return _levels;
        }
        protected set
        {
            _levels = value;
        }
    }

    /// <summary>
    /// Searches by levelNumber rather than by array slot, and returns null when no level has that
    /// number.
    /// </summary>
    public LevelInfo this[int index]
    {
        get
        {
            foreach ( LevelInfo info in _levels)
            {
                if ( info.levelNumber == index )
                {
                    return info;
                }
            }
            return null;

        }
        set
        {
            int i = 0;
            foreach (LevelInfo info in _levels)
            {
                if (info.levelNumber == index)
                {
                    // Every entry with that number is replaced; the counter i tracks which array
                    // slot the foreach is on.
                    _levels[i] = value;
                }
                i++;
            }
        }
    }

    public int levelCount
    {
        get
        {
            return _levels.Length;
        }
    }

    public LevelInfo currentLevel { get { return this[currentLevelIndex]; } }
    public int currentLevelIndex { get; set; }
    

    public levelsInfo()
    {
        _levels = new LevelInfo[55];
        for ( int i = 0; i < 55; i++ )
        {
            _levels[i] = new LevelInfo();
            _levels[i].levelNumber = i;
            _levels[i].randSeed = i;
            // Level numbers start at 0 while file numbers start at 1, so level 0 uses
            // Match3\Levels\1.txt.conv.xml.
            _levels[i].maskFile = @"Match3\Levels\" + (i + 1).ToString() + @".txt.conv.xml";
            _levels[i].targetScore = 35000;
            _levels[i].startX = 6;
            _levels[i].startY = 4;
        }

        // Only level 0 starts unlocked, and every level ends up with a target score of 500.
        foreach ( LevelInfo info in _levels )
        {
            if (info.levelNumber < 1)
            {
                info.unlocked = true;
            }

            info.targetScore = 500;
        }
    }

    public void loadContent(ContentManager content)
    {
        foreach ( LevelInfo info in _levels )
        {
            string path = Path.GetDirectoryName(info.maskFile);
            string fileName = Path.GetFileName(info.maskFile);
            // The file name keeps its extensions, so level 0 looks for
            // Match3\Levels\Img\1.txt.conv.xml_preview. If the .xnb file is missing, levelThumb
            // stays unset.
            string mapGraph = path + @"\Img\" + fileName + "_preview";
            if (File.Exists(@"Content\" + mapGraph + ".xnb"))
            {
                info.levelThumb = content.Load<Texture2D>(mapGraph);
            }
        }
    }
}
