/*
 * Join reply with response text, system header and an event name; the @ prefix lets the keyword
 * event be the field name.
 */
using System;
using UnityEngine;

namespace Game.Network.SerializableData
{

	[Serializable]
	public struct JoinResponse
	{
		public string response;
		public system system;
		public string @event;
	}
}
