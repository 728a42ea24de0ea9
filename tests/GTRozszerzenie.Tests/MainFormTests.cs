/*
 * Drives MainForm through Okno with no Subiekt.xml, so no server is involved. The tests check the
 * empty start state, the switch between Windows and SQL authentication, saving the barcode prefix
 * on close, and GenerujEan13, which is reached by reflection.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace GTRozszerzenie.Tests
{
    public class MainFormTests
    {
        //-----------------------------------------------------------------
        [Fact]
        public void BezSubiektXmlOknoOtwieraSiePusteZWylaczonymGeneruj()
        {
            using (Okno okno = new Okno(null))
            {
                // This counts only the form's top-level controls, so adding one to the form itself
                // changes it.
                Assert.Equal(7, okno.Form.Controls.Count);
                Assert.True(okno.Pole<ProgressBar>("progressBar").Visible);
                Assert.Empty(okno.Pole<ComboBox>("comboBoxPodmiot").Items);
                Assert.False(okno.Pole<Button>("btnGeneruj").Enabled);
            }
        }

        //-----------------------------------------------------------------
        [Fact]
        public void AutentykacjaWindowsWylaczaIWlaczaUzytkownikaIHaslo()
        {
            using (Okno okno = new Okno(null))
            {
                CheckBox windows = okno.Pole<CheckBox>("checkBoxSQLServerAutentykacjaWindows");
                windows.Checked = true;
                Assert.False(okno.Pole<TextBox>("textBoxSqlServerUzytkownik").Enabled);
                Assert.False(okno.Pole<TextBox>("textBoxSqlServerHaslo").Enabled);
                windows.Checked = false;
                Assert.True(okno.Pole<TextBox>("textBoxSqlServerUzytkownik").Enabled);
                Assert.True(okno.Pole<TextBox>("textBoxSqlServerHaslo").Enabled);
            }
        }

        //-----------------------------------------------------------------
        [Fact]
        public void ZamknijZamykaOknoAPrefiksWracaPrzyNastepnymStarcie()
        {
            // Not the prefix that an earlier run left in the settings file.
            string prefiks = Properties.Settings.Default.eanPrefiks == "590" ? "591" : "590";
            using (Okno okno = new Okno(null))
            {
                okno.Pole<TextBox>("textBoxPrefiks").Text = prefiks;
                okno.Pole<Button>("btnZamknij").PerformClick();
                // Clicking close disposes the form, and the prefix is saved to the settings file
                // on the way, which the second window has to show.
                Assert.True(okno.Form.IsDisposed);
            }
            // A new start reads the settings from their file, not from this run's memory.
            Properties.Settings.Default.eanPrefiks = "";
            // Reload drops the in-memory value set just above and reads the saved one back.
            Properties.Settings.Default.Reload();
            using (Okno okno = new Okno(null))
            {
                Assert.Equal(prefiks, okno.Pole<TextBox>("textBoxPrefiks").Text);
            }
        }

        //-----------------------------------------------------------------
        [Fact]
        public void GenerujEan13DopisujeCyfreKontrolna()
        {
            using (Okno okno = new Okno(null))
            {
                // Prefix 200 and 123 padded to nine digits give 200000000123. Odd positions sum to
                // 2+2=4 and even positions to (1+3)×3=12, a total of 16, and 10−6 gives the check
                // digit 4.
                Assert.Equal("2000000001234", okno.Wywolaj("GenerujEan13", "200", 123L));
                // Total 20: a remainder of 0 gives the digit 0, not 10.
                Assert.Equal("2000000000060", okno.Wywolaj("GenerujEan13", "200", 6L));
                // Ten digits do not fit in the nine left after a three-digit prefix. Wywolaj
                // unwraps the reflection wrapper, so the exception's own type reaches
                // Assert.Throws.
                Assert.Throws<ArgumentOutOfRangeException>(() => okno.Wywolaj("GenerujEan13", "200", 1234567890L));
            }
        }
    }
}
