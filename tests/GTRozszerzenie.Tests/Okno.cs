/*
 * Opens MainForm over a Subiekt.xml that the test chooses, and on Dispose puts back any
 * Subiekt.xml that was there before. It reaches the window's private fields and methods by
 * reflection. Komunikaty runs an action on the UI thread while a 50 ms timer answers each message
 * box that the action opens, in order, and collects the box texts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// Every test touches the one Subiekt.xml and the window's message loop, so none runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GTRozszerzenie.Tests
{
    /// <summary>MainForm as Program creates it; its private members are reached by reflection.</summary>
    class Okno : IDisposable
    {
        /// <summary>
        /// The Subiekt.xml that MainForm reads its startup settings from, under the machine-wide
        /// application data folder.
        /// </summary>
        public static readonly string PlikXml = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "InsERT", "InsERT GT", "Subiekt.xml");

        public MainForm Form;

        //-----------------------------------------------------------------
        /// <summary>Opens the window with this Subiekt.xml, or with none for null.</summary>
        public Okno(string subiektXml)
        {
            string zapas = PlikXml + ".test";
            // The existing file is moved aside only when no backup is there already, so a backup
            // left by an interrupted run is not overwritten with a test file.
            if (File.Exists(PlikXml) && !File.Exists(zapas)) { File.Move(PlikXml, zapas); }
            if (subiektXml != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(PlikXml));
                File.WriteAllText(PlikXml, subiektXml);
            }
            Form = new MainForm();
            // Show makes the controls visible, and Button.PerformClick clicks only a visible,
            // enabled button.
            Form.Show();
        }

        //-----------------------------------------------------------------
        public void Dispose()
        {
            if (!Form.IsDisposed) { Form.Dispose(); }
            File.Delete(PlikXml);
            // File.Delete does nothing when there is no file, and the backup, if any, goes back in
            // place.
            if (File.Exists(PlikXml + ".test")) { File.Move(PlikXml + ".test", PlikXml); }
        }

        //-----------------------------------------------------------------
        public T Pole<T>(string nazwa)
        {
            // A misspelt field name makes GetField return null, and the call then fails with
            // NullReferenceException.
            return (T)typeof(MainForm).GetField(nazwa, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        //-----------------------------------------------------------------
        public object Wywolaj(string metoda, params object[] argumenty)
        {
            try
            {
                return typeof(MainForm).GetMethod(metoda, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, argumenty);
            }
            catch (TargetInvocationException ex) { throw ex.InnerException; }
        }

        //-----------------------------------------------------------------
        /// <summary>Runs the action, answers its message boxes in turn and returns their texts.</summary>
        public static List<string> Komunikaty(Action akcja, params DialogResult[] odpowiedzi)
        {
            List<string> teksty = new List<string>();
            // A Windows Forms timer ticks on the UI thread, and the modal loop of an open message
            // box keeps pumping its ticks while the action waits.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form okno in Application.OpenForms)
                {
                    // A form with a private msgbox_text field is taken to be a message box.
                    FieldInfo tekst = okno.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    // The DialogResult check skips a box that has been answered but not closed
                    // yet, so its text is not counted twice.
                    if (tekst != null && okno.Visible && okno.DialogResult == DialogResult.None)
                    {
                        teksty.Add((string)tekst.GetValue(okno));
                        // Setting DialogResult closes the modal box. Answers are used in order,
                        // and any box beyond them gets OK: with {No}, the first box gets No and
                        // the second gets OK.
                        okno.DialogResult = teksty.Count <= odpowiedzi.Length ? odpowiedzi[teksty.Count - 1] : DialogResult.OK;
                        // Only one box is answered per tick.
                        break;
                    }
                }
            };
            timer.Start();
            try { akcja(); }
            finally { timer.Dispose(); }
            return teksty;
        }
    }
}
