// A small working replacement of SQL Server for this project, not SQL Server itself: a TDS listener
// on 127.0.0.1 that hands each login, SQL batch and sp_executesql call to MariaDB through
// MySqlConnector, and sends the rows back with SQL Server types. It does only what the add-in's
// SqlClient calls need: no TLS, cursors or transactions.
// Usage: SqlServer [port, default 1433] [MariaDB connection string, without user, password and database]
using System.Buffers.Binary;
using System.Data.Common;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using MySqlConnector;

int intPort = args.Length > 0 ? int.Parse(args[0]) : 1433;
string strMariaDb = args.Length > 1 ? args[1] : "Server=127.0.0.1;Port=3306";
TcpListener listener = new TcpListener(IPAddress.Loopback, intPort);
listener.Start();
Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + intPort);
while (true)
{
    TcpClient client = listener.AcceptTcpClient();
    new Thread(new TdsSession(client.GetStream(), strMariaDb).Run) { IsBackground = true }.Start();
}

class TdsSession
{
    // SQL_Latin1_General_CP1_CI_AS, sent with every string column.
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    const byte TokenDone = 0xFD, TokenDoneProc = 0xFE, TokenDoneInProc = 0xFF;
    const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10;

    readonly Stream stream;
    readonly string strMariaDb;
    MySqlConnection conn;

    public TdsSession(Stream stream, string strMariaDb)
    {
        this.stream = stream;
        this.strMariaDb = strMariaDb;
    }

    public void Run()
    {
        try
        {
            bool b_Open = true;
            while (b_Open)
            {
                byte[] payload = ReadMessage(out byte type);
                MemoryStream reply = new MemoryStream();
                BinaryWriter w = new BinaryWriter(reply);
                switch (type)
                {
                    case 0x12: // PRELOGIN: version 15.0, no encryption, default instance, no MARS
                        w.Write(new byte[] { 0x00, 0, 21, 0, 6, 0x01, 0, 27, 0, 1, 0x02, 0, 28, 0, 1, 0x04, 0, 29, 0, 1, 0xFF,
                                             15, 0, 0x07, 0xD0, 0, 0, 0x02, 0x00, 0x00 });
                        break;
                    case 0x10: // LOGIN7
                        b_Open = Login(payload, w);
                        break;
                    case 0x01: // SQL batch, after its ALL_HEADERS
                        int intHeaders = BinaryPrimitives.ReadInt32LittleEndian(payload);
                        // The batch text goes to MariaDB unchanged, so only SQL that MariaDB
                        // itself accepts runs here; SQL Server runs T-SQL.
                        Execute(Encoding.Unicode.GetString(payload, intHeaders, payload.Length - intHeaders), new List<MySqlParameter>(), w, TokenDone, TokenDone);
                        break;
                    case 0x03: // RPC
                        Rpc(payload, w);
                        break;
                    default:
                        // Any other message type, such as an attention, gets error 50000 here,
                        // whereas SQL Server handles attention by cancelling the running request.
                        Error(w, 50000, 16, "The SQL Server stand-in does not take TDS messages of type " + type + ".");
                        Done(w, TokenDone, DoneError, 0);
                        break;
                }
                Send(reply.ToArray());
            }
        }
        catch (EndOfStreamException)
        {
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }
        finally
        {
            conn?.Dispose();
            stream.Dispose();
        }
    }

    byte[] ReadMessage(out byte type)
    {
        MemoryStream message = new MemoryStream();
        byte[] header = new byte[8];
        while (true)
        {
            stream.ReadExactly(header);
            type = header[0];
            byte[] body = new byte[BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2)) - 8];
            stream.ReadExactly(body);
            message.Write(body);
            if ((header[1] & 0x01) != 0) // end of message
            {
                return message.ToArray();
            }
        }
    }

    void Send(byte[] data)
    {
        int intOffset = 0;
        byte bytePacket = 1;
        do
        {
            int intLength = Math.Min(4088, data.Length - intOffset);
            byte[] packet = new byte[intLength + 8];
            packet[0] = 0x04; // tabular result
            packet[1] = (byte)(intOffset + intLength == data.Length ? 0x01 : 0x00);
            BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)packet.Length);
            packet[6] = bytePacket++;
            Array.Copy(data, intOffset, packet, 8, intLength);
            stream.Write(packet);
            intOffset += intLength;
        } while (intOffset < data.Length);
    }

    // The login's user, password and database open the MariaDB connection.
    bool Login(byte[] payload, BinaryWriter w)
    {
        string strUser = LoginField(payload, 40);
        byte[] password = Encoding.Unicode.GetBytes(LoginField(payload, 44));
        for (int i = 0; i < password.Length; i++)
        {
            int b = password[i] ^ 0xA5;
            password[i] = (byte)((b >> 4) | (b << 4));
        }
        string strDatabase = LoginField(payload, 68);
        try
        {
            MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder(strMariaDb)
            {
                UserID = strUser,
                Password = Encoding.Unicode.GetString(password),
                Database = strDatabase,
            };
            conn = new MySqlConnection(builder.ConnectionString);
            conn.Open();
        }
        catch (MySqlException ex)
        {
            Console.WriteLine(ex.Message);
            Error(w, 18456, 14, "Login failed for user '" + strUser + "'.");
            Done(w, TokenDone, DoneError, 0);
            return false;
        }
        Token(w, 0xE3, b => { b.Write((byte)1); BVarChar(b, strDatabase); BVarChar(b, "master"); }); // database
        Token(w, 0xE3, b => { b.Write((byte)7); b.Write((byte)5); b.Write(Collation); b.Write((byte)0); }); // collation
        Token(w, 0xAD, b => // LOGINACK, TDS 7.4
        {
            b.Write((byte)1);
            b.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            BVarChar(b, "Microsoft SQL Server");
            b.Write(new byte[] { 15, 0, 0x07, 0xD0 });
        });
        Done(w, TokenDone, 0, 0);
        return true;
    }

    static string LoginField(byte[] payload, int intAt)
    {
        int intOffset = BinaryPrimitives.ReadUInt16LittleEndian(payload.AsSpan(intAt));
        int intChars = BinaryPrimitives.ReadUInt16LittleEndian(payload.AsSpan(intAt + 2));
        return Encoding.Unicode.GetString(payload, intOffset, intChars * 2);
    }

    // sp_executesql: its first parameter is the statement, its second the declarations, and the
    // rest are the values, passed to MariaDB as parameters.
    void Rpc(byte[] payload, BinaryWriter w)
    {
        int intPos = BinaryPrimitives.ReadInt32LittleEndian(payload);
        int intNameLength = BinaryPrimitives.ReadUInt16LittleEndian(payload.AsSpan(intPos));
        intPos += 2;
        string strProc;
        if (intNameLength == 0xFFFF)
        {
            // Only procedure ID 10, sp_executesql, is recognised here; SQL Server runs any stored
            // procedure it holds.
            strProc = BinaryPrimitives.ReadUInt16LittleEndian(payload.AsSpan(intPos)) == 10 ? "sp_executesql" : "";
            intPos += 2;
        }
        else
        {
            strProc = Encoding.Unicode.GetString(payload, intPos, intNameLength * 2);
            intPos += intNameLength * 2;
        }
        intPos += 2; // option flags
        List<MySqlParameter> parameters = new List<MySqlParameter>();
        while (intPos < payload.Length)
        {
            int intChars = payload[intPos++];
            string strName = Encoding.Unicode.GetString(payload, intPos, intChars * 2);
            intPos += intChars * 2 + 1; // and the status flags
            byte type = payload[intPos++];
            int intMax = BinaryPrimitives.ReadUInt16LittleEndian(payload.AsSpan(intPos));
            // Only nvarchar and nchar parameters of up to 4000 characters are taken here, while
            // SQL Server accepts every parameter type.
            if ((type != 0xE7 && type != 0xEF) || intMax == 0xFFFF) // nvarchar and nchar up to 4000
            {
                Error(w, 50000, 16, "The SQL Server stand-in does not take parameters of type " + type + ".");
                Done(w, TokenDoneProc, DoneError, 0);
                return;
            }
            intPos += 2 + Collation.Length;
            int intLength = BinaryPrimitives.ReadUInt16LittleEndian(payload.AsSpan(intPos));
            intPos += 2;
            object value = DBNull.Value;
            if (intLength != 0xFFFF)
            {
                value = Encoding.Unicode.GetString(payload, intPos, intLength);
                intPos += intLength;
            }
            parameters.Add(new MySqlParameter(strName, value));
        }
        if (strProc != "sp_executesql" || parameters.Count < 1)
        {
            Error(w, 2812, 16, "Could not find stored procedure '" + strProc + "'.");
            Done(w, TokenDoneProc, DoneError, 0);
            return;
        }
        // The declarations parameter is skipped, and the remaining values are bound by name
        // without their declared types, unlike SQL Server, which applies those types.
        Execute((string)parameters[0].Value, parameters.Skip(2), w, TokenDoneInProc, TokenDoneProc);
    }

    void Execute(string strSql, IEnumerable<MySqlParameter> parameters, BinaryWriter w, byte tokenEach, byte tokenLast)
    {
        try
        {
            using MySqlCommand cmd = new MySqlCommand(strSql, conn);
            cmd.Parameters.AddRange(parameters.ToArray());
            using MySqlDataReader reader = cmd.ExecuteReader();
            do
            {
                if (reader.FieldCount == 0)
                {
                    Done(w, tokenEach, DoneMore | DoneCount, reader.RecordsAffected);
                    continue;
                }
                var columns = reader.GetColumnSchema();
                ColMetadata(w, columns);
                long lngRows = 0;
                object[] values = new object[columns.Count];
                while (reader.Read())
                {
                    reader.GetValues(values);
                    w.Write((byte)0xD1); // ROW
                    for (int i = 0; i < values.Length; i++)
                    {
                        Value(w, columns[i], values[i]);
                    }
                    lngRows++;
                }
                Done(w, tokenEach, DoneMore | DoneCount, lngRows);
            } while (reader.NextResult());
            Done(w, tokenLast, 0, 0);
        }
        catch (MySqlException ex)
        {
            // The error carries MariaDB's error number and always class 16, not the number and
            // severity SQL Server would report.
            Error(w, ex.Number, 16, ex.Message);
            Done(w, tokenLast, DoneError, 0);
        }
    }

    // The SQL Server integer type that holds a MariaDB integer column, by its size in bytes; 0 when
    // the column is no integer.
    static int IntSize(Type type)
    {
        if (type == typeof(long) || type == typeof(ulong) || type == typeof(uint)) return 8;
        if (type == typeof(int) || type == typeof(ushort)) return 4;
        if (type == typeof(short) || type == typeof(sbyte) || type == typeof(byte)) return 2;
        return type == typeof(bool) ? 1 : 0;
    }

    static void ColMetadata(BinaryWriter w, IReadOnlyList<DbColumn> columns)
    {
        w.Write((byte)0x81);
        w.Write((ushort)columns.Count);
        foreach (DbColumn column in columns)
        {
            w.Write(0u); // user type
            w.Write((ushort)0x0001); // nullable
            if (IntSize(column.DataType) > 0)
            {
                w.Write((byte)0x26); // INTN
                w.Write((byte)IntSize(column.DataType));
            }
            else if (column.DataType == typeof(decimal))
            {
                // Every decimal column is described with precision 38; SQL Server reports the
                // column's own precision.
                w.Write(new byte[] { 0x6C, 17, 38, (byte)(column.NumericScale ?? 0) }); // NUMERICN
            }
            else if (column.DataType == typeof(DateTime))
            {
                w.Write(new byte[] { 0x6F, 8 }); // DATETIMN
            }
            else
            {
                // Every column that is not an integer, decimal or date is sent as nvarchar(4000),
                // and values longer than 8000 bytes are cut off; SQL Server sends each column's
                // real type in full.
                w.Write((byte)0xE7); // NVARCHAR(4000)
                w.Write((ushort)8000);
                w.Write(Collation);
            }
            BVarChar(w, column.ColumnName);
        }
    }

    static void Value(BinaryWriter w, DbColumn column, object value)
    {
        int intSize = IntSize(column.DataType);
        bool b_Null = value is DBNull;
        if (intSize > 0 || column.DataType == typeof(decimal) || column.DataType == typeof(DateTime))
        {
            if (b_Null)
            {
                w.Write((byte)0);
            }
            else if (intSize > 0)
            {
                w.Write((byte)intSize);
                w.Write(BitConverter.GetBytes(Convert.ToInt64(value)), 0, intSize);
            }
            else if (value is decimal decValue)
            {
                int intScale = column.NumericScale ?? 0;
                string strDigits = Math.Abs(decValue).ToString("F" + intScale, CultureInfo.InvariantCulture).Replace(".", "");
                byte[] magnitude = new byte[16];
                BigInteger.Parse(strDigits).ToByteArray(true).CopyTo(magnitude, 0);
                w.Write((byte)17);
                w.Write((byte)(decValue < 0 ? 0 : 1));
                w.Write(magnitude);
            }
            else
            {
                DateTime dtValue = (DateTime)value;
                w.Write((byte)8);
                w.Write((dtValue.Date - new DateTime(1900, 1, 1)).Days);
                w.Write((uint)Math.Round(dtValue.TimeOfDay.TotalMilliseconds * 0.3));
            }
            return;
        }
        if (b_Null)
        {
            w.Write((ushort)0xFFFF);
            return;
        }
        byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
        int intLength = Math.Min(text.Length, 8000);
        w.Write((ushort)intLength);
        w.Write(text, 0, intLength);
    }

    static void Error(BinaryWriter w, int intNumber, byte byteClass, string strMessage)
    {
        Token(w, 0xAA, b =>
        {
            b.Write(intNumber);
            b.Write((byte)1); // state
            b.Write(byteClass);
            b.Write((ushort)strMessage.Length);
            b.Write(Encoding.Unicode.GetBytes(strMessage));
            BVarChar(b, "SqlServerStandIn");
            BVarChar(b, "");
            b.Write(1); // line
        });
    }

    static void Done(BinaryWriter w, byte token, ushort status, long lngRows)
    {
        w.Write(token);
        w.Write(status);
        // Every DONE token names SELECT as the current command, while SQL Server names the command
        // that actually ran.
        w.Write((ushort)0xC1); // SELECT
        w.Write(lngRows);
    }

    // A token whose body is preceded by its length.
    static void Token(BinaryWriter w, byte token, Action<BinaryWriter> body)
    {
        MemoryStream content = new MemoryStream();
        body(new BinaryWriter(content));
        w.Write(token);
        w.Write((ushort)content.Length);
        w.Write(content.ToArray());
    }

    static void BVarChar(BinaryWriter w, string strValue)
    {
        w.Write((byte)strValue.Length);
        w.Write(Encoding.Unicode.GetBytes(strValue));
    }
}
