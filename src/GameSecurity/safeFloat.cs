/*
 * Same scheme as safeDouble at 32 bits: the float's bits are XORed with one SafeMask.Next() value
 * and XORed back on read.
 */
using System;

namespace GameSecurity
{
	/// <summary>A float kept masked in memory (its bits mixed with a random mask).</summary>
	[Serializable]
	public struct safeFloat
	{
		private int m_Masked;
		private int m_Mask;

		public safeFloat(float value)
		{
			m_Mask = SafeMask.Next();
			m_Masked = BitConverter.SingleToInt32Bits(value) ^ m_Mask;
		}

		/// <summary>
		/// XOR undoes itself, so this returns exactly the bits given to the constructor.
		/// </summary>
		public float Value { get { return BitConverter.Int32BitsToSingle(m_Masked ^ m_Mask); } }

		public static implicit operator safeFloat(float value) { return new safeFloat(value); }
		public static implicit operator float(safeFloat value) { return value.Value; }

		public override string ToString() { return Value.ToString(); }
		public string ToString(string format) { return Value.ToString(format); }
	}
}
