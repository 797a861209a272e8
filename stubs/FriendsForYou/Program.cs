// Stand-in for FriendsForYou.exe, the F4U application that StartUP.exe starts (it is not part of
// this source): it records the arguments it was started with in FriendsForYou.args beside itself.
using System;
using System.IO;
using System.Reflection;

internal static class Program
{
	private static void Main(string[] args)
	{
		string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
		File.WriteAllText(Path.Combine(folder, "FriendsForYou.args"), string.Join(" ", args));
	}
}
