/*
 * Keeps a Text showing one currency's balance and opens the shop menu. OnEnable shows the current
 * value and then subscribes to Wallet.OnCurrencyChanged, and OnDisable unsubscribes, so a hidden
 * label does no updates.
 */
using UnityEngine;
using UnityEngine.UI;
using GALMEZA.Game.UI;
using GALMEZA.Game.UI.Shop;

public class WalletUIController : MonoBehaviour
{
    [SerializeField]
    private Text _currencyText;
    [SerializeField]
    private string _currentCurrency = Wallet.GOLD_PREFS_NAME;

    public void OnEnable()
    {
        UpdateCurrency(_currentCurrency);
        Wallet.OnCurrencyChanged += UpdateCurrency;
    }

    public void OnDisable()
    {
        Wallet.OnCurrencyChanged -= UpdateCurrency;
    }

    public void UpdateCurrency(string currencyCode)
    {
        // Events for other currencies are ignored. The value is read again from Wallet, not passed
        // in.
        if (_currencyText && currencyCode == _currentCurrency)
        {
            _currencyText.text = Wallet.GetCurrency(_currentCurrency).ToString();
        }
    }

    void Reset()
    {
        // Prefers a Text on this object and falls back to the first one in its children.
        if (!_currencyText)
            _currencyText = GetComponent<Text>();

        if (!_currencyText)
            _currencyText = GetComponentInChildren<Text>();
    }

    public void AddValue()
    {
    }

    public void OpenShop()
    {
        // Shows the player canvas, then the shop menu inside it, then builds the shop slots, in
        // that order.
        GameUIManager.Instance.SetActiveController<PlayerCanvasUIController>(true)
            .SetActiveController<ShopMenuUIController>(true)
            .CreateShopSlots();
    }
}
