/*
 * Runs one project window of a two-dimensional heat-conduction editor around a TData grid held in
 * Pole: it builds the canvas, catalogue panel, status bar and menu on the supplied form and routes
 * mouse and key input to Grafika for drawing, panning and zooming. Edits go into layer 0 of the
 * MAT, OKR and ZDR arrays, while REM, BACK and REPEAT shift and rotate the deeper layers for undo
 * and redo. Menu actions start Solver, Plus or NewNoS and then switch between geometry entry and
 * the result view; Vystup records which view is shown and Klik records the state of a two-click
 * shape. In the result view, Toky_1 and Solu_1 swap Pole.TMP between the temperature array and a
 * cached flow field, using PoleTMP and PoleTOK. Reports are shown as info dialogs or written as an
 * HTML file filled from a template, and FillHTML must run before the image export because it sets
 * SumMOB and SumMZB for the colour scales.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using Project16;

namespace Project16
{
    public partial class Okna
    {
        /// <summary>
        /// FillHTML resets this to float.MaxValue before a report is built, and PovrchMinT then
        /// lowers it to the coldest value PoTep finds over all used conditions. It stays at
        /// float.MaxValue only when no named condition is used, which FillHTML checks for token 42.
        /// </summary>
        public float MinTp = float.MaxValue;//Nejnižší hodnota na povrchu konstrukce
        /// <summary>
        /// Counterpart of MinTp. FillHTML resets it to float.MinValue, PovrchMaxT raises it, and
        /// FillHTML reads it for token 41.
        /// </summary>
        public float MaxTp = float.MinValue;//Nejvyšší hodnota na povrchu konstrukce
        public PointF DetRozm = new PointF(0, 0);
        /// <summary>
        /// Iteration count handed to Plus together with Err. It starts at 10000, steps by 1000 and
        /// accepts 0.
        /// </summary>
        private NumericUpDown Iter;
        /// <summary>
        /// Second numeric setting handed to Plus together with Iter. Its minimum is 1 and it starts
        /// at 1000.
        /// </summary>
        private NumericUpDown Err;
        /// <summary>
        /// Project grid shared with Grafika and Katalog. Layer 0 of MAT, OKR and ZDR is the current
        /// drawing that every report and solver call reads. The higher layers hold the states that
        /// BACK and REPEAT rotate through.
        /// </summary>
        private TData Pole;
        private CalA CA;
        /// <summary>
        /// Form that hosts every control built in Prvky. It is supplied by the caller and never
        /// created here.
        /// </summary>
        private Form xForm;
        private MainMenu xMenu;
        private Splitter xSplit;
        private Panel xPanel;
        private PictureBox xPic;
        private StatusBar xBar;
        /// <summary>
        /// Receives the canvas and Pole. It does the drawing, the cell hit-testing through ColRow,
        /// panning, zooming and the per-cell flow values used by the reports.
        /// </summary>
        private Grafika Gra;
        /// <summary>
        /// Material catalogue in the right panel. Result views hide it and Entry shows it again.
        /// </summary>
        private Katalog Kat;
        /// <summary>
        /// Overlay switches toggled from the Zobrazit menu. Each starts true and is mirrored by the
        /// Checked state of its menu item.
        /// </summary>
        private bool DrNET;
        private bool DrOKR;
        private bool DrZDR;
        private bool DrTOK;
        /// <summary>
        /// True while the solved field is shown. Tool changes are then refused, and clicks query
        /// values instead of editing.
        /// </summary>
        private bool Vystup;
        /// <summary>
        /// Set by a middle-button press and cleared on mouse up. While it is set, mouse moves pan
        /// the view.
        /// </summary>
        private bool Posun;
        /// <summary>
        /// True between the first and second click of a two-click shape. While it is set, mouse
        /// moves redraw the preview with the current tool.
        /// </summary>
        private bool Klik;
        /// <summary>
        /// Holds the temperature array while Toky_1 has put the flow field into Pole.TMP. It is
        /// null otherwise.
        /// </summary>
        private float[,] PoleTMP;
        /// <summary>
        /// Flow field cached by Toky_1. Solu_1 clears it, so the next Toky_1 call rebuilds it from
        /// the current temperatures.
        /// </summary>
        private float[,] PoleTOK;
        /// <summary>
        /// Lines of the report template. OpenHTML reads them, FillHTML rewrites them in place and
        /// SaveHTML(string) writes them out.
        /// </summary>
        public ArrayList TextCSN;
        private MenuItem mSoubor;
        private MenuItem mNovy;
        private MenuItem mOpen;
        private MenuItem mSave;
        private MenuItem mSaAs;
        private MenuItem m0011;
        private MenuItem mExpo;
        private MenuItem mCSN;
        private MenuItem m0012;
        private MenuItem mZavri;
        private MenuItem mUpravy;
        private MenuItem mBack;
        private MenuItem mRepe;
        private MenuItem m0021;
        private MenuItem m0022;
        private MenuItem mZmen;
        private MenuItem mSit;
        private MenuItem mRozm;
        private MenuItem mHust;
        private MenuItem mData;
        private MenuItem mKat;
        private MenuItem m0111;
        private MenuItem mLoad;
        private MenuItem mImpo;
        private MenuItem mDele;
        private MenuItem mNastav;
        private MenuItem mSip;
        private MenuItem mTeX;
        private MenuItem mCol;
        private MenuItem mTep;
        private MenuItem mNastroj;
        private MenuItem mRec;
        private MenuItem mRam;
        private MenuItem mLine;
        private MenuItem mFill;
        private MenuItem m0031;
        private MenuItem mRead;
        private MenuItem mVypocet;
        private MenuItem mINFO;
        private MenuItem m0041;
        private MenuItem mSol;
        private MenuItem mPls;
        private MenuItem mAUT;
        private MenuItem m0042;
        private MenuItem mNeS;
        private MenuItem mNoS;
        private MenuItem mZobraz;
        private MenuItem mEntry;
        private MenuItem mSolu;
        private MenuItem m0051;
        private MenuItem mNET;
        private MenuItem mOKR;
        private MenuItem mZDR;
        private MenuItem mTOK;
        private MenuItem mAbout;
        private MenuItem mAuto;

        /// <summary>
        /// Creates the grid from Rozmer (Y passed before X) and loads Soubor into it before any
        /// control is built. Prvky needs the loaded Pole for the title, for Grafika and for
        /// Katalog.
        /// </summary>
        public Okna(CalA Cala, Form Forms, System.Drawing.Point Rozmer, string Soubor)
        {
            Pole = new TData(5, Rozmer.Y, Rozmer.X);
            Pole.Projekt_Open(Soubor);//Načíst prvky projektu ze souboru
            xForm = Forms;
            CA = Cala;//Kopie formuláře Project16 [32/147]
            Prvky();
        }/*END Okna.Okna*/

        /// <summary>
        /// Wires the form events, sets the title, builds the menu, canvas, right panel, status bar
        /// and the two numeric settings, and creates Grafika and Katalog on top of them. The title
        /// is Pole.SouborName when the project has one. Otherwise it is a path made of the working
        /// directory, the grid's file name, "_Project", CA.ChildCount and ".cla". Docked controls
        /// lay out in reverse order of adding, so the canvas, which is added first, fills whatever
        /// the right panel, splitter and status bar leave.
        /// </summary>
        private void Prvky()//Vytvoření vnějších prvků okna
        {
            //Události formuláře
            xForm.MouseWheel += new MouseEventHandler(xFormMouseWheel);
            // xFormClosed decrements the shared window count when this form closes.
            xForm.Closed += new EventHandler(xFormClosed);
            //Název projektu
            if (Pole.SouborName != null)
            { xForm.Text = Pole.SouborName; }
            else
            { xForm.Text = Fce.PracovniAdresar + "\\" + Pole.File_Name() + "_Project" + CA.ChildCount + ".cla"; }
            // The menu is attached before the canvas, so its handlers exist as soon as the form is
            // shown.
            xForm_MainMenu();//Horní lišta window
            //xPic Canvas---------------------------------------------------------
            {
                xPic = new PictureBox();
                xPic.Dock = DockStyle.Fill;
                xPic.BackColor = System.Drawing.Color.White;
                //Události formuláře xPic
                xPic.Paint += new PaintEventHandler(OnPaint);
                xPic.KeyDown += new KeyEventHandler(OnKeyDown);
                xPic.MouseDown += new MouseEventHandler(OnMouseDown);
                xPic.MouseMove += new MouseEventHandler(OnMouseMove);
                xPic.MouseUp += new MouseEventHandler(OnMouseUp);
                // Added before the splitter and panel, so this Fill-docked canvas gets only the
                // space the right-docked controls and the status bar leave.
                xForm.Controls.Add(xPic);
            }/*END*/
            //Panel lišta Katalogu materiálů--------------------------------------
            {
                // The 2-pixel splitter sits left of the panel and lets the user drag the catalogue
                // width.
                xSplit = new Splitter();
                xSplit.Dock = DockStyle.Right;
                xSplit.Width = 2;
                xForm.Controls.Add(xSplit);
                xPanel = new Panel();
                xPanel.Dock = DockStyle.Right;
                xPanel.Width = 200;
                // A 200-pixel panel. Katalog fills it, and it also holds the two numeric settings
                // at its bottom.
                xForm.Controls.Add(xPanel);
            }/*END*/
            //StatusBar-----------------------------------------------------------
            {
                //StatusBar
                xBar = new StatusBar();
                // Six panels are added. Popisky writes the position to panel 0, a value to panel
                // 1, and a name plus three properties to panels 2–5.
                xBar.ShowPanels = true;
                //Panel 0: Řádek Sloupec
                xBar.Panels.Add("");
                xBar.Panels[0].Width = 150;
                //Panel 1: Hodnoty1
                xBar.Panels.Add("");
                xBar.Panels[1].Width = 150;
                //Panel 2: Popis
                xBar.Panels.Add("");
                // Panel 2 takes all remaining width. The other panels are fixed at 150 pixels.
                xBar.Panels[2].AutoSize = StatusBarPanelAutoSize.Spring;
                //Panel 3: Hodnoty2
                xBar.Panels.Add("");
                xBar.Panels[3].Width = 150;
                //Panel 4: Hodnoty3
                xBar.Panels.Add("");
                xBar.Panels[4].Width = 150;
                //Panel 5: Hmotnost
                xBar.Panels.Add("");
                xBar.Panels[5].Width = 150;
            }/*END*/
            // Created only now because Grafika needs the canvas and Katalog needs the panel, both
            // built above.
            Gra = new Grafika(xPic, Pole);//Třída pro vykreslení grafiky do okna
            Kat = new Katalog(xPanel, Pole);//Třída pro katalog materiálů v panelu
            //NumericUpDown formuláře---------------------------------------------
            {
                Err = new NumericUpDown();
                Err.Minimum = new decimal(1);
                // decimal(-1, -1, -1, false, 0) sets all 96 mantissa bits with scale 0, which is
                // decimal.MaxValue, so the box has no practical upper limit.
                Err.Maximum = new decimal(-1, -1, -1, false, 0);
                Err.Value = new decimal(1000);
                Err.TextAlign = HorizontalAlignment.Center;
                Err.DecimalPlaces = 0;
                Err.Increment = new decimal(1);
                Err.ThousandsSeparator = true;
                Err.Dock = DockStyle.Bottom;
                // Added before Iter. With bottom docking the later control takes the outer edge,
                // so Iter ends up below Err.
                xPanel.Controls.Add(Err);

                Iter = new NumericUpDown();
                Iter.Minimum = new decimal(0);
                Iter.Maximum = new decimal(-1, -1, -1, false, 0);
                Iter.Value = new decimal(10000);
                Iter.TextAlign = HorizontalAlignment.Center;
                Iter.DecimalPlaces = 0;
                // The arrows change the iteration count in steps of 1000.
                Iter.Increment = new Decimal(1000);
                Iter.ThousandsSeparator = true;
                Iter.Dock = DockStyle.Bottom;
                xPanel.Controls.Add(Iter);
            }/*END*/
            // All four overlays start on, matching the Checked flags set in xForm_MainMenu.
            DrNET = true;
            DrOKR = true;
            DrZDR = true;
            DrTOK = true;
            // The window opens in geometry entry, matching mEntry being checked.
            Vystup = false;
            // Added last, so the status bar docks at the bottom edge beneath the canvas and the
            // right panel.
            xForm.Controls.Add(xBar);
        }/*END Okna.Prvky*/

        #region událost XFORM
        /// <summary>
        /// Wheel events come from the form, not the canvas. They are forwarded as the delta, then
        /// Y, then X, and Grafika decides how a delta maps to zoom.
        /// </summary>
        private void xFormMouseWheel(object sender, MouseEventArgs e)
        {
            Gra.MouseWheel(e.Delta, e.Y, e.X);
        }/*END Okna.xFormMouseWheel*/

        private void xFormClosed(object sender, EventArgs e)
        {
            // CA.ChildCount counts the open project windows. The same counter numbers new project
            // titles in Prvky.
            CA.ChildCount--;
            // When the last project window closes, CA.TForm is closed as well.
            if (CA.ChildCount == 0)
            { CA.TForm.Close(); }
        }/*END Okna.xFormClosed*/
        #endregion

        #region BOOL PŘEHLED
        /// <summary>
        /// Returns true as soon as any cell of layer 0 holds material index m, and false only after
        /// a full scan. The undo layers are never looked at.
        /// </summary>
        public bool MatUSE(byte m)
        {
            for (int c = 0; c < Pole.rX; c++)
            {
                for (int r = 0; r < Pole.rY; r++)
                {
                    if (Pole.MAT[0, r, c] == m)
                    { return true; }
                }/*END*/
            }/*END*/
            return false;
        }/*END Okna.MatUSE*/

        /// <summary>
        /// Same scan as MatUSE, over the condition layer. Index 0 marks cells without a condition,
        /// so OkrUSE(0) is true whenever any cell lacks one.
        /// </summary>
        public bool OkrUSE(byte m)
        {
            for (int c = 0; c < Pole.rX; c++)
            {
                for (int r = 0; r < Pole.rY; r++)
                {
                    if (Pole.OKR[0, r, c] == m)
                    { return true; }
                }/*END*/
            }/*END*/
            return false;
        }/*END Okna.OkrUSE*/

        /// <summary>
        /// Same scan over the source layer. Index 0 marks cells without a source.
        /// </summary>
        public bool ZdrUSE(byte m)
        {
            for (int c = 0; c < Pole.rX; c++)
            {
                for (int r = 0; r < Pole.rY; r++)
                {
                    if (Pole.ZDR[0, r, c] == m)
                    { return true; }
                }/*END*/
            }/*END*/
            return false;
        }/*END Okna.ZdrUSE*/
        #endregion

        #region VÝSTUPY CSN
        /// <summary>
        /// Builds one report row per material that has a non-empty name and appears in layer 0, in
        /// index order. Every Mat* builder uses exactly this filter, so the HTML columns they fill
        /// line up row by row. Example: material 7 named brick gives "M07 - brick&lt;BR&gt;".
        /// </summary>
        public string MatNaz()
        {
            string p = "";
            for (int m = 0; m < Pole.MAT_Nazev.Length; m++)
            {
                if ((Pole.MAT_Nazev[m] != "") && (MatUSE((byte)m)) == true)
                {
                    p = p + "M" + m.ToString("00") + " - " + Pole.MAT_Nazev[m] + "<BR>";
                }/*END*/
            }/*END*/
            return p;
        }/*END Okna.MatNaz*/

        /// <summary>
        /// Swatch column for the MatNaz rows. Each row is three full-block characters coloured with
        /// the material colour as six hex digits.
        /// </summary>
        public string MatBar()
        {
            string p = "";
            for (int m = 0; m < Pole.MAT_Nazev.Length; m++)
            {
                if ((Pole.MAT_Nazev[m] != "") && (MatUSE((byte)m)) == true)
                {
                    p = p + "<FONT color=#" + Fce.C_ColorToHex6(Pole.MAT_Barva[m]) + ">&#9608;&#9608;&#9608;</FONT><BR>";
                }/*END*/
            }/*END*/
            return p;
        }/*END Okna.MatBar*/

        /// <summary>
        /// MAT_Hmotnost column with two decimals, one row per MatNaz row.
        /// </summary>
        public string MatHmo()
        {
            string p = "";
            for (int m = 0; m < Pole.MAT_Nazev.Length; m++)
            {
                if ((Pole.MAT_Nazev[m] != "") && (MatUSE((byte)m)) == true)
                {
                    p = p + Pole.MAT_Hmotnost[m].ToString("F2") + "<BR>";
                }/*END*/
            }/*END*/
            return p;
        }/*END Okna.MatHmo*/

        /// <summary>
        /// MAT_Lambda column with three decimals, one row per MatNaz row.
        /// </summary>
        public string MatVod()
        {
            string p = "";
            for (int m = 0; m < Pole.MAT_Nazev.Length; m++)
            {
                if ((Pole.MAT_Nazev[m] != "") && (MatUSE((byte)m)) == true)
                {
                    p = p + Pole.MAT_Lambda[m].ToString("F3") + "<BR>";
                }/*END*/
            }/*END*/
            return p;
        }/*END Okna.MatVod*/

        /// <summary>
        /// MAT_TepKap column with two decimals, one row per MatNaz row.
        /// </summary>
        public string MatCee()
        {
            string p = "";
            for (int m = 0; m < Pole.MAT_Nazev.Length; m++)
            {
                if ((Pole.MAT_Nazev[m] != "") && (MatUSE((byte)m)) == true)
                {
                    p = p + Pole.MAT_TepKap[m].ToString("F2") + "<BR>";
                }/*END*/
            }/*END*/
            return p;
        }/*END Okna.MatCee*/

        /// <summary>
        /// Names of the conditions used in layer 0, labelled P plus the two-digit index. All Okr*
        /// columns and the surface-temperature columns share this filter, so their rows line up.
        /// </summary>
        public string OkrNaz()
        {
            string p = "";
            for (int m = 0; m < Pole.OKR_Nazev.Length; m++)
            {
                if ((Pole.OKR_Nazev[m] != "") && (OkrUSE((byte)m)) == true)
                {
                    p = p + "P" + m.ToString("00") + " - " + Pole.OKR_Nazev[m] + "<BR>";
                }/*END*/
            }/*END*/
            return p;
        }/*END Okna.OkrNaz*/

        /// <summary>
        /// Condition swatches coloured by GetOKR, which spreads indices over the scale up to
        /// SumMOB. sMOB must therefore have run first, as FillHTML ensures.
        /// </summary>
        public string OkrBar()
        {
            string p = "";
            for (int m = 0; m < Pole.OKR_Nazev.Length; m++)
            {
                if ((Pole.OKR_Nazev[m] != "") && (OkrUSE((byte)m)) == true)
                {
                    p = p + "<FONT color=#" + Fce.C_ColorToHex6(GetOKR((byte)m)) + ">&#9608;&#9608;&#9608;</FONT><BR>";
                }/*END*/
            }/*END*/
            return p;
        }/*END Okna.OkrBar*/

        /// <summary>
        /// For every cell of condition o, looks at the four neighbours. For each neighbour whose
        /// material has nonzero conductivity, it adds a face coefficient from Solver times the
        /// difference between the condition temperature and the neighbour temperature. Left and
        /// right faces are counted in rdk and have length MetrY; top and bottom faces are counted
        /// in csl and have length MetrX. The selector picks length (0), total flow (1), flow per
        /// length (2) or face count (3). Any other selector, and o = 0, return 0.
        /// </summary>
        public double OKROkr(Byte c012, Byte o) //0=délka,1=Q,2=q,3=počet
        {
            // Index 0 means no condition, so nothing is summed for it.
            if (o != 0)
            {
                float tml, tmpr, tmhn, tmhh, alp, tb, tl, tp, tf, td;
                alp = Pole.OKR_Alfa[o];
                tb = Pole.OKR_Teplota[o];
                float QN = 0;
                int csl = 0;
                int rdk = 0;
                for (int r = 0; r < Pole.rY; r++)
                {
                    for (int c = 0; c < Pole.rX; c++)
                    {
                        if (Pole.OKR[0, r, c] == o)
                        {
                            // Neighbours outside the grid get conductivity 0, so their face is
                            // skipped and the fallback temperature tb set below never enters a
                            // sum.
                            if (c > 0) { tml = Pole.MAT_Lambda[Pole.MAT[0, r, c - 1]]; } else { tml = 0; }
                            if (c < Pole.rX - 1) { tmpr = Pole.MAT_Lambda[Pole.MAT[0, r, c + 1]]; } else { tmpr = 0; }
                            if (r > 0) { tmhn = Pole.MAT_Lambda[Pole.MAT[0, r - 1, c]]; } else { tmhn = 0; }
                            if (r < Pole.rY - 1) { tmhh = Pole.MAT_Lambda[Pole.MAT[0, r + 1, c]]; } else { tmhh = 0; }
                            if (c > 0) { tl = Pole.TMP[r, c - 1]; } else { tl = tb; }
                            if (c < Pole.rX - 1) { tp = Pole.TMP[r, c + 1]; } else { tp = tb; }
                            if (r > 0) { tf = Pole.TMP[r - 1, c]; } else { tf = tb; }
                            if (r < Pole.rY - 1) { td = Pole.TMP[r + 1, c]; } else { td = tb; }
                            // A face counts only when the neighbour holds a conducting material. A
                            // condition cell bordered by empty cells or other condition cells
                            // contributes nothing.
                            if (tml != 0)
                            {
                                float al;
                                // KoefOkr_ALP is used for horizontal neighbours and KoefOkr_AUD
                                // for vertical ones. Both take the condition alpha, the neighbour
                                // conductivity and both cell sizes.
                                al = Solver.KoefOkr_ALP(alp, tml, Pole.MetrX, Pole.MetrY);
                                QN = QN + (al * (tb - tl));
                                rdk = rdk + 1;
                            }/*END*/
                            if (tmpr != 0)
                            {
                                float ap;
                                ap = Solver.KoefOkr_ALP(alp, tmpr, Pole.MetrX, Pole.MetrY);
                                QN = QN + (ap * (tb - tp));
                                rdk = rdk + 1;
                            }/*END*/
                            if (tmhn != 0)
                            {
                                float au;
                                au = Solver.KoefOkr_AUD(alp, tmhn, Pole.MetrX, Pole.MetrY);
                                QN = QN + (au * (tb - tf));
                                csl = csl + 1;
                            }/*END*/
                            if (tmhh != 0)
                            {
                                float ad;
                                ad = Solver.KoefOkr_AUD(alp, tmhh, Pole.MetrX, Pole.MetrY);
                                QN = QN + (ad * (tb - td));
                                csl = csl + 1;
                            }/*END*/
                        }/*END*/
                    }/*END*/
                }/*END*/
                // Length of the exposed faces. Example: with MetrX 0.01 and MetrY 0.02, two cells
                // each with material to the right and one cell with material below give rdk 2 and
                // csl 1, so the length is 0.01 + 0.04 = 0.05 m.
                double obv = csl * Pole.MetrX + rdk * Pole.MetrY;
                if (c012 == 0) { return obv; }
                if (c012 == 1) { return QN; }
                // Flow per length. When no face was found the length is 0 and the method falls
                // through to return 0 instead of dividing.
                if (c012 == 2 && obv != 0) { return QN / obv; }
                if (c012 == 3) { return csl + rdk; }
            }/*END*/
            return 0;
        }/*END Okna.OKROkr*/

        /// <summary>
        /// Face length of each used condition, from OKROkr(0) with three decimals. Every row
        /// rescans the whole grid.
        /// </summary>
        public string OkrDel()
        {
            string p = "";
            for (int m = 0; m < Pole.OKR_Nazev.Length; m++)
            {
                if ((Pole.OKR_Nazev[m] != "") && (OkrUSE((byte)m)) == true)
                {
                    p += OKROkr(0, (byte)m).ToString("F3") + "<BR>";
                }/*END*/
            }/*END*/
            return p;
        }/*END Okna.OkrDel*/

        /// <summary>
        /// Total flow of each used condition, from OKROkr(1).
        /// </summary>
        public string OkrTok1()
        {
            string p = "";
            for (int m = 0; m < Pole.OKR_Nazev.Length; m++)
            {
                if ((Pole.OKR_Nazev[m] != "") && (OkrUSE((byte)m)) == true)
                {
                    p += OKROkr(1, (byte)m).ToString("F3") + "<BR>";
                }/*END*/
            }/*END*/
            return p;
        }/*END Okna.OkrTok1*/

        /// <summary>
        /// Flow per length from OKROkr(2). A condition with no conducting neighbour shows 0.000.
        /// </summary>
        public string OkrTok2()
        {
            string p = "";
            for (int m = 0; m < Pole.OKR_Nazev.Length; m++)
            {
                if ((Pole.OKR_Nazev[m] != "") && (OkrUSE((byte)m)) == true)
                {
                    p += OKROkr(2, (byte)m).ToString("F3") + "<BR>";
                }/*END*/
            }/*END*/
            return p;
        }/*END Okna.OkrTok2*/

        /// <summary>
        /// Condition temperatures are stored offset by Fce.Kelvin, which is subtracted here for
        /// display.
        /// </summary>
        public string OkrTmp()
        {
            string p = "";
            for (int m = 0; m < Pole.OKR_Nazev.Length; m++)
            {
                if ((Pole.OKR_Nazev[m] != "") && (OkrUSE((byte)m)) == true)
                {
                    p = p + (Pole.OKR_Teplota[m] - Fce.Kelvin).ToString("F3") + "<BR>";
                }/*END*/
            }/*END*/
            return p;
        }/*END Okna.OkrTmp*/

        /// <summary>
        /// Alpha of each used condition with three decimals.
        /// </summary>
        public string OkrAlf()
        {
            string p = "";
            for (int m = 0; m < Pole.OKR_Nazev.Length; m++)
            {
                if ((Pole.OKR_Nazev[m] != "") && (OkrUSE((byte)m)) == true)
                {
                    p = p + Pole.OKR_Alfa[m].ToString("F3") + "<BR>";
                }/*END*/
            }/*END*/
            return p;
        }/*END Okna.OkrAlf*/

        /// <summary>
        /// Names of the used sources, labelled Z plus the two-digit index. All Zdr* columns share
        /// this filter.
        /// </summary>
        public string ZdrNaz()
        {
            string p = "";
            for (int m = 0; m < Pole.ZDR_Nazev.Length; m++)
            {
                if ((Pole.ZDR_Nazev[m] != "") && (ZdrUSE((byte)m)) == true)
                {
                    p = p + "Z" + m.ToString("00") + " - " + Pole.ZDR_Nazev[m] + "<BR>";
                }/*END*/
            }/*END*/
            return p;
        }/*END Okna.ZdrNaz*/

        /// <summary>
        /// Source swatches coloured by GetZDR, which needs SumMZB from sMZB.
        /// </summary>
        public string ZdrBar()
        {
            string p = "";
            for (int m = 0; m < Pole.ZDR_Nazev.Length; m++)
            {
                if ((Pole.ZDR_Nazev[m] != "") && (ZdrUSE((byte)m)) == true)
                {
                    p = p + "<FONT color=#" + Fce.C_ColorToHex6(GetZDR((byte)m)) + ">&#9608;&#9608;&#9608;</FONT><BR>";
                }/*END*/
            }/*END*/
            return p;
        }/*END Okna.ZdrBar*/

        /// <summary>
        /// Counts the cells of layer 0 that hold source index zz. With zz = 0 it counts the cells
        /// without a source.
        /// </summary>
        public int PocetZdr(byte zz)
        {
            int pp = 0;
            for (int r = 0; r < Pole.rY; r++)
            {
                for (int c = 0; c < Pole.rX; c++)
                {
                    if (Pole.ZDR[0, r, c] == zz)
                    { pp = pp + 1; }
                }/*END*/
            }/*END*/
            return pp;
        }/*END Okna.PocetZdr*/

        /// <summary>
        /// Number of cells per used source, formatted with a space between thousands.
        /// </summary>
        public string ZdrPoc()
        {
            string p = "";
            for (int m = 0; m < Pole.ZDR_Nazev.Length; m++)
            {
                if ((Pole.ZDR_Nazev[m] != "") && (ZdrUSE((byte)m)) == true)
                {
                    p = p + PocetZdr((byte)m).ToString("# ##0") + "<BR>";
                }/*END*/
            }/*END*/
            return p;
        }/*END Okna.ZdrPoc*/

        /// <summary>
        /// Power per cell as stored in ZDR_Vykon.
        /// </summary>
        public string ZdrWat1()
        {
            string p = "";
            for (int m = 0; m < Pole.ZDR_Nazev.Length; m++)
            {
                if ((Pole.ZDR_Nazev[m] != "") && (ZdrUSE((byte)m)) == true)
                {
                    p = p + Pole.ZDR_Vykon[m].ToString("F3") + "<BR>";
                }/*END*/
            }/*END*/
            return p;
        }/*END Okna.ZdrWat1*/

        public string ZdrWat2()
        {
            string p = "";
            for (int m = 0; m < Pole.ZDR_Nazev.Length; m++)
            {
                if ((Pole.ZDR_Nazev[m] != "") && (ZdrUSE((byte)m)) == true)
                {
                    // Power per cell divided by the cell area. Example: 2 W in a 0.01 m × 0.02 m
                    // cell gives 2 / 0.0002 = 10000.
                    p = p + (Pole.ZDR_Vykon[m] / (Pole.MetrX * Pole.MetrY)).ToString("F3") + "<BR>";
                }/*END*/
            }/*END*/
            return p;
        }/*END Okna.ZdrWat2*/

        /// <summary>
        /// Cell count times power per cell, so 3 cells at 2 W give 6.000. Each row rescans the grid
        /// through PocetZdr.
        /// </summary>
        public string ZdrWat3()
        {
            string p = "";
            for (int m = 0; m < Pole.ZDR_Nazev.Length; m++)
            {
                if ((Pole.ZDR_Nazev[m] != "") && (ZdrUSE((byte)m)) == true)
                {
                    p = p + (PocetZdr((byte)m) * Pole.ZDR_Vykon[m]).ToString("F3") + "<BR>";
                }/*END*/
            }/*END*/
            return p;
        }/*END Okna.ZdrWat3*/

        /// <summary>
        /// Over every cell, sums the condition flow from Gra.Tok_OKR and the source flow from
        /// Gra.Tok_ZDR, keeping positive and non-positive parts apart: Q1 and Q2 for conditions, Q3
        /// and Q4 for sources. QX is filled by reference but not used here. Selector 4 gives the
        /// net balance and 7 the total absolute flow. Any other value outside 0–4 (FillHTML passes
        /// 5) gives the net balance divided by the absolute total. Example: Q1 10, Q2 −9.9, no
        /// sources gives net 0.1, absolute 19.9, relative about 0.005.
        /// </summary>
        public double Toks(Byte c0123) //0=Q1,1=Q2,2=Q3,3=Q4,4=Qres,7=Qabs,jinak Qrel
        {
            double Q1 = 0, Q2 = 0, Q3 = 0, Q4 = 0, QX = 0;
            for (int r = 0; r < Pole.rY; r++)
            {
                for (int c = 0; c < Pole.rX; c++)
                {
                    float tok1 = Gra.Tok_OKR(r, c, ref QX);
                    // Zero flows land in Q2 and Q4, which leaves the sums unchanged.
                    if (tok1 > 0) { Q1 = Q1 + tok1; } else { Q2 = Q2 + tok1; }
                    float tok2 = Gra.Tok_ZDR(r, c, ref QX);
                    if (tok2 > 0) { Q3 = Q3 + tok2; } else { Q4 = Q4 + tok2; }
                }/*END*/
            }/*END*/
            if (c0123 == 0) { return Q1; }
            if (c0123 == 1) { return Q2; }
            if (c0123 == 2) { return Q3; }
            if (c0123 == 3) { return Q4; }
            if (c0123 == 4) { return Q1 + Q2 + Q3 + Q4; }
            // AutomatVYP stores this total in QN02 on each refinement pass.
            if (c0123 == 7) { return Math.Abs(Q1) + Math.Abs(Q2) + Math.Abs(Q4) + Math.Abs(Q3); }
            return Math.Abs((Q1 + Q2 + Q3 + Q4) / (Math.Abs(Q1) + Math.Abs(Q2) + Math.Abs(Q4) + Math.Abs(Q3)));
        }/*END Okna.Toks*/

        /// <summary>
        /// For each used condition, lists the coldest surface temperature from PoTep. As a side
        /// effect it lowers MinTp to the overall minimum, which FillHTML reads after resetting it.
        /// </summary>
        public string PovrchMinT()
        {
            float mi = 0;
            string p = "";
            for (int m = 0; m < Pole.OKR_Nazev.Length; m++)
            {
                if ((Pole.OKR_Nazev[m] != "") && (OkrUSE((byte)m)) == true)
                {
                    mi = PoTep((byte)m).X;
                    MinTp = Math.Min(MinTp, mi);
                    p = p + (mi - Fce.Kelvin).ToString("F3") + "<BR>";
                }/*END*/
            }/*END*/
            return p;
        }/*END Okna.PovrchMinT*/

        /// <summary>
        /// Mirror of PovrchMinT: lists the warmest surface temperature per condition and raises
        /// MaxTp.
        /// </summary>
        public string PovrchMaxT()
        {
            float ma = 0;
            string p = "";
            for (int m = 0; m < Pole.OKR_Nazev.Length; m++)
            {
                if ((Pole.OKR_Nazev[m] != "") && (OkrUSE((byte)m)) == true)
                {
                    ma = PoTep((byte)m).Y;
                    MaxTp = Math.Max(MaxTp, ma);
                    p = p + (ma - Fce.Kelvin).ToString("F3") + "<BR>";
                }/*END*/
            }/*END*/
            return p;
        }/*END Okna.PovrchMaxT*/

        /// <summary>
        /// Computes a surface temperature for each cell of condition OkPodm that carries flow: the
        /// condition temperature minus flow / (QX · alpha), with QX returned by Gra.Tok_OKR.
        /// Example: condition 293.15, flow 10, QX 0.5 and alpha 8 give 293.15 − 10/4 = 290.65.
        /// Returns the minimum in X and the maximum in Y.
        /// </summary>
        public PointF PoTep(byte OkPodm)
        {
            double QX = 0;
            float mi = float.MaxValue;
            float ma = float.MinValue;
            float T1 = 0;
            for (int r = 0; r < Pole.rY; r++)
            {
                for (int c = 0; c < Pole.rX; c++)
                {
                    float tok1 = Gra.Tok_OKR(r, c, ref QX);
                    // Flow is computed for every cell, but only cells of the requested condition
                    // with nonzero flow take part.
                    if ((tok1 != 0) && (Pole.OKR[0, r, c] == OkPodm))
                    {
                        T1 = Pole.OKR_Teplota[Pole.OKR[0, r, c]] - (float)(tok1 / (QX * Pole.OKR_Alfa[Pole.OKR[0, r, c]]));
                        if (T1 < mi) { mi = T1; }
                        if (T1 > ma) { ma = T1; }
                    }/*END*/
                }/*END*/
            }/*END*/
            // Unchanged sentinels mean no matching cell carried flow. They are replaced by 0, so
            // such a condition reports (0, 0).
            if (mi == float.MaxValue) { mi = 0; }
            if (ma == float.MinValue) { ma = 0; }
            return new PointF(mi, ma);
        }/*END Okna.PoTep*/
        #endregion

        #region GEOMETRIE - absolutní oblast
        /// <summary>
        /// Finds the bounding box of all cells in layer 0 that hold a material or a condition;
        /// sources alone do not extend it. The Rectangle stores two corners: X and Y are the
        /// smallest column and row, Width and Height the largest column and row, not sizes. Returns
        /// false when no cell qualifies, and Kresba then still carries the starting sentinels.
        /// </summary>
        public bool Oblast(out Rectangle Kresba)
        {
            bool oblast = false;
            // Starts inverted so that the first qualifying cell sets all four bounds.
            Rectangle oblo = new Rectangle(int.MaxValue, int.MaxValue, int.MinValue, int.MinValue);
            byte m, o;
            int c, r;
            for (c = 0; c < Pole.rX; c++)
            {
                for (r = 0; r < Pole.rY; r++)
                {
                    m = Pole.MAT[0, r, c];
                    if (m != 0)
                    {
                        oblast = true;
                        if (c < oblo.X) { oblo.X = c; }
                        if (c > oblo.Width) { oblo.Width = c; }
                        if (r < oblo.Y) { oblo.Y = r; }
                        if (r > oblo.Height) { oblo.Height = r; }
                    }/*END*/
                    o = Pole.OKR[0, r, c];
                    if (o != 0)
                    {
                        oblast = true;
                        if (c < oblo.X) { oblo.X = c; }
                        if (c > oblo.Width) { oblo.Width = c; }
                        if (r < oblo.Y) { oblo.Y = r; }
                        if (r > oblo.Height) { oblo.Height = r; }
                    }/*END*/
                }/*END*/
            }/*END*/
            Kresba = oblo;
            return oblast;
        }/*END Okna.Oblast*/
        #endregion

        #region EXPORTY HTML
        /// <summary>
        /// Writes the report images into the folder prefix adres. It writes geom.png with material
        /// colours, podm.png through ExpOKR, temp.png and stmp.png for temperatures and their
        /// scale, then toky.png and stok.png for the flow field. Between the two ExpTMP calls,
        /// Toky_1 puts the flow field into Pole.TMP. The final Solu_1 and TMP_MinMax put the
        /// temperatures and their range back for the window. Cells outside the Oblast box are not
        /// drawn.
        /// </summary>
        public void ExpGeo(string adres)
        {
            // Starts as a 1 × 1 image. When Oblast finds nothing, that image is what gets saved.
            Bitmap bit = new Bitmap(1, 1);
            Rectangle oblast;
            if (Oblast(out oblast) == true)
            {
                // Each cell becomes a block of pixels stretched along its longer side, with the
                // side ratio truncated to an integer. Example: MetrX 0.01 and MetrY 0.025 give
                // blocks 1 pixel wide and 2 pixels tall.
                int vynasobeniY = 1;
                if (Pole.MetrX < Pole.MetrY)
                { vynasobeniY = (int)(Pole.MetrY / Pole.MetrX); }
                int vynasobeniX = 1;
                if (Pole.MetrX > Pole.MetrY)
                { vynasobeniX = (int)(Pole.MetrX / Pole.MetrY); }
                // Width and Height from Oblast are the last column and row, so 1 + Width − X is
                // the column count. Example: columns 3 to 7 give 5 columns.
                bit = new Bitmap(vynasobeniX * (1 + oblast.Width - oblast.X), vynasobeniY * (1 + oblast.Height - oblast.Y));
                for (int c = oblast.X; c <= oblast.Width; c++)
                {
                    for (int r = oblast.Y; r <= oblast.Height; r++)
                    {
                        byte m = Pole.MAT[0, r, c];
                        if (m != 0)
                        {
                            for (int nx = 0; nx < vynasobeniX; nx++)
                            { for (int ny = 0; ny < vynasobeniY; ny++)
                                { bit.SetPixel(vynasobeniX * (c - oblast.X) + nx, vynasobeniY * (r - oblast.Y) + ny, Pole.MAT_Barva[m]); } }
                        }/*END*/
                    }/*END*/
                }/*END*/
            }/*END*/
            bit.Save(adres + "geom.png");
            bit.Dispose();
            // ExpOKR colours conditions and sources through SumMOB and SumMZB, which SaveHTML has
            // FillHTML set before calling this method.
            ExpOKR(adres);
            // Makes sure Pole.TMP holds temperatures, not a flow field left from the view, before
            // temp.png is drawn.
            Solu_1();
            ExpTMP(adres + "temp.png");
            // The scale labels carry Fce.JEDN, which Solu_1 has just set to °C. After Toky_1 the
            // second scale is labelled " W/m".
            TmpHStup(adres + "stmp.png");
            Toky_1();
            ExpTMP(adres + "toky.png");
            TmpHStup(adres + "stok.png");
            Solu_1();
            Pole.TMP_MinMax();
        }/*END Okna.ExpGeo*/

        /// <summary>
        /// Returns the largest condition index in layer 0, or 0 when there are none.
        /// </summary>
        public int PocOKR()
        {
            int p = 0;
            for (int c = 0; c < Pole.rX; c++)
            {
                for (int r = 0; r < Pole.rY; r++)
                {
                    if (Pole.OKR[0, r, c] > p)
                    { p = Pole.OKR[0, r, c]; }
                }/*END*/
            }/*END*/
            return p;
        }/*END Okna.PocOKR*/

        /// <summary>
        /// Returns the largest source index in layer 0, or 0 when there are none.
        /// </summary>
        public int PocZDR()
        {
            int p = 0;
            for (int c = 0; c < Pole.rX; c++)
            {
                for (int r = 0; r < Pole.rY; r++)
                {
                    if (Pole.ZDR[0, r, c] > p)
                    { p = Pole.ZDR[0, r, c]; }
                }/*END*/
            }/*END*/
            return p;
        }/*END Okna.PocZDR*/

        /// <summary>
        /// Draws podm.png over the same box and pixel scale as ExpGeo. Material cells are grey,
        /// condition cells take the GetOKR colour and source cells the GetZDR colour, each
        /// overwriting the previous. A source therefore shows over a condition, and a condition
        /// over a material.
        /// </summary>
        public void ExpOKR(string adres)
        {
            Bitmap bit = new Bitmap(1, 1);
            int PO = PocOKR(), PZ = PocZDR();
            Rectangle oblast;
            if (Oblast(out oblast) == true)
            {
                int vynasobeniY = 1;
                if (Pole.MetrX < Pole.MetrY)
                { vynasobeniY = (int)(Pole.MetrY / Pole.MetrX); }
                int vynasobeniX = 1;
                if (Pole.MetrX > Pole.MetrY)
                { vynasobeniX = (int)(Pole.MetrX / Pole.MetrY); }
                bit = new Bitmap(vynasobeniX * (1 + oblast.Width - oblast.X), vynasobeniY * (1 + oblast.Height - oblast.Y));
                for (int c = oblast.X; c <= oblast.Width; c++)
                {
                    for (int r = oblast.Y; r <= oblast.Height; r++)
                    {
                        byte m = Pole.MAT[0, r, c];
                        if (m != 0)
                        {
                            for (int nx = 0; nx < vynasobeniX; nx++)
                            { for (int ny = 0; ny < vynasobeniY; ny++)
                                { bit.SetPixel(vynasobeniX * (c - oblast.X) + nx, vynasobeniY * (r - oblast.Y) + ny, Color.Gray); } }
                        }/*END*/
                        byte g = Pole.OKR[0, r, c];
                        if (g != 0)
                        {
                            for (int nx = 0; nx < vynasobeniX; nx++)
                            { for (int ny = 0; ny < vynasobeniY; ny++)
                                { bit.SetPixel(vynasobeniX * (c - oblast.X) + nx, vynasobeniY * (r - oblast.Y) + ny, GetOKR(g)); } }
                        }
                        byte Z = Pole.ZDR[0, r, c];
                        if (Z != 0)
                        {
                            for (int nx = 0; nx < vynasobeniX; nx++)
                            { for (int ny = 0; ny < vynasobeniY; ny++)
                                { bit.SetPixel(vynasobeniX * (c - oblast.X) + nx, vynasobeniY * (r - oblast.Y) + ny, GetZDR(Z)); } }
                        }/*END*/
                    }/*END*/
                }/*END*/
            }/*END*/
            bit.Save(adres + "podm.png");
            bit.Dispose();
        }/*END Okna.ExpOKR*/

        /// <summary>
        /// Colours every cell that has a material and a positive value in Pole.TMP, using GetColor
        /// over Pole.TepMin..TepMax in Pole.PocetBarev steps. Other pixels keep the transparent
        /// default of a new bitmap. Unlike ExpGeo and ExpOKR, adres here is the full file path.
        /// </summary>
        public void ExpTMP(string adres)
        {
            Bitmap bit = new Bitmap(1, 1);
            Rectangle oblast;
            if (Oblast(out oblast) == true)
            {
                int vynasobeniY = 1;
                if (Pole.MetrX < Pole.MetrY)
                { vynasobeniY = (int)(Pole.MetrY / Pole.MetrX); }
                int vynasobeniX = 1;
                if (Pole.MetrX > Pole.MetrY)
                { vynasobeniX = (int)(Pole.MetrX / Pole.MetrY); }
                bit = new Bitmap(vynasobeniX * (1 + oblast.Width - oblast.X), vynasobeniY * (1 + oblast.Height - oblast.Y));
                for (int c = oblast.X; c <= oblast.Width; c++)
                {
                    for (int r = oblast.Y; r <= oblast.Height; r++)
                    {
                        byte m = Pole.MAT[0, r, c];
                        float t = Pole.TMP[r, c];
                        // A zero value marks a cell without a result. In the flow field from
                        // Toky_1, these are the cells with no flow.
                        if ((m != 0) && (t > 0))
                        {
                            for (int nx = 0; nx < vynasobeniX; nx++)
                            { for (int ny = 0; ny < vynasobeniY; ny++)
                                { bit.SetPixel(vynasobeniX * (c - oblast.X) + nx, vynasobeniY * (r - oblast.Y) + ny, GetColor(Pole.TepMax, Pole.TepMin, t, Pole.PocetBarev)); } }
                        }/*END*/
                    }/*END*/
                }/*END*/
            }/*END*/
            bit.Save(adres);
            bit.Dispose();
        }/*END Okna.ExpTMP*/

        /// <summary>
        /// The image is 1200 × 100 pixels. The palette fills rows 0 to 30 and the labels are drawn
        /// at y = 40.
        /// </summary>
        public void TmpHStup(string adres)
        {
            // The colour scale is drawn over x = 60..1080, with 1021 one-pixel lines going from
            // the top of the palette down. It is labelled with at most 10 evenly spaced values
            // from TepMin to TepMax, converted with Fce.Kelvin and followed by the current unit.
            Bitmap bit = new Bitmap(20 * 60, 100);
            Graphics gra = System.Drawing.Graphics.FromImage(bit);
            gra.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;
            PointF barva = new PointF(Pole.TepMin, Pole.TepMax);
            int Ste = Pole.PocetBarev;
            // At x = 0 the call passes Krok 1020, which GetColor maps to the blue end; at x = 1020
            // it passes 0, the red end. This matches labels that rise from TepMin on the left.
            for (int x = 0; x < 1021; x++)
            { using (Pen pero = new Pen(GetColor(1020 - x, Ste), 1)) { gra.DrawLine(pero, 60 + x, 0, 60 + x, 30); } }
            // The label count is capped at 10. Example: with PocetBarev 20, m is 10, and label i
            // sits at x = 102·i showing TepMin + (TepMax − TepMin)·i/10 after the Fce.Kelvin
            // shift.
            int m = Math.Min(Ste, 10);
            using (Font pismo = new Font("Arial", 16)) using (SolidBrush stetec = new SolidBrush(Color.Black))
            for (int i = 0; i <= m; i++)
            { gra.DrawString((barva.X - Fce.Kelvin + (barva.Y - barva.X) / m * i).ToString("F2") + Fce.JEDN, pismo, stetec, 1020f / m * i, 40); }
            bit.Save(adres);
            gra.Dispose();
            bit.Dispose();
        }/*END Okna.TmpHStup*/
        #endregion

        #region ŘEŠENÍ DISPLEJE
        /// <summary>
        /// Paints the layers from bottom to top: the materials (entry) or the value field (result),
        /// conditions, sources, the pending shape, the grid lines, then in the result view the
        /// selection and the flow arrows. Grafika draws into e.Graphics, which is valid only during
        /// this call, so Gra.G is reassigned on every paint.
        /// </summary>
        private void OnPaint(object sender, PaintEventArgs e)
        {
            Gra.G = e.Graphics;
            // In the result view the colour-scale picture in the catalogue panel is repainted
            // together with the field.
            if (Vystup == true) { Kat.StupPic.Refresh(); }
            if (Vystup == false) { Gra.DrawMAT(); }
            else { Gra.DrawTMP(); }
            if (DrOKR == true) { Gra.DrawOKR(); }
            if (DrZDR == true) { Gra.DrawZDR(Vystup); }
            // The pending shape is drawn before the grid, so the grid lines stay visible over it.
            Gra.DrawAKT();
            if (DrNET == true) { Gra.DrawNET(); }
            if (Vystup == true) { Gra.DrawSEL(); }
            if (Vystup == true && DrTOK == true) { Gra.DrawTOK(); }
        }/*END Okna.OnPaint*/

        /// <summary>
        /// The pan step is a tenth of the canvas size, taken at each key press so it follows the
        /// current window size. Every key, handled or not, ends with a repaint.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            int x = xPic.Width / 10;
            int y = xPic.Height / 10;
            // Backspace undoes, numeric keypad 1–9 pans by a tenth of the view (5 excluded), keypad
            // + and - zoom about the centre, and Esc drops the pending click and the selections.
            if (e.KeyCode == Keys.Back) { BACK(); }
            if (e.KeyCode == Keys.NumPad1) { Gra.Posun_Key(-x, y); }
            if (e.KeyCode == Keys.NumPad2) { Gra.Posun_Key(0, y); }
            if (e.KeyCode == Keys.NumPad3) { Gra.Posun_Key(x, y); }
            if (e.KeyCode == Keys.NumPad4) { Gra.Posun_Key(-x, 0); }
            if (e.KeyCode == Keys.NumPad6) { Gra.Posun_Key(x, 0); }
            if (e.KeyCode == Keys.NumPad7) { Gra.Posun_Key(-x, -y); }
            if (e.KeyCode == Keys.NumPad8) { Gra.Posun_Key(0, -y); }
            if (e.KeyCode == Keys.NumPad9) { Gra.Posun_Key(x, -y); }
            // + and − act like one wheel notch of 120 up or down at the canvas centre. The centre
            // is passed as height/2 then width/2, the same order as the wheel handler uses.
            if (e.KeyCode == Keys.Add) { Gra.MouseWheel(120, xPic.Height / 2, xPic.Width / 2); }
            if (e.KeyCode == Keys.Subtract) { Gra.MouseWheel(-120, xPic.Height / 2, xPic.Width / 2); }
            if (e.KeyCode == Keys.Enter) { xPic.Refresh(); }
            if (e.KeyCode == Keys.Escape) { Klik = false; Gra.SELBool(false); Gra.AKTBool(false); }
            xPic.Refresh();
        }/*END Okna.OnKeyDown*/

        /// <summary>
        /// Editing uses two clicks: the first arms Klik, mouse moves then preview the shape, and
        /// the second commits it. A second left click writes the active material, condition or
        /// source into its layer, and a second right click writes index 0, erasing. Each commit
        /// first calls REM, so the previous state moves into the undo layers. The middle button
        /// only starts panning.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Recorded for every button, including the middle one used for panning. MysDown below
            // is set only for the other buttons.
            Gra.MouseDown = Gra.ColRow(e.X, e.Y);
            if (e.Button == MouseButtons.Middle)
            {
                Posun = true;
                return;
            }/*END*/
            // The cell that the later checks, selection info and info dialogs use.
            Gra.MysDown = Gra.ColRow(e.X, e.Y);
            if (e.Button == MouseButtons.Left)
            {
                if (Klik == false)
                {
                    Klik = true;
                }/*END*/
                else
                {
                    Klik = false;
                    {
                        // More than one of bDraw, bBoun and bEner may be set. Each set flag gets
                        // its own REM and write, in this order.
                        if (Pole.bDraw == true)
                        {
                            // REM must run before AKT2MAT, so that the undo copy holds the state
                            // without the new shape.
                            REM();
                            Gra.AKT2MAT(Pole.MAT_Akt);
                        }/*END*/
                        if (Pole.bBoun == true)
                        {
                            REM();
                            Gra.AKT2OKR(Pole.OKR_Akt);
                        }/*END*/
                        if (Pole.bEner == true)
                        {
                            REM();
                            Gra.AKT2ZDR(Pole.ZDR_Akt);
                        }/*END*/
                        // Clears the pending-shape marks once the shape is committed.
                        Gra.AKTBool(false);
                    }/*END*/
                    // In the result view, the second left click closes the selection and opens the
                    // info dialog that matches the clicked cell.
                    if (Vystup == true)
                    {
                        Select_Info(Gra.MysDown.Y, Gra.MysDown.X);
                        xPic.Refresh();
                    }/*END*/
                }/*END*/
            }/*END*/
            if (e.Button == MouseButtons.Right)
            {
                if (Klik == false)
                {
                    Klik = true;
                }/*END*/
                else
                {
                    Klik = false;
                    {
                        if (Pole.bDraw == true)
                        {
                            REM();
                            // Writing index 0 clears the marked cells from the active layer.
                            Gra.AKT2MAT(0);
                        }/*END*/
                        if (Pole.bBoun == true)
                        {
                            REM();
                            Gra.AKT2OKR(0);
                        }/*END*/
                        if (Pole.bEner == true)
                        {
                            REM();
                            Gra.AKT2ZDR(0);
                        }/*END*/
                        Gra.AKTBool(false);
                    }/*END*/
                }/*END*/
            }/*END*/
            // In the result view a right click also opens the condition and source summaries for
            // the clicked cell and disarms the click, so right clicks never start a shape there.
            if (e.Button == MouseButtons.Right && Vystup == true)
            {
                Info_OKR(Gra.MysDown.Y, Gra.MysDown.X);
                Info_ZDR(Gra.MysDown.Y, Gra.MysDown.X);
                Klik = false;
            }
            // Runs after the click handling above. A left click in entry mode on a cell that
            // already holds an item of the active layer selects that item in the catalogue and
            // disarms the click. On a first click this keeps a shape from starting on an occupied
            // cell. On a second click it happens after the new shape has been committed.
            if ((Pole.bDraw == true)&&(Pole.MAT[0, Gra.MysDown.Y, Gra.MysDown.X] != 0)
            && (e.Button == MouseButtons.Left) && (Vystup == false))
            {
                // Vybrat z DB
                Kat.Katalog_Select(Pole.MAT[0, Gra.MysDown.Y, Gra.MysDown.X]);
                Klik = false;
            }/*END*/
            if (Pole.bBoun == true && Pole.OKR[0, Gra.MysDown.Y, Gra.MysDown.X] != 0
            && e.Button == MouseButtons.Left && Vystup == false)
            {
                Kat.Katalog_Select(Pole.OKR[0, Gra.MysDown.Y, Gra.MysDown.X]);
                Klik = false;
            }/*END*/
            if (Pole.bEner == true && Pole.ZDR[0, Gra.MysDown.Y, Gra.MysDown.X] != 0
            && e.Button == MouseButtons.Left && Vystup == false)
            {
                Kat.Katalog_Select(Pole.ZDR[0, Gra.MysDown.Y, Gra.MysDown.X]);
                Klik = false;
            }/*END*/
        }/*END Okna.OnMouseDown*/

        /// <summary>
        /// Takes focus on hover so key presses reach the canvas, updates the status bar and records
        /// the cell under the cursor. It pans while the middle button is held and, while a click is
        /// armed, lets the current tool redraw its preview.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!xPic.Focused) { xPic.Focus(); }
            Popisky(e.X, e.Y);
            Gra.MysMove = Gra.ColRow(e.X, e.Y);
            Gra.MouseMove = Gra.ColRow(e.X, e.Y);
            if (Posun == true) { Gra.Posun_Mys(); xPic.Refresh(); }
            if (Klik == true)
            {
                // Tool 0, the rectangle, and any unknown code fall to ToolRect. Codes 1–4 match
                // the F2–F5 menu items.
                switch (Pole.Tool)
                {
                    case 1: Gra.ToolRam(); break;
                    case 2: Gra.ToolLine(); break;
                    case 3: Gra.ToolFill(); break;
                    case 4: Gra.ToolRead(); break;
                    default: Gra.ToolRect(); break;
                }
                xPic.Refresh();
            }/*END*/
        }/*END Okna.OnMouseMove*/

        /// <summary>
        /// Records the release cell and ends panning. The last Posun_Mys applies the final offset
        /// before Posun is cleared.
        /// </summary>
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (!xPic.Focused) { xPic.Focus(); }
            Gra.MysUp = Gra.ColRow(e.X, e.Y);
            if (Posun == true) { Gra.Posun_Mys(); }
            Posun = false;
            xPic.Refresh();
        }/*END Okna.OnMouseUp*/
        #endregion

        #region událost XFORM - Menu
        /// <summary>
        /// Creates every menu item, sets texts, shortcuts and initial checks, nests the items,
        /// wires the click handlers and attaches the menu to the form. Rastr, Databáze and
        /// Zobrazení are submenus of Úpravy, and the other top-level menus hold their items
        /// directly. The initial checks mirror the start state: rectangle tool, geometry view and
        /// all four overlays on.
        /// </summary>
        private void xForm_MainMenu()//Horní lišta Window
        {

            //Inicializace
            xMenu = new MainMenu();
            mSoubor = new MenuItem();
            mNovy = new MenuItem();
            mOpen = new MenuItem();
            mSave = new MenuItem();
            mSaAs = new MenuItem();
            m0011 = new MenuItem();
            mExpo = new MenuItem();
            mCSN = new MenuItem();
            m0012 = new MenuItem();
            mZavri = new MenuItem();
            mUpravy = new MenuItem();
            mBack = new MenuItem();
            mRepe = new MenuItem();
            m0021 = new MenuItem();
            m0022 = new MenuItem();
            mZmen = new MenuItem();
            mSit = new MenuItem();
            mRozm = new MenuItem();
            mHust = new MenuItem();
            mData = new MenuItem();
            mKat = new MenuItem();
            m0111 = new MenuItem();
            mLoad = new MenuItem();
            mImpo = new MenuItem();
            mDele = new MenuItem();
            mNastav = new MenuItem();
            mSip = new MenuItem();
            mTeX = new MenuItem();
            mCol = new MenuItem();
            mTep = new MenuItem();
            mNastroj = new MenuItem();
            mRec = new MenuItem();
            mRam = new MenuItem();
            mLine = new MenuItem();
            mFill = new MenuItem();
            m0031 = new MenuItem();
            mRead = new MenuItem();
            mVypocet = new MenuItem();
            mINFO = new MenuItem();
            m0041 = new MenuItem();
            mSol = new MenuItem();
            mPls = new MenuItem();
            mAUT = new MenuItem();
            m0042 = new MenuItem();
            mNeS = new MenuItem();
            mNoS = new MenuItem();
            mZobraz = new MenuItem();
            mEntry = new MenuItem();
            mSolu = new MenuItem();
            m0051 = new MenuItem();
            mNET = new MenuItem();
            mOKR = new MenuItem();
            mZDR = new MenuItem();
            mTOK = new MenuItem();
            mAbout = new MenuItem();
            mAuto = new MenuItem();

            //Nastavení
            mSoubor.Text = "&Soubor";
            mNovy.Text = "&Nový";
            mOpen.Text = "&Otevřít...";
            mSave.Text = "&Uložit";
            mSaAs.Text = "&Uložit jako...";
            // An item whose text is "-" is drawn as a separator line.
            m0011.Text = "-";
            mExpo.Text = "&Export *.bmp";
            mCSN.Text = "&Protokol ČSN";
            m0012.Text = "-";
            mZavri.Text = "&Zavřít";
            // Only a few items carry shortcuts: Ctrl+N, Ctrl+O and Ctrl+S here, F1–F5 for the
            // tools and F9/F10 for the two views.
            mNovy.Shortcut = Shortcut.CtrlN;
            mOpen.Shortcut = Shortcut.CtrlO;
            mSave.Shortcut = Shortcut.CtrlS;
            //---
            mUpravy.Text = "&Úpravy";
            mBack.Text = "&Zpět";
            mRepe.Text = "&Opakovat";
            m0021.Text = "-";
            mZmen.Text = "&Zaměnit";
            m0022.Text = "-";
            mSit.Text = "Rastr";
            mRozm.Text = "Změnit &rozměr sítě rastru";
            mHust.Text = "Změnit &hustotu rastru";
            mData.Text = "Databáze";
            mKat.Text = "&Katalog databáze";
            m0111.Text = "-";
            mLoad.Text = "&Načíst výchozí databázi";
            mImpo.Text = "&Přidat databázi *.cla";
            mDele.Text = "&Smazat aktuální databázi";
            mNastav.Text = "&Zobrazení";
            mSip.Text = "Velikost &šipky tepelného toku";
            mTeX.Text = "Velikost &písma ve stupnici barev";
            mCol.Text = "Rozsah &barev v teplotním poli";
            mTep.Text = "Rozsah &teplot ve stupnici barev";
            //-
            mNastroj.Text = "&Nástroje";
            mRec.Text = "&Obdélník";
            mRam.Text = "&Rámeček";
            mLine.Text = "&Čára";
            mFill.Text = "&Plechovka";
            m0031.Text = "-";
            mRead.Text = "Pouz&e pro čtení";
            // F1–F5 select tool codes 0–4 through aRec to aRead.
            mRec.Shortcut = Shortcut.F1;
            mRam.Shortcut = Shortcut.F2;
            mLine.Shortcut = Shortcut.F3;
            mFill.Shortcut = Shortcut.F4;
            mRead.Shortcut = Shortcut.F5;
            //-
            mVypocet.Text = "&Výpočet";
            mINFO.Text = "&Informace o konstrukci";
            m0041.Text = "-";
            mSol.Text = "&Spustit výpočet";
            mPls.Text = "&Iterační výpočet";
            mAUT.Text = "&Výpočet ČSN";
            m0042.Text = "-";
            mNeS.Text = "&Nestacionární výpočet";
            mNoS.Text = "&Řízený nestacionární výpočet";
            //-
            mZobraz.Text = "&Zobrazit";
            mEntry.Text = "&Geometrii";
            mSolu.Text = "&Teplotní pole";
            m0051.Text = "-";
            mNET.Text = "Zobrazit &síť";
            mOKR.Text = "Zobrazit &okrajové podmínky";
            mZDR.Text = "Zobrazit &vnitřní zdroje";
            mTOK.Text = "Zobrazit &tepelné toky";
            mEntry.Shortcut = Shortcut.F9;
            mSolu.Shortcut = Shortcut.F10;
            mRec.Checked = true;
            mEntry.Checked = true;
            mNET.Checked = true;
            mOKR.Checked = true;
            mZDR.Checked = true;
            mTOK.Checked = true;
            //-
            mAbout.Text = "O &programu";
            mAuto.Text = "&Licence";

            //Add
            xMenu.MenuItems.Add(mSoubor);
            mSoubor.MenuItems.Add(mNovy);
            mSoubor.MenuItems.Add(mOpen);
            mSoubor.MenuItems.Add(mSave);
            mSoubor.MenuItems.Add(mSaAs);
            mSoubor.MenuItems.Add(m0011);
            mSoubor.MenuItems.Add(mExpo);
            mSoubor.MenuItems.Add(mCSN);
            mSoubor.MenuItems.Add(m0012);
            mSoubor.MenuItems.Add(mZavri);
            xMenu.MenuItems.Add(mUpravy);
            mUpravy.MenuItems.Add(mBack);
            mUpravy.MenuItems.Add(mRepe);
            mUpravy.MenuItems.Add(m0021);
            // Rastr is nested under Úpravy and holds the grid size and density items.
            mUpravy.MenuItems.Add(mSit);
            mSit.MenuItems.Add(mRozm);
            mSit.MenuItems.Add(mHust);
            mUpravy.MenuItems.Add(mData);
            mData.MenuItems.Add(mKat);
            mData.MenuItems.Add(m0111);
            mData.MenuItems.Add(mLoad);
            mData.MenuItems.Add(mImpo);
            mData.MenuItems.Add(mDele);
            mUpravy.MenuItems.Add(mNastav);
            mNastav.MenuItems.Add(mSip);
            mNastav.MenuItems.Add(mTeX);
            mNastav.MenuItems.Add(mCol);
            mNastav.MenuItems.Add(mTep);
            mUpravy.MenuItems.Add(m0022);
            mUpravy.MenuItems.Add(mZmen);
            xMenu.MenuItems.Add(mNastroj);
            mNastroj.MenuItems.Add(mRec);
            mNastroj.MenuItems.Add(mRam);
            mNastroj.MenuItems.Add(mLine);
            mNastroj.MenuItems.Add(mFill);
            mNastroj.MenuItems.Add(m0031);
            mNastroj.MenuItems.Add(mRead);
            xMenu.MenuItems.Add(mVypocet);
            mVypocet.MenuItems.Add(mINFO);
            mVypocet.MenuItems.Add(m0041);
            mVypocet.MenuItems.Add(mSol);
            mVypocet.MenuItems.Add(mPls);
            mVypocet.MenuItems.Add(mAUT);
            mVypocet.MenuItems.Add(m0042);
            mVypocet.MenuItems.Add(mNeS);
            mVypocet.MenuItems.Add(mNoS);
            xMenu.MenuItems.Add(mZobraz);
            mZobraz.MenuItems.Add(mEntry);
            mZobraz.MenuItems.Add(mSolu);
            mZobraz.MenuItems.Add(m0051);
            mZobraz.MenuItems.Add(mNET);
            mZobraz.MenuItems.Add(mOKR);
            mZobraz.MenuItems.Add(mZDR);
            mZobraz.MenuItems.Add(mTOK);
            xMenu.MenuItems.Add(mAbout);
            mAbout.MenuItems.Add(mAuto);

            //Události
            mNovy.Click += new System.EventHandler(aNovy);
            mOpen.Click += new System.EventHandler(aOpen);
            mSave.Click += new System.EventHandler(aSave);
            mSaAs.Click += new System.EventHandler(aSaAs);
            mExpo.Click += new System.EventHandler(aExpo);
            mCSN.Click += new System.EventHandler(aCSN);
            mZavri.Click += new System.EventHandler(aZavri);
            //-
            mBack.Click += new System.EventHandler(aBack);
            mRepe.Click += new System.EventHandler(aRepe);
            mZmen.Click += new System.EventHandler(aZmen);
            mRozm.Click += new System.EventHandler(aRozm);
            mHust.Click += new System.EventHandler(aHust);
            mKat.Click += new System.EventHandler(aKat);
            mLoad.Click += new System.EventHandler(aLoad);
            mImpo.Click += new System.EventHandler(aImpo);
            mDele.Click += new System.EventHandler(aDele);
            mSip.Click += new System.EventHandler(aSip);
            mTeX.Click += new System.EventHandler(aTeX);
            mCol.Click += new System.EventHandler(aCol);
            mTep.Click += new System.EventHandler(aTep);
            //-
            mRec.Click += new System.EventHandler(aRec);
            mRam.Click += new System.EventHandler(aRam);
            mLine.Click += new System.EventHandler(aLine);
            mFill.Click += new System.EventHandler(aFill);
            mRead.Click += new System.EventHandler(aRead);
            //-
            mINFO.Click += new System.EventHandler(aINFO);
            mSol.Click += new System.EventHandler(aSol);
            mPls.Click += new System.EventHandler(aPls);
            mAUT.Click += new System.EventHandler(aAUT);
            mNeS.Click += new System.EventHandler(aNeS);
            mNoS.Click += new System.EventHandler(aNoS);
            //-
            mEntry.Click += new System.EventHandler(aEntry);
            mSolu.Click += new System.EventHandler(aSolu);
            mNET.Click += new System.EventHandler(aNET);
            mOKR.Click += new System.EventHandler(aOKR);
            mZDR.Click += new System.EventHandler(aZDR);
            mTOK.Click += new System.EventHandler(aTOK);
            //-
            mAuto.Click += new System.EventHandler(aAuto);

            //
            xForm.Menu = xMenu;
        }/*END Okna.xForm_MainMenu*/
        #endregion

        #region MENU události
        private void aNovy(object sender, EventArgs e) { CA.TForm_Forms_New(); }
        private void aOpen(object sender, EventArgs e) { CA.TForm_Forms_Open(); }
        /// <summary>
        /// Both save paths refresh the title from Pole.SouborName after saving.
        /// </summary>
        private void aSave(object sender, EventArgs e) { Pole.Projekt_Save(false); xForm.Text = Pole.SouborName; }
        private void aSaAs(object sender, EventArgs e) { Pole.Projekt_Save(true); xForm.Text = Pole.SouborName; }
        private void aExpo(object sender, EventArgs e) { Pole.Picture_Save(); }
        /// <summary>
        /// If the geometry view is active, the result view is switched on first, so the report is
        /// built from the result state. SaveHTML then asks for the file name.
        /// </summary>
        private void aCSN(object sender, EventArgs e) { if (mEntry.Checked == true) { Solution(); mEntry.Checked = false; mSolu.Checked = true; } SaveHTML(); }
        private void aZavri(object sender, EventArgs e) { xForm.Close(); }
        /// <summary>
        /// Undo and redo both repaint at once. The Backspace key reaches BACK as well.
        /// </summary>
        private void aBack(object sender, EventArgs e) { BACK(); xPic.Refresh(); }
        private void aRepe(object sender, EventArgs e) { REPEAT(); xPic.Refresh(); }

        /// <summary>
        /// Opens the replace dialog, which edits Pole directly, then repaints.
        /// </summary>
        private void aZmen(object sender, EventArgs e)
        {
            Dialogy NovyDlg = new Dialogy();
            NovyDlg.Zmeny(Pole);
            NovyDlg = null;
            xPic.Refresh();
        }/*END Okna.aZmen*/

        /// <summary>
        /// The cell size is offered in micrometres: metres rounded to 6 decimals times 1,000,000,
        /// so 0.0125 m becomes 12500. A (0, 0) result means cancel. Any other result is divided
        /// back into metres and the catalogue is refreshed.
        /// </summary>
        private void aRozm(object sender, EventArgs e)//Změna rozměru rastru/buněk
        {
            Point NvMm = new Point((int)(Math.Round(Pole.MetrY, 6) * 1000000), (int)(Math.Round(Pole.MetrX, 6) * 1000000));
            Dialogy NovyDlg = new Dialogy();
            NvMm = NovyDlg.SetFloat("Nastavení rozměru rastru", "Rozměr rastru ve směru Y[mm]",
                "Rozměr rastru ve směru X[mm]", 1000, NvMm, new decimal(999999), false);
            if (NvMm != new Point(0, 0))
            {
                float sx = NvMm.X;
                float sy = NvMm.Y;
                Pole.MetrX = sx / 1000000;
                Pole.MetrY = sy / 1000000;
                Kat.Katalog_Refresh();
            }/*END*/
        }/*END Okna.aRozm*/

        /// <summary>
        /// Refines the grid after a yes/no warning, because RozMesh does not go through the undo
        /// layers. The defaults are 2 × 2 and the dialog maximum is 9. A (0, 0) result means
        /// cancel.
        /// </summary>
        private void aHust(object sender, EventArgs e)//Změnit hustotu
        {
            DialogResult nRes = MessageBox.Show("Při použití funkce nebude možný krok zpět.\nChcete pokračovat?",
    "Calculation Area", MessageBoxButtons.YesNo);
            if (nRes == DialogResult.Yes)
            {
                Point NvMm = new Point(2, 2);
                Dialogy NovyDlg = new Dialogy();
                NvMm = NovyDlg.SetFloat("Nastavení hustoty rastru", "Hustota rastru ve směru Y[mm]",
                    "Hustota rastru ve směru X[mm]", 1, NvMm, new decimal(9), false);
                if (NvMm != new Point(0, 0))
                {
                    Gra.RozMesh(NvMm.X, NvMm.Y);
                    Kat.Katalog_Refresh();
                }/*END*/
            }/*END*/
        }/*END Okna.aHust*/

        /// <summary>
        /// The catalogue dialog edits Pole. The panel and canvas are refreshed so renamed or
        /// recoloured entries show.
        /// </summary>
        private void aKat(object sender, EventArgs e)
        {
            Dialogy NovyDlg = new Dialogy();
            NovyDlg.KatMat(Pole);
            NovyDlg = null;
            Kat.Katalog_Refresh();
            xPic.Refresh();
        }/*END Okna.aKat*/

        /// <summary>
        /// Loads the default catalogue into Pole, then repaints and refreshes the panel.
        /// </summary>
        private void aLoad(object sender, EventArgs e)
        {
            Pole.Database_Load();
            xPic.Refresh();
            Kat.Katalog_Refresh();
        }/*END Okna.aLoad*/

        /// <summary>
        /// Adds a catalogue file to Pole, then repaints and refreshes the panel.
        /// </summary>
        private void aImpo(object sender, EventArgs e)
        {
            Pole.Database_Import();
            xPic.Refresh();
            Kat.Katalog_Refresh();
        }/*END Okna.aImpo*/

        /// <summary>
        /// Only a Yes clears the catalogue, but the canvas and panel are refreshed either way.
        /// </summary>
        private void aDele(object sender, EventArgs e)
        {
            DialogResult dRes = MessageBox.Show("Chcete smazat aktuální databázi?\n(Kresba do načtení nové databáze zmizí!)",
    "Calculation Area", MessageBoxButtons.YesNo);
            if (dRes == DialogResult.Yes)
            {
                Pole.KAT_Null();
            }/*END*/
            xPic.Refresh();
            Kat.Katalog_Refresh();
        }/*END Okna.aDele*/

        /// <summary>
        /// Pole asks for the scale text setting itself, and the canvas repaints.
        /// </summary>
        private void aTeX(object sender, EventArgs e)
        {
            this.Pole.TepSkalaText();
            xPic.Refresh();
        }/*END Okna.aTeX*/

        /// <summary>
        /// The arrow size is asked for in a number dialog and stored truncated to int.
        /// </summary>
        private void aSip(object sender, EventArgs e)
        {
            Dialogy NovyDlg = new Dialogy();
            Pole.TokySize = (int)NovyDlg.Float("Velikost šipky tepelného toku", Pole.TokySize,
                1, 999, 0, 1, "Calculation Area");
            xPic.Refresh();
        }/*END Okna.aSip*/

        /// <summary>
        /// Pole asks for the number of colours, and the canvas repaints.
        /// </summary>
        private void aCol(object sender, EventArgs e)
        {
            Pole.TepBarev();
            xPic.Refresh();
        }/*END Okna.aCol*/

        /// <summary>
        /// Pole asks for the scale temperature range, and the canvas repaints.
        /// </summary>
        private void aTep(object sender, EventArgs e)
        {
            Pole.TepSkala();
            xPic.Refresh();
        }/*END Okna.aTep*/

        /// <summary>
        /// Ignored in the result view, so the read tool set by Solution stays in place. Tool 0 is
        /// the rectangle, and the menu checks and the tool label in the catalogue panel are kept in
        /// step.
        /// </summary>
        private void aRec(object sender, EventArgs e)
        {
            if (Vystup == false)
            {
                Pole.Tool = 0;
                mRec.Checked = true;
                mRam.Checked = false;
                mLine.Checked = false;
                mFill.Checked = false;
                mRead.Checked = false;
                Kat.R0.Text = "F1 - Obdélník";
            }/*END*/
        }/*END Okna.aRec*/

        /// <summary>
        /// Tool code 1, with the same guard and check handling as aRec.
        /// </summary>
        private void aRam(object sender, EventArgs e)
        {
            if (Vystup == false)
            {
                Pole.Tool = 1;
                mRec.Checked = false;
                mRam.Checked = true;
                mLine.Checked = false;
                mFill.Checked = false;
                mRead.Checked = false;
                Kat.R0.Text = "F2 - Rámeček";
            }/*END*/
        }/*END Okna.aRam*/

        /// <summary>
        /// Tool code 2, with the same guard and check handling as aRec.
        /// </summary>
        private void aLine(object sender, EventArgs e)
        {
            if (Vystup == false)
            {
                Pole.Tool = 2;
                mRec.Checked = false;
                mRam.Checked = false;
                mLine.Checked = true;
                mFill.Checked = false;
                mRead.Checked = false;
                Kat.R0.Text = "F3 - Čára";
            }/*END*/
        }/*END Okna.aLine*/

        /// <summary>
        /// Tool code 3, with the same guard and check handling as aRec.
        /// </summary>
        private void aFill(object sender, EventArgs e)
        {
            if (Vystup == false)
            {
                Pole.Tool = 3;
                mRec.Checked = false;
                mRam.Checked = false;
                mLine.Checked = false;
                mFill.Checked = true;
                mRead.Checked = false;
                Kat.R0.Text = "F4 - Plechovka";
            }/*END*/
        }/*END Okna.aFill*/

        /// <summary>
        /// Tool code 4, with the same guard and check handling as aRec. This is also the tool
        /// Solution and Solution1 force.
        /// </summary>
        private void aRead(object sender, EventArgs e)
        {
            if (Vystup == false)
            {
                Pole.Tool = 4;
                mRec.Checked = false;
                mRam.Checked = false;
                mLine.Checked = false;
                mFill.Checked = false;
                mRead.Checked = true;
                Kat.R0.Text = "F5 - Pouze pro čtení";
            }/*END*/
        }/*END Okna.aRead*/

        /// <summary>
        /// Opens the flow and count summary for the current field.
        /// </summary>
        private void aINFO(object sender, EventArgs e) { TepToky(); }
        /// <summary>
        /// After every solver entry the view checks move to Teplotní pole. The solver methods
        /// switch the display themselves.
        /// </summary>
        private void aSol(object sender, EventArgs e) { Solve(false); mEntry.Checked = false; mSolu.Checked = true; }
        private void aPls(object sender, EventArgs e) { Nesta(); mEntry.Checked = false; mSolu.Checked = true; }
        /// <summary>
        /// Solve(true) continues into the automatic refinement loop in AutomatVYP.
        /// </summary>
        private void aAUT(object sender, EventArgs e) { Solve(true); mEntry.Checked = false; mSolu.Checked = true; }
        private void aNeS(object sender, EventArgs e) { NonStac(); mEntry.Checked = false; mSolu.Checked = true; }
        private void aNoS(object sender, EventArgs e) { NewNonStac(); mEntry.Checked = false; mSolu.Checked = true; }

        /// <summary>
        /// The toggle pattern shared by aNET, aOKR, aZDR and aTOK: flip the flag, mirror it in the
        /// menu check, repaint.
        /// </summary>
        private void aNET(object sender, EventArgs e)
        {
            if (DrNET == true)
            { DrNET = false; mNET.Checked = false; }
            else
            { DrNET = true; mNET.Checked = true; }
            xPic.Refresh();
        }/*END Okna.aNET*/

        private void aOKR(object sender, EventArgs e)
        {
            if (DrOKR == true)
            { DrOKR = false; mOKR.Checked = false; }
            else
            { DrOKR = true; mOKR.Checked = true; }
            xPic.Refresh();
        }/*END Okna.aOKR*/

        private void aZDR(object sender, EventArgs e)
        {
            if (DrZDR == true)
            { DrZDR = false; mZDR.Checked = false; }
            else
            { DrZDR = true; mZDR.Checked = true; }
            xPic.Refresh();
        }/*END Okna.aZDR*/

        private void aTOK(object sender, EventArgs e)
        {
            if (DrTOK == true)
            { DrTOK = false; mTOK.Checked = false; }
            else
            { DrTOK = true; mTOK.Checked = true; }
            xPic.Refresh();
        }/*END Okna.aTOK*/

        /// <summary>
        /// Solu_1 runs first so that a flow field on display is swapped back to temperatures before
        /// the geometry view returns.
        /// </summary>
        private void aEntry(object sender, EventArgs e)
        {
            Solu_1();
            Entry();
            mEntry.Checked = true;
            mSolu.Checked = false;
        }/*END Okna.aEntry*/

        /// <summary>
        /// Solu_1 first, so the result view shows temperatures even if flows were on screen.
        /// </summary>
        private void aSolu(object sender, EventArgs e)
        {
            Solu_1();
            Solution();
            mEntry.Checked = false;
            mSolu.Checked = true;
        }/*END Okna.aSolu*/

        /// <summary>
        /// Shows the flow field in the result view. Both view checks are cleared because it is
        /// neither of the two menu views.
        /// </summary>
        private void aSolu1(object sender, EventArgs e)
        {
            Solution1();
            mEntry.Checked = false;
            mSolu.Checked = false;
        }/*END Okna.aSolu1*/

        /// <summary>
        /// Opens Dialogy.Regi and repaints.
        /// </summary>
        private void aRekl(object sender, EventArgs e)
        {
            Dialogy NovyDlg = new Dialogy();
            NovyDlg.Regi();
            NovyDlg = null;
            xPic.Refresh();
        }/*END Okna.aRekl*/

        /// <summary>
        /// Opens Dialogy.Autor from the Licence item, then repaints.
        /// </summary>
        private void aAuto(object sender, EventArgs e)
        {
            Dialogy NovyDlg = new Dialogy();
            NovyDlg.Autor();
            NovyDlg = null;
            xPic.Refresh();
        }/*END Okna.aAuto*/
        #endregion

        #region FUNKCE e: Rem, Back, Repeat
        /// <summary>
        /// Pushes an undo step. Working from the top down, each layer takes the one below it: the
        /// oldest layer, rZ − 1, is lost, and layer 0 is copied to layer 1 while staying in place.
        /// Going top down means each layer is read before it is overwritten. Example: layers A, B,
        /// C become A, A, B, and the next edit changes only layer 0.
        /// </summary>
        private void REM()
        {
            for (int z = Pole.rZ - 1; z > 0; z--)
            {
                for (int r = 0; r < Pole.rY; r++)
                {
                    for (int c = 0; c < Pole.rX; c++)
                    {
                        Pole.MAT[z, r, c] = Pole.MAT[z - 1, r, c];
                        Pole.OKR[z, r, c] = Pole.OKR[z - 1, r, c];
                        Pole.ZDR[z, r, c] = Pole.ZDR[z - 1, r, c];
                    }/*END*/
                }/*END*/
            }/*END*/
        }/*END Okna.REM*/

        /// <summary>
        /// Undo as a rotation. Layer 0 is saved, every layer moves down by one, and the saved layer
        /// goes to the end. Example: A, B, C becomes B, C, A. Nothing is discarded, so REPEAT can
        /// rotate back, and repeated BACK calls cycle through all stored states.
        /// </summary>
        private void BACK()
        {
            byte[,] napm = new byte[Pole.rY, Pole.rX];
            byte[,] napo = new byte[Pole.rY, Pole.rX];
            byte[,] napz = new byte[Pole.rY, Pole.rX];

            for (int r = 0; r < Pole.rY; r++)
            {
                for (int c = 0; c < Pole.rX; c++)
                {
                    napm[r, c] = Pole.MAT[0, r, c];
                    napo[r, c] = Pole.OKR[0, r, c];
                    napz[r, c] = Pole.ZDR[0, r, c];
                }/*END*/
            }/*END*/
            // Runs from low to high, so each layer is read before it is overwritten.
            for (int z = 0; z < Pole.rZ - 1; z++)
            {
                for (int r = 0; r < Pole.rY; r++)
                {
                    for (int c = 0; c < Pole.rX; c++)
                    {
                        Pole.MAT[z, r, c] = Pole.MAT[z + 1, r, c];
                        Pole.OKR[z, r, c] = Pole.OKR[z + 1, r, c];
                        Pole.ZDR[z, r, c] = Pole.ZDR[z + 1, r, c];
                    }/*END*/
                }/*END*/
            }/*END*/
            for (int r = 0; r < Pole.rY; r++)
            {
                for (int c = 0; c < Pole.rX; c++)
                {
                    Pole.MAT[Pole.rZ - 1, r, c] = napm[r, c];
                    Pole.OKR[Pole.rZ - 1, r, c] = napo[r, c];
                    Pole.ZDR[Pole.rZ - 1, r, c] = napz[r, c];
                }/*END*/
            }/*END*/
            napm = null;
            napo = null;
            napz = null;
        }/*END Okna.BACK*/

        /// <summary>
        /// The inverse rotation of BACK: the last layer is saved, the layers shift up, and the
        /// saved layer lands in layer 0, so B, C, A becomes A, B, C. A REM after a BACK overwrites
        /// the rotated state, so the undone layout is no longer among the layers.
        /// </summary>
        private void REPEAT()
        {
            byte[,] napm = new byte[Pole.rY, Pole.rX];
            byte[,] napo = new byte[Pole.rY, Pole.rX];
            byte[,] napz = new byte[Pole.rY, Pole.rX];
            for (int r = 0; r < Pole.rY; r++)
            {
                for (int c = 0; c < Pole.rX; c++)
                {
                    napm[r, c] = Pole.MAT[Pole.rZ - 1, r, c];
                    napo[r, c] = Pole.OKR[Pole.rZ - 1, r, c];
                    napz[r, c] = Pole.ZDR[Pole.rZ - 1, r, c];
                }/*END*/
            }/*END*/
            for (int z = Pole.rZ - 1; z > 0; z--)
            {
                for (int r = 0; r < Pole.rY; r++)
                {
                    for (int c = 0; c < Pole.rX; c++)
                    {
                        Pole.MAT[z, r, c] = Pole.MAT[z - 1, r, c];
                        Pole.OKR[z, r, c] = Pole.OKR[z - 1, r, c];
                        Pole.ZDR[z, r, c] = Pole.ZDR[z - 1, r, c];
                    }/*END*/
                }/*END*/
            }/*END*/
            for (int r = 0; r < Pole.rY; r++)
            {
                for (int c = 0; c < Pole.rX; c++)
                {
                    Pole.MAT[0, r, c] = napm[r, c];
                    Pole.OKR[0, r, c] = napo[r, c];
                    Pole.ZDR[0, r, c] = napz[r, c];
                }/*END*/
            }/*END*/
        }/*END Okna.REPEAT*/
        #endregion

        #region FUNKCE e: Solver, Entry, Solution, Clear, Popisky
        /// <summary>
        /// Computes one arrow direction for each cell with a nonzero value and stores it as a byte
        /// in Pole.ANGLE. Each neighbour temperature is taken from, in order: the neighbour's own
        /// value; the neighbour condition's temperature when the neighbour has no value but a
        /// condition; or the cell's own value, which zeroes that component.
        /// </summary>
        private void SIPKY()//Vykreslení šípek tepelného toku
        {
            for (int r = 0; r < Pole.rY; r++)
            {
                for (int c = 0; c < Pole.rX; c++)
                {
                    if (Pole.TMP[r, c] != 0)
                    {
                        float Tn, Tp, Tf, Tml, Td;
                        Tn = Pole.TMP[r, c];
                        if (c > 0)
                        {
                            if (Pole.TMP[r, c - 1] != 0) { Tp = Pole.TMP[r, c - 1]; }
                            else { if (Pole.OKR[0, r, c - 1] != 0) { Tp = Pole.OKR_Teplota[Pole.OKR[0, r, c - 1]]; } else { Tp = Tn; }; }
                        }/*END*/
                        else { Tp = Tn; }
                        if (r > 0)
                        {
                            if (Pole.TMP[r - 1, c] != 0) { Tml = Pole.TMP[r - 1, c]; }
                            else { if (Pole.OKR[0, r - 1, c] != 0) { Tml = Pole.OKR_Teplota[Pole.OKR[0, r - 1, c]]; } else { Tml = Tn; }; }
                        }/*END*/
                        else { Tml = Tn; }
                        if (c < Pole.rX - 1)
                        {
                            if (Pole.TMP[r, c + 1] != 0) { Tf = Pole.TMP[r, c + 1]; }
                            else { if (Pole.OKR[0, r, c + 1] != 0) { Tf = Pole.OKR_Teplota[Pole.OKR[0, r, c + 1]]; } else { Tf = Tn; }; }
                        }/*END*/
                        else { Tf = Tn; }
                        if (r < Pole.rY - 1)
                        {
                            if (Pole.TMP[r + 1, c] != 0) { Td = Pole.TMP[r + 1, c]; }
                            else { if (Pole.OKR[0, r + 1, c] != 0) { Td = Pole.OKR_Teplota[Pole.OKR[0, r + 1, c]]; } else { Td = Tn; }; }
                        }/*END*/
                        else { Td = Tn; }
                        // dx is positive when the left neighbour is warmer, dy when the row below
                        // is warmer. Example: left 300, right 290, equal above and below give dx
                        // 10 and dy 0.
                        double dx = Tp - Tf;
                        double dy = Td - Tml;
                        // Fce.Angle turns the pair into an angle, and AngleToByte packs it into
                        // the byte grid.
                        Pole.ANGLE[r, c] = Fce.AngleToByte(Fce.Angle(dx, dy));
                    }/*END*/
                }/*END*/
            }/*END*/
        }/*END Okna.SIPKY*/

        /// <summary>
        /// Runs Plus with a temporary label docked at the bottom for its messages. Once the
        /// constructor returns, the summary dialog opens, the result view is shown, and the label
        /// is removed.
        /// </summary>
        private void Nesta()
        {
            Label niceLabel = new Label();
            niceLabel.Dock = DockStyle.Bottom;
            xForm.Controls.Add(niceLabel);
            // The label is made five text lines tall.
            niceLabel.Height = 5 * niceLabel.Font.Height;
            // The Err and Iter values go in as decimals. The final false is the only difference
            // from the automatic call in AutomatVYP.
            new Plus(Pole, niceLabel, Err.Value, Iter.Value, false);
            TepToky();
            Solution();
            niceLabel.Hide();
            niceLabel.Dispose();
        }/*END Okna.Nesta*/

        private void NonStac() { NewNonStac(); }//Starší název téhož výpočtu

        /// <summary>
        /// The NewNoS window runs modally on this Pole. When it closes, the last step's field is
        /// shown.
        /// </summary>
        private void NewNonStac()
        {
            new NewNoS(Pole);
            Solution();
        }/*END Okna.NewNonStac*/

        /// <summary>
        /// Hands two progress bars docked at the bottom to Solver and disposes them once its
        /// constructor returns. A manual run then shows the summary and the result view. An
        /// automatic run resets the refinement counters and enters AutomatVYP, which shows both
        /// only at the end.
        /// </summary>
        private void Solve(bool Automat)//Spuštění výpočtu
        {
            ProgressBar prgB1 = new ProgressBar();
            prgB1.Dock = DockStyle.Bottom;
            xForm.Controls.Add(prgB1);
            ProgressBar prgB2 = new ProgressBar();
            prgB2.Dock = DockStyle.Bottom;
            xForm.Controls.Add(prgB2);
            new Solver(Pole, prgB1, prgB2, Automat);
            prgB1.Dispose();
            prgB2.Dispose();
            if (Automat == false) { TepToky(); Solution(); }
            else { Pole.QN01 = 0; Pole.QN02 = 0; Pole.PocHU = 0; AutomatVYP(); }
        }/*END Okna.Solve*/

        /// <summary>
        /// This calls itself until |KritKonv| drops below 0.02. Each pass refines the mesh,
        /// alternating the X and Y directions through HustX, and solves again with Plus. The
        /// refinement also ends once the grid has more than the 1024 cells in a direction that
        /// Soubor > Nový allows; the report then shows the criterion as not met.
        /// </summary>
        private void AutomatVYP()
        {
            // QN01 keeps the previous total. QN02 takes the new total absolute flow from Toks(7).
            // Solve sets both to 0 before the first pass.
            Pole.QN01 = Pole.QN02;
            Pole.QN02 = Toks(7);
            if (Math.Abs(Pole.KritKonv) < 0.02f || Pole.rX > 1024 || Pole.rY > 1024) { TepToky(); Solution(); return; }
            // PocHU counts the refinement passes.
            Pole.PocHU++;
            if (Pole.HustX == true)
            {
                Pole.HustX = false;
                // Each pass refines by a factor of 2 along one direction only, chosen by the
                // current HustX, which is flipped for the next pass.
                Gra.RozMesh(2, 1);
                Kat.Katalog_Refresh();
            }/*END*/
            else
            {
                Pole.HustX = true;
                Gra.RozMesh(1, 2);
                Kat.Katalog_Refresh();
            }/*END*/
            Label niceLabel = new Label();
            niceLabel.Dock = DockStyle.Bottom;
            xForm.Controls.Add(niceLabel);
            niceLabel.Height = 5 * niceLabel.Font.Height;
            // true marks this as an automatic pass for Plus.
            new Plus(Pole, niceLabel, Err.Value, Iter.Value, true);
            niceLabel.Hide();
            niceLabel.Dispose();
            // The recursion depth equals the number of refinement passes.
            AutomatVYP();
        }/*END Okna.AutomatVYP*/

        /// <summary>
        /// The face flows come from TepTokAL, TepTokAP, TepTokAU and TepTokAD. Their signs are
        /// dropped before use.
        /// </summary>
        private double TokBunky(int row, int col)
        {
            double Tok = 0;
            // Cells without a source read entry 0 of ZDR_Vykon, so they use the face flows only
            // while that entry is 0.
            double vyk = Math.Abs(Pole.ZDR_Vykon[Pole.ZDR[0, row, col]]);
            double oa = Math.Abs(Gra.TepTokAL(row, col));
            double oc = Math.Abs(Gra.TepTokAP(row, col));
            double op = Math.Abs(Gra.TepTokAU(row, col));
            double oh = Math.Abs(Gra.TepTokAD(row, col));
            if (vyk != 0)
            {
                Tok = vyk;
            }/*END*/
            else
            {
                Tok = (oa + oc + op + oh) / 2;
            }/*END*/
            if (Tok == 0) { return 0; } else { return Fce.Kelvin + Tok; }
        }/*END Okna.TokBunky*/

        private void Solu_1()//Vrátí tepelná pole na hodnoty Tepoty
        {
            // This is the reverse of Toky_1. The saved temperature array goes back into Pole.TMP
            // once and is then released, so a later solve or mesh change is not overwritten by it.
            // The minimum and maximum are recomputed only if the view was showing flows. Clearing
            // PoleTOK makes the next Toky_1 call rebuild the flow field from the current
            // temperatures.
            if (PoleTMP != null) { Pole.TMP = PoleTMP; PoleTMP = null; }
            if (Fce.JEDN == " W/m") { Pole.TMP_MinMax(); }
            PoleTOK = null;
            // The unit label goes back to °C. TmpHStup and the status bar append this label to
            // displayed values.
            Fce.JEDN = "°C";
        }/*END Okna.Solu_1*/

        /// <summary>
        /// Puts the cell-flow field on display, building it only once between two Solu_1 calls.
        /// </summary>
        private void Toky_1()//Z hodnot of Temperatures udělá hodnoty Toků
        {
            if (PoleTOK == null)
            {
                // Keeping the reference lets Solu_1 put the very same temperature array back.
                PoleTMP = Pole.TMP;
                PoleTOK = new float[Pole.rY, Pole.rX];
                for (int r = 0; r < Pole.rY; r++)
                {
                    for (int c = 0; c < Pole.rX; c++)
                    {
                        // A cell with a nonzero source power shows that power. Any other cell
                        // shows half the sum of the absolute flows through its four faces. The
                        // value is stored offset by Fce.Kelvin so the shared Kelvin-to-Celsius display
                        // subtracts it back. For example, face flows of 3, 1, 2 and 0 give 3,
                        // stored as 276.15. A cell with zero flow stays 0 and is treated as empty.
                        PoleTOK[r, c] = (float)TokBunky(r, c);
                    }/*END*/
                }/*END*/
                // Pole.TMP must hold the flow field while TMP_MinMax runs, so the colour range
                // fits the flows. The cached path skips this step and keeps the range from the
                // last build.
                Pole.TMP = PoleTOK;
                Pole.TMP_MinMax();
            }/*END*/
            Pole.TMP = PoleTOK;
            Fce.JEDN = " W/m";
        }/*END Okna.Toky_1*/

        /// <summary>
        /// Result view of the flow field. It swaps in the flows, forces the read tool, recomputes
        /// the range, darkens the background, hides the catalogue, sets Vystup and repaints.
        /// </summary>
        private void Solution1()
        {
            Toky_1();
            Kat.R0.Text = "F5 - Pouze pro čtení";
            Pole.Tool = 4;
            mRec.Checked = false;
            mRam.Checked = false;
            mLine.Checked = false;
            mFill.Checked = false;
            mRead.Checked = true;
            Pole.TMP_MinMax();
            xPic.BackColor = System.Drawing.Color.Black;
            xSplit.BackColor = System.Drawing.Color.Black;
            Kat.Katalog_Hide();
            Vystup = true;
            xPic.Refresh();
        }/*END Okna.Solution1*/

        /// <summary>
        /// Result view of Pole.TMP. It forces the read tool, recomputes the arrows only when they
        /// are shown, recomputes the range, sets a black background, hides the catalogue, sets
        /// Vystup and repaints.
        /// </summary>
        private void Solution()//Zobrazi vysledky
        {
            Kat.R0.Text = "F5 - Pouze pro čtení";
            Pole.Tool = 4;
            mRec.Checked = false;
            mRam.Checked = false;
            mLine.Checked = false;
            mFill.Checked = false;
            mRead.Checked = true;
            // Arrow directions are refreshed only while flows are shown. Turning DrTOK on later
            // shows the angles from the last time this ran.
            if (DrTOK == true) { SIPKY(); }
            Pole.TMP_MinMax();
            xPic.BackColor = System.Drawing.Color.Black;
            xSplit.BackColor = System.Drawing.Color.Black;
            Kat.Katalog_Hide();
            Vystup = true;
            xPic.Refresh();
        }/*END Okna.Solution*/

        /// <summary>
        /// Back to geometry editing: rectangle tool, white background, splitter matching the panel,
        /// catalogue shown and Vystup cleared.
        /// </summary>
        private void Entry()//Zobrazi geometrii
        {
            Kat.R0.Text = "F1 - Obdélník";
            Pole.Tool = 0;
            mRec.Checked = true;
            mRam.Checked = false;
            mLine.Checked = false;
            mFill.Checked = false;
            mRead.Checked = false;
            xPic.BackColor = System.Drawing.Color.White;
            xSplit.BackColor = xPanel.BackColor;
            Kat.Katalog_Show();
            Vystup = false;
            xPic.Refresh();
        }/*END Okna.Entry*/

        /// <summary>
        /// Euclidean length, so (3, 4) gives 5.
        /// </summary>
        private float Pyt(float dX, float dY)
        {
            return (float)(Math.Pow((dX * dX + dY * dY), 0.5));
        }/*END Okna.Pyt*/

        /// <summary>
        /// Fills the status bar for the cursor position, and panel 0 always shows the fractional
        /// row and column. With no click armed, panel 1 shows the stored value plus an interpolated
        /// one, and panels 2–5 describe the cell's source, condition or material, in that order of
        /// precedence. With a click armed, panels 1–5 describe the pending shape: its size in
        /// cells, the active item name, its size in millimetres and its area.
        /// </summary>
        private void Popisky(int sX, int sY)
        {
            Point kde1;
            PointF kde2;
            float dx, dy;
            {
                kde1 = Gra.ColRow(sX, sY);
                kde2 = Gra.ColRow((float)sX, (float)sY);
                // Offset of the cursor from the cell centre in cell units, each within −0.5 to
                // 0.5. Example: position (3.8, 2.25) inside cell (3, 2) gives dx 0.3 and dy −0.25.
                dx = kde2.X - kde1.X - 0.5f;
                dy = kde2.Y - kde1.Y - 0.5f;
                xBar.Panels[0].Text = "Řádek " + kde2.Y.ToString("F2") + "/Sloupec " + kde2.X.ToString("F2");
            }/*END*/

            // Material, condition and source indices of the cell under the cursor.
            byte vyp = Pole.MAT[0, kde1.Y, kde1.X];
            byte stb = Pole.OKR[0, kde1.Y, kde1.X];
            byte zdr = Pole.ZDR[0, kde1.Y, kde1.X];
            if (Klik == false)
            {
                float lam0, tem0, wat, temS, lamS, temO, alfO;
                byte des;
                lam0 = Pole.MAT_Lambda[vyp];
                tem0 = Pole.TMP[kde1.Y, kde1.X];
                // Conductivity divided by the cursor's distance in metres from the cell centre. It
                // weighs this cell against a neighbour condition's alpha below.
                wat = lam0 / Pyt(dx * Pole.MetrX, dy * Pole.MetrY);
                //Vlevo
                float tepL = 0, vahL = 0;
                if (kde1.X > 0)
                {/*PŘEVODNÍ KOEFICIENT*/
                    temS = Pole.TMP[kde1.Y, kde1.X - 1];
                    des = Pole.OKR[0, kde1.Y, kde1.X - 1];
                    temO = Pole.OKR_Teplota[des];
                    alfO = Pole.OKR_Alfa[des];
                    lamS = Pole.MAT_Lambda[Pole.MAT[0, kde1.Y, kde1.X - 1]];
                    // Conductivity-weighted mean of the neighbour and this cell. A neighbour with
                    // conductivity 0 gives exactly tem0, which is what the check below tests.
                    tepL = (lamS * temS + tem0 * lam0) / (lamS + lam0);
                    // Only in that case, and only next to a condition, the value becomes a blend
                    // of tem0 and the condition temperature weighted by wat and alpha. Example:
                    // wat 4, alpha 4, tem0 290 and condition 280 give 285.
                    if (tepL == tem0 & des != 0)
                    {/*OKRAJOVÁ PODMÍNKA PŘEVODNÍM KOEFICIENTEM*/
                        tepL = (wat * tem0 + alfO * temO) / (wat + alfO);
                    }/*END*/
                    // The weight is the inverse distance from the cursor to the middle of the left
                    // face at (−0.5, 0). At the cell centre this is 1/0.5 = 2.
                    vahL = 1 / Pyt(dx + 0.5f, dy);
                }/*END*/
                //Vlevo nahoře
                float tepLH = 0, vahLH = 0;
                if (kde1.X > 0 & kde1.Y > 0)
                {
                    temS = Pole.TMP[kde1.Y - 1, kde1.X - 1];
                    des = Pole.OKR[0, kde1.Y - 1, kde1.X - 1];
                    temO = Pole.OKR_Teplota[des];
                    alfO = Pole.OKR_Alfa[des];
                    lamS = Pole.MAT_Lambda[Pole.MAT[0, kde1.Y - 1, kde1.X - 1]];
                    tepLH = (lamS * temS + tem0 * lam0) / (lamS + lam0);
                    if (tepLH == tem0 & des != 0)
                    {/*OKRAJOVÁ PODMÍNKA PŘEVODNÍM KOEFICIENTEM*/
                        tepLH = (wat * tem0 + alfO * temO) / (wat + alfO);
                    }/*END*/
                    // The corner points sit at (±0.5, ±0.5). At the cell centre their weight is
                    // 1/0.707, about 1.41.
                    vahLH = 1 / Pyt(dx + 0.5f, dy + 0.5f);
                }/*END*/
                //Vlevo dole
                float tepLD = 0, vahLD = 0;
                if (kde1.X > 0 & kde1.Y < Pole.rY - 1)
                {
                    temS = Pole.TMP[kde1.Y + 1, kde1.X - 1];
                    des = Pole.OKR[0, kde1.Y + 1, kde1.X - 1];
                    temO = Pole.OKR_Teplota[des];
                    alfO = Pole.OKR_Alfa[des];
                    lamS = Pole.MAT_Lambda[Pole.MAT[0, kde1.Y + 1, kde1.X - 1]];
                    tepLD = (lamS * temS + tem0 * lam0) / (lamS + lam0);
                    if (tepLD == tem0 & des != 0)
                    {/*OKRAJOVÁ PODMÍNKA PŘEVODNÍM KOEFICIENTEM*/
                        tepLD = (wat * tem0 + alfO * temO) / (wat + alfO);
                    }/*END*/
                    vahLD = 1 / Pyt(dx + 0.5f, dy - 0.5f);
                }/*END*/
                //Vpravo
                float tepP = 0, vahP = 0;
                if (kde1.X < Pole.rX - 1)
                {
                    temS = Pole.TMP[kde1.Y, kde1.X + 1];
                    des = Pole.OKR[0, kde1.Y, kde1.X + 1];
                    temO = Pole.OKR_Teplota[des];
                    alfO = Pole.OKR_Alfa[des];
                    lamS = Pole.MAT_Lambda[Pole.MAT[0, kde1.Y, kde1.X + 1]];
                    tepP = (lamS * temS + tem0 * lam0) / (lamS + lam0);
                    if (tepP == tem0 & des != 0)
                    {/*OKRAJOVÁ PODMÍNKA PŘEVODNÍM KOEFICIENTEM*/
                        tepP = (wat * tem0 + alfO * temO) / (wat + alfO);
                    }/*END*/
                    vahP = 1 / Pyt(dx - 0.5f, dy);
                }/*END*/
                //Vpravo nahoře
                float tepPH = 0, vahPH = 0;
                if (kde1.X < Pole.rX - 1 & kde1.Y > 0)
                {
                    temS = Pole.TMP[kde1.Y - 1, kde1.X + 1];
                    des = Pole.OKR[0, kde1.Y - 1, kde1.X + 1];
                    temO = Pole.OKR_Teplota[des];
                    alfO = Pole.OKR_Alfa[des];
                    lamS = Pole.MAT_Lambda[Pole.MAT[0, kde1.Y - 1, kde1.X + 1]];
                    tepPH = (lamS * temS + tem0 * lam0) / (lamS + lam0);
                    if (tepPH == tem0 & des != 0)
                    {/*OKRAJOVÁ PODMÍNKA PŘEVODNÍM KOEFICIENTEM*/
                        tepPH = (wat * tem0 + alfO * temO) / (wat + alfO);
                    }/*END*/
                    vahPH = 1 / Pyt(dx - 0.5f, dy + 0.5f);
                }/*END*/
                //Vpravo dole
                float tepPD = 0, vahPD = 0;
                if (kde1.X < Pole.rX - 1 & kde1.Y < Pole.rY - 1)
                {
                    temS = Pole.TMP[kde1.Y + 1, kde1.X + 1];
                    des = Pole.OKR[0, kde1.Y + 1, kde1.X + 1];
                    temO = Pole.OKR_Teplota[des];
                    alfO = Pole.OKR_Alfa[des];
                    lamS = Pole.MAT_Lambda[Pole.MAT[0, kde1.Y + 1, kde1.X + 1]];
                    tepPD = (lamS * temS + tem0 * lam0) / (lamS + lam0);
                    if (tepPD == tem0 & des != 0)
                    {/*OKRAJOVÁ PODMÍNKA PŘEVODNÍM KOEFICIENTEM*/
                        tepPD = (wat * tem0 + alfO * temO) / (wat + alfO);
                    }/*END*/
                    vahPD = 1 / Pyt(dx - 0.5f, dy - 0.5f);
                }/*END*/
                //Nahoře
                float tepH = 0, vahH = 0;
                if (kde1.Y > 0)
                {
                    temS = Pole.TMP[kde1.Y - 1, kde1.X];
                    des = Pole.OKR[0, kde1.Y - 1, kde1.X];
                    temO = Pole.OKR_Teplota[des];
                    alfO = Pole.OKR_Alfa[des];
                    lamS = Pole.MAT_Lambda[Pole.MAT[0, kde1.Y - 1, kde1.X]];
                    tepH = (lamS * temS + tem0 * lam0) / (lamS + lam0);
                    if (tepH == tem0 & des != 0)
                    {/*OKRAJOVÁ PODMÍNKA PŘEVODNÍM KOEFICIENTEM*/
                        tepH = (wat * tem0 + alfO * temO) / (wat + alfO);
                    }/*END*/
                    vahH = 1 / Pyt(dx, dy + 0.5f);
                }/*END*/
                //Dole
                float tepD = 0, vahD = 0;
                if (kde1.Y < Pole.rY - 1)
                {
                    temS = Pole.TMP[kde1.Y + 1, kde1.X];
                    des = Pole.OKR[0, kde1.Y + 1, kde1.X];
                    temO = Pole.OKR_Teplota[des];
                    alfO = Pole.OKR_Alfa[des];
                    lamS = Pole.MAT_Lambda[Pole.MAT[0, kde1.Y + 1, kde1.X]];
                    tepD = (lamS * temS + tem0 * lam0) / (lamS + lam0);
                    if (tepD == tem0 & des != 0)
                    {/*OKRAJOVÁ PODMÍNKA PŘEVODNÍM KOEFICIENTEM*/
                        tepD = (wat * tem0 + alfO * temO) / (wat + alfO);
                    }/*END*/
                    vahD = 1 / Pyt(dx, dy - 0.5f);
                }/*END*/
                // Inverse-distance average of the eight face and corner values. Neighbours outside
                // the grid add 0 to both sums and drop out.
                float tep = (vahLH * tepLH + vahH * tepH + vahPH * tepPH + vahP * tepP + vahPD * tepPD + vahD * tepD + vahLD * tepLD + vahL * tepL)
                    / (vahLH + vahH + vahPH + vahP + vahPD + vahD + vahLD + vahL);
                {/*OBECNÉ ZOBRAZENÍ TEPLOT*/
                    // On a condition cell, panel 1 shows the condition temperature and, in
                    // brackets, the surface temperature T − flow/(QX · alpha) as in PoTep.
                    if (stb != 0)
                    {/*OKRAJOVÁ PODMÍNKA*/
                        // QX starts at 1 and is overwritten by Tok_OKR through the reference.
                        double QX = 1;
                        xBar.Panels[1].Text = " " + Fce.F_Tep(Pole.OKR_Teplota[stb]) + " (" + (Pole.OKR_Teplota[stb] - Gra.Tok_OKR(kde1.Y, kde1.X, ref QX) / (QX * Pole.OKR_Alfa[stb]) - Fce.Kelvin).ToString("F2") + ")";
                    }/*END*/
                    else
                    {/*TEPLOTNÍ POLE*/
                        // Otherwise the panel shows the stored and interpolated values, both
                        // shifted by Fce.Kelvin and labelled with Fce.JEDN, so in the flow view
                        // they read as flows.
                        xBar.Panels[1].Text = " " + (Pole.TMP[kde1.Y, kde1.X] - Fce.Kelvin).ToString("F3") + Fce.JEDN + " (" + (tep - Fce.Kelvin).ToString("F3") + Fce.JEDN + ")";
                    }/*END*/
                }/*END*/
                {/*POPISKY MIMO OKRAJOVÉ PODMÍNKY*/
                    // Source text takes precedence over condition text, and condition text over
                    // material text.
                    if (Pole.ZDR[0, kde1.Y, kde1.X] != 0)
                    {/*KOMENTÁŘE K VNITŘNÍM ZDROJŮM*/
                        xBar.Panels[2].Text = " " + Pole.ZDR_Nazev[Pole.ZDR[0, kde1.Y, kde1.X]];
                        xBar.Panels[3].Text = " " + Fce.F_Zdr(Pole.ZDR_Vykon[Pole.ZDR[0, kde1.Y, kde1.X]]);
                        xBar.Panels[4].Text = "";
                        xBar.Panels[5].Text = " " + Pole.ZDR_NeStac[Pole.ZDR[0, kde1.Y, kde1.X]];
                    }/*END*/
                    else
                    { if (Pole.OKR[0, kde1.Y, kde1.X] != 0)
                        {/*KOMENTÁŘE K OKRAJOVÉ PODMÍNCE*/
                            xBar.Panels[2].Text = " " + Pole.OKR_Nazev[Pole.OKR[0, kde1.Y, kde1.X]];
                            xBar.Panels[3].Text = " " + Fce.F_Tep(Pole.OKR_Teplota[Pole.OKR[0, kde1.Y, kde1.X]]);
                            xBar.Panels[4].Text = " " + Fce.F_Alf(Pole.OKR_Alfa[Pole.OKR[0, kde1.Y, kde1.X]]);
                            xBar.Panels[5].Text = " " + Pole.OKR_NeStac[Pole.OKR[0, kde1.Y, kde1.X]];
                        }/*END*/
                        else
                        {/*KOMENTÁŘE K MATERIÁLU*/
                            xBar.Panels[2].Text = " " + Pole.MAT_Nazev[vyp];
                            xBar.Panels[3].Text = " " + Fce.F_Lam(Pole.MAT_Lambda[vyp]);
                            xBar.Panels[4].Text = " " + Fce.F_Kap(Pole.MAT_TepKap[vyp]);
                            xBar.Panels[5].Text = " " + Fce.F_Hmo(Pole.MAT_Hmotnost[vyp]);
                        }/*END*/
                    }/*END*/
                }/*END*/
            }/*END*/
            else
            {
                // Summary of the pending shape: counts the marked AKT cells and finds their
                // bounding box.
                float cm = Pole.MetrX * Pole.MetrY;
                int st = 0;
                int minx = Pole.rX, maxx = 0, miny = Pole.rY, maxy = 0;
                for (int r = 0; r < Pole.rY; r++)
                {
                    for (int c = 0; c < Pole.rX; c++)
                    {
                        if (Pole.AKT[r, c] == true)
                        {
                            st = st + 1;
                            if (minx > c) { minx = c; }
                            if (maxx < c) { maxx = c; }
                            if (miny > r) { miny = r; }
                            if (maxy < r) { maxy = r; }
                        }/*END*/
                    }/*END*/
                }/*END*/
                // Adding 1 turns the last index into an exclusive bound, so the difference is a
                // count. Example: columns 4 to 6 give 3.
                maxx = maxx + 1;
                maxy = maxy + 1;
                xBar.Panels[1].Text = "Řádků " + (maxy - miny).ToString() + "/Sloupců " + (maxx - minx).ToString();
                // Name of the item a commit would write, taken from the active layer. If several
                // flags are set, the last one wins.
                if (Pole.bDraw == true) { xBar.Panels[2].Text = " " + Pole.MAT_Nazev[Pole.MAT_Akt]; }
                if (Pole.bBoun == true) { xBar.Panels[2].Text = " " + Pole.OKR_Nazev[Pole.OKR_Akt]; }
                if (Pole.bEner == true) { xBar.Panels[2].Text = " " + Pole.ZDR_Nazev[Pole.ZDR_Akt]; }
                xBar.Panels[3].Text = " Rozměr X = " + (1000 * (maxx - minx) * Pole.MetrX).ToString("# ##0.00") + " mm";
                xBar.Panels[4].Text = " Rozměr Y = " + (1000 * (maxy - miny) * Pole.MetrY).ToString("# ##0.00") + " mm";
                // The area is the number of marked cells times one cell area, so a shape that is
                // not rectangular reports its actual cell area.
                xBar.Panels[5].Text = " Plocha X·Y = " + (st * cm).ToString() + " m²";
            }/*END*/
        }/*END Okna.Popisky*/
        #endregion

        #region HTML Edit: Open Save Fill
        /// <summary>
        /// Asks for the target file, loads the template CalA.ini from the working directory, fills
        /// it, writes the HTML, and then writes the images into a sibling folder named after the
        /// file plus "_files". Example: "Protokol ČSN.htm" gives the folder "Protokol ČSN_files"
        /// and the link prefix "Protokol%20ČSN_files/". FillHTML runs before ExpGeo because it sets
        /// SumMOB and SumMZB, which the condition-image colours use.
        /// </summary>
        public void SaveHTML()
        {
            SaveFileDialog soubor = new SaveFileDialog();
            soubor.FileName = "Protokol ČSN";
            soubor.Filter = "HTML soubor (*.htm)|*.htm|Všechny soubory(*.*)|*.*";
            if (soubor.ShowDialog() == DialogResult.OK)
            {
                // The wait cursor covers the fill and the export, which rescan the grid many
                // times.
                xForm.Cursor = Cursors.WaitCursor;
                if (OpenHTML(Fce.PracovniAdresar + "\\CalA.ini") == true)
                {
                    FileInfo fi = new FileInfo(soubor.FileName);
                    string adres = Path.ChangeExtension(fi.FullName, null) + "_files";
                    System.IO.Directory.CreateDirectory(adres);
                    // Spaces become %20 so the image links in the HTML resolve. No other
                    // characters are escaped.
                    FillHTML(Path.ChangeExtension(fi.Name, null).Replace(" ", "%20") + "_files/");
                    SaveHTML(soubor.FileName);
                    ExpGeo(adres + Path.DirectorySeparatorChar);
                }/*END*/
                xForm.Cursor = Cursors.Default;
            }/*END*/
        }/*END Okna.SaveHTML*/

        /// <summary>
        /// Reads the template as UTF-8, one ArrayList entry per line, replacing any previous
        /// TextCSN. Always returns true; a missing or unreadable file surfaces as an exception from
        /// StreamReader instead.
        /// </summary>
        public bool OpenHTML(string SouborHTML)
        {
            StreamReader vstup = new StreamReader(SouborHTML, System.Text.Encoding.UTF8);
            TextCSN = new ArrayList();
            string vetaHTML = "";
            while ((vetaHTML = vstup.ReadLine()) != null)
            { TextCSN.Add(vetaHTML); }
            vstup.Close();
            return true; //Úspěšně načtena hlavička
        }/*END Okna.OpenHTML*/

        /// <summary>
        /// Writes TextCSN line by line as UTF-8, replacing any existing file.
        /// </summary>
        public void SaveHTML(string SouborHTML)
        {
            StreamWriter vystup = new StreamWriter(SouborHTML, false, System.Text.Encoding.UTF8);
            for (int i = 0; i < TextCSN.Count; i++)
            {
                string vetaHTML = TextCSN[i].ToString();
                vystup.WriteLine(vetaHTML);
            }/*END*/
            vystup.Close();
        }/*END Okna.SaveHTML*/


        /// <summary>
        /// Highest index of a named condition used in layer 0. GetOKR uses it as the top of its
        /// colour range.
        /// </summary>
        private int SumMOB;
        /// <summary>
        /// Highest index of a named source used in layer 0. GetZDR uses it plus one.
        /// </summary>
        private int SumMZB;
        /// <summary>
        /// Recomputes SumMOB from scratch, leaving 0 when no named condition is used.
        /// </summary>
        private void sMOB()
        {
            SumMOB = 0;
            for (int m = 0; m < Pole.OKR_Nazev.Length; m++)
            {
                if ((Pole.OKR_Nazev[m] != "") && (OkrUSE((byte)m)) == true)
                {
                    if (SumMOB < m) { SumMOB = m; }
                }/*END*/
            }/*END*/
        }/*END Okna.sMOB*/

        /// <summary>
        /// Recomputes SumMZB from scratch, leaving 0 when no named source is used.
        /// </summary>
        private void sMZB()
        {
            SumMZB = 0;
            for (int m = 0; m < Pole.ZDR_Nazev.Length; m++)
            {
                if ((Pole.ZDR_Nazev[m] != "") && (ZdrUSE((byte)m)) == true)
                {
                    if (SumMZB < m) { SumMZB = m; }
                }/*END*/
            }/*END*/
        }/*END Okna.sMZB*/

        /// <summary>
        /// Replaces each token |cNNN| (NNN from 001 to 045) in the template lines with the matching
        /// txt entry. The entries are: file name, counts, cell sizes, the HTML columns from the
        /// Mat*, Okr* and Zdr* builders, field extremes, surface temperatures, convergence and
        /// balance figures, the image folder prefix and two pass/fail words. Along the way it
        /// resets MinTp and MaxTp and sets SumMOB and SumMZB, which the later image export depends
        /// on.
        /// </summary>
        public void FillHTML(string asdr)//SEZNAMY DOKUMENTU
        {
            int obr = 0, mat = 0, pod = 0;
            for (int r = 0; r < Pole.rY; r++)
            {
                for (int c = 0; c < Pole.rX; c++)
                {
                    if (Pole.MAT[0, r, c] != 0) { mat = mat + 1; }
                    if (Pole.OKR[0, r, c] != 0) { obr = obr + 1; }
                    if (Pole.ZDR[0, r, c] != 0) { pod = pod + 1; }
                }/*END*/
            }/*END*/
            // Reset so that PovrchMaxT and PovrchMinT start from the extremes. The checks for
            // tokens 41 and 42 detect when nothing raised or lowered them.
            MaxTp = float.MinValue; MinTp = float.MaxValue;
            SumMOB = 0; SumMZB = 0;
            // Must run before OkrBar and ZdrBar, whose colours scale by SumMOB and SumMZB.
            sMOB();
            sMZB();

            // 46 slots let k run from 1 to 45 directly; slot 0 is not read.
            string[] txt = new string[46];
            txt[1] = Pole.SouborName;
            txt[2] = "Autor";
            txt[3] = DateTime.Now.ToString("d. MMMM yyyy");
            txt[4] = Pole.rX.ToString("# ##0");
            txt[5] = Pole.rY.ToString("# ##0");
            txt[6] = Pole.MetrX.ToString("F3");
            txt[7] = Pole.MetrY.ToString("F3");
            txt[8] = mat.ToString("# ##0");
            txt[9] = obr.ToString("# ##0");
            txt[10] = pod.ToString("# ##0");
            txt[11] = MatNaz(); txt[12] = MatBar(); txt[13] = MatHmo(); txt[14] = MatVod();
            txt[15] = MatCee(); txt[16] = OkrNaz(); txt[17] = OkrBar(); txt[18] = OkrDel();
            txt[19] = OkrTok1(); txt[20] = OkrTok2(); txt[21] = OkrTmp(); txt[22] = OkrAlf();
            txt[23] = ZdrNaz(); txt[24] = ZdrBar(); txt[25] = ZdrPoc(); txt[26] = ZdrWat1();
            txt[27] = ZdrWat2(); txt[28] = ZdrWat3();
            // Extremes over the whole of Pole.TMP, shifted by Fce.Kelvin.
            txt[29] = (Fce.Tep_Max(Pole.TMP) - Fce.Kelvin).ToString("F3");
            txt[30] = (Fce.Tep_Min(Pole.TMP) - Fce.Kelvin).ToString("F3");
            // These calls also update MaxTp and MinTp for tokens 41 and 42, so they must come
            // before those tokens are filled.
            txt[31] = PovrchMaxT();
            txt[32] = PovrchMinT();
            txt[33] = Math.Abs(Pole.KritKonv).ToString("E0");
            // Toks(5) gives the relative balance, since 5 is neither 0–4 nor 7.
            txt[34] = Math.Abs(Toks(5)).ToString("E0");
            txt[35] = Toks(0).ToString("F2");
            txt[36] = Toks(2).ToString("F2");
            txt[37] = Toks(1).ToString("F2");
            txt[38] = Toks(3).ToString("F2");
            txt[39] = Toks(4).ToString("F2");
            txt[40] = mat.ToString("# ##0");
            // With no used condition, the token shows −Fce.Kelvin, the value a stored 0 would
            // display as.
            if (MaxTp == float.MinValue) { txt[41] = (-Fce.Kelvin).ToString("F2"); }
            else { txt[41] = (MaxTp - Fce.Kelvin).ToString("F2"); }
            if (MinTp == float.MaxValue) { txt[42] = (-Fce.Kelvin).ToString("F2"); }
            else { txt[42] = (MinTp - Fce.Kelvin).ToString("F2"); }
            txt[43] = asdr;
            // |KritKonv| below 0.02, the same limit that ends AutomatVYP, counts as met. The
            // relative balance must be below 0.001.
            if (Math.Abs(Pole.KritKonv) < 0.02f)
            { txt[44] = "splněno"; }
            else { txt[44] = "nesplněno"; }
            if (Math.Abs(Toks(5)) < 0.001f)
            { txt[45] = "splněno"; }
            else { txt[45] = "nesplněno"; }
            // Each template line goes through all 45 replacements. The new text is inserted at i
            // and the old line, now at i + 1, is removed, so the line count and indices never
            // change.
            for (int i = 0; i < TextCSN.Count; i++)
            {
                for (int k = 1; k < txt.Length; k++)
                {
                    // Three-digit tokens, for example |c007| for k = 7, so |c001| never matches
                    // inside |c010|.
                    string toCSN = "|c" + k.ToString("000") + "|";
                    TextCSN.Insert(i, TextCSN[i].ToString().Replace(toCSN, txt[k]));
                    TextCSN.RemoveAt(i + 1);
                }/*END*/
            }/*END*/
        }/*END Okna.FillHTML*/
        #endregion

        #region HTML FUNKCE: Tokk, Bar, Display
        /// <summary>
        /// Condition colour: index podm is placed on a scale from 0 to SumMOB with SumMOB steps.
        /// Example: SumMOB 4 and podm 2 give 1020/4 = 255 per step, 2 steps, index 510, pure green.
        /// </summary>
        private Color GetOKR(byte podm)
        {
            return GetColor(SumMOB, 0, podm, SumMOB);
        }/*END Okna.GetOKR*/

        /// <summary>
        /// Uses SumMZB + 1 as both the range and the step count, so the highest source stops one
        /// step short of the red end. Example: SumMZB 3 and podm 3 give 255 · 3 = 765, yellow.
        /// </summary>
        private Color GetZDR(byte podm)
        {
            return GetColor(SumMZB + 1, 0, podm, SumMZB + 1);
        }/*END Okna.GetZDR*/

        /// <summary>
        /// Quantises a position from 0 to 1020 into Barev steps and flips it, so Krok 1020 maps to
        /// index 0 (blue) and Krok 0 to index 1020 (red). Example: Barev 10 and Krok 510 give
        /// 510·10/1020 = 5 steps, 102·5 = 510, flipped to 510, green.
        /// </summary>
        private Color GetColor(int Krok, int Barev)
        {
            return ColorRGGB(1020 - (int)Math.Round((1020 / (float)Barev) * (Math.Round((Krok * Barev) / 1020f))));
        }/*END Okna.GetColor*/

        /// <summary>
        /// Maps Temp linearly from MinT..MaxT onto Barev steps, rounds, and scales by the integer
        /// 1020 / Barev. Example: MinT 280, MaxT 300, Temp 290 and Barev 10 give round(5) · 102 =
        /// 510, green. Because 1020 / Barev is integer division, with Barev 7 the top index is 145
        /// · 7 = 1015, just short of pure red.
        /// </summary>
        private Color GetColor(float MaxT, float MinT, float Temp, int Barev)
        {
            return ColorRGGB(System.Convert.ToInt32(1020 / Barev * Math.Round((Temp - MinT) * Barev / (MaxT - MinT))));
        }/*END Okna.GetColor*/

        /// <summary>
        /// Four linear ramps over 0 to 1020. Blue to cyan (green rises, 0–255), cyan to green (blue
        /// falls, 256–510), green to yellow (red rises, 511–765), yellow to red (green falls,
        /// 766–1020). Negative values and values above 1020 give black.
        /// </summary>
        private Color ColorRGGB(int ZeroTo1021)
        {
            if (ZeroTo1021 < 0) { return System.Drawing.Color.Black; }
            if (ZeroTo1021 < 256) { return System.Drawing.Color.FromArgb(255, 0, ZeroTo1021, 255); }
            if (ZeroTo1021 < 511) { return System.Drawing.Color.FromArgb(255, 0, 255, 510 - ZeroTo1021); }
            if (ZeroTo1021 < 766) { return System.Drawing.Color.FromArgb(255, ZeroTo1021 - 510, 255, 0); }
            if (ZeroTo1021 < 1021) { return System.Drawing.Color.FromArgb(255, 255, 1020 - ZeroTo1021, 0); }
            return System.Drawing.Color.Black;
        }/*END Okna.ColorRGGB*/
        #endregion

        #region INFO & Výstupy CSN
        /// <summary>
        /// Opens the summary for the selected region according to the clicked cell. A condition
        /// opens its dialog. Then a source opens its dialog, or, when there is no source, a
        /// material opens the material dialog. A condition cell with material can therefore produce
        /// two dialogs in a row.
        /// </summary>
        public void Select_Info(int Row, int Col)
        {
            byte mat = Pole.MAT[0, Row, Col];
            byte okr = Pole.OKR[0, Row, Col];
            byte zdr = Pole.ZDR[0, Row, Col];
            if (okr != 0) { Select_Info_OKR(); }
            if (zdr != 0) { Select_Info_ZDR(); }
            else if (mat != 0) { Select_Info_MAT(); }
        }/*END Okna.Select_Info*/

        /// <summary>
        /// Works over the cells marked in Pole.SEL. The bounding box counts every selected cell,
        /// but the minimum, maximum, sum, mean and cell count use only cells with nonzero source
        /// flow. q(SUM) divides the sum by the QX values accumulated from Tok_ZDR.
        /// </summary>
        public void Select_Info_ZDR()
        {
            double QCelk = 0;
            float QMax = float.MinValue;
            float QMin = float.MaxValue;
            double Applikace = 0;
            double tempQX = 0;
            int sloC = 0, sloMin = Pole.rX, sloMax = 0, radMin = Pole.rY, radMax = 0;
            for (int r = 0; r < Pole.rY; r++)
            {
                for (int c = 0; c < Pole.rX; c++)
                {
                    if (Pole.SEL[r, c] == true)
                    {
                        if (sloMin > c) { sloMin = c; }
                        if (sloMax < c) { sloMax = c; }
                        if (radMin > r) { radMin = r; }
                        if (radMax < r) { radMax = r; }
                        float temQ = Gra.Tok_ZDR(r, c, ref tempQX);
                        if (temQ != 0)
                        {
                            // Collects the QX value returned with each counted cell as the divisor
                            // for q(SUM).
                            Applikace += tempQX;
                            if (QMin > temQ) { QMin = temQ; }
                            if (QMax < temQ) { QMax = temQ; }
                            QCelk = QCelk + temQ;
                            sloC = sloC + 1;
                        }/*END*/
                    }/*END*/
                }/*END*/
            }/*END*/
            // Adding 1 makes the bounding-box sizes counts, as in Popisky.
            sloMax = sloMax + 1;
            radMax = radMax + 1;
            double QCelkX = QCelk / sloC;
            int dRcol = sloMax - sloMin;
            int dRrdk = radMax - radMin;
            string bodIRT = "Vybraná oblast (Vnitřní zdroj)";
            string[,] bodyIRT = new string[2, 13];
            bodyIRT[0, 0] = "Počet buněk ve směru X:";
            bodyIRT[1, 0] = dRcol.ToString("# ##0") + " sloupců";
            bodyIRT[0, 1] = "Počet buněk ve směru Y:";
            bodyIRT[1, 1] = dRrdk.ToString("# ##0") + " řádků";
            bodyIRT[0, 2] = "Počet vybraných buněk:";
            bodyIRT[1, 2] = sloC.ToString("# ##0") + " ks";
            bodyIRT[0, 3] = ""; bodyIRT[1, 3] = "";
            bodyIRT[0, 4] = "Plocha jedné buňky:";
            bodyIRT[1, 4] = (Pole.MetrX * Pole.MetrY).ToString("# ##0.000000") + " mm²";
            bodyIRT[0, 5] = "Plocha vybraných buněk:";
            bodyIRT[1, 5] = (sloC * Pole.MetrX * Pole.MetrY).ToString("# ##0.000000") + " mm²";
            bodyIRT[0, 6] = ""; bodyIRT[1, 6] = "";
            bodyIRT[0, 7] = "Maximální výkon zdroje v ploše:";
            bodyIRT[1, 7] = "Q(MAX) = " + QMax.ToString("# ##0.000000") + " W";
            bodyIRT[0, 8] = "Minimální výkon zdroje v ploše:";
            bodyIRT[1, 8] = "Q(MIN) = " + QMin.ToString("# ##0.000000") + " W";
            bodyIRT[0, 9] = "Průměrný výkon zdrojů v ploše:";
            bodyIRT[1, 9] = "Q(MEAN) = " + QCelkX.ToString("# ##0.000000") + " W";
            bodyIRT[0, 10] = ""; bodyIRT[1, 10] = "";
            bodyIRT[0, 11] = "Celkový výkon zdrojů v ploše:";
            bodyIRT[1, 11] = "Q(SUM) = " + QCelk.ToString("# ##0.000") + " W";
            bodyIRT[0, 12] = "Celkový výkon zdrojů v ploše:";
            bodyIRT[1, 12] = "q(SUM) = " + (QCelk / Applikace).ToString("# ##0.000") + " W/m²";
            Dialogy NovyDlg = new Dialogy();
            NovyDlg.Info(bodIRT, bodyIRT, false);
            NovyDlg = null;
            // The selection is cleared whether or not anything was found.
            Gra.SELBool(false);
        }/*END Okna.Select_Info_ZDR*/

        /// <summary>
        /// Same selection scan using Tok_OKR. It also tracks each cell's surface temperature,
        /// computed as in PoTep (condition temperature − flow/(QX · alpha)), for the minimum,
        /// maximum and mean. When the dialog returns true, a file name is requested and the
        /// condition data is exported as CSV through Pole.
        /// </summary>
        public void Select_Info_OKR()
        {
            double QCelk = 0;
            float QMax = float.MinValue;
            float QMin = float.MaxValue;
            double Applikace = 0;
            double tempQX = 0;
            int sloC = 0, sloMin = Pole.rX, sloMax = 0, radMin = Pole.rY, radMax = 0;
            float TeMF1N = float.MaxValue;
            float TeMF1X = float.MinValue;
            double QTep2 = 0;
            for (int r = 0; r < Pole.rY; r++)
            {
                for (int c = 0; c < Pole.rX; c++)
                {
                    if (Pole.SEL[r, c] == true)
                    {
                        if (sloMin > c) { sloMin = c; }
                        if (sloMax < c) { sloMax = c; }
                        if (radMin > r) { radMin = r; }
                        if (radMax < r) { radMax = r; }
                        float temQ = Gra.Tok_OKR(r, c, ref tempQX);
                        if (temQ != 0)
                        {
                            float TeM1 = (Pole.OKR_Teplota[Pole.OKR[0, r, c]] - (float)(temQ / (tempQX * Pole.OKR_Alfa[Pole.OKR[0, r, c]])));
                            if (TeM1 < TeMF1N) { TeMF1N = TeM1; }
                            if (TeM1 > TeMF1X) { TeMF1X = TeM1; }
                            QTep2 = QTep2 + TeM1;
                            Applikace += tempQX;
                            if (QMin > temQ) { QMin = temQ; }
                            if (QMax < temQ) { QMax = temQ; }
                            QCelk = QCelk + temQ;
                            sloC = sloC + 1;
                        }/*END*/
                    }/*END*/
                }/*END*/
            }/*END*/
            sloMax = sloMax + 1;
            radMax = radMax + 1;
            double QCelkX = QCelk / sloC;
            int dRcol = sloMax - sloMin;
            int dRrdk = radMax - radMin;
            string bodIRT = "Vybraná oblast (Okrajová podmínka)";
            string[,] bodyIRT = new string[2, 17];
            bodyIRT[0, 0] = "Počet buněk ve směru X:";
            bodyIRT[1, 0] = dRcol.ToString("# ##0") + " sloupců";
            bodyIRT[0, 1] = "Počet buněk ve směru Y:";
            bodyIRT[1, 1] = dRrdk.ToString("# ##0") + " řádků";
            bodyIRT[0, 2] = "Počet vybraných buněk:";
            bodyIRT[1, 2] = sloC.ToString("# ##0") + " ks";
            bodyIRT[0, 3] = ""; bodyIRT[1, 3] = "";
            bodyIRT[0, 4] = "Plocha jedné buňky:";
            bodyIRT[1, 4] = (Pole.MetrX * Pole.MetrY).ToString("# ##0.000000") + " mm²";
            bodyIRT[0, 5] = "Plocha vybraných buněk:";
            bodyIRT[1, 5] = (sloC * Pole.MetrX * Pole.MetrY).ToString("# ##0.000000") + " mm²";
            bodyIRT[0, 6] = ""; bodyIRT[1, 6] = "";
            bodyIRT[0, 7] = "Maximální tepelný tok v ploše:";
            bodyIRT[1, 7] = "Q(MAX) = " + QMax.ToString("# ##0.000000") + " W/m";
            bodyIRT[0, 8] = "Minimální tepelný tok v ploše:";
            bodyIRT[1, 8] = "Q(MIN) = " + QMin.ToString("# ##0.000000") + " W/m";
            bodyIRT[0, 9] = "Průměrná tepelný tok v ploše:";
            bodyIRT[1, 9] = "Q(MEAN) = " + QCelkX.ToString("# ##0.000000") + " W/m";
            bodyIRT[0, 10] = ""; bodyIRT[1, 10] = "";
            bodyIRT[0, 11] = "Celkový tepelný tok v ploše:";
            bodyIRT[1, 11] = "Q(SUM) = " + QCelk.ToString("# ##0.000") + " W/m";
            bodyIRT[0, 12] = "Celkový tepelný tok v ploše:";
            bodyIRT[1, 12] = "q(SUM) = " + (QCelk / Applikace).ToString("# ##0.000") + " W/m²";
            bodyIRT[0, 13] = ""; bodyIRT[1, 13] = "";
            bodyIRT[0, 14] = "Max. povrchová teplota v ploše:";
            bodyIRT[1, 14] = "T(MAX) = " + (TeMF1X - Fce.Kelvin).ToString("# ##0.000000") + "°C";
            bodyIRT[0, 15] = "Min. povrchová teplota v ploše:";
            bodyIRT[1, 15] = "T(MIN) = " + (TeMF1N - Fce.Kelvin).ToString("# ##0.000000") + "°C";
            bodyIRT[0, 16] = "Prům. povrchová teplota v ploše:";
            bodyIRT[1, 16] = "T(MEAN) = " + ((float)(QTep2 / sloC) - Fce.Kelvin).ToString("# ##0.000000") + "°C";
            Dialogy NovyDlg = new Dialogy();
            if (NovyDlg.Info(bodIRT, bodyIRT, true) == true)
            { string aok = NovyDlg.FileSave("Export TMP", "Export dat pro Excel|*.csv|Všechny soubory|*.*", ".csv", "");
                // An empty name means the save dialog was cancelled.
                if (aok != "") { Pole.SaveToExcelCSV_OKR(Gra, aok); }
            }
            NovyDlg = null;
            Gra.SELBool(false);
        }/*END Okna.Select_Info_OKR*/

        /// <summary>
        /// Scans the selected cells with a positive value in Pole.TMP. It reports the minimum,
        /// maximum and mean of that value, and splits the four face flows of each such cell into an
        /// inflow sum (positive) and an outflow sum (non-positive).
        /// </summary>
        public void Select_Info_MAT()
        {
            double QCelk = 0;
            float QMax = float.MinValue;
            float QMin = float.MaxValue;
            int sloC = 0, sloMin = Pole.rX, sloMax = 0, radMin = Pole.rY, radMax = 0;
            double TeplotaIN = 0;
            double TeplotaOUT = 0;
            for (int r = 0; r < Pole.rY; r++)
            {
                for (int c = 0; c < Pole.rX; c++)
                {
                    if (Pole.SEL[r, c] == true)
                    {
                        if (sloMin > c) { sloMin = c; }
                        if (sloMax < c) { sloMax = c; }
                        if (radMin > r) { radMin = r; }
                        if (radMax < r) { radMax = r; }
                        float hodnota = Pole.TMP[r, c];
                        if (hodnota > 0)
                        {
                            float Tok1 = Gra.TepTokAL(r, c);
                            float Tok2 = Gra.TepTokAP(r, c);
                            float Tok3 = Gra.TepTokAU(r, c);
                            float Tok4 = Gra.TepTokAD(r, c);
                            if (Tok1 > 0) { TeplotaIN += Tok1; } else { TeplotaOUT += Tok1; }
                            if (Tok2 > 0) { TeplotaIN += Tok2; } else { TeplotaOUT += Tok2; }
                            if (Tok3 > 0) { TeplotaIN += Tok3; } else { TeplotaOUT += Tok3; }
                            if (Tok4 > 0) { TeplotaIN += Tok4; } else { TeplotaOUT += Tok4; }
                            if (QMin > hodnota) { QMin = hodnota; }
                            if (QMax < hodnota) { QMax = hodnota; }
                            QCelk = QCelk + hodnota;
                            sloC = sloC + 1;
                        }/*END*/
                    }/*END*/
                }/*END*/
            }/*END*/
            sloMax = sloMax + 1;
            radMax = radMax + 1;
            double QCelkX = QCelk / sloC;
            int dRcol = sloMax - sloMin;
            int dRrdk = radMax - radMin;
            string bodIRT = "Vybraná oblast (Materiál)";
            string[,] bodyIRT = new string[2, 13];
            bodyIRT[0, 0] = "Počet buněk ve směru X:";
            bodyIRT[1, 0] = dRcol.ToString("# ##0") + " sloupců";
            bodyIRT[0, 1] = "Počet buněk ve směru Y:";
            bodyIRT[1, 1] = dRrdk.ToString("# ##0") + " řádků";
            bodyIRT[0, 2] = "Počet vybraných buněk:";
            bodyIRT[1, 2] = sloC.ToString("# ##0") + " ks";
            bodyIRT[0, 3] = ""; bodyIRT[1, 3] = "";
            bodyIRT[0, 4] = "Plocha jedné buňky:";
            bodyIRT[1, 4] = (Pole.MetrX * Pole.MetrY).ToString("# ##0.000000") + " mm²";
            bodyIRT[0, 5] = "Plocha vybraných buněk:";
            bodyIRT[1, 5] = (sloC * Pole.MetrX * Pole.MetrY).ToString("# ##0.000000") + " mm²";
            bodyIRT[0, 6] = ""; bodyIRT[1, 6] = "";
            bodyIRT[0, 7] = "Maximální hodnota v ploše:";
            bodyIRT[1, 7] = Fce.F_Tep(QMax);
            bodyIRT[0, 8] = "Minimální hodnota v ploše:";
            bodyIRT[1, 8] = Fce.F_Tep(QMin);
            bodyIRT[0, 9] = "Průměrná hodnota v ploše:";
            bodyIRT[1, 9] = Fce.F_Tep((float)QCelkX);
            bodyIRT[0, 10] = ""; bodyIRT[1, 10] = "";
            bodyIRT[0, 11] = "Tepelný tok do vybrané plochy:";
            bodyIRT[1, 11] = "Q(IN) = " + TeplotaIN.ToString("# ##0.000") + " W/m";
            bodyIRT[0, 12] = "Tepelný tok z vybrané plochy:";
            bodyIRT[1, 12] = "Q(OUT) = " + TeplotaOUT.ToString("# ##0.000") + " W/m";
            Dialogy NovyDlg = new Dialogy();
            // A true result offers the grid export to CSV through Pole.
            if (NovyDlg.Info(bodIRT, bodyIRT, true) == true)
            { string aok = NovyDlg.FileSave("CalA_Export", "Export dat pro Excel|*.csv|Všechny soubory|*.*", ".csv", "");
                if (aok != "") { Pole.SaveToExcelCSV(aok); }
            }
            NovyDlg = null;
            Gra.SELBool(false);
        }/*END Okna.Select_Info_MAT*/

        /// <summary>
        /// For the clicked condition, sums the same face flows as OKROkr over all its cells. rd
        /// counts left and right faces (length MetrY) and csl counts top and bottom faces (length
        /// MetrX). It then opens DlgLinCin with the condition temperature, alpha, face count, face
        /// length in metres and total flow.
        /// </summary>
        public void Info_OKR(int Row, int Col)
        {
            byte bc = Pole.OKR[0, Row, Col];
            if (bc != 0)
            {
                float tl, tp, tf, tml, tlam;
                float alflam = Pole.OKR_Alfa[bc];
                float lam1, lam2, lam3, lam4;
                float tem = Pole.OKR_Teplota[bc];
                float qok = 0;
                int csl = 0;
                int rd = 0;
                for (int r = 0; r < Pole.rY; r++)
                {
                    for (int c = 0; c < Pole.rX; c++)
                    {
                        if (Pole.OKR[0, r, c] == bc)
                        {
                            // Neighbours outside the grid get conductivity 0 and are skipped like
                            // non-conducting ones.
                            if (c > 0) { lam1 = Pole.MAT_Lambda[Pole.MAT[0, r, c - 1]]; } else { lam1 = 0; }
                            if (c < Pole.rX - 1) { lam2 = Pole.MAT_Lambda[Pole.MAT[0, r, c + 1]]; } else { lam2 = 0; }
                            if (r > 0) { lam3 = Pole.MAT_Lambda[Pole.MAT[0, r - 1, c]]; } else { lam3 = 0; }
                            if (r < Pole.rY - 1) { lam4 = Pole.MAT_Lambda[Pole.MAT[0, r + 1, c]]; } else { lam4 = 0; }
                            if (c > 0) { tl = Pole.TMP[r, c - 1]; } else { tl = tem; }
                            if (c < Pole.rX - 1) { tp = Pole.TMP[r, c + 1]; } else { tp = tem; }
                            if (r > 0) { tf = Pole.TMP[r - 1, c]; } else { tf = tem; }
                            if (r < Pole.rY - 1) { tml = Pole.TMP[r + 1, c]; } else { tml = tem; }
                            if (lam1 != 0)
                            {
                                tlam = Solver.KoefOkr_ALP(alflam, lam1, Pole.MetrX, Pole.MetrY);
                                qok = qok + (tlam * (tem - tl));
                                rd = rd + 1;
                            }/*END*/
                            if (lam2 != 0)
                            {
                                tlam = Solver.KoefOkr_ALP(alflam, lam2, Pole.MetrX, Pole.MetrY);
                                qok = qok + (tlam * (tem - tp));
                                rd = rd + 1;
                            }/*END*/
                            if (lam3 != 0)
                            {
                                tlam = Solver.KoefOkr_AUD(alflam, lam3, Pole.MetrX, Pole.MetrY);
                                qok = qok + (tlam * (tem - tf));
                                csl = csl + 1;
                            }/*END*/
                            if (lam4 != 0)
                            {
                                tlam = Solver.KoefOkr_AUD(alflam, lam4, Pole.MetrX, Pole.MetrY);
                                qok = qok + (tlam * (tem - tml));
                                csl = csl + 1;
                            }/*END*/
                        }/*END*/
                    }/*END*/
                }/*END*/
                float qok1 = qok / (csl * Pole.MetrX + rd * Pole.MetrY);
                string bodIRT = "Okrajová podmínka číslo " + bc.ToString();
                string[,] bodyIRT = new string[2, 8];
                bodyIRT[0, 0] = "Teplota okrajové podmínky:";
                bodyIRT[1, 0] = Fce.F_Tep(Pole.OKR_Teplota[bc]);
                bodyIRT[0, 1] = "Součinitel přestupu tepla:";
                bodyIRT[1, 1] = Fce.F_Alf(Pole.OKR_Alfa[bc]);
                bodyIRT[0, 2] = ""; bodyIRT[1, 2] = "";
                bodyIRT[0, 3] = "Počet těchto okrajových podmínek:";
                bodyIRT[1, 3] = (csl + rd).ToString("# ##0") + " ks";
                bodyIRT[0, 4] = "Délka těchto okrajových podmínek:";
                bodyIRT[1, 4] = (csl * Pole.MetrX * 1000 + rd * Pole.MetrY * 1000).ToString("# ##0.000") + " mm";
                bodyIRT[0, 5] = ""; bodyIRT[1, 5] = "";
                bodyIRT[0, 6] = "Tepelný tok okrajovou podmínkou:";
                bodyIRT[1, 6] = "Q = " + qok.ToString("# ##0.000") + " W/m";
                bodyIRT[0, 7] = "Tepelný tok okrajovou podmínkou:";
                bodyIRT[1, 7] = "q = " + qok1.ToString("# ##0.000") + " W/m²";

                //FORM DETAIL
                DlgLinCin Detail = new DlgLinCin(Pole.OKR_Teplota[bc], Pole.OKR_Alfa[bc], (uint)(csl + rd), (csl * Pole.MetrX) + (rd * Pole.MetrY), qok);
                // Shown modally and disposed as soon as it closes.
                Detail.ShowDialog();
                Detail.Dispose();
                Detail = null;
            }/*END*/
        }/*END Okna.Info_OKR*/
        /// <summary>
        /// For the clicked source, counts its cells and their faces that border conducting
        /// material. The total power is the cell count times the power per cell, so 3 cells at 2 W
        /// give 6 W, and that total is divided by the face length for the per-area figure.
        /// </summary>
        public void Info_ZDR(int Row, int Col)
        {
            byte bc = Pole.ZDR[0, Row, Col];
            if (bc != 0)
            {
                float lam1, lam2, lam3, lam4;
                float QT = Pole.ZDR_Vykon[bc];
                float qok = 0;
                int csl = 0;
                int rd = 0;
                int pocZ = 0;
                for (int r = 0; r < Pole.rY; r++)
                {
                    for (int c = 0; c < Pole.rX; c++)
                    {
                        if (Pole.ZDR[0, r, c] == bc)
                        {
                            if (c > 0) { lam1 = Pole.MAT_Lambda[Pole.MAT[0, r, c - 1]]; } else { lam1 = 0; }
                            if (c < Pole.rX - 1) { lam2 = Pole.MAT_Lambda[Pole.MAT[0, r, c + 1]]; } else { lam2 = 0; }
                            if (r > 0) { lam3 = Pole.MAT_Lambda[Pole.MAT[0, r - 1, c]]; } else { lam3 = 0; }
                            if (r < Pole.rY - 1) { lam4 = Pole.MAT_Lambda[Pole.MAT[0, r + 1, c]]; } else { lam4 = 0; }
                            // Left and right faces add to rd, top and bottom faces to csl,
                            // matching the lengths MetrY and MetrX used below.
                            if (lam1 != 0) { rd++; } if (lam2 != 0) { rd++; } if (lam3 != 0) { csl++; } if (lam4 != 0) { csl++; }
                            pocZ++;
                            qok = qok + QT;
                        }/*END*/
                    }/*END*/
                }/*END*/
                float qok1 = qok / (csl * Pole.MetrX + rd * Pole.MetrY);
                string bodIRT = "Vnitřní zdroj číslo " + bc.ToString();
                string[,] bodyIRT = new string[2, 7];
                bodyIRT[0, 0] = "Výkon vnitřního zdroje:";
                bodyIRT[1, 0] = Fce.F_Zdr(Pole.ZDR_Vykon[bc]);
                bodyIRT[0, 1] = ""; bodyIRT[1, 1] = "";
                bodyIRT[0, 2] = "Počet těchto vnitřních zdrojů:";
                bodyIRT[1, 2] = pocZ.ToString("# ##0") + " ks";
                bodyIRT[0, 3] = "Délka těchto vnitřních zdrojů:";
                bodyIRT[1, 3] = (csl * Pole.MetrX * 1000 + rd * Pole.MetrY * 1000).ToString("# ##0.000") + " mm";
                bodyIRT[0, 4] = ""; bodyIRT[1, 4] = "";
                bodyIRT[0, 5] = "Tepelný tok z vnitřních zdrojů:";
                bodyIRT[1, 5] = "Q = " + qok.ToString("# ##0.000") + " W";
                bodyIRT[0, 6] = "Tepelný tok z vnitřních zdrojů:";
                bodyIRT[1, 6] = "q = " + qok1.ToString("# ##0.000") + " W/m²";
                Dialogy NovyDlg = new Dialogy();
                NovyDlg.Info(bodIRT, bodyIRT, false);
                NovyDlg = null;
            }/*END*/
        }/*END Okna.Info_ZDR*/

        /// <summary>
        /// Whole-grid summary: cell counts, cell size, field extremes and mean from Gra.PrumTep,
        /// condition flows split into in (positive) and out (non-positive), the same split for
        /// sources, and the sum of all four as the balance error ε.
        /// </summary>
        public void TepToky()
        { //TEPELNÉ PODMÍNKY
            double Q1 = 0; double Q2 = 0; double Q3 = 0; double Q4 = 0; double QX = 0;
            int mat = 0; int obr = 0; int pod = 0;
            for (int r = 0; r < Pole.rY; r++)
            {
                for (int c = 0; c < Pole.rX; c++)
                {
                    {
                        float tok1 = Gra.Tok_OKR(r, c, ref QX);
                        if (tok1 > 0) { Q1 = Q1 + tok1; } else { Q2 = Q2 + tok1; }
                        float tok2 = Gra.Tok_ZDR(r, c, ref QX);
                        if (tok2 > 0) { Q3 = Q3 + tok2; } else { Q4 = Q4 + tok2; }
                    }/*END*/
                    if (Pole.MAT[0, r, c] != 0) { mat = mat + 1; }
                    if (Pole.OKR[0, r, c] != 0) { obr = obr + 1; }
                    if (Pole.ZDR[0, r, c] != 0) { pod = pod + 1; }
                }/*END*/
            }/*END*/
            // PrumTep fills the maximum, minimum and mean through the references.
            float Tmax = 0, Tmin = 0, Tmea = 0; Gra.PrumTep(ref Tmax, ref Tmin, ref Tmea, true);
            string caXTherm = "Tepelné toky";
            string[,] xTherm = new string[2, 25];
            xTherm[0, 0] = "Počet buněk ve směru X:";
            xTherm[1, 0] = Pole.rX.ToString("# ##0") + " sloupců";
            xTherm[0, 1] = "Počet buněk ve směru Y:";
            xTherm[1, 1] = Pole.rY.ToString("# ##0") + " řádků";
            xTherm[0, 2] = "Počet buněk celkem:";
            xTherm[1, 2] = (Pole.rX * Pole.rY).ToString("# ##0") + " buněk";
            xTherm[0, 3] = ""; xTherm[1, 3] = "";
            xTherm[0, 4] = "Rozměr rastru ve směru X:";
            xTherm[1, 4] = (Pole.MetrX * 1000).ToString("# ##0.000") + " mm";
            xTherm[0, 5] = "Rozměr rastru ve směru Y:";
            xTherm[1, 5] = (Pole.MetrY * 1000).ToString("# ##0.000") + " mm";
            xTherm[0, 6] = "Plocha jedné buňky v rastru:";
            xTherm[1, 6] = (Pole.MetrX * Pole.MetrY).ToString("# ##0.000000") + " m²";
            xTherm[0, 7] = ""; xTherm[1, 7] = "";
            xTherm[0, 8] = "Počet buněk s materiálem:";
            xTherm[1, 8] = mat.ToString("# ##0") + " ks";
            xTherm[0, 9] = "Počet buněk s okrajovou podmínkou:";
            xTherm[1, 9] = obr.ToString("# ##0") + " ks";
            xTherm[0, 10] = "Počet buněk s vnitřním zdrojem:";
            xTherm[1, 10] = pod.ToString("# ##0") + " ks";
            xTherm[0, 11] = ""; xTherm[1, 11] = "";
            xTherm[0, 12] = "Maximální teplota v konstrukci:";
            xTherm[1, 12] = Fce.F_Tep(Tmax);
            xTherm[0, 13] = "Minimální teplota v konstrukci:";
            xTherm[1, 13] = Fce.F_Tep(Tmin);
            xTherm[0, 14] = "Průměrná teplota v konstrukci:";
            xTherm[1, 14] = Fce.F_Tep(Tmea);
            xTherm[0, 15] = ""; xTherm[1, 15] = "";
            xTherm[0, 16] = "Tepelný tok okrajovou podmínkou:";
            xTherm[1, 16] = "";
            xTherm[0, 17] = "do konstrukce:";
            xTherm[1, 17] = "Q(IN) = " + Q1.ToString("# ##0.000") + " W/m";
            xTherm[0, 18] = "z konstrukce:";
            xTherm[1, 18] = "Q(OUT) = " + Q2.ToString("# ##0.000") + " W/m";
            xTherm[0, 19] = ""; xTherm[1, 19] = "";
            xTherm[0, 20] = "Tepelný tok vnitřními zdroji:";
            xTherm[1, 20] = "";
            xTherm[0, 21] = "do konstrukce:";
            xTherm[1, 21] = "Q(IN) = " + Q3.ToString("# ##0.000") + " W";
            xTherm[0, 22] = "z konstrukce:";
            xTherm[1, 22] = "Q(OUT) = " + Q4.ToString("# ##0.000") + " W";
            xTherm[0, 23] = ""; xTherm[1, 23] = "";
            xTherm[0, 24] = "Chyba výpočtu:";
            // Q2 and Q4 already carry their negative signs, so a balanced field gives ε near 0.
            // Example: 10 in and −9.99 out give 0.01.
            xTherm[1, 24] = "ε = " + (Q1 + Q2 + Q3 + Q4).ToString() + " W/m";
            Dialogy NovyDlg = new Dialogy();
            NovyDlg.Info(caXTherm, xTherm, false);
            NovyDlg = null;
        }/*END Okna.TepToky*/
        #endregion

        /// <summary>
        /// Modal dialog for one boundary condition. The top group shows its data, the middle group
        /// takes ΔT and U, and the button reveals and fills the result group. Groups docked Top
        /// stack from the last one added, so OkrajPod, added last, sits at the top.
        /// </summary>
        private class DlgLinCin : Form
        {
            private RowNumber dTe;
            private RowNumber SoU;
            private RowLabels Tmp;
            private RowLabels Alf;
            private RowLabels Poc;
            private RowLabels Del;
            private RowLabels Wat;
            private RowLabels Tok;
            private RowLabels soU;
            private RowLabels ssU;
            private RowLabels deL;
            private RowLabels Q1D;
            private RowLabels Q2D;
            private RowLabels Q12;
            private RowLabels L2D;
            private RowLabels Psi;
            private Button Vyp;
            private GroupBox OkrajPod;
            private GroupBox LinerCin;
            private GroupBox Vypocet;
            /// <summary>
            /// Condition data copied in by the constructor. Teplota is already shifted by
            /// Fce.Kelvin.
            /// </summary>
            private double Teplota;
            private double Alfa;
            private double Delka;
            private double Watt;
            private uint Pocet;

            /// <summary>
            /// The getter parses the result row soU, which holds the text written by Vyp_Vypocet.
            /// The setter writes the input row SoU, and a value below 0.001 throws because
            /// NumericUpDown rejects values outside Minimum..Maximum.
            /// </summary>
            public double SoucU
            {
                get { return double.Parse(soU.Hodnota); }
                set { SoU.Hodnota = (decimal)value; }
            }

            public double RozdT
            {
                get { return (double)dTe.Hodnota; }
                set { dTe.Hodnota = (decimal)value; }
            }

            /// <summary>
            /// Tok1D, Tok2D, soL2D and soPsi parse the displayed result text, so they carry
            /// computed values only after Vyp_Vypocet has run.
            /// </summary>
            public double Tok1D
            {
                get { return double.Parse(Q1D.Hodnota); }
            }

            public double Tok2D
            {
                get { return double.Parse(Q2D.Hodnota); }
            }

            public double soL2D
            {
                get { return double.Parse(L2D.Hodnota); }
            }

            public double soPsi
            {
                get { return double.Parse(Psi.Hodnota); }
            }

            /// <summary>
            /// Stores the condition data and builds the three groups. The result group starts
            /// hidden, and the 500 × 260 client area fits the first two groups.
            /// </summary>
            public DlgLinCin(double teplota, double alfa, uint pocet, double delka, double watt)
            {
                Teplota = teplota - Fce.Kelvin;
                Alfa = alfa;
                Pocet = pocet;
                Delka = delka;
                Watt = watt;

                OkrajPod = new GroupBox();
                OkrajPod.Dock = DockStyle.Top;
                OkrajPod.Height = 150;
                OkrajPod.BackColor = System.Drawing.Color.White;
                Tmp = new RowLabels("Teplota okrajové podmínky", "t", Teplota.ToString("# ### ##0.000"), "°C");
                Alf = new RowLabels("Součinitel přestupu tepla", "α", Alfa.ToString("# ### ##0.000"), "W/(m²·K)");
                Poc = new RowLabels("Počet vložených okrajových podmínek", "n", Pocet.ToString("# ### ##0"), "ks");
                Del = new RowLabels("Celková délka okrajové podmínky", "l", Delka.ToString("# ### ##0.000"), "m");
                Wat = new RowLabels("Tepelný tok okrajovou podmínkou", "Q", Watt.ToString("# ### ##0.000"), "W/m");
                // q is the total flow Q divided by the face length in metres.
                Tok = new RowLabels("Tepelný tok okrajovou podmínkou", "q", (Watt / Delka).ToString("# ### ##0.000"), "W/m²");
                // Rows are added in reverse display order because Top-docked controls stack from
                // the last one added, so Tmp shows first.
                OkrajPod.Controls.Add(Tok);
                OkrajPod.Controls.Add(Wat);
                OkrajPod.Controls.Add(Del);
                OkrajPod.Controls.Add(Poc);
                OkrajPod.Controls.Add(Alf);
                OkrajPod.Controls.Add(Tmp);

                LinerCin = new GroupBox();
                LinerCin.Dock = DockStyle.Top;
                LinerCin.Height = 110;
                LinerCin.BackColor = System.Drawing.Color.White;
                // The inputs default to ΔT = 30 and U = decimal(500, 0, 0, false, 3), which is
                // 0.500.
                dTe = new RowNumber("Rozdíl teplot ΔT = (Ti - Te)", "ΔT", 30, "K");
                SoU = new RowNumber("Součinitel prostupu tepla konstrukcí", "U", new decimal(500, 0, 0, false, 3), "W/(m²·K)");
                Vyp = new Button();
                Vyp.Dock = DockStyle.Bottom;
                Vyp.BackColor = this.BackColor;
                Vyp.Height = 40;
                Vyp.Text = "Výpočet lineárního činitele prostupu tepla Ψ [W/(m·K)]\npodle normy ČSN EN ISO 10211";
                Vyp.Click += new EventHandler(Vyp_Clik);
                Vyp.Cursor = System.Windows.Forms.Cursors.Hand;
                LinerCin.Controls.Add(Vyp);
                LinerCin.Controls.Add(SoU);
                LinerCin.Controls.Add(dTe);

                Vypocet = new GroupBox();
                Vypocet.Dock = DockStyle.Top;
                Vypocet.Height = 190;
                // Hidden until the first calculation, which also grows the window to 500 × 450.
                Vypocet.Hide();
                Vypocet.BackColor = System.Drawing.Color.White;
                // The result rows start with fixed initial text until Vyp_Vypocet overwrites them.
                soU = new RowLabels("Zadaný součinitel prostupu tepla konstrukcí", "U", "20,3", "W/(m²·K)");
                ssU = new RowLabels("Průměrný součinitel prostupu tepla konstrukcí", "PrumU", "20,3", "W/(m²·K)");
                deL = new RowLabels("Délka vložené okrajové podmínky", "l", "20,3", "m");
                Q1D = new RowLabels("Tepelný tok vypočítaný 1D řešením", "Q1D", "20,3", "W/m");
                Q2D = new RowLabels("Tepelný tok vypočítaný 2D řešením", "Q2D", "20,3", "W/m");
                Q12 = new RowLabels("Rodíl tepelných toků mezi 1D a 2D řešením", "Q21", "20,3", "W/m");
                L2D = new RowLabels("Tepelná propustnost", "L2D", "20,3", "W/(m·K)");
                Psi = new RowLabels("Lineární činitel prostupu tepla", "Ψ", "20,3", "W/(m·K)");
                Vypocet.Controls.Add(Psi);
                Vypocet.Controls.Add(L2D);
                Vypocet.Controls.Add(Q12);
                Vypocet.Controls.Add(Q2D);
                Vypocet.Controls.Add(Q1D);
                Vypocet.Controls.Add(deL);
                Vypocet.Controls.Add(ssU);
                Vypocet.Controls.Add(soU);

                this.Text = "Calculation Area";
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                this.ClientSize = new System.Drawing.Size(500, 260);
                this.MinimizeBox = false;
                this.MaximizeBox = false;
                this.ShowInTaskbar = false;
                this.Controls.Add(Vypocet);
                this.Controls.Add(LinerCin);
                this.Controls.Add(OkrajPod);
            }

            private void Vyp_Clik(object sender, EventArgs e) { Vyp_Vypocet(); }

            /// <summary>
            /// Reads ΔT and U and takes the absolute total flow Q. From these it derives L2D =
            /// Q/ΔT, mean U = Q/(l · ΔT), Q1D = U · l · ΔT, the difference Q − Q1D, and Ψ = |L2D| −
            /// U · l. Example: Q −12, ΔT 30, U 0.5 and l 1.2 give L2D 0.4, mean U 0.333, Q1D 18, a
            /// difference of −6 and Ψ = 0.4 − 0.6 = −0.2. It can run repeatedly, and the button
            /// text switches to a recalculate label.
            /// </summary>
            private void Vyp_Vypocet()
            {
                Vypocet.Show();
                this.ClientSize = new System.Drawing.Size(500, 450);
                Vyp.Text = "Přepočítat lineární činitel prostupu tepla Ψ [W/(m·K)]\npodle normy ČSN EN ISO 10211";
                double Td = RozdT;
                double Ud = (double)SoU.Hodnota;
                double udL = Delka;
                // The sign of the total flow is dropped, so the flow direction does not change the
                // results.
                double qd = Math.Abs(Watt);
                soU.Hodnota = Ud.ToString("# ### ##0.000");
                // The length is copied as the text already displayed in the top group, not
                // reformatted.
                deL.Hodnota = Del.Hodnota;
                Q2D.Hodnota = qd.ToString("# ### ##0.000");
                double L2 = qd / Td;
                L2D.Hodnota = L2.ToString("# ### ##0.000");
                double U = qd / (udL * Td);
                ssU.Hodnota = U.ToString("# ### ##0.000");
                double Q1 = Ud * udL * Td;
                Q1D.Hodnota = Q1.ToString("# ### ##0.000");
                Q12.Hodnota = (qd - Q1).ToString("# ### ##0.000");
                Psi.Hodnota = (Math.Abs(L2) - (Ud * udL)).ToString("# ### ##0.000");
                return;
            }/*END DlgLinCin.Vyp_Vypocet*/
        }/*END class DlgLinCin*/

        /// <summary>
        /// One input row: the name fills the left, then the variable, value box and unit are docked
        /// right. Right-docked controls stack from the last one added, so Jedn, added last, sits at
        /// the far right. Nazv, added first with Fill, takes whatever remains.
        /// </summary>
        private class RowNumber : Panel
        {
            private Label Nazv;
            private Label Prom;
            private NumericUpDown Hodn;
            private Label Jedn;
            public string Nazev
            {
                get { return Nazv.Text; }
                set { Nazv.Text = value; }
            }
            public string Promena
            {
                // Promena and Jednotka strip the decoration their setters add: " =" and the square
                // brackets.
                get { return Prom.Text.Replace(" =", ""); }
                set { Prom.Text = value + " ="; }
            }
            public decimal Hodnota
            {
                get { return Hodn.Value; }
                set { Hodn.Value = value; }
            }
            public string Jednotka
            {
                get { return Jedn.Text.Replace("[", "").Replace("]", ""); }
                set { Jedn.Text = "[" + value + "]"; }
            }

            public RowNumber(string nazev, string promena, decimal hodnota, string jednotka)
            {
                Nazv = new Label();
                Nazv.Dock = DockStyle.Fill;
                Nazv.TextAlign = System.Drawing.ContentAlignment.TopLeft;
                Nazv.Text = nazev;
                Prom = new Label();
                Prom.Dock = DockStyle.Right;
                Prom.TextAlign = System.Drawing.ContentAlignment.TopRight;
                Prom.Text = promena + " =";
                Prom.Width = 70;
                Prom.Font = new Font(Nazv.Font.FontFamily, Nazv.Font.Size, FontStyle.Italic);
                Hodn = new NumericUpDown();
                Hodn.Dock = DockStyle.Right;
                Hodn.TextAlign = HorizontalAlignment.Right;
                // Minimum 0.001 with three decimals and maximum decimal.MaxValue. A constructor
                // value outside this range throws when assigned.
                Hodn.Minimum = new decimal(1, 0, 0, false, 3);
                Hodn.Maximum = new decimal(-1, -1, -1, false, 0);
                Hodn.DecimalPlaces = 3;
                Hodn.Value = hodnota;
                Hodn.Width = 100;
                Jedn = new Label();
                Jedn.Dock = DockStyle.Right;
                Jedn.TextAlign = System.Drawing.ContentAlignment.TopLeft;
                Jedn.Text = "[" + jednotka + "]";
                Jedn.Width = 70;
                this.Dock = DockStyle.Top;
                this.Height = 20;
                this.Controls.Add(Nazv);
                this.Controls.Add(Prom);
                this.Controls.Add(Hodn);
                this.Controls.Add(Jedn);
            }
        }/*END class RowNumber*/

        /// <summary>
        /// Read-only counterpart of RowNumber, with a label for the value. Hodnota is the label
        /// text exactly as set, already formatted by the caller.
        /// </summary>
        private class RowLabels : Panel
        {
            private Label Nazv;
            private Label Prom;
            private Label Hodn;
            private Label Jedn;
            public string Nazev
            {
                get { return Nazv.Text; }
                set { Nazv.Text = value; }
            }
            public string Promena
            {
                get { return Prom.Text.Replace(" =", ""); }
                set { Prom.Text = value + " ="; }
            }
            public string Hodnota
            {
                get { return Hodn.Text; }
                set { Hodn.Text = value; }
            }
            public string Jednotka
            {
                get { return Jedn.Text.Replace("[", "").Replace("]", ""); }
                set { Jedn.Text = "[" + value + "]"; }
            }

            public RowLabels(string nazev, string promena, string hodnota, string jednotka)
            {
                Nazv = new Label();
                Nazv.Dock = DockStyle.Fill;
                Nazv.TextAlign = System.Drawing.ContentAlignment.TopLeft;
                Nazv.Text = nazev;
                Prom = new Label();
                Prom.Dock = DockStyle.Right;
                Prom.TextAlign = System.Drawing.ContentAlignment.TopRight;
                Prom.Text = promena + " =";
                Prom.Width = 70;
                Prom.Font = new Font(Nazv.Font.FontFamily, Nazv.Font.Size, FontStyle.Italic);
                Hodn = new Label();
                Hodn.Dock = DockStyle.Right;
                Hodn.TextAlign = System.Drawing.ContentAlignment.TopRight;
                Hodn.Text = hodnota;
                Hodn.Width = 100;
                Jedn = new Label();
                Jedn.Dock = DockStyle.Right;
                Jedn.TextAlign = System.Drawing.ContentAlignment.TopLeft;
                Jedn.Text = "[" + jednotka + "]";
                Jedn.Width = 70;
                this.Dock = DockStyle.Top;
                this.Height = 20;
                this.Controls.Add(Nazv);
                this.Controls.Add(Prom);
                this.Controls.Add(Hodn);
                this.Controls.Add(Jedn);
            }
        }/*END class RowLabels*/

        /// <summary>
        /// Drop-down row limited to the given items. Sele must be a valid index or −1 when
        /// assigned, since ComboBox rejects any other value. Textik reads the text of the selected
        /// item.
        /// </summary>
        private class RowRoleta : Panel
        {
            private Label Nazv;
            private ComboBox text;
            public string Nazev
            {
                get { return Nazv.Text; }
                set { Nazv.Text = value; }
            }
            public string Textik
            {
                get { return text.Text; }
                set { text.Text = value; }
            }

            public RowRoleta(string nazev, string[] textik, int Sele)
            {
                Nazv = new Label();
                Nazv.Dock = DockStyle.Fill;
                Nazv.TextAlign = System.Drawing.ContentAlignment.TopLeft;
                Nazv.Text = nazev;
                text = new ComboBox();
                text.Dock = DockStyle.Right;
                text.DropDownStyle = ComboBoxStyle.DropDownList;
                text.Width = 300;
                foreach (string t in textik)
                { text.Items.Add(t); }
                text.SelectedIndex = Sele;
                text.SelectedIndexChanged += new EventHandler(On_Selc);
                this.Dock = DockStyle.Top;
                this.Height = 20;
                this.Controls.Add(Nazv);
                this.Controls.Add(text);
            }/*END RowRoleta.RowRoleta*/

            private void On_Selc(object sender, EventArgs e)
            {
            }/*END RowRoleta.On_Selc*/
        }/*END class RowRoleta*/

        /// <summary>
        /// Free-text row. MaxLength limits typed input to 50 characters but does not apply to text
        /// set in code.
        /// </summary>
        private class RowEditor : Panel
        {
            private Label Nazv;
            private TextBox text;
            public string Nazev
            {
                get { return Nazv.Text; }
                set { Nazv.Text = value; }
            }
            public string Textik
            {
                get { return text.Text; }
                set { text.Text = value; }
            }

            public RowEditor(string nazev, string textik)
            {
                Nazv = new Label();
                Nazv.Dock = DockStyle.Fill;
                Nazv.TextAlign = System.Drawing.ContentAlignment.TopLeft;
                Nazv.Text = nazev;
                text = new TextBox();
                text.Dock = DockStyle.Right;
                text.Width = 300;
                text.MaxLength = 50;
                text.Text = textik;
                this.Dock = DockStyle.Top;
                this.Height = 20;
                this.Controls.Add(Nazv);
                this.Controls.Add(text);
            }
        }/*END class RowEditor*/
    }/*END class Okna*/
}/*END Namespace Project16*/
