using System;
using System.Globalization;

namespace Example
{
    /// <summary>
    /// The start: plays the host's part for the game's scripts. Reads one command a line and
    /// prints what changed on screen.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var seedAt = Array.IndexOf(args, "--seed");
            int? seed = seedAt >= 0 && seedAt + 1 < args.Length ? int.Parse(args[seedAt + 1], CultureInfo.InvariantCulture) : null;

            var host = new Host(seed);
            Console.WriteLine(host.Look());
            Console.WriteLine(Host.Help);
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                var output = host.Run(line);
                if (output.Length > 0)
                {
                    Console.WriteLine(output);
                }
            }
        }
    }
}
