/*
 * Placement panel that shows the current construction name in a text label and forwards cancel and
 * accept to the BuildController singleton.
 */
using GALMEZA.Patterns;
using UnityEngine;
using UnityEngine.UI;


namespace GALMEZA.Game.Build.TestUI
{
    public class BuildingUIController : GALMEZA.Portable.UI.UIController
    {
        public Text currentObjectID;
        public int _currentOjbectId;

        public string _currentConstructionName = string.Empty;

        public string CurrentConstructionName
        {
            get => this._currentConstructionName;
            set
            {
                // The value is always stored; the label is updated only when one is assigned.
                _currentConstructionName = value;
                if(currentObjectID)
                {
                    this.currentObjectID.text = _currentConstructionName;
                }
            }
        }

        public void Cansel()
        {
            Singleton<BuildController>.Instance.Cancel();
        }
        public void Accept()
        {
            Singleton<BuildController>.Instance.AcceptPlaceItem();
        }

        public override GALMEZA.Portable.UI.ControllerNames Name => GALMEZA.Portable.UI.ControllerNames.BuildController;

    }
}
