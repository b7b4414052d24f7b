/*
 * UI controller for the world map screen, switched through GameUIManager.OnChangeActive when its
 * name is the one chosen. Opening raises OnMapOpen, shows Panel and turns on GlobalMapController's
 * camera, and closing does the reverse. BackToGame loads GameScene, and only after loading does it
 * hide the map and return to the game canvas. The zoom slider feeds GlobalMapLook through the map
 * controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GALMEZA.Portable.UI;
using GALMEZA.Game.Person;
using GALMEZA.Game.UI;
using GALMEZA.PatternSnippets.Attributes;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.UI;
using GALMEZA.Reusable.SceneLoader;

namespace GALMEZA.Game.Boating.GlobalMap
{
    public class GlobalMapUIController : UIController
    {
        public GameObject Panel;

        public static event Action OnMapOpen;

        void Start()
        {
            SetActive(false);
        }

        public virtual void OnEnable()
        {
            GameUIManager.OnChangeActive += SetActive;
        }

        public virtual void OnDisable()
        {
            GameUIManager.OnChangeActive -= SetActive;
        }

        public void BackToGame()
        {
            // The callback clears _loading when it finishes, so the field holds the load coroutine
            // only while that coroutine runs.
            _loading = SceneLoader.Loading("GameScene", () =>
              {
                  SingletonMonoBehaviour<GlobalMapController>.Instance.SetActive(false);
                  _loading = null;
                  GameUIManager.Instance.SetActiveController(ControllerNames.GameCanvasUIController);
              });

            StartCoroutine(_loading);
        }

        private System.Collections.IEnumerator _loading;

        public void ScaleValueChanged(Slider slider)
        {
            // The slider value is passed in as GlobalMapLook's height percent.
            SingletonMonoBehaviour<GlobalMapController>.Instance._LookController.SetHieght(slider.value);
        }

        public override void SetActive(ControllerNames state)
        {
            SetActive(state == Name);
        }

        public override void SetActive(bool state)
        {
            if (state)
            {
                // OnMapOpen fires only on open, and before the panel and camera switch on.
                if (OnMapOpen != null)
                {
                    OnMapOpen();
                }
            }
            Panel.SetActive(state);
            SingletonMonoBehaviour<GlobalMapController>.Instance.SetActive(state);
        }

        public override ControllerNames Name
        {
            get { return ControllerNames.GlobalMapUIController; }
        }


    }
}
