// Stand-in for Microsoft SQL Server, for Nim2SQL's DestinationType=SQL (System.Data.SqlClient).
// It listens on a local port and speaks only the part of TDS that Mono's SqlClient uses for
// SqlConnection.Open and SqlCommand.ExecuteNonQuery: PRELOGIN (answered with "encryption not
// supported"), LOGIN7 (answered with LOGINACK, ENVCHANGE and DONE) and SQL batches. Each login
// opens a MariaDB/MySQL connection with the login's user, password and database; each batch's
// SQL text is run there, and answered with DONE carrying the affected-row count, or with ERROR
// then DONE when MariaDB refuses the login or the statement.
//
// Usage: mono SqlServerStandIn.exe [port (1433)] [MariaDB server (127.0.0.1)] [MariaDB port (3306)]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MySql.Data.MySqlClient;

namespace SqlServerStandIn
{
    static class Program
    {
        const byte PacketSqlBatch = 0x01, PacketReply = 0x04, PacketLogin7 = 0x10, PacketPreLogin = 0x12;

        static string mariaDbServer = "127.0.0.1";
        static string mariaDbPort = "3306";

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
            if (args.Length > 1) mariaDbServer = args[1];
            if (args.Length > 2) mariaDbPort = args[2];

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port + ", handing batches to MariaDB at " + mariaDbServer + ":" + mariaDbPort);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client)
        {
            MySqlConnection mariaDb = null;
            try
            {
                NetworkStream stream = client.GetStream();
                byte type;
                byte[] message;
                while ((message = ReadMessage(stream, out type)) != null)
                {
                    var reply = new MemoryStream();
                    switch (type)
                    {
                        case PacketPreLogin:
                            WritePreLoginReply(reply);
                            break;
                        case PacketLogin7:
                            mariaDb = Login(message, reply);
                            break;
                        case PacketSqlBatch:
                            RunBatch(mariaDb, message, reply);
                            break;
                        default:
                            WriteDone(reply, 0, 0);
                            break;
                    }
                    WriteMessage(stream, reply.ToArray());
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                if (mariaDb != null) mariaDb.Dispose();
                client.Close();
            }
        }

        // A message is one or more packets: type, status (bit 0 = last), length (big-endian,
        // with the 8-byte header), spid, packet id, window.
        static byte[] ReadMessage(Stream stream, out byte type)
        {
            var message = new MemoryStream();
            type = 0;
            while (true)
            {
                byte[] header = ReadExactly(stream, 8);
                if (header == null) return null;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                byte[] body = ReadExactly(stream, length - 8);
                if (body == null) return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) return message.ToArray();
            }
        }

        static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
                if ((n = stream.Read(buffer, read, count - read)) <= 0) return null;
            return buffer;
        }

        static void WriteMessage(Stream stream, byte[] payload)
        {
            const int maxBody = 4096 - 8;
            byte packetId = 1;
            int offset = 0;
            do
            {
                int length = Math.Min(maxBody, payload.Length - offset);
                bool last = offset + length == payload.Length;
                byte[] header = { PacketReply, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, packetId++, 0 };
                stream.Write(header, 0, 8);
                stream.Write(payload, offset, length);
                offset += length;
            } while (offset < payload.Length);
            stream.Flush();
        }

        // Options VERSION, ENCRYPTION (2 = not supported), INSTOPT, THREADID, MARS, then 0xFF.
        static void WritePreLoginReply(MemoryStream reply)
        {
            byte[][] options = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                reply.WriteByte((byte)i);
                WriteBigEndian16(reply, offset);
                WriteBigEndian16(reply, options[i].Length);
                offset += options[i].Length;
            }
            reply.WriteByte(0xFF);
            foreach (byte[] option in options) reply.Write(option, 0, option.Length);
        }

        static MySqlConnection Login(byte[] login, MemoryStream reply)
        {
            string user = LoginField(login, 40, false), password = LoginField(login, 44, true), database = LoginField(login, 68, false);
            var builder = new MySqlConnectionStringBuilder { Server = mariaDbServer, Port = uint.Parse(mariaDbPort), UserID = user, Password = password, Database = database, SslMode = MySqlSslMode.Disabled };
            var connection = new MySqlConnection(builder.ConnectionString);
            try
            {
                connection.Open();
                // SQL Server takes a backslash in a string literal as itself
                using (var mode = new MySqlCommand("SET SESSION sql_mode = CONCAT(@@sql_mode, ',NO_BACKSLASH_ESCAPES')", connection))
                    mode.ExecuteNonQuery();
            }
            catch (MySqlException e)
            {
                connection.Dispose();
                WriteError(reply, 18456, "Login failed for user '" + user + "': " + e.Message);
                WriteDone(reply, 0x0002, 0);
                return null;
            }

            // LOGINACK: interface 1 (T-SQL), TDS 7.4, program name, program version
            var ack = new MemoryStream();
            ack.WriteByte(1);
            ack.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 }, 0, 4);
            WriteBVarChar(ack, "Microsoft SQL Server");
            ack.Write(new byte[] { 15, 0, 0x07, 0xD0 }, 0, 4);
            WriteToken(reply, 0xAD, ack.ToArray());

            // ENVCHANGE: database (1), SQL collation (7), packet size (4)
            var change = new MemoryStream();
            change.WriteByte(1);
            WriteBVarChar(change, database);
            WriteBVarChar(change, "");
            WriteToken(reply, 0xE3, change.ToArray());
            change.SetLength(0);
            change.WriteByte(7);
            change.WriteByte(5);
            change.Write(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }, 0, 5);
            change.WriteByte(0);
            WriteToken(reply, 0xE3, change.ToArray());
            change.SetLength(0);
            change.WriteByte(4);
            WriteBVarChar(change, "4096");
            WriteBVarChar(change, "4096");
            WriteToken(reply, 0xE3, change.ToArray());

            WriteDone(reply, 0, 0);
            return connection;
        }

        // A LOGIN7 field: offset and length (in characters) at position, UTF-16 text. The password
        // is sent with each byte's nibbles swapped and XORed with 0xA5.
        static string LoginField(byte[] login, int position, bool password)
        {
            int offset = login[position] | (login[position + 1] << 8);
            int length = (login[position + 2] | (login[position + 3] << 8)) * 2;
            byte[] text = new byte[length];
            Array.Copy(login, offset, text, 0, length);
            if (password)
                for (int i = 0; i < length; i++)
                {
                    int b = text[i] ^ 0xA5;
                    text[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
                }
            return Encoding.Unicode.GetString(text);
        }

        // A SQL batch: ALL_HEADERS (its total length first), then the SQL text in UTF-16.
        static void RunBatch(MySqlConnection mariaDb, byte[] batch, MemoryStream reply)
        {
            int headers = BitConverter.ToInt32(batch, 0);
            string sql = Encoding.Unicode.GetString(batch, headers, batch.Length - headers);
            try
            {
                using (var command = new MySqlCommand(sql, mariaDb))
                {
                    WriteDone(reply, 0x0010, command.ExecuteNonQuery());
                }
            }
            catch (Exception e)
            {
                WriteError(reply, 50000, e.Message);
                WriteDone(reply, 0x0002, 0);
            }
        }

        // ERROR: number, state, class 16, message, server name, procedure name, line number.
        static void WriteError(MemoryStream reply, int number, string message)
        {
            var error = new MemoryStream();
            error.Write(BitConverter.GetBytes(number), 0, 4);
            error.WriteByte(1);
            error.WriteByte(16);
            byte[] text = Encoding.Unicode.GetBytes(message);
            error.Write(BitConverter.GetBytes((ushort)message.Length), 0, 2);
            error.Write(text, 0, text.Length);
            WriteBVarChar(error, "SqlServerStandIn");
            WriteBVarChar(error, "");
            error.Write(BitConverter.GetBytes(1), 0, 4);
            WriteToken(reply, 0xAA, error.ToArray());
        }

        // DONE: status (0x10 = count valid, 0x02 = error), current command, row count.
        static void WriteDone(MemoryStream reply, int status, long rows)
        {
            reply.WriteByte(0xFD);
            reply.Write(BitConverter.GetBytes((ushort)status), 0, 2);
            reply.Write(BitConverter.GetBytes((ushort)0), 0, 2);
            reply.Write(BitConverter.GetBytes(rows), 0, 8);
        }

        static void WriteToken(MemoryStream reply, byte token, byte[] data)
        {
            reply.WriteByte(token);
            reply.Write(BitConverter.GetBytes((ushort)data.Length), 0, 2);
            reply.Write(data, 0, data.Length);
        }

        static void WriteBVarChar(MemoryStream stream, string text)
        {
            stream.WriteByte((byte)text.Length);
            byte[] bytes = Encoding.Unicode.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        static void WriteBigEndian16(MemoryStream stream, int value)
        {
            stream.WriteByte((byte)(value >> 8));
            stream.WriteByte((byte)value);
        }
    }
}
