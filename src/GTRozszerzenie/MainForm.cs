/*
 * Generates EAN-13 barcodes for products in a SQL Server database the user picks, and writes them
 * into the product table. The constructor fills the connection fields from a configuration XML
 * under the common application data folder. If that file names a database that answers the marker
 * query, the constructor remembers its name/database pair in _podmiotBazaXml. btnPolacz_Click
 * lists the server's online user databases and keeps those where CreateCmdInsPdm returns a name;
 * picking one enables Generuj. Generuj loads the eligible products, builds each code with
 * GenerujEan13 from the prefix and product id, and updates only rows whose stored code differs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.IO;
using System.Xml;

namespace GTRozszerzenie
{
    public partial class MainForm : Form
    {

        /// <summary>
        /// Name/database pair taken from the configuration file, or ("", "") when none was found.
        /// btnPolacz_Click falls back to selecting it. Because KeyValuePair is a struct compared
        /// field by field, it matches a list item only when both name and database are equal.
        /// </summary>
        KeyValuePair<string, string> _podmiotBazaXml = new KeyValuePair<string, string>("", "");

        //-----------------------------------------------------------------
        public MainForm()
        {
            // Must run first, because the lines below write to the controls it creates and the
            // prefix box is bound to the saved settings here.
            InitializeComponent();

            // ustawienie połączenia do bazy danych na podstawie pliku konfiguracyjnego Subiekta
            string commonApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string iGTDir = commonApplicationData + @"\InsERT\InsERT GT";
            string fileXml = iGTDir + @"\" + "Subiekt.xml";
            if (File.Exists(fileXml))
            {
                // A null XmlResolver keeps external resources from being resolved. Skipping
                // whitespace matters: after each ReadStartElement the reader then sits directly on
                // the element's text, so HasValue tests the value itself.
                XmlTextReader xmlReader = new XmlTextReader(fileXml);
                xmlReader.XmlResolver = null;
                xmlReader.WhitespaceHandling = WhitespaceHandling.None;

                // The reader is forward-only, and each ReadToFollowing searches onward from the
                // current position. The elements are therefore found only in the order sql_server,
                // auth_mode, sql_login, database; one placed before its predecessor is missed.
                if (xmlReader.ReadToDescendant("cfg"))
                {
                    if (xmlReader.ReadToDescendant("startup"))
                    {
                        // sql_server
                        if (xmlReader.ReadToFollowing("sql_server"))
                        {
                            // Moves past the start tag onto its content; HasValue is true only
                            // when that content is text, so an empty element leaves the combo box
                            // as it was.
                            xmlReader.ReadStartElement("sql_server");
                            if (xmlReader.HasValue) { comboBoxSQLServerNazwa.Text = xmlReader.ReadContentAsString(); }
                        }

                        // auth_mode - SQL / WINDOWS
                        bool authModeWin = true;
                        // authModeWin starts true, so a missing auth_mode element skips the login
                        // lookup but leaves the checkbox unchecked, as the designer set it.
                        if (xmlReader.ReadToFollowing("auth_mode"))
                        {
                            xmlReader.ReadStartElement("auth_mode");
                            if (xmlReader.HasValue)
                            {
                                authModeWin = xmlReader.ReadContentAsString() == "WINDOWS";
                                // Setting Checked raises CheckedChanged, which disables the user
                                // and password fields.
                                if (authModeWin) { checkBoxSQLServerAutentykacjaWindows.Checked = true; }
                            }
                        }

                        // sql_login
                        if (authModeWin == false)
                        {
                            if (xmlReader.ReadToFollowing("sql_login"))
                            {
                                // The attribute must be read while the reader is still on the
                                // start element; ReadStartElement moves past it.
                                bool zakodowany = xmlReader.GetAttribute("encrypted") == "1";
                                xmlReader.ReadStartElement("sql_login");
                                if (xmlReader.HasValue)
                                {
                                    // The value is split on the backslash, for example
                                    // "user\secret" gives ["user", "secret"]. The password part is
                                    // used only when the encrypted attribute is not "1".
                                    string[] login = xmlReader.ReadContentAsString().Split(new char[] { '\\' });
                                    if (login.Length > 0)
                                    {
                                        textBoxSqlServerUzytkownik.Text = login[0];
                                        if (login.Length > 1 && zakodowany == false) { textBoxSqlServerHaslo.Text = login[1]; }
                                    }
                                }
                            }
                        }

                        // database
                        if (xmlReader.ReadToFollowing("database"))
                        {
                            xmlReader.ReadStartElement("database");
                            if (xmlReader.HasValue)
                            {
                                string bazaDanych = xmlReader.ReadContentAsString();
                                // domyślnie do bazy danych z pliku konfiguracyjnego Subiekta
                                try
                                {
                                    // Uses the values filled in just above, so the checkbox state
                                    // and login from the file decide the authentication.
                                    string sqlConnString = ConnectionString(comboBoxSQLServerNazwa.Text,
                                        checkBoxSQLServerAutentykacjaWindows.Checked, textBoxSqlServerUzytkownik.Text,
                                        textBoxSqlServerHaslo.Text, bazaDanych);
                                    // Any failure to connect or query lands in the empty catch
                                    // below and leaves _podmiotBazaXml at ("", "").
                                    using (SqlConnection connection = new SqlConnection(sqlConnString))
                                    {
                                        connection.Open();
                                        using (SqlCommand cmdInsPdm = CreateCmdInsPdm(connection))
                                        {
                                            // Returns null when the database lacks the marker
                                            // property, because the query's select then never
                                            // runs.
                                            object val = cmdInsPdm.ExecuteScalar();
                                            if (val != null)
                                            {
                                                string nazwa = Convert.ToString(val);
                                                _podmiotBazaXml = new KeyValuePair<string, string>(nazwa, bazaDanych);
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                    // nie udane połączenie nie przerywa akcji w konstruktorze
                                }
                            }
                        }
                    }
                }
                // Reached only when no exception escaped the reads above.
                xmlReader.Close();
            }
        }

        //-----------------------------------------------------------------
        private void checkBoxSQLServerAutentykacjaWindows_CheckedChanged(object sender, EventArgs e)
        {
            // Windows authentication needs no login, so the four login controls follow the inverse
            // of the checkbox.
            labelSqlServerUzytkownik.Enabled = !checkBoxSQLServerAutentykacjaWindows.Checked;
            textBoxSqlServerUzytkownik.Enabled = !checkBoxSQLServerAutentykacjaWindows.Checked;
            labelSqlServerHaslo.Enabled = !checkBoxSQLServerAutentykacjaWindows.Checked;
            textBoxSqlServerHaslo.Enabled = !checkBoxSQLServerAutentykacjaWindows.Checked;
        }

        //-----------------------------------------------------------------
        public static List<string> SqlListServers()
        {
            // Static and independent of the form. The enumerator's table gives one row per server
            // found; a row with an instance becomes "Server\Instance", one without becomes
            // "Server".
            List<string> listServers = new List<string>();
            using (DataTable servers = System.Data.Sql.SqlDataSourceEnumerator.Instance.GetDataSources())
            {
                foreach (DataRow server in servers.Rows)
                {
                    if (server.IsNull("InstanceName"))
                        listServers.Add(server["ServerName"].ToString());
                    else
                        listServers.Add(server["ServerName"].ToString() + @"\" + server["InstanceName"].ToString());
                }
            }
            return listServers;
        }

        //-----------------------------------------------------------------
        private void comboBoxSQLServerNazwa_DropDown(object sender, EventArgs e)
        {
            ComboBox control = (sender as ComboBox);
            try
            {
                // The inner finally restores the cursor even when the lookup throws; the outer
                // catch then reports the error.
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // Fetched before Items.Clear, so a failing lookup leaves the previous list in
                    // place.
                    List<string> listServers = SqlListServers();
                    listServers.Sort();
                    control.BeginUpdate();
                    control.Items.Clear();
                    try
                    {
                        foreach (string server in listServers) { control.Items.Add(server); }
                    }
                    finally { control.EndUpdate(); }
                }
                finally { Cursor.Current = Cursors.Default; }
            }
            catch (Exception ex)
            {
                string msg = "Pobranie listy serwerów nie powiodło się !" + Environment.NewLine + ex.Message;
                MessageBox.Show(msg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        //-----------------------------------------------------------------
        private string ConnectionString(string dataSource, bool integratedSecurity, string userID, string password, string initialCatalog)
        {
            // Rebuilt from the current form values on every call. An empty initialCatalog, as
            // btnPolacz_Click passes, connects to the login's default database.
            SqlConnectionStringBuilder scsb = new SqlConnectionStringBuilder();
            // Needed by btnPolacz_Click, where cmdInsPdm runs on the same connection while the
            // database-list reader is still open.
            scsb.MultipleActiveResultSets = true;
            scsb.DataSource = dataSource;
            scsb.IntegratedSecurity = integratedSecurity;
            scsb.UserID = userID;
            scsb.Password = password;
            scsb.InitialCatalog = initialCatalog;
            scsb.PersistSecurityInfo = true;
            // The name given to the server for this connection is the application's company name.
            scsb.ApplicationName = Application.CompanyName;

            return scsb.ConnectionString;
        }

        //-----------------------------------------------------------------
        private SqlCommand CreateCmdListaBaz(SqlConnection connection)
        {
            // Lists user databases only: the four system databases and any database whose status
            // is not ONLINE are excluded. The combo box sorts the results, since its Sorted
            // property is set.
            SqlCommand cmdListaBaz = connection.CreateCommand();
            cmdListaBaz.CommandText =
                @"select name 
                from master.dbo.sysdatabases 
                where name not in ('master', 'tempdb', 'model', 'msdb') 
                and databasepropertyex(name, 'status') = 'ONLINE' 
                --order by name";
            cmdListaBaz.Prepare();
            return cmdListaBaz;
        }

        //-----------------------------------------------------------------
        private SqlCommand CreateCmdInsPdm(SqlConnection connection)
        {
            // Acts as a marker test. The 'nazwa' property value comes back only when the current
            // database has the extended property 'inspdm' equal to 'true'; otherwise no result set
            // is produced. The result depends on the database the connection is in when it
            // executes.
            SqlCommand cmdInsPdm = connection.CreateCommand();
            cmdInsPdm.CommandText =
                @"if Exists(select value from sys.extended_properties where class_desc = 'DATABASE' and name = 'inspdm' and value = 'true')
                select value from sys.extended_properties where class_desc = 'DATABASE' and name = 'nazwa'";
            cmdInsPdm.Prepare();
            return cmdInsPdm;
        }

        //-----------------------------------------------------------------
        private void btnPolacz_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Remembered so the same pair can be reselected after the list is rebuilt; value
                // equality of the pairs makes this work across refills.
                object selectedItem = comboBoxPodmiot.SelectedItem;
                comboBoxPodmiot.BeginUpdate();
                comboBoxPodmiot.SelectedItem = null;
                comboBoxPodmiot.Items.Clear();
                try
                {
                    // An empty catalog name connects to the login's default database; the loop
                    // below switches databases itself.
                    string sqlConnString = ConnectionString(comboBoxSQLServerNazwa.Text, 
                        checkBoxSQLServerAutentykacjaWindows.Checked, textBoxSqlServerUzytkownik.Text, 
                        textBoxSqlServerHaslo.Text, "");
                    using (SqlConnection connection = new SqlConnection(sqlConnString))
                    {
                        // Wraps the open failure in a readable message; the outer catch shows it.
                        try { connection.Open(); }
                        catch (Exception ex) { throw new Exception("Nieudane połączenie z bazą danych." + Environment.NewLine + ex.Message); }

                        using (SqlCommand cmdListaBaz = CreateCmdListaBaz(connection))
                        {
                            using (SqlCommand cmdInsPdm = CreateCmdInsPdm(connection))
                            {
                                using (SqlDataReader sqlReader = cmdListaBaz.ExecuteReader())
                                {
                                    while (sqlReader.Read())
                                    {
                                        string bazaDanych = sqlReader["name"].ToString();
                                        // Switches the one connection's context, so cmdInsPdm then
                                        // tests that database. A database the login cannot enter
                                        // is skipped instead of ending the listing.
                                        try { connection.ChangeDatabase(bazaDanych); }
                                        catch { continue; }
                                        object val = cmdInsPdm.ExecuteScalar();
                                        if (val != null)
                                        {
                                            string nazwa = Convert.ToString(val);
                                            comboBoxPodmiot.Items.Add(new KeyValuePair<string, string>(nazwa, bazaDanych));
                                        }
                                    }
                                }
                            }
                        }
                        // Restores the earlier choice when it is still listed. Otherwise the pair
                        // from the configuration file is tried.
                        comboBoxPodmiot.SelectedItem = selectedItem;
                        if (comboBoxPodmiot.SelectedItem == null) { comboBoxPodmiot.SelectedItem = _podmiotBazaXml; }
                    }
                }
                finally { comboBoxPodmiot.EndUpdate(); Cursor.Current = Cursors.Default; }
            }
            catch (Exception ex)
            {
                string msg = "Pobranie listy podmiotów nie powiodło się !" + Environment.NewLine + ex.Message;
                MessageBox.Show(msg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        //-----------------------------------------------------------------
        private void comboBoxPodmiot_SelectedIndexChanged(object sender, EventArgs e)
        {
            GenerujUpdate();
        }

        //-----------------------------------------------------------------
        private void GenerujUpdate()
        {
            // Generuj can run only with a selected database; Generuj casts SelectedItem without a
            // null check.
            bool enabled = comboBoxPodmiot.SelectedItem != null;
            btnGeneruj.Enabled = enabled;
        }

        //-----------------------------------------------------------------
        private void btnKodyEanGeneruj_Click(object sender, EventArgs e)
        {
            Generuj();
        }

        //-----------------------------------------------------------------
        private void Generuj()
        {
            string msgText;
            int zliczacz = 0;

            // Trimmed and required non-empty. Its characters are not checked here: a non-digit
            // makes int.Parse in GenerujEan13 throw on the first eligible product, so the run ends
            // through the outer catch before any update.
            string prefiks = textBoxPrefiks.Text.Trim();
            if (prefiks.Length == 0)
            {
                msgText = "Nie wprowadzono prefiksu kodu kreskowego !";
                MessageBox.Show(msgText, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            msgText = "Czy na pewno uruchomić generowanie kodów kreskowych ?";
            // The default button is No, so pressing Enter cancels.
            DialogResult res = MessageBox.Show(msgText, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (res == DialogResult.No) { return; }

            Cursor.Current = Cursors.WaitCursor;
            // Disables the inputs and Generuj before the loop, because Application.DoEvents inside
            // it would otherwise let a second run start.
            UstawKontrolki(false);
            progressBar.Value = progressBar.Minimum;

            // The items are name/database pairs; Value is the database name that becomes the
            // initial catalog.
            KeyValuePair<string, string> podmiot = (KeyValuePair<string, string>)comboBoxPodmiot.SelectedItem;
            string sqlConnString = ConnectionString(comboBoxSQLServerNazwa.Text,
                checkBoxSQLServerAutentykacjaWindows.Checked, textBoxSqlServerUzytkownik.Text,
                textBoxSqlServerHaslo.Text, podmiot.Value);

            try
            {
                try
                {
                    using (SqlConnection connection = new SqlConnection(sqlConnString))
                    {
                        try { connection.Open(); }
                        catch (Exception ex) { throw new Exception("Nieudane połączenie z bazą danych." + Environment.NewLine + ex.Message); }

                        // Given the open connection and checked before any product is read. An
                        // exception from Sprawdz skips the whole run to the outer catch, and the
                        // object is disposed either way.
                        PelveNex.Licencja licencja = new PelveNex.Licencja();
                        try { licencja.Connection = connection; licencja.Sprawdz(true); }
                        finally { licencja.Dispose(); }

                        // All selected rows are loaded and their reader disposed before any update
                        // runs on the same connection.
                        using (DataTable twrDataTable = new DataTable())
                        {
                            using (SqlCommand cmdUpdTowar = connection.CreateCommand())
                            {
                                cmdUpdTowar.CommandText =
                                    @"update dbo.tw__Towar
                            set tw_PodstKodKresk = @tw_PodstKodKresk
                            where tw_Id = @tw_Id";
                                // Room for 20 characters; each generated code is 13.
                                cmdUpdTowar.Parameters.Add("@tw_PodstKodKresk", SqlDbType.VarChar, 20);
                                cmdUpdTowar.Parameters.Add("@tw_Id", SqlDbType.Int);
                                cmdUpdTowar.Prepare();

                                using (SqlCommand cmdSelectTowar = connection.CreateCommand())
                                {
                                    cmdSelectTowar.CommandText =
                                        @"select tw_Id, tw_Symbol, tw_Nazwa, tw_PodstKodKresk, 
                                    tw_Pole1, tw_Pole2, tw_Pole3, tw_Pole4, tw_Pole5, tw_Pole6, tw_Pole7, tw_Pole8
                                    from tw__Towar
                                    where tw_Usuniety = 0
                                    and tw_Zablokowany = 0";
                                    // Without overwriting, only products with an empty code are
                                    // taken. In SQL, Len(NULL) is NULL, so rows whose code is NULL
                                    // do not match either.
                                    if (checkBoxNadpisuj.Checked == false)
                                    {
                                        cmdSelectTowar.CommandText += Environment.NewLine;
                                        cmdSelectTowar.CommandText += "and Len(tw_PodstKodKresk) = 0";
                                    }
                                    using (SqlDataReader twrSqlDataReader = cmdSelectTowar.ExecuteReader())
                                    {
                                        twrDataTable.Load(twrSqlDataReader);
                                    }
                                }

                                // Each row advances the bar by Step, which is 1, so it is full
                                // after the last row. With no rows, Maximum equals Minimum at 0.
                                progressBar.Maximum = twrDataTable.Rows.Count;
                                foreach (DataRow twrDataRow in twrDataTable.Rows)
                                {
                                    bool ok = true;
                                    int tw_Id = Convert.ToInt32(twrDataRow["tw_Id"]);
                                    int twrIdent = tw_Id;
                                    // With the designer's settings the identifier button is
                                    // checked and both buttons are hidden, so tw_Id is used. The
                                    // symbol branch accepts tw_Symbol only when it parses as an
                                    // int.
                                    if (radioBtnIdentyfikator.Checked)
                                    {
                                        twrIdent = tw_Id;
                                    }
                                    else if (radioBtnSymbol.Checked)
                                    {
                                        string tw_Symbol = twrDataRow["tw_Symbol"].ToString();
                                        if (int.TryParse(tw_Symbol, out twrIdent) == false) { ok = false; }
                                    }
                                    // A negative number, or one too long to stand beside the
                                    // prefix in twelve digits, would make GenerujEan13 throw and
                                    // end the run midway, so it skips the product the same way.
                                    if (twrIdent < 0 || prefiks.Length + twrIdent.ToString().Length > 12) { ok = false; }
                                    if (ok)
                                    {
                                        string dbPodstKodKresk = twrDataRow["tw_PodstKodKresk"].ToString();
                                        string newPodstKodKresk = GenerujEan13(prefiks, twrIdent);
                                        // Rows whose stored code already equals the new one are
                                        // not rewritten, so zliczacz counts only real changes.
                                        if (dbPodstKodKresk != newPodstKodKresk)
                                        {
                                            // update dbo.tw__Towar
                                            cmdUpdTowar.Parameters["@tw_Id"].Value = tw_Id;
                                            cmdUpdTowar.Parameters["@tw_PodstKodKresk"].Value = newPodstKodKresk;
                                            // Each update runs on its own with no transaction
                                            // here, so rows changed before a later error stay
                                            // changed.
                                            cmdUpdTowar.ExecuteNonQuery();
                                            zliczacz += 1;
                                        }
                                    }
                                    progressBar.PerformStep();
                                    // Lets the progress bar repaint and the window respond while
                                    // the loop runs on the UI thread.
                                    Application.DoEvents();
                                }
                            }
                        }
                    }
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                    // Runs before either message box, so the controls are enabled again whether
                    // the run succeeded or failed.
                    UstawKontrolki(true);
                }

                // The count covers only products whose code was actually changed.
                msgText = "";
                msgText += "Generowanie kodów kreskowych powiodło się, " + Environment.NewLine;
                msgText += "zostało zaktualizowanych " + zliczacz.ToString() + " towarów.";
                MessageBox.Show(msgText, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                msgText = "Generowanie kodów kreskowych nie powiodło się !" + Environment.NewLine + ex.Message;
                MessageBox.Show(msgText, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        //-----------------------------------------------------------------
        private void UstawKontrolki(bool enabled)
        {
            groupBoxSQLServer.Enabled = enabled;
            groupBoxPodmiot.Enabled = enabled;
            groupBoxKodKreskowy.Enabled = enabled;
            btnGeneruj.Enabled = enabled;
            // Repaints at once, so the disabled state shows before the long loop starts on the
            // same thread.
            this.Update();
        }

        //-----------------------------------------------------------------
        private string GenerujEan13(string prefiksStr, long liczba)
        {
            // Left-pads the number with zeros to fill 12 digits after the prefix. For example
            // prefix "200" and 123 give "200000000123".
            string liczbaStr = liczba.ToString();
            string eanLiczbaStr = prefiksStr + new string('0', (12 - prefiksStr.Length) - liczbaStr.Length) + liczbaStr;

            int ki = 0;
            for (int ki1 = 0; ki1 < eanLiczbaStr.Length; ki1++)
            {
                // Digits at even positions from the left weigh 1, those at odd positions weigh 3.
                // For "200000000123" the sum is 2 + 1×3 + 2 + 3×3 = 16.
                if (ki1 % 2 == 0) { ki += int.Parse(eanLiczbaStr[ki1].ToString()); }
                else { ki += int.Parse(eanLiczbaStr[ki1].ToString()) * 3; }
            }
            // The check digit is (10 - sum % 10) % 10. Sum 16 gives 6, then 10 - 6 = 4, so the
            // code is "2000000001234".
            ki = ki % 10;
            if (ki == 0) { return eanLiczbaStr + ki.ToString(); }
            else
            {
                ki = 10 - ki;
                return eanLiczbaStr + ki.ToString();
            }
        }

        //-----------------------------------------------------------------
        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the address with the system's default handler for it.
            System.Diagnostics.Process.Start("http://www.MivoFen.example");
        }

        //-----------------------------------------------------------------
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Saves the settings, including eanPrefiks, which the binding on textBoxPrefiks
            // updates on each change, so the last prefix is kept for the next start.
            GTRozszerzenie.Properties.Settings.Default.Save();
        }

        //-----------------------------------------------------------------
        private void btnZamknij_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosed, which saves the settings.
            this.Close();
        }
    }
}
