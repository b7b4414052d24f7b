/*
 * Marks one island on the global map. At Start it loads the balance records whose Name matches
 * this GameObject's name, places the map pointer and colors it by danger level. Later it shows or
 * hides the pointer and collider together and prints a countdown on the pointer.
 */
using UnityEngine;
using PG.Portable.Singletons;
using UnityEngine.UI;
using System;
using GALMEZA.Game.DataBase;

namespace GALMEZA.Game.Boating.GlobalMap
{
    public class IslandInfo : MonoBehaviour
    {
        [SerializeField]
        public PointerUIController pointer;
        [SerializeField]
        [Header("Danger")]
        public Danger danger;

        /// <summary>
        /// Only DisplayName is backed by a serialized field, so it is the only value here that
        /// Unity serialization keeps and the inspector shows; the auto-properties are not
        /// serialized.
        /// </summary>
        [Serializable]public struct IslandData
        {
            [SerializeField]
            private string _displayName;

            public string Name { get; set; }
            public string DisplayName { get => _displayName; set => _displayName = value; }
            public Danger Danger { get; set; }
            public bool PvpEnabled { get; set; }
            public int Resources { get; set; }
        }
        public IslandData[] IslandDatas;
        public GameObject collider;
        /// <summary>
        /// Indexed by the Danger value, so it needs one entry per Danger member, in the same order;
        /// the non-white entries add gray to a base color.
        /// </summary>
        public Color[] colors = new Color[] {
            Color.white,Color.green+Color.gray,Color.yellow + Color.gray,Color.red + Color.gray
        };
        public Vector3 size = new Vector3(200, 0, 200);
        public enum Danger
        {
            Safe,
            Low,
            Medium,
            Hard
        }
        [ContextMenu("Init")]
        void Start()
        {
            Initialize(DataBaseManager.BalanceDataBase.GetRecords<IslandData, IslandData>(x => x.Name == this.name));
        }
        public void Initialize(IslandData[] datas)
        {
            // Places the pointer half the island size away from the island origin; the default
            // size (200, 0, 200) gives an offset of (100, 0, 100).
            pointer.transform.position = transform.position + size / 2f;
            pointer.Init();
            pointer.pointerImage.color = colors[(int)danger];
            // Pointer setup runs first, so the marker appears even with no records; null or empty
            // input keeps the existing IslandDatas.
            if (datas == null || datas.Length == 0)
            {
                return;
            }
            IslandDatas = datas;
        }
        public void SetActive(bool state)
        {
            pointer.gameObject.SetActive(state);
            collider.SetActive(state);
        }
        public void SetTimer(TimeSpan span)
        {
            // Rebuilds the span without milliseconds, so the title reads like 01:02:03 rather than
            // 01:02:03.4560000.
            pointer.SetTitle(new TimeSpan(span.Days, span.Hours, span.Minutes, span.Seconds).ToString());
        }
    }
}
