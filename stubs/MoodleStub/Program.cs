// Stand-in for a Moodle site's web service, not part of the library: serves on the prefix given
// as the first argument until the process is stopped.
using System;
using System.Threading;

namespace MoodleStub
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            new MoodleStubServer().Start(prefix);
            Console.WriteLine("Moodle stand-in serving on " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
