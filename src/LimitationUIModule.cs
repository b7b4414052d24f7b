/*
 * Shows how many uses a slot has left. A count of -1 means no limit, which hides the panel and the
 * ribbon.
 */
using UnityEngine;
using UnityEngine.UI;

public class LimitationUIModule : SimpleUIModule
{
    public GameObject _limitRibbon;
    public GameObject _limitPanel;
    public Text _limitCount;
    

    public void SetLimit(int lastCount = -1)
    {
        if (_limitPanel)
            _limitPanel.SetActive(lastCount != -1);

        if (_limitCount)
            _limitCount.text = lastCount.ToString();

        if (_limitRibbon)
            _limitRibbon.SetActive(lastCount != -1);
    }

    public override void Clear()
    {
        base.Clear();
        SetLimit(-1);
    }
}
