/*
 * Runs MainForm and Licencja against the SQL Server stub of stubs/SqlServerStub, which the Serwer
 * fixture starts once for the whole test class. Serwer writes one seed script per database into a
 * fresh temp folder, picks a free loopback port, starts the stub through dotnet and blocks until
 * the stub prints its first line. Dispose kills the stub and deletes the folder. The window tests
 * point Subiekt.xml at that server with SubiektXml, click buttons through Okno, and read back each
 * message box with Okno.Komunikaty. FIRMA_A and FIRMA_B get rows in extended_properties,
 * pd__Podmiot and adr__Ewid, while ARCHIWUM gets only an empty extended_properties.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using PelveNex;
using PelveNex.Utils;
using Xunit;

namespace GTRozszerzenie.Tests
{
    /// <summary>The loopback SQL Server stand-in of stubs/, on a free port, with data that it writes.</summary>
    public class Serwer : IDisposable
    {
        /// <summary>
        /// The loopback port the stub listens on, which is repeated in every Subiekt.xml and
        /// connection string the tests build.
        /// </summary>
        public int Port;
        Process _proces;
        /// <summary>
        /// A new GUID per fixture keeps runs from sharing a seed folder, and Dispose removes the
        /// folder with everything in it.
        /// </summary>
        string _dane = Path.Combine(Path.GetTempPath(), "GTRozszerzenie.Tests-" + Guid.NewGuid().ToString("N"));

        //-----------------------------------------------------------------
        public Serwer()
        {
            Directory.CreateDirectory(_dane);
            // Every database gets this table, and ARCHIWUM gets nothing else, so ARCHIWUM has no
            // rows at all.
            string wlasciwosci = "create table extended_properties (class_desc text, name text, value text);";
            // {0} is the only format item, so string.Format turns the name row into Firma A or
            // Firma B; any literal brace added to this SQL would have to be doubled.
            string firma = wlasciwosci + "insert into extended_properties values ('DATABASE', 'inspdm', 'true'), ('DATABASE', 'nazwa', 'Firma {0}');"
                + "create table pd__Podmiot (pd_Id integer); insert into pd__Podmiot values (1);"
                + "create table adr__Ewid (adr_IdObiektu integer, adr_TypAdresu integer, adr_NIP text);";
            // Only FIRMA_A gets an address row for pd_Id 1 with a tax number, which
            // LicencjaOdmawiaInnemuNipowi connects to and expects to be refused.
            File.WriteAllText(Path.Combine(_dane, "FIRMA_A.sql"), string.Format(firma, "A") + "insert into adr__Ewid values (1, 8, '555-444-33-22');");
            File.WriteAllText(Path.Combine(_dane, "FIRMA_B.sql"), string.Format(firma, "B"));
            File.WriteAllText(Path.Combine(_dane, "ARCHIWUM.sql"), wlasciwosci);

            // Port 0 makes the system pick a free port, which is read back and released so that
            // the stub can bind it.
            TcpListener wolny = new TcpListener(IPAddress.Loopback, 0);
            wolny.Start();
            Port = ((IPEndPoint)wolny.LocalEndpoint).Port;
            wolny.Stop();

            string katalog = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries' folder, one parent at a time, until the folder
            // holding GTRozszerzenie.slnx is found.
            while (!File.Exists(Path.Combine(katalog, "GTRozszerzenie.slnx"))) { katalog = Path.GetDirectoryName(katalog.TrimEnd('/')); }
            // The stub is run from its Debug build output, so it has to be built before the tests
            // start.
            string stub = Path.Combine(katalog, "stubs/SqlServerStub/bin/Debug/net10.0/SqlServerStub.dll");
            // The arguments follow the stub's usage line: seed folder, user sa, password tajne,
            // port. Standard output is redirected so that the ReadLine below can wait for the
            // listening line.
            _proces = Process.Start(new ProcessStartInfo("dotnet", $"\"{stub}\" \"{_dane}\" sa tajne {Port}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // The stand-in says where it listens once it does.
            _proces.StandardOutput.ReadLine();
        }

        //-----------------------------------------------------------------
        public string SubiektXml(string haslo, string baza)
        {
            // Login and password go as one sql_login value joined by a backslash, and the first
            // test shows the window splitting it back into sa and the password. haslo lets a test
            // send a wrong password.
            return $@"<cfg><startup><sql_server>127.0.0.1,{Port}</sql_server><auth_mode>SQL</auth_mode>
                <sql_login>sa\{haslo}</sql_login><database>{baza}</database></startup></cfg>";
        }

        //-----------------------------------------------------------------
        public void Dispose()
        {
            // WaitForExit makes sure the process has ended before its seed folder is deleted.
            _proces.Kill();
            _proces.WaitForExit();
            Directory.Delete(_dane, true);
        }
    }

    /// <summary>
    /// xUnit builds one Serwer for every test in this class and disposes it after the last one, so
    /// all the tests share the same databases and port.
    /// </summary>
    public class BazaDanychTests : IClassFixture<Serwer>
    {
        Serwer _serwer;

        public BazaDanychTests(Serwer serwer)
        {
            _serwer = serwer;
        }

        //-----------------------------------------------------------------
        static List<string> Podmioty(Okno okno)
        {
            // Each item is a pair of display name (Key) and database name (Value), as the first
            // test shows with Firma B and FIRMA_B. Only the keys are returned.
            return okno.Pole<ComboBox>("comboBoxPodmiot").Items.Cast<KeyValuePair<string, string>>().Select(p => p.Key).ToList();
        }

        //-----------------------------------------------------------------
        [Fact]
        public void StartZSubiektXmlWypelniaPolaAPolaczWybieraPodmiotZKonfiguracji()
        {
            using (Okno okno = new Okno(_serwer.SubiektXml("tajne", "FIRMA_B")))
            {
                // These fields are filled from Subiekt.xml as the window opens, before any click.
                Assert.Equal("127.0.0.1," + _serwer.Port, okno.Pole<ComboBox>("comboBoxSQLServerNazwa").Text);
                Assert.Equal("sa", okno.Pole<TextBox>("textBoxSqlServerUzytkownik").Text);
                Assert.Equal("tajne", okno.Pole<TextBox>("textBoxSqlServerHaslo").Text);

                // An empty list means that connecting showed no message box at all.
                Assert.Empty(Okno.Komunikaty(() => okno.Pole<Button>("btnPolacz").PerformClick()));
                Assert.Equal(new KeyValuePair<string, string>("Firma B", "FIRMA_B"), okno.Pole<ComboBox>("comboBoxPodmiot").SelectedItem);
                // Generating is enabled here after a successful connect, whereas it stays off
                // after a failed one and with no configuration.
                Assert.True(okno.Pole<Button>("btnGeneruj").Enabled);
            }
        }

        //-----------------------------------------------------------------
        [Fact]
        public void PolaczListujePodmiotyIZachowujeWybrany()
        {
            using (Okno okno = new Okno(_serwer.SubiektXml("tajne", "FIRMA_B")))
            {
                Button polacz = okno.Pole<Button>("btnPolacz");
                Okno.Komunikaty(() => polacz.PerformClick());
                // FIRMA_A and FIRMA_B are listed by their names in this order, and ARCHIWUM, which
                // has no rows, is not listed.
                Assert.Equal(new[] { "Firma A", "Firma B" }, Podmioty(okno));

                // A second connect has to keep the entry the user picked, FIRMA_A, rather than go
                // back to FIRMA_B from Subiekt.xml.
                okno.Pole<ComboBox>("comboBoxPodmiot").SelectedIndex = 0;
                Okno.Komunikaty(() => polacz.PerformClick());
                Assert.Equal("FIRMA_A", ((KeyValuePair<string, string>)okno.Pole<ComboBox>("comboBoxPodmiot").SelectedItem).Value);
            }
        }

        //-----------------------------------------------------------------
        [Fact]
        public void PolaczZeZlymHaslemPokazujeBladPolaczenia()
        {
            // The password zle does not match the stub's tajne, so the stub answers the login with
            // error 18456.
            using (Okno okno = new Okno(_serwer.SubiektXml("zle", "FIRMA_B")))
            {
                List<string> komunikaty = Okno.Komunikaty(() => okno.Pole<Button>("btnPolacz").PerformClick());
                // Assert.Single also returns the one box text, which the next line checks for the
                // server's own message.
                Assert.StartsWith("Pobranie listy podmiotów nie powiodło się !", Assert.Single(komunikaty));
                Assert.Contains("Login failed for user 'sa'.", komunikaty[0]);
                Assert.Empty(Podmioty(okno));
                Assert.False(okno.Pole<Button>("btnGeneruj").Enabled);
            }
        }

        //-----------------------------------------------------------------
        [Fact]
        public void GenerujOstrzegaPytaIKonczySieOdmowaLicencji()
        {
            using (Okno okno = new Okno(_serwer.SubiektXml("tajne", "FIRMA_A")))
            {
                Okno.Komunikaty(() => okno.Pole<Button>("btnPolacz").PerformClick());
                Button generuj = okno.Pole<Button>("btnGeneruj");
                // With an empty prefix only the warning box appears, and no question is asked.
                okno.Pole<TextBox>("textBoxPrefiks").Text = "";
                Assert.Equal(new[] { "Nie wprowadzono prefiksu kodu kreskowego !" }, Okno.Komunikaty(() => generuj.PerformClick()));

                okno.Pole<TextBox>("textBoxPrefiks").Text = "200";
                // Answering No to the question leaves a single box, so nothing runs after it.
                Assert.Single(Okno.Komunikaty(() => generuj.PerformClick(), DialogResult.No));

                // Answering Yes gives two boxes: the question, then the refusal that names the
                // demo tax number.
                List<string> komunikaty = Okno.Komunikaty(() => generuj.PerformClick(), DialogResult.Yes);
                Assert.Equal(2, komunikaty.Count);
                Assert.StartsWith("Generowanie kodów kreskowych nie powiodło się !" + Environment.NewLine
                    + "Dodatek działa tylko z podmiotem testowym z nipem " + MyString.QuotedStr(Licencja._nipDemo), komunikaty[1]);
                // The button is enabled again after the failure.
                Assert.True(generuj.Enabled);
            }
        }

        //-----------------------------------------------------------------
        [Fact]
        public void LicencjaOdmawiaInnemuNipowi()
        {
            // This connects without the window, straight to FIRMA_A, whose address row has a tax
            // number other than the demo one.
            using (SqlConnection polaczenie = new SqlConnection($"Data Source=127.0.0.1,{_serwer.Port};User ID=sa;Password=tajne;Initial Catalog=FIRMA_A"))
            using (Licencja licencja = new Licencja())
            {
                polaczenie.Open();
                licencja.Connection = polaczenie;
                // Sprawdz(true) throws an exception whose message names the licensed tax number,
                // whereas Sprawdz(false) returns false for the same data.
                Exception blad = Assert.Throws<Exception>(() => licencja.Sprawdz(true));
                Assert.EndsWith("lub podmiotem zarejstrowanym na nip " + MyString.QuotedStr(Licencja._nipLicencja) + ".", blad.Message);
                Assert.False(licencja.Sprawdz(false));
            }
        }
    }
}
