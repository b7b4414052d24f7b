/*
 * Adds a yes/no step before a slot's click. Asking swaps the description for the confirm buttons,
 * and the answer swaps them back and fires the linked slot's click only on yes.
 */
using UnityEngine;

public class ConfirmationUIModule : SimpleUIModule
{
    public SimpleUISlot _linkedSlot;
    public GameObject _confirmButtons;
    public GameObject Description;

    [Header("Confirmation")]
    public bool DoAsk = true;

    private void Reset()
    {
        // Looks for the slot on this same object when the component is added or reset in the
        // editor.
        _linkedSlot = GetComponent<SimpleUISlot>();
    }

    public void AskConfirm()
    {
        if (DoAsk)
        {
            _confirmButtons.SetActive(true);
            Description.SetActive(false);
        }
        else
        {
            // With asking turned off, the request is taken as an immediate yes.
            Unswer(true);
        }
    }

    public void Unswer(bool state)
    {
        _confirmButtons.SetActive(false);
        Description.gameObject.SetActive(true);

        // A "no" only restores the view. A "yes" runs whatever callback the slot last received
        // through SetCallback.
        if(state)
            _linkedSlot.Click();
    }
}
