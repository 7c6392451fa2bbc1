/*
 * Checks NetObject's static memcpy and memmove on small arrays. Copies that fit land at the given
 * offsets. A copy that would run past either buffer leaves the destination all zero. memmove
 * shifts the remaining bytes to the front without clearing what is left at the end.
 */
using Xunit;

// The receive buffer's copies (NetObject.MsgReceive, NetSocket.ProcessPacket, the save files).
public class NetObjectTests
{
	[Fact]
	public void MemcpyCopiesOnlyWhenBothBuffersHoldTheBytes()
	{
		byte[] src = { 1, 2, 3, 4, 5, 6 };
		byte[] head = new byte[4], slice = new byte[2], into = new byte[5];
		NetObject.memcpy(ref head, src, 4);
		NetObject.memcpy(ref slice, src, 4, 2);
		// Destination offset 3 with two bytes fills indices 3 and 4 exactly, the last slot of the
		// five-byte array.
		NetObject.memcpy(ref into, 3, new byte[] { 7, 8 }, 2);
		Assert.Equal(new byte[] { 1, 2, 3, 4 }, head);
		Assert.Equal(new byte[] { 5, 6 }, slice);
		Assert.Equal(new byte[] { 0, 0, 0, 7, 8 }, into);

		byte[] shortDst = new byte[4], pastSrc = new byte[2], pastDst = new byte[5];
		NetObject.memcpy(ref shortDst, src, 5);
		// Source offset 5 plus two bytes reaches index 7, past the six-byte source.
		NetObject.memcpy(ref pastSrc, src, 5, 2);
		// Destination offset 4 plus two bytes needs six slots in a five-byte array.
		NetObject.memcpy(ref pastDst, 4, new byte[] { 7, 8 }, 2);
		Assert.Equal(new byte[4], shortDst);
		Assert.Equal(new byte[2], pastSrc);
		Assert.Equal(new byte[5], pastDst);
	}

	[Fact]
	public void MemmoveDropsTheConsumedBytesFromTheFront()
	{
		byte[] buffer = { 1, 2, 3, 4, 5 };
		NetObject.memmove(ref buffer, 2);
		// The three bytes after the first two move forward, and the old tail 4, 5 stays.
		Assert.Equal(new byte[] { 3, 4, 5, 4, 5 }, buffer);
		// A count larger than the buffer changes nothing.
		NetObject.memmove(ref buffer, 6);
		Assert.Equal(new byte[] { 3, 4, 5, 4, 5 }, buffer);
	}
}
