/*
 * Drives the sale UI. ShowSaleButton reads the first SaleConfig from StoreSaleController and hides
 * itself when there is none or when the purchase manager does not know its SKU; otherwise it
 * refreshes a countdown every second. TimedSaleButton adds a root that is shown for a limited time
 * outside a new game, and a button handler that opens the shop at the coins section.
 * SalePanelShower counts checks under a cooldown and a cap.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace GALMEZA.StoreSale.UI
{
    public class SalePanelShower : MonoBehaviour
    {
        /// <summary>
        /// Static, so the count is shared by every instance and keeps its value across scene loads.
        /// </summary>
        static int _showCount;
        private const int MAX_SHOW_COUNT = 3;
        [SerializeField]
        private GameObject _marketPanel;
        private DateTime _lastShowDate = DateTime.Now;
        private double _cooldown = 3.0;

        public void Check()
        {
            // The check runs 0.1 seconds later through Invoke by method name, so renaming
            // CheckInternal stops it without any compile error.
            this.Invoke("CheckInternal", 0.1f);
        }

        private void CheckInternal()
        {
            if (this._marketPanel.activeInHierarchy)
                return;
            if (_showCount >= MAX_SHOW_COUNT)
                return;
            // The first count needs more than three minutes to pass since this component was
            // created, because _lastShowDate starts at that time.
            if ((DateTime.Now - _lastShowDate).TotalMinutes > this._cooldown)
            {
                _showCount += 1;
                this._lastShowDate = DateTime.Now;
            }
        }
    }

    public class ShowSaleButton : MonoBehaviour
    {
        [SerializeField]
        private GameObject _view;
        [SerializeField]
        private RectTransform _contentRoot;
        protected SaleConfig _config;
        protected StoreSaleController _saleController;
        [SerializeField]
        private Text _timer;
        [SerializeField]
        private bool _enableIfConfigAvailable;

        private void Awake()
        {
            // Subscribing before SetupButton means that a config arriving later runs the setup
            // again through OnConfigLoadedHandler.
            StoreSaleController.Instance.OnLoadedConfig += this.OnConfigLoadedHandler;
            this._saleController = StoreSaleController.Instance;
            this.SetupButton();
        }

        private void SetupButton()
        {
            this._config = this._saleController.GetFistConfig();
            if (this._config == null || UM_InAppPurchaseManager.GetProductById(this._config.SKU) == null)
            {
                this.gameObject.SetActive(false);
                return;
            }

            // CheckTime runs at once and then again every second.
            this.InvokeRepeating("CheckTime", 0f, 1f);
        }

        private void OnDestroy()
        {
            StoreSaleController.Instance.OnLoadedConfig -= this.OnConfigLoadedHandler;
        }

        private void CheckTime()
        {
            // A sale that has ended or not yet started hides the object; a running one re-enables
            // it only when _enableIfConfigAvailable is set.
            if(!this._config.IsAvailable())
            {
                this.gameObject.SetActive(false);
            }
            else
            {
                if(this._enableIfConfigAvailable)
                {
                    if(!this.gameObject.activeSelf)
                    {
                        this.gameObject.SetActive(true);
                    }
                }
            }
            this._timer.text = this._config.GetTimer();
        }

        public virtual void BtnShow()
        {
            _view.SetActive(true);
            // Moves the content root back to its local origin each time the view opens.
            this._contentRoot.localPosition = Vector2.zero;
        }


        protected virtual void OnConfigLoadedHandler(SaleConfigStorage storage)
        {
            this.SetupButton();
        }

    }


    public class TimedSaleButton : ShowSaleButton
    {
        [SerializeField]
        private GameObject _buttonRoot;

        [SerializeField]
        private Button _backpackButton;

        [SerializeField]
        private Button _storeButton;

        [SerializeField]
        private float _showTimeInSeconds = 60f;


        [SerializeField]
        private Game.UI.Shop.ShopMenuUIController _shopMenuUiController;

        private IEnumerator _showButton;

        public void ShowButton()
        {
            if (this._config == null || UM_InAppPurchaseManager.GetProductById(this._config.SKU) == null)
            {
                return;
            }
            if (!this._config.IsAvailable())
                return;

            this._buttonRoot.SetActive(true);

            // Stopping the previous coroutine restarts the countdown, so each call keeps the root
            // visible for the full _showTimeInSeconds.
            if (this._showButton != null)
                this.StopCoroutine(this._showButton);
            this._showButton = this.ShowButtonCoroutine();
            this.StartCoroutine(this._showButton);
        }

        private IEnumerator ShowButtonCoroutine()
        {
            yield return new WaitForSeconds(this._showTimeInSeconds);
            this._buttonRoot.SetActive(false);
        }

        private void Start()
        {
            // _config comes from SetupButton; when it or its product is missing, the timed root
            // stays hidden.
            if (this._config == null || UM_InAppPurchaseManager.GetProductById(this._config.SKU) == null)
            {
                this._buttonRoot.SetActive(false);
                return;
            }

            if (!GlobalGameManager.IsNewGame)
            {
                this.ShowButton();
            }
            else
            {
                this._buttonRoot.SetActive(false);
            }
        }

        public override void BtnShow()
        {
            // The backpack button is clicked before the store button; then the shop scrolls to the
            // coins header and the timed root hides.
            this._backpackButton.onClick.Invoke();
            this._storeButton.onClick.Invoke();
            this._shopMenuUiController.ScrollToHeader(_shopMenuUiController.CoinsContentView);
            this._buttonRoot.SetActive(false);
        }
    }
}
