/*
 * Reads the command-line options, then builds a Session on the console streams, starts it and
 * feeds it standard input until it ends.
 */
using System;

namespace Host
{
    /// <summary>dotnet run --project host -- [--seed N] [--data DIR]</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int seed = 0;
            string data = null;
            // Options come in name and value pairs; a lone trailing word is ignored, and an
            // unknown name prints usage and exits with 2.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
                else if (args[i] == "--data") data = args[i + 1];
                else { Console.Error.WriteLine("usage: Host [--seed N] [--data DIR]"); return 2; }
            }
            var session = new Session(seed, data, Console.Out);
            session.Start();
            session.Run(Console.In);
            return 0;
        }
    }
}
