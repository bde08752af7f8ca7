/*
 * Holds a game-server session over one TCP and one UDP NetGameConnection. Connect shows a loader
 * and opens TCP. The first TCP packet (id 0) carries JSON: either an error, which disconnects and
 * shows an alert, or a Connect response that stores the UDP port. TryUdpConnect then opens UDP on
 * the same host, and its connect handler sends the local player id. All later packets from either
 * transport go to the level controller's ExecuteCmd, tagged with their packet type.
 */
using Game.Managers;
using Game.Network.RuntimeData;
using Game.Network.SerializableData;
using Garmerel.Network;
using System;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using Game.UI;
using Game.Match;
using Utils.Delegates.Shared;
using Object = UnityEngine.Object;

namespace Game.Network {
	public class GameServer {
		private string _host;
		private int _tcpPort, _udpPort;
		private NetGameConnection _tcpConnection;
		private NetGameConnection _udpConnection;

		public VoidDelegate
			onConnect,
			onDisconnect;

		public GameServer() {
			// TCP uses big-endian byte order and UDP uses little-endian; CreatePacket also makes
			// little-endian packets.
			_tcpConnection = new NetGameConnection(ProtocolType.Tcp) {
				LittleEndian = false
			};
			_tcpConnection.OnConnect += OnTcpConnected;
			_tcpConnection.OnDisсonnect += OnTcpDisconnected;
			_tcpConnection.OnError += OnTcpError;
			_tcpConnection.OnPacket += OnTcpPacket;

			_udpConnection = new NetGameConnection(ProtocolType.Udp) {
				LittleEndian = true
			};
			_udpConnection.OnConnect += OnUdpConnected;
			_udpConnection.OnDisсonnect += OnUdpDisconnected;
			_udpConnection.OnError += OnUdpError;
			_udpConnection.OnPacket += OnUdpPacket;
		}

		/// <summary>
		/// Calls InvokeEvents on the TCP connection only.
		/// </summary>
		public void Update() {
			_tcpConnection.InvokeEvents();
		}

		#region Tcp

		private void OnTcpConnected() {
			Debug.Log("Game. Tcp connected.");

			// 801 is the same id passed to ShowInfinitely in Connect, so this hides the loader
			// shown there.
			SplashPanelManager.Instance.HideImmediately(801);

			if(onConnect != null) {
				onConnect();
			}
		}

		private void OnTcpDisconnected() {
			Debug.Log("Game. Tcp disconnected.");

			if(onDisconnect != null) {
				onDisconnect();
			}

			// Only the "unknown" reason, which OnTcpError sets, returns to MenuScene; other
			// reasons leave the scene alone here.
			switch(NetworkClientManager.Instance.exitReason) {
				case "unknown":
					GameThreadManager.Instance.ChangeState("MenuScene");
					break;
			}
		}

		private void OnTcpError(Exception exception) {
			Debug.LogWarning("Handle game server exception : " + exception);
			NetworkClientManager.Instance.exitReason = "unknown";
			Disconnect();
		}

		private void OnTcpPacket(NetPacket packet) {
			// Packet id 0 is the JSON handshake; every other id is a game command.
			if(packet.Id == 0) {
				InitPacket(packet);
			} else {
				GMatch.Instance.levelController.ExecuteCmd(packet, EPacketType.Tcp);
			}
		}

		#endregion

		#region Udp

		private void OnUdpConnected() {
			Debug.Log("Game. Udp connected.");
			// Reads LocalPlayer from the level controller, so the match has to be set up before
			// UDP connects.
			var pack = new GPUdpInit {
				id = (byte)GMatch.Instance.levelController.LocalPlayer.data.id
			};

			_udpConnection.Send(pack.ToPacket());
		}

		private void OnUdpDisconnected() {
			Debug.Log("Game. Tcp disconnected.");
		}

		private void OnUdpError(Exception exception) {
			Debug.LogError(exception);
		}

		private void OnUdpPacket(NetPacket packet) {
			GMatch.Instance.levelController.ExecuteCmd(packet, EPacketType.Udp);
		}

		#endregion

		#region Connection

		public void Connect(string host, int port) {
			SplashPanelManager.Instance.ShowInfinitely(801,
				RemoteMutableData.localeData.response.locale.gameServerLoader);

			Debug.Log("Game. Connect.");
			   
			_host = host;
			_tcpPort = port;
			_tcpConnection.Connect(host, port);
		}

		/// <summary>
		/// _udpPort is 0 until InitPacketHandle has handled the Connect response, so this call
		/// belongs after the handshake.
		/// </summary>
		public void TryUdpConnect() {
			Debug.Log("Game. Try udp connected");
			_udpConnection.Connect(_host, _udpPort);
		}

		#endregion

		#region API

		public void Send(NetPacket packet) {
			_tcpConnection.Send(packet);
		}

		public void Disconnect() {
			_tcpConnection.Disconnect();
			_udpConnection.Disconnect();
		}
		#endregion

		#region Packets

		private void InitPacket(NetPacket packet) {
			var json = packet.ReadString(0);
			// The JSON is first read as an error envelope; an error field equal to
			// default(ErrorResponse) means no error.
			var errorResponse = JsonUtility.FromJson<MasterErrorData<ErrorResponse>>(json);

			if(!errorResponse.error.Equals(default(ErrorResponse))) {
				Debug.Log("Error json : " + json);
				NetworkClientManager.Instance.GameServer.Disconnect();
				var popupAlert = (AlertPopup)UIManager.Instance.Init("AlertPopup", 0);
				string title = "Error";
				string message = "Unknown error";
				// Only a failed Join gets localized text; any other request id shows "Error" and
				// "Unknown error".
				var serverApi = (EServerApi)errorResponse.requestId;
				switch(serverApi) {
					case EServerApi.Join:
						message = RemoteMutableData.localeData.response.locale.joinToGameError;
						title = RemoteMutableData.localeData.response.locale.errorPopupTitle;
						break;
					default:
						break;
				}

				popupAlert.Load(title, message);
				UIManager.Instance.PopupNavigationController.Push(popupAlert);
			} else {
				var data = JsonUtility.FromJson<MasterCommonData>(json);

				Debug.Log("Game Server Packet received : " + json);

				switch((EServerApi)data.requestId) {
					case EServerApi.Connect:
						InitPacketHandle(json);
						break;
					default:
						Debug.Log("Game Server first packet error");
						break;
				}

				// Hides the splash by the response's uniqueId, whatever the request id was.
				SplashPanelManager.Instance.HideImmediately(data.uniqueId);
			}

			// Runs on both branches, so the packet must not be used after this method returns.
			NetPool.Instance.ReleasePacket(packet);
		}

		private void InitPacketHandle(string json) {
			Debug.Log("GameServer Init Packet");
			var data = JsonUtility.FromJson<MasterResponseData<ConnectResponse>>(json);
			_udpPort = data.response.udp;
		}

		/// <summary>
		/// Pooled packets for sending, set to little-endian.
		/// </summary>
		public static NetPacket CreatePacket() {
			var pack = NetPool.Instance.CreatePacket();
			pack.LittleEndian = true;
			return pack;
		}

		#endregion
	}
}
