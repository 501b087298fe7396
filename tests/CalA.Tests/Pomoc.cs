using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Project16.Tests
{
    /// <summary>
    /// Drives the program as Main joins it: the main form with CalA, the construction window that
    /// Okna builds, its menus and handlers. Modal dialogs are answered in the order they open.
    /// </summary>
    public class Prostredi : IDisposable
    {
        const BindingFlags BF = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        static readonly Queue<Action<Form>> Odpovedi = new Queue<Action<Form>>();
        static readonly HashSet<Form> Obslouzene = new HashSet<Form>();
        static Timer Hlidac;
        public static readonly StringBuilder Videno = new StringBuilder();

        public Form Hlavni;
        public CalA Cala;
        public Form Okno;
        public Okna Okna;
        public TData Pole { get { return (TData)Pole_(Okna, "Pole"); } }

        public Prostredi()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            Videno.Clear();
            // Timers tick on the thread that made them, and tests may run on another one.
            if (Hlidac != null) { Hlidac.Dispose(); Hlidac = null; }
            Odpovez(Stiskni("OK"), Stiskni("Yes"));
            Hlavni = new Form();
            Cala = new CalA(Hlavni);
            Hlavni.Show();
            Cekej(() => Hlavni.MdiChildren.Length > 0, 20000);
            Okno = Hlavni.MdiChildren[0];
            Okna = NajdiOkna(Okno);
        }

        public void Dispose()
        {
            Odpovedi.Clear();
            if (!Hlavni.IsDisposed) { Hlavni.Dispose(); }
            Application.DoEvents();
        }

        // Okna keeps no reference in CalA; it is the target of its picture's handlers.
        public static Okna NajdiOkna(Form okno)
        {
            PictureBox pic = okno.Controls.OfType<PictureBox>().First();
            EventHandlerList udalosti = (EventHandlerList)typeof(System.ComponentModel.Component).GetProperty("Events", BF).GetValue(pic, null);
            for (Type t = pic.GetType(); t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
                    if (f.FieldType == typeof(object) && udalosti[f.GetValue(null)] != null)
                        foreach (Delegate d in udalosti[f.GetValue(null)].GetInvocationList())
                            if (d.Target is Okna) { return (Okna)d.Target; }
            return null;
        }

        public static object Pole_(object o, string jmeno) { return o.GetType().GetField(jmeno, BF).GetValue(o); }

        public static object Volej(object o, string jmeno, params object[] a)
        {
            MethodInfo m = o.GetType().GetMethods(BF).First(x => x.Name == jmeno && x.GetParameters().Length == a.Length);
            try { return m.Invoke(o, a); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public static void Cekej(Func<bool> hotovo, int ms)
        {
            DateTime konec = DateTime.Now.AddMilliseconds(ms);
            while (!hotovo())
            {
                Assert.True(DateTime.Now < konec, "Čekání vypršelo");
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>Answers the next modal forms, one action each, in this order.</summary>
        public static void Odpovez(params Action<Form>[] akce)
        {
            foreach (Action<Form> a in akce) { Odpovedi.Enqueue(a); }
            if (Hlidac == null) { Hlidej(); }
        }

        static void Hlidej()
        {
            Timer t = new Timer();
            t.Interval = 50;
            Hlidac = t;
            t.Tick += delegate
            {
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible && !Obslouzene.Contains(x));
                if (f == null || Odpovedi.Count == 0) { return; }
                Obslouzene.Add(f);
                // A timer does not tick while its handler runs, so a new one answers the dialogs
                // that this answer opens.
                t.Dispose();
                Hlidej();
                Odpovedi.Dequeue()(f);
            };
            t.Start();
        }

        public static IEnumerable<Control> Vse(Control c)
        {
            foreach (Control x in c.Controls) { yield return x; foreach (Control y in Vse(x)) yield return y; }
        }

        public static Action<Form> Stiskni(string tlacitko)
        {
            return f => { Videno.Append(f.Text).Append("\n").Append(string.Join("\n", Vse(f).Select(c => c.Text))).Append("\n"); Vse(f).OfType<Button>().First(b => b.Text == tlacitko).PerformClick(); };
        }

        /// <summary>Sets the dialog's number boxes by TabIndex order, then presses OK.</summary>
        public static Action<Form> Cisla(params decimal[] hodnoty)
        {
            return f =>
            {
                NumericUpDown[] n = Vse(f).OfType<NumericUpDown>().OrderBy(x => x.TabIndex).ToArray();
                for (int i = 0; i < hodnoty.Length; i++) { n[i].Value = hodnoty[i]; }
                Stiskni("OK")(f);
            };
        }

        /// <summary>Types a path into a file dialog and confirms it.</summary>
        public static Action<Form> Soubor(string cesta)
        {
            return f =>
            {
                Vse(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = cesta;
                Vse(f).OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            };
        }

        public void Menu(params string[] cesta)
        {
            Menu m = Okno.Menu;
            MenuItem p = null;
            foreach (string s in cesta) { p = m.MenuItems.Cast<MenuItem>().First(x => x.Text.Replace("&", "") == s); m = p; }
            p.PerformClick();
        }

        public void Vyber(int druh, string nazev)
        {
            Katalog k = (Katalog)Pole_(Okna, "Kat");
            ((RadioButton)Pole_(k, "C" + druh)).Checked = true;
            ListBox l = (ListBox)Pole_(k, "L1");
            l.SelectedIndex = l.Items.IndexOf(nazev);
        }

        public PictureBox Pic { get { return (PictureBox)Pole_(Okna, "xPic"); } }

        // Cells are 4 px from an origin of 20 px until the view is zoomed or moved.
        public void Mys(string udalost, MouseButtons b, int sloupec, int radek)
        {
            Volej(Okna, udalost, Pic, new MouseEventArgs(b, 1, 20 + 4 * sloupec + 1, 20 + 4 * radek + 1, 0));
        }

        /// <summary>Two clicks with the current tool: the first arms it, the second commits.</summary>
        public void Kresli(MouseButtons b, int s1, int r1, int s2, int r2)
        {
            Mys("OnMouseDown", b, s1, r1); Mys("OnMouseUp", b, s1, r1);
            Mys("OnMouseMove", MouseButtons.None, s2, r2);
            Mys("OnMouseDown", b, s2, r2); Mys("OnMouseUp", b, s2, r2);
        }

        /// <summary>A Beton wall of sirka x vyska cells from (1,1), Interiér left and Exteriér right.</summary>
        public void Stena(int sirka, int vyska)
        {
            Vyber(1, "Beton"); Kresli(MouseButtons.Left, 1, 1, sirka, vyska);
            Vyber(2, "Interiér"); Kresli(MouseButtons.Left, 0, 1, 0, vyska);
            Vyber(2, "Exteriér"); Kresli(MouseButtons.Left, sirka + 1, 1, sirka + 1, vyska);
        }

        /// <summary>Heat flow through the wall by the 1-D formula, W/m.</summary>
        public static double Tok1D(int sirka, int vyska)
        {
            return 35 * vyska * 0.01 / (1 / 8.0 + sirka * 0.01 / 1.3 + 1 / 23.0);
        }

        public static string Adresar()
        {
            string a = Path.Combine(Path.GetTempPath(), "cala-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(a);
            return a;
        }
    }
}
