using System;

namespace Paradigm.Example
{
    /// <summary>
    /// The start: builds the scene and plays it in real time, one command a line from standard
    /// input.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Host host = new Host(true, Console.Out);
            host.Start();
            string line;
            while ((line = Console.ReadLine()) != null && host.Run(line))
            {
            }
        }
    }
}
