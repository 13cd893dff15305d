namespace ResourceLookup
{
	/// <summary>
	/// Stand-in for the store of the strings the code hides behind numbered look-ups. The store
	/// itself is not part of these files and is not rebuilt: this class holds no strings and
	/// answers every look-up with the placeholder "#" + index.
	/// </summary>
	public static class StringResources
	{
		public static object GetString(int index)
		{
			return "#" + index;
		}
	}
}
