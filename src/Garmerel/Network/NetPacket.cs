/*
 * A NetBuffer starting at 256 bytes, with an Id that NetConnection.CreatePacket sets.
 */
namespace Garmerel.Network
{
	public class NetPacket : NetBuffer
	{
		public uint Id
		{
			get;
			set;
		}

		public NetPacket()
			: base(256)
		{
		}
	}
}
