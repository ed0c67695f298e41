using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using M3Game;

/// <summary>
/// Holds per-level save records and merges them with level data and with the save file.
/// </summary>
public class saveInfoCombiner
{
	private List<levelSaveInfo> saveInfo;

	public saveInfoCombiner()
	{
		saveInfo = new List<levelSaveInfo>();
	}

	/// <summary>
	/// Copies stored completion into matching levels. Merging only ever sets completed, never
	/// clears it.
	/// </summary>
	public void pushToLevelsInfo(levelsInfo info)
	{
		// Pushes the stored save info into the save info of each level
        foreach (LevelInfo linfo in info.lLevels)
        {
            foreach (levelSaveInfo lInfo in saveInfo)
            {
                if (lInfo.isSame(linfo.saveInfo))
                {
                    linfo.saveInfo.mergeWith(lInfo);
                }
            }
        }
	}

	/// <summary>
	/// Merges each level into its matching stored record. Levels with no match are appended after
	/// the loop, because the list is being enumerated inside it.
	/// </summary>
	public void pullFromLevelsInfo(levelsInfo info)
	{
		List<levelSaveInfo> newInfos = new List<levelSaveInfo>();

		// Pulls save info from the save info of each level
		bool pulled;
		foreach (LevelInfo linfo in info.lLevels)
		{
			pulled = false;

			foreach (levelSaveInfo lInfo in saveInfo)
			{
				if (lInfo.isSame(linfo.saveInfo))
				{
					lInfo.mergeWith(linfo.saveInfo);
					pulled = true;
				}
			}

			// The appended record is the level's own object, not a copy, so later changes to the
			// level show up in saveInfo.
			if (pulled == false && linfo.saveInfo != null)
			{
				newInfos.Add(linfo.saveInfo);
			}
		}

		foreach (levelSaveInfo lInfo in newInfos)
		{
			saveInfo.Add(lInfo);
		}
	}

	/// <summary>
	/// Writes the whole record list as XML through EasyStorage and returns its success result.
	/// </summary>
	public bool pushToFile()
	{
        return ((EasyStorage.SaveDevice)(Game1.instance.playerSave)).Save("holidaybonusdata", "levelData.xml", saveData);
	}

	public bool pullFromFile()
	{
        return ((EasyStorage.SaveDevice)(Game1.instance.playerSave)).Load("holidaybonusdata", "levelData.xml", loadData);
	}

	/// <summary>
	/// Loaded records are merged the same way: completion is OR-ed into matches, and unmatched
	/// records are added.
	/// </summary>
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
		foreach (levelSaveInfo linfo in loaded)
		{
			pulled = false;

			foreach (levelSaveInfo lInfo in saveInfo)
			{
				if (lInfo.isSame(linfo))
				{
					lInfo.mergeWith(linfo);
					pulled = true;
				}
			}

			if (pulled == false && linfo != null)
			{
				newInfos.Add(linfo);
			}
		}

		foreach (levelSaveInfo lInfo in newInfos)
		{
			saveInfo.Add(lInfo);
		}
	}

	protected void saveData(Stream stream)
	{
		XmlSerializer ser = new XmlSerializer(typeof(List<levelSaveInfo>));

		ser.Serialize(stream, saveInfo);
	}
}
