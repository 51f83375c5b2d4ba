/*
 * Gathers the level files for the game: built-in level text comes from Resources, user level text
 * comes from persistent storage, and each is paired with an optional saved data file. Either text
 * can also be written back out. All paths come from one FilePaths instance made in the
 * constructor. Both loaders fill a fresh LevelData list through an out parameter, so callers get
 * an empty list rather than null when nothing is found.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;

public class FileHandler
{
    protected FilePaths filePaths;

    public FileHandler()
    {
        filePaths = new FilePaths();
    }

    public string GetSystemLevelsPath()
    {
        return filePaths.GetSystemLevelsPath();
    }

    public string GetUserLevelsPath()
    {
        return filePaths.GetUserLevelsPath();
    }

    public string GetSystemLevelDataPath()
    {
        return filePaths.GetSystemLevelDataPath();
    }

    public string GetUserLevelDataPath()
    {
        return filePaths.GetUserLevelDataPath();
    }


    /// <summary>
    /// Requires a TextAsset named Stages in a Resources folder, and returns its whole text
    /// unparsed.
    /// </summary>
    public string GetStages()
    {
        string stagesData;
        UnityEngine.TextAsset levelFile = (UnityEngine.TextAsset)UnityEngine.Resources.Load("Stages", typeof(UnityEngine.TextAsset));
        stagesData = levelFile.text;
        return stagesData;
    }



    /// <summary>
    /// Each stage's dirName picks a subfolder under Resources/Levels, and every asset there is cast
    /// to TextAsset, so the folder must hold only text assets. For example, dirName Stage1 with
    /// asset Level3 looks for data at SystemLevelData/Stage1/Level3.txt under persistent storage.
    /// </summary>
    public void GetSystemLevels(List<Stage> stages, out List<LevelData> levelData)
    {
        string levelsPath = "Levels";
        string levelDataPath = filePaths.GetSystemLevelDataPath();
        levelData = new List<LevelData>();

        UnityEngine.Object[] textFiles;
        for(int i = 0; i < stages.Count; i++)
        {
            string path = Path.Combine(levelsPath, stages[i].dirName);
            textFiles = UnityEngine.Resources.LoadAll(path);
            for (int j = 0; j < textFiles.Length; j++)
            {
                UnityEngine.TextAsset textFile = (UnityEngine.TextAsset)textFiles[j];
                LevelData data = new LevelData();                
                data.LevelText = textFile.text;

                // if a data file exists for the level, read it in; it is saved under the level's
                // file name, which keeps the .txt that the text asset's name leaves out.
                string fileName = textFile.name + ".txt";
                string userDataPath = Path.Combine(levelDataPath, stages[i].dirName);
                userDataPath = Path.Combine(userDataPath, fileName);
                // A missing data file leaves DataText empty, which later marks the level as having
                // no saved data.
                if (File.Exists(userDataPath))
                {
                    data.DataText = File.ReadAllText(userDataPath);
                }

                levelData.Add(data);
            }
        }
        
    }


    public void GetUserLevels(out List<LevelData> levelData)
    {
        
        levelData = new List<LevelData>();
        // Any failure, such as the UserLevels folder not existing yet, is caught and logged, and
        // files read before the failure stay in the list.
        try
        {
            string path = filePaths.GetUserLevelsPath();

            string levelDataPath = filePaths.GetUserLevelDataPath();

            string[] files = Directory.GetFiles(path, "*", SearchOption.TopDirectoryOnly);
            for (int i = 0; i < files.Length; i++)
            {
                LevelData data = new LevelData();
                data.LevelText = File.ReadAllText(files[i]);

                // if a data file exists for the level, read it in.
                string fileName = Path.GetFileName(files[i]);
                // The data file has the same name as the level file, extension included, under
                // UserLevelData.
                string userDataPath = Path.Combine(levelDataPath, fileName);
                if (File.Exists(userDataPath))
                {
                    data.DataText = File.ReadAllText(userDataPath);
                }

                levelData.Add(data);

            }
        }
        catch(Exception)
        {
            UnityEngine.Debug.Log("There are currently no user levels.");
        }

    }


    /// <summary>
    /// Replaces the whole file at FileSavePath, and the folder must already exist.
    /// </summary>
    public void SaveLevelToFile(LevelData levelData)
    {
        File.WriteAllText(levelData.FileSavePath, levelData.LevelText);
    }


    public void SaveLevelUserDataToFile(LevelData levelData)
    {
        File.WriteAllText(levelData.FileSavePath, levelData.DataText);
    }
}
