/*
 * Identifies a networked object by an integer id plus the guid of its owner. The == and !=
 * operators look only at the integer, so two IDs with the same id but different owners compare
 * equal, and two nulls also compare equal. isMine compares the owner with the local guid at the
 * moment it is read.
 */
using UnityEngine;
using System;
using ProtoBuf;
using System.Security.Cryptography;

namespace GameClient
{
    [Serializable]
    public class NetworkViewID
    {
        public int id;
        public string owner_guid;

        //서버측 요청으로 내가 생성한 경우 
        //소유자는 서버이지만 돌려준 요청이 내 요청이기 때문에 직접 따로 지정해 준다
        public NetworkViewID(int id, string guid)
        {
            this.id = id;
            owner_guid = guid;
        }

        //이름이 없을때
        static NetworkViewID unass = new NetworkViewID(0, NetworkHelper.myguid);

        //로컬 유저만 true
        public bool isMine
        {
            get
            {
                return owner_guid == NetworkHelper.myguid;
            }
        }

        /// <summary>
        /// Returns one shared instance, built once when the class initializes, with id 0 and the
        /// local guid as it was at that moment.
        /// </summary>
        public static NetworkViewID unassigned
        {
            get
            {
                return unass;
            }
        }

        public static bool operator ==(NetworkViewID lhs, NetworkViewID rhs)
        {
            if ((System.Object)lhs == null && (System.Object)rhs == null)
            {
                return true;
            }
            else if ((System.Object)lhs == null || (System.Object)rhs == null)
            {
                return false;
            }

            return lhs.id == rhs.id;
        }

        public static bool operator !=(NetworkViewID lhs, NetworkViewID rhs)
        {
            if ((System.Object)lhs == null && (System.Object)rhs == null)
            {
                return false;
            }
            else if ((System.Object)lhs == null || (System.Object)rhs == null)
            {
                return true;
            }

            return lhs.id != rhs.id;
        }
    }
}
