/*
 * Drives a boat trip on the global map. Initialize trims the target short of the island and asks
 * the boat's NavMeshAgent for a route. Once the route is computed, the corners are stored as
 * PathData, saved as XML and the agent is handed to the time and visual controllers, which advance
 * the trip each frame. The time controller's static OnTimeFinished event brings control back to
 * Finish, which clears the save and raises OnTravelFinished with the island's first record. When
 * the app returns from pause with no trip in memory, a saved trip is loaded and resumed.
 */
using GALMEZA.Game.SaveLoadModule;
using PG.Portable.Singletons;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.AI;
using PG.Patterns.Base;
using GALMEZA.Game.DataBase;
using GALMEZA.Services.Analytics;

namespace GALMEZA.Game.Boating.GlobalMap
{
    public class PathManager : SingletonMonoBehaviour<PathManager>
    {
        public PathTimeController _timeContoller;
        public PathVisualController _visualContoller;
        IEnumerator _init;
        /// <summary>
        /// Serialized to XML under PAT_MANAGER_KEY. Destination is skipped by the serializer, so a
        /// loaded trip has it null until Resume sets it again from the last path corner.
        /// </summary>
        [Serializable]
        public class PathData
        {
            public float RemainDistance;
            public bool Passive;
            public Vector3[] Path;
            [System.Xml.Serialization.XmlIgnore]
            public IslandInfo Destination;
        }
        public PathData Data;
        const string PAT_MANAGER_KEY = "PATH_MANAGER";
        public Vector3 offset = Vector3.one;
        private void OnEnable()
        {
            // The event is static, so the handler is removed on disable to keep a disabled manager
            // from finishing trips.
            PathTimeController.OnTimeFinished += Finish;
        }
        private void OnDisable()
        {
            PathTimeController.OnTimeFinished -= Finish;
        }
        public void Initialize(Vector3 start, Vector3 end, bool passive, IslandInfo info)
        {
            if (!BoatManager.Instance.boatController)
            {
                Debug.LogError("!BoatManager.Instance BoatController");
                return;
            }
            Debug.Log("[PathManager] Initialize;");
            // Puts the target at the boat's height, then moves it back toward the start by (size.x
            // + size.y) / 10. The default island size (200, 0, 200) gives 20 units, so the boat
            // stops short of the island.
            end.y = start.y;
            end += (start - end).normalized * (info.size.x + info.size.y) / 10;
            NavMeshAgent agent = BoatManager.Instance.boatController._agent;
            // Clears the old route before asking for a new one. The trip only starts when the boat
            // controller's SamplePosition succeeds and SetDestination accepts the sampled point.
            agent.ResetPath();
            if (BoatManager.Instance.boatController.SamplePosition(end, out Vector3 last))
            {
                bool setDest = agent.SetDestination(last);
                if (setDest)
                {
                    // Stops an earlier wait, so only the latest request builds PathData.
                    if (_init != null)
                    {
                        StopCoroutine(_init);
                    }
                    _init = WaitForPathPending(passive, info);
                    StartCoroutine(_init);
                    
                }
            }
            else
            {
                Debug.LogError("Cant Find Path To: " + end);
                return;
            }
        }
        public void Update()
        {
            // With no boat controller, both controllers are switched off every frame so they stop
            // reading the agent.
            if (!BoatManager.Instance.boatController)
            {
                SetActive(null);
            }
            _visualContoller.UpdateController();
            _timeContoller.UpdateController();
        }
        public void SetActive(NavMeshAgent agent)
        {
            _timeContoller.SetActive(agent);
            _visualContoller.SetActive(agent);
        }
        public static event Action<IslandInfo.IslandData> OnTravelFinished;
        void Finish()
        {
            Debug.Log("[PathManager] -> Finish!");
            // Keeps the finished trip before Data is cleared, so its destination can still be
            // reported. The event fires only when the destination has at least one island record.
            PathData finished = Data;
            Delete();
            Data = null;
            SetActive(null);
            if (finished != null && finished.Destination != null && finished.Destination.IslandDatas != null && finished.Destination.IslandDatas.Length>0)
            {
                OnTravelFinished?.Invoke(finished.Destination.IslandDatas[0]);
            }
        }
        IEnumerator WaitForPathPending(bool passive, IslandInfo info)
        {
            // SetDestination computes the route asynchronously, so the corners are read only after
            // pathPending turns false.
            while (BoatManager.Instance.boatController._agent.pathPending)
            {
                Debug.Log("[PathManager] -> PathPending...");
                yield return null;
            }
            Data = new PathData()
            {
                Passive = passive,
                Destination = info,
                Path = BoatManager.Instance.boatController._agent.path.corners
            };
            Debug.Log("[PathManager] -> SetActive.");
            // Saving comes before the controllers are activated, so the stored corners exist for a
            // later resume.
            Save();
            _timeContoller.SetActive(BoatManager.Instance.boatController._agent);
            _visualContoller.SetActive(BoatManager.Instance.boatController._agent);
            if (info.IslandDatas.Length > 0)
            {
                AnalyticsService.SendEvent("Game", "MapTravelStart", $"To: {info.IslandDatas[0].DisplayName}", GA_ContentGroup.None);
            }
        }
        void Save()
        {
            string value = XmlSerial.GetXML(Data);
            Debug.Log(value);
            SaveController.WriteKey(PAT_MANAGER_KEY, value);
        }

        PathData Load()
        {
            string JSON = SaveController.GetKey<string>(PAT_MANAGER_KEY);
            return XmlSerial.GetObjectFromXML<PathData>(JSON);
        }
        void Delete()
        {
            SaveController.DeleteKey(PAT_MANAGER_KEY);
        }

        private void OnApplicationPause(bool state)
        {
            // Unity passes false when the app comes back from pause; only then is a stored trip
            // considered.
            if (!state)
            {
                Unpause();
            }
        }
        void Unpause()
        {
            // A trip already in memory takes precedence over the save; when Load returns null,
            // nothing resumes.
            if (Data == null)
            {
                Data = Load();
                if (Data != null) StartCoroutine(Resume());
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// A saved trip goes on to its last corner once a boat is in use; its destination is the
        /// island nearest that corner.
        /// </summary>
        IEnumerator Resume()
        {
            // Waits for a boat controller because the agent lives on it. The saved Path needs at
            // least one corner for the last-corner lookup.
            while (!BoatManager.Instance.boatController)
            {
                yield return null;
            }
            Vector3 last = Data.Path[Data.Path.Length - 1];
            Data.Destination = GALMEZA.Patterns.Base.Closest(last, FindObjectsOfType<IslandInfo>());
            BoatManager.Instance.boatController._agent.SetDestination(last);
            Debug.Log("[PathManager] -> Resume to " + Data.Destination.name);
            // Handing the agent to both controllers restores the speed from the saved Passive flag
            // and restarts the per-frame updates.
            SetActive(BoatManager.Instance.boatController._agent);
        }

        [ContextMenu("Nav mesh Move")]
        void NavMove()
        {
            // Editor helper that nudges the agent by offset, one unit on each axis by default.
            BoatManager.Instance.boatController._agent.Move(offset);
        }
    }
}
