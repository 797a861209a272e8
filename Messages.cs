/// <summary>
/// Stand-in for the string tables that the code looks its texts up in by number (Messages,
/// LocalizedText, StringResources.GetString and ResourceStrings.LookupString in the parts): those
/// tables are not in the source, so every id gives string.Empty.
/// </summary>
internal static class Messages
{
	internal static string GetString(int id)
	{
		return string.Empty;
	}
}
