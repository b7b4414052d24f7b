/*
 * Game-over screen that shows, each frame, the time until respawn and its crystal price, and
 * respawns on its own once that time has passed. RespawnNow pays SOFT currency to respawn early.
 */
using System;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.UI;

public class GameOverUIConroller : GALMEZA.Portable.UI.UIController
{
    public override GALMEZA.Portable.UI.ControllerNames Name
    {
        get { return GALMEZA.Portable.UI.ControllerNames.GameOverUIController; }
    }

    public Text _TimerText;

    public const string tomerFormat = "Respanw in: {0}";

    public Text _crystalText;
    public GameObject _crystalImage;
    
    /// <summary>
    /// Once time runs out the player respawns. The price is one
    /// crystal per 2 seconds left, so 180 s costs 90.
    /// </summary>
    public void UpdateTimer(TimeSpan span)
    {
        if(span.TotalSeconds >=0)
        {
            // Text after the first '.' is dropped, so 00:02:59.5 shows as 00:02:59.
            _TimerText.text = string.Format(tomerFormat, span.ToString().Split('.')[0]);
            _crystalText.text = ((int)(span.TotalSeconds/2)).ToString();
        }
        else
        {
            GameOverManager.Instance.Respawn();
        }
    }

    public void Update()
    {
        UpdateTimer(TimeLasts);
    }
    
    TimeSpan TimeLasts
    {
        // Turns negative once DieTime has passed, which triggers the respawn in UpdateTimer.
        get { return SingletonMonoBehaviour<GameOverManager>.Instance.DieTime - TimeManager.CurrentDateTime; }
    }

    public void RespawnNow()
    {
        // The price rounds down: 59.9 s left costs 29. With too little currency, nothing happens.
        int crystalCount =(int)(TimeLasts.TotalSeconds / 2f);
        if (Wallet.GetCurrency("SOFT") >= crystalCount)
        {
            Wallet.Spend("SOFT", crystalCount);
            GameOverManager.Instance.Respawn();
        }

    }
}
