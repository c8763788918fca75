/*
 * Ties a Unity game object to a network identity and turns named calls into messages emitted on
 * that object. Every NetworkView registers itself in NetworkViewManager under its NetworkViewID's
 * integer id in Awake or Start, whichever runs first, and the second call does nothing. On destroy
 * it removes itself and hands the id to Network.RestoreNetworkViewID. FindAndExecute looks a view
 * up by id and calls Execute, which packs the function name and up to 13 arguments into one of
 * Utility's message objects and emits it on the view's game object. The RPC overloads go the other
 * way, passing this view's id to NetworkHelper.RPCRemote.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GameClient
{
    #region RPC2SpecAttribute
    /// <summary>
    /// RPC 속성
    /// [RPC2] 공개 메서드
    /// [RPC2 ("강제 postfix")]
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class RPC2 : System.Attribute
    {
        //강제 postfix
        public string funcname;
        /// <summary>
        /// The parameterless form leaves funcname null, and the string form stores the given name
        /// in it. AllowMultiple lets one method carry several RPC2 attributes.
        /// </summary>
        public RPC2()
        {
        }
        public RPC2(string func_name)
        {
            funcname = func_name;
        }
    }
    #endregion


    public sealed class NetworkView : MonoBehaviour
    {
        #region NetworkMessageInfo

        /// <summary>
        /// Integer copy of the view id that Unity serializes. The viewID setter keeps it equal to
        /// id.id. A nonzero value already present when Register runs becomes the id of a locally
        /// owned NetworkViewID.
        /// </summary>
        public int tid;
        NetworkViewID id;
        bool mIsRegistered = false;

        [HideInInspector]
        public bool sacnMethodList = true;

        /// <summary>
        /// Delegates to the shared manager and returns null when no view is registered under
        /// nvID.id.
        /// </summary>
        public static NetworkView Find(NetworkViewID nvID)
        {
            return NetworkViewManager.instance.Find(nvID);
        }

        public NetworkViewID viewID
        {
            get
            {
                return id;
            }
            set
            {
                // The manager entry is written with the dictionary indexer, so another view
                // already stored under the same integer is replaced by this one.
                id = value;
                tid = id.id;

                NetworkViewManager.instance.Put(id, this);
            }
        }

        public NetworkPlayer owner
        {
            get
            {
                // Requires id to be set. A fresh NetworkPlayer is built from the owner guid on
                // every read.
                return new NetworkPlayer( id.owner_guid );
            }
        }

        //내 오브젝트인지
        public bool isMine
        {
            get
            {
                // Uses NetworkViewID's overloaded ==, which handles a null operand, so a view
                // before Register or after Unregister reports false.
                if (id == null) return false;

                return id.isMine;
            }
        }

        public void Register()
        {
            // Awake and Start both call this, and the flag makes the second call a no-op. If the
            // viewID setter ran first, id is kept and is not put again, since the setter already
            // did that.
            if (mIsRegistered == false)
            {
                if (id == null)
                {
                    // A tid of 0 means no id was given, so the view takes the shared unassigned ID
                    // with integer 0. Views doing this share dictionary key 0, and the last one
                    // put wins. A nonzero tid, for example 42 set in the inspector, becomes
                    // NetworkViewID(42, local guid), so isMine is true.
                    if (tid == 0)
                    {
                        id = NetworkViewID.unassigned;
                    }
                    else
                    {
                        id = new NetworkViewID(tid, NetworkHelper.myguid);
                    }

                    NetworkViewManager.instance.Put(id, this);
                }

                mIsRegistered = true;
            }
        }

        void Unregister()
        {
            if (mIsRegistered == true)
            {
                // The manager entry is removed before id is cleared, because Remove needs id.id.
                NetworkViewManager.instance.Remove(id);
                Network.RestoreNetworkViewID(id);

                mIsRegistered = false;
                // Resetting these fields returns the component to its state before Register, so
                // Register can run again.
                sacnMethodList = true;
                tid = 0;
                id = null;
            }
        }

        void Awake()
        {
            Register();
        }

        void Start()
        {
            Register();
        }

        void OnDestroy()
        {
            Unregister();
        }



        /// <summary>
        /// Picks the Utility message object that matches the argument count: KMsg for none, KMsgN
        /// for N up to 13. It sets the message type to funcName, copies the arguments in order into
        /// m_arg1 to m_argN, and emits the message on this game object with the flag true. For
        /// example, Execute("OnHit", 10, "head") fills KMsg2 with m_arg1 = 10 and m_arg2 = "head".
        /// </summary>
        public bool Execute(string funcName, params object[] parameters)
        {
            // Execute("f", null) arrives here with a null array and is handled the same as no
            // arguments. Execute("f", (object)null) instead gives one null argument and goes to
            // KMsg1.
            if (parameters == null)
            {
                KMsg msg = Utility.m_msg;
                msg.SetMsgType(funcName);
                msg.Emit(this.gameObject,true);
            }
            else if (parameters.Length == 0)
            {
                KMsg msg = Utility.m_msg;
                msg.SetMsgType(funcName);
                msg.Emit(this.gameObject,true);
            }
            else if (parameters.Length == 1)
            {
                KMsg1 msg1 = Utility.m_msg1;
                msg1.SetMsgType(funcName);
                msg1.m_arg1 = parameters[0];

                msg1.Emit(this.gameObject,true);
            }
            else if (parameters.Length == 2)
            {
                KMsg2 msg2 = Utility.m_msg2;
                msg2.SetMsgType(funcName);
                msg2.m_arg1 = parameters[0];
                msg2.m_arg2 = parameters[1];

                msg2.Emit(this.gameObject,true);
            }
            else if (parameters.Length == 3)
            {
                KMsg3 msg3 = Utility.m_msg3;
                msg3.SetMsgType(funcName);
                msg3.m_arg1 = parameters[0];
                msg3.m_arg2 = parameters[1];
                msg3.m_arg3 = parameters[2];

                msg3.Emit(this.gameObject, true);
            }
            else if (parameters.Length == 4)
            {
                KMsg4 msg4 = Utility.m_msg4;
                msg4.m_arg1 = parameters[0];
                msg4.m_arg2 = parameters[1];
                msg4.m_arg3 = parameters[2];
                msg4.m_arg4 = parameters[3];
                msg4.SetMsgType(funcName);

                msg4.Emit(this.gameObject, true);
            }
            else if (parameters.Length == 5)
            {
                KMsg5 msg5 = Utility.m_msg5;
                msg5.SetMsgType(funcName);
                msg5.m_arg1 = parameters[0];
                msg5.m_arg2 = parameters[1];
                msg5.m_arg3 = parameters[2];
                msg5.m_arg4 = parameters[3];
                msg5.m_arg5 = parameters[4];

                msg5.Emit(this.gameObject, true);
            }
            else if (parameters.Length == 6)
            {
                KMsg6 msg6 = Utility.m_msg6;
                msg6.SetMsgType(funcName);
                msg6.m_arg1 = parameters[0];
                msg6.m_arg2 = parameters[1];
                msg6.m_arg3 = parameters[2];
                msg6.m_arg4 = parameters[3];
                msg6.m_arg5 = parameters[4];
                msg6.m_arg6 = parameters[5];

                msg6.Emit(this.gameObject, true);
            }
            else if (parameters.Length == 7)
            {
                KMsg7 msg7 = Utility.m_msg7;
                msg7.SetMsgType(funcName);
                msg7.m_arg1 = parameters[0];
                msg7.m_arg2 = parameters[1];
                msg7.m_arg3 = parameters[2];
                msg7.m_arg4 = parameters[3];
                msg7.m_arg5 = parameters[4];
                msg7.m_arg6 = parameters[5];
                msg7.m_arg7 = parameters[6];

                msg7.Emit(this.gameObject, true);
            }
            else if (parameters.Length == 8)
            {
                KMsg8 msg8 = Utility.m_msg8;
                msg8.SetMsgType(funcName);
                msg8.m_arg1 = parameters[0];
                msg8.m_arg2 = parameters[1];
                msg8.m_arg3 = parameters[2];
                msg8.m_arg4 = parameters[3];
                msg8.m_arg5 = parameters[4];
                msg8.m_arg6 = parameters[5];
                msg8.m_arg7 = parameters[6];
                msg8.m_arg8 = parameters[7];

                msg8.Emit(this.gameObject, true);
            }
            else if (parameters.Length == 9)
            {
                KMsg9 msg9 = Utility.m_msg9;
                msg9.SetMsgType(funcName);
                msg9.m_arg1 = parameters[0];
                msg9.m_arg2 = parameters[1];
                msg9.m_arg3 = parameters[2];
                msg9.m_arg4 = parameters[3];
                msg9.m_arg5 = parameters[4];
                msg9.m_arg6 = parameters[5];
                msg9.m_arg7 = parameters[6];
                msg9.m_arg8 = parameters[7];
                msg9.m_arg9 = parameters[8];

                msg9.Emit(this.gameObject, true);
            }
            else if (parameters.Length == 10)
            {
                KMsg10 msg10 = Utility.m_msg10;
                msg10.SetMsgType(funcName);
                msg10.m_arg1 = parameters[0];
                msg10.m_arg2 = parameters[1];
                msg10.m_arg3 = parameters[2];
                msg10.m_arg4 = parameters[3];
                msg10.m_arg5 = parameters[4];
                msg10.m_arg6 = parameters[5];
                msg10.m_arg7 = parameters[6];
                msg10.m_arg8 = parameters[7];
                msg10.m_arg9 = parameters[8];
                msg10.m_arg10 = parameters[9];

                msg10.Emit(this.gameObject, true);
            }
            else if (parameters.Length == 11)
            {
                KMsg11 msg11 = Utility.m_msg11;
                msg11.SetMsgType(funcName);
                msg11.m_arg1 = parameters[0];
                msg11.m_arg2 = parameters[1];
                msg11.m_arg3 = parameters[2];
                msg11.m_arg4 = parameters[3];
                msg11.m_arg5 = parameters[4];
                msg11.m_arg6 = parameters[5];
                msg11.m_arg7 = parameters[6];
                msg11.m_arg8 = parameters[7];
                msg11.m_arg9 = parameters[8];
                msg11.m_arg10 = parameters[9];
                msg11.m_arg11 = parameters[10];

                msg11.Emit(this.gameObject, true);
            }
            else if (parameters.Length == 12)
            {
                KMsg12 msg12 = Utility.m_msg12;
                msg12.SetMsgType(funcName);
                msg12.m_arg1 = parameters[0];
                msg12.m_arg2 = parameters[1];
                msg12.m_arg3 = parameters[2];
                msg12.m_arg4 = parameters[3];
                msg12.m_arg5 = parameters[4];
                msg12.m_arg6 = parameters[5];
                msg12.m_arg7 = parameters[6];
                msg12.m_arg8 = parameters[7];
                msg12.m_arg9 = parameters[8];
                msg12.m_arg10 = parameters[9];
                msg12.m_arg11 = parameters[10];
                msg12.m_arg12 = parameters[11];

                msg12.Emit(this.gameObject, true);
            }
            else if (parameters.Length == 13)
            {
                KMsg13 msg13 = Utility.m_msg13;
                msg13.SetMsgType(funcName);
                msg13.m_arg1 = parameters[0];
                msg13.m_arg2 = parameters[1];
                msg13.m_arg3 = parameters[2];
                msg13.m_arg4 = parameters[3];
                msg13.m_arg5 = parameters[4];
                msg13.m_arg6 = parameters[5];
                msg13.m_arg7 = parameters[6];
                msg13.m_arg8 = parameters[7];
                msg13.m_arg9 = parameters[8];
                msg13.m_arg10 = parameters[9];
                msg13.m_arg11 = parameters[10];
                msg13.m_arg12 = parameters[11];
                msg13.m_arg13 = parameters[12];

                msg13.Emit(this.gameObject, true);
            }
            else
            {
                // With 14 or more arguments nothing is emitted; only an error naming funcName is
                // logged.
                Debug.LogError(funcName + " not found.");
            }
            return false;
        }

        public static void FindAndExecute(NetworkViewID objID, string funcName, params object[] parameters)
        {
            NetworkView nv = NetworkView.Find(objID);

            if (nv != null)
            {
                nv.Execute(funcName, parameters);
            }
            else
            {
                // A missing view only logs the numeric id and the function name, and the call is
                // dropped.
                Debug.LogError("Not found  NetworkViewID = " + objID.id + "(" + funcName + ")");
            }
        }

        /// <summary>
        /// rpcmode takes one of the RPCMode constants: Server 0, Others 1, All 2 or Single 3. The
        /// call sends this view's current id, which is null before Register and after Unregister.
        /// </summary>
        public void RPC(string funcName, int rpcmode, params object[] parameters)
        {
            NetworkHelper.RPCRemote(id, funcName, rpcmode, parameters);
        }

        /// <summary>
        /// Targets a single player by passing that player's guid in place of a mode.
        /// </summary>
        public void RPC(string funcName, NetworkPlayer player, params object[] parameters)
        {
            NetworkHelper.RPCRemote(id, funcName, player.guid, parameters);
        }

        #endregion

    }
}
