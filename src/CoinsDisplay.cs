/*
 * Shows the player's coin total in the attached Text, set at Start and refreshed on every
 * CurrencyManager coin-change event.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsDisplay : MonoBehaviour 
{
    Text text;

    void Start()
    {
        text = GetComponent<Text>();

        CurrencyManager.Instance.OnCoinsChange += HandleCoinsChange;
        text.text = CurrencyManager.Instance.coinsValue.ToString();
    }

    void HandleCoinsChange (int coinsValue)
    {
        text.text = coinsValue.ToString();
    }
}
