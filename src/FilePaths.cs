/*
 * Builds the folders where levels and their data live. The user levels, system level data and user
 * level data paths sit under Application.persistentDataPath. The system levels path exists only
 * inside the editor.
 */
using System;
using UnityEngine;
using System.Reflection;
using System.IO;

public class FilePaths
{
    public FilePaths()
	{

	}

    public string GetSystemLevelsPath()
    {
        string path = string.Empty;

        // Outside the editor this stays empty. In the editor it goes two folders up from the
        // running assembly's folder, then into Assets/Resources/Levels.
        if (Application.isEditor)
        {
            var dir = Assembly.GetExecutingAssembly().CodeBase;
            var uriBuilder = new UriBuilder(dir);
            var p = Uri.UnescapeDataString(uriBuilder.Path);
            var projectPath = Path.GetFullPath(new Uri(Path.Combine(Path.GetDirectoryName(p), "../../Assets/Resources")).AbsolutePath);
            path = Path.Combine(projectPath, "Levels");
        }
        return path;
    }

    public string GetUserLevelsPath()
    {
        return Path.Combine(Application.persistentDataPath, "UserLevels");
    }


    public string GetSystemLevelDataPath()
    {
        return Path.Combine(Application.persistentDataPath, "SystemLevelData");
    }


    public string GetUserLevelDataPath()
    {
        return Path.Combine(Application.persistentDataPath, "UserLevelData");
    }

}
