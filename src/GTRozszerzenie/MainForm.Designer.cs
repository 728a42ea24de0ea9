namespace GTRozszerzenie
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.groupBoxSQLServer = new System.Windows.Forms.GroupBox();
            this.btnPolacz = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.textBoxSqlServerHaslo = new System.Windows.Forms.TextBox();
            this.labelSqlServerHaslo = new System.Windows.Forms.Label();
            this.textBoxSqlServerUzytkownik = new System.Windows.Forms.TextBox();
            this.labelSqlServerUzytkownik = new System.Windows.Forms.Label();
            this.checkBoxSQLServerAutentykacjaWindows = new System.Windows.Forms.CheckBox();
            this.comboBoxSQLServerNazwa = new System.Windows.Forms.ComboBox();
            this.labelSqlServerNazwa = new System.Windows.Forms.Label();
            this.groupBoxPodmiot = new System.Windows.Forms.GroupBox();
            this.comboBoxPodmiot = new System.Windows.Forms.ComboBox();
            this.labelPodmiotNazwa = new System.Windows.Forms.Label();
            this.groupBoxKodKreskowy = new System.Windows.Forms.GroupBox();
            this.radioBtnSymbol = new System.Windows.Forms.RadioButton();
            this.radioBtnIdentyfikator = new System.Windows.Forms.RadioButton();
            this.checkBoxNadpisuj = new System.Windows.Forms.CheckBox();
            this.textBoxPrefiks = new System.Windows.Forms.TextBox();
            this.labelPrefiks = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.btnGeneruj = new System.Windows.Forms.Button();
            this.linkLabel = new System.Windows.Forms.LinkLabel();
            this.btnZamknij = new System.Windows.Forms.Button();
            this.groupBoxSQLServer.SuspendLayout();
            this.groupBoxPodmiot.SuspendLayout();
            this.groupBoxKodKreskowy.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxSQLServer
            // 
            this.groupBoxSQLServer.Controls.Add(this.btnPolacz);
            this.groupBoxSQLServer.Controls.Add(this.textBoxSqlServerHaslo);
            this.groupBoxSQLServer.Controls.Add(this.labelSqlServerHaslo);
            this.groupBoxSQLServer.Controls.Add(this.textBoxSqlServerUzytkownik);
            this.groupBoxSQLServer.Controls.Add(this.labelSqlServerUzytkownik);
            this.groupBoxSQLServer.Controls.Add(this.checkBoxSQLServerAutentykacjaWindows);
            this.groupBoxSQLServer.Controls.Add(this.comboBoxSQLServerNazwa);
            this.groupBoxSQLServer.Controls.Add(this.labelSqlServerNazwa);
            this.groupBoxSQLServer.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxSQLServer.Location = new System.Drawing.Point(4, 4);
            this.groupBoxSQLServer.Name = "groupBoxSQLServer";
            this.groupBoxSQLServer.Size = new System.Drawing.Size(456, 140);
            this.groupBoxSQLServer.TabIndex = 0;
            this.groupBoxSQLServer.TabStop = false;
            this.groupBoxSQLServer.Text = " SQL Server ";
            // 
            // btnPolacz
            // 
            this.btnPolacz.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPolacz.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPolacz.ImageIndex = 0;
            this.btnPolacz.ImageList = this.imageList;
            this.btnPolacz.Location = new System.Drawing.Point(340, 108);
            this.btnPolacz.Name = "btnPolacz";
            this.btnPolacz.Size = new System.Drawing.Size(108, 24);
            this.btnPolacz.TabIndex = 7;
            this.btnPolacz.Text = "Połącz";
            this.btnPolacz.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnPolacz.Click += new System.EventHandler(this.btnPolacz_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "1322134959_shutdown.png");
            this.imageList.Images.SetKeyName(1, "1322136303_forward.png");
            // 
            // textBoxSqlServerHaslo
            // 
            this.textBoxSqlServerHaslo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSqlServerHaslo.Location = new System.Drawing.Point(92, 84);
            this.textBoxSqlServerHaslo.Name = "textBoxSqlServerHaslo";
            this.textBoxSqlServerHaslo.Size = new System.Drawing.Size(356, 20);
            this.textBoxSqlServerHaslo.TabIndex = 6;
            this.textBoxSqlServerHaslo.UseSystemPasswordChar = true;
            // 
            // labelSqlServerHaslo
            // 
            this.labelSqlServerHaslo.AutoSize = true;
            this.labelSqlServerHaslo.Location = new System.Drawing.Point(8, 88);
            this.labelSqlServerHaslo.Name = "labelSqlServerHaslo";
            this.labelSqlServerHaslo.Size = new System.Drawing.Size(39, 13);
            this.labelSqlServerHaslo.TabIndex = 5;
            this.labelSqlServerHaslo.Text = "Hasło:";
            this.labelSqlServerHaslo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxSqlServerUzytkownik
            // 
            this.textBoxSqlServerUzytkownik.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSqlServerUzytkownik.Location = new System.Drawing.Point(92, 60);
            this.textBoxSqlServerUzytkownik.Name = "textBoxSqlServerUzytkownik";
            this.textBoxSqlServerUzytkownik.Size = new System.Drawing.Size(356, 20);
            this.textBoxSqlServerUzytkownik.TabIndex = 4;
            // 
            // labelSqlServerUzytkownik
            // 
            this.labelSqlServerUzytkownik.AutoSize = true;
            this.labelSqlServerUzytkownik.Location = new System.Drawing.Point(8, 64);
            this.labelSqlServerUzytkownik.Name = "labelSqlServerUzytkownik";
            this.labelSqlServerUzytkownik.Size = new System.Drawing.Size(65, 13);
            this.labelSqlServerUzytkownik.TabIndex = 3;
            this.labelSqlServerUzytkownik.Text = "Użytkownik:";
            this.labelSqlServerUzytkownik.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBoxSQLServerAutentykacjaWindows
            // 
            this.checkBoxSQLServerAutentykacjaWindows.Location = new System.Drawing.Point(92, 40);
            this.checkBoxSQLServerAutentykacjaWindows.Name = "checkBoxSQLServerAutentykacjaWindows";
            this.checkBoxSQLServerAutentykacjaWindows.Size = new System.Drawing.Size(168, 20);
            this.checkBoxSQLServerAutentykacjaWindows.TabIndex = 2;
            this.checkBoxSQLServerAutentykacjaWindows.Text = "włącz autentykację Windows";
            this.checkBoxSQLServerAutentykacjaWindows.CheckedChanged += new System.EventHandler(this.checkBoxSQLServerAutentykacjaWindows_CheckedChanged);
            // 
            // comboBoxSQLServerNazwa
            // 
            this.comboBoxSQLServerNazwa.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxSQLServerNazwa.FormattingEnabled = true;
            this.comboBoxSQLServerNazwa.Location = new System.Drawing.Point(92, 16);
            this.comboBoxSQLServerNazwa.Name = "comboBoxSQLServerNazwa";
            this.comboBoxSQLServerNazwa.Size = new System.Drawing.Size(356, 21);
            this.comboBoxSQLServerNazwa.Sorted = true;
            this.comboBoxSQLServerNazwa.TabIndex = 1;
            this.comboBoxSQLServerNazwa.DropDown += new System.EventHandler(this.comboBoxSQLServerNazwa_DropDown);
            // 
            // labelSqlServerNazwa
            // 
            this.labelSqlServerNazwa.AutoSize = true;
            this.labelSqlServerNazwa.Location = new System.Drawing.Point(8, 20);
            this.labelSqlServerNazwa.Name = "labelSqlServerNazwa";
            this.labelSqlServerNazwa.Size = new System.Drawing.Size(43, 13);
            this.labelSqlServerNazwa.TabIndex = 0;
            this.labelSqlServerNazwa.Text = "Nazwa:";
            this.labelSqlServerNazwa.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBoxPodmiot
            // 
            this.groupBoxPodmiot.Controls.Add(this.comboBoxPodmiot);
            this.groupBoxPodmiot.Controls.Add(this.labelPodmiotNazwa);
            this.groupBoxPodmiot.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxPodmiot.Location = new System.Drawing.Point(4, 144);
            this.groupBoxPodmiot.Name = "groupBoxPodmiot";
            this.groupBoxPodmiot.Size = new System.Drawing.Size(456, 44);
            this.groupBoxPodmiot.TabIndex = 1;
            this.groupBoxPodmiot.TabStop = false;
            this.groupBoxPodmiot.Text = " Podmiot ";
            // 
            // comboBoxPodmiot
            // 
            this.comboBoxPodmiot.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxPodmiot.DisplayMember = "Key";
            this.comboBoxPodmiot.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPodmiot.FormattingEnabled = true;
            this.comboBoxPodmiot.Location = new System.Drawing.Point(92, 16);
            this.comboBoxPodmiot.Name = "comboBoxPodmiot";
            this.comboBoxPodmiot.Size = new System.Drawing.Size(356, 21);
            this.comboBoxPodmiot.Sorted = true;
            this.comboBoxPodmiot.TabIndex = 3;
            this.comboBoxPodmiot.ValueMember = "Value";
            this.comboBoxPodmiot.SelectedIndexChanged += new System.EventHandler(this.comboBoxPodmiot_SelectedIndexChanged);
            // 
            // labelPodmiotNazwa
            // 
            this.labelPodmiotNazwa.AutoSize = true;
            this.labelPodmiotNazwa.Location = new System.Drawing.Point(8, 20);
            this.labelPodmiotNazwa.Name = "labelPodmiotNazwa";
            this.labelPodmiotNazwa.Size = new System.Drawing.Size(43, 13);
            this.labelPodmiotNazwa.TabIndex = 2;
            this.labelPodmiotNazwa.Text = "Nazwa:";
            this.labelPodmiotNazwa.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBoxKodKreskowy
            // 
            this.groupBoxKodKreskowy.Controls.Add(this.radioBtnSymbol);
            this.groupBoxKodKreskowy.Controls.Add(this.radioBtnIdentyfikator);
            this.groupBoxKodKreskowy.Controls.Add(this.checkBoxNadpisuj);
            this.groupBoxKodKreskowy.Controls.Add(this.textBoxPrefiks);
            this.groupBoxKodKreskowy.Controls.Add(this.labelPrefiks);
            this.groupBoxKodKreskowy.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxKodKreskowy.Location = new System.Drawing.Point(4, 188);
            this.groupBoxKodKreskowy.Name = "groupBoxKodKreskowy";
            this.groupBoxKodKreskowy.Size = new System.Drawing.Size(456, 68);
            this.groupBoxKodKreskowy.TabIndex = 2;
            this.groupBoxKodKreskowy.TabStop = false;
            this.groupBoxKodKreskowy.Text = " Kod kreskowy EAN-13";
            // 
            // radioBtnSymbol
            // 
            this.radioBtnSymbol.AutoSize = true;
            this.radioBtnSymbol.Location = new System.Drawing.Point(248, 40);
            this.radioBtnSymbol.Name = "radioBtnSymbol";
            this.radioBtnSymbol.Size = new System.Drawing.Size(63, 17);
            this.radioBtnSymbol.TabIndex = 6;
            this.radioBtnSymbol.TabStop = true;
            this.radioBtnSymbol.Text = "symbolu";
            this.radioBtnSymbol.Visible = false;
            // 
            // radioBtnIdentyfikator
            // 
            this.radioBtnIdentyfikator.AutoSize = true;
            this.radioBtnIdentyfikator.Checked = true;
            this.radioBtnIdentyfikator.Location = new System.Drawing.Point(248, 20);
            this.radioBtnIdentyfikator.Name = "radioBtnIdentyfikator";
            this.radioBtnIdentyfikator.Size = new System.Drawing.Size(123, 17);
            this.radioBtnIdentyfikator.TabIndex = 5;
            this.radioBtnIdentyfikator.TabStop = true;
            this.radioBtnIdentyfikator.Text = "identyfikatora towaru";
            this.radioBtnIdentyfikator.Visible = false;
            // 
            // checkBoxNadpisuj
            // 
            this.checkBoxNadpisuj.AutoSize = true;
            this.checkBoxNadpisuj.Location = new System.Drawing.Point(12, 44);
            this.checkBoxNadpisuj.Name = "checkBoxNadpisuj";
            this.checkBoxNadpisuj.Size = new System.Drawing.Size(187, 17);
            this.checkBoxNadpisuj.TabIndex = 4;
            this.checkBoxNadpisuj.Text = "nadpisuj istniejące kody kreskowe";
            // 
            // textBoxPrefiks
            // 
            this.textBoxPrefiks.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::GTRozszerzenie.Properties.Settings.Default, "eanPrefiks", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBoxPrefiks.Location = new System.Drawing.Point(140, 20);
            this.textBoxPrefiks.MaxLength = 3;
            this.textBoxPrefiks.Name = "textBoxPrefiks";
            this.textBoxPrefiks.Size = new System.Drawing.Size(30, 20);
            this.textBoxPrefiks.TabIndex = 3;
            this.textBoxPrefiks.Text = global::GTRozszerzenie.Properties.Settings.Default.eanPrefiks;
            // 
            // labelPrefiks
            // 
            this.labelPrefiks.Location = new System.Drawing.Point(8, 20);
            this.labelPrefiks.Name = "labelPrefiks";
            this.labelPrefiks.Size = new System.Drawing.Size(132, 16);
            this.labelPrefiks.TabIndex = 2;
            this.labelPrefiks.Text = "Prefiks kodu kreskowego:";
            this.labelPrefiks.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(4, 264);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(456, 12);
            this.progressBar.Step = 1;
            this.progressBar.TabIndex = 5;
            // 
            // btnGeneruj
            // 
            this.btnGeneruj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnGeneruj.Enabled = false;
            this.btnGeneruj.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnGeneruj.ImageIndex = 1;
            this.btnGeneruj.ImageList = this.imageList;
            this.btnGeneruj.Location = new System.Drawing.Point(4, 280);
            this.btnGeneruj.Name = "btnGeneruj";
            this.btnGeneruj.Size = new System.Drawing.Size(108, 24);
            this.btnGeneruj.TabIndex = 1;
            this.btnGeneruj.Text = "Generuj";
            this.btnGeneruj.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnGeneruj.Click += new System.EventHandler(this.btnKodyEanGeneruj_Click);
            // 
            // linkLabel
            // 
            this.linkLabel.ActiveLinkColor = System.Drawing.SystemColors.Highlight;
            this.linkLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.linkLabel.LinkColor = System.Drawing.Color.Black;
            this.linkLabel.Location = new System.Drawing.Point(116, 284);
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.Size = new System.Drawing.Size(230, 16);
            this.linkLabel.TabIndex = 5;
            this.linkLabel.TabStop = true;
            this.linkLabel.Text = "www.MivoFen.example";
            this.linkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // btnZamknij
            // 
            this.btnZamknij.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnZamknij.Location = new System.Drawing.Point(352, 280);
            this.btnZamknij.Name = "btnZamknij";
            this.btnZamknij.Size = new System.Drawing.Size(108, 24);
            this.btnZamknij.TabIndex = 6;
            this.btnZamknij.Text = "Zamknij";
            this.btnZamknij.UseVisualStyleBackColor = true;
            this.btnZamknij.Click += new System.EventHandler(this.btnZamknij_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(464, 310);
            this.Controls.Add(this.btnZamknij);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.linkLabel);
            this.Controls.Add(this.groupBoxKodKreskowy);
            this.Controls.Add(this.btnGeneruj);
            this.Controls.Add(this.groupBoxPodmiot);
            this.Controls.Add(this.groupBoxSQLServer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Generator kodów kreskowych towarów dla Subiekta GT";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.groupBoxSQLServer.ResumeLayout(false);
            this.groupBoxSQLServer.PerformLayout();
            this.groupBoxPodmiot.ResumeLayout(false);
            this.groupBoxPodmiot.PerformLayout();
            this.groupBoxKodKreskowy.ResumeLayout(false);
            this.groupBoxKodKreskowy.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxSQLServer;
        private System.Windows.Forms.Label labelSqlServerNazwa;
        private System.Windows.Forms.ComboBox comboBoxSQLServerNazwa;
        private System.Windows.Forms.CheckBox checkBoxSQLServerAutentykacjaWindows;
        private System.Windows.Forms.Label labelSqlServerUzytkownik;
        private System.Windows.Forms.TextBox textBoxSqlServerUzytkownik;
        private System.Windows.Forms.TextBox textBoxSqlServerHaslo;
        private System.Windows.Forms.Label labelSqlServerHaslo;
        private System.Windows.Forms.GroupBox groupBoxPodmiot;
        private System.Windows.Forms.ComboBox comboBoxPodmiot;
        private System.Windows.Forms.Label labelPodmiotNazwa;
        private System.Windows.Forms.GroupBox groupBoxKodKreskowy;
        private System.Windows.Forms.Button btnPolacz;
        private System.Windows.Forms.Button btnGeneruj;
        private System.Windows.Forms.LinkLabel linkLabel;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Label labelPrefiks;
        private System.Windows.Forms.TextBox textBoxPrefiks;
        private System.Windows.Forms.CheckBox checkBoxNadpisuj;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.RadioButton radioBtnSymbol;
        private System.Windows.Forms.RadioButton radioBtnIdentyfikator;
        private System.Windows.Forms.Button btnZamknij;
    }
}
