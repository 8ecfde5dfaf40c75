using System;

/// <summary>
/// Does Unity's part: loads the main menu, then runs the typed commands, one a line, until the
/// input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host host = new Host();
        string line;
        while (!host.quit && (line = Console.ReadLine()) != null)
        {
            host.Execute(line);
        }
    }
}
