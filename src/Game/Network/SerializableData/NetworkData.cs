/*
 * Defines the binary layouts exchanged with the game server. Structs with a static FromPacket
 * decode fields into a caller-supplied struct passed by ref; structs with ToPacket build an
 * outgoing packet that starts with a one-byte command code. Fields are read back to back, so each
 * decoder must match the sender's order and sizes exactly. Several decoders take a player id from
 * the low 7 bits of a signed header byte and a flag from its top bit.
 */
using Garmerel.Network;

namespace Game.Network.SerializableData {
    public struct GPPlayer {
        public bool isGround;
        public bool isNoob;
        public int id;
        public float mass;
        public float radius;
        public string nickname;
        public ushort skinId;
        public uint color;
        public float x;
        public float y;
        public float z;

        /// <summary>
        /// Keeps the raw header byte after decoding; isGround and id are both derived from it.
        /// </summary>
        private sbyte _header;

        /// <summary>
        /// Reads a header byte, mass, radius, a 16-bit nickname size followed by the nickname, skin
        /// id, color, a noob byte, then x, y and z: 30 bytes plus the nickname.
        /// </summary>
        public static void FromPacket(NetPacket packet, ref GPPlayer gpPlayer) {
            gpPlayer._header = packet.ReadInt8();
            // The id takes the low 7 bits of the header and isGround its top bit.
            gpPlayer.isGround = (gpPlayer._header & 128) != 0;
            // Example: header byte 0x85 is read as sbyte -123; -123 & 128 is 128, so isGround is
            // true, and -123 & 127 is 5, so id is 5.
            gpPlayer.id = gpPlayer._header & 127;
            gpPlayer.mass = packet.ReadSingle();
            gpPlayer.radius = packet.ReadSingle();

            var size = packet.ReadUInt16();
            gpPlayer.nickname = packet.ReadString(size);
            gpPlayer.skinId = packet.ReadUInt16();
            gpPlayer.color = packet.ReadUInt32();
            // Only the value 1 counts as true; 0 or any other byte gives false.
            gpPlayer.isNoob = packet.ReadUInt8() == 1;

            gpPlayer.x = packet.ReadSingle();
            gpPlayer.y = packet.ReadSingle();
            gpPlayer.z = packet.ReadSingle();
        }
    }

    public struct GPMeal {
        public ushort id;
        public float mass;
        public float radius;
        public byte boost;
        public float x;
        public float y;
        public float z;
        public byte appear;
        public float ax;
        public float ay;
        public float az;

        /// <summary>
        /// Reads 24 bytes, plus 12 more when appear is 1.
        /// </summary>
        public static void FromPacket(NetPacket packet, ref GPMeal gpMeal) {
            gpMeal.id = packet.ReadUInt16();
            gpMeal.mass = packet.ReadSingle();
            gpMeal.radius = packet.ReadSingle();
            gpMeal.boost = packet.ReadUInt8();
            gpMeal.x = packet.ReadSingle();
            gpMeal.y = packet.ReadSingle();
            gpMeal.z = packet.ReadSingle();
            gpMeal.appear = packet.ReadUInt8();

            // When appear is 0 the offsets are zeroed and when it is 1 three more floats are read;
            // any other value reads nothing and leaves ax, ay and az as they were in the struct
            // passed in.
            if (gpMeal.appear == 0) {
                gpMeal.ax = 0f;
                gpMeal.ay = 0f;
                gpMeal.az = 0f;
            } else if (gpMeal.appear == 1) {
                gpMeal.ax = packet.ReadSingle();
                gpMeal.ay = packet.ReadSingle();
                gpMeal.az = packet.ReadSingle();
            }
        }
    }

    public struct GPState {
        public sbyte playerId;
        public float mass;
        public float radius;

        /// <summary>
        /// Nine bytes: a signed player id, then mass and radius.
        /// </summary>
        public static void FromPacket(NetPacket packet, ref GPState gpState) {
            gpState.playerId = packet.ReadInt8();
            gpState.mass = packet.ReadSingle();
            gpState.radius = packet.ReadSingle();
        }
    }

    public struct GPBoost {
        public sbyte playerId;
        public sbyte boost;

        /// <summary>
        /// Two signed bytes: the player id, then the boost value.
        /// </summary>
        public static void FromPacket(NetPacket packet, ref GPBoost gpBoost) {
            gpBoost.playerId = packet.ReadInt8();
            gpBoost.boost = packet.ReadInt8();
        }
    }

    public struct GPSync {
        public bool isGround;
        public int playerId;
        private sbyte _header;
        public float x;
        public float y;
        public float z;
        public float Scores;

        /// <summary>
        /// isGround tests bit 8, which the sign-extended sbyte has when the header's top bit is set;
        /// the id is the low 7 bits.
        /// </summary>
        public static void FromPacket(NetPacket packet, ref GPSync gpSync) {
            gpSync._header = packet.ReadInt8();
            gpSync.isGround = (gpSync._header & 256) != 0;
            gpSync.playerId = gpSync._header & 127;
            // With fewer than 16 bytes left only the header is decoded, and x, y, z and Scores
            // keep the values the passed struct already had.
            if (packet.Length - packet.Position < 16)
                return;
            gpSync.x = packet.ReadSingle();
            gpSync.y = packet.ReadSingle();
            gpSync.z = packet.ReadSingle();
            gpSync.Scores = packet.ReadSingle();
        }
    }

    public struct GPTick {
        public bool isGround;
        public int playerId;
        public sbyte dx;
        public sbyte dy;
        public sbyte dz;
        private sbyte _header;

        /// <summary>
        /// Per-tick movement as signed one-byte deltas; isGround is the header's top bit, read as in
        /// GPSync.
        /// </summary>
        public static void FromPacket(NetPacket packet, ref GPTick gpTick) {
            gpTick._header = packet.ReadInt8();
            gpTick.isGround = (gpTick._header & 256) != 0;
            gpTick.playerId = gpTick._header & 127;
            // Each axis delta is a signed byte, so one tick moves between -128 and 127 along that
            // axis.
            gpTick.dx = packet.ReadInt8();
            gpTick.dy = packet.ReadInt8();
            gpTick.dz = packet.ReadInt8();
        }
    }

    public struct GPCollide {
        public bool isDead1;
        public bool isDead2;
        public int playerId1;
        public int playerId2;
        private sbyte _player1Header;
        private sbyte _player2Header;

        /// <summary>
        /// Two headers are read before decoding, each giving an id in its low 7 bits; the dead
        /// flags test bit 8, set by the sign extension when a header's top bit is set.
        /// </summary>
        public static void FromPacket(NetPacket packet, ref GPCollide gpCollide) {
            gpCollide._player1Header = packet.ReadInt8();
            gpCollide._player2Header = packet.ReadInt8();
            gpCollide.isDead1 = (gpCollide._player1Header & 256) != 0;
            gpCollide.isDead2 = (gpCollide._player2Header & 256) != 0;
            gpCollide.playerId1 = gpCollide._player1Header & 127;
            gpCollide.playerId2 = gpCollide._player2Header & 127;
        }
    }

    public struct GPEffectInfate {
        public sbyte playerId;
        public sbyte effectId;
        public sbyte effect;
        public sbyte ability;
        public sbyte otherId;

        /// <summary>
        /// Five signed bytes, read in the order the fields are declared.
        /// </summary>
        public static void FromPacket(NetPacket packet, ref GPEffectInfate gpEffectInfate) {
            gpEffectInfate.playerId = packet.ReadInt8();
            gpEffectInfate.effectId = packet.ReadInt8();
            gpEffectInfate.effect = packet.ReadInt8();
            gpEffectInfate.ability = packet.ReadInt8();
            gpEffectInfate.otherId = packet.ReadInt8();
        }
    }

    public struct GPEffectCollapse {
        public sbyte playerId;
        public sbyte effectId;

        public static void FromPacket(NetPacket packet, ref GPEffectCollapse gpEffectCollapse) {
            gpEffectCollapse.playerId = packet.ReadInt8();
            gpEffectCollapse.effectId = packet.ReadInt8();
        }
    }

    public struct GPAbility {
        public sbyte playerId;
        public sbyte ability;
        public sbyte state;

        /// <summary>
        /// Three signed bytes: player id, ability, then state.
        /// </summary>
        public static void FromPacket(NetPacket packet, ref GPAbility gpAbility) {
            gpAbility.playerId = packet.ReadInt8();
            gpAbility.ability = packet.ReadInt8();
            gpAbility.state = packet.ReadInt8();
        }
    }

    public struct GPDie {
        public sbyte playerId;

        public static void FromPacket(NetPacket packet, ref GPDie gpDie) {
            gpDie.playerId = packet.ReadInt8();
        }
    }

    public struct GPResurrect {
        public sbyte playerId;

        public static void FromPacket(NetPacket packet, ref GPResurrect gpResurrect) {
            gpResurrect.playerId = packet.ReadInt8();
        }
    }

    public struct GPStage {
        public sbyte stage;

        public static void FromPacket(NetPacket packet, ref GPStage gpStage) {
            gpStage.stage = packet.ReadInt8();
        }
    }

    public struct GPControl {
        public byte mask;

        /// <summary>
        /// Command 0 followed by the mask byte. This packet comes from NetPool directly, while the
        /// other builders use GameServer.CreatePacket.
        /// </summary>
        public NetPacket ToPacket() {
            var packet = NetPool.Instance.CreatePacket();
            packet.WriteInt8(0);
            packet.WriteInt8(mask);
            return packet;
        }
    }

    public struct GPTurn {
        public float a;

        /// <summary>
        /// Command 1 followed by the float a: five bytes in all.
        /// </summary>
        public NetPacket ToPacket() {
            var packet = GameServer.CreatePacket();
            packet.WriteInt8(1);
            packet.WriteSingle(a);
            return packet;
        }
    }

    public struct GPDropServer {
        /// <summary>
        /// Command 3 with no payload.
        /// </summary>
        public NetPacket ToPacket() {
            var packet = GameServer.CreatePacket();
            packet.WriteInt8(3);
            return packet;
        }
    }

    public struct GPPing {
        /// <summary>
        /// Command 4 with no payload.
        /// </summary>
        public NetPacket ToPacket() {
            var packet = GameServer.CreatePacket();
            packet.WriteInt8(4);
            return packet;
        }
    }

    public struct GPUse {
        public byte boostId;

        /// <summary>
        /// Command 5 followed by the boost id byte.
        /// </summary>
        public NetPacket ToPacket() {
            var packet = GameServer.CreatePacket();
            packet.WriteInt8(5);
            packet.WriteInt8(boostId);
            return packet;
        }
    }

    public struct GPUdpInit {
        public byte id;
        public NetPacket ToPacket() {
            var packet = GameServer.CreatePacket();
            // Command code 255 followed by the id byte.
            packet.WriteInt8(255);
            packet.WriteInt8(id);
            return packet;
        }
    }
}
