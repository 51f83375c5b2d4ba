/*
 * Carries a level's JSON text, its optional data text and a save path, all starting empty rather
 * than null.
 */
using Newtonsoft.Json;

public class LevelData
{
    public LevelData()
    {
        LevelText = string.Empty;
        DataText = string.Empty;
        FileSavePath = string.Empty;
    }

    public string LevelText { get; set; }

    public string DataText { get; set; }

    public string FileSavePath { get; set; }

}
