/*
 * Keeps the player's tamed animals in one SmartAIGroup and moves their state between the live
 * scene and the game database. While enabled, it responds to five events. Player start makes the
 * player the group's leader. Each OnTameThis adds the animal to the group with full health and
 * hunger. Scene load respawns that scene's stored animals, and scene unload stores and despawns
 * them. Save rewrites the whole stored set.
 */
using GALMEZA.Game.AI;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person;
using GALMEZA.Game.Person.Attack;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.SeamlessWorld;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;


namespace GALMEZA.Game.AI.Tame
{
    public class SmartAITameManager : MonoBehaviour
    {
        /// <summary>
        /// Prefabs are matched by object name against the part of a saved PrefabName before
        /// DataTransporter.REGEX_SPLIT_KEY.
        /// </summary>
        [SerializeField] private SmartAI[] avalibleAnimals;
        [SerializeField] private SmartAIGroup _tamedGroup;

        [SerializeField]
        private SmartAIGroup TamedGroup
        {
            // Resolved lazily from the serialized reference, then a sibling component, and finally
            // a newly added component, so callers always get a group.
            get
            {
                if ( _tamedGroup == null )
                {
                    _tamedGroup = GetComponent<SmartAIGroup>();
                }

                if ( _tamedGroup == null )
                {
                    _tamedGroup = gameObject.AddComponent<SmartAIGroup>();
                }

                return _tamedGroup;
            }
        }

        private void OnEnable()
        {
            PlayerStats.OnPlayerStart += OnPlayerStart;
            LocationManager_v2.OnSceneLoaded += Load;
            LocationManager_v2.OnSceneUnloaded += Unload;
            SmartAITame.OnTameThis += AddTame;
            SaveController.OnSave += Save;
        }

        private void OnDisable()
        {
            PlayerStats.OnPlayerStart -= OnPlayerStart;
            LocationManager_v2.OnSceneLoaded -= Load;
            LocationManager_v2.OnSceneUnloaded -= Unload;
            SmartAITame.OnTameThis -= AddTame;
            SaveController.OnSave -= Save;
        }

        public void OnPlayerStart()
        {
            TamedGroup.SetLeader(PlayerStats.Instance.transform);
        }

        public void AddTame(SmartAITame tame)
        {
            tame.Health.CurrentValue = tame.Health.MaxValue;
            tame.Hunger.CurrentValue = tame.Hunger.MaxValue;
            TamedGroup.AddMember(tame.Entity);
        }

        public void RemoveTame(SmartAITame tame)
        {
            // Only drops the AI from the member list; the object stays spawned.
            TamedGroup.ActiveAIs.Remove(tame.Entity);
        }

        /// <summary>
        /// Hitable members are written with the stored animals of scenes not loaded now, and
        /// Rewrite replaces the stored records with this set.
        /// </summary>
        private void Save( int id )
        {
            // Records for loaded scenes are left out, since those animals were respawned into the
            // group by Load and are written from their live state.
            IEnumerable<SmartAITame.TamedAnimalState> saves =
                TamedGroup.ActiveAIs.Where( x => x.IsHitable ).Select( x => new SmartAITame.TamedAnimalState( x._smartAiTame ) )
                    .Concat( DataBaseManager.GameDataBase.GetTable<SmartAITame.TamedAnimalState, SmartAITame.TamedAnimalState>().Where( x => !SceneManager.GetSceneByName( x.Scene ).isLoaded ) );

            DataBaseManager.GameDataBase.Rewrite( saves );
        }

        private void Load( string sceneName )
        {
            // A null result means there is nothing stored for this scene.
            var tamedAnimalStates = DataBaseManager.GameDataBase.GetRecords<SmartAITame.TamedAnimalState, SmartAITame.TamedAnimalState>(x => x.Scene == sceneName);
            if(tamedAnimalStates == null)
                return;
            foreach ( SmartAITame.TamedAnimalState tamedAnimalState in tamedAnimalStates )
            {
                Debug.Log( "[SmartAITameManager] Load: " + tamedAnimalState.PrefabName + " " + sceneName );
                // Assuming NPC name could be "NAME ID" we need to get NAME for prefab
                GameObject npc = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(
                    avalibleAnimals
                        .FirstOrDefault( x => x.gameObject.name == tamedAnimalState.PrefabName.Split( DataTransporter.REGEX_SPLIT_KEY )[ 0 ] )
                        .gameObject );
                SmartAI smartAI = npc.GetComponent<SmartAI>();
                // Tame raises OnTameThis, so AddTame puts the respawned animal in the group at
                // full health and hunger; SetSnapshot runs after that and restores the saved
                // values.
                smartAI.SmartAiTame.Tame();

                tamedAnimalState.SetSnapshot(smartAI.SmartAiTame);
            }
        }

        private void Unload( string sceneName )
        {
            // Scene names are compared ignoring case. The list is copied first so members can be
            // removed from ActiveAIs inside the loop. Each one's state is kept with the stored
            // ones, so it is saved and comes back with its scene.
            List<SmartAI> unloadedAI = TamedGroup.ActiveAIs.Where( x => string.Equals( x.InstanceSave.Scene, sceneName, StringComparison.CurrentCultureIgnoreCase ) ).ToList();
            foreach ( SmartAI ai in unloadedAI )
            {
                DataBaseManager.GameDataBase.InsertOrReplaceCache( new SmartAITame.TamedAnimalState( ai._smartAiTame ) );
                AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn( ai.gameObject );
                TamedGroup.ActiveAIs.Remove( ai );
            }
        }
    }
}
