/*
 * Enumerations and constants for the Ionic.Zlib compression code: levels, modes, strategies, flush
 * kinds, stream formats and zlib status codes.
 */
namespace Ionic.Zlib
{
	internal enum BlockState
	{
		NeedMore = 0,
		BlockDone = 1,
		FinishStarted = 2,
		FinishDone = 3
	}

	/// <summary>
	/// Named levels share values with numbered ones; for example, Default and Level6 are both 6.
	/// Because of this, ToString may show either name, and a switch cannot use both as case labels.
	/// </summary>
	public enum CompressionLevel
	{
		None = 0,
		Level0 = 0,
		BestSpeed = 1,
		Level1 = 1,
		Level2 = 2,
		Level3 = 3,
		Level4 = 4,
		Level5 = 5,
		Default = 6,
		Level6 = 6,
		Level7 = 7,
		Level8 = 8,
		BestCompression = 9,
		Level9 = 9
	}

	public enum CompressionMode
	{
		Compress = 0,
		Decompress = 1
	}

	public enum CompressionStrategy
	{
		Default = 0,
		Filtered = 1,
		HuffmanOnly = 2
	}

	internal enum DeflateFlavor
	{
		Store = 0,
		Fast = 1,
		Slow = 2
	}

	public enum FlushType
	{
		None = 0,
		Partial = 1,
		Sync = 2,
		Full = 3,
		Finish = 4
	}

	public static class ZlibConstants
	{
		/// <summary>
		/// Fifteen window bits give a 32768-byte history window, the zlib maximum.
		/// </summary>
		public const int WindowBitsMax = 15;
		public const int WindowBitsDefault = 15;
		public const int Z_OK = 0;
		public const int Z_STREAM_END = 1;
		public const int Z_NEED_DICT = 2;
		public const int Z_STREAM_ERROR = -2;
		public const int Z_DATA_ERROR = -3;
		public const int Z_BUF_ERROR = -5;
		public const int WorkingBufferSizeDefault = 16384;
		public const int WorkingBufferSizeMin = 1024;
	}

	internal enum ZlibStreamFlavor
	{
		ZLIB = 1950,
		DEFLATE = 1951,
		GZIP = 1952
	}
}
