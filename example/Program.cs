using System;

/// <summary>
/// The game's start: `dotnet run --project example [facebook|scroll1|scroll2|scroll3|shop]`, then
/// one command a line on standard input. PLAYERPREFS_FILE names the file that keeps the progress.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : null, Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Host.Execute(line)) return;
        }
        Host.Execute("quit");
    }
}
