/*
 * Keeps one PlayerData in memory and moves it to and from a cloud saved game through EasyMobile's
 * GameServices.SavedGames, as BinaryFormatter bytes. Start brings up the runtime and game services
 * when the device has a network, then opens the save named saveName. The open callback stores the
 * handle in mySavedGame, and every read and write depends on it. SaveGame and LoadGame act at once
 * when that handle is open. Otherwise they start a coroutine that calls OpenSavedGame every second
 * until the handle is open, then calls them again. Deserialize uses a binder that accepts only the
 * requested type's name.
 */
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using EasyMobile;
using System;


public class DataController : MonoBehaviour
{
    [Tooltip("Check to enable manual conflict resolution. The implemented policy is pick the saved game with biggest stored value.")]
    public bool resolveConflictsManually;

    public PlayerData playerData;

    /// <summary>
    /// Set by the open, write and read callbacks; while it is null or not open, saves and loads go
    /// through the retry coroutines.
    /// </summary>
    private SavedGame mySavedGame;

    /// <summary>
    /// Set only by LoadSavedGame once both RuntimeManager and GameServices report initialized, and
    /// never reset.
    /// </summary>
    private bool initReady = false;

    /// <summary>
    /// Name given to every open call, so changing it points all reads and writes at a different
    /// saved game.
    /// </summary>
    public string saveName = "MY_SAVE_GAME";

    void Awake()
    {
        // Gives playerData default values before any load can replace it, so SaveGame always has
        // an object to serialize.
        playerData = new PlayerData();
    }

    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(gameObject);

        // With no carrier or LAN connection nothing is initialized here; Init stays public for a
        // later call.
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork
                || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            Init();
        }
    }

    public void Init()
    {
        if (!RuntimeManager.IsInitialized())
        {
            // The runtime is brought up before the coroutine polls GameServices.
            RuntimeManager.Init();
        }

        StartCoroutine(TryInitialize());
    }

    public void SaveGame()
    {
        if (mySavedGame != null && mySavedGame.IsOpen)
        {
            WriteSavedGame(mySavedGame, ObjectToByteArraySerialize(playerData));
        }
        else
        {
            StartCoroutine(OpenAndSave());
        }
    }

    public void LoadGame()
    {
        if (mySavedGame != null && mySavedGame.IsOpen)
        {
            ReadSavedGame(mySavedGame);
        }
        else
        {
            StartCoroutine(OpenAndLoad());
        }
    }

    /// <summary>
    /// Deletes the current save and resets playerData to the field defaults. SaveGame then writes
    /// those defaults through the handle if it still reports open, or else after reopening
    /// saveName.
    /// </summary>
    public void DeleteSavecGame()
    {
        GameServices.SavedGames.DeleteSavedGame(mySavedGame);

        playerData = null;

        playerData = new PlayerData();

        SaveGame();
    }


    private void OpenSavedGame()
    {
        GameServices.SavedGames.OpenWithAutomaticConflictResolution(saveName,
                                                                    OpenSavedGameCallback);
    }


    private void OpenSavedGameCallback(SavedGame savedGame, string error)
    {
        // Stores the handle as given; the retry loops test both null and IsOpen, so a failed open
        // just leads to another attempt on their next pass.
        mySavedGame = savedGame;
    }

    private void WriteSavedGame(SavedGame savedGame, byte[] data)
    {
        // With a closed handle the call does nothing.
        if (savedGame.IsOpen)
        {
            GameServices.SavedGames.WriteSavedGameData(savedGame,
                                                       data,
                                                       (updatedSavedGame, error) =>
                                                       {
                                                           // A failed write opens the save again and
                                                           // writes the current playerData once it is open.
                                                           if (string.IsNullOrEmpty(error))
                                                           {
                                                               // Keeps the handle returned by the write so later
                                                               // calls use the updated one.
                                                               mySavedGame = updatedSavedGame;
                                                           }
                                                           else
                                                           {
                                                               mySavedGame = null;
                                                               StartCoroutine(OpenAndSave());
                                                           }
                                                       });
        }
    }

    private void ReadSavedGame(SavedGame savedGame)
    {
        if (savedGame.IsOpen)
        {
            GameServices.SavedGames.ReadSavedGameData(savedGame,
                                                      (game, data, error) =>
                                                      {
                                                          // An error or an empty byte array, as from a save
                                                          // never written, leaves the current playerData in
                                                          // place.
                                                          if (string.IsNullOrEmpty(error) && data.Length > 0)
                                                          {
                                                              playerData = Deserialize<PlayerData>(data);
                                                              mySavedGame = game;
                                                          }
                                                      });
        }
    }

    public static byte[] ObjectToByteArraySerialize(PlayerData data)
    {
        using (var ms = new MemoryStream())
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(ms, data);
            ms.Flush();
            ms.Position = 0;
            // ToArray returns every byte written, whatever Position is.
            return ms.ToArray();
        }
    }

    public static T Deserialize<T>(byte[] byteData)
    {
        using (var m = new MemoryStream(byteData))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder restricts the types the stream may name, so only T itself is accepted by
            // name.
            bf.Binder = new SaveDataBinder(typeof(T));
            m.Seek(0, SeekOrigin.Begin);
            return (T)bf.Deserialize(m);
        }
    }

    private sealed class SaveDataBinder : SerializationBinder
    {
        private readonly Type allowedType;

        public SaveDataBinder(Type allowedType)
        {
            this.allowedType = allowedType;
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            // Only the full type name is compared; the assembly name is ignored. Any other name
            // throws, and the exception leaves Deserialize and the read callback.
            if (typeName == allowedType.FullName)
            {
                return allowedType;
            }

            throw new SerializationException("Unexpected type in saved game: " + typeName);
        }
    }

    IEnumerator TryInitialize()
    {
        while (!GameServices.IsInitialized())
        {
            if (!GameServices.IsInitialized())
            {
                GameServices.Init();
            }

            // GameServices.Init is retried every two seconds until it reports initialized; only
            // then is the save opened.
            yield return new WaitForSeconds(2f);
        }

        OpenSavedGame();
    }
    public IEnumerator OpenAndSave()
    {
        while (mySavedGame == null || !mySavedGame.IsOpen)
        {
            OpenSavedGame();
            yield return new WaitForSeconds(1f);
        }

        SaveGame();
    }
    IEnumerator OpenAndLoad()
    {
        while (mySavedGame == null || !mySavedGame.IsOpen)
        {
            OpenSavedGame();
            yield return new WaitForSeconds(1f);
        }

        LoadGame();

    }

    /// <summary>
    /// Initializes both services and waits until the save is open, but reads no data. playerData
    /// changes only after a later LoadGame.
    /// </summary>
    public IEnumerator LoadSavedGame()
    {
        while (!initReady)
        {
            if (!RuntimeManager.IsInitialized())
            {
                RuntimeManager.Init();
            }

            if (!GameServices.IsInitialized())
            {
                GameServices.Init();
            }

            if (RuntimeManager.IsInitialized() && GameServices.IsInitialized())
            {
                initReady = true;
            }

            yield return new WaitForSeconds(0.8f);

        }

        while (mySavedGame == null || !mySavedGame.IsOpen)
        {
            OpenSavedGame();
            yield return new WaitForSeconds(1f);
        }


    }

}
