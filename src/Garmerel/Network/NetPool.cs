/*
 * Keeps a reusable queue of NetPacket objects behind a static Instance, which Awake sets, so
 * Instance is null until the component wakes. CreatePacket takes a pooled packet or allocates one
 * when the queue is empty, and ReleasePacket puts a packet back. Locks let socket threads share
 * the queue.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garmerel.Network
{
	public sealed class NetPool : MonoBehaviour
	{
		private static NetPool _instance;

		private readonly Queue<NetPacket> _pool = new Queue<NetPacket>();

        private NetPool()
        {
            
        }

		public static NetPool Instance
		{
			get
			{
				return _instance;
			}
		}

		public int Size
		{
			get
			{
				return _pool.Count;
			}
		}

		private void Awake()
		{
			Object.DontDestroyOnLoad(this);
			_instance = this;
		}

		public void Create(int poolSize)
		{
			for (int i = 0; i < poolSize; i++)
			{
				lock (_pool)
				{
					_pool.Enqueue(new NetPacket());
				}
			}
		}

		public NetPacket CreatePacket()
		{
			lock (_pool)
			{
				if (_pool.Count > 0)
				{
					return _pool.Dequeue();
				}
			}
			return new NetPacket();
		}

		public void ReleasePacket(NetPacket packet)
		{
			lock (_pool)
			{
				// Setting Length to 0 also moves Position to 0; Id and LittleEndian keep their old
				// values.
				packet.Length = 0;
				_pool.Enqueue(packet);
			}
		}
	}
}
