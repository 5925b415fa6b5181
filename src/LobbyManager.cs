using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the saved gems, boosters and chests in the lobby, and keeps the gem balances the shops
/// change.
/// </summary>
public class LobbyManager : MonoBehaviour
{
    public bool testMode;

    [Header("Amount")]
    public int rubyAmount;
    public int sapphireAmount;
    public int treasureRemains;

    [Header("UI")]
    public GameObject header;
    public Text ruby;
    public Text sapphire;
    public Text treasureRemainText;
    public Text doublerBoostRemainText;
    public Text chargingBoostRemainText;
    public Text upgradeHealthText;
    public Text upgradeFuelTankText;
    public Text upgradeBoostText;

    [Header("Panel")]
    public GameObject tutorial;
    public GameObject tutorialConfirm;
    public GameObject initialize;
    public GameObject getStarHelp;
    public GameObject tutorialHasCompleted;
    public GameObject selectDifficulty;

    private DataController dataController;

    void Start()
    {
        // A lobby opened from a paused round starts at normal speed, as the Game scene does.
        Time.timeScale = 1f;
        dataController = GameObject.FindWithTag("DataController").GetComponent<DataController>();

        rubyAmount = dataController.playerData.rubyAmount;
        sapphireAmount = dataController.playerData.sapphireAmount;
        treasureRemains = dataController.playerData.treasureAmount;

        ruby.text = rubyAmount.ToString();
        sapphire.text = sapphireAmount.ToString();
        treasureRemainText.text = treasureRemains.ToString();
        doublerBoostRemainText.text = dataController.playerData.DoublerBoost.ToString();
        chargingBoostRemainText.text = dataController.playerData.chargingBoost.ToString();

        LoadPlayerAbility();
    }

    public void UsingRuby(int amount)
    {
        rubyAmount -= amount;
        GetSetRubySapphire();
    }

    public void UsingSapphire(int amount)
    {
        sapphireAmount -= amount;
        GetSetRubySapphire();
    }

    /// <summary>
    /// Puts both balances into the player data and the labels, and saves the player data.
    /// </summary>
    public void GetSetRubySapphire()
    {
        dataController.playerData.rubyAmount = rubyAmount;
        dataController.playerData.sapphireAmount = sapphireAmount;

        ruby.text = rubyAmount.ToString();
        sapphire.text = sapphireAmount.ToString();

        dataController.SaveGame();
    }

    public void SelectCharacter(int num)
    {
        dataController.playerData.characterSelection = num;
    }

    /// <summary>
    /// Shows the saved upgrades; the caller saves.
    /// </summary>
    public void LoadPlayerAbility()
    {
        upgradeHealthText.text = dataController.playerData.upgradeHealth.ToString();
        upgradeFuelTankText.text = dataController.playerData.upgradeFuelTank.ToString();
        upgradeBoostText.text = dataController.playerData.upgradeBoost.ToString();
    }

    /// <summary>
    /// Adds doubler boosters, shows the count and saves it.
    /// </summary>
    public void SetBoosterRemains(int amount)
    {
        dataController.playerData.DoublerBoost += amount;
        doublerBoostRemainText.text = dataController.playerData.DoublerBoost.ToString();
        dataController.SaveGame();
    }
}
