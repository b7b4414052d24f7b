/*
 * Streams world segments as additive scenes around the player. Segment definitions come from a
 * cached database table. A segment is loaded when the player's XZ position lies within
 * visibilityRadius plus the segment's x size of its offset centre, and is queued for unload
 * otherwise. On enable, or when the player starts, WaitButton runs the first pass once segments
 * exist and then assigns player, which lets Update run. Update repeats the pass through
 * ChangeWorld after enough movement with no loads pending, and drains the unload queue every
 * frame.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using GALMEZA.Reusable.SceneLoader;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GALMEZA.Game.SeamlessWorld
{
    public class LocationManager_v2 : MonoBehaviour
    {
        /// <summary>
        /// Set to the most recently enabled instance.
        /// </summary>
        public static LocationManager_v2 instance;
        /// <summary>
        /// Raised with true when pending loads become nonzero and with false when they drop back to
        /// zero; see ToLoadCount.
        /// </summary>
        public static event Action<bool> OnLoadingStateChanged;
        public static event Action<string> OnSceneLoaded;
        public static event Action<string> OnSceneUnloaded;
        [Header("Игрок:")]
        public Transform player;
        private Vector3 _oldPos;
        [Header("Сцены:")]
        public List<SeamlessWorld> segments = new List<SeamlessWorld>();
        [Header("Размер сегмента:")]
        public float segmentScale = 100;
        [Header("Шаг проверки (сколько сегментов):")]
        public float changeStep = 1;
        [Header("Обзор (сколько сегментов):")]
        public float visibilityRadius = 250;
        List<string> _scenesToRemove = new List<string>();
        /// <summary>
        /// Holds segments that were requested but not yet reported by sceneLoaded. Update starts no
        /// new pass while it is non-empty.
        /// </summary>
        public List<SeamlessWorld> ToLoadScenes = new List<SeamlessWorld>();
        List<string> _notLoadBundles = new List<string>();
        private int _toLoadCount;
        IEnumerator _waitButton;

        /// <summary>
        /// Matches the loaded scene against pending segments case-insensitively, raises
        /// OnSceneLoaded with each segment's own name spelling, and drops the matches from the
        /// queue. Matches are copied to a list first because the loop removes from ToLoadScenes.
        /// </summary>
        public void SceneLoaded(Scene scene, LoadSceneMode mode)
        {
            var scenes = ToLoadScenes.Where(
                obj => string.Equals(
                    obj.SceneName, scene.name,
                    StringComparison.CurrentCultureIgnoreCase
                        )
                    ).ToList();
            foreach (var obj in scenes)
            {
                if (OnSceneLoaded != null)
                {
                    OnSceneLoaded(obj.SceneName);
                }
                ToLoadScenes.Remove(obj);
            }
            ToLoadCount = ToLoadScenes.Count;
        }

        public void GetMap()
        {
            segments.Clear();
            // Replaces the list with the cached balance table; the Clear before it only empties
            // the previous list object.
            segments = DataBaseManager.BalanceDataBase.GetCachedTableOrCreate<SeamlessWorld>();
        }

        private void OnEnable()
        {
            instance = this;
            GetMap();
            PlayerStats.OnPlayerStart += OnPlayerStart;
            SceneManager.sceneLoaded += SceneLoaded;
            // Called directly as well as subscribed, so a player that already started before this
            // enable still gets its first load; whichever comes first starts it, once per enable.
            OnPlayerStart();
        }

        private void OnDisable()
        {
            PlayerStats.OnPlayerStart -= OnPlayerStart;
            SceneManager.sceneLoaded -= SceneLoaded;
            _waitButton = null;
        }

        private void OnPlayerStart()
        {
            // Runs only when a PersonInput exists and no first-load coroutine is already running
            // for this enable.
            if (SingletonMonoBehaviour<PersonInput>.HasInstance && _waitButton == null)
            {
                StartCoroutine(_waitButton = WaitButton());
            }
        }

        /// <summary>
        /// Waits one frame at a time until the segment table is populated, then does the first load
        /// around the player's current position. player is assigned only at the end, so Update
        /// stays idle until the first load requests are issued.
        /// </summary>
        IEnumerator WaitButton()
        {
            while (segments.Count == 0) yield return null;

            Transform temp = SingletonMonoBehaviour<PersonInput>.Instance.transform;

            // Multiplying by (1,0,1) drops the height, so every distance check in this class works
            // on the XZ plane.
            _oldPos = Vector3.Scale(temp.position, Vector3.forward + Vector3.right);

            SeamlessWorld[] ws = FindScenesToLoad(_oldPos);
            if (ws.Length > 0)
            {
                yield return AddScene(ws, true);
            }
            ToLoadCount = ToLoadScenes.Count;
            player = temp;
        }

        /// <summary>
        /// Queues each in-range segment into ToLoadScenes and each other segment into
        /// _scenesToRemove. It does not check whether a segment is already loaded; AddScene skips
        /// loaded ones.
        /// </summary>
        private SeamlessWorld[] FindScenesToLoad(Vector3 oldPos)
        {
            foreach (var s in segments)
            {
                // The test point is the segment root scaled to world units, shifted by half the
                // segment's x size on both X and Z. Example: IslandRoot (2,0,3), segmentScale 100
                // and x 50 give (225,0,325). From the origin that is about 395 away, beyond 250 +
                // 50, so the segment is queued for removal.
                Vector3 sceneStart = s.IslandRoot * segmentScale + (Vector3.one - Vector3.up) * (float)s.x / 2;
                if (Vector3.Distance(oldPos, sceneStart) > visibilityRadius + s.x)
                {
                    _scenesToRemove.Add(s.SceneName);
                    continue;
                }
                ToLoadScenes.Add(s);
            }
            ToLoadCount = ToLoadScenes.Count;
            Debug.Log("[LoadcionManager] " + ToLoadScenes.Count + " ISLADS FOUND TO LOAD");
            // Returns a snapshot array because AddScene removes entries from ToLoadScenes while it
            // iterates.
            return ToLoadScenes.ToArray();
        }
        /// <summary>
        /// The event fires only when the count actually changes and reports whether any loads are
        /// pending. Going from 3 to 2 raises true again, and going from 2 to 0 raises false.
        /// </summary>
        private int ToLoadCount
        {
            get => _toLoadCount;
            set
            {
                if (value != _toLoadCount)
                {
                    OnLoadingStateChanged?.Invoke(value != 0);
                }
                _toLoadCount = value;
            }

        }

        /// <summary>
        /// Re-evaluates every segment from the player's current XZ position. In-range segments that
        /// are not loaded are queued for loading, and out-of-range ones are queued for unload
        /// whether loaded or not. The loads then start as a coroutine.
        /// </summary>
        private void ChangeWorld()
        {
            _scenesToRemove.Clear();
            _oldPos = Vector3.Scale(player.position, Vector3.forward + Vector3.right);

            // A fixed radius is used for every incremental pass, replacing the inspector value
            // used by the first load.
            visibilityRadius = 200;
            foreach (var s in segments)
            {
                Vector3 sceneStart = s.IslandRoot * segmentScale + (Vector3.one - Vector3.up) * (float)s.x / 2;
                if (Vector3.Distance(_oldPos, sceneStart) < visibilityRadius + s.x)
                {
                    var scene = SceneManager.GetSceneByName(s.SceneName);
                    if (scene.isLoaded) continue;
                    ToLoadScenes.Add(s);
                    continue;
                }
                _scenesToRemove.Add(s.SceneName);
            }
            ToLoadCount = ToLoadScenes.Count;
            StartCoroutine(AddScene(ToLoadScenes.ToArray()));
        }

        /// <summary>
        /// Issues one additive load request per segment through SceneLoader, first waiting until
        /// both SceneLoader and BundlesLoader instances exist. Segments that are already loaded are
        /// removed from the queue here. Requested ones stay queued until SceneLoaded removes them.
        /// </summary>
        private IEnumerator AddScene(SeamlessWorld[] scenesToLoad, bool isSave = false)
        {
            AssetBundles.AssetBundleManager.DebugLoadedBundles();
            foreach (var scene in scenesToLoad)
            {
                if (SceneManager.GetSceneByName(scene.SceneName).isLoaded)
                {
                    ToLoadScenes.Remove(scene);
                    continue;
                }
                while (!(bool)SceneLoader.Instance) yield return null;
                while (!(bool)BundlesLoader.Instance) yield return null;
                SceneLoader.Instance.LoadSceneAsync(scene.SceneName, LoadSceneMode.Additive);
                ToLoadCount = ToLoadScenes.Count;

            }
        }

        private void Update()
        {
            if (player == null)
                return;

            // A new pass starts only after the player has moved more than changeStep *
            // segmentScale on XZ since the last pass (over 100 units with the defaults) and no
            // loads are pending.
            if (Vector3.Distance(Vector3.Scale(player.position, Vector3.forward + Vector3.right), _oldPos) > changeStep * segmentScale
                && ToLoadScenes.Count == 0)
            {
                ChangeWorld();
            }
            UnloadScenes();
        }

        /// <summary>
        /// Unloads each queued scene that is currently loaded, raises OnSceneUnloaded for every
        /// queued name whether loaded or not, and removes names from the queue as it goes.
        /// </summary>
        void UnloadScenes()
        {
            for (int i = 0; i < _scenesToRemove.Count; i++)
            {
                if (SceneManager.GetSceneByName(_scenesToRemove[i]).isLoaded)
                {
                    SceneManager.UnloadSceneAsync(_scenesToRemove[i]);
                }
                if (OnSceneUnloaded != null)
                {
                    OnSceneUnloaded(_scenesToRemove[i]);
                }
                _scenesToRemove.Remove(_scenesToRemove[i]);
            }
        }
    }

    /// <summary>
    /// One streamable world segment as read from the database table. Root and Size are stored as
    /// strings and parsed with ToVector into IslandRoot and IslandSize when set.
    /// </summary>
    [Serializable]
    public class SeamlessWorld
    {
        public string _sceneName;
        public string SceneName
        {
            get => _sceneName;
            set => _sceneName = value;
        }
        /// <summary>
        /// LOWERCASE_SCENE);
        /// </summary>
        public string BundleName => SceneName.ToLower();
        private string _root;
        public string Root
        {
            get => _root;
            set
            {
                // The string is parsed first, so if ToVector throws, the stored string stays
                // unchanged.
                IslandRoot = value.ToVector();
                _root = value;
            }
        }

        public Vector3 IslandRoot;
        private string _size;
        public Vector3 IslandSize;

        public string Size
        {
            get => _size;
            set { IslandSize = value.ToVector(); _size = value; }
        }
        /// <summary>
        /// The segment footprint as whole numbers truncated from IslandSize. x also serves as the
        /// range margin and centre offset in LocationManager_v2.
        /// </summary>
        public int x => (int)IslandSize.x;
        public int z => (int)IslandSize.z;

        public bool IsBundle { get; set; }
    }
}
