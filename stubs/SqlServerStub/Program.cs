// Stand-in for Microsoft SQL Server, which can't be had on this machine. It is not part of
// GTRozszerzenie: it lets the program's own SqlClient code run against a loopback server. It
// speaks as much TDS 7.4 (with MARS' SMUX) as System.Data.SqlClient sends for this program, on
// 127.0.0.1 only, and hands each statement to SQLite.
// Usage: SqlServerStub <data folder> <user> <password> [port, 1433 by default]
// Each <name>.sql in the data folder is the seed script of the database <name>.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServerStub;

class Program
{
    // Database name -> a connection that keeps its in-memory SQLite database for the whole run.
    public static Dictionary<string, SqliteConnection> Bazy = new Dictionary<string, SqliteConnection>(StringComparer.OrdinalIgnoreCase);
    public static string Uzytkownik;
    public static string Haslo;

    //-----------------------------------------------------------------
    static void Main(string[] args)
    {
        Uzytkownik = args[1];
        Haslo = args[2];
        int port = args.Length > 3 ? int.Parse(args[3]) : 1433;

        foreach (string skrypt in Directory.GetFiles(args[0], "*.sql").OrderBy(f => f))
        {
            Utworz(Path.GetFileNameWithoutExtension(skrypt), File.ReadAllText(skrypt));
        }
        // master is where a login without a database lands, and it lists every database.
        Utworz("master", "create table sysdatabases (name text);" + string.Concat(
            Bazy.Keys.Append("master").Select(n => "insert into sysdatabases values ('" + n.Replace("'", "''") + "');")));

        TcpListener sluchacz = new TcpListener(IPAddress.Loopback, port);
        sluchacz.Start();
        Console.WriteLine("SqlServerStub: 127.0.0.1," + port);
        while (true)
        {
            TcpClient klient = sluchacz.AcceptTcpClient();
            new Thread(() => new Polaczenie(klient).Obsluz()) { IsBackground = true }.Start();
        }
    }

    //-----------------------------------------------------------------
    static void Utworz(string baza, string sql)
    {
        SqliteConnection polaczenie = new SqliteConnection("Data Source='" + Uri(baza) + "'");
        polaczenie.Open();
        using (SqliteCommand cmd = polaczenie.CreateCommand())
        {
            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
        }
        Bazy[baza] = polaczenie;
    }

    //-----------------------------------------------------------------
    public static string Uri(string baza)
    {
        return "file:" + baza + "?mode=memory&cache=shared";
    }
}

/// <summary>An error that the client gets as TDS's ERROR token.</summary>
class BladSerwera(int numer, byte klasa, string komunikat) : Exception(komunikat)
{
    public int Numer = numer;
    public byte Klasa = klasa;
}

/// <summary>One client's TCP connection: its TDS messages, its SMUX sessions, its database.</summary>
class Polaczenie(TcpClient _klient)
{
    const int RozmiarPakietu = 4096;
    NetworkStream _strumien = _klient.GetStream();
    SqliteConnection _baza;
    string _nazwaBazy;
    // SMUX session id -> [our last sequence number, the client's last sequence number]
    Dictionary<ushort, uint[]> _sesje = new Dictionary<ushort, uint[]>();
    Dictionary<ushort, MemoryStream> _czesci = new Dictionary<ushort, MemoryStream>();

    //-----------------------------------------------------------------
    public void Obsluz()
    {
        try
        {
            while (true)
            {
                byte[] naglowek = Czytaj(8);
                if (naglowek[0] != 0x53)
                {
                    byte[] dane = Czytaj(((naglowek[2] << 8) | naglowek[3]) - 8);
                    Dodaj(null, naglowek, dane);
                    continue;
                }
                // SMUX: 16-byte header, then one TDS packet when it carries DATA.
                byte[] smux = naglowek.Concat(Czytaj(8)).ToArray();
                ushort sesja = BitConverter.ToUInt16(smux, 2);
                int dlugosc = BitConverter.ToInt32(smux, 4);
                byte flagi = smux[1];
                if ((flagi & 0x01) != 0) { _sesje[sesja] = new uint[2]; }
                if ((flagi & 0x04) != 0) { _sesje.Remove(sesja); }
                if ((flagi & 0x08) == 0) { continue; }
                _sesje[sesja][1] = BitConverter.ToUInt32(smux, 8);
                byte[] pakiet = Czytaj(dlugosc - 16);
                Dodaj(sesja, pakiet.Take(8).ToArray(), pakiet.Skip(8).ToArray());
            }
        }
        catch (IOException) { }
        finally
        {
            _baza?.Dispose();
            _klient.Close();
        }
    }

    //-----------------------------------------------------------------
    byte[] Czytaj(int ile)
    {
        byte[] bufor = new byte[ile];
        _strumien.ReadExactly(bufor, 0, ile);
        return bufor;
    }

    //-----------------------------------------------------------------
    /// <summary>Gathers a message's packets; the last one (status bit 0x01) runs it.</summary>
    void Dodaj(ushort? sesja, byte[] naglowek, byte[] dane)
    {
        ushort klucz = sesja ?? 0xFFFF;
        if (!_czesci.ContainsKey(klucz)) { _czesci[klucz] = new MemoryStream(); }
        _czesci[klucz].Write(dane);
        if ((naglowek[1] & 0x01) == 0)
        {
            // Without an ACK the client waits for a window before the next packet.
            if (sesja != null) { WyslijSmux(sesja.Value, 0x02, Array.Empty<byte>()); }
            return;
        }
        byte[] wiadomosc = _czesci[klucz].ToArray();
        _czesci.Remove(klucz);
        Wyslij(sesja, Odpowiedz(naglowek[0], wiadomosc));
    }

    //-----------------------------------------------------------------
    byte[] Odpowiedz(byte typ, byte[] dane)
    {
        Tokeny t = new Tokeny();
        try
        {
            switch (typ)
            {
                case 0x12: return PreLogin();
                case 0x10: Zaloguj(dane, t); break;
                case 0x01:
                    // ALL_HEADERS comes first; its first u32 is its own length.
                    int naglowki = BitConverter.ToInt32(dane, 0);
                    Wykonaj(Encoding.Unicode.GetString(dane, naglowki, dane.Length - naglowki), t);
                    break;
                default: throw new BladSerwera(50000, 16, "The stand-in serves SQL batches only.");
            }
        }
        catch (Exception ex) when (ex is BladSerwera || ex is SqliteException)
        {
            BladSerwera blad = ex as BladSerwera ?? new BladSerwera(50000, 16, ex.Message);
            t.Blad(blad.Numer, blad.Klasa, blad.Message);
            t.Done(0x02, 0);
        }
        return t.ToArray();
    }

    //-----------------------------------------------------------------
    static byte[] PreLogin()
    {
        // VERSION, ENCRYPTION 02 (not supported, so no TLS), INSTOPT, MARS 01.
        return new byte[] { 0x00, 0, 21, 0, 6, 0x01, 0, 27, 0, 1, 0x02, 0, 28, 0, 1, 0x04, 0, 29, 0, 1, 0xFF,
            16, 0, 0, 0, 0, 0, 0x02, 0x00, 0x01 };
    }

    //-----------------------------------------------------------------
    void Zaloguj(byte[] dane, Tokeny t)
    {
        string uzytkownik = Pole(dane, 40);
        // The password is sent with each byte's nibbles swapped and then XOR 0xA5.
        int ib = BitConverter.ToUInt16(dane, 44), cch = BitConverter.ToUInt16(dane, 46);
        byte[] haslo = dane.Skip(ib).Take(cch * 2).Select(b => (byte)((b ^ 0xA5) << 4 | (b ^ 0xA5) >> 4)).ToArray();
        if (uzytkownik != Program.Uzytkownik || Encoding.Unicode.GetString(haslo) != Program.Haslo)
        {
            throw new BladSerwera(18456, 14, "Login failed for user '" + uzytkownik + "'.");
        }
        string baza = Pole(dane, 68);
        ZmienBaze(baza.Length > 0 ? baza : "master", t, 4060, "Cannot open database \"{0}\" requested by the login. The login failed.");
        t.LoginAck();
        t.Done(0, 0);
    }

    //-----------------------------------------------------------------
    static string Pole(byte[] dane, int offset)
    {
        return Encoding.Unicode.GetString(dane, BitConverter.ToUInt16(dane, offset), BitConverter.ToUInt16(dane, offset + 2) * 2);
    }

    //-----------------------------------------------------------------
    void ZmienBaze(string nazwa, Tokeny t, int numer, string komunikat)
    {
        if (!Program.Bazy.ContainsKey(nazwa)) { throw new BladSerwera(numer, 16, string.Format(komunikat, nazwa)); }
        _baza?.Dispose();
        // An empty main of its own, without pooling so that it comes with no earlier attach. SQLite
        // looks for a table without a schema in the attached databases in their order.
        _baza = new SqliteConnection("Data Source='file::memory:';Pooling=False");
        _baza.Open();
        foreach (string baza in new[] { nazwa, "master" }.Distinct(StringComparer.OrdinalIgnoreCase))
        {
            using (SqliteCommand cmd = _baza.CreateCommand())
            {
                cmd.CommandText = "attach database $uri as [" + baza + "]";
                cmd.Parameters.AddWithValue("$uri", Program.Uri(baza));
                cmd.ExecuteNonQuery();
            }
        }
        _baza.CreateFunction("databasepropertyex", (string baza, string wlasciwosc) =>
            wlasciwosc.Equals("status", StringComparison.OrdinalIgnoreCase) && Program.Bazy.ContainsKey(baza) ? "ONLINE" : null);
        // T-SQL's Len ignores trailing blanks, and Len of NULL is NULL.
        _baza.CreateFunction("len", (object tekst) =>
            tekst == null || tekst is DBNull ? null : (object)(long)Convert.ToString(tekst).TrimEnd(' ').Length);
        t.EnvChange(1, nazwa, _nazwaBazy ?? "");
        _nazwaBazy = nazwa;
    }

    //-----------------------------------------------------------------
    void Wykonaj(string sql, Tokeny t)
    {
        Match use = Regex.Match(sql, @"^\s*use\s+\[?([^\]]+?)\]?\s*;?\s*$", RegexOptions.IgnoreCase);
        if (use.Success)
        {
            ZmienBaze(use.Groups[1].Value, t, 911, "Database '{0}' does not exist. Make sure that the name is entered correctly.");
            t.Done(0, 0);
            return;
        }
        // if exists (condition) statement: the statement runs only when the condition has a row.
        Match warunek = Regex.Match(sql, @"^\s*if\s+exists\s*\(", RegexOptions.IgnoreCase);
        if (warunek.Success)
        {
            int glebokosc = 1, koniec = warunek.Length;
            for (; glebokosc > 0; koniec++) { glebokosc += sql[koniec] == '(' ? 1 : sql[koniec] == ')' ? -1 : 0; }
            using (SqliteCommand cmd = Polecenie(sql.Substring(warunek.Length, koniec - 1 - warunek.Length)))
            using (SqliteDataReader czytnik = cmd.ExecuteReader())
            {
                if (!czytnik.Read()) { t.Done(0, 0); return; }
            }
            sql = sql.Substring(koniec);
        }
        using (SqliteCommand cmd = Polecenie(sql))
        using (SqliteDataReader czytnik = cmd.ExecuteReader())
        {
            if (czytnik.FieldCount == 0) { t.Done(0x10, czytnik.RecordsAffected); return; }
            List<object[]> wiersze = new List<object[]>();
            while (czytnik.Read())
            {
                object[] wiersz = new object[czytnik.FieldCount];
                czytnik.GetValues(wiersz);
                wiersze.Add(wiersz);
            }
            t.Wynik(Enumerable.Range(0, czytnik.FieldCount).Select(czytnik.GetName).ToArray(), wiersze);
        }
    }

    //-----------------------------------------------------------------
    SqliteCommand Polecenie(string sql)
    {
        // dbo. and sys. name the database's own tables; master.dbo.x becomes the attached master.x.
        sql = Regex.Replace(sql, @"\b(dbo|sys)\.", "", RegexOptions.IgnoreCase);
        SqliteCommand cmd = _baza.CreateCommand();
        cmd.CommandText = sql;
        return cmd;
    }

    //-----------------------------------------------------------------
    /// <summary>Sends a reply (type 0x04) in packets, each wrapped in SMUX on a MARS session.</summary>
    void Wyslij(ushort? sesja, byte[] dane)
    {
        for (int poczatek = 0; poczatek == 0 || poczatek < dane.Length; poczatek += RozmiarPakietu - 8)
        {
            int ile = Math.Min(RozmiarPakietu - 8, dane.Length - poczatek);
            bool ostatni = poczatek + ile >= dane.Length;
            byte[] pakiet = new byte[8 + ile];
            pakiet[0] = 0x04;
            pakiet[1] = (byte)(ostatni ? 0x01 : 0x00);
            pakiet[2] = (byte)((8 + ile) >> 8);
            pakiet[3] = (byte)(8 + ile);
            Array.Copy(dane, poczatek, pakiet, 8, ile);
            if (sesja == null) { _strumien.Write(pakiet); }
            else { WyslijSmux(sesja.Value, 0x08, pakiet); }
        }
    }

    //-----------------------------------------------------------------
    void WyslijSmux(ushort sesja, byte flagi, byte[] dane)
    {
        uint[] stan = _sesje[sesja];
        if (flagi == 0x08) { stan[0]++; }
        MemoryStream m = new MemoryStream();
        m.WriteByte(0x53);
        m.WriteByte(flagi);
        m.Write(BitConverter.GetBytes(sesja));
        m.Write(BitConverter.GetBytes(16 + dane.Length));
        m.Write(BitConverter.GetBytes(stan[0]));
        // The client may send four packets past the last one it sent.
        m.Write(BitConverter.GetBytes(stan[1] + 4));
        m.Write(dane);
        _strumien.Write(m.ToArray());
    }
}

/// <summary>The tokens of one TDS reply.</summary>
class Tokeny
{
    MemoryStream _m = new MemoryStream();

    //-----------------------------------------------------------------
    public byte[] ToArray()
    {
        return _m.ToArray();
    }

    //-----------------------------------------------------------------
    void U8(int v) { _m.WriteByte((byte)v); }
    void U16(int v) { _m.Write(BitConverter.GetBytes((ushort)v)); }
    void Tekst(string s, bool dlugi)
    {
        if (dlugi) { U16(s.Length); } else { U8(s.Length); }
        _m.Write(Encoding.Unicode.GetBytes(s));
    }

    //-----------------------------------------------------------------
    /// <summary>Writes a token whose u16 length comes before its body.</summary>
    void ZDlugoscia(int token, Action cialo)
    {
        U8(token);
        long miejsce = _m.Position;
        U16(0);
        cialo();
        long koniec = _m.Position;
        _m.Position = miejsce;
        U16((int)(koniec - miejsce - 2));
        _m.Position = koniec;
    }

    //-----------------------------------------------------------------
    public void Done(int status, long wiersze)
    {
        U8(0xFD);
        U16(status);
        U16(0xC1);
        _m.Write(BitConverter.GetBytes(wiersze));
    }

    //-----------------------------------------------------------------
    public void Blad(int numer, byte klasa, string komunikat)
    {
        ZDlugoscia(0xAA, () =>
        {
            _m.Write(BitConverter.GetBytes(numer));
            U8(1);
            U8(klasa);
            Tekst(komunikat, true);
            Tekst("SqlServerStub", false);
            Tekst("", false);
            _m.Write(BitConverter.GetBytes(1));
        });
    }

    //-----------------------------------------------------------------
    public void EnvChange(int typ, string nowa, string stara)
    {
        ZDlugoscia(0xE3, () => { U8(typ); Tekst(nowa, false); Tekst(stara, false); });
    }

    //-----------------------------------------------------------------
    public void LoginAck()
    {
        ZDlugoscia(0xAD, () =>
        {
            U8(1);
            _m.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            Tekst("SqlServerStub", false);
            _m.Write(new byte[] { 16, 0, 0, 0 });
        });
    }

    //-----------------------------------------------------------------
    /// <summary>A result set; every column goes as nvarchar(4000).</summary>
    public void Wynik(string[] kolumny, List<object[]> wiersze)
    {
        U8(0x81);
        U16(kolumny.Length);
        foreach (string kolumna in kolumny)
        {
            // user type, flags (nullable), NVARCHAR with its length and collation, name
            _m.Write(new byte[] { 0, 0, 0, 0, 0x01, 0x00, 0xE7, 0x40, 0x1F, 0x09, 0x04, 0xD0, 0x00, 0x34 });
            Tekst(kolumna, false);
        }
        foreach (object[] wiersz in wiersze)
        {
            U8(0xD1);
            foreach (object wartosc in wiersz)
            {
                if (wartosc is DBNull) { U16(0xFFFF); continue; }
                byte[] bajty = Encoding.Unicode.GetBytes(Convert.ToString(wartosc, CultureInfo.InvariantCulture));
                U16(bajty.Length);
                _m.Write(bajty);
            }
        }
        Done(0x10, wiersze.Count);
    }
}
