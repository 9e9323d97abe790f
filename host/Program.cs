using System;

namespace Host
{
    /// <summary>
    /// The start: builds the loading scene, which hands over to the Domino scene, then reads one
    /// command a line from standard input (tap NAME, drag NAME NAME, key escape, wait SECONDS, look,
    /// quit) until quit or the end of the input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Session session = new Session(Options.Parse(args), Console.Out);
            session.Start();
            string line;
            while (!session.Quit && (line = Console.ReadLine()) != null)
            {
                try
                {
                    session.Execute(line);
                }
                catch (Exception e) when (e is ArgumentException || e is FormatException)
                {
                    Console.WriteLine(e.Message);
                }
            }
            session.End();
            return 0;
        }
    }
}
