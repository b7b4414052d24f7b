using System;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.HelperSystem.Actions;
using GALMEZA.Game.HelperSystem.Data;
using GALMEZA.Game.HelperSystem.Utils;
using GALMEZA.Game.UI;
using GALMEZA.Game.UI.Helper;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.HelperSystem
{
    /// <summary>
    /// The helper that guides the player through the game; the game reports to it through
    /// EventListener. In a new game it runs the tutorial's steps in turn: each waits until its
    /// condition is met, shows its message and moves on when its action completes.
    /// </summary>
    public class HelperController : AutoSingletonMonoBehaviour<HelperController>
    {
        private static readonly HelperMessageType[] Steps =
        {
            HelperMessageType.TutorialPhase1, HelperMessageType.TutorialPhase2,
            HelperMessageType.PlayerHasItemToEquip, HelperMessageType.OpenGameMenu
        };

        public HelperEventListener EventListener { get; } = new HelperEventListener();

        public HelperUIController UIController;

        [SerializeField]
        private HelperMessageData[] _messages = new HelperMessageData[0];

        private int _step = -1;
        private bool _waiting;
        private bool _menuOpened;

        public HelperMessageData GetConfiguration(HelperMessageType type)
        {
            return Array.Find(_messages, x => x.Type == type);
        }

        private void OnEnable()
        {
            EventListener.OnEventReported += OnEventReported;
        }

        private void OnDisable()
        {
            EventListener.OnEventReported -= OnEventReported;
        }

        private void Start()
        {
            if (GlobalGameManager.IsNewGame)
            {
                NextStep();
            }
        }

        private void Update()
        {
            if (_waiting && IsAvailable(Steps[_step]))
            {
                _waiting = false;
                Debug.Log("[HelperController] -> Step " + Steps[_step]);
                CreateAction(Steps[_step]).Execute();
            }
        }

        private void NextStep()
        {
            _step++;
            _waiting = _step < Steps.Length;
            _menuOpened = false;
        }

        private void OnEventReported(HelperEventType eventType)
        {
            _menuOpened |= eventType == HelperEventType.OpenGameMenu;
        }

        private void OnComplete(HelperMessageType type)
        {
            Debug.Log("[HelperController] -> Complete " + type);
            NextStep();
        }

        /// <summary>
        /// The first two steps start at once; the item step when the inventory shows an item the
        /// player can equip; the menu step when the game menu is opened after it began waiting.
        /// </summary>
        private bool IsAvailable(HelperMessageType type)
        {
            switch (type)
            {
                case HelperMessageType.PlayerHasItemToEquip:
                    var inventory = GameUIManager.Instance.GetControllerRecursive<InventoryUIController>();
                    return inventory && inventory.gameObject.activeInHierarchy && inventory.GetSlot(x => x.OnClickData is InventoryRecord record
                        && HelperUtils.GetCanEquipItemsID().Contains(DataBaseManager.IdToTypeId(record.Id)));
                case HelperMessageType.OpenGameMenu:
                    return _menuOpened;
                default:
                    return true;
            }
        }

        private AbstractHelperAction CreateAction(HelperMessageType type)
        {
            switch (type)
            {
                case HelperMessageType.TutorialPhase1:
                    return new ActionTutorialPhase1(OnComplete);
                case HelperMessageType.TutorialPhase2:
                    return new ActionTutorialPhase2(OnComplete);
                case HelperMessageType.PlayerHasItemToEquip:
                    return new ActionPlayerHasItemToEquip(OnComplete, type);
                default:
                    return new ActionBasic(OnComplete, type);
            }
        }
    }
}
