using System;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.DataBase
{
    /// <summary>
    /// Loads the balance data (the shipped balance database) and tells its version.
    /// </summary>
    public class BalanceLoader : SingletonMonoBehaviour<BalanceLoader>
    {
        public static event Action<string> OnBalanceLoad;

        private void Start()
        {
            string version = DataBaseManager.BalanceDataBase.GetRecord<BalanceVersion>(x => true).Version;
            Debug.Log("[BalanceLoader] -> Balance " + version);
            OnBalanceLoad?.Invoke(version);
        }
    }
}
