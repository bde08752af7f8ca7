/*
 * Scene list; each scene has an id and an array of graphics bundle entries.
 */
using System;

namespace Game.Network.SerializableData
{

	[Serializable]
	public struct SceneLibData
	{
		public int id;
		public BundleLibData[] graphics;
	}

	[Serializable]
	public struct SceneResponse
	{
		public SceneLibData[] scene;
	}
}
