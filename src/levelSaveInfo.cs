/// <summary>
/// Save record for one level. isSame compares levelNumber only, and mergeWith can set completed but
/// never clears it, so a completion survives any merge.
/// </summary>
public class levelSaveInfo
{
    public int levelNumber;

    public bool completed;

    public bool isSame(levelSaveInfo comp)
    {
        if (comp == null)
        {
            return false;
        }

        if (comp.levelNumber == levelNumber)
        {
            return true;
        }

        return false;
    }

    public void mergeWith(levelSaveInfo nInfo)
    {
        if (nInfo.completed)
        {
            completed = true;
        }
    }
}
