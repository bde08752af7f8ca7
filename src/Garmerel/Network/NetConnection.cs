/*
 * Runs one socket connection: an asynchronous DNS lookup, then connect, then sends plus a
 * continuous receive loop that cuts the byte stream into NetPacket objects. The path runs Connect,
 * GetHostCallback, BeginConnect, ConnectCallback, then Receive and ReceiveCallback, which hands
 * bytes to Read. Socket callbacks never raise events directly: they queue the handler calls, and
 * nothing fires until InvokeEvents is called. Subclasses supply framing through ReadHeader,
 * WriteHeader, CreatePacket and Setup; the defaults add no header and treat the buffered bytes as
 * one packet.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace Garmerel.Network
{
	public class NetConnection
	{
		public delegate void OnConnectDelegate();

		public delegate void OnDisconnectDelegate();

		public delegate void OnErrorDelegate(Exception exception);

		public delegate void OnPacketDelegate(NetPacket packet);

		protected const int RECEIVE_BUFFER_SIZE = 65536;

		protected string host;

		protected int port;

		protected Socket socket;

		protected IPAddress address;

		protected ProtocolType protocol;

		protected NetBuffer readBuffer;

		protected NetBuffer sendBuffer;

		protected int packetLength;

		/// <summary>
		/// True once the current packet's header is parsed and packetLength holds its body size, so
		/// a body split across receives is awaited without reading the header again.
		/// </summary>
		protected bool packetHeader;

		/// <summary>
		/// Numbers packets in CreatePacket; Reset starts it again at 0.
		/// </summary>
		protected uint packetId;

		private bool _isReconnect;

		/// <summary>
		/// Static, so InvokeEvents on any instance runs the queued events of every connection.
		/// </summary>
		protected static Queue<Action> _events = new Queue<Action>();

		public bool LittleEndian
		{
			get
			{
				return readBuffer.LittleEndian;
			}
			set
			{
				readBuffer.LittleEndian = value;
				sendBuffer.LittleEndian = value;
			}
		}
	    
        public bool IsReconnect
	    {
	        get { return _isReconnect; }
	    }

		public event OnConnectDelegate OnConnect;

		public event OnDisconnectDelegate OnDisсonnect;

		public event OnPacketDelegate OnPacket;

		public event OnErrorDelegate OnError;

		public NetConnection(ProtocolType type, int receiveBufferSize = 65536)
		{
			protocol = type;
			readBuffer = new NetBuffer(receiveBufferSize);
			sendBuffer = new NetBuffer();
		}

		public void Connect(string host, int port, bool isReconnect = false)
		{
		    _isReconnect = isReconnect;
            // Drops any previous socket and partial packet before the lookup.
            Reset();
			this.host = host;
			this.port = port;
			try
			{
				Dns.BeginGetHostEntry(host, GetHostCallback, null);
			}
			catch (Exception exception)
			{
				AddError(exception);
			}
		}

		public void Disconnect()
		{
			try
			{
				Reset();
				AddDisconnect();
			}
			catch (Exception exception)
			{
				AddError(exception);
			}
		}

		public void Send(NetPacket packet)
		{
			if (socket == null || !socket.Connected)
			{
				return;
			}
			try
			{
				lock (sendBuffer)
				{
					// A new buffer for each send, so bytes already handed to BeginSend are not
					// overwritten by the next Send.
					sendBuffer = new NetBuffer { LittleEndian = readBuffer.LittleEndian };
					WriteHeader(packet);
					sendBuffer.WriteBytes(packet.Data, 0, packet.Length);
					socket.BeginSend(sendBuffer.Data, 0, sendBuffer.Length, SocketFlags.None, SendCallback, null);
				}
			}
			catch (Exception exception)
			{
				AddError(exception);
			}
		}

		public void InvokeEvents()
		{
			// Each handler runs while the queue lock is held, so socket threads that want to queue
			// wait until it returns.
			while (_events.Count > 0)
			{
				lock (_events)
				{
					_events.Dequeue()();
				}
			}
		}

		protected void AddError(Exception exception)
		{
			// Subscribers are checked at queue time, as in the other Add methods, so events raised
			// with no handler attached are dropped, not delivered later.
			if (OnError == null)
			{
				return;
			}
			lock (_events)
			{
			    _events.Enqueue(() => OnError(exception));
			}
		}

		protected void AddPacket(NetPacket packet)
		{
			if (this.OnPacket == null)
			{
				return;
			}
			lock (_events)
			{
				_events.Enqueue(delegate
				{
					OnPacket(packet);
				});
			}
		}

		protected void AddConnect()
        {
            // Cleared here, so IsReconnect is true only from Connect(..., true) until that
            // connection succeeds.
            _isReconnect = false;

			if (OnConnect == null)
			{
				return;
			}
			lock (_events)
			{
				_events.Enqueue(delegate
				{
					OnConnect();
				});
			}
		}

		protected void AddDisconnect()
		{
			if (OnDisсonnect == null)
			{
				return;
			}
			lock (_events)
			{
				_events.Enqueue(delegate
				{
					OnDisсonnect();
				});
			}
		}

		private void GetHostCallback(IAsyncResult result)
		{
			try
			{
				// Only the first resolved address is tried.
				address = Dns.EndGetHostEntry(result).AddressList[0];
				BeginConnect();
			}
			catch (Exception exception)
			{
				AddError(exception);
			}
		}

		private void BeginConnect()
		{
			Reset();
			// Tcp gets a stream socket; any other protocol gets a datagram socket.
			socket = new Socket(address.AddressFamily, (protocol != ProtocolType.Tcp) ? SocketType.Dgram : SocketType.Stream, protocol);
			Setup();
			socket.BeginConnect(address, port, ConnectCallback, null);
		}

		private void ConnectCallback(IAsyncResult asyncResult)
		{
			try
			{
				socket.EndConnect(asyncResult);
				AddConnect();
				Receive();
			}
			catch (Exception exception)
			{
				AddError(exception);
			}
		}

		private void Receive()
		{
			if (socket == null || !socket.Connected)
			{
				Disconnect();
				return;
			}
			try
			{
				// Receives into the free space after the bytes already buffered, so new data
				// appends to a partial packet.
				socket.BeginReceive(readBuffer.Data, readBuffer.Length, readBuffer.Capacity - readBuffer.Length, SocketFlags.None, ReceiveCallback, null);
			}
			catch (Exception exception)
			{
				AddError(exception);
			}
		}

		private void ReceiveCallback(IAsyncResult asyncResult)
		{
			if (socket == null || !socket.Connected)
			{
				return;
			}
			try
			{
				int num = socket.EndReceive(asyncResult);
				// Zero bytes means the peer closed the connection.
				if (num <= 0)
				{
					Disconnect();
					return;
				}
				readBuffer.Length += num;
				Read(asyncResult);
			}
			catch (Exception exception)
			{
				AddError(exception);
			}
			// Runs after a caught error too, keeping the loop alive; Receive itself disconnects
			// once the socket is gone.
			Receive();
		}

		private void Read(IAsyncResult asyncResult)
		{
			while (true)
			{
				if (!packetHeader)
				{
					// If ReadHeader throws, for instance on too few header bytes, Position is
					// restored and parsing waits for more data.
					int position = readBuffer.Position;
					try
					{
						packetLength = ReadHeader();
						packetHeader = true;
					}
					catch (Exception ex)
					{
                        UnityEngine.Debug.Log(ex);
						readBuffer.Position = position;
						break;
					}
				}
				// The body is not complete yet, so stop with packetHeader still set.
				if (packetLength > readBuffer.Length - readBuffer.Position)
				{
					break;
				}
				NetPacket netPacket = CreatePacket();
				// A zero-length body still yields an empty packet.
				if (packetLength > 0)
				{
					netPacket.WriteBytes(readBuffer.Data, readBuffer.Position, packetLength);
					netPacket.Position = 0;
					readBuffer.Position += packetLength;
				}
				AddPacket(netPacket);
                // Leftover bytes move to the front. With Length 10 and a 6-byte packet consumed,
                // the 4 remaining bytes go to index 0, Length becomes 4 and Position 0, and the
                // loop reads the next header.
                if (readBuffer.Position < readBuffer.Length)
                {
                    int position = readBuffer.Position;
                    readBuffer.ReadBytes(readBuffer.Data, 0, readBuffer.Length - readBuffer.Position);
                    packetHeader = false;
                    packetLength = 0;
                    // position was saved before ReadBytes moved Position to Length; the Length
                    // setter clamps Position, and the next line sets it to 0.
                    readBuffer.Length -= position;
                    readBuffer.Position = 0;
                    continue;
                }
				packetHeader = false;
				packetLength = 0;
				readBuffer.Length = 0;
				readBuffer.Position = 0;
				break;
			}
		}

		private void SendCallback(IAsyncResult asyncResult)
		{
			try
			{
				socket.EndSend(asyncResult);
			}
			catch (Exception exception)
			{
				AddError(exception);
			}
		}

		protected virtual void Reset()
		{
			if (socket != null)
			{
				socket.Close();
				socket = null;
			}
			readBuffer.Length = 0;
			packetLength = 0;
			packetHeader = false;
			packetId = 0u;
		}

		protected virtual int ReadHeader()
		{
			// Default framing: no header, and the body length is the whole buffered Length.
			return readBuffer.Length;
		}

		protected virtual void WriteHeader(NetPacket packet)
		{
		}

		protected virtual NetPacket CreatePacket()
		{
			NetPacket netPacket = NetPool.Instance.CreatePacket();
			// Post-increment gives the ids 0, 1, 2, ... in arrival order.
			netPacket.Id = packetId++;
			netPacket.LittleEndian = LittleEndian;
			return netPacket;
		}

		protected virtual void Setup()
		{
		}
	}
}
