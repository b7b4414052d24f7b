/*
 * Shows the current boat's durability on a slider and the player's energy as current/max text.
 */
using GALMEZA.Game.Interact;
using GALMEZA.Game.Person;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Boating.UI
{
    public class BoatDurabilityUIController : MonoBehaviour
    {

        public GameObject panel;
        public Slider slider;

        public Text _energyText;
        public const string ENERGY_TEXT_FOTMAT = "{0}/{1}";

        public void OnEnable()
        {
            // With no BoatManager the panel keeps whatever state it had. Otherwise it is shown
            // only while a boat controller exists, using Unity's implicit bool conversion.
            if (!SingletonMonoBehaviour<BoatManager>.Instance) return;
            BoatController _controller = SingletonMonoBehaviour<BoatManager>.Instance.boatController;
            panel.SetActive(_controller);

            if (_controller)
            {
                slider.value = _controller._durability.Percents;
            }
        }
        private void Update()
        {
            // Refreshes every frame. Boat and player are checked separately, so the energy text
            // still updates when there is no boat.
            if (SingletonMonoBehaviour<BoatManager>.Instance && SingletonMonoBehaviour<BoatManager>.Instance.boatController)
            {
                slider.value = SingletonMonoBehaviour<BoatManager>.Instance.boatController._durability.Percents;
            }

            if (PlayerStats.Instance)
            {
                // CurrentValue is rounded to a whole number by "0." and MaxValue is printed
                // without decimals, e.g. 37.6 and 100 give "38/100".
                _energyText.text = string.Format(ENERGY_TEXT_FOTMAT,
                   PlayerStats.Instance.Energy.CurrentValue.ToString("0."),
                   PlayerStats.Instance.Energy.MaxValue.ToString("####")

                   );
            }

        }
    }
}
