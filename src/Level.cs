using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;


/// <summary>
/// A level as stored in JSON. Members marked JsonIgnore are rebuilt at load time and never written
/// to the level file.
/// </summary>
public class Level
{
    public List<PersistentObject> persistentObjects;
    public string name;	
    public string fileName;

    public string stageName;
    public bool isBuiltInLevel;

    [JsonIgnore]
    public bool isLastLevelInStage;

    [JsonIgnore]
    public LevelUserData levelUserData;

    // the following property is not user saved to file and is used during development
    // to show whether the user data file exists.
    [JsonIgnore]
    public bool userDataIsOnDisk;

    [JsonIgnore]
    public int TrophiesAwarded
    {
        // The setter discards its value. Trophies change only through SetTrophiesAwarded.
        get { return levelUserData.trophies; }
        private set { }
    }


    public Level()
    {
        name = string.Empty;
        fileName = string.Empty;
        stageName = string.Empty;
        isBuiltInLevel = false;
        isLastLevelInStage = false;
        persistentObjects = new List<PersistentObject>();
        levelUserData = new LevelUserData();
    }

    // Use this method to update the in-game representation of a Level.
    public void SetTrophiesAwarded(int trophies)
    {
        this.levelUserData.trophies = trophies;
    }

    /// <summary>
    /// Renaming a level also empties its object list.
    /// </summary>
    public void SetName(string name)
    {
        this.name = name;
        Clear();
    }

    public void AddObject(PersistentObject obj)
    {
        persistentObjects.Add(obj);
    }

    /// <summary>
    /// Removes at most one object, the first found at the cell. If the cell is empty, this does
    /// nothing.
    /// </summary>
    public void RemoveObject(int x, int y)
    {
        PersistentObject obj = persistentObjects.Find(ob => ob.x == x && ob.y == y);
        if(obj != null)
        {
            persistentObjects.Remove(obj);
        }
    }

    public void Clear()
    {
        persistentObjects.Clear();
    }
}



public class LevelUserData
{
    public int trophies;

    public LevelUserData()
    {
        trophies = 0;
    }
}
