/*
 * Shows a craft countdown as whole seconds plus a fill bar. For example, timeLeft 30 of craftTime
 * 120 shows "30" and a fill of 0.75.
 */
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

public class CraftProgressUIConroller : UIController
{
	public Text ProgressText;
	public Image ProgressFill;
	
	public void UpdateCraftProgress(double timeLeft, double craftTime)
	{
		ProgressText.text = timeLeft.ToString("0.");
		ProgressFill.fillAmount = (float) ((craftTime - timeLeft) / craftTime);
	}
	
	public override ControllerNames Name { get; }
}
