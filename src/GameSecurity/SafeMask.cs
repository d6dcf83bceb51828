namespace GameSecurity
{
	/// <summary>The random masks of the safe values.</summary>
	public static class SafeMask
	{
		private static System.Random m_Random = new System.Random();

		public static int Next() { return m_Random.Next(int.MinValue, int.MaxValue); }
	}
}
