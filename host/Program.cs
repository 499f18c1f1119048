using System;

namespace BrivaRix.Host
{
    /// <summary>
    /// The start: boots the game as Unity would load its scene, then plays the typed commands of standard input.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            Driver driver = Driver.Boot();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string output = driver.Execute(line);
                if (output.Length > 0)
                {
                    Console.WriteLine(output);
                }
                if (driver.Quitted)
                {
                    break;
                }
            }
            return 0;
        }
    }
}
