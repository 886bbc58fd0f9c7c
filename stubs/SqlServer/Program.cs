// Stand-in for SQL Server, the library database's host, for machines that lack it. It listens on
// 127.0.0.1, speaks TDS 7.4 as far as the program's SqlClient calls need (pre-login without
// encryption, login, SQL batches, result sets, row counts, errors) and hands each statement on to
// SQLite, keeping the data in a file. A new file gets the schema from the SQL file it is given.
// Usage: SqlServer <port> <database file> <schema file>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

class Program
{
    static string s_sConnStr;
    static readonly object s_oLock = new object();

    static void Main(string[] args)
    {
        int iPort = int.Parse(args[0]);
        bool bNew = !File.Exists(args[1]);
        s_sConnStr = new SqliteConnectionStringBuilder { DataSource = args[1] }.ToString();
        if (bNew)
            using (var oConn = Open())
            using (var oCmd = new SqliteCommand(File.ReadAllText(args[2]), oConn))
                oCmd.ExecuteNonQuery();
        var oListener = new TcpListener(IPAddress.Loopback, iPort);
        oListener.Start();
        Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + iPort);
        while (true)
        {
            TcpClient oClient = oListener.AcceptTcpClient();
            new Thread(() => Serve(oClient)) { IsBackground = true }.Start();
        }
    }

    static SqliteConnection Open()
    {
        var oConn = new SqliteConnection(s_sConnStr);
        oConn.Open();
        return oConn;
    }

    static void Serve(TcpClient zoClient)
    {
        using (zoClient)
        using (NetworkStream oStream = zoClient.GetStream())
        {
            try
            {
                int iType;
                byte[] aMsg;
                while ((aMsg = ReadMessage(oStream, out iType)) != null)
                {
                    var oOut = new MemoryStream();
                    switch (iType)
                    {
                        case 0x12: PreLogin(oOut); break;
                        // The login message is never read, so any user name and password are
                        // accepted, while SQL Server checks them and refuses a bad login.
                        case 0x10: LoginAck(oOut); break;
                        case 0x01: Batch(oOut, aMsg); break;
                        case 0x06: Done(oOut, 0x20, 0); break;
                        default: Error(oOut, "Request type " + iType + " is not supported"); break;
                    }
                    WriteMessage(oStream, oOut.ToArray());
                }
            }
            catch (IOException) { }
        }
    }

    // A message is one or more packets, each with an 8-byte header; the last has status bit 1.
    static byte[] ReadMessage(Stream zoStream, out int ziType)
    {
        var oMsg = new MemoryStream();
        ziType = 0;
        byte[] aHeader = new byte[8];
        while (true)
        {
            if (!ReadAll(zoStream, aHeader, 8)) return null;
            ziType = aHeader[0];
            int iLength = (aHeader[2] << 8) | aHeader[3];
            byte[] aBody = new byte[iLength - 8];
            if (!ReadAll(zoStream, aBody, aBody.Length)) return null;
            oMsg.Write(aBody, 0, aBody.Length);
            if ((aHeader[1] & 0x01) != 0) return oMsg.ToArray();
        }
    }

    static bool ReadAll(Stream zoStream, byte[] zaBuf, int ziCount)
    {
        int iRead = 0;
        while (iRead < ziCount)
        {
            int n = zoStream.Read(zaBuf, iRead, ziCount - iRead);
            if (n <= 0) return false;
            iRead += n;
        }
        return true;
    }

    static void WriteMessage(Stream zoStream, byte[] zaData)
    {
        const int iMaxBody = 4096 - 8;
        int iOffset = 0, iPacket = 1;
        do
        {
            int n = Math.Min(iMaxBody, zaData.Length - iOffset);
            bool bLast = iOffset + n >= zaData.Length;
            byte[] aHeader = { 0x04, (byte)(bLast ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, (byte)iPacket++, 0 };
            zoStream.Write(aHeader, 0, 8);
            zoStream.Write(zaData, iOffset, n);
            iOffset += n;
        } while (iOffset < zaData.Length);
        zoStream.Flush();
    }

    static void PreLogin(MemoryStream zoOut)
    {
        // options: version, encryption (not supported), instance, thread id, MARS; then their data
        byte[][] aData = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
        int iOffset = aData.Length * 5 + 1;
        for (int i = 0; i < aData.Length; i++)
        {
            zoOut.WriteByte((byte)i);
            zoOut.WriteByte((byte)(iOffset >> 8)); zoOut.WriteByte((byte)iOffset);
            zoOut.WriteByte(0); zoOut.WriteByte((byte)aData[i].Length);
            iOffset += aData[i].Length;
        }
        zoOut.WriteByte(0xFF);
        foreach (byte[] a in aData) zoOut.Write(a, 0, a.Length);
    }

    static void LoginAck(MemoryStream zoOut)
    {
        var oEnv = new BinaryWriter(new MemoryStream());
        oEnv.Write((byte)1); BVarChar(oEnv, "Library"); BVarChar(oEnv, "master");
        Token(zoOut, 0xE3, oEnv);
        var oAck = new BinaryWriter(new MemoryStream());
        oAck.Write((byte)1);
        oAck.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
        BVarChar(oAck, "SQL Server stand-in");
        oAck.Write(new byte[] { 15, 0, 0x07, 0xD0 });
        Token(zoOut, 0xAD, oAck);
        Done(zoOut, 0, 0);
    }

    static void Batch(MemoryStream zoOut, byte[] zaMsg)
    {
        int iHeaders = BitConverter.ToInt32(zaMsg, 0);
        string sSql = Encoding.Unicode.GetString(zaMsg, iHeaders, zaMsg.Length - iHeaders);
        // SQL Server's TRUNCATE TABLE is SQLite's DELETE FROM.
        sSql = Regex.Replace(sSql, @"^\s*truncate\s+table\s+", "DELETE FROM ", RegexOptions.IgnoreCase);
        try
        {
            // Each batch opens a new SQLite connection and closes it at the end, so nothing of a
            // session (an open transaction, a temporary table, a SET option) outlives the batch,
            // while on SQL Server it lasts as long as the connection.
            lock (s_oLock)
            using (var oConn = Open())
            using (var oCmd = new SqliteCommand(sSql, oConn))
            using (SqliteDataReader oReader = oCmd.ExecuteReader())
            {
                if (oReader.FieldCount == 0)
                {
                    Done(zoOut, 0x10, oReader.RecordsAffected);
                    return;
                }
                var oW = new BinaryWriter(zoOut, Encoding.Unicode, true);
                char[] aKinds = new char[oReader.FieldCount];
                oW.Write((byte)0x81); oW.Write((ushort)oReader.FieldCount);
                for (int i = 0; i < oReader.FieldCount; i++)
                {
                    // Each column is sent as an 8-byte integer, an 8-byte float or an
                    // nvarchar(8000), chosen by its declared SQLite type, so a bit or int column
                    // reaches the client as a bigint, while SQL Server sends each column's own
                    // declared type.
                    aKinds[i] = Kind(oReader.GetDataTypeName(i));
                    oW.Write(0); oW.Write((ushort)1);
                    if (aKinds[i] == 'I') oW.Write(new byte[] { 0x26, 8 });
                    else if (aKinds[i] == 'F') oW.Write(new byte[] { 0x6D, 8 });
                    else { oW.Write((byte)0xE7); oW.Write((ushort)8000); oW.Write(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }); }
                    BVarChar(oW, oReader.GetName(i));
                }
                long iRows = 0;
                while (oReader.Read())
                {
                    iRows++;
                    oW.Write((byte)0xD1);
                    for (int i = 0; i < aKinds.Length; i++)
                    {
                        object o = oReader.GetValue(i);
                        if (o is DBNull)
                        {
                            if (aKinds[i] == 'S') oW.Write((ushort)0xFFFF); else oW.Write((byte)0);
                        }
                        else if (aKinds[i] == 'I') { oW.Write((byte)8); oW.Write(ToLong(o)); }
                        else if (aKinds[i] == 'F') { oW.Write((byte)8); oW.Write(Convert.ToDouble(o, CultureInfo.InvariantCulture)); }
                        else
                        {
                            byte[] a = Encoding.Unicode.GetBytes(Convert.ToString(o, CultureInfo.InvariantCulture));
                            oW.Write((ushort)a.Length); oW.Write(a);
                        }
                    }
                }
                oW.Flush();
                Done(zoOut, 0x10, iRows);
            }
        }
        catch (SqliteException e)
        {
            Error(zoOut, e.Message);
        }
    }

    // The SQL Server type a column is sent as, from the type it was declared with.
    static char Kind(string zsDeclared)
    {
        string s = (zsDeclared ?? "").ToUpperInvariant();
        if (s.Contains("INT") || s == "BIT") return 'I';
        if (s.Contains("REAL") || s.Contains("FLOA") || s.Contains("DOUB")) return 'F';
        return 'S';
    }

    // SQL Server turns 'True' and 'False' written to a number column into 1 and 0.
    static long ToLong(object o)
    {
        string s = o as string;
        if (s != null && bool.TryParse(s, out bool b)) return b ? 1 : 0;
        return Convert.ToInt64(Convert.ToDouble(o, CultureInfo.InvariantCulture));
    }

    static void Error(MemoryStream zoOut, string zsMessage)
    {
        var oErr = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
        // Every error goes out as number 50000, state 1, class 16, whatever SQLite reported, while
        // SQL Server gives each error its own number and class.
        oErr.Write(50000); oErr.Write((byte)1); oErr.Write((byte)16);
        oErr.Write((ushort)zsMessage.Length); oErr.Write(Encoding.Unicode.GetBytes(zsMessage));
        BVarChar(oErr, "SqlServerStandIn"); BVarChar(oErr, ""); oErr.Write(1);
        Token(zoOut, 0xAA, oErr);
        Done(zoOut, 0x02, 0);
    }

    static void Done(MemoryStream zoOut, ushort ziStatus, long ziRows)
    {
        var oW = new BinaryWriter(zoOut, Encoding.Unicode, true);
        oW.Write((byte)0xFD); oW.Write(ziStatus); oW.Write((ushort)0); oW.Write(ziRows);
        oW.Flush();
    }

    static void Token(MemoryStream zoOut, byte ziToken, BinaryWriter zoBody)
    {
        zoBody.Flush();
        byte[] a = ((MemoryStream)zoBody.BaseStream).ToArray();
        zoOut.WriteByte(ziToken);
        zoOut.WriteByte((byte)a.Length); zoOut.WriteByte((byte)(a.Length >> 8));
        zoOut.Write(a, 0, a.Length);
    }

    static void BVarChar(BinaryWriter zoW, string s)
    {
        zoW.Write((byte)s.Length);
        zoW.Write(Encoding.Unicode.GetBytes(s));
    }
}
