using Project16;                                  // Jmenný prostor
using System;                                     // Jmenný prostor
using System.Drawing;                             // Grafický a standardní rozhlraní
using System.IO;                                  // Standardní rozhlraní
using System.Windows.Forms;                       // Standardní rozhlraní

// Hlavní formulář //////////////////////////////////////////////////////////////////////////////////////////////
namespace Project16 {
/// <summary>
/// Main window controller: runs the licence check, fades in the splash logo, then turns the form
/// into the multi-window workspace and opens the first construction.
/// </summary>
public class CalA {                			  // Formulář
  public Form TForm;							  // Deklarace pole typu Form
  public int ChildCount;                          // Deklarace pole typu Integer

  private Form Forms;                             // Deklarace pole typu Form
  private MainMenu TMenu;                         // Deklarace pole typu MainMenu
  private Timer Budik;                            // Deklarace pole typu Timer
  private int Cislo;                              // Deklarace pole typu Integer
  private PictureBox PicLogo;                     // Deklarace pole typu PictureBox
  private string AdrSoub = "";                    // Deklarace pole typu String a její přiřazení pro "prázdno"

  /// <summary>
  /// Everything after the licence block runs whether the licence is valid or not. An invalid
  /// licence only adds the message and the agreement prompt.
  /// </summary>
  public CalA(System.Windows.Forms.Form xForm) {  // Konstruktorový modul "CalA(Form)"
   bool licOK = Licence.Platnost();
	string Zprava;
	string Zahlavi;
	string Nadpis1;
	string Zaver;
	string Doplneni;

	if (!licOK) {
	  Zprava = "Licence programu je NEPLATNÁ!";
	  Zprava = Zprava + "\n";
	  Zprava = Zprava + "\nSoftware poběží v režimu, kde nebude možno řešit větší konstrukce než 1024 výpočtových buněk. Pokud chcete využívat tento software neomezeně, tak prosím kontaktujte technickou podporu softwaru.";
	  Zprava = Zprava + "\n";
	  Zprava = Zprava + "\nTechnická podpora sofwaru:";
	  Zprava = Zprava + "\n\tpodpora@calc.example";
	  Zprava = Zprava + "\n";
	  Zprava = Zprava + "\nVáš aktivační kód: " + Licence.StartCode();
      MessageBox.Show(Zprava, "Calculation Area", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      Zahlavi = "Calculation Area";

      Nadpis1 = "Licenční smlouva";
      Nadpis1 = Nadpis1 + "\n";
      Nadpis1 = Nadpis1 + "\nPři používání softwaru CalA (dále jen program) souhlasíte s podmínkami této smlouvy. Smlouva se potom sjednává mezi vámi a autory programu. Pokud nesouhlasíte s podmínkami této smlouvy nepoužívejte tento program a vraťte jej distributorovi tohoto produktu.";
      Nadpis1 = Nadpis1 + "\n";
      Nadpis1 = Nadpis1 + "\nProgram se neprodává, pouze se uděluje licence k jeho užívání. Tato smlouva vám poskytuje pouze určitá práva k užívání programu. Při porušení některého z uvedených zákazů se jedná o nedodržení podmínek této smlouvy. Je tedy zakázáno:";
	  Nadpis1 = Nadpis1 + "\n";
	  Nadpis1 = Nadpis1 + "\n   > kopírovat celý nebo jen část programu";
	  Nadpis1 = Nadpis1 + "\n   > odstraňovat nebo pozměňovat části programu nebo jeho součásti";
	  Nadpis1 = Nadpis1 + "\n   > zpřístupnit program přes síť (webhosting)";
	  Nadpis1 = Nadpis1 + "\n   > provádět zpětnou analýzu programu (disassemble)";
	  Nadpis1 = Nadpis1 + "\n   > obcházet zabezpečení proti volnému šíření (cracking or debugging)";
      Nadpis1 = Nadpis1 + "\n";
      Nadpis1 = Nadpis1 + "\nProgram nenahrazuje odborný úsudek a autoři nenesou žádným způsobem odpovědnost za výsledky, jež jsou získány použitím tohoto programu. Veškerá rizika spojená s užíváním programu nesete vy. Autoři také neodpovídají za žádné vedlejší, speciální, přímé nebo nepřímé škody, ušlý zisk, ztrátu příjmu nebo nákladů na krytí vzniklých ztrát. Autoři nezaručují, že provoz tohoto programu bude plynulý a bez chyb.";
	  Nadpis1 = Nadpis1 + "\n";
	  Nadpis1 = Nadpis1 + "\nPři nedodržení uvedených smluvních podmínek se jedná o porušení autorských práv a duševního vlastnictví autorů k tomuto programu. Udělená licence může být tedy odejmuta.";
	  Nadpis1 = Nadpis1 + "\n";

	  Zaver = "\nAutoři:\tNovák Jan";
	  Zaver = Zaver + "\n\tDvořák Petr";

	  Doplneni = Nadpis1 + Zaver + "\n\nSouhlasíte s podmínkami v licenční smlouvě?";
      // Answering No closes the passed form.
      if (MessageBox.Show(Doplneni, Zahlavi, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No) {
        xForm.Close();
      }
    }


    TForm = xForm;                                // Přiřazení formuláře
    TForm.BackColor = System.Drawing.Color.Black; // Barva pozadí formuláře
    // The form starts almost invisible and OnTick raises the opacity step by step, which gives the
    // fade-in.
    TForm.Opacity = 0.01;                         // Nastavení transparentosti formuláře
    TForm.FormBorderStyle = FormBorderStyle.None; // Definice okrajů formuláře

    PicLogo = new System.Windows.Forms.PictureBox();// Vytvoření ovládacího prvku PictureBox
    PicLogo.Dock = System.Windows.Forms.DockStyle.Fill; // Vyplnění ovládacího prvku PictureBox
    // The relative path is resolved against the working directory. Image.FromFile throws if the
    // file is missing or is not an image.
    Image im = Image.FromFile("Mark.dll");        // Načtení obrázku z adresáře
    PicLogo.Image = im;                           // Vložení obrázku do ovládacího prvku PictureBox1
    PicLogo.SizeMode = PictureBoxSizeMode.CenterImage; // Nedovolí "Zoom" obrázku
    TForm.Controls.Add(PicLogo);                  // Přidání ovládacího prvku PictureBox na formulář

    Budik = new Timer();                          // Vytvoření ovládacího prvku časovače
    Budik.Tick += new System.EventHandler(OnTick);// Přiřazení metody přerušení časovače
    // With 10 ms ticks and a 0.01 step, opacity goes from 0.01 to 1 in about 99 ticks. Real tick
    // spacing is usually coarser than the interval.
    Budik.Interval = 10;                          // Intewal přerušení časovače
    Budik.Enabled = true;                         // Aktivace ovládacího prvku časovače
    Budik.Start();                                // Spuštění ovládacího prvku časovače
  }

  [STAThread]
  static void Main() {                            // Vstupní bod programu
    Form Hlavni = new Form();                     // Hlavní formulář
    new CalA(Hlavni);
    // Answering No to the agreement has already closed the form, which then ends the program.
    if (!Hlavni.IsDisposed) {
      Application.Run(Hlavni);
    }
  }

  /// <summary>
  /// Splash sequence. The logo fades in over the first ~99 ticks and stays at full opacity until
  /// tick 201, when the workspace is built exactly once.
  /// </summary>
  private void OnTick(object sender, EventArgs e) { // Metoda přerušení od časovače
    if (TForm.Opacity < 1) {                      // Pokud je transparentost formuláře nižší než 1
      TForm.Opacity = TForm.Opacity + 0.01;       // Zvyš transparentost o 0.01
    }
    Cislo++;                                      // Zvýšení počítadla přerušení
    // The timer is stopped before the workspace is built, so this branch never runs twice.
    if (Cislo > 200) {                            // Pokud je vyšší než limitní číslo (200)
      Budik.Stop();                               // Zastav přerušení časovače
      TForm_Format();                             // Uprav formulář do požadované podoby
      TForm_MainMenu();                           // Připrav hlavní menu programu
      // Taken here, before the first window opens, so it records the startup directory.
      Fce.PracovniAdresar = Environment.CurrentDirectory; // Zjištění pracovního adresáře
      // An empty file name with a positive size creates a new blank 300 x 200 construction.
      TForm_Forms(AdrSoub, new Point(300, 200));  // Založ novou konstrukci
    }
  }
  
  private void TForm_Format() {                   // Metoda úprav formátu hlavního formuláře
    TForm.Text = "Calculation Area";              // Text v záhlaví formuláře
    // The window must be an MDI container before child forms are given it as MdiParent.
    TForm.IsMdiContainer = true;                  // Vlastnost vícenásobného okna
    TForm.Opacity = 1;                            // Průhlednost okna formuláře
    PicLogo.Hide();                               // Schování ovládacího prvku PictureBox
    TForm.FormBorderStyle = FormBorderStyle.Sizable; // Vlastnost měnitelných okrajů
    TForm.WindowState = FormWindowState.Maximized;// Zvětšení formuláře na celou obrazovku
  }

  private void TForm_MainMenu() {                 // Metoda tvorby hlavního menu
    TMenu = new MainMenu();
    TForm.Menu = TMenu;
  }

  public void TForm_Forms_New() {                 // Veřejná metoda tvorby nových konstrukcí
    Dialogy DA = new Dialogy();
    // A returned size with X or Y not above zero opens nothing, as TForm_Forms shows.
    TForm_Forms("", DA.SetPoint());
    DA = null;
  }
  
  public void TForm_Forms_Open() {                // Veřejná metoda otevření konstrukce
    Dialogy DA = new Dialogy();
    string Soubor = DA.FileOpen("");              // Zvolený soubor, prázdný při zrušení
    // A good file sets its own size. One that fails to load keeps the new construction's 300 x 200
    // grid. If the dialog returns an empty name, the zero size makes TForm_Forms open nothing.
    TForm_Forms(Soubor, Soubor != "" ? new Point(300, 200) : new Point(0, 0));
    DA = null;
  }

  /// <summary>
  /// A non-empty file always opens a window. An empty one opens a window only for a strictly
  /// positive size. ChildCount goes up only when a window is actually shown. Forms always holds
  /// just the last created child.
  /// </summary>
  private void TForm_Forms(string Soubor, Point Rozmer) {// Metoda tvorby nových konstrukcí
    Forms = new System.Windows.Forms.Form();    // Vytvoření nového prázdného formuláře
    Forms.MdiParent = TForm;                    // Přiřazení rodičovského formuláře pro kontextové ovládání hlavního menu
    Forms.Width = 700;                          // Šířka formuláře
    Forms.Height = 500;                         // Výška formuláře

    if (Soubor != "") {
      new Okna(this, Forms, Rozmer, Soubor);    // Předání souboru a rozměru do formuláře
      Forms.Show();                             // Zobrazení založeného formuláře
      ChildCount++;                             // Zvýšení čítače konstrukcí o jednu
    } else {
      if (Rozmer.X > 0 & Rozmer.Y > 0) {
        new Okna(this, Forms, Rozmer, Soubor);  // Předání souboru a rozměru do formuláře
        Forms.Show();                           // Zobrazení založeného formuláře
        ChildCount++;                           // Zvýšení čítače konstrukcí o jednu
      }
    }
  }
}
}

// Katalog //////////////////////////////////////////////////////////////////////////////////////////////////////
namespace Project16 {
/// <summary>
/// Side panel that chooses materials, boundary conditions or internal sources and shows their data.
/// In the other mode it shows the temperature colour scale in StupPic instead.
/// </summary>
public class Katalog {
  private GroupBox G1;
  private GroupBox G2;
  private GroupBox G3;
  private RadioButton C1;
  private RadioButton C2;
  private RadioButton C3;
  private ListBox L1;
  public Label R0;
  private Label R1;
  private Label R2;
  private Label R3;
  private Label R4;
  private Label R5;
  public  PictureBox StupPic;
  private TData Pole;
  private Panel TPan;
  private Point StupPicMysMove = new Point(0, 0);

  public Katalog(Panel TPanel, TData pole) {      // Konstruktorový modul "Katalog(Panel, TData)"
    TPan = TPanel;
    Pole = pole;

    StupPic = new PictureBox();
    StupPic.BackColor = System.Drawing.Color.Black;
    StupPic.Dock = DockStyle.Fill;
    StupPic.Paint += new PaintEventHandler(StupPicPaint);
    StupPic.Click += new EventHandler(StupPicClick);
    StupPic.MouseMove += new System.Windows.Forms.MouseEventHandler(StupPicMouseMove);
    TPanel.Controls.Add(StupPic);
    // The scale picture shares the panel with the catalogue. Katalog_Hide and Katalog_Show switch
    // between them.
    StupPic.Hide();

    G1 = new GroupBox();
    G1.Dock = System.Windows.Forms.DockStyle.Top;
    G1.Height = 100;
    G1.Text = " Zadání: ";

    C1 = new RadioButton();
    C1.Text = "Materiály";
    C1.Dock = System.Windows.Forms.DockStyle.Top;
    C1.TabIndex = 1;
    C1.CheckedChanged += new System.EventHandler(CCheck);
    C2 = new RadioButton();
    C2.Text = "Okrajové podmínky";
    C2.Dock = System.Windows.Forms.DockStyle.Top;
    C2.TabIndex = 2;
    C2.CheckedChanged += new System.EventHandler(CCheck);
    C3 = new RadioButton();
    C3.Text = "Vnitřní zdroj";
    C3.Dock = System.Windows.Forms.DockStyle.Top;
    C3.TabIndex = 3;
    C3.CheckedChanged += new System.EventHandler(CCheck);
    // Docked controls stack in reverse order of adding, so adding C3, C2, C1 puts C1 at the top.
    G1.Controls.Add(C3);
    G1.Controls.Add(C2);
    G1.Controls.Add(C1);

    G2 = new GroupBox();
    G2.Dock = DockStyle.Top;
    G2.Height = 150;
    G2.Text = " Materiál: ";

    R1 = new Label();
    R1.Dock = System.Windows.Forms.DockStyle.Top;
    R1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
    R1.Click += new EventHandler(R1Click);

    R2 = new Label();
    R2.Dock = System.Windows.Forms.DockStyle.Top;
    R2.TextAlign = System.Drawing.ContentAlignment.TopLeft;
    // The name row is twice the default label height.
    R1.Height = 2 * R2.Height;
    R3 = new Label();
    R3.Dock = System.Windows.Forms.DockStyle.Top;
    R3.TextAlign = System.Drawing.ContentAlignment.TopLeft;
    R4 = new Label();
    R4.Dock = System.Windows.Forms.DockStyle.Top;
    R4.TextAlign = System.Drawing.ContentAlignment.TopLeft;
    G2.Controls.Add(R4);
    G2.Controls.Add(R3);
    G2.Controls.Add(R2);
    G2.Controls.Add(R1);

    G3 = new GroupBox();
    G3.Dock = System.Windows.Forms.DockStyle.Fill;
    G3.Text = " Výběr: ";

    L1 = new ListBox();
    L1.Dock = System.Windows.Forms.DockStyle.Fill;
    L1.BorderStyle = BorderStyle.None;
    L1.SelectedIndexChanged += new EventHandler(L1Select);
    G3.Controls.Add(L1);

    R0 = new Label();
    R0.Dock = System.Windows.Forms.DockStyle.Top;
    R0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
    R0.Text = "F1 - Obdélník";
    R5 = new Label();
    R5.Dock = System.Windows.Forms.DockStyle.Bottom;
    R5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
    R5.Click += new EventHandler(R5Click);

    // G3 is added first because it uses Fill and takes the space the Top- and Bottom-docked
    // controls leave.
    TPanel.Controls.Add(G3);                      // Přidání ovládacího prvku Groupbox na panel
    TPanel.Controls.Add(G2);                      // Přidání ovládacího prvku Groupbox na panel
    TPanel.Controls.Add(G1);                      // Přidání ovládacího prvku Groupbox na panel
    TPanel.Controls.Add(R0);                      // Přidání ovládacího prvku Label na panel
    TPanel.Controls.Add(R5);
    // Setting this raises CheckedChanged, which fills the list for materials.
    C1.Checked = true;                            // Implicitní nastavení ovládacího prvku RadioButton
  }                                               // Konec konstruktorového modulu "Katalog(Panel, TData)"

  public void Katalog_Hide() {
    G3.Hide();
    G2.Hide();
    G1.Hide();
    R5.Hide();
    R0.Hide();
    StupPic.Show();
  }

  public void Katalog_Show() {
    G3.Show();
    G2.Show();
    G1.Show();
    R5.Show();
    R0.Show();
    StupPic.Hide();
  }

  public void Katalog_Refresh() {
    // Checking the three buttons in turn ends on C1 and forces CheckedChanged even if C1 was
    // already checked, so the list and labels reload.
    C3.Checked = true;
    C2.Checked = true;
    C1.Checked = true;
  }

  /// <summary>
  /// Index is 1-based. Zero or a value past the item count is ignored.
  /// </summary>
  public void Katalog_Select(byte Index) {
    if (Index > 0 & Index <= L1.Items.Count) {
      L1.SelectedIndex = Index - 1;
	}
  }

  /// <summary>
  /// Runs for both the button being cleared and the one being set. The ifs read the current state,
  /// so exactly one of bDraw, bBoun and bEner ends up true.
  /// </summary>
  private void CCheck(object sender, System.EventArgs e) {
      if (C1.Checked){
        Pole.MAT_ToListBox(L1, false);
		R1.BackColor = G2.BackColor;
		Pole.bDraw = true;
		Pole.bBoun = false;
		Pole.bEner = false;
	  }
	  if (C2.Checked) {
        Pole.OKR_ToListBox(L1, false);
		R1.BackColor = System.Drawing.Color.LightBlue;
		Pole.bDraw = false;
		Pole.bBoun = true;
		Pole.bEner = false;
	  }
	  if (C3.Checked) {
        Pole.ZDR_ToListBox(L1, false);
		R1.BackColor = System.Drawing.Color.LightCoral;
		Pole.bDraw = false;
		Pole.bBoun = false;
		Pole.bEner = true;
	  }
	  R1.Text = "";
      R2.Text = "";
	  R3.Text = "";
	  R4.Text = "";
	  R5.Text = Fce.F_mXY(Pole.MetrX, Pole.MetrY);
	  if (L1.Items.Count > 0) {
	    // Selecting the first item raises L1Select, which refills the labels just cleared.
	    L1.SelectedIndex = 0;
	  }
  }

  /// <summary>
  /// Only an index above zero is used. It is stored as a byte, so it must stay within 0..255.
  /// </summary>
  private void L1Select(object sender, System.EventArgs e) {
    int Index;
	  if (C1.Checked == true) {                     // Pokud je vybrán druh "Materiál"
		Index = Pole.Metod_Index(Pole.MAT_Nazev, L1.Text);
		if (Index > 0) {
			R1.Text = Pole.MAT_Nazev[Index];
			R2.Text = Fce.F_Lam(Pole.MAT_Lambda[Index]);
			R3.Text = Fce.F_Kap(Pole.MAT_TepKap[Index]);
			R4.Text = Fce.F_Hmo(Pole.MAT_Hmotnost[Index]);
			R1.BackColor = Pole.MAT_Barva[Index];
			Pole.MAT_Akt = (byte)Index;
		}
	  }
	  if (C2.Checked == true) {                       // Pokud je vybrán druh "Okrajové podmínky"
		Index = Pole.Metod_Index(Pole.OKR_Nazev, L1.Text);
		if (Index > 0) {
			R1.Text = Pole.OKR_Nazev[Index];
			R2.Text = Fce.F_Tep(Pole.OKR_Teplota[Index]);
			R3.Text = Fce.F_Alf(Pole.OKR_Alfa[Index]);
			R4.Text = Pole.OKR_NeStac[Index];
			Pole.OKR_Akt = (byte)Index;
		}
	  }
	  if (C3.Checked == true) {                       // Pokud je vybrán druh "Vnitřní zdroj"
		Index = Pole.Metod_Index(Pole.ZDR_Nazev, L1.Text);
		if (Index > 0) {
			R1.Text = Pole.ZDR_Nazev[Index];
			R2.Text = Fce.F_Zdr(Pole.ZDR_Vykon[Index]);
			R3.Text = "";
			R4.Text = Pole.ZDR_NeStac[Index];
			Pole.ZDR_Akt = (byte)Index;
		}
	  }
  }

  private void R5Click(object sender, System.EventArgs e) {
    // Metres are turned into whole millionths for the integer dialog, e.g. 0.025 m gives 25000.
    // The point holds Y in X and X in Y, matching the label order of the dialog.
    Point pSizeMirX = new Point((int)(Math.Round(Pole.MetrY, 6) * 1000000), 
	                            (int)(Math.Round(Pole.MetrX, 6) * 1000000));
    Dialogy DA = new Dialogy();
    pSizeMirX = DA.SetFloat("Nastavení rozměru rastru", "Rozměr rastru ve směru Y[mm]", 
	                        "Rozměr rastru ve směru X[mm]", 1000, pSizeMirX, 999999, false);
	// A result of (0,0) leaves the raster size unchanged.
	if (pSizeMirX != new Point(0, 0)) {
		  float NewMetrX = pSizeMirX.X;
		  float NewMetrY = pSizeMirX.Y;
		  Pole.MetrX = NewMetrX / 1000000;
		  Pole.MetrY = NewMetrY / 1000000;
          // Refresh reloads the list and rewrites R5 with the new size.
          Katalog_Refresh();
    }	
  }

  /// <summary>
  /// After the material catalogue dialog the list is reloaded so edits appear.
  /// </summary>
  private void R1Click(object sender, System.EventArgs e) {
    Dialogy DA = new Dialogy();
	DA.KatMat(Pole);
	DA = null;
	Katalog_Refresh();

  } 

  private void StupPicMouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
    StupPicMysMove = new Point(e.X, e.Y);
  }

  private void StupPicClick(object sender, System.EventArgs e) {
    // 30 px is the width of the colour strip drawn in StupPicPaint. Clicks on the strip and clicks
    // beside it call different methods.
    if (StupPicMysMove.X < 30) {
      Pole.TepBarev();
    } else {
      Pole.TepSkala();
	}
	StupPic.Refresh();
  }

  private void StupPicPaint(object sender, System.Windows.Forms.PaintEventArgs e) {
    System.Drawing.Graphics g = e.Graphics;
	int Vyska = Pole.TextBarev;
    // This is the strip height without 10 px margins at top and bottom and one text row at each
    // end. For example, a height of 300 with Vyska 12 gives 256.
    int Plocha = StupPic.Height - 20 - (2 * Vyska);
	int PocetBarev = Pole.PocetBarev;
	Pen Tuzka = new System.Drawing.Pen(System.Drawing.Color.Black);
	System.Drawing.Font Pismo;
	System.Drawing.SolidBrush Stetec = new System.Drawing.SolidBrush(Color.White);
	int i;

	for (i = 1; i < Plocha; ++i) {
		// Plocha - i makes the top of the strip show the highest value.
		Tuzka.Color = Fce.Tep_1020(0, Plocha, Plocha - i, PocetBarev);
		g.DrawLine(Tuzka, 0, (10 + i) + Vyska, 30, (10 + i) + Vyska);
	}
	Tuzka.Dispose();
	int PocetVodorovnychCar = PocetBarev;
	// Caps the number of labels so they are at least one text row apart, e.g. 256 / 12 = 21.
	if (PocetVodorovnychCar > Plocha / Vyska) {
	  PocetVodorovnychCar = Plocha / Vyska;
	}
	// This return also keeps the Mezera and TempStep divisions from dividing by zero.
	if (PocetVodorovnychCar < 1) {
	  Stetec.Dispose();
	  return;
	}
	int Mezera = Plocha / PocetVodorovnychCar;
	int Index = 10 + Vyska / 2;
    float TempStart = Pole.TepMax;
    // There are PocetVodorovnychCar + 1 labels running from TepMax down to TepMin. For example,
    // 303.15 to 273.15 with 6 intervals gives a step of 5 and labels from 30 to 0 after Fce.Kelvin
    // is subtracted.
    float TempStep = (Pole.TepMax - Pole.TepMin) / PocetVodorovnychCar;
    // The font is 80 % of the text row height so neighbouring labels do not overlap.
    Pismo = new System.Drawing.Font("Arial", (float)(Vyska * 0.8));
	for (i = 0; i <= PocetVodorovnychCar; ++i) {
	  g.DrawString((TempStart - (TempStep * i) - Fce.Kelvin).ToString("### ### ##0.00") + Fce.JEDN, Pismo, Stetec, 40, 
	                (Index + i * Mezera));
	}
	Pismo.Dispose();
	Stetec.Dispose();
  }

}
}
