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

    /// <summary>Prefs of a player past the level 1 tutorial.</summary>
    public const string Past = "CurrentLevel=1 HightLevel=1 IsFinger=1";

    /// <summary>The README's winning session on the example level, short of its last click (BoxA/left):
    /// the visible faces opened, the bombs marked, the puzzle turned half round, BoxB and BoxC solved.</summary>
    public const string Solve = "wait 3; click BoxA/top; click BoxA/front; click BoxC/front; click bgLeft; click BoxB/top; click BoxC/right; "
        + "wait 1; click FilletRight; wait 1; click FilletRight; wait 1; click BoxA/back; wait 1; click bgRight; click BoxB/back; click BoxC/back; wait 1";
}
