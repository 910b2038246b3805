// Stand-in for a plant PLC: holds data-table values in memory and answers the line protocol of the
// PLC library stand-in (stubs/AutomatedSolutions.Win.Comm):
//   READ <address> <elements>   "OK <value> ..."; an address reads 0 until written
//   WRITE <address> <value>     "OK"
// An address is a file type, a file number and an element, such as N7:0, F8:3 or B3:1; an address
// of any other form, or a value that is not a number, is refused with "ERR <code> <message>".
// Usage: Plc.exe <loopback address> <port>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

namespace Plc
{
    static class Program
    {
        static readonly Regex Address = new Regex(@"^([A-Z]+)(\d+):(\d+)$", RegexOptions.IgnoreCase);
        static readonly Dictionary<string, string> table = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        static void Main(string[] args)
        {
            TcpListener listener = new TcpListener(IPAddress.Parse(args[0]), int.Parse(args[1]));
            listener.Start();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    StreamReader reader = new StreamReader(client.GetStream());
                    StreamWriter writer = new StreamWriter(client.GetStream()) { NewLine = "\n", AutoFlush = true };
                    for (string request; (request = reader.ReadLine()) != null;)
                        lock (table)
                            writer.WriteLine(Answer(request.Split(new[] { ' ' }, 3)));
                }
                catch (IOException)
                {
                }
            }
        }

        static string Answer(string[] words)
        {
            Match address = words.Length == 3 ? Address.Match(words[1]) : Match.Empty;
            int elements;
            if (!address.Success)
                return "ERR 1 " + (words.Length > 1 ? words[1] : "") + " is not an address of this PLC.";
            string file = address.Groups[1].Value.ToUpper() + address.Groups[2].Value + ":";
            int element = int.Parse(address.Groups[3].Value);
            if (words[0] == "READ" && int.TryParse(words[2], out elements))
            {
                string values = "OK";
                for (int i = element; i < element + elements; i++)
                {
                    string value;
                    values += " " + (table.TryGetValue(file + i, out value) ? value : "0");
                }
                return values;
            }
            if (words[0] == "WRITE")
            {
                double number;
                if (!double.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out number) ||
                    file[0] != 'F' && number != Math.Floor(number))
                    return "ERR 2 " + words[2] + " is not a value for " + words[1] + ".";
                table[file + element] = number.ToString(CultureInfo.InvariantCulture);
                return "OK";
            }
            return "ERR 3 " + words[0] + " is not a request.";
        }
    }
}
