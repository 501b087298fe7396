/*
 * Keeps a model grid made of three Z×Y×X byte layers (MAT, OKR, ZDR) whose cell values index three
 * parallel 256-slot catalogs, plus a Y×X float field TMP, and reads and writes them as text files
 * and bitmaps. Catalog slots are filled through the *_Load methods, which refuse a name already
 * present, while the ADD_* helpers find or create a slot by value when cells come from "dat" files
 * or images. Projekt_Open and Projekt_Save pick the format from the last three characters of the
 * path: "cla" holds catalog sections and cell lines in one file, "dat" pairs with a Materialy.txt
 * catalog in the same folder, and other opened paths are read as pictures. A cell value of 0 means
 * no entry, and the file code reads and writes only layer 0 of the 3-D arrays.
 */
using System.Drawing;
using System;
using System.Collections;
using System.Windows.Forms;

namespace Project16
{
    #region TData
    public class TData
    {
        /// <summary>
        /// Inputs to KritKonv.
        /// </summary>
        public double QN01, QN02;


        /// <summary>
        /// Relative change of the magnitudes, e.g. QN01 = -110 and QN02 = 100 give (110 - 100) /
        /// 100 = 0.1. With QN02 = 0 the double division yields Infinity, or NaN when QN01 is also
        /// 0.
        /// </summary>
        public double KritKonv { get { return (Math.Abs(QN01) - Math.Abs(QN02)) / Math.Abs(QN02); } }


        public uint PocHU;
        //MATERIÁLY - ========== ========== ========== ========== ========== ========== ========== ========== ========== ==========
        public byte[, ,] MAT;        //pole hodnot materiálu
        /// <summary>
        /// Same [z, y, x] layout as MAT; each value is an OKR_* slot, and 0 means none.
        /// </summary>
        public byte[, ,] OKR;        //pole hodnot na okraji
        /// <summary>
        /// Same [z, y, x] layout as MAT; each value is a ZDR_* slot, and 0 means none.
        /// </summary>
        public byte[, ,] ZDR;        //pole hodnot zdrojů
        //TEPLOTNÍ POLE - ========== ========== ========== ========== ========== ========== ========== ========== ========== ==========
        public float[,] TMP; //teplotní pole
        /// <summary>
        /// The constructor and ReSize do not allocate Tep, Alf or Zdr.
        /// </summary>
        public float[,] Tep;
        public float[,] Alf;
        public float[,] Zdr;    //pole zdrojů

        //barvy,..      - ========== ========== ========== ========== ========== ========== ========== ========== ========== ==========
        public Color[] MAT_Barva;    //Barva materiálu
        /// <summary>
        /// All MAT_* arrays are parallel and have 256 slots indexed by the byte values stored in
        /// MAT. Metod_First treats a slot as free when its name is "".
        /// </summary>
        public float[] MAT_Lambda;   //Součinitel Lambda materiálu do chyt.DB formát
        public float[] MAT_TepKap;   //Tepelná kapacita materiálu (J/(kg·K))
        public float[] MAT_Hmotnost;      //Součinitel Ro hustoty materiálu

        /// <summary>
        /// ADD_OKR matches existing slots on the exact pair OKR_Teplota and OKR_Alfa, and
        /// SaveToExcelCSV_OKR reads both arrays for each boundary cell.
        /// </summary>
        public float[] OKR_Teplota;  //Teplota okrajové podmínky
        public float[] OKR_Alfa;     //Součitel přestupu tepla v okrajové podmínce

        /// <summary>
        /// ADD_ZDR matches existing slots on this value alone.
        /// </summary>
        public float[] ZDR_Vykon;    //Výkon zdroje

        public string[] MAT_Nazev;        //Název materiálu
        public string[] OKR_Nazev;        //Název okrajové podmínky
        public string[] ZDR_Nazev;        //Název zdroje
        /// <summary>
        /// ADD_OKR sets this to "". Neither catalog writer puts it into a file.
        /// </summary>
        public string[] OKR_NeStac;       //Název grafy nestacionárnícho stavu
        public string[] ZDR_NeStac;      //Název polynomu nestacionárnícho stavu

        /// <summary>
        /// The 3-D arrays are sized [rZ, rY, rX] and the 2-D grids [rY, rX], so rows run along Y
        /// and columns along X.
        /// </summary>
        public int rZ; //rozměr modelu Z
        public int rY; //rozměr modelu Y
        public int rX; //rozměr modelu X

        /// <summary>
        /// The constructor and ReSize both set mX and mY back to 4.
        /// </summary>
        public int mX; //šířka myši
        public int mY; //výška myši
        public int TokySize; //velikost textu u izotermických čar
        /// <summary>
        /// TMP_Color passes this to Fce.Tep_1020. TepBarev lets the user change it.
        /// </summary>
        public int PocetBarev; //počet barev v teplotním poli
        public int TextBarev;  //velikost textu znázorňující rozsah barev
        public int DrIteKrok; //velikost delty mezi iteracemy při vykreslováním grafu

        /// <summary>
        /// Path of the last file opened or saved. Projekt_Save uses its extension to choose the
        /// format, or opens Save As when it is empty.
        /// </summary>
        public string SouborName;
        public bool HustX = true;

        /// <summary>
        /// Catalog file that Database_Load reads, and that Projekt_Open reads when it is given a
        /// path of three characters or fewer.
        /// </summary>
        public string DataName = Fce.PracovniAdresar + "\\Databaze.cla";

        /// <summary>
        /// The constructor sets the active indices to 3, 5 and 1.
        /// </summary>
        public byte MAT_Akt;    //aktivní materiál
        public byte OKR_Akt;    //aktivní okrajová podmínka
        public byte ZDR_Akt;    //aktivní zdroj
        public byte Tool;        //aktivní nástroj

        /// <summary>
        /// Cell size written to the "cla" header line. For "dat" files it is packed into three
        /// digits by Rozmer_Save and unpacked by Rozmery_Open.
        /// </summary>
        public float MetrX;
        public float MetrY;
        /// <summary>
        /// Temperature range used by TMP_Color. It is set from TMP by TMP_MinMax or by hand through
        /// TepSkala.
        /// </summary>
        public float TepMin;  //minimální teplota teplotního pole
        public float TepMax;  //maximlání teplota teplotního pole

        //body/čáry
        public ushort[] Ix;    //x-ové souřadnice izotermických čar
        /// <summary>
        /// The constructor sizes Ix to X and Iy to Y. ReSize does not reallocate them.
        /// </summary>
        public ushort[] Iy;    //y-ové souřadnice izotermických čar

        public bool[, ] AKT;      //Pole aktivní
        /// <summary>
        /// Cells marked in SEL are the only ones the two CSV exporters write.
        /// </summary>
        public bool[, ] SEL;
        public byte[, ] ANGLE;

        /// <summary>
        /// The constructor starts bDraw as true and the other three flags as false.
        /// </summary>
        public bool bSele;
        public bool bDraw;
        public bool bBoun;
        public bool bEner;

        /// <summary>
        /// Allocates every grid at the given size and every catalog with 256 slots. It then calls
        /// KAT_Null so that all names become "" instead of null, because Metod_First and the save
        /// loops test names against "".
        /// </summary>
        public TData(int Z, int Y, int X)
        {
            this.rX = X;
            this.rY = Y;
            this.rZ = Z;

            this.mX = 4;
            this.mY = 4;
            this.MetrX = 0.01f;
            this.MetrY = 0.01f;
            this.TokySize = 1;
            this.PocetBarev = 10;
            this.TextBarev = 20;
            this.DrIteKrok = 0;
            // The first index is Z, so cell (row r, column c) of layer 0 is MAT[0, r, c].
            this.MAT = new byte[Z, Y, X];
            this.OKR = new byte[Z, Y, X];
            this.ZDR = new byte[Z, Y, X];
            this.Ix = new ushort[X];
            this.Iy = new ushort[Y];
            this.AKT = new bool[Y, X];
            this.SEL = new bool[Y, X];
            this.ANGLE = new byte[Y, X];
            this.TMP = new float[Y, X];

            this.MAT_Akt = 3;
            this.MAT_Nazev = new string[256];
            this.MAT_Barva = new Color[256];
            this.MAT_Lambda = new float[256];
            this.MAT_TepKap = new float[256];
            this.MAT_Hmotnost = new float[256];

            this.OKR_Akt = 5;
            this.OKR_Nazev = new string[256];
            this.OKR_Teplota = new float[256];
            this.OKR_Alfa = new float[256];
            this.OKR_NeStac = new string[256];

            this.ZDR_Akt = 1;
            this.ZDR_Nazev = new string[256];
            this.ZDR_Vykon = new float[256];
            this.ZDR_NeStac = new string[256];

            this.bSele = false;
            this.bDraw = true;
            this.bBoun = false;
            this.bEner = false;
            this.Tool = 0;
            // KAT_Null has to run after the catalog arrays exist. It writes through MAT_Load,
            // OKR_Load and ZDR_Load into every slot.
            KAT_Null();
        }

        /// <summary>
        /// Replaces all grids (MAT, OKR, ZDR, AKT, SEL, TMP, ANGLE) with new zero-filled arrays of
        /// the new size, which discards their contents. The catalogs, Ix and Iy keep their current
        /// values.
        /// </summary>
        public void ReSize(int RozmZ, int RozmY, int RozmX)
        {
            this.rX = RozmX;
            this.rY = RozmY;
            this.rZ = RozmZ;

            this.mX = 4;
            this.mY = 4;

            //rozměry
            this.MAT = null;
            this.MAT = new byte[this.rZ, this.rY, this.rX]; 
            this.OKR = null;
            this.OKR = new byte[this.rZ, this.rY, this.rX]; 
            this.ZDR = null;
            this.ZDR = new byte[this.rZ, this.rY, this.rX];
            this.AKT = null;
            this.AKT = new bool[this.rY, this.rX];
            this.SEL = null;
            this.SEL = new bool[this.rY, this.rX];
            this.TMP = null;
            this.TMP = new float[this.rY, this.rX];
            this.ANGLE = null;
            this.ANGLE = new byte[this.rY, this.rX];
        }

        /// <summary>
        /// Call this after TMP changes and before TMP_Color, so that the colour scale spans the
        /// current field.
        /// </summary>
        public void TMP_MinMax()
        {
            this.TepMin = Fce.Tep_Min(TMP);
            this.TepMax = Fce.Tep_Max(TMP);
        }

        /// <summary>
        /// Row is the Y index and Col the X index, matching TMP[Row, Col]. The colour depends on
        /// TepMin, TepMax and PocetBarev as they are at the time of the call.
        /// </summary>
        public Color TMP_Color(int Row, int Col)
        {
            return Fce.Tep_1020(TepMin, TepMax, TMP[Row, Col], PocetBarev);
        }

        /// <summary>
        /// Resets slots 0 to 255 of all three catalogs, slot 0 included. Empty names pass the
        /// *_Load guards, so every slot is overwritten.
        /// </summary>
        public void KAT_Null()
        {
            for (int a = 0; a < 256; a++)
            {
                MAT_Null((byte)a);
                OKR_Null((byte)a);
                ZDR_Null((byte)a);
            }
        }

        /// <summary>
        /// An empty slot gets Color.White and zero coefficients. As a result, after KAT_Null every
        /// slot already holds White.
        /// </summary>
        public void MAT_Null(byte index)
        {
            MAT_Load(index, "", Color.White, 0, 0, 0);
        }

        public void OKR_Null(byte index)
        {
            OKR_Load(index, "", 0, 0, "");
        }

        public void ZDR_Null(byte index)
        {
            ZDR_Load(index, "", 0,  "");
        }

        /// <summary>
        /// Returns true only when no slot, including slot 0 and the target slot, has the same name
        /// and no slot has the same ToArgb value. For example, after KAT_Null every slot is White,
        /// so an entry with Color.White is reported as existing.
        /// </summary>
        public bool MAT_NotExist(Color BarvaRGB, string Nazev)
        {
            bool Sedi = true;
            foreach (string n in this.MAT_Nazev)
            {
                if (n == Nazev)
                    Sedi = false;
            }

            foreach (Color c in this.MAT_Barva)
            {
                if (c.ToArgb() == BarvaRGB.ToArgb())
                    Sedi = false;
            }
            return Sedi;
        }

        /// <summary>
        /// Checks the name only. After KAT_Null every name is "", so an empty Nazev always counts
        /// as existing; OKR_Load therefore also accepts Name == "".
        /// </summary>
        public bool OKR_NotExist(string Nazev)
        {
            bool Sedi = true;
            foreach (string n in this.OKR_Nazev)
            {
                if (n == Nazev)
                    Sedi = false;
            }
            return Sedi;
        }

        /// <summary>
        /// Checks the name only, in the same way as OKR_NotExist.
        /// </summary>
        public bool ZDR_NotExist(string Nazev)
        {
            bool Sedi = true;
            foreach (string n in this.ZDR_Nazev)
            {
                if (n == Nazev)
                    Sedi = false;
            }
            return Sedi;
        }

        /// <summary>
        /// Writes the slot when both the name and the colour are unused anywhere, or when the name
        /// is "" (the reset path). Otherwise it silently does nothing, including when the same name
        /// is rewritten into its own slot.
        /// </summary>
        public void MAT_Load(byte index, string Name, Color Farba, float Lambd, float TeKap, float Hmotn)
        {
            if (MAT_NotExist(Farba, Name) || Name == "")
            {
                this.MAT_Nazev[index] = Name;
                this.MAT_Barva[index] = Farba;
                this.MAT_Lambda[index] = Lambd;
                this.MAT_TepKap[index] = TeKap;
                this.MAT_Hmotnost[index] = Hmotn;
            }
        }

        /// <summary>
        /// Writes the slot when no slot has this name, or when the name is "". Otherwise the call
        /// is silently ignored.
        /// </summary>
        public void OKR_Load(byte index, string Name, float Temp, float Alfa, string NeStac)
        {
           if (OKR_NotExist(Name) || Name == "")
           {
                this.OKR_Nazev[index] = Name;
                this.OKR_Teplota[index] = Temp;
                this.OKR_Alfa[index] = Alfa;
                this.OKR_NeStac[index] = NeStac;
            }
        }

        /// <summary>
        /// Writes the slot when no slot has this name, or when the name is "". Otherwise the call
        /// is silently ignored.
        /// </summary>
        public void ZDR_Load(byte index, string Name, float Watt, string NeStac)
        {
            if (ZDR_NotExist(Name) || Name == "")
            {
                this.ZDR_Nazev[index] = Name;
                this.ZDR_Vykon[index] = Watt;
                this.ZDR_NeStac[index] = NeStac;
            }
        }

        /// <summary>
        /// Vrací hodnotu prvního volného indexu v poli 1 až 255
        /// </summary>
        public int Metod_First(string[] Nazvy)
        {
            // ret stays -1 when slots 1 to 255 all hold names. The ret == -1 test keeps the first
            // free slot, so names { "", "A", "", ... } give 2, because slot 0 is never checked.
            int ret = -1;
            for (int a = 1; a < 256; a++)
            {
                if (Nazvy[a] == "" & ret == -1)
                    ret = a;
            }
            return ret;
        }

        /// <summary>
        /// Accepts list text built with the "[XX] " prefix from the *_ToListBox methods and removes
        /// those five characters, e.g. "[0A] abc" becomes "abc". Name must not be empty. The whole
        /// loop runs, so the last matching slot wins, and the result is -1 when nothing matches.
        /// </summary>
        public int Metod_Index(string[] Nazvy, string Name)
        {
            if (Name[0] == '[' && Name[3] == ']')
                Name = Name.Remove(0, 5);

            int res = -1;
            for (int a = 1; a < 256; a++)
            {
                if (Nazvy[a] == Name)
                    res = a;
            }
            return res;
        }

        /// <summary>
        /// Returns the first slot from 1 to 255 whose colour equals Farba under Color ==, which
        /// differs from the ToArgb test in MAT_NotExist. When none matches, it may claim the first
        /// free slot. It returns 0 when the colour does not qualify or no slot is free.
        /// </summary>
        private byte ADD_MAT(Color Farba)
        {
            int index, ret = 0;
            for  (int a = 1; a < 256; a++)
            {
                if (this.MAT_Barva[a] == Farba & ret == 0)
                    ret = a;
            }

            // ToArgb puts alpha in the sign bit, so only colours with alpha of at least 128 can
            // pass this test. Opaque black, for example, is -16777216. New slots are created only
            // for colours that pass.
            if (ret == 0 && Farba.ToArgb() < -19)
            {
                index = Metod_First(this.MAT_Nazev);
                if (index > 0)
                {
                    // The generated name carries the signed ARGB value, e.g. "Material -16777216".
                    // All three coefficients start at 1.
                    this.MAT_Nazev[index] = "Material " + Farba.ToArgb().ToString() ;
                    this.MAT_Lambda[index] = 1;
                    this.MAT_TepKap[index] = 1;
                    this.MAT_Hmotnost[index] = 1;
                    MAT_Barva[index] = Farba;
                    ret = index ;
                }
            }

            return (byte)ret;
        }

        /// <summary>
        /// Matches on exact float equality of both values. When there is no match, it fills the
        /// first free slot with a generated name. It returns 0 when the catalog is full.
        /// </summary>
        private byte ADD_OKR(float Tmp, float Alf)
        {
            int index, ret = 0;
            for (int a = 1; a < 256; a++)
            {
                if (this.OKR_Teplota[a] == Tmp & this.OKR_Alfa[a] == Alf & ret == 0)
                    ret = a;
            }

            if (ret == 0)
            {
                index = Metod_First(this.OKR_Nazev);
                if (index > 0)
                {
                    // The numbers are formatted with the current culture, so the same values can
                    // give different names on machines with other decimal separators.
                    this.OKR_Nazev[index] = "OkrPodm (T=" + Tmp.ToString() + " K ; α=" + Alf.ToString() + " W/(m²·K)";
                    this.OKR_Teplota[index] = Tmp;
                    this.OKR_Alfa[index] = Alf;
                    this.OKR_NeStac[index] = "";
                    ret = index;
                }
            }
            return (byte)ret;
        }

        /// <summary>
        /// Matches on exact float equality of the power value. When there is no match, it fills the
        /// first free slot with a generated name. It returns 0 when the catalog is full.
        /// </summary>
        private byte ADD_ZDR(float Watt)
        {
            int index, ret = 0;
            for (int a = 1; a < 256; a++)
            {
                if (this.ZDR_Vykon[a] == Watt & ret == 0)
                    ret = a;
            }

            if (ret == 0)
            {
                index = Metod_First(this.ZDR_Nazev);
                if (index > 0)
                {
                    this.ZDR_Nazev[index] = "Zdroj Q=" + Watt.ToString() + " W";
                    this.ZDR_Vykon[index] = Watt;
                    this.ZDR_NeStac[index] = "";
                    ret = index;
                }
            }
            return (byte)ret;
        }

        /// <summary>
        /// With All set, it lists every slot from 1 to 255 with a two-digit hex prefix, e.g. slot
        /// 10 becomes "[0A] name", so list position i is slot i + 1. Without All, it lists only
        /// named slots without a prefix, so positions no longer map to slots and lookups must go by
        /// name through Metod_Index.
        /// </summary>
        public void MAT_ToListBox(ListBox L, bool All)
        {
            L.Items.Clear();

            if (All)
            {
                for (int a = 1; a < 256; a++)
                {
                    L.Items.Add("[" + a.ToString("X2") + "] " + this.MAT_Nazev[a]);
                }
            }
            else
            {
                for (int a = 1; a < 256; a++)
                {
                    if (this.MAT_Nazev[a] != "")
                        L.Items.Add(this.MAT_Nazev[a]);
                }
            }
        }

        /// <summary>
        /// Same listing rules as MAT_ToListBox, applied to the OKR names.
        /// </summary>
        public void OKR_ToListBox(ListBox L, bool All)
        {
            L.Items.Clear();

            if (All)
            {
                for (int a = 1; a < 256; a++)
                {
                    L.Items.Add("[" + a.ToString("X2") + "] " + this.OKR_Nazev[a]);
                }
            }
            else
            {
                for (int a = 1; a < 256; a++)
                {
                    if (this.OKR_Nazev[a] != "")
                        L.Items.Add(this.OKR_Nazev[a]);
                }
            }
        }

        /// <summary>
        /// Same listing rules as MAT_ToListBox, applied to the ZDR names.
        /// </summary>
        public void ZDR_ToListBox(ListBox L, bool All)
        {
            L.Items.Clear();

            if (All)
            {
                for (int a = 1; a < 256; a++)
                {
                    L.Items.Add("[" + a.ToString("X2") + "] " + this.ZDR_Nazev[a]);
                }
            }
            else
            {
                for (int a = 1; a < 256; a++)
                {
                    if (this.ZDR_Nazev[a] != "")
                        L.Items.Add(this.ZDR_Nazev[a]);
                }
            }
        }

        /// <summary>
        /// Builds a '/'-separated line of hex8 colour, Lambda and name. Heat capacity and density
        /// are not included, and the reader sets them to 1.
        /// </summary>
        private string Database_OLD_MAT(byte index)
        {
            return Fce.C_ColorToHex8(this.MAT_Barva[index])  + "/" + this.MAT_Lambda[index].ToString() + "/" + this.MAT_Nazev[index];
        }

        /// <summary>
        /// The field order is colour|TepKap|Hmotnost|Lambda|name, and the parser at
        /// Database_NEW_MAT(string) reads fields 0 to 4 in that order. Numbers go through
        /// float.ToString and float.Parse in the current culture, so the writer and reader must
        /// share a decimal separator.
        /// </summary>
        private string Database_NEW_MAT(byte index)
        {
            return Fce.C_ColorToHex6(this.MAT_Barva[index]) + "|" + this.MAT_TepKap[index].ToString() + "|" + this.MAT_Hmotnost[index].ToString() + "|" + this.MAT_Lambda[index].ToString() + "|" + this.MAT_Nazev[index];
        }

        /// <summary>
        /// Writes temperature|alpha|name. OKR_NeStac is left out.
        /// </summary>
        private string Database_NEW_OKR(byte index)
        {
            return this.OKR_Teplota[index].ToString() + "|" + this.OKR_Alfa[index].ToString() + "|" + this.OKR_Nazev[index];
        }
        private string Database_NEW_ZDR(byte index)
        {
            return this.ZDR_Vykon[index].ToString() + "|" + this.ZDR_Nazev[index];
        }

        /// <summary>
        /// Puts the parsed entry into the first free slot, not into a slot taken from the file.
        /// Slot numbers therefore depend on line order and on earlier contents, and the line is
        /// silently dropped when no slot is free. MAT_Load's duplicate check is not applied.
        /// </summary>
        private void Database_OLD_MAT(string Line)
        {
            int index = Metod_First(this.MAT_Nazev);
            if (index > 0)
            {
                this.MAT_Barva[index] = Fce.C_Hex8ToColor(Line.Split('/')[0]);
                this.MAT_Lambda[index] = float.Parse(Line.Split('/')[1]);
                this.MAT_Nazev[index] = Line.Split('/')[2];
                this.MAT_TepKap[index] = 1;
                this.MAT_Hmotnost[index] = 1;
            }
        }

        /// <summary>
        /// Appends into the first free slot, like the old parser. A line with fewer than five '|'
        /// fields throws, and the exception reaches the caller.
        /// </summary>
        private void Database_NEW_MAT(string Line)
        {
            int index = Metod_First(this.MAT_Nazev);
            if (index > 0)
            {
                this.MAT_Barva[index] = Fce.C_Hex6ToColor(Line.Split('|')[0]);
                this.MAT_TepKap[index] = float.Parse(Line.Split('|')[1]);
                this.MAT_Hmotnost[index] = float.Parse(Line.Split('|')[2]);
                this.MAT_Lambda[index] = float.Parse(Line.Split('|')[3]);
                this.MAT_Nazev[index] = Line.Split('|')[4];
            }
        }

        /// <summary>
        /// Appends into the first free slot. OKR_NeStac is not touched.
        /// </summary>
        private void Database_NEW_OKR(string Line)
        {
            int index = Metod_First(this.OKR_Nazev);
            if (index > 0)
            {
                this.OKR_Teplota[index] = float.Parse(Line.Split('|')[0]);
                this.OKR_Alfa[index] = float.Parse(Line.Split('|')[1]);
                this.OKR_Nazev[index] = Line.Split('|')[2];
            }
        }

        /// <summary>
        /// Appends into the first free slot. ZDR_NeStac is not touched.
        /// </summary>
        private void Database_NEW_ZDR(string Line)
        {
            int index = Metod_First(this.ZDR_Nazev);
            if (index > 0)
            {
                this.ZDR_Vykon[index] = float.Parse(Line.Split('|')[0]);
                this.ZDR_Nazev[index] = Line.Split('|')[1];
            }
        }

        /// <summary>
        /// Parses the same three fields into the same arrays as Database_NEW_OKR(string).
        /// </summary>
        private void Database_NEW_OKR_Dyn(string Line)
        {
            int index = Metod_First(this.OKR_Nazev);
            if (index > 0)
            {
                this.OKR_Teplota[index] = float.Parse(Line.Split('|')[0]);
                this.OKR_Alfa[index] = float.Parse(Line.Split('|')[1]);
                this.OKR_Nazev[index] = Line.Split('|')[2];
            }
        }

        /// <summary>
        /// Unlike the other writers, this loop starts at slot 0 and writes every slot with a
        /// non-empty name.
        /// </summary>
        public void Database_OLD_Save(string Adresa)
        {
            ArrayList AL = new ArrayList();
            for (int a = 0; a < 256; a++)
            {
                if (this.MAT_Nazev[a] != "")
                    AL.Add(this.Database_OLD_MAT((byte)a));
            }
            Fce.File_Write(AL, Adresa);
            AL = null;
        }

        /// <summary>
        /// Treats every line as a material entry. A line with fewer than three '/' fields throws
        /// out of this method.
        /// </summary>
        public void Database_OLD_Open(string Adresa)
        {
            ArrayList AL = new ArrayList();
            Fce.File_Read(AL, Adresa);
            for (int a = 0; a < AL.Count; a++)
            {
                Database_OLD_MAT(AL[a].ToString());
            }
            AL = null;
        }

        /// <summary>
        /// First records the position of the last occurrence of each marker line. It then parses
        /// the lines between consecutive markers; the "- 1" skips the blank line the writer puts
        /// before each marker.
        /// </summary>
        public void Database_NEW_Open(string Adresa)
        {
            ArrayList AL = new ArrayList();
            Fce.File_Read(AL, Adresa);

            // A marker that is not found leaves its index at 0. For example, a missing K_OKR makes
            // the material loop run zero times.
            int i_MAT_KONEC = 0, i_OKR_KONEC = 0, i_ZDR_KONEC = 0, i_DAT_KONEC = 0;

            for (int a = 0; a < AL.Count; a++)
            {
                if (AL[a].ToString() == Fce.K_MAT())
                    i_MAT_KONEC = a;

                if (AL[a].ToString() == Fce.K_OKR())
                    i_OKR_KONEC = a;

                if (AL[a].ToString() == Fce.K_ZDR())
                    i_ZDR_KONEC = a;

                if (AL[a].ToString() == Fce.K_DAT())
                    i_DAT_KONEC = a;
            }

            for (int a = i_MAT_KONEC + 1; a < i_OKR_KONEC - 1; a++)
            {
                Database_NEW_MAT(AL[a].ToString());
            }

            for (int a = i_OKR_KONEC + 1; a < i_ZDR_KONEC - 1; a++)
            {
                Database_NEW_OKR(AL[a].ToString());
            }

            for (int a = i_ZDR_KONEC + 1; a < i_DAT_KONEC - 1; a++)
            {
                Database_NEW_ZDR(AL[a].ToString());
            }
            AL = null;
        }

        /// <summary>
        /// Layout: K_VLA, a header line "time|MetrX|MetrY|rZ|rY|rX", then for each catalog a blank
        /// line, its marker and its named slots from 1 to 255, and finally a blank line and K_DAT.
        /// Projekt_NEW_Open reads fields 1 to 5 of the header by position.
        /// </summary>
        public void Database_NEW_Save(string Adresa)
        {
            ArrayList AL = new ArrayList();
            AL.Add(Fce.K_VLA());
            AL.Add(DateTime.Now.ToString() + "|" + this.MetrX.ToString() + "|" + this.MetrY.ToString() + "|" + this.rZ.ToString() + "|" + this.rY.ToString() + "|" + this.rX.ToString());
            AL.Add("");
            AL.Add(Fce.K_MAT());
            for (int a = 1; a < 256; a++)
            {
                if (this.MAT_Nazev[a] != "")
                    AL.Add(this.Database_NEW_MAT((byte)a));
            }
            AL.Add("");
            AL.Add(Fce.K_OKR());
            for (int a = 1; a < 256; a++)
            {
                if (this.OKR_Nazev[a] != "")
                    AL.Add(this.Database_NEW_OKR((byte)a));
            }
            AL.Add("");

            AL.Add(Fce.K_ZDR());
            for (int a = 1; a < 256; a++)
            {
                if (this.ZDR_Nazev[a] != "")
                    AL.Add(this.Database_NEW_ZDR((byte)a));
            }
            AL.Add("");
            AL.Add(Fce.K_DAT());
            Fce.File_Write(AL, Adresa);
            AL = null;
        }
        /// <summary>
        /// Appends the same lines as the public overload to the caller's list instead of writing a
        /// file, so that Projekt_NEW_Save can add cell lines after K_DAT.
        /// </summary>
        private void Database_NEW_Save(ArrayList Obsah)
        {
            Obsah.Add(Fce.K_VLA());
            Obsah.Add(DateTime.Now.ToString() + "|" + this.MetrX.ToString() + "|" + this.MetrY.ToString() + "|" + this.rZ.ToString() + "|" + this.rY.ToString() + "|" + this.rX.ToString());
            Obsah.Add("");
            Obsah.Add(Fce.K_MAT());
            for (int a = 1; a < 256; a++)
            {
                if (this.MAT_Nazev[a] != "")
                    Obsah.Add(this.Database_NEW_MAT((byte)a));
            }
            Obsah.Add("");
            Obsah.Add(Fce.K_OKR());
            for (int a = 1; a < 256; a++)
            {
                if (this.OKR_Nazev[a] != "")
                    Obsah.Add(this.Database_NEW_OKR((byte)a));
            }
            Obsah.Add("");

            Obsah.Add(Fce.K_ZDR());
            for (int a = 1; a < 256; a++)
            {
                if (this.ZDR_Nazev[a] != "")
                    Obsah.Add(this.Database_NEW_ZDR((byte)a));
            }
            Obsah.Add("");
            Obsah.Add(Fce.K_DAT());
        }
        /// <summary>
        /// Decodes three digits: X digit, Y digit and exponent M, with cell size = digit / 10^M. A
        /// digit of 0 stands for 10. For example, "113" gives 0.001 for both axes, and "012" gives
        /// X = 10 / 100 = 0.1.
        /// </summary>
        private void Rozmery_Open(string XYM)
        {
            int X = int.Parse(XYM.Substring(0, 1));
            if (X == 0)
                X = 10;

            int Y = int.Parse(XYM.Substring(1, 1));
            if (Y == 0)
                Y = 10;

            int M = int.Parse(XYM.Substring(2, 1));
            this.MetrX = (float)(X / Math.Pow(10, M));
            this.MetrY = (float)(Y / Math.Pow(10, M));
        }

        /// <summary>
        /// Chooses the exponent from the smaller of the two sizes, with 0 to 3 digits after the
        /// point, scales both sizes by it and rounds to a byte. For example, MetrX = MetrY = 0.01
        /// gives mm = 2 and 0.01 × 100 = 1, so the result is "112", which Rozmery_Open reads back
        /// as 0.01.
        /// </summary>
        private string Rozmer_Save()
        {
            int xx = 0, yy = 0;
            if (this.MetrX < 1)
                xx = 1;
            if (this.MetrY < 1)
                yy = 1;

            if (this.MetrX < 0.1)
                xx = 2;
            if (this.MetrY < 0.1)
                yy = 2;

            if (this.MetrX < 0.01)
                xx = 3;
            if (this.MetrY < 0.01)
                yy = 3;

            int mm = (xx > yy) ? xx : yy;

            // A result of 10 is stored as 0, which Rozmery_Open reads back as 10; for example, 10
            // m gives "000". A scaled value above 255 makes Convert.ToByte throw an
            // OverflowException.
            byte xRoz = Convert.ToByte(this.MetrX * Math.Pow(10, mm));
            if (xRoz > 9)
                xRoz = 0;

            byte yRoz = Convert.ToByte(this.MetrY * Math.Pow(10, mm));
            if (yRoz > 9)
                yRoz = 0;

            return xRoz.ToString() + yRoz.ToString() + mm.ToString();
        }

        /// <summary>
        /// Returns the path up to and including the last separator, e.g. "C:\\a\\b.cla" gives
        /// "C:\\a\\". It returns "" when no separator appears after index 0. Callers then append
        /// "\\Materialy.txt".
        /// </summary>
        private string File_Path(string sName)
        {
            string Adresa = "";
            for (int i = sName.Length - 1; i > 0; i--)
            {
                if (sName[i] == '\\' || sName[i] == System.IO.Path.DirectorySeparatorChar)
                {
                    Adresa = sName.Remove(i + 1, sName.Length - i - 1);
                    break;
                }
            }
            return Adresa;
        }

        /// <summary>
        /// Builds six characters from today's date: the last two digits of the year, then month and
        /// day padded to two digits. It serves as the default file name in the save dialogs.
        /// </summary>
        public string File_Name()
        {
            string r, m, d;
            r = System.DateTime.Now.Year.ToString().Remove(0, 2);
            m = System.DateTime.Now.Month.ToString();
            if (System.DateTime.Now.Month < 10)
                m = "0" + m;
            d = System.DateTime.Now.Day.ToString();
            if (System.DateTime.Now.Day < 10)
                d = "0" + d;
            return (r + m + d);
        }

        /// <summary>
        /// Returns the last three characters exactly as written, so "x.CLA" gives "CLA", which
        /// Projekt_Open does not treat as "cla". Paths of three characters or fewer give "".
        /// </summary>
        private string File_Pri(string sName)
        {
            string Pripona = "";
            if (sName.Length > 3)
                Pripona = sName.Remove(0, sName.Length - 3);
            return Pripona;
        }

        /// <summary>
        /// The dialog returns a float, and its value is truncated to int before it is stored.
        /// </summary>
        public void TepBarev()
        {
            Dialogy D = new Dialogy();
            this.PocetBarev = (int)D.Float("Počet použitých barev v teplotním poli", this.PocetBarev, 1, 1020, 0, 1, "Calculation Area");
        }

        public void TepSkalaText()
        {
            Dialogy D = new Dialogy();
            this.TextBarev = (int)D.Float("Velikost textu ve stupnici barev", this.TextBarev, 1, 50, 0, 1, "Calculation Area");
        }

        /// <summary>
        /// Packs the range into a Point as hundredths, with X = TepMax and Y = TepMin, each rounded
        /// to three decimals and then truncated. For example, 25.456 becomes 2545. A returned (0,
        /// 0) is taken as "no change", so that range can never be set.
        /// </summary>
        public void TepSkala()
        {
            Point p = new Point((int)(Math.Round(this.TepMax, 3) * 100), (int)(Math.Round(this.TepMin, 3) * 100));
            Dialogy D = new Dialogy();
            p = D.SetFloat("Nastavení rozsahu teplot ve stupnici barev", "Rozsah do teploty Tmax[°C]", "Rozsah od teploty Tmin[°C]", 100, p, 999999, true);
            if (p != new Point(0, 0))
            {
                float X = p.X;
                float Y = p.Y;

                this.TepMin = X / 100;
                this.TepMax = Y / 100;
            }
        }

        /// <summary>
        /// The first line holds the three-digit size code for Rozmery_Open. Each later line is
        /// "RR:SS" in hex followed by a type character at index 5 and a value, e.g. "0A:1B:3" puts
        /// MAT index 3 at row 10, column 27. The value rules depend on line order: MAT is written
        /// only where OKR is still 0, OKR only where MAT is 0, and ZDR only where MAT is set.
        /// </summary>
        public void Projekt_OLD_Open(string Adresa)
        {
            ArrayList AL = new ArrayList();
            Fce.File_Read(AL, Adresa);
            if (AL.Count > 0)
            {
               Rozmery_Open(AL[0].ToString());
            }
            for (int a = 1; a < AL.Count; a++)
            {
                string Line = AL[a].ToString();
                // Line.Remove(2, ...) keeps characters 0 and 1 as the row. The chained Remove
                // calls keep characters 3 and 4 as the column.
                byte R = Fce.C_HexToByte(Line.Remove(2, Line.Length - 2));
                byte S = Fce.C_HexToByte(Line.Remove(0, 3).Remove(2, Line.Length - 5));
                if (R < this.rY & S < this.rX)
                {
                    if (Line[5] == ':')
                    {
                        // MAT values are raw slot numbers, so they match the intended entries only
                        // if Materialy.txt rebuilt the catalog in the same slot order.
                        byte I = (byte)int.Parse(Line.Remove(0, 6));
                        if (I != 0 & this.OKR[0, R, S] == 0)
                            this.MAT[0, R, S] = I;
                    }

                    if (Line[5] == '=')
                    {
                        // Boundary lines carry "temperature/alpha" values instead of a slot
                        // number. ADD_OKR reuses a slot with the same pair or creates a new one.
                        byte I = ADD_OKR(float.Parse(Line.Remove(0, 6).Split('/')[0]), float.Parse(Line.Remove(0, 6).Split('/')[1]));
                        if (I != 0 & this.MAT[0, R, S] == 0)
                            this.OKR[0, R, S] = I;
                    }

                    if (Line[5] == '!')
                    {
                        byte I = ADD_ZDR(float.Parse(Line.Remove(0, 6)));
                        if (I != 0 & this.MAT[0, R, S] != 0)
                            this.ZDR[0, R, S] = I;
                    }

                    if (Line[5] == '|')
                    {
                        this.TMP[R, S] = float.Parse(Line.Remove(0, 6));
                    }
                }
            }
            AL = null;
        }

        /// <summary>
        /// The first line is the size code. Coordinates are written as single hex bytes, so MaxY
        /// and MaxX are capped at 255; for example, rY = 300 writes rows 0 to 254 only. Boundary
        /// and source cells are written by value rather than by slot, and TMP only when it is
        /// non-zero.
        /// </summary>
        public void Projekt_OLD_Save(string Adresa)
        {
            ArrayList AL = new ArrayList();
            AL.Add(Rozmer_Save());
            byte MaxY = 255, MaxX = 255;
            if (this.rY < 255)
                MaxY = (byte)this.rY;

            if (this.rX < 255)
                MaxX = (byte)this.rX;

            for (byte R = 0; R < MaxY; R++)
            {
                for (byte S = 0; S < MaxX; S++)
                {
                    string RS = Fce.C_ByteToHex(R) + ":" + Fce.C_ByteToHex(S);
                    if (this.MAT[0, R, S] != 0)
                        AL.Add(RS + ":" + this.MAT[0, R, S].ToString());
                    if (this.OKR[0, R, S] != 0)
                        AL.Add(RS + "=" + this.OKR_Teplota[this.OKR[0, R, S]].ToString() + "/" + this.OKR_Alfa[this.OKR[0, R, S]].ToString());
                    if (this.ZDR[0, R, S] != 0)
                        AL.Add(RS + "!" + this.ZDR_Vykon[this.ZDR[0, R, S]].ToString());
                    if (this.TMP[R, S] != 0)
                        AL.Add(RS + "|" + this.TMP[R, S].ToString());
                }
            }

            Fce.File_Write(AL, Adresa);
            AL = null;
        }

        /// <summary>
        /// AL[1] is the header line written by Database_NEW_Save. ReSize then rebuilds empty grids
        /// from its rZ, rY and rX. After that, the lines between K_DAT and K_FIN, minus the
        /// trailing blank line, are read as "R|S|M|O|Z|T".
        /// </summary>
        public void Projekt_NEW_Open(string Adresa)
        {
            ArrayList AL = new ArrayList();
            Fce.File_Read(AL, Adresa);
            if (AL.Count > 0)
            {
                string Line = AL[1].ToString();
                MetrX = float.Parse(Line.Split('|')[1]);
                MetrY = float.Parse(Line.Split('|')[2]);
                ReSize(int.Parse(Line.Split('|')[3]), int.Parse(Line.Split('|')[4]), int.Parse(Line.Split('|')[5]));
                int d_zacatek = 0;
                int d_konec = 0;
                for (int a = 1; a < AL.Count; a++)
                {
                    if (AL[a].ToString() == Fce.K_DAT())
                        d_zacatek = a;
                    if (AL[a].ToString() == Fce.K_FIN())
                        d_konec = a;
                }

                for (int a = d_zacatek + 1; a < d_konec - 1; a++)
                {
                    Line = AL[a].ToString();
                    int R = int.Parse(Line.Split('|')[0]);
                    int S = int.Parse(Line.Split('|')[1]);
                    byte M = (byte)int.Parse(Line.Split('|')[2]);
                    byte O = (byte)int.Parse(Line.Split('|')[3]);
                    byte Z = (byte)int.Parse(Line.Split('|')[4]);
                    float T = float.Parse(Line.Split('|')[5]);
                    // Rows or columns beyond the new grid are skipped.
                    if (R < this.rY & S < this.rX)
                    {
                        MAT[0, R, S] = M;
                        OKR[0, R, S] = O;
                        ZDR[0, R, S] = Z;
                        TMP[R, S] = T;
                    }
                }
                AL= null;
            }
        }

        /// <summary>
        /// Writes the full catalog first, then one line per cell where MAT, OKR or ZDR is non-zero,
        /// e.g. "2|5|3|0|0|293.15". A cell with only a TMP value is not saved.
        /// </summary>
        public void Projekt_NEW_Save(string Adresa)
        {
            ArrayList AL = new ArrayList();
            Database_NEW_Save(AL);
            for (int a = 0; a < this.rY; a++)
            {
                for (int b = 0; b < this.rX; b++)
                {
                    if (this.MAT[0, a, b] != 0  | this.OKR[0, a, b] != 0  | this.ZDR[0, a, b] != 0)
                        AL.Add(a.ToString() + "|" + b.ToString() + "|" + this.MAT[0, a, b].ToString() + "|" + this.OKR[0, a, b].ToString() + "|" + this.ZDR[0, a, b].ToString() + "|" + this.TMP[a, b].ToString());
                }
            }
            AL.Add("");
            AL.Add(Fce.K_FIN());
            Fce.File_Write(AL, Adresa);
            AL = null;
        }

        /// <summary>
        /// When ReSIZE is set, the grid becomes rZ × image height × image width. Otherwise the
        /// image is clipped to the current grid. Each pixel becomes a MAT slot through ADD_MAT, so
        /// pixels whose colours fail ADD_MAT's alpha test, or that arrive after the 255 slots are
        /// used, leave 0.
        /// </summary>
        public void Projekt_PIC_Open(string Adresa, bool ReSIZE)
        {
            try
            {
                Bitmap B = new Bitmap(Adresa);
                int Sirka = B.Width;
                int Vyska = B.Height;
                // The catalogs are reset here, before the image loads into them. Any exception is
                // caught below with a message box, and by then these resets have already taken
                // effect.
                KAT_Null();
                if (ReSIZE)
                    ReSize(rZ, Vyska, Sirka);

                KAT_Null();
                if (Vyska > this.rY)
                    Vyska = this.rY;
                if (Sirka > this.rX)
                    Sirka = this.rX;

                for (int a = 0; a < Vyska; a++)
                {
                    for (int b = 0; b < Sirka; b++)
                    {
                        // GetPixel takes (x, y), so b is the column and a is the row.
                        this.MAT[0, a, b] = ADD_MAT(B.GetPixel(b, a));
                    }
                }
                B.Dispose();
                B = null;
                // SouborName now has the image's extension, so a later plain Projekt_Save falls
                // through to Save As.
                SouborName = Adresa;
            }
            catch
            {
                MessageBox.Show("Soubor [" + Adresa + "] se nepodařil otevřít!", "Error OpenFile", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Doubles the canvas along one axis. When rY &gt;= rX the two images sit side by side;
        /// otherwise they are stacked. For example, rX = 100 and rY = 50 give a 100×100 bitmap with
        /// MAT colours on top and TMP colours below.
        /// </summary>
        public void Projekt_PIC_Save(string Adresa)
        {
            int xStart = rX, yStart = rY;

            if (yStart >= xStart)
                yStart = 0;
            else
                xStart = 0;


            Bitmap B = new Bitmap(rX + xStart, rY + yStart, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                
            for (int a = 0; a < this.rY; a++)
            {
                for (int b = 0; b < this.rX; b++)
                {
                     B.SetPixel(b ,  a,  this.MAT_Barva[ this.MAT[0,a,b]  ]);
                     // The TMP colours use the current TepMin and TepMax, so call TMP_MinMax first
                     // for a full-range scale.
                     B.SetPixel(b + xStart, a + yStart, TMP_Color(a, b));
                }
            }
            B.Save(Adresa);
            B.Dispose();
            B = null;
        }

        /// <summary>
        /// A path of three characters or fewer loads only the default catalog file. For "cla", the
        /// catalog and the cells both come from the same file, after the catalogs are reset and the
        /// grids cleared. For "dat", the catalog comes from Materialy.txt in the file's folder. Any
        /// other extension opens the path as a picture.
        /// </summary>
        public void Projekt_Open(string Adresa)
        {
            if (Adresa.Length > 3)
            {
                if (File_Pri(Adresa) == "cla")
                {
                    try
                    {
                        KAT_Null();
                        ReSize(this.rZ, this.rY, this.rX);
                        Database_NEW_Open(Adresa);
                        Projekt_NEW_Open(Adresa);
                        SouborName = Adresa;
                    }
                    catch
                    {
                        MessageBox.Show("Soubor [" + Adresa + "] se nepodařil otevřít!", "Error OpenFile", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                    if (File_Pri(Adresa) == "dat")
                {
                    try
                    {
                        KAT_Null();
                        // Both the "cla" and "dat" branches wrap their loading in try/catch and
                        // report failures in a message box; the "dat" branch also resets the grid
                        // to 254 × 254.
                        ReSize(this.rZ, 254, 254);
                        Database_OLD_Open(File_Path(Adresa) + "\\Materialy.txt");
                        Projekt_OLD_Open(Adresa);
                        SouborName = Adresa;
                    }
                    catch
                    {
                        MessageBox.Show("Soubor [" + Adresa + "] se nepodařil otevřít!", "Error OpenFile", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    Picture_Open(Adresa);
                }
            }
            else
            {
                Database_NEW_Open(this.DataName);
            }
        }

        /// <summary>
        /// With no current name, it sets "Projekt.cla" and forces Save As. A plain save writes by
        /// the current extension, and any extension other than "dat" or "cla" switches to Save As.
        /// </summary>
        public void Projekt_Save(bool UlozJako)
        {
            if (string.IsNullOrEmpty(SouborName))
            {
                SouborName = "Projekt.cla";
                UlozJako = true;
            }

            if (!UlozJako)
            {
                if (File_Pri(SouborName) == "dat")
                {
                    this.Projekt_OLD_Save(SouborName);
                    this.Database_OLD_Save(File_Path(SouborName) + "\\Materialy.txt");
                }
                else
                    if (File_Pri(SouborName) == "cla")
                {
                    this.Projekt_NEW_Save(SouborName);
                }
                else
                    UlozJako = true;
            }

            if (UlozJako)
            {
                Dialogy D = new Dialogy();
                // In Save As, only "dat" selects the old pair of files. Every other extension is
                // written in the "cla" layout.
                string Adresa = D.FileSave(File_Name() + " Project");
                if (File_Pri(Adresa) == "dat")
                {
                    this.Projekt_OLD_Save(Adresa);
                    // Materialy.txt is written beside the chosen file and replaces any file of
                    // that name there.
                    this.Database_OLD_Save(File_Path(Adresa) + "\\Materialy.txt");
                }
                else
                {
                    this.Projekt_NEW_Save(Adresa);
                }
                SouborName = Adresa;
            }
        }

        /// <summary>
        /// Always resizes the grid to the image.
        /// </summary>
        public void Picture_Open(string Adresa)
        {
            Projekt_PIC_Open(Adresa, true);
        }

        public void Picture_Save()
        {
            Dialogy D = new Dialogy();
            // The length check skips saving when the dialog returns three characters or fewer.
            string Adresa = D.FileSave(File_Name() + " Picture", "Všechny soubory|*.*", ".bmp", "");
            if (Adresa.Length > 3)
                Projekt_PIC_Save(Adresa);
        }

        /// <summary>
        /// Adds entries into free slots without clearing the catalogs first. A "dat" choice reads
        /// the Materialy.txt beside it, and other extensions do nothing.
        /// </summary>
        public void Database_Import()
        {
            Dialogy D = new Dialogy();
            string Adresa = D.FileOpen("");
            if (File_Pri(Adresa) == "cla")
            {
                this.Database_NEW_Open(Adresa);
            }
            else
                if (File_Pri(Adresa) == "dat")
            {
                this.Database_OLD_Open(File_Path(Adresa) + "\\Materialy.txt");
            }
            D = null;
        }

        /// <summary>
        /// The "cla" reader with the default path; it adds into free slots on top of the current
        /// catalogs.
        /// </summary>
        public void Database_Load()
        {
                this.Database_NEW_Open(this.DataName);
        }

        /// <summary>
        /// Writes one line per row that has selected cells, each value being TMP minus Fce.Kelvin
        /// joined by ';'. Rows with no selection are skipped, and unselected cells leave no gap, so
        /// columns line up only when every row has the same selection pattern.
        /// </summary>
        public void SaveToExcelCSV(string Adresa)
        {
            ArrayList AL = new ArrayList();
            for (int r = 0; r < this.rY; r++)
            {
                string line = "";
                for (int s = 0; s < this.rX; s++)
                {
                    if (this.SEL[r, s])
                    {
                        if (line == "")
                            line = (this.TMP[r, s] - Fce.Kelvin).ToString();
                        else
                            line += ";" + (this.TMP[r, s] - Fce.Kelvin).ToString();
                    }
                }
                if (line != "")
                    AL.Add(line);
            }
            Fce.File_Write(AL, Adresa);
            AL = null;
        }

        /// <summary>
        /// For each selected cell, Gra.Tok_OKR supplies Q and sets Alfa through the ref argument.
        /// When Q is non-zero and the cell has a boundary slot, the written value is OKR_Teplota -
        /// Q / (Alfa × OKR_Alfa) - Fce.Kelvin, e.g. 300 - 50 / (1 × 10) = 295 before the Kelvin
        /// offset. A selected cell without a boundary writes an empty field, and Q == 0 writes
        /// nothing.
        /// </summary>
        public void SaveToExcelCSV_OKR(Grafika Gra, string Adresa)
        {
            ArrayList AL = new ArrayList();
            double Alfa = 0;

            for (int r = 0; r < this.rY; r++)
            {
                string line = "";
                for (int s = 0; s < this.rX; s++)
                {
                    if (this.SEL[r, s])
                    {
                        if (this.OKR[0, r, s] != 0)
                        {
                            float Q = Gra.Tok_OKR(r, s, ref Alfa);

                            if (Q != 0)
                            {
                                byte okr = this.OKR[0, r, s];
                                line += (this.OKR_Teplota[okr] - Q / (Alfa * this.OKR_Alfa[okr]) -Fce.Kelvin).ToString() + ";" ;
                            }
                        }
                        else
                            line += ";";
                    }
                }
                if (line != "")
                    AL.Add(line);
            }
            Fce.File_Write(AL, Adresa);
            AL = null;
        }


    }
    #endregion
}
