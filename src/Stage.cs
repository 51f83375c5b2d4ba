/*
 * A level group, where dirName names its folder and levels is filled after loading, never from
 * JSON.
 */
using System.Collections.Generic;
using UnityEngine;

using Newtonsoft.Json;

public class Stage
{
    public string name;
    public string dirName;

    [JsonIgnore]
    public List<Level> levels;

    public Stage()
    {
        name = string.Empty;
        dirName = string.Empty;
        levels = new List<Level>();
    }
}
