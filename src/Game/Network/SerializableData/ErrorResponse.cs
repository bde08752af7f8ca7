/*
 * Error payload with type, message, stack lines and an untyped meta object.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct ErrorResponse
	{
		public string type;
		public string message;
		public object meta;
		public string[] stack;
	}
}
