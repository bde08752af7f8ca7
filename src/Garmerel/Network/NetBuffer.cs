/*
 * Growable byte buffer for building and parsing network messages. Writers append integers, floats,
 * raw bytes and UTF-8 text at Position and grow Data as needed. Readers consume from Position up
 * to Length and throw EndOfStreamException when too few bytes remain. Multi-byte values follow the
 * byte order chosen by LittleEndian, and floats and doubles travel as their raw bit patterns.
 * Moving Position past Length extends Length, so each write also marks its bytes as valid.
 * NetPacket derives from it, and NetConnection uses one to gather received bytes and another to
 * build each send.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace Garmerel.Network
{
	public class NetBuffer
	{
		/// <summary>
		/// Both fields share offset 0, so writing one and reading the other reinterprets the same
		/// four bytes without numeric conversion; 1.0f comes back as the int 0x3F800000.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		private struct IntFloatConverter
		{
			[FieldOffset(0)]
			private int _int;

			[FieldOffset(0)]
			private float _float;

			public int ToInt(float value)
			{
				_float = value;
				return _int;
			}

			public float ToFloat(int value)
			{
				_int = value;
				return _float;
			}
		}

		/// <summary>
		/// When this equals BitConverter.IsLittleEndian, multi-byte values are stored low byte
		/// first, otherwise high byte first; the writer and the reader of a buffer must use the
		/// same setting.
		/// </summary>
		public bool LittleEndian;

		/// <summary>
		/// A mutable struct held in a field, so ToInt and ToFloat write into this field itself, not
		/// into a copy.
		/// </summary>
		private IntFloatConverter _converter;

		/// <summary>
		/// _length counts the valid bytes in Data, and _position is the next read or write index.
		/// </summary>
		protected int _length;

		protected int _position;

		public int Capacity
		{
			get;
			protected set;
		}

		public byte[] Data
		{
			get;
			protected set;
		}

		public int Length
		{
			get
			{
				return _length;
			}
			// Negative values are ignored. A value above Capacity reallocates first, and a value
			// below Position pulls Position back, so Position never ends up past Length.
			set
			{
				if (value < 0)
				{
					return;
				}
				if (value > Capacity)
				{
					Resize(value);
				}
				if (_position > value)
				{
					_position = value;
				}
				_length = value;
			}
		}

		public int Position
		{
			get
			{
				return _position;
			}
			// Values outside 0..Capacity are ignored without error. Moving past _length extends
			// it, and this is how the write methods grow Length as they step Position one byte at
			// a time.
			set
			{
				if (value >= 0 && value <= Capacity)
				{
					if (value > _length)
					{
						_length = value;
					}
					_position = value;
				}
			}
		}

		/// <summary>
		/// Capacity starts at 0, so Resize allocates exactly capacity bytes; a capacity of 0 leaves
		/// Data null until the first write.
		/// </summary>
		public NetBuffer(int capacity = 256)
		{
			Resize(capacity);
		}

		protected virtual bool Resize(int size)
		{
			if (size <= Capacity)
			{
				return false;
			}
			// Growth at least doubles: with Capacity 256, a request for 300 gives 512 and a
			// request for 600 gives 600.
			int num = Math.Max(size, Capacity * 2);
			byte[] array = new byte[num];
			Capacity = num;
			// Only the first Length bytes carry over to the new array.
			if (Data != null && Length != 0)
			{
				Buffer.BlockCopy(Data, 0, array, 0, Length);
			}
			Data = array;
			return true;
		}

		/// <summary>
		/// Decodes every byte from 0 to Length as UTF-8, wherever Position stands.
		/// </summary>
		public override string ToString()
		{
			if (Length == 0)
			{
				return string.Empty;
			}
			return Encoding.UTF8.GetString(Data, 0, Length);
		}

		public int WriteInt8(byte value)
		{
			// Resize returns false when there is already room, so this reallocates only when
			// Position + 1 exceeds Capacity.
			Resize(Position + 1);
			byte[] data = Data;
			int position;
			// Stores at the old Position and then advances; the Position setter also extends
			// Length.
			Position = (position = Position) + 1;
			data[position] = value;
			return 1;
		}

		public int WriteUInt8(sbyte value)
		{
			return WriteInt8((byte)value);
		}

		public int WriteInt16(short value)
		{
			Resize(Position + 2);
			int position;
			// Example on a little-endian machine with LittleEndian false: 0x0102 is written as 01
			// then 02.
			if (BitConverter.IsLittleEndian == LittleEndian)
			{
				byte[] data = Data;
				Position = (position = Position) + 1;
				data[position] = (byte)value;
				byte[] data2 = Data;
				Position = (position = Position) + 1;
				data2[position] = (byte)(value >> 8);
			}
			else
			{
				byte[] data3 = Data;
				Position = (position = Position) + 1;
				data3[position] = (byte)(value >> 8);
				byte[] data4 = Data;
				Position = (position = Position) + 1;
				data4[position] = (byte)value;
			}
			return 2;
		}

		public int WriteUInt16(ushort value)
		{
			return WriteInt16((short)value);
		}

		public int WriteInt32(int value)
		{
			Resize(Position + 4);
			int position;
			if (BitConverter.IsLittleEndian == LittleEndian)
			{
				byte[] data = Data;
				Position = (position = Position) + 1;
				data[position] = (byte)value;
				byte[] data2 = Data;
				Position = (position = Position) + 1;
				data2[position] = (byte)(value >> 8);
				byte[] data3 = Data;
				Position = (position = Position) + 1;
				data3[position] = (byte)(value >> 16);
				byte[] data4 = Data;
				Position = (position = Position) + 1;
				data4[position] = (byte)(value >> 24);
			}
			else
			{
				byte[] data5 = Data;
				Position = (position = Position) + 1;
				data5[position] = (byte)(value >> 24);
				byte[] data6 = Data;
				Position = (position = Position) + 1;
				data6[position] = (byte)(value >> 16);
				byte[] data7 = Data;
				Position = (position = Position) + 1;
				data7[position] = (byte)(value >> 8);
				byte[] data8 = Data;
				Position = (position = Position) + 1;
				data8[position] = (byte)value;
			}
			return 4;
		}

		public int WriteUInt32(uint value)
		{
			// The cast keeps the bits, so 0xFFFFFFFF is written as the int -1, four 0xFF bytes.
			return WriteInt32((int)value);
		}

		public int WriteInt64(long value)
		{
			Resize(Position + 8);
			int position;
			if (BitConverter.IsLittleEndian == LittleEndian)
			{
				byte[] data = Data;
				Position = (position = Position) + 1;
				data[position] = (byte)value;
				byte[] data2 = Data;
				Position = (position = Position) + 1;
				data2[position] = (byte)(value >> 8);
				byte[] data3 = Data;
				Position = (position = Position) + 1;
				data3[position] = (byte)(value >> 16);
				byte[] data4 = Data;
				Position = (position = Position) + 1;
				data4[position] = (byte)(value >> 24);
				byte[] data5 = Data;
				Position = (position = Position) + 1;
				data5[position] = (byte)(value >> 32);
				byte[] data6 = Data;
				Position = (position = Position) + 1;
				data6[position] = (byte)(value >> 40);
				byte[] data7 = Data;
				Position = (position = Position) + 1;
				data7[position] = (byte)(value >> 48);
				byte[] data8 = Data;
				Position = (position = Position) + 1;
				data8[position] = (byte)(value >> 56);
			}
			else
			{
				byte[] data9 = Data;
				Position = (position = Position) + 1;
				data9[position] = (byte)(value >> 56);
				byte[] data10 = Data;
				Position = (position = Position) + 1;
				data10[position] = (byte)(value >> 48);
				byte[] data11 = Data;
				Position = (position = Position) + 1;
				data11[position] = (byte)(value >> 40);
				byte[] data12 = Data;
				Position = (position = Position) + 1;
				data12[position] = (byte)(value >> 32);
				byte[] data13 = Data;
				Position = (position = Position) + 1;
				data13[position] = (byte)(value >> 24);
				byte[] data14 = Data;
				Position = (position = Position) + 1;
				data14[position] = (byte)(value >> 16);
				byte[] data15 = Data;
				Position = (position = Position) + 1;
				data15[position] = (byte)(value >> 8);
				byte[] data16 = Data;
				Position = (position = Position) + 1;
				data16[position] = (byte)value;
			}
			return 8;
		}

		public int WriteUInt64(ulong value)
		{
			return WriteInt64((long)value);
		}

		public int WriteSingle(float value)
		{
			// Writes the float's IEEE 754 bit pattern as an int, so ReadSingle returns the exact
			// same value.
			return WriteInt32(_converter.ToInt(value));
		}

		public int WriteDouble(double value)
		{
			return WriteInt64(BitConverter.DoubleToInt64Bits(value));
		}

		public int WriteBytes(byte[] source, int offset = 0, int count = 0)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			int num = source.Length;
			// This check uses the caller's count before a count of 0 is expanded. An offset equal
			// to source.Length therefore passes and writes zero bytes.
			if (offset < 0 || offset + count > num)
			{
				throw new ArgumentOutOfRangeException("offset");
			}
			if (count < 0)
			{
				throw new ArgumentOutOfRangeException("count");
			}
			// Count 0 means the rest of source: 10 bytes with offset 4 copies 6.
			if (count == 0)
			{
				count = num - offset;
			}
			Resize(Position + count);
			Buffer.BlockCopy(source, offset, Data, Position, count);
			Position += count;
			return count;
		}

		/// <summary>
		/// Writes raw UTF-8 with no length prefix or terminator, so the reader must learn the byte
		/// count some other way.
		/// </summary>
		public int WriteString(string value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			int byteCount = Encoding.UTF8.GetByteCount(value);
			Resize(Position + byteCount);
			// GetBytes encodes straight into Data at Position, and its result equals byteCount.
			Position += Encoding.UTF8.GetBytes(value, 0, value.Length, Data, Position);
			return byteCount;
		}

		public sbyte ReadInt8()
		{
			// The check comes before Position moves, so a failed read leaves Position unchanged.
			if (Length - Position < 1)
			{
				throw new EndOfStreamException();
			}
			byte[] data = Data;
			int position;
			Position = (position = Position) + 1;
			return (sbyte)data[position];
		}

		public byte ReadUInt8()
		{
			// Reinterprets the signed byte: -1 reads back as 255.
			return (byte)ReadInt8();
		}

		public short ReadInt16()
		{
			if (Length - Position < 2)
			{
				throw new EndOfStreamException();
			}
			int position;
			if (BitConverter.IsLittleEndian == LittleEndian)
			{
				byte[] data = Data;
				Position = (position = Position) + 1;
				byte b = data[position];
				byte[] data2 = Data;
				Position = (position = Position) + 1;
				// Bytes are combined in the same order WriteInt16 used, and the short cast turns
				// 0xFF 0xFF into -1.
				return (short)(b | (data2[position] << 8));
			}
			byte[] data3 = Data;
			Position = (position = Position) + 1;
			int num = data3[position] << 8;
			byte[] data4 = Data;
			Position = (position = Position) + 1;
			return (short)(num | data4[position]);
		}

		public ushort ReadUInt16()
		{
			return (ushort)ReadInt16();
		}

		public int ReadInt32()
		{
			if (Length - Position < 4)
			{
				throw new EndOfStreamException();
			}
			int position;
			if (BitConverter.IsLittleEndian == LittleEndian)
			{
				byte[] data = Data;
				Position = (position = Position) + 1;
				byte b = data[position];
				byte[] data2 = Data;
				Position = (position = Position) + 1;
				int num = b | (data2[position] << 8);
				byte[] data3 = Data;
				Position = (position = Position) + 1;
				int num2 = num | (data3[position] << 16);
				byte[] data4 = Data;
				Position = (position = Position) + 1;
				return num2 | (data4[position] << 24);
			}
			byte[] data5 = Data;
			Position = (position = Position) + 1;
			int num3 = data5[position] << 24;
			byte[] data6 = Data;
			Position = (position = Position) + 1;
			int num4 = num3 | (data6[position] << 16);
			byte[] data7 = Data;
			Position = (position = Position) + 1;
			int num5 = num4 | (data7[position] << 8);
			byte[] data8 = Data;
			Position = (position = Position) + 1;
			return num5 | data8[position];
		}

		public uint ReadUInt32()
		{
			return (uint)ReadInt32();
		}

		public long ReadInt64()
		{
			if (Length - Position < 8)
			{
				throw new EndOfStreamException();
			}
			int position;
			if (BitConverter.IsLittleEndian == LittleEndian)
			{
				byte[] data = Data;
				Position = (position = Position) + 1;
				byte b = data[position];
				byte[] data2 = Data;
				Position = (position = Position) + 1;
				// Each byte is widened to long before shifting, because an int shift count is
				// taken modulo 32 and an int shifted by 32 would not move.
				long num = b | ((long)data2[position] << 8);
				byte[] data3 = Data;
				Position = (position = Position) + 1;
				long num2 = num | ((long)data3[position] << 16);
				byte[] data4 = Data;
				Position = (position = Position) + 1;
				long num3 = num2 | ((long)data4[position] << 24);
				byte[] data5 = Data;
				Position = (position = Position) + 1;
				long num4 = num3 | ((long)data5[position] << 32);
				byte[] data6 = Data;
				Position = (position = Position) + 1;
				long num5 = num4 | ((long)data6[position] << 40);
				byte[] data7 = Data;
				Position = (position = Position) + 1;
				long num6 = num5 | ((long)data7[position] << 48);
				byte[] data8 = Data;
				Position = (position = Position) + 1;
				return num6 | ((long)data8[position] << 56);
			}
			byte[] data9 = Data;
			Position = (position = Position) + 1;
			long num7 = (long)data9[position] << 56;
			byte[] data10 = Data;
			Position = (position = Position) + 1;
			long num8 = num7 | ((long)data10[position] << 48);
			byte[] data11 = Data;
			Position = (position = Position) + 1;
			long num9 = num8 | ((long)data11[position] << 40);
			byte[] data12 = Data;
			Position = (position = Position) + 1;
			long num10 = num9 | ((long)data12[position] << 32);
			byte[] data13 = Data;
			Position = (position = Position) + 1;
			long num11 = num10 | ((long)data13[position] << 24);
			byte[] data14 = Data;
			Position = (position = Position) + 1;
			long num12 = num11 | ((long)data14[position] << 16);
			byte[] data15 = Data;
			Position = (position = Position) + 1;
			long num13 = num12 | ((long)data15[position] << 8);
			byte[] data16 = Data;
			Position = (position = Position) + 1;
			return num13 | data16[position];
		}

		public ulong ReadUInt64()
		{
			return (ulong)ReadInt64();
		}

		public float ReadSingle()
		{
			if (Length - Position < 4)
			{
				throw new EndOfStreamException();
			}
			// Reinterprets the read bits through the converter, the inverse of WriteSingle.
			return _converter.ToFloat(ReadInt32());
		}

		/// <summary>
		/// Reads the bits in the byte order LittleEndian says, as WriteDouble writes them, and
		/// reinterprets them as a double.
		/// </summary>
		public double ReadDouble()
		{
			if (Length - Position < 8)
			{
				throw new EndOfStreamException();
			}
			return BitConverter.Int64BitsToDouble(ReadInt64());
		}

		/// <summary>
		/// Copies count bytes from Position into dest at offset and advances Position; the argument
		/// checks mirror WriteBytes.
		/// </summary>
		public void ReadBytes(byte[] dest, int offset = 0, int count = 0)
		{
			if (dest == null)
			{
				throw new ArgumentNullException("dest");
			}
			int num = dest.Length;
			if (offset < 0 || offset + count > num)
			{
				throw new ArgumentOutOfRangeException("offset");
			}
			if (count < 0)
			{
				throw new ArgumentOutOfRangeException("count");
			}
			// With count 0 this end-of-data check uses the expanded count, the rest of dest from
			// offset.
			if (Position + (count == 0 ? num - offset : count) > Length)
			{
				throw new EndOfStreamException();
			}
			if (count == 0)
			{
				count = num - offset;
			}
			Buffer.BlockCopy(Data, Position, dest, offset, count);
			Position += count;
		}

		/// <summary>
		/// A count of 0 means everything from Position to Length.
		/// </summary>
		public string ReadString(int count = 0)
		{
			if (count == 0)
			{
				count = Length - Position;
			}
			// Reached with count still 0 only when Position is already at Length.
			if (count == 0)
			{
				return string.Empty;
			}
			if (Length - Position < count)
			{
				throw new EndOfStreamException();
			}
			// A count that ends inside a multi-byte UTF-8 sequence decodes that partial sequence
			// as replacement characters.
			string result = Encoding.UTF8.GetString(Data, Position, count);
			Position += count;
			return result;
		}
	}
}
