/*
 * Checks the calculation core without the construction window: two solvers on one grid, the limit
 * on grid size, project files in .cla, .dat and image form, catalogue slots and the Fce
 * conversions. Each test builds its own TData through Katalog, so slot numbers are fixed:
 * materials 1 and 2, boundaries 1 and 2 and source 1. MAT, OKR and ZDR take a leading 0, then a
 * row and a column; TMP takes a row and a column.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static Project16.Tests.Prostredi;

namespace Project16.Tests
{
    /// <summary>The rules the program rests on: solvers, files and formats.</summary>
    public class PravidlaTest
    {
        /// <summary>
        /// Rows come before columns, so Katalog(6, 8) gives rows 0–5 and columns 0–7. Boundary
        /// temperatures are in kelvin: 293.15 K is 20 °C and 258.15 K is −15 °C.
        /// </summary>
        static TData Katalog(int y, int x)
        {
            TData t = new TData(5, y, x);
            t.MAT_Load(1, "Beton", Color.Gray, 1.3f, 1020, 2400);
            t.MAT_Load(2, "EPS", Color.Yellow, 0.04f, 1270, 20);
            t.OKR_Load(1, "Interiér", 293.15f, 8, "");
            t.OKR_Load(2, "Exteriér", 258.15f, 23, "");
            t.ZDR_Load(1, "Zdroj", 3, "");
            return t;
        }

        [Fact]
        public void Plus_RadkyMaterialuOkrajuAZdrojuDavajiTotezCoSolver()
        {
            // Solvers run with the working directory at the test output folder, the same folder
            // Prostredi uses.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            TData a = Katalog(6, 8), b = Katalog(6, 8);
            foreach (TData t in new[] { a, b })
            {
                // Rows 1–4 get Beton in columns 1–3 and EPS in columns 4–6, with Interiér in
                // column 0 and Exteriér in column 7.
                for (int r = 1; r < 5; r++) for (int c = 1; c < 7; c++) t.MAT[0, r, c] = (byte)(c < 4 ? 1 : 2);
                for (int r = 1; r < 5; r++) { t.OKR[0, r, 0] = 1; t.OKR[0, r, 7] = 2; }
                t.OKR[0, 0, 2] = 2;
                t.ZDR[0, 2, 2] = 1;
            }
            new Plus(a, new Label(), 10, 200000, true);
            new Solver(b, new ProgressBar(), new ProgressBar(), true);
            for (int r = 0; r < 6; r++) for (int c = 0; c < 8; c++) Assert.InRange(a.TMP[r, c], b.TMP[r, c] - 0.01f, b.TMP[r, c] + 0.01f);
            // The grid is symmetric between rows 1 and 4 except for the Exteriér cell above column
            // 2 and the source at row 2, and those two rows must differ.
            Assert.NotEqual(a.TMP[1, 2], a.TMP[4, 2]);
            Assert.Equal(0, a.TMP[0, 0]);
        }

        [Fact]
        public void Plus_DemoRezimOdmitneVicNez1024Bunek()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // Two rows of 513 columns give 1026 material cells, just over 1024.
            TData t = Katalog(2, 513);
            for (int c = 0; c < 513; c++) { t.MAT[0, 0, c] = 1; t.MAT[0, 1, c] = 1; }
            t.OKR[0, 0, 0] = 1;
            Videno.Clear();
            bool ukazano = false;
            // The timer runs on this thread, so it ticks inside the modal box that Plus shows,
            // records it and closes it; without it the call would not return.
            Timer h = new Timer { Interval = 50 };
            h.Tick += delegate { Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal); if (f != null) { ukazano = true; f.Close(); } };
            h.Start();
            new Plus(t, new Label(), 1, 10, true);
            h.Dispose();
            Assert.True(ukazano);
            // After the refusal every temperature is still 0.
            Assert.True(t.TMP.Cast<float>().All(v => v == 0));
        }

        [Fact]
        public void Projekt_ClaDatAObrazek()
        {
            string adr = Adresar();
            TData t = Katalog(4, 5);
            // Unequal cell sizes show that MetrY is stored and read back on its own.
            t.MetrX = 0.002f; t.MetrY = 0.005f;
            t.MAT[0, 1, 1] = 2; t.OKR[0, 1, 2] = 2; t.ZDR[0, 1, 1] = 1; t.TMP[1, 1] = 280.5f;
            t.Projekt_NEW_Save(Path.Combine(adr, "p.cla"));
            t.Projekt_OLD_Save(Path.Combine(adr, "p.dat"));
            t.Database_OLD_Save(Path.Combine(adr, "Materialy.txt"));
            Assert.Equal("253", File.ReadAllLines(Path.Combine(adr, "p.dat"))[0]);
            foreach (string s in new[] { "p.cla", "p.dat" })
            {
                TData o = new TData(5, 4, 5);
                // The checks go through the slot each loaded cell points at, so they do not depend
                // on which slot numbers the loader uses.
                o.Projekt_Open(Path.Combine(adr, s));
                Assert.Equal("EPS", o.MAT_Nazev[o.MAT[0, 1, 1]]);
                Assert.Equal(258.15f, o.OKR_Teplota[o.OKR[0, 1, 2]]);
                Assert.Equal(3f, o.ZDR_Vykon[o.ZDR[0, 1, 1]]);
                Assert.Equal(280.5f, o.TMP[1, 1]);
                Assert.Equal(0.005f, o.MetrY);
            }
            using (Bitmap b = new Bitmap(3, 2))
            {
                // Row 0 is red, red and one untouched pixel; row 1 is all blue. Equal colours must
                // give equal materials, and the blue cell's material must carry blue.
                b.SetPixel(0, 0, Color.Red); b.SetPixel(1, 0, Color.Red); b.SetPixel(2, 1, Color.Blue);
                for (int x = 0; x < 3; x++) { b.SetPixel(x, 1, Color.Blue); }
                b.Save(Path.Combine(adr, "o.png"), System.Drawing.Imaging.ImageFormat.Png);
            }
            TData p = new TData(5, 10, 10);
            p.Projekt_Open(Path.Combine(adr, "o.png"));
            Assert.Equal(3, p.rX);
            Assert.Equal(p.MAT[0, 0, 0], p.MAT[0, 0, 1]);
            Assert.NotEqual(p.MAT[0, 0, 0], p.MAT[0, 1, 0]);
            Assert.Equal(Color.Blue.ToArgb(), p.MAT_Barva[p.MAT[0, 1, 2]].ToArgb());
        }

        [Fact]
        public void Katalog_ObsazeniSlotu()
        {
            TData t = Katalog(1, 1);
            // Both loads reuse something already present, first the name of slot 1 and then the
            // colour of slot 2, and slot 3 is expected to stay empty.
            t.MAT_Load(3, "Beton", Color.Green, 9, 9, 9);
            t.MAT_Load(3, "Jiný", Color.Yellow, 9, 9, 9);
            Assert.Equal("", t.MAT_Nazev[3]);
            // Metod_First gives the first empty slot above 0, here 3, and −1 once slots 3–255 are
            // named; Metod_Index finds a slot from its list text, "[02] EPS" giving 2.
            Assert.Equal(3, t.Metod_First(t.MAT_Nazev));
            Assert.Equal(2, t.Metod_Index(t.MAT_Nazev, "[02] EPS"));
            for (int i = 3; i < 256; i++) { t.MAT_Nazev[i] = "x" + i; }
            Assert.Equal(-1, t.Metod_First(t.MAT_Nazev));
        }

        [Fact]
        public void Fce_FormatyAJejichInverze()
        {
            // Each Fce pair turns a value into its shown form and back. Temperature goes in as
            // kelvin and comes back in °C, 258.15 − 273.15 = −15; hex "A3" is 10·16 + 3 = 163.
            Assert.Equal(1300.5f, Fce.F_Lam(Fce.F_Lam(1300.5f)));
            Assert.Equal(2400f, Fce.F_Hmo(Fce.F_Hmo(2400f)));
            Assert.Equal(-15f, Fce.F_Tep(Fce.F_Tep(258.15f)), 2);
            Assert.Equal(-2.5f, Fce.F_Zdr(Fce.F_Zdr(-2.5f)));
            Assert.Equal(23f, Fce.F_Alf(Fce.F_Alf(23f)));
            Assert.Equal("A0A0A0", Fce.C_ColorToHex6(Fce.C_Hex6ToColor("A0A0A0")));
            Assert.Equal(163, Fce.C_HexToByte("A3"));
        }
    }
}
