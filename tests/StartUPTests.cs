using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

public class StartUPTests
{
	// Runs bin/StartUP.exe from a new folder that holds it, the FriendsForYou stand-in and the
	// given F4U files; returns that folder once StartUP has exited and the stand-in has run.
	private static string RunStartUP(string exe, string update)
	{
		string bin = Path.GetDirectoryName(typeof(StartUPTests).Assembly.Location);
		string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(folder);
		File.Copy(Path.Combine(bin, "StartUP.exe"), Path.Combine(folder, "StartUP.exe"));
		File.Copy(Path.Combine(bin, "FriendsForYou.exe"), Path.Combine(folder, "FriendsForYou.exe"));
		File.WriteAllText(Path.Combine(folder, "F4U.exe"), exe);
		if (update != null)
		{
			File.WriteAllText(Path.Combine(folder, "F4U.new"), update);
		}
		using (Process process = Process.Start(new ProcessStartInfo("mono", "StartUP.exe") { WorkingDirectory = folder, UseShellExecute = false }))
		{
			Assert.True(process.WaitForExit(60000));
		}
		string args = Path.Combine(folder, "FriendsForYou.args");
		for (int i = 0; i < 100 && !File.Exists(args); i++)
		{
			Thread.Sleep(100);
		}
		return folder;
	}

	[Fact]
	public void ReplacesTheProgramByTheNewOneAndStartsIt()
	{
		string folder = RunStartUP("old", "new");
		Assert.Equal("new", File.ReadAllText(Path.Combine(folder, "F4U.exe")));
		Assert.Equal("old", File.ReadAllText(Path.Combine(folder, "F4U.old")));
		Assert.Equal("/run", File.ReadAllText(Path.Combine(folder, "FriendsForYou.args")));
	}

	[Fact]
	public void WithoutANewVersionOnlyStartsTheProgram()
	{
		string folder = RunStartUP("old", null);
		Assert.Equal("old", File.ReadAllText(Path.Combine(folder, "F4U.exe")));
		Assert.False(File.Exists(Path.Combine(folder, "F4U.old")));
		Assert.Equal("/run", File.ReadAllText(Path.Combine(folder, "FriendsForYou.args")));
	}
}
