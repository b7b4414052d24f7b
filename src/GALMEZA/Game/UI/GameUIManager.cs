/*
 * Serves as the top-level UI parent, reached through the static Instance set in Awake. It opens on
 * the game canvas, initializes every child controller whenever the player starts, and raises
 * OnChangeActive with the new controller's name after each base switch.
 */
using System;
using GALMEZA.Portable.UI;
using UnityEngine;

namespace GALMEZA.Game.UI {
	[ExecuteInEditMode]
	public class GameUIManager : UIControllerParent {

		public static GameUIManager Instance;

		public static event Action<ControllerNames> OnChangeActive;

		private void Awake() {
			Instance = this;
		}

		private void Start() {
			SetActiveController (ControllerNames.GameCanvasUIController);
		}

		public void OnEnable () {
			Person.PlayerStats.OnPlayerStart += Initialize;
		}
		
		public void OnDisable() {
			Person.PlayerStats.OnPlayerStart -= Initialize;
		}

		public override ControllerNames Name => ControllerNames.None;

		public override void SetActiveController(ControllerNames name) {
			base.SetActiveController(name);
			OnChangeActive?.Invoke(name);
		}

		public override UIController SetActiveController(UIController go) {
			var a = base.SetActiveController(go);
			OnChangeActive?.Invoke(go.Name);
			return a;
		}

		/// <summary>
		/// Calls only the children's Initialize and never base.Initialize, unlike
		/// GameCanvasUIController.
		/// </summary>
		public override void Initialize() {
			foreach (var item in UIControllers) {
				item.Initialize();
			}
		}
	}
}
