// Stands in for the outside web hosts (data-file mirrors, downloads, the jw.org media-links API):
// the console start of LocalContentServer. Usage: LocalContentServer <folder> <port>
using System;
using System.Threading;

namespace LocalContentServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 2 || !int.TryParse(args[1], out var port))
            {
                Console.Error.WriteLine("Usage: LocalContentServer <folder> <port>");
                return 1;
            }

            using (var server = new LocalContentServer(args[0], port).Start())
            {
                Console.WriteLine("Serving {0} at {1}", args[0], server.BaseUrl);
                Console.WriteLine("SOUNDBOX_CV8_HOME={0}", server.BaseUrl);
                Console.WriteLine("SOUNDBOX_AZURE_BLOB_HOME={0}", server.BaseUrl);
                Console.WriteLine("SOUNDBOX_MEDIA_LINKS_API={0}", server.MediaLinksApiUrl);
                Console.WriteLine("Ctrl+C stops it.");

                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.Wait();
            }

            return 0;
        }
    }
}
