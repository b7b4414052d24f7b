/*
 * Hosts the in-game HUD's child controllers and routes its buttons through GameUIManager. Pause
 * and the player menu switch the active controller at once. The map first loads the GlobalMap
 * scene in a coroutine and switches only in the loader's callback. Initialize runs the base setup,
 * then the player controls, then every child controller.
 */
using GALMEZA.Game.Interact.Craft;
using GALMEZA.Game.Person;
using GALMEZA.Game.UI;
using GALMEZA.Game.UI.UIMap;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using GALMEZA.Game.Person.Skill;
using GALMEZA.Portable.Singletons;
using GALMEZA.Game.Helpers;

namespace GALMEZA.Game.UI {
	public class GameCanvasUIController : UIControllerParent {
		public GameObject Hud;
		public PlayerControllsUIController UserControlls;
		public GameButtonIndicator PlayerMenuIndicator;

		public void OpenPause() {
			GameUIManager.Instance.SetActiveController(ControllerNames.Pause);
		}

		public void OpenMap() {
			StartCoroutine(GALMEZA.Reusable.SceneLoader.SceneLoader.Loading("GlobalMap", () => {
				GameUIManager.Instance.SetActiveController(ControllerNames.Map);
			}));
		}

		public override void Initialize() {
			base.Initialize();
			UserControlls.Initialize();
			foreach (var item in UIControllers) {
				item.Initialize();
			}
		}

		/// <summary>
		/// Shows or hides only the first child of type T and returns it. If no child matches,
		/// nothing changes and null is returned.
		/// </summary>
		public override T SetActiveController<T>(bool value) {
			T TC = null;
			for (int index = 0; index < UIControllers.Length; index++) {
				if (UIControllers[index] is T) {
					UIControllers[index].SetActive(value);
					return UIControllers[index] as T;
				}
			}
			return TC;
		}

		public void OpenPlayerMenu() {
			GameUIManager.Instance.SetActiveController(ControllerNames.PlayerMenu);
		}

		public override ControllerNames Name => ControllerNames.GameCanvasUIController;
	}
}
