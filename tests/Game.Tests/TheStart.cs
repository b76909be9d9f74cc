using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>The start's own program, run as the player runs it: on a phone of its own (a data folder), fed console commands.</summary>
internal static class TheStart
{
    internal static string RepoFile(params string[] parts)
    {
        for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string path = Path.Combine(dir.FullName, Path.Combine(parts));
            if (File.Exists(path))
                return path;
        }
        throw new FileNotFoundException(Path.Combine(parts));
    }

    internal static string NewPhone()
    {
        string phone = Path.Combine(Path.GetTempPath(), "TheStart" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(phone);
        return phone;
    }

    /// <summary>Runs the start with the arguments on the phone, the commands (";" between them) on its input; its standard output.</summary>
    internal static string Run(string phone, string commands, params string[] arguments)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "TitleScene.dll"));
        info.ArgumentList.Add("0");
        foreach (string argument in arguments)
            info.ArgumentList.Add(argument);
        info.Environment["TMPDIR"] = phone;
        using (Process process = Process.Start(info))
        {
            process.ErrorDataReceived += (sender, e) => { };
            process.BeginErrorReadLine();
            process.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            Assert.True(process.WaitForExit(120000));
            return output;
        }
    }

    /// <summary>Runs the start on a new phone with the server answering from stubs/GameServer/&lt;playerFile&gt;.</summary>
    internal static string RunAs(string playerFile, string commands)
    {
        string phone = NewPhone();
        try
        {
            return Run(phone, commands, "--player", RepoFile("stubs", "GameServer", playerFile));
        }
        finally
        {
            Directory.Delete(phone, true);
        }
    }
}
