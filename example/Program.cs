using System;

/// <summary>
/// The game's start: `dotnet run --project example [facebook|scroll1|scroll2|scroll3|shop]`, then
/// one command a line on standard input. PLAYERPREFS_FILE names the file that keeps the progress.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0 && !Host.ExampleScenes.ContainsKey(args[0]))
        {
            Console.WriteLine("Unknown scene " + args[0] + "; one of: " + string.Join(", ", Host.ExampleScenes.Keys));
            Environment.Exit(1);
        }
        Host.Start(args.Length > 0 ? args[0] : null, Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Host.Execute(line)) return;
        }
        Host.Execute("quit");
    }
}
