/*
 * Notification list; each entry has type, title, text and description strings.
 */
using System;

namespace Game.Network.SerializableData
{
	[Serializable]
	public struct NotificationResponse
	{

		public NotificationData[] notifications;
		[Serializable]
		public struct NotificationData
		{
			public string type;
			public string title;
			public string text;
			public string description;
		}
	}
}
