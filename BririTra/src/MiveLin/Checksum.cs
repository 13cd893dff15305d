/*
 * Runs chars through a 16-bit keyed scrambler that Clear seeds, and keeps a running sum of the
 * scrambled values, which Get returns.
 */
using System.Runtime.CompilerServices;

namespace MiveLin
{
	public class Checksum
	{
		private ushort r;

		private ushort c1;

		private ushort c2;

		private ulong sum;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Clear()
		{
			r = 44554;
			c1 = 41734;
			c2 = 11609;
			sum = 0uL;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Add(char value)
		{
			// Only the low byte changes, XORed with the high byte of r; right after Clear,
			// Add('\0') yields 174 (44554 >> 8).
			char cipher = (char)(value ^ (r >> 8));
			r = (ushort)((cipher + r) * c1 + c2);
			sum += cipher;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Add(byte[] b, int length)
		{
			// Reads only even indices, so length 3 reads b[0], b[2] and b[4].
			for (int i = 0; i < length; i++)
			{
				Add((char)b[i * 2]);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddEx(byte[] b, int length)
		{
			for (int i = 0; i < length; i++)
			{
				Add((char)b[i]);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ulong Get()
		{
			return sum;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Checksum()
		{
			Clear();
		}
	}
}
