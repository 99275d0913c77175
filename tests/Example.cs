using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// One test renames a file of the Assets/ that every run reads.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Example
{
	/// <summary>
	/// Starts the example with the scene, as the README does, feeds it the commands and returns what
	/// it printed.
	/// </summary>
	public static string Run(string scene, params string[] commands)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "example.dll"), scene });
		start.RedirectStandardInput = start.RedirectStandardOutput = start.RedirectStandardError = true;
		using (Process process = Process.Start(start))
		{
			process.StandardInput.Write(string.Join("\n", commands) + "\n");
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			string errors = process.StandardError.ReadToEnd();
			process.WaitForExit();
			Assert.True(process.ExitCode == 0, errors);
			return output;
		}
	}
}
