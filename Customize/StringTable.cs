/*
 * Holds the static state behind StringTable.ady, which the other files call with integer keys to
 * get their text: an int-keyed concurrent string cache, byte buffers, a stream reader and
 * counters.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.CompilerServices;

internal static partial class StringTable
{
	private sealed class BlockReader
	{
		private Stream _input;

		private byte[] _buffer;

		public BlockReader(Stream input)
		{
			_input = input;
			_buffer = new byte[4];
		}
	}

	private static short s_seed;

	private static byte[] s_data;

	private static BlockReader s_reader;

	private static ConcurrentDictionary<int, string> s_cache;

	private static int s_offset;

	private static byte[] s_buffer;

	private static int s_counter;

	private static int s_position;

	private static bk s_state;

	[MethodImpl(MethodImplOptions.NoInlining)]
	static StringTable()
	{
		int num = -210167961;
		int num2 = 954396261;
		num = -210167961 - num2;
		s_cache = new ConcurrentDictionary<int, string>();
		s_counter += -~-~~-(-~~-~(num2 + 697946337 - num));
		// ORs in bk.bbc and keeps any flags already set in s_state.
		s_state = bk.bbc | s_state;
	}
}
