using System;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// Plays the part of the error dialog's callers, which are not in the build (crafting, the shop,
    /// fishing): an error by its type, whose cancel action logs and hides the dialog.
    /// </summary>
    public class Errors : MonoBehaviour
    {
        /// <summary>"NotEnoughtMoney": the dialog's scene is loaded first when it is missing.</summary>
        public void Show(string type)
        {
            var error = (ErrorDialog.ErrorType)Enum.Parse(typeof(ErrorDialog.ErrorType), type);
            Action show = () => ErrorDialog.Instance.SetError(error, null, () =>
            {
                Debug.Log("[Errors] -> Cancel " + type);
                ErrorDialog.Instance.SetActive(false);
            });
            if (ErrorDialog.HasInstance) show();
            else ErrorDialog.CreateInstance(this, show);
        }
    }
}
