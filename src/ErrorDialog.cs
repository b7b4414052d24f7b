/*
 * Shows a single modal message panel, used both for errors and for yes/no prompts, that lives in
 * the additively loaded "ErrorScene". The dialog registers itself in Awake. CreateInstance loads
 * the scene asynchronously through a caller's coroutine, while Instance searches the loaded
 * objects or loads the scene synchronously. SetError localizes a title and message, wires the
 * close and optional action buttons, and shows the panel; the ErrorType overload also shows the
 * store button for money-related types, which leads to Btn_visitStore.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class ErrorDialog : MonoBehaviour
{
    public enum ErrorType
    {
        CantSleep,
        CraftFail,
        Fishing,
        NotEnoughtMoney,
        CantPlace,
        EmptyCraftRecepie,
        HookLosed,
        VideoFailed,
        ShopSure,
        CraftSkip,
        RewardNotReady,
        IslandLoad,
        ServicesNotConnected,
        NotEnoughtCrystalls,
    }

    [SerializeField]
	static ErrorDialog _instance;
	/// <summary>
	/// Holds the running load coroutine from CreateInstance until Creating finishes, and is null at
	/// all other times.
	/// </summary>
	static IEnumerator _enumerator;
	[SerializeField]
	Text _titleText;
	[SerializeField]
	Text _messageText;

	[SerializeField]
	GameObject panel;
	[SerializeField]
	GameObject ActionButton;
	[SerializeField]
	GameObject CloseButton;
    [SerializeField]
    GameObject StoreButton;

	#region static
	static UnityAction yg;
	#endregion

	/// <summary>
	/// Keys double as localization keys.
	/// </summary>
	Dictionary<ErrorType, string> errorString = new Dictionary<ErrorType, string>() {
		{ErrorType.CantSleep, "You can sleep only at night."},
		{ErrorType.Fishing, "You can't go fishing here."},
		{ErrorType.NotEnoughtMoney, "Not enough money!"},
		{ErrorType.CantPlace, "This object should be combined!"},
		{ErrorType.CraftFail, "Not enough resources! Do you wanna get it? Ads will be shown!"},
		{ErrorType.EmptyCraftRecepie, "Select what you want to craft."},
		{ErrorType.HookLosed, "Fishing failed. You lost a hook."},
		{ErrorType.VideoFailed, "Video failed to load."},
		{ErrorType.ShopSure, "Are you sure you want to buy this?"},
        { ErrorType.CraftSkip, "Are you sure you want to spend 5 GOLD to skip?"},
        { ErrorType.RewardNotReady, "Reward video not yet available."},
        { ErrorType.IslandLoad, "Island was loaded."},
        { ErrorType.ServicesNotConnected, "Connect with your Google Play Services account to be able to make purchases."},
        { ErrorType.NotEnoughtCrystalls, "Not enough crystals!"}
	};

    /// <summary>
    /// Error types whose dialog also shows the store button: both currency shortfalls, a failed
    /// craft and a paid craft skip.
    /// </summary>
    List<ErrorType> _showWithStore = new List<ErrorType>() { ErrorType.NotEnoughtMoney, ErrorType.CraftFail, ErrorType.CraftSkip, ErrorType.NotEnoughtCrystalls };

	/// <summary>
	/// Default close handler, used when no cancel action is passed; it hides the panel through the
	/// static Instance rather than through this object.
	/// </summary>
	UnityAction _closePanelAction = new UnityAction(() => { Instance.SetActive(false); });

	#region statics
	public static bool HasInstance
	{
		get {
			return _instance != null;
		}
	}

	/// <summary>
	/// Creates the instance.
	/// </summary>
	/// <param name="hand">Hand.</param>
	/// <param name="onComplete">On complete.</param>
	public static void CreateInstance(MonoBehaviour hand, Action onComplete = null)
	{
		// The _enumerator check keeps a second caller from starting another scene load while the
		// first is still in progress. _enumerator is reset once the load is done, so the scene is
		// loaded again after a scene change has unloaded it.
		if (!HasInstance)
		{
			if (_enumerator == null)
			{
				_enumerator = Creating(onComplete);
				hand.StartCoroutine(_enumerator);
			}
		}
	}
	/// <summary>
	/// Loads the error scene and calls onComplete.
	/// </summary>
	/// <param name="onComplete">On complete.</param>
	static IEnumerator Creating(Action onComplete)
	{
		// Additive mode keeps the scenes already open; the dialog's Awake then sets _instance.
		AsyncOperation operation = SceneManager.LoadSceneAsync("ErrorScene", LoadSceneMode.Additive);
		yield return operation;
		_enumerator = null;

		if (onComplete != null)
		{
			onComplete();
		}
	}
	#endregion
	/// <summary>
	/// Resolves the dialog in three steps: the cached reference, then a search of loaded objects,
	/// then a synchronous additive load of "ErrorScene" followed by a second search.
	/// </summary>
	public static ErrorDialog Instance
	{
		get {
			if (_instance == null)
			{
				_instance = (FindObjectOfType(typeof(ErrorDialog)) as ErrorDialog);
			}

			if (_instance == null)
			{
				Debug.Log("Error Dialog Not Found Loading Scene");
				SceneManager.LoadScene("ErrorScene", LoadSceneMode.Additive);
				_instance = (FindObjectOfType(typeof(ErrorDialog)) as ErrorDialog);
			}

			return _instance;
		}
	}

	#region init
	void Awake()
	{
		_instance = this;
	}
	#endregion

    

	/// <summary>
	/// Title and message each go through Localization.GetValueWithinCategory with the "Error."
	/// category before they are shown. The close button always appears, the action button only when
	/// an action is given, and the store button is always hidden here.
	/// </summary>
	public void SetError(string title, string message, UnityAction action = null, UnityAction canselAction = null)
	{
		message = Localization.GetValueWithinCategory("Error.", message);
		title = Localization.GetValueWithinCategory("Error.", title);
		// Listeners are cleared first so that repeated calls do not stack handlers from earlier
		// errors on the same button.
		RemoveListeners(CloseButton);
		CloseButton.SetActive (true);
		CloseButton.GetComponent<Button>().onClick.AddListener(canselAction ?? _closePanelAction);
		_messageText.text = message;
		_titleText.text = title;
		// With no action the button is hidden, so its old listeners stay attached but cannot be
		// clicked.
		if(action != null)
		{
			RemoveListeners(ActionButton);
			ActionButton.SetActive(true);
			ActionButton.GetComponent<Button>().onClick.AddListener(action);
		}
		else
		{
			ActionButton.SetActive(false);
		}
        if (StoreButton != null)
        {
            StoreButton.SetActive(false);
        }
		SetActive(true);
	}

    /// <summary>
    /// The message comes from errorString and the title key is the enum name; for example,
    /// ErrorType.CantSleep gives the title key "CantSleep" and the message "You can sleep only at
    /// night."
    /// </summary>
    public void SetError(ErrorType error, UnityAction action = null, UnityAction canselAction = null)
	{
		string errorText;
		errorString.TryGetValue(error, out errorText);
		// Every named ErrorType has an entry, so this is reached only for an int cast outside the
		// enum; the dialog still opens, and a null message is passed on.
		if(string.IsNullOrEmpty(errorText))
		{
			Debug.LogError("Cant Get Text By ErrorType: " + error.ToString());
		}
		SetError(error.ToString(), errorText, action, canselAction);
        // Runs after the string overload, which always hides the store button, so this line
        // decides the button's final state.
        if (StoreButton != null)
        {
            StoreButton.SetActive(_showWithStore.Contains(error));
        }
	}

    public ErrorDialog SetStoreButton(bool isActive)
    {
        if (StoreButton != null)
        {
            StoreButton.SetActive(isActive);
        }
        return this;
    }
        

	void RemoveListeners(GameObject go)
	{
		go.GetComponent<Button>().onClick.RemoveAllListeners();
	}

	public void SetActive(bool state)
	{
		panel.SetActive(state);
	}

    /// <summary>
    /// Does nothing when no game UI manager exists. Otherwise it opens the player canvas, then the
    /// shop menu, fills the shop slots and hides this panel.
    /// </summary>
    public void Btn_visitStore()
    {
        if (!GALMEZA.Game.UI.GameUIManager.Instance)
        {
            return;
        }
        GALMEZA.Game.UI.GameUIManager.Instance
            .SetActiveController<GALMEZA.Game.UI.PlayerCanvasUIController>(true)
            .SetActiveController<GALMEZA.Game.UI.Shop.ShopMenuUIController>(true)
            .CreateShopSlots();
        SetActive(false);
    }
}
