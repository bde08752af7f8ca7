/*
 * Generic serializable envelope: a cmd string plus a data payload of type T.
 */
using System;

namespace Game.Network.SerializableData {
	[Serializable]
	public struct CmdData<T> {
		public string cmd;
		public T data;
	}
}
