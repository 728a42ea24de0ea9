/*
 * Gates use of the add-on on the tax number (NIP) read from the connected database, accepting only
 * a demo value or one licensed value. InitializeComponent builds a command that reads the NIP from
 * the entity's address record. The Connection setter points that command at the caller's
 * connection, which must be open before Sprawdz runs, because ExecuteScalar does not open it.
 */
namespace PelveNex
{
    using System;
    using System.ComponentModel;
    using System.Data.SqlClient;
    using PelveNex.Utils;

    public class Licencja : System.ComponentModel.Component
    {
        public const string _nipDemo = "111-111-11-11";
        public const string _nipLicencja = "123-456-78-90";
        private SqlConnection _connection;
        private IContainer components;
        private SqlCommand cmdNip;

        public Licencja()
        {
            this.InitializeComponent();
        }

        public Licencja(System.ComponentModel.IContainer container)
        {
            // Adding to the container lets the container dispose this component along with its
            // other members.
            container.Add(this);

            this.InitializeComponent();
        }


        /// <summary>
        /// Dashes are stripped from both sides, so a stored "1234567890" still matches
        /// "123-456-78-90". With generujBlad false, a mismatch returns false instead of throwing.
        /// </summary>
        public bool Sprawdz(bool generujBlad = true)
        {

            string _nipDemoBezMyslnikow = _nipDemo.Replace("-", "");
            string _nipLicencjaBezMyslnikow = _nipLicencja.Replace("-", "");
            string nip = cmdNip.ExecuteScalar().ToString().Replace("-", "");
            if (nip == _nipDemoBezMyslnikow || nip == _nipLicencjaBezMyslnikow)
            {
                return true;
            }
            else
            {
                if (generujBlad)
                {
                    // The message lists the accepted numbers so the user sees which entity the
                    // add-on expects.
                    string komunikat = $"Dodatek działa tylko z podmiotem testowym z nipem {MyString.QuotedStr(_nipDemo)}";
                    if (_nipLicencja.Length > 0) { komunikat += $" lub podmiotem zarejstrowanym na nip {MyString.QuotedStr(_nipLicencja)}"; }
                    komunikat += ".";
                    throw new Exception(komunikat);

                }
                else { return false; }
            }



        }

        public System.Data.SqlClient.SqlConnection Connection
        {
            set
            {
                // The setter also rebinds cmdNip, so a later Sprawdz queries the database given
                // here.
                _connection = value;
                cmdNip.Connection = _connection;
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cmdNip = new System.Data.SqlClient.SqlCommand();

            System.Data.SqlClient.SqlConnection _connection = new System.Data.SqlClient.SqlConnection();
            _connection.ConnectionString = "Data Source=dbserver.example;Initial Catalog=DEMO3;Integrated Security=True";
            _connection.FireInfoMessageEventOnUserErrors = false;
            this.cmdNip.CommandText = "SELECT        adr__Ewid.adr_NIP\r\nFROM            pd__Podmiot INNER J" +
                "OIN\r\n                         adr__Ewid ON pd__Podmiot.pd_Id = adr__Ewid.ad" +
                "r_IdObiektu AND adr__Ewid.adr_TypAdresu = 8";
            this.cmdNip.Connection = _connection;

        }
    }

}
