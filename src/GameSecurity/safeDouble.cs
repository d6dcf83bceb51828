/*
 * Keeps a double as its raw 64 bits XORed with a mask, and XORs the mask back out on read, so the
 * value comes back bit for bit.
 */
using System;

namespace GameSecurity
{
	/// <summary>A double kept masked in memory (its bits mixed with a random mask).</summary>
	[Serializable]
	public struct safeDouble
	{
		private long m_Masked;
		private long m_Mask;

		public safeDouble(double value)
		{
			// The uint cast keeps a negative low half from sign-extending over the high half of
			// the mask.
			m_Mask = (long)SafeMask.Next() << 32 | (uint)SafeMask.Next();
			m_Masked = BitConverter.DoubleToInt64Bits(value) ^ m_Mask;
		}

		public double Value { get { return BitConverter.Int64BitsToDouble(m_Masked ^ m_Mask); } }

		public static implicit operator safeDouble(double value) { return new safeDouble(value); }
		public static implicit operator double(safeDouble value) { return value.Value; }

		public override string ToString() { return Value.ToString(); }
		public string ToString(string format) { return Value.ToString(format); }
	}
}
