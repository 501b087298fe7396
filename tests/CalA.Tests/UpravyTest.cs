/*
 * Drives the program the way a user would, through Prostredi: each test opens the main form with
 * its construction window, queues answers for the modal dialogs a command will open, then clicks
 * menus or calls the window's handlers by reflection and checks the TData behind the window.
 * Kresli and Mys take a column before a row, while MAT, OKR and ZDR are read as [0, row, column].
 * Answers must be queued before the menu call, because the call does not return until its dialogs
 * close.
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
    /// <summary>Files, editing, the catalogue, drawing and views through the construction window's menus and handlers.</summary>
    public class UpravyTest
    {
        [Fact]
        public void Novy_OtevreOknoZadanehoRozmeru()
        {
            using (Prostredi p = new Prostredi())
            {
                // The size dialog's first box by TabIndex is the column count and the second the
                // row count, as the checks on rX and rY show.
                Odpovez(Cisla(30, 20));
                p.Menu("Soubor", "Nový");
                Assert.Equal(2, p.Hlavni.MdiChildren.Length);
                TData nove = (TData)Pole_(NajdiOkna(p.Hlavni.MdiChildren[1]), "Pole");
                Assert.Equal(30, nove.rX);
                Assert.Equal(20, nove.rY);
            }
        }

        [Fact]
        public void UlozitAOtevrit_ClaADat()
        {
            using (Prostredi p = new Prostredi())
            {
                string adr = Adresar();
                // Row 0 and column 0 are kept in both formats.
                p.Kresli(MouseButtons.Left, 2, 0, 4, 2);
                // The default material, Beton with lambda 1.3, now fills columns 2–4 of rows 0–2;
                // Interiér then covers columns 0–1 of rows 1–2.
                p.Vyber(2, "Interiér");
                p.Kresli(MouseButtons.Left, 0, 1, 1, 2);
                Odpovez(Soubor(Path.Combine(adr, "a.cla")));
                // Saving a window that has no file yet asks for a name, and the window then takes
                // the full path as its caption.
                p.Menu("Soubor", "Uložit");
                Assert.Equal(Path.Combine(adr, "a.cla"), p.Okno.Text);
                Odpovez(Soubor(Path.Combine(adr, "b.dat")));
                // Saving as .dat also writes the material database Materialy.txt into the same
                // folder.
                p.Menu("Soubor", "Uložit jako...");
                Assert.True(File.Exists(Path.Combine(adr, "Materialy.txt")));
                foreach (string s in new[] { "a.cla", "b.dat" })
                {
                    Odpovez(Soubor(Path.Combine(adr, s)));
                    p.Menu("Soubor", "Otevřít...");
                    // Each open adds a window, so the newest MDI child holds the loaded project.
                    TData o = (TData)Pole_(NajdiOkna(p.Hlavni.MdiChildren.Last()), "Pole");
                    Assert.Equal("Beton", o.MAT_Nazev[o.MAT[0, 1, 2]]);
                    Assert.Equal(1.3f, o.MAT_Lambda[o.MAT[0, 2, 4]]);
                    // Column 5 lies outside the drawn rectangle and stays empty.
                    Assert.Equal(0, o.MAT[0, 1, 5]);
                    Assert.Equal(293.15f, o.OKR_Teplota[o.OKR[0, 2, 1]]);
                    Assert.Equal("Beton", o.MAT_Nazev[o.MAT[0, 0, 3]]);
                    Assert.Equal(293.15f, o.OKR_Teplota[o.OKR[0, 1, 0]]);
                }
            }
        }

        [Fact]
        public void Otevrit_NecitelnySouborNechaOknoKPouziti()
        {
            using (Prostredi p = new Prostredi())
            {
                string adr = Adresar();
                foreach (string s in new[] { "bad.png", "bad.cla" })
                {
                    // Both files are plain text under an image and a project extension; the open
                    // must show an error box, which the second queued OK answers.
                    File.WriteAllText(Path.Combine(adr, s), "není projekt");
                    Videno.Clear();
                    Odpovez(Soubor(Path.Combine(adr, s)), Stiskni("OK"));
                    p.Menu("Soubor", "Otevřít...");
                    Assert.Contains("Error OpenFile", Videno.ToString());
                    // The test then works on the newest window and checks that it still takes
                    // mouse moves, drawing and closing.
                    p.Okno = p.Hlavni.MdiChildren.Last();
                    p.Okna = NajdiOkna(p.Okno);
                    p.Mys("OnMouseMove", MouseButtons.None, 1, 1);
                    p.Kresli(MouseButtons.Left, 1, 1, 2, 2);
                    p.Menu("Soubor", "Zavřít");
                    // Closing the last window ends the program (see
                    // Zavrit_PosledniOknoUkonciProgram), so a live main form means another window
                    // is still open.
                    Assert.False(p.Hlavni.IsDisposed);
                }
            }
        }

        [Fact]
        public void ExportObrazku_MaterialyATeploty()
        {
            using (Prostredi p = new Prostredi())
            {
                string bmp = Path.Combine(Adresar(), "a.bmp");
                // A 3 × 2 Beton wall between Interiér and Exteriér; the export size and the colour
                // of pixel (1, 1) are pinned.
                p.Stena(3, 2);
                Odpovez(Soubor(bmp));
                p.Menu("Soubor", "Export *.bmp");
                using (Bitmap b = new Bitmap(bmp))
                {
                    Assert.Equal(new Size(300, 400), b.Size);
                    Assert.Equal(Color.FromArgb(0xA0, 0xA0, 0xA0).ToArgb(), b.GetPixel(1, 1).ToArgb());
                }
            }
        }

        [Fact]
        public void ProtokolCSN_VyplniSablonuAObrazky()
        {
            using (Prostredi p = new Prostredi())
            {
                string adr = Adresar();
                p.Stena(5, 3);
                // Starting the calculation opens three dialogs, answered Yes, OK and OK in that
                // order.
                Odpovez(Stiskni("Yes"), Stiskni("OK"), Stiskni("OK"));
                p.Menu("Výpočet", "Spustit výpočet");
                Odpovez(Soubor(Path.Combine(adr, "prot.htm")));
                p.Menu("Soubor", "Protokol ČSN");
                string html = File.ReadAllText(Path.Combine(adr, "prot.htm"));
                // No template marker of the form |c0 may be left unfilled.
                Assert.DoesNotContain("|c0", html);
                Assert.Contains("M01 - Beton", html);
                // The report must quote the 1-D flow: 35 K across 3 cells of 0.01 m gives 1.05 /
                // (0.125 + 0.0385 + 0.0435) ≈ 5.07 W/m, formatted in the current culture.
                Assert.Contains(Tok1D(5, 3).ToString("F2"), html);
                foreach (string s in new[] { "geom", "podm", "temp", "stmp", "toky", "stok" })
                {
                    Assert.Contains("prot_files/" + s + ".png", html);
                    // Each picture goes into a folder named after the report with _files appended
                    // and is linked by that relative path.
                    Assert.True(File.Exists(Path.Combine(adr, "prot_files", s + ".png")), s);
                }
                // A name without extension under the all-files filter; the source has its own colour.
                p.Menu("Zobrazit", "Geometrii");
                p.Vyber(3, "Zdroj 10 W");
                p.Kresli(MouseButtons.Left, 3, 2, 3, 2);
                // Index 1 of the filter box is the all-files entry; the report keeps the bare name
                // prot2 and its pictures go to prot2_files.
                Odpovez(f =>
                {
                    Vse(f).OfType<ComboBox>().First(c => c.Items.Contains("Všechny soubory(*.*)")).SelectedIndex = 1;
                    Soubor(Path.Combine(adr, "prot2"))(f);
                });
                p.Menu("Soubor", "Protokol ČSN");
                Assert.True(File.Exists(Path.Combine(adr, "prot2")));
                using (Bitmap b = new Bitmap(Path.Combine(adr, "prot2_files", "podm.png")))
                {
                    Assert.NotEqual(Color.Gray.ToArgb(), b.GetPixel(3, 1).ToArgb());
                }
                // The field saved for the report does not come back over a refined mesh.
                Odpovez(Stiskni("Yes"), Cisla(2, 2));
                p.Menu("Úpravy", "Rastr", "Změnit hustotu rastru");
                p.Menu("Zobrazit", "Geometrii");
                p.Menu("Zobrazit", "Teplotní pole");
                Assert.Equal(p.Pole.rX, p.Pole.TMP.GetLength(1));
            }
        }

        [Fact]
        public void Zavrit_PosledniOknoUkonciProgram()
        {
            using (Prostredi p = new Prostredi())
            {
                // With a single window, Zavřít disposes the main form; Cekej pumps messages for up
                // to 5 s while that happens.
                p.Menu("Soubor", "Zavřít");
                Cekej(() => p.Hlavni.IsDisposed, 5000);
            }
        }

        [Fact]
        public void ZpetAOpakovat()
        {
            using (Prostredi p = new Prostredi())
            {
                // Rows 1–2 and columns 1–2 get the default material, slot 1.
                p.Kresli(MouseButtons.Left, 1, 1, 2, 2);
                p.Menu("Úpravy", "Zpět");
                Assert.Equal(0, p.Pole.MAT[0, 1, 1]);
                p.Menu("Úpravy", "Opakovat");
                Assert.Equal(1, p.Pole.MAT[0, 2, 2]);
                // Backspace on the picture undoes the drawing just as Zpět does.
                Volej(p.Okna, "OnKeyDown", p.Pic, new KeyEventArgs(Keys.Back));
                Assert.Equal(0, p.Pole.MAT[0, 2, 2]);
            }
        }

        [Fact]
        public void RozmerSite_NastaviBunkuIPopisek()
        {
            using (Prostredi p = new Prostredi())
            {
                // The dialog takes millimetres and the grid keeps metres: 25 mm becomes 0.025 and
                // 20 mm becomes 0.02.
                Odpovez(Cisla(25, 20));
                p.Menu("Úpravy", "Rastr", "Změnit rozměr sítě rastru");
                Assert.Equal(0.025f, p.Pole.MetrX);
                Assert.Equal(0.02f, p.Pole.MetrY);
                Label r5 = (Label)Pole_(Pole_(p.Okna, "Kat"), "R5");
                // The catalogue label shows the cell width with three decimals and a decimal
                // comma.
                Assert.Contains("25,000 mm /", r5.Text);
            }
        }

        [Fact]
        public void HustotaSite_ZachovaRozmerKonstrukce()
        {
            using (Prostredi p = new Prostredi())
            {
                p.Kresli(MouseButtons.Left, 1, 1, 1, 1);
                // Yes confirms the change, then 2 refines the columns and 3 the rows. Both sizes
                // reach 600, so the grid started at 300 columns by 200 rows, and the cell width
                // halves to 0.005 m.
                Odpovez(Stiskni("Yes"), Cisla(2, 3));
                p.Menu("Úpravy", "Rastr", "Změnit hustotu rastru");
                Assert.Equal(600, p.Pole.rX);
                Assert.Equal(600, p.Pole.rY);
                Assert.Equal(0.005f, p.Pole.MetrX);
                // The drawn cell at row 1, column 1 now spans rows 3–5 and columns 2–3, so row 5
                // still holds slot 1 and row 6 is empty.
                Assert.Equal(1, p.Pole.MAT[0, 5, 3]);
                Assert.Equal(0, p.Pole.MAT[0, 6, 3]);
            }
        }

        [Fact]
        public void KatalogDatabaze_PridaPolozkuAZameniVeKresbe()
        {
            using (Prostredi p = new Prostredi())
            {
                p.Kresli(MouseButtons.Left, 1, 1, 1, 1);
                // The catalogue dialog adds an item, then opens the swap dialog; the answer for
                // that nested dialog is queued from inside this one, before the click that opens
                // it blocks.
                Odpovez(f =>
                {
                    Vse(f).OfType<Button>().First(b => b.Text == "Přidat položku").PerformClick();
                    Odpovez(g =>
                    {
                        ListBox[] l = Vse(g).OfType<ListBox>().ToArray();
                        // Index 7 of the first list is picked and swapped; afterwards the new item
                        // is in slot 8 and the drawn cell points at it.
                        l[0].SelectedIndex = 7;
                        Vse(g).OfType<Button>().First(b => b.Text == "Změnit >>").PerformClick();
                        g.Close();
                    });
                    Vse(f).OfType<Button>().First(b => b.Text == "Zaměnit položky").PerformClick();
                    f.Close();
                });
                p.Menu("Úpravy", "Databáze", "Katalog databáze");
                Assert.Equal("Nový", p.Pole.MAT_Nazev[8]);
                Assert.Equal(8, p.Pole.MAT[0, 1, 1]);
                Assert.Contains("Nový", ((ListBox)Pole_(Pole_(p.Okna, "Kat"), "L1")).Items.Cast<string>());
            }
        }

        [Fact]
        public void Databaze_SmazatNacistVychoziAPridat()
        {
            using (Prostredi p = new Prostredi())
            {
                Odpovez(Stiskni("Yes"));
                p.Menu("Úpravy", "Databáze", "Smazat aktuální databázi");
                // Yes confirms the deletion; every material and boundary name must then be empty.
                Assert.True(p.Pole.MAT_Nazev.All(n => n == "") && p.Pole.OKR_Nazev.All(n => n == ""));
                p.Menu("Úpravy", "Databáze", "Načíst výchozí databázi");
                Assert.Equal("Beton", p.Pole.MAT_Nazev[1]);
                string cla = Path.Combine(Adresar(), "jina.cla");
                // A minimal .cla with one material line of five fields split by |; the third field
                // is read as the mass, 2500, and the material lands in slot 8.
                File.WriteAllLines(cla, new[] { "[Vlastnosti]", "x", "", "[Materiály]", "80C0F0|840|2500|1|Sklo", "", "[Okrajové podmínky]", "", "[Vnitřní zdroje]", "", "[Data]" });
                Odpovez(Soubor(cla));
                p.Menu("Úpravy", "Databáze", "Přidat databázi *.cla");
                Assert.Equal("Sklo", p.Pole.MAT_Nazev[8]);
                Assert.Equal(2500f, p.Pole.MAT_Hmotnost[8]);
            }
        }

        [Fact]
        public void Zobrazeni_Nastaveni()
        {
            using (Prostredi p = new Prostredi())
            {
                Odpovez(Cisla(5));
                p.Menu("Úpravy", "Zobrazení", "Velikost šipky tepelného toku");
                Odpovez(Cisla(12));
                p.Menu("Úpravy", "Zobrazení", "Velikost písma ve stupnici barev");
                Odpovez(Cisla(20));
                p.Menu("Úpravy", "Zobrazení", "Rozsah barev v teplotním poli");
                // The temperature range is entered in °C and kept in kelvin, so −10 and 30 become
                // 263.15 and 303.15.
                Odpovez(Cisla(-10, 30));
                p.Menu("Úpravy", "Zobrazení", "Rozsah teplot ve stupnici barev");
                Assert.Equal(new[] { 5, 12, 20 }, new[] { p.Pole.TokySize, p.Pole.TextBarev, p.Pole.PocetBarev });
                Assert.Equal(263.15f, p.Pole.TepMin, 2);
                Assert.Equal(303.15f, p.Pole.TepMax, 2);
            }
        }

        [Fact]
        public void Zamenit_MaterialNaOkrajovouPodminku()
        {
            using (Prostredi p = new Prostredi())
            {
                // Columns 1–2 of row 1 get the default material.
                p.Kresli(MouseButtons.Left, 1, 1, 2, 1);
                Odpovez(f =>
                {
                    // The first radio button with this text in control order is checked; the cell
                    // at column 2 must then lose its material and take boundary slot 1.
                    RadioButton[] r = Vse(f).OfType<RadioButton>().Where(x => x.Text == "Okrajové podmínky").ToArray();
                    r[0].Checked = true;
                    Vse(f).OfType<Button>().First(b => b.Text == "Změnit >>").PerformClick();
                    f.Close();
                });
                p.Menu("Úpravy", "Zaměnit");
                Assert.Equal(0, p.Pole.MAT[0, 1, 2]);
                Assert.Equal(1, p.Pole.OKR[0, 1, 2]);
            }
        }

        [Fact]
        public void Nastroje_KresliMazouAVyplnuji()
        {
            using (Prostredi p = new Prostredi())
            {
                // A frame from (1, 1) to (5, 5) sets only its edge: row 5 is set, the middle row 3
                // is not.
                p.Menu("Nástroje", "Rámeček");
                p.Kresli(MouseButtons.Left, 1, 1, 5, 5);
                Assert.Equal(1, p.Pole.MAT[0, 5, 3]);
                Assert.Equal(0, p.Pole.MAT[0, 3, 3]);
                // The bucket started inside the frame fills the inside with Ocel, slot 7; the edge
                // keeps slot 1 and cell (6, 6) outside stays empty.
                p.Menu("Nástroje", "Plechovka");
                p.Vyber(1, "Ocel");
                p.Kresli(MouseButtons.Left, 3, 3, 3, 3);
                Assert.Equal(7, p.Pole.MAT[0, 2, 4]);
                Assert.Equal(1, p.Pole.MAT[0, 1, 1]);
                Assert.Equal(0, p.Pole.MAT[0, 6, 6]);
                p.Menu("Nástroje", "Čára");
                p.Vyber(2, "Interiér");
                // A line from column 6, row 0 to column 9, row 3 runs diagonally through row 2,
                // column 8.
                p.Kresli(MouseButtons.Left, 6, 0, 9, 3);
                Assert.Equal(1, p.Pole.OKR[0, 2, 8]);
                p.Menu("Nástroje", "Obdélník");
                p.Vyber(3, "Zdroj 10 W");
                // The rectangle from (0, 0) to (6, 6) must place the source at row 3, column 3 but
                // not at row 0, column 6, which holds no material.
                p.Kresli(MouseButtons.Left, 0, 0, 6, 6);
                Assert.Equal(1, p.Pole.ZDR[0, 3, 3]);
                Assert.Equal(0, p.Pole.ZDR[0, 0, 6]);
                p.Vyber(1, "Beton");
                // The right button erases: material and source both go from rows 1–2, columns 1–2.
                p.Kresli(MouseButtons.Right, 1, 1, 2, 2);
                Assert.Equal(0, p.Pole.MAT[0, 1, 1]);
                Assert.Equal(0, p.Pole.ZDR[0, 2, 2]);
                // In read-only mode the drag only selects; SEL is read as [row, column].
                p.Menu("Nástroje", "Pouze pro čtení");
                p.Kresli(MouseButtons.Left, 1, 1, 2, 2);
                Assert.Equal(0, p.Pole.MAT[0, 1, 1]);
                Assert.True(p.Pole.SEL[2, 2]);
            }
        }

        [Fact]
        public void Zobrazit_PrepinaPohledyAVrstvy()
        {
            using (Prostredi p = new Prostredi())
            {
                // Beton and then a 10 W source go into cell (1, 1).
                p.Kresli(MouseButtons.Left, 1, 1, 1, 1);
                p.Vyber(3, "Zdroj 10 W");
                p.Kresli(MouseButtons.Left, 1, 1, 1, 1);
                p.Menu("Zobrazit", "Teplotní pole");
                Assert.True((bool)Pole_(p.Okna, "Vystup"));
                p.Menu("Zobrazit", "Geometrii");
                Assert.False((bool)Pole_(p.Okna, "Vystup"));
                // Each layer starts shown, so one click on each item turns all four flags off.
                foreach (string s in new[] { "síť", "okrajové podmínky", "vnitřní zdroje", "tepelné toky" })
                {
                    p.Menu("Zobrazit", "Zobrazit " + s);
                }
                Assert.False((bool)Pole_(p.Okna, "DrNET") || (bool)Pole_(p.Okna, "DrOKR") || (bool)Pole_(p.Okna, "DrZDR") || (bool)Pole_(p.Okna, "DrTOK"));
                // The source's power keeps its own text colour after the field view, without boundaries.
                p.Menu("Zobrazit", "Zobrazit vnitřní zdroje");
                // One wheel step at the origin takes mX from 4 to 8 (see ZvetseniAPosun); if each
                // of the four steps doubles it, cells are 64 px and cell (1, 1) spans pixels
                // 84–147 from the 20 px origin, the square scanned below.
                for (int i = 0; i < 4; i++) { Volej(p.Okna, "xFormMouseWheel", p.Okno, new MouseEventArgs(MouseButtons.None, 0, 20 + p.Pic.Left, 20 + p.Pic.Top, 120)); }
                bool modra = false;
                using (Bitmap b = new Bitmap(p.Pic.Width, p.Pic.Height))
                using (Graphics g = Graphics.FromImage(b))
                {
                    foreach (string s in new[] { "Teplotní pole", "Geometrii" })
                    {
                        p.Menu("Zobrazit", s);
                        // Both views paint into one bitmap; the Geometrii paint comes last.
                        Volej(p.Okna, "OnPaint", p.Pic, new PaintEventArgs(g, p.Pic.ClientRectangle));
                    }
                    for (int x = 84; x < 148; x++) for (int y = 84; y < 148; y++) { Color c = b.GetPixel(x, y); modra |= c.B > 150 && c.R < 100 && c.G < 100; }
                }
                Assert.True(modra);
            }
        }

        [Fact]
        public void ProhlizeniVysledku_VyberPsiAZdroj()
        {
            using (Prostredi p = new Prostredi())
            {
                string csv = Path.Combine(Adresar(), "vyber.csv");
                p.Stena(5, 3);
                p.Vyber(3, "Zdroj 10 W");
                p.Kresli(MouseButtons.Left, 3, 2, 3, 2);
                // A 5 × 3 wall with a source at column 3, row 2, solved with the same three
                // answers as the report test.
                Odpovez(Stiskni("Yes"), Stiskni("OK"), Stiskni("OK"));
                p.Menu("Výpočet", "Spustit výpočet");
                // With results shown, a two-cell drag opens a summary box for the material area;
                // Export saves it as one CSV line of two fields split by a semicolon.
                Odpovez(Stiskni("Export"), Soubor(csv));
                p.Kresli(MouseButtons.Left, 1, 1, 2, 1);
                Assert.Contains("Vybraná oblast (Materiál)", Videno.ToString());
                Assert.Equal(1, File.ReadAllLines(csv).Length);
                Assert.Equal(2, File.ReadAllLines(csv)[0].Split(';').Length);
                // The first button is pressed and the dialog's texts are recorded by hand before
                // closing, since Stiskni is not used here.
                Odpovez(f =>
                {
                    Vse(f).OfType<Button>().First().PerformClick();
                    Videno.Append(string.Join("\n", Vse(f).Select(c => c.Text)));
                    f.Close();
                });
                // A right press on the boundary cell in column 0 must show the linear heat
                // transmittance; on the source cell it must name source 1.
                p.Mys("OnMouseDown", MouseButtons.Right, 0, 1);
                Assert.Contains("Lineární činitel prostupu tepla", Videno.ToString());
                Odpovez(Stiskni("OK"));
                p.Mys("OnMouseDown", MouseButtons.Right, 3, 2);
                Assert.Contains("Vnitřní zdroj číslo 1", Videno.ToString());
            }
        }

        [Fact]
        public void StavovyRadek_PopiseBunkuPodMysi()
        {
            using (Prostredi p = new Prostredi())
            {
                p.Kresli(MouseButtons.Left, 1, 1, 1, 1);
                // Panel 2 carries the material name with a leading space and panel 3 its lambda
                // with a decimal comma.
                p.Mys("OnMouseMove", MouseButtons.None, 1, 1);
                StatusBar bar = (StatusBar)Pole_(p.Okna, "xBar");
                Assert.Equal(" Beton", bar.Panels[2].Text);
                Assert.Contains("1,300", bar.Panels[3].Text);
            }
        }

        [Fact]
        public void ZvetseniAPosun()
        {
            using (Prostredi p = new Prostredi())
            {
                Grafika g = (Grafika)Pole_(p.Okna, "Gra");
                // A wheel step takes mX from 4 to 8, and the minus key takes it back to 4.
                Volej(p.Okna, "xFormMouseWheel", p.Okno, new MouseEventArgs(MouseButtons.None, 0, 20 + p.Pic.Left, 20 + p.Pic.Top, 120));
                Assert.Equal(8, p.Pole.mX);
                Volej(p.Okna, "OnKeyDown", p.Pic, new KeyEventArgs(Keys.Subtract));
                Assert.Equal(4, p.Pole.mX);
                Point pred = g.ColRow(100, 100);
                // NumPad6 moves the view so that a later column lies under pixel (100, 100);
                // dragging 40 px right with the middle button brings an earlier one there.
                Volej(p.Okna, "OnKeyDown", p.Pic, new KeyEventArgs(Keys.NumPad6));
                Assert.True(g.ColRow(100, 100).X > pred.X, "klávesa " + pred + g.ColRow(100, 100) + p.Pic.Width);
                pred = g.ColRow(100, 100);
                Volej(p.Okna, "OnMouseDown", p.Pic, new MouseEventArgs(MouseButtons.Middle, 1, 200, 200, 0));
                Volej(p.Okna, "OnMouseMove", p.Pic, new MouseEventArgs(MouseButtons.Middle, 0, 240, 200, 0));
                Volej(p.Okna, "OnMouseUp", p.Pic, new MouseEventArgs(MouseButtons.Middle, 1, 240, 200, 0));
                Assert.True(g.ColRow(100, 100).X < pred.X, "myš " + pred + g.ColRow(100, 100));
            }
        }

        [Fact]
        public void Licence_UkazeSmlouvu()
        {
            using (Prostredi p = new Prostredi())
            {
                Videno.Clear();
                Odpovez(Stiskni("OK"));
                // Videno starts with the caption of the answered dialog, which must begin with
                // Calculation Area.
                p.Menu("O programu", "Licence");
                Assert.StartsWith("Calculation Area", Videno.ToString());
            }
        }
    }
}
