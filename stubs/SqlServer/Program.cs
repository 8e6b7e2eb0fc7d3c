// Stand-in for SQL Server, which is not here. It speaks just enough TDS 7.4 (MS-TDS) for System.Data.SqlClient
// with Encrypt=False: PRELOGIN (encryption not supported), LOGIN7, SQL batches and the sp_executesql RPC with
// nvarchar parameters. Each statement runs on an in-memory SQLite database seeded from a .sql file; every
// result column goes back as nvarchar(max), and a failed statement as an ERROR token.
using System;

namespace SqlServer
{
    public static class Program
    {
        public const int DefaultPort = 1433;

        /// <summary>
        /// Usage: SqlServer seed.sql [port]
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 1 ? int.Parse(args[1]) : DefaultPort;
            using (TdsServer.Start(args[0], port))
            {
                Console.WriteLine($"SQL Server stand-in on localhost:{port}, seeded from {args[0]}");
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}
