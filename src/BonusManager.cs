/*
 * Runs a one-shot bonus button that applies either a fuel item (whichOne 0) or a repair item
 * (whichOne 1). UsingBonusItem acts only when enableState is 2, then moves the state to 3 so later
 * presses do nothing. Initialize shows the button again and sets the state back to 1.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BonusManager : MonoBehaviour
{
    public GameObject[] bonusItem;
    public BonusItem fuelItemApply;
    public BonusItem healthItemApply;
    public GameObject bonusButton;
    public Image buttonImage;
    public GameManager gameManager;
    public int whichOne;
    public int enableState;

    private Color buttonInitColor;


    void Start()
    {
        buttonInitColor = buttonImage.color;

        enableState = 1;
    }

    public void Initialize()
    {
        buttonImage.DOFade(0.5f, 0);

        bonusButton.SetActive(true);
        bonusItem[0].SetActive(false);
        bonusItem[1].SetActive(false);

        buttonImage.color = buttonInitColor;

        enableState = 1;
    }

    public void UsingBonusItem()
    {
        if (enableState == 2 && !gameManager.finishGame)
        {
            enableState = 3;
            if (whichOne == 0)
            {
                bonusItem[0].transform.DOKill();
                fuelItemApply.ApplyFuel();

                bonusItem[0].SetActive(false);
                bonusItem[1].SetActive(false);
            }
            else if (whichOne == 1)
            {
                bonusItem[1].transform.DOKill();
                healthItemApply.ApplyRepair();

                bonusItem[0].SetActive(false);
                bonusItem[1].SetActive(false);
            }

            // Zero-duration fade whose completion callback hides the button.
            buttonImage.DOFade(0.5f, 0).OnComplete(PutOff);
        }
    }

    private void PutOff()
    {
        bonusButton.SetActive(false);
    }


}
