namespace GartaRa.TouchList
{
	public static class Constants
	{
		/// <summary>
		/// A DisplayMember that shows the bound item itself, through ToString(), instead of one of
		/// its properties.
		/// </summary>
		public const string itemIsTheString = "itemIsTheString";
	}
}
