// Stand-in for Unity IAP's store extensions (IStoreExtension, IExtensionProvider, IAppleExtensions): a restore finds nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);

        Dictionary<string, string> GetIntroductoryPriceDictionary();
    }

    /// <summary>
    /// The extensions of the stand-in store: the Apple one only.
    /// </summary>
    internal class StandInExtensionProvider : IExtensionProvider
    {
        private readonly IAppleExtensions m_Apple = new StandInAppleExtensions();

        public T GetExtension<T>() where T : IStoreExtension
        {
            return m_Apple is T found ? found : default(T);
        }
    }

    internal class StandInAppleExtensions : IAppleExtensions
    {
        /// <summary>
        /// The stand-in store has no purchase history: the restore succeeds and replays nothing.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("[IAP] restore transactions: nothing to restore");
            if (callback != null)
            {
                callback(true);
            }
        }

        public Dictionary<string, string> GetIntroductoryPriceDictionary()
        {
            return new Dictionary<string, string>();
        }
    }
}
