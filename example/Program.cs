// The game's start outside the engine: loads the Loading scene, then reads one command a line from
// stdin and prints the screen after each.
using System;

public static class Program
{
    public static void Main()
    {
        Host.Start();
        Console.Write(Host.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!Host.Run(line)) break;
            Console.Write(Host.Screen());
        }
    }
}
