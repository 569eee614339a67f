// Stand-in for SQL Server, which can't be had here: one client connection, speaking the part of
// TDS 7.4 that the client's SqlClient uses (pre-login, login, SQL batches and transactions).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServer
{
    public class Session
    {
        public string Database;
        public Database Saved;
        public object Identity;
        public List<Table> Results = new List<Table>();
        Stream stream;
        MemoryStream output = new MemoryStream();
        BinaryWriter w;

        public Session()
        {
            w = new BinaryWriter(output);
        }

        public void Serve(TcpClient client)
        {
            using (client)
            {
                stream = client.GetStream();
                int type;
                try
                {
                    for (byte[] p; (p = Read(out type)) != null; Flush())
                    {
                        // One lock over all databases makes sessions take turns, request by
                        // request, in this stub, where SQL Server runs them side by side.
                        lock (Program.Databases)
                        {
                            if (type == 18)
                            {
                                // VERSION and ENCRYPTION = 2 (not supported), so the rest comes in the clear
                                w.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 15, 0, 7, 0xD0, 0, 0, 2 });
                            }
                            else if (type == 16)
                            {
                                Login(p);
                            }
                            else
                            {
                                Execute(type, p);
                            }
                        }
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        void Login(byte[] p)
        {
            string user = Text(p, 40, false), password = Text(p, 44, true);
            Database = Text(p, 68, false);
            if (!user.Equals(Program.Login, StringComparison.OrdinalIgnoreCase) || password != Program.Password)
            {
                Error(18456, "Login failed for user '" + user + "'.", 14);
            }
            else if (!Program.Databases.ContainsKey(Database))
            {
                Error(4060, "Cannot open database \"" + Database + "\" requested by the login. The login failed.", 11);
            }
            else
            {
                Token(0xE3, () => { w.Write((byte)1); BVarChar(Database); BVarChar(""); });
                Token(0xAD, () => { w.Write((byte)1); w.Write(new byte[] { 0x74, 0, 0, 4 }); BVarChar("SqlServer"); w.Write(new byte[] { 15, 0, 0, 0 }); });
                Done(0, 0);
            }
        }

        /// <summary>
        /// A SQL batch (type 1) or a transaction-manager request (type 14: 5 begin, 7 commit,
        /// 8 rollback); both start with ALL_HEADERS, whose first 4 bytes give its length.
        /// </summary>
        void Execute(int type, byte[] p)
        {
            int start = BitConverter.ToInt32(p, 0);
            Exception error = null;
            try
            {
                if (type == 14)
                {
                    Transaction(BitConverter.ToUInt16(p, start));
                }
                else
                {
                    Batch.Run(this, Encoding.Unicode.GetString(p, start, p.Length - start));
                }
            }
            catch (Exception e)
            {
                error = e;
            }
            Results.ForEach(Write);
            Results.Clear();
            if (error == null)
            {
                Done(0, 0);
            }
            else
            {
                Error(error is SqlError ? ((SqlError)error).Number : 50000, error.Message, 16);
            }
        }

        void Transaction(int request)
        {
            if (request == 5)
            {
                // Begin copies the whole database and rollback puts that copy back, so this stub
                // also undoes changes other sessions made in between and keeps only one level,
                // where SQL Server undoes only the transaction's own work.
                Saved = Program.Databases[Database].Copy();
            }
            else if (request == 8)
            {
                Program.Databases[Database] = Saved;
            }
            Token(0xE3, () =>
            {
                w.Write((byte)(request == 5 ? 8 : request == 7 ? 9 : 10));
                if (request != 5)
                {
                    w.Write((byte)0);
                }
                w.Write((byte)8);
                w.Write(1L);
                if (request == 5)
                {
                    w.Write((byte)0);
                }
            });
        }

        void Write(Table result)
        {
            w.Write((byte)0x81);
            w.Write((short)result.Columns.Count);
            foreach (string name in result.Columns)
            {
                w.Write(0);
                w.Write((short)1);
                w.Write((byte)0xE7);
                w.Write((short)8000);
                w.Write(new byte[] { 9, 4, 0xD0, 0, 0x34 });
                BVarChar(name);
            }
            foreach (object[] row in result.Rows)
            {
                w.Write((byte)0xD1);
                foreach (object value in row)
                {
                    // Every value goes out as Unicode text with a two-byte length, so clients read
                    // ints and dates as strings from this stub, while SQL Server sends each column
                    // in its own type.
                    byte[] text = value == null ? null : Encoding.Unicode.GetBytes(Batch.Text(value));
                    w.Write((ushort)(text == null ? 0xFFFF : text.Length));
                    w.Write(text ?? new byte[0]);
                }
            }
            Done(0x11, result.Rows.Count);
        }

        void Error(int number, string message, byte level)
        {
            Token(0xAA, () =>
            {
                w.Write(number);
                w.Write((byte)1);
                w.Write(level);
                w.Write((short)message.Length);
                w.Write(Encoding.Unicode.GetBytes(message));
                BVarChar("SqlServer");
                BVarChar("");
                w.Write(1);
            });
            Done(2, 0);
        }

        void Done(short status, long count)
        {
            w.Write((byte)0xFD);
            w.Write(status);
            w.Write((short)0);
            w.Write(count);
        }

        void Token(byte token, Action body)
        {
            w.Write(token);
            long at = output.Position;
            w.Write((short)0);
            body();
            long end = output.Position;
            output.Position = at;
            w.Write((short)(end - at - 2));
            output.Position = end;
        }

        void BVarChar(string text)
        {
            w.Write((byte)text.Length);
            w.Write(Encoding.Unicode.GetBytes(text));
        }

        /// <summary>
        /// A string of the login record from its offset/length pair at the given place; each
        /// password byte is XOR 0xA5 with its two nibbles swapped.
        /// </summary>
        static string Text(byte[] p, int at, bool password)
        {
            byte[] text = new byte[BitConverter.ToUInt16(p, at + 2) * 2];
            Array.Copy(p, BitConverter.ToUInt16(p, at), text, 0, text.Length);
            for (int i = 0; password && i < text.Length; i++)
            {
                int x = text[i] ^ 0xA5;
                text[i] = (byte)(x << 4 | x >> 4);
            }
            return Encoding.Unicode.GetString(text);
        }

        /// <summary>
        /// One message, which may span several packets; null when the client has gone.
        /// </summary>
        byte[] Read(out int type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            do
            {
                if (!Fill(header))
                {
                    return null;
                }
                type = header[0];
                byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
                if (!Fill(body))
                {
                    return null;
                }
                message.Write(body, 0, body.Length);
            } while ((header[1] & 1) == 0);
            return message.ToArray();
        }

        bool Fill(byte[] buffer)
        {
            for (int at = 0, n; at < buffer.Length; at += n)
            {
                if ((n = stream.Read(buffer, at, buffer.Length - at)) <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        void Flush()
        {
            byte[] data = output.ToArray();
            output.SetLength(0);
            int at = 0;
            do
            {
                int n = Math.Min(4088, data.Length - at);
                bool last = at + n == data.Length;
                stream.Write(new byte[] { 4, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, 1, 0 }, 0, 8);
                stream.Write(data, at, n);
                at += n;
            } while (at < data.Length);
        }
    }
}
