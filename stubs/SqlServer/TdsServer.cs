// Stand-in for SQL Server: the TDS listener, one task per client connection. See Program.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    public sealed class TdsServer : IDisposable
    {
        private const byte SqlBatch = 0x01, Rpc = 0x03, TabularResult = 0x04, Attention = 0x06, Login7 = 0x10, PreLogin = 0x12;
        private const int PacketSize = 4096;
        private const ushort ProcIdExecuteSql = 10;
        // Latin1_General_CI_AS
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly TcpListener _listener;
        private readonly SqliteConnection _database;

        private TdsServer(string seedFile, int port)
        {
            _database = new SqliteConnection("Data Source=:memory:");
            _database.Open();
            using (var seed = _database.CreateCommand())
            {
                seed.CommandText = File.ReadAllText(seedFile);
                seed.ExecuteNonQuery();
            }
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
        }

        public static TdsServer Start(string seedFile, int port)
        {
            var server = new TdsServer(seedFile, port);
            Task.Run(server.AcceptClients);
            return server;
        }

        public void Dispose()
        {
            _listener.Stop();
            _database.Dispose();
        }

        private async Task AcceptClients()
        {
            try
            {
                while (true)
                {
                    TcpClient client = await _listener.AcceptTcpClientAsync();
                    _ = Task.Run(() => Serve(client));
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (SocketException)
            {
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    while (true)
                    {
                        (byte type, byte[] message) = ReadMessage(stream);
                        // Any other packet type, such as a transaction manager request (0x0E),
                        // gets no reply at all. SQL Server answers every request it receives.
                        switch (type)
                        {
                            case PreLogin:
                                Send(stream, PreLoginResponse());
                                break;
                            case Login7:
                                Send(stream, LoginResponse(message));
                                break;
                            case SqlBatch:
                                int textStart = AllHeadersLength(message);
                                Send(stream, Execute(Encoding.Unicode.GetString(message, textStart, message.Length - textStart), new Dictionary<string, string>(), 0xFD));
                                break;
                            case Rpc:
                                Send(stream, ExecuteRpc(message));
                                break;
                            case Attention:
                                Send(stream, Done(0xFD, 0x20, 0));
                                break;
                        }
                    }
                }
                catch (EndOfStreamException)
                {
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>
        /// Reads packets until the one marked end of message, and joins their data.
        /// </summary>
        private static (byte, byte[]) ReadMessage(Stream stream)
        {
            var message = new MemoryStream();
            var header = new byte[8];
            while (true)
            {
                stream.ReadExactly(header);
                var data = new byte[(header[2] << 8 | header[3]) - 8];
                stream.ReadExactly(data);
                message.Write(data);
                if ((header[1] & 0x01) != 0)
                {
                    return (header[0], message.ToArray());
                }
            }
        }

        private static void Send(Stream stream, byte[] message)
        {
            byte packetId = 1;
            for (int offset = 0; offset == 0 || offset < message.Length; offset += PacketSize - 8)
            {
                int length = Math.Min(PacketSize - 8, message.Length - offset);
                bool last = offset + length >= message.Length;
                stream.Write(new byte[] { TabularResult, (byte)(last ? 0x01 : 0x00), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, packetId++, 0 });
                stream.Write(message, offset, length);
            }
            stream.Flush();
        }

        private static byte[] PreLoginResponse()
        {
            // Options VERSION, ENCRYPTION, INSTOPT, THREADID, MARS, then the terminator, then their data.
            byte[][] data =
            {
                new byte[] { 15, 0, 0x07, 0xD0, 0, 0 },
                new byte[] { 0x02 }, // ENCRYPT_NOT_SUP
                new byte[] { 0x00 },
                new byte[] { 0, 0, 0, 0 },
                new byte[] { 0x00 }
            };
            var writer = new BinaryWriter(new MemoryStream());
            int offset = data.Length * 5 + 1;
            for (byte option = 0; option < data.Length; option++)
            {
                writer.Write(new byte[] { option, (byte)(offset >> 8), (byte)offset, 0, (byte)data[option].Length });
                offset += data[option].Length;
            }
            writer.Write((byte)0xFF);
            foreach (byte[] value in data)
            {
                writer.Write(value);
            }
            return ((MemoryStream)writer.BaseStream).ToArray();
        }

        /// <summary>
        /// Every login succeeds, because the user name and password are never read and the database
        /// is not checked to exist. SQL Server rejects bad credentials with error 18456 and an
        /// unknown database with error 4060.
        /// </summary>
        private static byte[] LoginResponse(byte[] login)
        {
            // The database the client asked for, from LOGIN7's offset table (ibDatabase, cchDatabase).
            string database = Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, 68), 2 * BitConverter.ToUInt16(login, 70));
            var writer = new BinaryWriter(new MemoryStream());
            EnvChange(writer, 1, BVarChar(database), BVarChar(database));
            EnvChange(writer, 7, BVarByte(Collation), BVarByte(new byte[0]));
            // The packet size the client asked for in LOGIN7 is ignored. The fixed 4096 is
            // announced here and used by Send, whereas SQL Server agrees to the size the client
            // requested.
            EnvChange(writer, 4, BVarChar(PacketSize.ToString()), BVarChar(PacketSize.ToString()));

            byte[] programName = BVarChar("SqlServer stand-in");
            writer.Write((byte)0xAD);
            writer.Write((ushort)(1 + 4 + programName.Length + 4));
            writer.Write((byte)1); // SQL_TSQL
            writer.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 }); // TDS 7.4
            writer.Write(programName);
            writer.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            writer.Write(Done(0xFD, 0, 0));
            return ((MemoryStream)writer.BaseStream).ToArray();
        }

        private static void EnvChange(BinaryWriter writer, byte type, byte[] newValue, byte[] oldValue)
        {
            writer.Write((byte)0xE3);
            writer.Write((ushort)(1 + newValue.Length + oldValue.Length));
            writer.Write(type);
            writer.Write(newValue);
            writer.Write(oldValue);
        }

        /// <summary>
        /// Runs sp_executesql: the first parameter is the statement, the second declares the parameters, the
        /// others are their values.
        /// </summary>
        private byte[] ExecuteRpc(byte[] message)
        {
            var reader = new BinaryReader(new MemoryStream(message));
            reader.BaseStream.Position = AllHeadersLength(message);
            ushort nameLength = reader.ReadUInt16();
            bool executeSql = nameLength == 0xFFFF
                ? reader.ReadUInt16() == ProcIdExecuteSql
                : string.Equals(Encoding.Unicode.GetString(reader.ReadBytes(2 * nameLength)), "sp_executesql", StringComparison.OrdinalIgnoreCase);
            reader.ReadUInt16(); // option flags
            var values = new List<KeyValuePair<string, string>>();
            try
            {
                while (reader.BaseStream.Position < message.Length)
                {
                    string name = Encoding.Unicode.GetString(reader.ReadBytes(2 * reader.ReadByte()));
                    reader.ReadByte(); // status flags
                    values.Add(new KeyValuePair<string, string>(name, ReadNVarChar(reader)));
                }
            }
            catch (NotSupportedException ex)
            {
                return Failed(ex.Message, 0xFE);
            }
            if (!executeSql || values.Count == 0)
            {
                return Failed("Only sp_executesql is served here.", 0xFE);
            }
            var parameters = new Dictionary<string, string>();
            // The declarations in the second value are never parsed. Values are bound to SQLite
            // under the names the client sent, whereas SQL Server checks each one against its
            // declared type.
            for (int i = 2; i < values.Count; i++)
            {
                parameters[values[i].Key] = values[i].Value;
            }
            return Execute(values[0].Value, parameters, 0xFE);
        }

        private static string ReadNVarChar(BinaryReader reader)
        {
            byte type = reader.ReadByte();
            if (type != 0xE7 && type != 0xEF)
            {
                throw new NotSupportedException($"Parameter type 0x{type:X2} is not served here, only nvarchar.");
            }
            ushort maxLength = reader.ReadUInt16();
            reader.ReadBytes(Collation.Length);
            if (maxLength != 0xFFFF)
            {
                ushort length = reader.ReadUInt16();
                return length == 0xFFFF ? null : Encoding.Unicode.GetString(reader.ReadBytes(length));
            }
            // nvarchar(max): a total length, then chunks until one of length 0.
            if (reader.ReadUInt64() == ulong.MaxValue)
            {
                return null;
            }
            var value = new MemoryStream();
            for (uint chunk = reader.ReadUInt32(); chunk != 0; chunk = reader.ReadUInt32())
            {
                value.Write(reader.ReadBytes((int)chunk));
            }
            return Encoding.Unicode.GetString(value.ToArray());
        }

        /// <summary>
        /// Runs the statement on SQLite and answers its rows with every column as nvarchar(max), then the final
        /// DONE (batch) or DONEPROC (RPC) token.
        /// </summary>
        private byte[] Execute(string statement, Dictionary<string, string> parameters, byte doneToken)
        {
            var writer = new BinaryWriter(new MemoryStream());
            long rows = 0;
            try
            {
                lock (_database)
                {
                    using (SqliteCommand command = _database.CreateCommand())
                    {
                        command.CommandText = statement;
                        foreach (var parameter in parameters)
                        {
                            command.Parameters.AddWithValue(parameter.Key, (object)parameter.Value ?? DBNull.Value);
                        }
                        using (SqliteDataReader reader = command.ExecuteReader())
                        {
                            if (reader.FieldCount > 0)
                            {
                                writer.Write((byte)0x81);
                                writer.Write((ushort)reader.FieldCount);
                                for (int i = 0; i < reader.FieldCount; i++)
                                {
                                    writer.Write(0u); // user type
                                    writer.Write((ushort)0x0001); // nullable
                                    writer.Write((byte)0xE7);
                                    writer.Write((ushort)0xFFFF);
                                    writer.Write(Collation);
                                    writer.Write(BVarChar(reader.GetName(i)));
                                }
                            }
                            // NextResult is never called, so only the first result set of a batch
                            // is answered, followed by one DONE for the whole batch. SQL Server
                            // sends a result set and a DONE for each statement.
                            while (reader.Read())
                            {
                                writer.Write((byte)0xD1);
                                for (int i = 0; i < reader.FieldCount; i++)
                                {
                                    WritePlp(writer, reader.IsDBNull(i) ? null : Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture));
                                }
                                rows++;
                            }
                            if (reader.FieldCount == 0)
                            {
                                rows = reader.RecordsAffected;
                            }
                        }
                    }
                }
            }
            catch (SqliteException ex)
            {
                return Failed(ex.Message, doneToken);
            }
            writer.Write(Done(doneToken, 0x10, rows));
            return ((MemoryStream)writer.BaseStream).ToArray();
        }

        private static void WritePlp(BinaryWriter writer, string value)
        {
            if (value == null)
            {
                writer.Write(ulong.MaxValue);
                return;
            }
            byte[] bytes = Encoding.Unicode.GetBytes(value);
            writer.Write((ulong)bytes.Length);
            if (bytes.Length > 0)
            {
                writer.Write((uint)bytes.Length);
                writer.Write(bytes);
            }
            writer.Write(0u);
        }

        /// <summary>
        /// An ERROR token of severity 16, which SqlClient raises as a SqlException, then DONE with the error bit.
        /// </summary>
        private static byte[] Failed(string text, byte doneToken)
        {
            byte[] message = Encoding.Unicode.GetBytes(text);
            byte[] server = BVarChar("localhost");
            var writer = new BinaryWriter(new MemoryStream());
            writer.Write((byte)0xAA);
            writer.Write((ushort)(4 + 1 + 1 + 2 + message.Length + server.Length + 1 + 4));
            // Every failure carries error number 50000 and state 1, whatever went wrong, whereas
            // SQL Server reports the error's own number.
            writer.Write(50000);
            writer.Write((byte)1);
            writer.Write((byte)16);
            writer.Write((ushort)(message.Length / 2));
            writer.Write(message);
            writer.Write(server);
            writer.Write((byte)0); // no procedure name
            writer.Write(1); // line number
            writer.Write(Done(doneToken, 0x02, 0));
            return ((MemoryStream)writer.BaseStream).ToArray();
        }

        private static byte[] Done(byte token, ushort status, long rows)
        {
            var done = new byte[13];
            done[0] = token;
            BitConverter.GetBytes(status).CopyTo(done, 1);
            BitConverter.GetBytes(rows).CopyTo(done, 5);
            return done;
        }

        private static int AllHeadersLength(byte[] message)
        {
            return BitConverter.ToInt32(message, 0);
        }

        private static byte[] BVarChar(string value)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(value);
            return BVarByte(bytes, (byte)value.Length);
        }

        private static byte[] BVarByte(byte[] bytes)
        {
            return BVarByte(bytes, (byte)bytes.Length);
        }

        private static byte[] BVarByte(byte[] bytes, byte length)
        {
            var value = new byte[bytes.Length + 1];
            value[0] = length;
            bytes.CopyTo(value, 1);
            return value;
        }
    }
}
