using Garmerel.Network;
using Xunit;

public class NetworkTests
{
    [Fact]
    public void NetBufferWritesBigEndianAndReadsBack()
    {
        var buffer = new NetBuffer();
        buffer.WriteInt16(0x21D);
        buffer.WriteInt32(300);
        Assert.Equal(new byte[] { 0x02, 0x1D, 0, 0, 0x01, 0x2C }, buffer.Data[..6]);
        buffer.Position = 0;
        Assert.Equal(0x21D, buffer.ReadInt16());
        Assert.Equal(300, buffer.ReadInt32());
    }
}
