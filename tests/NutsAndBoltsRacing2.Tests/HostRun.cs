using System;
using System.Diagnostics;
using System.IO;

/// <summary>Runs the host program as a player would: typed commands in, what it prints out.</summary>
public static class HostRun
{
    public static readonly string Root = FindRoot();

    static string FindRoot()
    {
        // If no parent folder holds the project file, dir ends up null and Path.Combine throws.
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "src", "NutsAndBoltsRacing2.csproj"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    public static string NewDir()
    {
        // A fresh folder for each call keeps runs from reading each other's saves.
        string dir = Path.Combine(Path.GetTempPath(), "nab2-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>A copy of the shipped assets, for runs that write into Assets/Resources.</summary>
    public static string CopyAssets()
    {
        string dir = NewDir();
        Directory.CreateDirectory(Path.Combine(dir, "Resources"));
        // Only top-level files are copied. Subfolders of Resources are left out.
        foreach (string file in Directory.GetFiles(Path.Combine(Root, "src", "Assets", "Resources")))
            File.Copy(file, Path.Combine(dir, "Resources", Path.GetFileName(file)));
        return dir;
    }

    /// <summary>Starts the host with these arguments, types the commands, and returns all it printed.</summary>
    public static string Run(string save, string commands, string scene = "MainMenuScene", string assets = null)
    {
        var info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            WorkingDirectory = Root,
        };
        foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--save", save,
            "--assets", assets ?? Path.Combine(Root, "src", "Assets"), scene })
            info.ArgumentList.Add(arg);
        using Process process = Process.Start(info);
        // Carriage returns are dropped so that commands written with Windows line endings reach
        // the host as plain lines.
        process.StandardInput.Write(commands.Replace("\r", ""));
        // Closing input tells the host there are no more commands.
        process.StandardInput.Close();
        // Reading all output before WaitForExit keeps a full output pipe from blocking the host.
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }
}
