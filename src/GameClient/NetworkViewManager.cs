/*
 * Keeps a lazily created single registry that maps integer view ids to NetworkView components.
 * NetworkView adds itself through Put and drops itself through Remove, and Find serves lookups by
 * id.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameClient
{
    class NetworkViewManager
    {
        public NetworkViewManager() { }

        static NetworkViewManager me = null;
        public static NetworkViewManager instance
        {
            get
            {
                if (me == null)
                {
                    me = new NetworkViewManager();
                }
                return me;
            }
        }


        Dictionary<int, NetworkView> mDictionary = new Dictionary<int, NetworkView>();
        public NetworkView Find(NetworkViewID nvID)
        {
            NetworkView nv = null;
            mDictionary.TryGetValue(nvID.id, out nv);

            return nv;
        }

        //유효하지 않은 key검사는 없음
        public void Put(NetworkViewID nvID, NetworkView nv)
        {
            // The indexer replaces an existing entry for the same id instead of throwing.
            mDictionary[nvID.id] = nv;
        }

        public void Remove(NetworkViewID nvID)
        {
            mDictionary.Remove(nvID.id);
        }

        public void Clear()
        {
            mDictionary.Clear();
        }
    }
}
