/// <summary>
/// Starts the game in the named scene (Level1 by default) and plays it from standard input; at the end of
/// the input it prints the screen.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "Level1");
        string line;
        while (!Host.Quit && (line = System.Console.ReadLine()) != null) Host.Step(line);
        if (!Host.Quit) System.Console.Out.Write(Host.Show());
    }
}
