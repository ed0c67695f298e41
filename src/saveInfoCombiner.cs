/*
 * Collects per-level save records and merges them with the levels and with a save file.
 * pullFromLevelsInfo and loadData fold incoming records into stored ones with the same levelNumber
 * and add the rest. pushToLevelsInfo merges stored completion back into each level. Since merging
 * only ever sets completed, a level marked complete anywhere stays complete on both sides.
 * pushToFile and pullFromFile hand saveData and loadData as stream callbacks to the player save
 * under "holidaybonusdata" and "levelData.xml".
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using M3Game;

public class saveInfoCombiner
{
	private List<levelSaveInfo> saveInfo;

	public saveInfoCombiner()
	{
		saveInfo = new List<levelSaveInfo>();
	}

	public void pushToLevelsInfo(levelsInfo info)
	{
		// Pushes the stored save info into the save info of each level
        foreach (LevelInfo level in info.lLevels)
        {
            foreach (levelSaveInfo stored in saveInfo)
            {
                if (stored.isSame(level.saveInfo))
                {
                    // For example, if stored level 3 is completed and the level's record is not,
                    // the level's record becomes completed; in the reverse case neither record
                    // changes.
                    level.saveInfo.mergeWith(stored);
                }
            }
        }
	}

	public void pullFromLevelsInfo(levelsInfo info)
	{
		List<levelSaveInfo> newInfos = new List<levelSaveInfo>();

		// Pulls save info from the save info of each level
		bool pulled;
		foreach (LevelInfo level in info.lLevels)
		{
			pulled = false;

			foreach (levelSaveInfo stored in saveInfo)
			{
				if (stored.isSame(level.saveInfo))
				{
					stored.mergeWith(level.saveInfo);
					pulled = true;
				}
			}

			if (pulled == false && level.saveInfo != null)
			{
				// The level's own record object is stored, not a copy, so later changes made to it
				// through the level show up here.
				newInfos.Add(level.saveInfo);
			}
		}

		// New records are appended only after every level is checked, so two levels sharing a
		// levelNumber in one pass are added as separate entries.
		foreach (levelSaveInfo newInfo in newInfos)
		{
			saveInfo.Add(newInfo);
		}
	}

	public bool pushToFile()
	{
        return Game1.instance.playerSave.Save("holidaybonusdata", "levelData.xml", saveData);
	}

	public bool pullFromFile()
	{
        return Game1.instance.playerSave.Load("holidaybonusdata", "levelData.xml", loadData);
	}

	protected void loadData(Stream stream)
	{
		List<levelSaveInfo> loaded;

		// XML it!
		XmlSerializer ser = new XmlSerializer(typeof(List<levelSaveInfo>));
		loaded = (List<levelSaveInfo>)ser.Deserialize(stream);

        if (loaded == null)
        {
            return;
        }

		// Pull it back in!
		List<levelSaveInfo> newInfos = new List<levelSaveInfo>();

		bool pulled;
		foreach (levelSaveInfo loadedInfo in loaded)
		{
			pulled = false;

			foreach (levelSaveInfo stored in saveInfo)
			{
				if (stored.isSame(loadedInfo))
				{
					stored.mergeWith(loadedInfo);
					pulled = true;
				}
			}

			if (pulled == false && loadedInfo != null)
			{
				newInfos.Add(loadedInfo);
			}
		}

		foreach (levelSaveInfo newInfo in newInfos)
		{
			saveInfo.Add(newInfo);
		}
	}

	protected void saveData(Stream stream)
	{
		XmlSerializer ser = new XmlSerializer(typeof(List<levelSaveInfo>));

		ser.Serialize(stream, saveInfo);
	}
}
