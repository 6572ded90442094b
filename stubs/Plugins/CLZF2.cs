// Stands in for CLZF2 (a third-party LZF compression helper): compresses with the framework's Deflate.
using System.IO;
using System.IO.Compression;

public class CLZF2
{
	public static byte[] Compress(byte[] inputBytes)
	{
		MemoryStream output = new MemoryStream();
		using (DeflateStream deflate = new DeflateStream(output, CompressionLevel.Fastest, true)) deflate.Write(inputBytes, 0, inputBytes.Length);
		return output.ToArray();
	}

	public static byte[] Decompress(byte[] inputBytes)
	{
		MemoryStream output = new MemoryStream();
		using (DeflateStream deflate = new DeflateStream(new MemoryStream(inputBytes), CompressionMode.Decompress)) deflate.CopyTo(output);
		return output.ToArray();
	}
}
