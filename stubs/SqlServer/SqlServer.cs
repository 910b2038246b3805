// Stand-in for the plant's SQL Server: a small TDS 7.4 server, without encryption, enough for
// Mono's SqlClient to log in and run the three stored procedures that plcMonitor calls, over data
// files in a folder:
//   getPLCMoldConfigDetail                 every row of plcconfig.csv
//   checkIfGantryMaterialReceived @gantry, @station
//                                          stockno and serial of the rows of materials.csv with
//                                          that gantry and station
//   sp_send_cdosysmail @From, @To, @Subject, @Body
//                                          appends the message to outbox.txt
// Any other procedure gets error 2812; any other request an error too.
// A .csv file has a header line of column names and one line a row, values separated by ','.
// Usage: SqlServer.exe <port> <data folder>; it listens on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServer
{
    static class Program
    {
        const byte PRELOGIN = 0x12, LOGIN7 = 0x10, RPC = 0x03, ATTENTION = 0x06, REPLY = 0x04;
        const ushort DONE_MORE = 0x01, DONE_ERROR = 0x02, DONE_COUNT = 0x10, DONE_ATTN = 0x20;
        const int PacketSize = 4096;

        // SQL_Latin1_General_CP1_CI_AS
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        static string folder;

        static void Main(string[] args)
        {
            folder = args[1];
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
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
                NetworkStream stream = client.GetStream();
                try
                {
                    byte type;
                    byte[] message;
                    while ((message = Receive(stream, out type)) != null)
                        Send(stream, Answer(type, message));
                }
                catch (IOException)
                {
                }
            }
        }

        // One request, put together from its packets; null when the client has gone.
        static byte[] Receive(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header;
            type = 0;
            do
            {
                header = ReadExactly(stream, 8);
                if (header == null)
                    return null;
                type = header[0];
                byte[] payload = ReadExactly(stream, (header[2] << 8 | header[3]) - 8);
                message.Write(payload, 0, payload.Length);
            } while ((header[1] & 0x01) == 0);
            return message.ToArray();
        }

        static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] data = new byte[count];
            for (int read = 0, n; read < count; read += n)
                if ((n = stream.Read(data, read, count - read)) == 0)
                    return null;
            return data;
        }

        static void Send(Stream stream, byte[] message)
        {
            byte id = 1;
            int at = 0;
            do
            {
                int length = Math.Min(PacketSize - 8, message.Length - at);
                byte last = (byte)(at + length == message.Length ? 1 : 0);
                stream.Write(new byte[] { REPLY, last, (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, id++, 0 }, 0, 8);
                stream.Write(message, at, length);
                at += length;
            } while (at < message.Length);
        }

        static byte[] Answer(byte type, byte[] message)
        {
            MemoryStream reply = new MemoryStream();
            BinaryWriter w = new BinaryWriter(reply, Encoding.Unicode);
            switch (type)
            {
                case PRELOGIN:
                    // VERSION, ENCRYPTION (not supported), INSTOPT and MARS, then the values.
                    w.Write(new byte[] { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF });
                    w.Write(new byte[] { 15, 0, 0x07, 0xD0, 0, 0, 2, 0, 0 });
                    break;
                // Any LOGIN7 is acknowledged without reading its user, password or database,
                // unlike SQL Server, which checks the login and can refuse it.
                case LOGIN7:
                    // ENVCHANGE to the server's collation, which SqlClient sends string parameters in,
                    // then LOGINACK for TDS 7.4 and DONE.
                    w.Write((byte)0xE3);
                    w.Write((ushort)8);
                    w.Write((byte)7);
                    w.Write((byte)5);
                    w.Write(Collation);
                    w.Write((byte)0);
                    byte[] name = Encoding.Unicode.GetBytes("SqlServer stand-in");
                    w.Write((byte)0xAD);
                    w.Write((ushort)(10 + name.Length));
                    w.Write(new byte[] { 1, 0x74, 0, 0, 0x04, (byte)(name.Length / 2) });
                    w.Write(name);
                    w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
                    Done(w, 0xFD, 0, 0);
                    break;
                case RPC:
                    Rpc(w, message);
                    break;
                case ATTENTION:
                    Done(w, 0xFD, DONE_ATTN, 0);
                    break;
                default:
                    // A SQL batch, or any other request that is not a login or RPC, is refused
                    // here, whereas SQL Server runs any T-SQL batch it is sent.
                    Error(w, 50000, "The stand-in runs stored procedures only.");
                    Done(w, 0xFD, DONE_ERROR, 0);
                    break;
            }
            return reply.ToArray();
        }

        static void Rpc(BinaryWriter w, byte[] message)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(message), Encoding.Unicode);
            r.ReadBytes(r.ReadInt32() - 4); // ALL_HEADERS
            int nameLength = r.ReadUInt16();
            // A procedure sent by its number, as SqlClient does for sp_executesql, becomes a "#"
            // name that the switch below refuses with 2812, while SQL Server runs such system
            // procedures.
            string procedure = nameLength == 0xFFFF ? "#" + r.ReadUInt16() : new string(r.ReadChars(nameLength));
            r.ReadUInt16(); // option flags
            Dictionary<string, string> parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            while (r.BaseStream.Position < r.BaseStream.Length)
            {
                string parameter = new string(r.ReadChars(r.ReadByte()));
                r.ReadByte(); // status
                // Only NVARCHAR parameters are taken and any other type ends the call with error
                // 50000, where SQL Server accepts every parameter type of the protocol.
                if (r.ReadByte() != 0xE7) // NVARCHAR
                {
                    Error(w, 50000, "The stand-in takes NVARCHAR parameters only.");
                    Done(w, 0xFE, DONE_ERROR, 0);
                    return;
                }
                bool plp = r.ReadUInt16() == 0xFFFF;
                r.ReadBytes(5); // collation
                parameters[parameter] = plp ? ReadPlp(r) : ReadText(r, r.ReadUInt16());
            }

            switch (procedure.ToLowerInvariant())
            {
                case "getplcmoldconfigdetail":
                    Rows(w, Table("plcconfig.csv"));
                    break;
                case "checkifgantrymaterialreceived":
                    List<string[]> materials = Table("materials.csv");
                    int[] at = new[] { "gantry", "station", "stockno", "serial" }.Select(column => Array.IndexOf(materials[0], column)).ToArray();
                    Rows(w, materials.Where((row, i) => i == 0 || row[at[0]] == parameters["@gantry"] && row[at[1]] == parameters["@station"])
                        .Select(row => new[] { row[at[2]], row[at[3]] })
                        .ToList());
                    break;
                case "sp_send_cdosysmail":
                    lock (folder)
                        File.AppendAllText(Path.Combine(folder, "outbox.txt"), string.Format(
                            "From: {0}\nTo: {1}\nSubject: {2}\n\n{3}\n----\n",
                            parameters["@From"], parameters["@To"], parameters["@Subject"], parameters["@Body"]));
                    break;
                default:
                    Error(w, 2812, "Could not find stored procedure '" + procedure + "'.");
                    Done(w, 0xFE, DONE_ERROR, 0);
                    return;
            }
            // Every procedure that is found returns status 0 here, whatever it did; SQL Server
            // returns what the procedure's own RETURN gives.
            w.Write((byte)0x79); // RETURNSTATUS
            w.Write(0);
            Done(w, 0xFE, 0, 0);
        }

        static string ReadText(BinaryReader r, int length)
        {
            return length == 0xFFFF ? null : Encoding.Unicode.GetString(r.ReadBytes(length));
        }

        static string ReadPlp(BinaryReader r)
        {
            if (r.ReadUInt64() == ulong.MaxValue)
                return null;
            MemoryStream text = new MemoryStream();
            for (int chunk; (chunk = r.ReadInt32()) != 0;)
                text.Write(r.ReadBytes(chunk), 0, chunk);
            return Encoding.Unicode.GetString(text.ToArray());
        }

        // The lines of a data file, the column names first.
        static List<string[]> Table(string file)
        {
            return File.ReadAllLines(Path.Combine(folder, file))
                .Where(line => line.Trim().Length > 0)
                .Select(line => line.Split(','))
                .ToList();
        }

        // A result set of NVARCHAR columns: the names, then the rows.
        static void Rows(BinaryWriter w, List<string[]> table)
        {
            w.Write((byte)0x81); // COLMETADATA
            w.Write((ushort)table[0].Length);
            foreach (string column in table[0])
            {
                w.Write(0);
                w.Write((ushort)1); // nullable
                w.Write((byte)0xE7);
                w.Write((ushort)8000);
                w.Write(Collation);
                w.Write((byte)column.Length);
                w.Write(column.ToCharArray());
            }
            foreach (string[] row in table.Skip(1))
            {
                w.Write((byte)0xD1); // ROW
                foreach (string value in row)
                {
                    w.Write((ushort)(value.Length * 2));
                    w.Write(value.ToCharArray());
                }
            }
            Done(w, 0xFF, DONE_MORE | DONE_COUNT, table.Count - 1);
        }

        static void Error(BinaryWriter w, int number, string text)
        {
            byte[] server = Encoding.Unicode.GetBytes("stand-in");
            w.Write((byte)0xAA);
            w.Write((ushort)(4 + 1 + 1 + 2 + text.Length * 2 + 1 + server.Length + 1 + 4));
            w.Write(number);
            w.Write((byte)1); // state
            w.Write((byte)16); // class
            w.Write((ushort)text.Length);
            w.Write(text.ToCharArray());
            w.Write((byte)(server.Length / 2));
            w.Write(server);
            w.Write((byte)0); // procedure name
            w.Write(1); // line
        }

        static void Done(BinaryWriter w, byte token, ushort status, long rows)
        {
            w.Write(token);
            w.Write(status);
            w.Write((ushort)0);
            w.Write(rows);
        }
    }
}
