// The shared start of every test: a clean engine world, a fresh data folder, the scenes of
// example/Scenes.cs, and short ways into them the way the game goes (title, lobby, round).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using DG.Tweening;
using EasyMobile;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
    static bool s_Registered;
    readonly TextWriter m_Out = Console.Out, m_Error = Console.Error;
    readonly StringWriter m_Exceptions = new StringWriter();
    // Everything the stand-ins and Debug.Log print during the test.
    protected readonly StringWriter Log = new StringWriter();
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected World()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (!s_Registered) Scenes.Register();
        s_Registered = true;
        Host.persistentDataPath = Folder;
        Clear();
        Console.SetOut(Log);
        Console.SetError(m_Exceptions);
    }

    public void Dispose()
    {
        Console.SetOut(m_Out);
        Console.SetError(m_Error);
        int exceptions = Host.exceptionCount;
        Clear();
        try { Directory.Delete(Folder, true); } catch (IOException) { }
        // A script that throws in a frame is a fault even when the test's checks pass.
        Assert.True(exceptions == 0, m_Exceptions.ToString());
    }

    /// <summary>
    /// As on a fresh launch of the program: the data folder is kept.
    /// </summary>
    static void Clear()
    {
        DOTween.KillAll();
        Host.Reset();
        GameServices.Reset();
        RuntimeManager.Reset();
        Advertisement.Reset();
        Advertising.Reset();
        Host.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        UnityEngine.Random.InitState(7);
    }

    protected static void Offline(bool off = true)
    {
        Host.internetReachability = off ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    protected static void Run(float seconds) => Host.Run(seconds);

    /// <summary>Presses buttons one a frame, as a player does.</summary>
    protected static void Press(params Action[] buttons)
    {
        foreach (Action button in buttons)
        {
            button();
            Host.Step();
        }
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>The active object of that name, else null.</summary>
    protected static GameObject Obj(string name) => Host.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

    protected static bool Shown(GameObject go) => go.activeInHierarchy;

    protected static bool Shown(Component c) => c.gameObject.activeInHierarchy;

    protected static DataController Controller => GameObject.FindWithTag("DataController").GetComponent<DataController>();

    protected static PlayerData Data => Controller.playerData;

    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    /// <summary>The player data in the saved-games file, as the next launch reads it.</summary>
    protected PlayerData Saved()
    {
        byte[] bytes = File.ReadAllBytes(Path.Combine(Folder, "SavedGames", "MY_SAVE_GAME.sav"));
        return bytes.Length == 0 ? null : DataController.Deserialize<PlayerData>(bytes);
    }

    /// <summary>Ends the program and starts it again on the same data folder, at the title.</summary>
    protected IntroManager Relaunch()
    {
        Clear();
        return Title();
    }

    protected static IntroManager Title()
    {
        Host.LoadScene("Intro");
        Host.Step();
        return Find<IntroManager>();
    }

    /// <summary>The lobby, from the title's LobbyButton; data sets up the player first.</summary>
    protected static StoreManager Lobby(Action<PlayerData> data = null)
    {
        IntroManager intro = Title();
        data?.Invoke(Data);
        intro.LobbyButton();
        Host.Step();
        Host.Step();
        Assert.Equal("Lobby", Scene);
        return Find<StoreManager>();
    }

    /// <summary>A round, from the title's Start and difficulty buttons.</summary>
    protected static GameManager Round(bool hard = false, bool tutorial = false, Action<PlayerData> data = null)
    {
        if (!tutorial) PlayerPrefsX.SetBool("TutorialSkip", true);
        IntroManager intro = Title();
        data?.Invoke(Data);
        intro.GameStartButton();
        Host.Step();
        intro.ChooseDifficulty(hard ? 1 : 0);
        Host.Step();
        Host.Step();
        Assert.Equal("Game", Scene);
        return Find<GameManager>();
    }

    /// <summary>A round where the countdown is over and the plane is under control.</summary>
    protected static GameManager Flying(Action<PlayerData> data = null)
    {
        GameManager game = Round(data: data);
        Run(4.5f);
        Assert.True(game.playerControl.activeControl);
        return game;
    }

    protected static GameObject Player => GameObject.FindWithTag("Player");

    protected static PlayerHealth Health => Player.GetComponent<PlayerHealth>();

    /// <summary>Moves the plane to z (x kept) instead of flying all the way.</summary>
    protected static void MoveTo(float z, float x = float.NaN)
    {
        Vector3 p = Player.transform.position;
        Player.transform.position = new Vector3(float.IsNaN(x) ? p.x : x, p.y, z);
    }

    /// <summary>Takes a pooled object and puts it dz ahead of the plane: pickups level with it, hazards at their own height.</summary>
    protected static GameObject Place(string name, float dz, bool obstacle = false)
    {
        GameObject pool = GameObject.FindWithTag("ObjectPool");
        GameObject go = obstacle ? ObstaclePool.Instance.PopFromPool(name, pool.transform) : ObjectPool.Instance.PopFromPool(name, pool.transform);
        Vector3 p = Player.transform.position;
        go.transform.position = new Vector3(p.x, obstacle ? go.transform.position.y : p.y, p.z + dz);
        go.SetActive(true);
        return go;
    }

    /// <summary>Runs frames until the condition holds, at most the given seconds; true if it did.</summary>
    protected static bool RunUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++) Host.Step();
        return done();
    }
}
