using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Starts the example as a user does, in a folder of its own, types the commands and
/// returns what each `show` printed.</summary>
static class Play
{
    public static string[] Run(string commands, string prefs = null)
    {
        string dir = Directory.CreateTempSubdirectory("game").FullName;
        if (prefs != null) File.WriteAllText(Path.Combine(dir, "prefs.txt"), prefs.Replace(' ', '\n'));
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            WorkingDirectory = dir,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        using Process game = Process.Start(start);
        var errors = game.StandardError.ReadToEndAsync();
        game.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
        game.StandardInput.Close();
        string output = game.StandardOutput.ReadToEnd();
        game.WaitForExit();
        Assert.Equal("", errors.Result);
        return output.Split("level ").Skip(1).Select(s => "level " + s).ToArray();
    }

    /// <summary>The launch of a player past the tutorials: the cover has faded.</summary>
    public const string Past = "CurrentLevel=1 HightLevel=1 IsFinger=1 IsTip=1";
}
