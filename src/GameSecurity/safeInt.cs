using System;

namespace GameSecurity
{
	/// <summary>An int kept masked in memory, so that a memory scanner does not find the plain value.</summary>
	[Serializable]
	public struct safeInt
	{
		private int m_Masked;
		private int m_Mask;

		public safeInt(int value)
		{
			m_Mask = SafeMask.Next();
			m_Masked = value ^ m_Mask;
		}

		public int Value { get { return m_Masked ^ m_Mask; } }

		public static implicit operator safeInt(int value) { return new safeInt(value); }
		public static implicit operator int(safeInt value) { return value.Value; }

		public override string ToString() { return Value.ToString(); }
		public string ToString(string format) { return Value.ToString(format); }
	}
}
