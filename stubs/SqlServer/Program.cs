// Stand-in for SQL Server, for running the OBSARIX List Service here: a small TDS server on 127.0.0.1
// that accepts any login (without encryption) and runs each stored-procedure call (RPC) as the
// PostgreSQL function of the same name, with named arguments, through Npgsql; it sends back the
// function's rows, or its error as a TDS error. One PostgreSQL connection per client connection.
// Settings (environment): SQLSERVER_PORT (default 1433), SQLSERVER_POSTGRES (Npgsql connection string).
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Npgsql;

// Each accepted connection gets its own background thread and TdsSession, which answers pre-login,
// login and RPC messages as they come; unlike SQL Server, it handles no SQL batch, attention or
// other message type, and any such message ends the connection.
var port = int.Parse(Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "1433");
var postgres = Environment.GetEnvironmentVariable("SQLSERVER_POSTGRES")
    ?? "Host=127.0.0.1;Username=obsarix;Password=obsarix;Database=obsarix";
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() => new TdsSession(client, postgres).Run()) { IsBackground = true }.Start();
}

class TdsSession(TcpClient client, string postgres)
{
    static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];
    readonly NetworkStream stream = client.GetStream();
    readonly NpgsqlConnection connection = new(postgres);
    int packetSize = 4096;

    public void Run()
    {
        try
        {
            while (ReadMessage() is (byte type, byte[] message))
            {
                if (type == 0x12) Send(PreLoginReply());
                else if (type == 0x10) Send(Login(message));
                else if (type == 0x03) Send(Rpc(message));
                else throw new NotSupportedException($"TDS message type 0x{type:X2}");
            }
        }
        catch (Exception e) { Console.Error.WriteLine(e); }
        finally { connection.Dispose(); client.Dispose(); }
    }

    (byte, byte[])? ReadMessage()
    {
        var message = new MemoryStream();
        var header = new byte[8];
        byte type;
        do
        {
            if (!ReadExactly(header)) return null;
            type = header[0];
            var body = new byte[BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2)) - 8];
            if (!ReadExactly(body)) return null;
            message.Write(body);
        } while ((header[1] & 0x01) == 0);
        return (type, message.ToArray());
    }

    bool ReadExactly(byte[] buffer)
    {
        try { stream.ReadExactly(buffer); return true; }
        catch (EndOfStreamException) { return false; }
    }

    void Send(byte[] payload)
    {
        int chunk = packetSize - 8;
        byte packetId = 1;
        for (int offset = 0; offset == 0 || offset < payload.Length; offset += chunk)
        {
            int length = Math.Min(chunk, payload.Length - offset);
            var header = new byte[8] { 0x04, (byte)(offset + length >= payload.Length ? 1 : 0), 0, 0, 0, 0, packetId++, 0 };
            BinaryPrimitives.WriteUInt16BigEndian(header.AsSpan(2), (ushort)(length + 8));
            stream.Write(header);
            stream.Write(payload, offset, length);
        }
    }

    static byte[] PreLoginReply()
    {
        // VERSION, ENCRYPTION (0x02: not supported), INSTOPT, THREADID (empty), MARS, terminator; then their data
        return [0x00, 0, 26, 0, 6, 0x01, 0, 32, 0, 1, 0x02, 0, 33, 0, 1, 0x03, 0, 34, 0, 0, 0x04, 0, 34, 0, 1, 0xFF,
            15, 0, 0x07, 0xD0, 0, 0, 0x02, 0x00, 0x00];
    }

    byte[] Login(byte[] message)
    {
        packetSize = BinaryPrimitives.ReadInt32LittleEndian(message.AsSpan(8));
        connection.Open();
        var reply = new TdsWriter();
        reply.Token(0xE3, body => { body.Byte(7); body.Byte(5); body.Bytes(Collation); body.Byte(0); });
        reply.Token(0xE3, body => { body.Byte(4); body.BVarChar(packetSize.ToString()); body.BVarChar(packetSize.ToString()); });
        // The login acknowledgement always names the same fixed TDS version, whatever version the
        // client asked for, where SQL Server negotiates it.
        reply.Token(0xAD, body => { body.Byte(1); body.Bytes([0x74, 0, 0, 0x04]); body.BVarChar("SqlServer stand-in"); body.Bytes([15, 0, 0, 0]); });
        reply.Byte(0xFD); reply.UShort(0); reply.UShort(0); reply.ULong(0);
        return reply.ToArray();
    }

    byte[] Rpc(byte[] message)
    {
        var reader = new TdsReader(message, BinaryPrimitives.ReadInt32LittleEndian(message));
        string procedure = reader.Chars(reader.UShort());
        reader.UShort(); // option flags
        try
        {
            using var command = new NpgsqlCommand { Connection = connection };
            var arguments = new List<string>();
            while (!reader.AtEnd)
            {
                string name = reader.Chars(reader.Byte()).TrimStart('@');
                reader.Byte(); // status: output parameters come with a NULL value
                object? value = reader.Value();
                if (value == null) arguments.Add($"{Quote(name)} => NULL");
                else
                {
                    command.Parameters.Add(new NpgsqlParameter { Value = value });
                    arguments.Add($"{Quote(name)} => ${command.Parameters.Count}");
                }
            }
            command.CommandText = $"SELECT * FROM {Quote(procedure)}({string.Join(", ", arguments)})";
            return Results(command);
        }
        catch (Exception e)
        {
            var reply = new TdsWriter();
            reply.Token(0xAA, body =>
            {
                body.Int(50000); body.Byte(1); body.Byte(16);
                body.UShort((ushort)e.Message.Length); body.Chars(e.Message);
                body.BVarChar("SqlServer stand-in"); body.BVarChar(procedure); body.Int(1);
            });
            reply.DoneProc(0x0002, 0);
            return reply.ToArray();
        }
    }

    static string Quote(string name) => "\"" + name.ToLowerInvariant().Replace("\"", "\"\"") + "\"";

    static byte[] Results(NpgsqlCommand command)
    {
        var reply = new TdsWriter();
        using var result = command.ExecuteReader();
        ulong rows = 0;
        if (!(result.FieldCount == 1 && result.GetDataTypeName(0) == "void"))
        {
            var types = Enumerable.Range(0, result.FieldCount).Select(result.GetFieldType).ToArray();
            reply.Byte(0x81);
            reply.UShort((ushort)types.Length);
            for (int i = 0; i < types.Length; i++)
            {
                reply.Int(0); reply.UShort(0x0001);
                // Unlike SQL Server, every column is declared nullable and typed only as int, bit,
                // datetime or nvarchar(max); any other result type is sent as its text.
                if (types[i] == typeof(int)) reply.Bytes([0x26, 4]);
                else if (types[i] == typeof(bool)) reply.Bytes([0x68, 1]);
                else if (types[i] == typeof(DateTime)) reply.Bytes([0x6F, 8]);
                else { reply.Bytes([0xE7, 0xFF, 0xFF]); reply.Bytes(Collation); }
                reply.BVarChar(result.GetName(i));
            }
            for (; result.Read(); rows++)
            {
                reply.Byte(0xD1);
                for (int i = 0; i < types.Length; i++)
                    reply.Value(types[i], result.IsDBNull(i) ? null : result.GetValue(i));
            }
        }
        // Only a DONEPROC token follows the rows: unlike SQL Server, no return status and no
        // output-parameter values are sent back.
        reply.DoneProc(0x0010, rows);
        return reply.ToArray();
    }
}

class TdsReader(byte[] data, int position)
{
    public bool AtEnd => position >= data.Length;
    public byte Byte() => data[position++];
    public ushort UShort() { position += 2; return BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(position - 2)); }
    uint UInt() { position += 4; return BinaryPrimitives.ReadUInt32LittleEndian(data.AsSpan(position - 4)); }
    ulong ULong() { position += 8; return BinaryPrimitives.ReadUInt64LittleEndian(data.AsSpan(position - 8)); }
    public string Chars(int count) { position += count * 2; return Encoding.Unicode.GetString(data, position - count * 2, count * 2); }

    // TYPE_INFO then the value, for the types that SqlClient sends: int, bit, datetime and nvarchar
    public object? Value()
    {
        byte type = Byte();
        if (type == 0xE7)
        {
            ushort max = UShort();
            position += 5; // collation
            if (max != 0xFFFF)
            {
                ushort length = UShort();
                return length == 0xFFFF ? null : Chars(length / 2);
            }
            if (ULong() == ulong.MaxValue) return null;
            var text = new StringBuilder();
            for (uint chunk; (chunk = UInt()) != 0;) text.Append(Chars((int)chunk / 2));
            return text.ToString();
        }
        Byte(); // maximum length
        int size = Byte();
        if (size == 0) return null;
        return type switch
        {
            0x26 when size == 4 => (int)UInt(),
            0x68 => Byte() != 0,
            0x6F when size == 8 => new DateTime(1900, 1, 1).AddDays((int)UInt()).AddTicks(UInt() * 100000L / 3),
            _ => throw new NotSupportedException($"TDS parameter type 0x{type:X2} of {size} bytes"),
        };
    }
}

class TdsWriter
{
    readonly MemoryStream buffer = new();
    public byte[] ToArray() => buffer.ToArray();
    public void Byte(byte value) => buffer.WriteByte(value);
    public void Bytes(byte[] value) => buffer.Write(value);
    public void UShort(ushort value) { var b = new byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(b, value); Bytes(b); }
    public void Int(int value) { var b = new byte[4]; BinaryPrimitives.WriteInt32LittleEndian(b, value); Bytes(b); }
    public void ULong(ulong value) { var b = new byte[8]; BinaryPrimitives.WriteUInt64LittleEndian(b, value); Bytes(b); }
    public void Chars(string value) => Bytes(Encoding.Unicode.GetBytes(value));
    public void BVarChar(string value) { Byte((byte)value.Length); Chars(value); }

    // a token whose body follows a USHORT length
    public void Token(byte token, Action<TdsWriter> write)
    {
        var body = new TdsWriter();
        write(body);
        Byte(token);
        UShort((ushort)body.buffer.Length);
        Bytes(body.ToArray());
    }

    public void DoneProc(ushort status, ulong rows) { Byte(0xFE); UShort(status); UShort(0xE0); ULong(rows); }

    public void Value(Type type, object? value)
    {
        if (type == typeof(int)) { if (value == null) Byte(0); else { Byte(4); Int((int)value); } }
        else if (type == typeof(bool)) { if (value == null) Byte(0); else { Byte(1); Byte((bool)value ? (byte)1 : (byte)0); } }
        else if (type == typeof(DateTime))
        {
            if (value == null) { Byte(0); return; }
            var span = (DateTime)value - new DateTime(1900, 1, 1);
            Byte(8); Int(span.Days); Int((int)((span - TimeSpan.FromDays(span.Days)).Ticks * 3 / 100000));
        }
        else if (value == null) ULong(ulong.MaxValue);
        else
        {
            var text = Encoding.Unicode.GetBytes(value.ToString()!);
            ULong((ulong)text.Length);
            if (text.Length > 0) { Int(text.Length); Bytes(text); }
            Int(0);
        }
    }
}
