namespace Host
{
	// The start: does the Unity player's part (see shared/DESIGN.md)
	public static class Program
	{
		public static int Main( string[] args )
		{
			return 0;
		}
	}
}
