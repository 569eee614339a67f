// Stand-in for SQL Server, which can't be had here: loads one database per .sql file of its data
// folder and serves them on loopback to one SQL login.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServer
{
    public static class Program
    {
        public static Dictionary<string, Database> Databases = new Dictionary<string, Database>(StringComparer.OrdinalIgnoreCase);
        public static string Login, Password;

        /// <summary>
        /// Arguments, each with its default: port (1433), login (sa), password (123456), data folder
        /// (data beside the program).
        /// </summary>
        public static void Main(string[] args)
        {
            Start(args);
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Start(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
            Login = args.Length > 1 ? args[1] : "sa";
            Password = args.Length > 2 ? args[2] : "123456";
            string data = args.Length > 3 ? args[3] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            foreach (string file in Directory.GetFiles(data, "*.sql"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                Databases[name] = new Database();
                Batch.Run(new Session { Database = name }, File.ReadAllText(file));
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => new Session().Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }
    }
}
