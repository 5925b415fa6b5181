/*
 * Holds serializable data classes. GameData has no fields. PlayerData holds every value
 * DataController writes to the cloud save as one binary blob. A new PlayerData, as created in
 * Awake or after a delete, starts from the initializers here.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class GameData
{

}


[System.Serializable]
public class PlayerData
{
    public int health = 100;
    public int fuelTank = 100;
    public int boostSpeed = 50;


    /// <summary>
    /// Header attributes only group fields in the Inspector; they do not affect what
    /// BinaryFormatter writes.
    /// </summary>
    [Header("Player Stats")]
    public int delivery;
    public int flightDist;
    public int deadTime;

    public int upgradeHealth;
    public int upgradeFuelTank;
    public int upgradeBoost;

    public int characterHealth;
    public int characterFuelTank;
    public int characterBoost;
   
    [Header("Player Information")]
    public int rubyAmount;
    public int sapphireAmount;
    public int characterSelection ;
    public int colorSelection;

    [Header("Payment")]
    public int DoublerBoost;
    public bool removeAd;
    public bool tutorialComplete;

    public int newbie;
    public int demoInt;
    public int chargingBoost;
    public int treasureAmount;

    /// <summary>
    /// Twelve entries, with only index 0 true; PlaneColor has ten, also with only index 0 true.
    /// </summary>
    public bool[] CharacterModel = { true, false, false,false, false, false, false, false, false, false, false, false };
    public bool[] PlaneColor = { true, false, false,false, false, false, false, false, false, false };

    /// <summary>
    /// Both arrays have five entries, starting at 0 and false.
    /// </summary>
    public int[] levelStar = new int[5];
    public bool[] rewarded = new bool[5];

    [Header("ETC")]
    public bool vibration = true;

}
