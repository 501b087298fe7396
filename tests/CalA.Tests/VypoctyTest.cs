/*
 * xUnit tests that drive the whole application through menu items and check what each calculation
 * leaves behind. Each test creates a Prostredi inside a using block, so it is disposed even when
 * an assertion fails. Most tests draw a wall with Stena, queue dialog answers with Odpovez ahead
 * of the p.Menu call that raises them, then assert on text collected in Videno, on fields of
 * p.Pole and on the "Vystup" flag of p.Okna.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static Project16.Tests.Prostredi;

namespace Project16.Tests
{
    /// <summary>The start, the information and the four solves.</summary>
    public class VypoctyTest
    {
        /// <summary>
        /// Checks the state right after construction, with no menu call: window title, the 300 by
        /// 200 field, the first two catalogue entries, and one material and one zone value at fixed
        /// indices.
        /// </summary>
        [Fact]
        public void Start_PracovniPlochaSKatalogemZDatabaze()
        {
            using (Prostredi p = new Prostredi())
            {
                Assert.Equal("Calculation Area", p.Hlavni.Text);
                Assert.Equal(300, p.Pole.rX);
                Assert.Equal(200, p.Pole.rY);
                ListBox seznam = (ListBox)Pole_(Pole_(p.Okna, "Kat"), "L1");
                Assert.Equal(new[] { "Beton", "Cihla plná" }, seznam.Items.Cast<string>().Take(2));
                Assert.Equal(1.3f, p.Pole.MAT_Lambda[1]);
                Assert.Equal("Exteriér", p.Pole.OKR_Nazev[2]);
            }
        }

        [Fact]
        public void PrimyVypocet_DavaJednorozmernyTok()
        {
            using (Prostredi p = new Prostredi())
            {
                p.Stena(31, 21);
                // The answers are consumed in order: one "Yes" then two "OK".
                Odpovez(Stiskni("Yes"), Stiskni("OK"), Stiskni("OK"));
                p.Menu("Výpočet", "Spustit výpočet");
                Assert.Contains("Q(IN) =  18,062 W/m", Videno.ToString());
                Assert.True((bool)Pole_(p.Okna, "Vystup"));
            }
        }

        [Fact]
        public void IteracniVypocet_DavaTotezCoPrimy()
        {
            using (Prostredi p = new Prostredi())
            {
                p.Stena(31, 21);
                Odpovez(Stiskni("Yes"), Stiskni("OK"), Stiskni("OK"));
                p.Menu("Výpočet", "Iterační výpočet");
                Assert.Contains("Q(IN) =  18,062 W/m", Videno.ToString());
                // The printed Q(IN) must match the direct solve, and Toks called with argument 4
                // must return zero to three decimal places.
                Assert.Equal(0, (double)Volej(p.Okna, "Toks", (byte)4), 3);
                Assert.True((bool)Pole_(p.Okna, "Vystup"));
            }
        }

        [Fact]
        public void InformaceOKonstrukci_UkazujePocty()
        {
            using (Prostredi p = new Prostredi())
            {
                p.Stena(3, 2);
                // A 3 by 2 wall needs only one answer here, and the report must contain both the
                // "6 ks" and "4 ks" counts.
                Odpovez(Stiskni("OK"));
                p.Menu("Výpočet", "Informace o konstrukci");
                Assert.Contains("6 ks", Videno.ToString());
                Assert.Contains("4 ks", Videno.ToString());
            }
        }

        [Fact]
        public void VypocetCSN_ZjemniSitAKonciVPoli()
        {
            using (Prostredi p = new Prostredi())
            {
                // The field is resized before the wall is drawn, so the solve must grow rX to 24,
                // with |KritKonv| below 0.02 and Toks(0) equal to Tok1D(10, 4) to two decimals.
                p.Pole.ReSize(5, 6, 12);
                p.Stena(10, 4);
                Odpovez(Stiskni("OK"));
                p.Menu("Výpočet", "Výpočet ČSN");
                Assert.Equal(24, p.Pole.rX);
                Assert.True(Math.Abs(p.Pole.KritKonv) < 0.02);
                Assert.Equal(Tok1D(10, 4), (double)Volej(p.Okna, "Toks", (byte)0), 2);
                Assert.True((bool)Pole_(p.Okna, "Vystup"));
                // An empty construction never meets the criterion: refinement stops at the grid limit.
                Odpovez(Cisla(300, 200));
                p.Menu("Soubor", "Nový");
                // The new document is taken as the last MDI child, and p.Okna is rebuilt from it
                // so the next menu call and the "Vystup" check read that window.
                p.Okno = p.Hlavni.MdiChildren.Last();
                p.Okna = NajdiOkna(p.Okno);
                Odpovez(Stiskni("OK"), Stiskni("OK"));
                p.Menu("Výpočet", "Výpočet ČSN");
                // Without a wall the refined rX must land between 1025 and 2048.
                Assert.InRange(p.Pole.rX, 1025, 2048);
                Assert.True((bool)Pole_(p.Okna, "Vystup"));
            }
        }

        /// <summary>
        /// The two rows differ in whether YoN is clicked and in the extension case, which decides
        /// whether step 000 is written.
        /// </summary>
        [Theory]
        [InlineData("Nestacionární výpočet", true, ".cla")]
        [InlineData("Řízený nestacionární výpočet", false, ".CLA")]
        public void NestacionarniVypocet_ZapiseKrokyAUkazePosledniPole(string polozka, bool stacionarni, string pripona)
        {
            using (Prostredi p = new Prostredi())
            {
                string adr = Adresar();
                string csv = Path.Combine(adr, "kroky.csv");
                // The two step lines differ in the third field and in a trailing fifth field; the
                // final assertions expect 248.15 in OKR_Teplota[2] and 5 in ZDR_Vykon[1].
                File.WriteAllLines(csv, new[] { "00:10:00;293,15|8;258,15|23", "00:10:00;293,15|8;248,15|23;5" });
                p.Stena(31, 21);
                p.Pole.SouborName = Path.Combine(adr, "stena" + pripona);
                // Inside the dialog the CSV answer is queued before ADR is clicked; after Spustit,
                // a 100 ms timer polls the log and closes the form once an entry ends with
                // "Výpočet dokončen".
                Odpovez(f =>
                {
                    object texx = Pole_(f, "Texx");
                    Odpovez(Soubor(csv));
                    Volej(Pole_(Pole_(texx, "AD"), "ADR"), "OnClick", EventArgs.Empty);
                    if (stacionarni) { Volej(Pole_(Pole_(texx, "YN"), "YoN"), "OnClick", EventArgs.Empty); }
                    ListBox log = (ListBox)Pole_(texx, "LB");
                    ((Button)Pole_(Pole_(texx, "TL"), "Spustit")).PerformClick();
                    Timer t = new Timer { Interval = 100 };
                    t.Tick += delegate { if (log.Items.Cast<string>().Any(x => x.EndsWith("Výpočet dokončen"))) { t.Stop(); f.Close(); } };
                    t.Start();
                });
                p.Menu("Výpočet", polozka);
                // The project path itself must stay unwritten; only the numbered TimeStep .cla and
                // .png files appear.
                Assert.False(File.Exists(p.Pole.SouborName));
                for (int k = stacionarni ? 0 : 1; k <= 2; k++)
                {
                    Assert.True(File.Exists(Path.Combine(adr, "stena TimeStep 00" + k + ".cla")));
                    Assert.True(File.Exists(Path.Combine(adr, "stena TimeStep 00" + k + ".png")));
                }
                Assert.Equal(248.15f, p.Pole.OKR_Teplota[2]);
                Assert.Equal(5f, p.Pole.ZDR_Vykon[1]);
                // Step 1 stays between its boundary temperatures, also when it begins at T0 = 273,15 K.
                TData krok1 = new TData(5, 1, 1);
                krok1.Projekt_Open(Path.Combine(adr, "stena TimeStep 001.cla"));
                Assert.InRange(krok1.TMP[1, 1], 258.15f, 293.15f);
                TData krok2 = new TData(5, 1, 1);
                krok2.Projekt_Open(Path.Combine(adr, "stena TimeStep 002.cla"));
                // The step 002 file must hold the same TMP[1, 10] as p.Pole to three decimals, so
                // the field left in memory is the last step.
                Assert.Equal(krok2.TMP[1, 10], p.Pole.TMP[1, 10], 3);
                Assert.InRange(p.Pole.TMP[1, 10], 248.15f, p.Pole.TMP[1, 1]);
                Assert.True((bool)Pole_(p.Okna, "Vystup"));
            }
        }
    }
}
