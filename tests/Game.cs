using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Vectrosity;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One start of the game through the Player, with a fresh persistent data folder unless
/// a test hands it the folder of an earlier start.</summary>
public sealed class Game
{
    readonly StringWriter output = new StringWriter();
    public readonly Player Player;
    public readonly string DataPath;

    public Game(bool mobile = false, bool editor = false, string dataPath = null)
    {
        DataPath = dataPath ?? Directory.CreateTempSubdirectory("game").FullName;
        Application.persistentDataPath = DataPath;
        Player = new Player(mobile, editor, output);
    }

    /// <summary>Runs the commands and gives what they printed.</summary>
    public string Do(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string command in commands) Player.Run(command);
        return output.ToString().Substring(start);
    }

    public static GameObject Find(string name) => GameObject.Find(name);

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>The world point at the centre of grid cell x, y.</summary>
    public static string Cell(int x, int y) => At(CellPoint(x, y));

    static Vector2 CellPoint(int x, int y) => new Vector2(-8.275f + 1.5f * x, 4.5f - 1.5f * y);

    public static string At(Vector2 p) => string.Format(CultureInfo.InvariantCulture, "{0} {1}", p.x, p.y);

    public static MirrorReflectionScript Beam => GameObject.FindGameObjectWithTag("Begin").GetComponent<MirrorReflectionScript>();

    /// <summary>The drawn beam's corner points: the emitter, then each point where it met something.</summary>
    public static Vector3[] BeamPoints => VectorLine.Lines.Last(l => l.name == "Line").points3.Where((p, i) => i == 0 || i % 2 == 1).ToArray();

    /// <summary>Holds a mouse button on a statue a few frames at a time until done() holds; like a
    /// careful player it clicks (resets) each ice trap that the beam is not on, before it fires.</summary>
    public bool TurnUntil(string at, Func<bool> done, int framesPerHold = 2, int button = 0)
    {
        for (int i = 0; i < 500 && !done(); i++)
        {
            Do($"hold {at} {framesPerHold} {button}");
            foreach (Vector2 trap in UnityEngine.Object.FindObjectsOfType<IceTrapScript>().Select(t => (Vector2)t.transform.position).ToList())
                if (Vector2.Distance(BeamPoints.Last(), trap) > 0.8f) Do($"click {At(trap)}");
        }
        return done();
    }

    /// <summary>Turns the emitter, then each mirror in turn, until the beam runs from statue to
    /// statue to the end, as a player would.</summary>
    public void Solve(params (int x, int y)[] mirrors)
    {
        GameObject start = GameObject.FindGameObjectWithTag("Begin");
        start.GetComponent<PositionScript>().GetPosition(out int sx, out int sy);
        string turning = Cell(sx, sy);
        for (int i = 0; i < mirrors.Length; i++)
        {
            Assert.True(AimAt(turning, i + 1, mirrors[i]), "the beam never pointed at mirror " + (i + 1));
            turning = Cell(mirrors[i].x, mirrors[i].y);
        }
        Vector2 end = GameObject.FindGameObjectWithTag("End").transform.position;
        Assert.True(AimAt(turning, mirrors.Length + 1, end, () => Beam.CanFinishLevel() && BeamPoints.Length == mirrors.Length + 2), "the beam never reached the end");
    }

    public bool AimAt(string turning, int k, (int x, int y) cell) => AimAt(turning, k, CellPoint(cell.x, cell.y));

    /// <summary>Turns the statue at turning, the short way round, until the beam's k-th stretch
    /// points at target (or until done).</summary>
    public bool AimAt(string turning, int k, Vector2 target, Func<bool> done = null)
    {
        done = done ?? (() => BeamPoints.Length > k && Aims(BeamPoints[k - 1], BeamPoints[k], target));
        int button = 0;
        if (BeamPoints.Length > k)
        {
            Vector2 from = BeamPoints[k - 1], along = (Vector2)BeamPoints[k] - from, wanted = target - from;
            button = along.x * wanted.y - along.y * wanted.x > 0 ? 1 : 0;
        }
        return TurnUntil(turning, done, k == 1 ? 3 : 2, button);
    }

    /// <summary>Whether the ray from a through b passes within 0.3 of target, ahead of a.</summary>
    static bool Aims(Vector2 a, Vector2 b, Vector2 target)
    {
        Vector2 dir = (b - a).normalized, toTarget = target - a;
        float along = Vector2.Dot(toTarget, dir);
        return along > 0 && (toTarget - dir * along).magnitude < 0.3f;
    }

    /// <summary>From the title: adventure, a stage, the entry-th level's play button.</summary>
    public string PlayStageLevel(string stage, int entry)
    {
        Do("scene TitleScreen");
        if (stage != "Entrance") UnlockStages();
        return Do("press Adventure", "press " + stage, "press PlayButton " + entry);
    }

    /// <summary>Gives the last level of every stage a trophy, as finishing it would.</summary>
    public static void UnlockStages()
    {
        LevelManager levels = Get<LevelManager>("AudioManager");
        foreach (Stage stage in levels.stages)
        {
            levels.currentStage = stage;
            levels.ChangeLevel(stage.levels.Last().name);
            levels.AssignCurrentLevelReward(1);
        }
        levels.currentStage = null;
    }

    /// <summary>In the level creator: names a new level and places each (button, cell) with a
    /// click, or a tap on a phone, then closes the panel so that the level is checked.</summary>
    public string Create(string name, params (string button, int x, int y)[] objects)
    {
        string said = Do("scene TitleScreen", "press LevelCreator", "type NameText " + name, "press NameButton");
        foreach ((string button, int x, int y) in objects)
            said += Do("press " + button, "press PanelToggle", Application.isMobilePlatform ? $"touch {Cell(x, y)} 1" : $"click {Cell(x, y)}", "press PanelToggle");
        return said;
    }

    /// <summary>Clicks the door and waits for it to rise and the completion screen to settle.</summary>
    public string OpenDoor() => Do("click 9.35 0", "wait 6");
}
