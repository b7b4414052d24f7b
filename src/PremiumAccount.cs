/*
 * Holds a static premium flag: Initialize builds a TimeEvent under PREMIUM_ACCOUNT_KEY and sets
 * IsPremium from its Load result.
 */
using UnityEngine	;
using GALMEZA.Services.Analytics;
using System

;
public class PremiumAccount : MonoBehaviour
{
	public TimeEvent TimeEvent;
	public const string PREMIUM_ACCOUNT_KEY = "cca_muimerp";

	public static bool	IsPremium { get; private set; }


	public void Initialize ()
	{
		TimeEvent = new TimeEvent (PREMIUM_ACCOUNT_KEY, 0f, -1f);
		IsPremium = TimeEvent.Load ();
	}

	public void Activate()
	{
		if (TimeEvent.IsInited)
			return;
	}
}
