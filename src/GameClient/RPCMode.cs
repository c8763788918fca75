using UnityEngine;
using System;

namespace GameClient
{
    class RPCMode
    {
        /// <summary>
        /// Values are sent as plain ints, so the numbers must match the server.
        /// </summary>
        public const int Server = 0;    //서버만
        public const int Others = 1;    //다른클라이언트만
        public const int All = 2;       //서버와 모든 클라이언트
        public const int Single = 3;    //나만
    }
}
