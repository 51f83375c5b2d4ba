using System.IO;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class LevelFactory
{
    // class for loading/saving levels between app and external file system.

    public static float TileWorldSize { get; private set; }
    private static Sprite[] tileTextures;
    private static FileHandler fileHandler;


    static LevelFactory()
    {
        fileHandler = new FileHandler();
        // The world distance between neighbouring grid cells.
        TileWorldSize = 1.5f;  // size of a tile in world coordinates
    }

    public static void InitRandom()
    {
        // Ticks are cut down to int to seed Unity's generator.
        Random.InitState((int)System.DateTime.Now.Ticks);
    }


    /// <summary>
    /// Picks a random sprite from Resources/Tiles for the "Tile" prefab. Returns null when that
    /// folder holds no sprites.
    /// </summary>
    public static UnityEngine.GameObject GetTile()
    {
    
        if (tileTextures == null || tileTextures.Length == 0)
        {
            tileTextures = Resources.LoadAll<Sprite>("Tiles");
        }

        if (tileTextures.Length == 0)
            return null;

        int index = Random.Range(0, tileTextures.Length);
        GameObject tile = (GameObject)Resources.Load("Tile");
        tile.GetComponent<SpriteRenderer>().sprite = tileTextures[index];
        return tile;
    }


    public static void GetGridPositions(ref Vector3[,] positions)
    {

        // had to adjust for x value to accommodate new sprites
        for (int x = 0; x < positions.GetLength(0); x++)
        {
            for (int y = 0; y < positions.GetLength(1); y++)
            {
                // Column 0 is at x -8.275 and row 0 at y 4.5. Each step moves 1.5, so cell (1, 1)
                // sits at (-6.775, 3.0).
                positions[x, y] = new Vector3(-8.275f + TileWorldSize * x, 4.5f + (-1.0f ) * TileWorldSize * y, 0f);
            }
        }
    }


    /// <summary>
    /// If the data is empty, the list passed in is left as it was and an error is logged.
    /// </summary>
    public static void LoadStages(ref List<Stage> stages)
    {
        string stagesData = fileHandler.GetStages();
        if (stagesData.Length != 0)
        {
            // Add type handling information so when the Json is deserialized,
            // the derived classes that derive from PersistantObject will be  
            // instantiated as expected.
            JsonSerializerSettings settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };
            stages = JsonConvert.DeserializeObject<List<Stage>>(stagesData, settings);
        }
        else
        {
            UnityEngine.Debug.LogError("Stages configuration data was not found.");
        }
    }


    public static void LoadLevels(List<Stage> stages, ref List<Level> userLevels)
    {
        //Load the built-in levels
        List<LevelData> levelData;
        fileHandler.GetSystemLevels(stages, out levelData);

        for (int i = 0; i < levelData.Count; i++)
        {
            Level level = LoadLevel(levelData[i]);
            // Stage names must match exactly. A level whose stageName matches no stage is dropped.
            Stage stage = stages.Find(x => x.name == level.stageName);
            if(stage != null)
            {
                stage.levels.Add(level);
            }
        }

        // Set each level individually since they were loaded out or order.
        for (int i = 0; i < stages.Count; i++)
        {
            // The last flag is set only after sorting, so it marks the last level by name order.
            stages[i].levels.Sort((x, y) => x.name.CompareTo(y.name));
            if (stages[i].levels.Count > 0)
            {
                stages[i].levels[stages[i].levels.Count-1].isLastLevelInStage = true;
            }
        }

        // Load the user's levels.
        levelData.Clear();
        fileHandler.GetUserLevels(out levelData);
        for (int i = 0; i < levelData.Count; i++)
        {
            Level level = LoadLevel(levelData[i]);
            // User levels are appended, so the caller's list should start empty.
            userLevels.Add(level);
        }
        userLevels.Sort((x, y) => x.name.CompareTo(y.name));
    }


    /// <summary>
    /// A level with no progress text keeps its default data of 0 trophies.
    /// </summary>
    static Level LoadLevel(LevelData levelData)
    {   
        Level level = null;

        // Add type handling information so when the Json is deserialized,
        // the derived classes that derive from PersistantObject will be  
        // instantiated as expected; the binder lets the file name only the level's own types.
        JsonSerializerSettings settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All, SerializationBinder = new LevelTypesBinder() };

        // Level
        level = JsonConvert.DeserializeObject<Level>(levelData.LevelText, settings);

        // determine if user data file exists for this level. This is used during 
        // development/debugging.
        level.userDataIsOnDisk = ! (levelData.DataText.Length == 0 );

        // level user data
        if (level.userDataIsOnDisk)
        {
            level.levelUserData = JsonConvert.DeserializeObject<LevelUserData>(levelData.DataText, settings);
        }

        return level;
    }


    // Binds only the types that a level file holds, so that a file on disk cannot have any other type made.
    class LevelTypesBinder : DefaultSerializationBinder
    {
        /// <summary>
        /// Besides the level's own classes, Quaternion is allowed for the rotation field.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = base.BindToType(assemblyName, typeName);
            if (typeof(PersistentObject).IsAssignableFrom(type) || type == typeof(Level) || type == typeof(LevelUserData)
                || type == typeof(List<PersistentObject>) || type == typeof(Quaternion))
            {
                return type;
            }
            throw new JsonSerializationException("A level file may not name the type " + typeName + ".");
        }
    }


    public static void SaveLevel(ref Level level, Stage stage)
    {
        // Outside the editor, built-in levels are left unchanged and nothing is written.
        if (level.isBuiltInLevel && !Application.isEditor)
            return;

        //A level is being saved,so ensure the stage name is upper case for consistent processing.
        level.stageName = level.stageName.ToUpper();

        string savePath;

        if (level.isBuiltInLevel)
        {   // Use the dir name instead of the stage name in the path.
            savePath = fileHandler.GetSystemLevelsPath();
            savePath = Path.Combine(savePath, stage.dirName);
        }
        else
        {
            savePath = fileHandler.GetUserLevelsPath();
        }

        Directory.CreateDirectory(savePath);

        // A file name is chosen once and then kept, so later saves overwrite the same file.
        if (level.fileName.Length == 0)
        {
            // Levels are named differently for built-in levels vs user-created levels to avoid having to read all 
            // of the level files just to determine the name of the next user-created level.
            string[] files;
            if (level.isBuiltInLevel)
            {
                files = Directory.GetFiles(savePath, "*", SearchOption.TopDirectoryOnly);
                files = Array.FindAll(files, x => !x.EndsWith(".meta"));  // filter out .meta files
                // Example: 3 level files in the stage folder give "Level4.txt". The .meta files
                // Unity adds are not counted.
                level.fileName = string.Format("Level{0}.txt", files.Length + 1);
            }
            else
            {
                // User levels are named from the time to the second, so two saves within the same
                // second get the same name.
                level.fileName = string.Format("Level{0}", DateTime.Now.ToString("MMddyyyyHHmmss"));
            }
        }

        savePath = Path.Combine(savePath, level.fileName);

        // Add type handling information so when the Json is deserialized,
        // the derived classes that derive from PersistantObject will be  
        // instantiated as expected.
        JsonSerializerSettings settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };

        // serialize data for level instance
        string jsonLevel = JsonConvert.SerializeObject(level, Formatting.Indented, settings);
        LevelData levelData = new LevelData();
        levelData.LevelText = jsonLevel;
        levelData.FileSavePath = savePath;
        fileHandler.SaveLevelToFile(levelData);
    }


    /// <summary>
    /// Needs a fileName set by SaveLevel, because progress is stored under the level's own file
    /// name. Built-in levels go under SystemLevelData/&lt;dirName&gt;, matching
    /// FileHandler.GetSystemLevels.
    /// </summary>
    public static void SaveLevelUserData(Level level, Stage stage)
    {
        string savePath;

        if (level.isBuiltInLevel)
        {   // Use the dir name instead of the stage name in the path.
            savePath = fileHandler.GetSystemLevelDataPath();
            savePath = Path.Combine(savePath, stage.dirName);
        }
        else
        {
            savePath = fileHandler.GetUserLevelDataPath();
        }

        Directory.CreateDirectory(savePath);

        savePath = Path.Combine(savePath, level.fileName);  // use existing level name!

        // serialize data for level instance
        string jsonLevelUserData = JsonConvert.SerializeObject(level.levelUserData);

        LevelData levelData = new LevelData();
        levelData.DataText = jsonLevelUserData;
        levelData.FileSavePath = savePath;

        fileHandler.SaveLevelUserDataToFile(levelData);
    }
}
