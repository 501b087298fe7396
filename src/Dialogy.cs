/*
 * Builds and shows modal Windows Forms dialogs and returns what the user entered: single numbers
 * or text, pairs of numbers, file names, a read-only list of name/value rows, and two editors that
 * work on a TData object. Float and String share one layout made by Kreate, which stores its
 * controls in fields and then hides whichever edit box is not needed. KatMat keeps the TData in
 * Pole, and its event handlers read and write the material, boundary and source tables through the
 * radio buttons, the list and the label pairs. Zmeny works the same way through aPole and the a/b
 * controls, and rewrites codes in the three 3-D grids. Several handlers create a fresh Dialogy for
 * nested prompts, so each instance's fields belong to only one open dialog.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Win32;


namespace Project16
{
	/// <summary>
	/// Holds the controls of the dialog an instance last built; Float and String rebuild them on
	/// every call, while KatMat and Zmeny keep theirs in separate field groups so their event
	/// handlers can reach them.
	/// </summary>
	public class Dialogy
	{
		/// <summary>
		/// Form, question label and the two edit boxes of the shared single-value layout; Kreate
		/// replaces all four on every call.
		/// </summary>
		Form    Okno ;
		Label   Otazka ;
		TextBox TeBox ;
		NumericUpDown NuBox ;
		/// <summary>
		/// TData being edited by KatMat; its event handlers read and write through this reference,
		/// so changes land in the caller's object.
		/// </summary>
		TData   Pole ;
		
		/// <summary>
		/// Lists the item names of the category chosen by C1 to C3; list position p maps to table
		/// index p + 1.
		/// </summary>
		ListBox L1 ;
		
		/// <summary>
		/// Category switches for KatMat: materials, boundary conditions and internal sources, in
		/// that order; their CheckedChanged handler reloads L1.
		/// </summary>
		RadioButton C1 ;
		RadioButton C2 ;
		RadioButton C3 ;
		
		/// <summary>
		/// Left-hand captions of the five detail rows in KatMat, top to bottom; RL1 also carries
		/// the current item colour as its BackColor.
		/// </summary>
		Label	RL1 ;
		Label	RL2 ;
		Label	RL3 ;
		Label	RL4 ;
		Label	RL5 ;
		
		/// <summary>
		/// Right-hand values of the five detail rows; clicking a non-empty one opens an editor for
		/// that field.
		/// </summary>
		Label	RP1 ;
		Label	RP2 ;
		Label	RP3 ;
		Label	RP4 ;
		Label	RP5 ;
		
		/// <summary>
		/// Separate state for the Zmeny dialog: the grid data, the source (a) and target (b) lists,
		/// and their category switches.
		/// </summary>
		TData   aPole ;
		
		ListBox aL1 ;
		ListBox bL1 ;
		
		RadioButton aC1,bC1 ;
		RadioButton aC2,bC2 ;
		RadioButton aC3,bC3 ;
		
		/// <summary>
		/// Builds a fresh single-value dialog with a fill colour. Docked controls added later are
		/// laid out first, so Tlacitko takes the bottom edge, Mezera sits above it, the side
		/// margins come next, then the numeric box, then the text box, and Otazka fills what is
		/// left.
		/// </summary>
		private void Kreate(Color Farva)
		{
			Okno					= new Form() ;
			Okno.FormBorderStyle	= FormBorderStyle.FixedDialog ;
			Okno.MinimizeBox		= false;
			Okno.MaximizeBox		= false;			
			Okno.BackColor			= Farva ;
			Okno.Height				= 150 ;
			Okno.Width				= 300 ;
			Okno.StartPosition		= System.Windows.Forms.FormStartPosition.CenterScreen;
			
			// Fills the remaining space and aligns its text to the bottom, so the question sits
			// just above the edit box.
			Otazka					= new Label () ;
			Otazka.Dock				= DockStyle.Fill ;
			Otazka.TextAlign		= ContentAlignment.BottomLeft ;
			Okno.Controls.Add(Otazka) ;

			TeBox					= new TextBox () ;
			TeBox.Dock				= DockStyle.Bottom ;
			Okno.Controls.Add(TeBox) ;
			
			NuBox					= new NumericUpDown () ;
			NuBox.Dock				= DockStyle.Bottom ;
			NuBox.TextAlign			= HorizontalAlignment.Center;
			NuBox.ThousandsSeparator = true ;
			Okno.Controls.Add(NuBox) ;
			
			Panel MezeraL			= new Panel () ;
			MezeraL.Dock			= DockStyle.Left ;
			MezeraL.Width			= 10 ;
			MezeraL.BackColor		= Okno.BackColor ;
			Okno.Controls.Add(MezeraL) ;
			
			Panel MezeraP			= new Panel () ;
			MezeraP.Dock			= DockStyle.Right ;
			MezeraP.Width			= 10 ;
			MezeraP.BackColor		= Okno.BackColor ;
			Okno.Controls.Add(MezeraP) ;
			
			Panel Mezera			= new Panel () ;
			Mezera.Dock				= DockStyle.Bottom ;
			Mezera.Height			= 20 ;
			Mezera.BackColor		= Okno.BackColor ;
			Okno.Controls.Add(Mezera) ;

			Panel Tlacitko			= new Panel () ;
			Tlacitko.BackColor		= Color.FromArgb(240,240,240) ;
			Tlacitko.Dock			= DockStyle.Bottom ;
			Tlacitko.Height			= 50 ;
			Okno.Controls.Add(Tlacitko) ;
			
			// Buttons get fixed positions from the panel width as measured now and have no anchor;
			// the fixed dialog border keeps that width from changing later. DialogResult closes
			// the form and becomes ShowDialog's return value.
			Button CANCEL			= new Button () ;
			CANCEL.DialogResult		= DialogResult.Cancel ;
			CANCEL.Text				= "Cancel" ;
			CANCEL.Top				= 12 ;
			CANCEL.Width			= 90 ;
			CANCEL.Height			= 25 ;			
			CANCEL.Left				= Tlacitko.Width - 100;
			Tlacitko.Controls.Add(CANCEL) ;
			
			Button OK				= new Button () ;
			OK.DialogResult			= DialogResult.OK ;
			OK.Text					= "OK" ;
			OK.Top					= 12 ;
			OK.Width				= 90 ;
			OK.Height				= 25 ;			
			OK.Left					= Tlacitko.Width - 200 ;
			Tlacitko.Controls.Add(OK) ;
		}

		/// <summary>
		/// Asks for two whole counts between 1 and 1024 with 200 and 300 as the starting values. A
		/// Point of (0, 0) means the user cancelled.
		/// </summary>
		public Point SetPoint ()
		{
			return SetFloat ("Počet buněk v rastru:", "Počet buněk ve směru Y:", "Počet buněk ve směru X:",
				1, new Point (200, 300), 1024, false) ;
		}
		
		/// <summary>
		/// Shows two numeric boxes and returns their values scaled back to integers. DecimPlace is
		/// the stored-to-shown scale: a stored 1234 with DecimPlace 100 shows as 12.34 and comes
		/// back as 1234. With Teplo set, values are also shifted by 273.15 in hundredths, so the
		/// stored value should use a scale of 100. Example: 29315 minus 27315 gives 2000, shown as
		/// 20.00; on OK (20.00 + 273.15) * 100 returns 29315.
		/// </summary>
		public Point SetFloat (string Dotaz, string DotY, string DotX, int DecimPlace, Point DecimValue, decimal DecimMAX, bool Teplo)
		{
			float PozMez	= DecimPlace ;
			float DataY		= DecimValue.X ;
			float DataX		= DecimValue.Y ;
			// The 27315 shift is in hundredths, so it only matches the 273.15 added back on OK
			// when DecimPlace is 100.
			if (Teplo) {DataY = DataY - 27315 ;}
			if (Teplo) {DataX = DataX - 27315 ;} 
			
			//********************************************
			Form    Okno = new Form () ;
			Okno.Width	= 500 ;
			Okno.Height	= 200 ;
			Okno.Text	= "Calculation Area";		
			Okno.FormBorderStyle	= FormBorderStyle.FixedDialog ;
			Okno.MaximizeBox		= false;
			Okno.MinimizeBox		= false;			
			Okno.BackColor			= Color.White ;
			Okno.StartPosition		= System.Windows.Forms.FormStartPosition.CenterScreen;			

			Panel NuP				= new Panel () ;
			NuP.Dock				= DockStyle.Fill ;
			Okno.Controls.Add (NuP) ;		
			
			Panel Left				= new Panel () ;
			Left.Dock				= DockStyle.Left ;
			// The left half of the client area holds the captions and the numeric boxes fill the
			// rest; 20 leaves room for the two 10-pixel margins.
			Left.Width				= (Okno.ClientSize.Width - 20) / 2 ;
			Okno.Controls.Add(Left) ;
			
			Label Main				= new Label () ;
			Main.Dock				= DockStyle.Top ;
			Main.TextAlign			= ContentAlignment.MiddleLeft ;
			Main.Text				= Dotaz ; 
			Main.Font				= new Font (Main.Font, FontStyle.Bold) ;			
			Okno.Controls.Add(Main) ;

			Panel Bottom			= new Panel () ;
			Bottom.Dock				= DockStyle.Top ;
			Bottom.Height			= 20 ;
			Okno.Controls.Add(Bottom) ;
			Panel MezeraL			= new Panel () ;
			MezeraL.Dock			= DockStyle.Left ;
			MezeraL.Width			= 10 ;
			Okno.Controls.Add(MezeraL) ;
			Panel MezeraP			= new Panel () ;
			MezeraP.Dock			= DockStyle.Right ;
			MezeraP.Width			= 10 ;
			Okno.Controls.Add(MezeraP) ;
			
			Label MainY				= new Label () ;
			MainY.Dock				= DockStyle.Top ;
			MainY.TextAlign			= ContentAlignment.MiddleLeft ;
			MainY.Text				= DotY ; 
			Left.Controls.Add(MainY) ;
			
			Label MainX				= new Label () ;
			MainX.Dock				= DockStyle.Top ;
			MainX.TextAlign			= ContentAlignment.MiddleLeft ;
			MainX.Text				= DotX ; 
			Left.Controls.Add(MainX) ;
			
			NumericUpDown NuBoxY	= new NumericUpDown () ;
			NuBoxY.Dock				= DockStyle.Top ;
			NuBoxY.ThousandsSeparator= true ;
			NuBoxY.Maximum			= DecimMAX ;
			// The number of decimals is log10 of the scale: 1 gives 0 places, 100 gives 2. The
			// (int) cast truncates, so a scale that is not a power of ten is rounded down to fewer
			// places.
			NuBoxY.DecimalPlaces	= (int) Math.Log10(DecimPlace) ;
			NuBoxY.Increment		= 1 ;			
			NuP.Controls.Add(NuBoxY) ;
			// Tab order starts at the X box, although the Y box is drawn above it: later
			// Top-docked controls go higher, so NuBoxX is added last and shown first.
			NuBoxY.TabIndex = 1;
			
			NumericUpDown NuBoxX	= new NumericUpDown () ;
			NuBoxX.Dock				= DockStyle.Top ;
			NuBoxX.ThousandsSeparator= true ;
			NuBoxX.Maximum			= DecimMAX ;
			NuBoxX.DecimalPlaces	= (int) Math.Log10(DecimPlace) ;
			NuBoxX.Increment		= 1 ;			
			NuP.Controls.Add(NuBoxX) ;
			NuBoxX.TabIndex = 0;
			
			Panel Nastroje			= new Panel () ;
			Nastroje.BackColor		= Color.FromArgb(240,240,240) ;
			Nastroje.Dock			= DockStyle.Bottom ;
			Nastroje.Height			= 50 ;
			Okno.Controls.Add(Nastroje) ;
			
			Button OK				= new Button () ;
			OK.Top					= 12 ;
			OK.Width				= 90 ;
			OK.Height				= 25 ;			
			OK.Left					= Nastroje.Width - 200 ;
			OK.Text					= "OK" ;
			OK.DialogResult         = DialogResult.OK ;			
			Nastroje.Controls.Add(OK) ;
			OK.TabIndex = 2;	
			
			Button CANCEL			= new Button () ;
			CANCEL.Top				= 12 ;
			CANCEL.Width			= 90 ;
			CANCEL.Height			= 25 ;			
			CANCEL.Left				= Nastroje.Width - 100 ;
			CANCEL.Text				= "Cancel" ;
			CANCEL.DialogResult     = DialogResult.Cancel ;			
			Nastroje.Controls.Add(CANCEL) ;
			CANCEL.TabIndex = 3;			
			//********************************************

			if (Teplo) {NuBoxY.Minimum= new decimal (27315,0,0,true,2) ;}
			else       {NuBoxY.Minimum= (decimal) (1 / PozMez) ;			}
			
			if (Teplo) {NuBoxX.Minimum= new decimal (27315,0,0,true,2) ;}
			else       {NuBoxX.Minimum= (decimal) (1 / PozMez) ;			}

			// If the scaled starting value is outside the set range, NumericUpDown throws here
			// rather than clamping.
			NuBoxY.Value			= (decimal) (DataY / PozMez) ;
			NuBoxX.Value			= (decimal) (DataX / PozMez) ;		
				
			if (Okno.ShowDialog ()    == DialogResult.OK)
			{
				Point Res	= new Point (0,0) ;
				// Multiplies back by the scale and truncates toward zero; Cancel or closing the
				// window returns (0, 0).
				Res.X			= (int) (NuBoxX.Value * DecimPlace) ;
				Res.Y			= (int) (NuBoxY.Value * DecimPlace) ;
				if (Teplo) {Res.X = (int) ((NuBoxX.Value + new decimal (27315,0,0,false,2)) * DecimPlace);}
				if (Teplo) {Res.Y = (int) ((NuBoxY.Value + new decimal (27315,0,0,false,2)) * DecimPlace);}				
				return Res ;
			}
			return new Point (0,0) ;
		}	
		
		/// <summary>
		/// The overloads fill in, in order: minimum 0, maximum 1000000 (999999 once a minimum is
		/// given), 3 decimals, step 1, empty caption and white background.
		/// </summary>
		public float Float (string Ask, float Def)
		{
			return Float (Ask, Def, 0, 1000000, 3, 1,"",Color.White) ;
		}	
		public float Float (string Ask, float Def, float Min)
		{
			return Float (Ask, Def, Min, 999999, 3, 1,"",Color.White) ;
		}
		public float Float (string Ask, float Def, float Min, float Max)
		{
			return Float (Ask, Def, Min, Max, 3, 1,"",Color.White) ;
		}
		public float Float (string Ask, float Def, float Min, float Max, int Decim)
		{
			return Float (Ask, Def, Min, Max, Decim, 1,"",Color.White) ;
		}
		public float Float (string Ask, float Def, float Min, float Max, int Decim, float Increm)
		{
			return Float (Ask, Def, Min, Max, Decim, Increm,"",Color.White) ;
		}
		public float Float (string Ask, float Def, float Min, float Max, int Decim, float Increm, string Cap)
		{
			return Float (Ask, Def, Min, Max, Decim, Increm,Cap,Color.White) ;
		}
		/// <summary>
		/// Shows the shared layout with the numeric box only and returns the value entered, or Def
		/// unchanged on Cancel or close. Def must lie within Min..Max, or setting Value throws.
		/// </summary>
		public float Float (string Ask, float Def, float Min, float Max, int Decim, float Increm, string Cap, Color Farva)
		{
			Kreate(Farva) ;
			
			Okno.Text				= Cap ;
			
			TeBox.Hide() ;
			NuBox.Show () ;
			
			Otazka.Text				= Ask ;
			
			// Range and decimals are set before Value so the default is checked against the
			// requested range, not the control's 0..100 default.
			NuBox.Minimum			= (decimal) (Min) ;
			NuBox.Maximum			= (decimal)  (Max) ;
			NuBox.Increment 		= (decimal) (Increm);	
			NuBox.DecimalPlaces		= Decim ;
			NuBox.Value				= (decimal) Def ;
			if (Okno.ShowDialog ()  == DialogResult.OK)
			{
				// The decimal goes back to float, so values with more than about seven significant
				// digits lose precision.
				return (float) NuBox.Value ;
			}
			return Def ;
		}
		
		/// <summary>
		/// The overloads default to at most 255 characters, an empty caption and a white
		/// background.
		/// </summary>
		public string String (string Ask, string Def)
		{
			return String (Ask,Def,255, "", Color.White) ;
		}	
		public string String (string Ask, string Def, int Mist)
		{
			return String (Ask,Def,Mist, "",Color.White) ;
		}
		public string String (string Ask, string Def, int Mist, string Cap)
		{
			return String (Ask,Def,Mist,Cap,Color.White) ;
		}
		/// <summary>
		/// Shows the shared layout with the text box only and returns the edited text, or Def
		/// unchanged on Cancel. Because Cancel returns Def, callers cannot tell Cancel apart from
		/// pressing OK without changes.
		/// </summary>
		public string String (string Ask, string Def, int Mist, string Cap, Color Farva)
		{
			Kreate(Farva) ;

			Okno.Text				= Cap ;
			
			NuBox.Hide() ;
			TeBox.Show () ;
			
			Otazka.Text				= Ask ;
			
			TeBox.Text				= Def ;
			// MaxLength limits typing only, so a longer Def set in code is kept whole.
			TeBox.MaxLength			= Mist ;

			if (Okno.ShowDialog ()  == DialogResult.OK)
			{
				return TeBox.Text ;
			}
			return Def ;
		}
		/// <summary>
		/// The filters are label|pattern pairs; the default one lists every file first, then the
		/// two project extensions.
		/// </summary>
		public string FileOpen (string FileNazev)
		{
			return FileOpen (FileNazev,"Všechny soubory|*.*|Projekt CalA 2.0 & 3.1|*.cla|Projekt CalA 1.0|*.dat","") ;
		}
		public string FileOpen (string FileNazev, string Filtr)
		{
			return FileOpen (FileNazev,Filtr,"") ;
		}
		/// <summary>
		/// Returns the chosen path, or an empty string when the user cancels, so callers test for
		/// "" rather than null.
		/// </summary>
		public string FileOpen (string FileNazev, string Filtr, string Cap)
		{
			OpenFileDialog	SelectFile	=new OpenFileDialog ();
			SelectFile.FileName			= FileNazev ;
			SelectFile.Title			= Cap ;
			SelectFile.Filter			= Filtr;
			if (SelectFile.ShowDialog () == DialogResult.OK)			
			{
				return SelectFile.FileName ;
			}
			return "" ;
		}
		/// <summary>
		/// The save default puts the project types first and adds ".cla" when the user types a name
		/// with no extension.
		/// </summary>
		public string FileSave (string FileNazev)
		{
			return FileSave (FileNazev,"Projekt CalA 2.0 & 3.1|*.cla|Projekt CalA 1.0|*.dat|Všechny soubory|*.*", ".cla","") ;
		}
		public string FileSave (string FileNazev, string Filtr)
		{
			return FileSave (FileNazev,Filtr, ".cla","") ;
		}
		public string FileSave (string FileNazev, string Filtr, string DefPripona)
		{
			return FileSave (FileNazev,Filtr, DefPripona,"") ;
		}
		/// <summary>
		/// Returns the chosen path or "" on cancel; DefaultExt is appended when the typed name has
		/// no extension.
		/// </summary>
		public string FileSave (string FileNazev, string Filtr, string DefPripona, string Cap)
		{
			SaveFileDialog	SelectFile	= new SaveFileDialog () ;
			SelectFile.DefaultExt		= DefPripona ;
			SelectFile.FileName			= FileNazev ;
			SelectFile.Filter			= Filtr ;
			SelectFile.Title			= Cap ;
			if (SelectFile.ShowDialog() == DialogResult.OK)
			{
				return SelectFile.FileName ;
			}
			return "" ;
		}

		/// <summary>
		/// Shows a read-only table and returns true only when the Export button was pressed. Row i
		/// has its name in NameValue[0, i] and its value in NameValue[1, i], so the first dimension
		/// needs at least two entries. OK, the window's close box, or Expo false all give false.
		/// </summary>
		public bool Info (string Nadpis, string [,] NameValue, bool Expo)
		{
			// The second dimension counts the rows; an empty array gives no rows and a
			// 130-pixel-high window.
			int	PocetPrvku	= NameValue.GetLength (1) ;
			//********************************************
			Form    Okno = new Form () ;
			Okno.Width	= 400 ;
			Okno.Height					= 120 ;
			Okno.Text					= "Calculation Area";		
			Okno.FormBorderStyle		= FormBorderStyle.FixedDialog ;
			Okno.MaximizeBox			= false;
			Okno.MinimizeBox			= false;			
			Okno.BackColor				= Color.White ;
			Okno.StartPosition			= System.Windows.Forms.FormStartPosition.CenterScreen;			
			
			Panel NuP					= new Panel () ;
			NuP.Dock					= DockStyle.Fill ;
			Okno.Controls.Add (NuP) ;		
			
			Panel Left					= new Panel () ;
			Left.Dock					= DockStyle.Left ;
			Left.Width					= (Okno.ClientSize.Width - 20) / 2 ;
			Okno.Controls.Add(Left) ;
			
			Label Main					= new Label () ;
			Main.Dock					= DockStyle.Top ;
			Main.TextAlign				= ContentAlignment.MiddleLeft ;
			Main.Text					= Nadpis ; 
			Main.Font					= new Font (Main.Font, FontStyle.Bold) ;			
			Okno.Controls.Add(Main) ;

			Panel Bottom				= new Panel () ;
			Bottom.Dock					= DockStyle.Top ;
			Bottom.Height				= 20 ;
			Okno.Controls.Add(Bottom) ;
			Panel MezeraL				= new Panel () ;
			MezeraL.Dock				= DockStyle.Left ;
			MezeraL.Width				= 10 ;
			Okno.Controls.Add(MezeraL) ;
			Panel MezeraP				= new Panel () ;
			MezeraP.Dock				= DockStyle.Right ;
			MezeraP.Width				= 10 ;
			Okno.Controls.Add(MezeraP) ;
			
			// The window grows by one label height per row on top of a fixed 130 for the title,
			// margins and button bar.
			Okno.Height					= 130 + Main.Height* PocetPrvku ;
			// Rows are added from last to first because each new Top-docked label is placed above
			// the ones before it, which puts row 0 at the top.
			for(int i=PocetPrvku-1;i>-1;i--)
			{
				Label LLoad				= new Label () ;
				LLoad.Dock				= DockStyle.Top ;
				LLoad.TextAlign			= ContentAlignment.MiddleLeft ;
				Left.Controls.Add(LLoad) ;

				Label PLoad				= new Label () ;
				PLoad.Dock				= DockStyle.Top ;
				PLoad.TextAlign			= ContentAlignment.MiddleLeft ;
				NuP.Controls.Add(PLoad) ;
				
				LLoad.Text				= NameValue [0,i] ;
				PLoad.Text				= NameValue [1,i] ;
			}
			
			Panel Nastroje				= new Panel () ;
			Nastroje.Dock				= DockStyle.Bottom ;
			Nastroje.BackColor			= Color.FromArgb(240,240,240) ;
			Nastroje.Height				= 50 ;
			Okno.Controls.Add(Nastroje) ;
			
			Button OK					= new Button () ;
			OK.Top						= 12 ;
			OK.Width					= 90 ;
			OK.Height					= 25 ;			
			OK.Left						= Nastroje.Width - 100 ;
			OK.Text						= "OK" ;
			OK.DialogResult				= DialogResult.OK ;			
			Nastroje.Controls.Add(OK) ;
			OK.TabIndex = 2;	
						
			if ( Expo )
			{
				Button Export				= new Button () ;
				Export.Top					= 12 ;
				Export.Width				= 90 ;
				Export.Height				= 25 ;			
				Export.Left					= Nastroje.Width - 200 ;
				Export.Text					= "Export" ;
				// Export closes the dialog with Yes, the only result that makes the method return
				// true.
				Export.DialogResult			= DialogResult.Yes ;			
				Nastroje.Controls.Add(Export) ;
				Export.TabIndex				= 3;
			}			
			//********************************************
			if (Okno.ShowDialog ()				== DialogResult.Yes)
			{
				return true ;
			}
			return false ;
		}
				
		/// <summary>
		/// Opens the catalogue editor for the material, boundary and source tables of Po and blocks
		/// until it closes. Changes are written into Po only by the save button (EDClick) and the
		/// add button (ADClick); edits made in the detail labels are lost if the window closes
		/// first.
		/// </summary>
		public void KatMat (TData Po)
		{
			Pole = Po ;
			Form    Okno = new Form () ;
			Okno.Width				= 700 ;
			Okno.Height				= 400 ;
			Okno.Text				= "Calculation Area";		
			Okno.FormBorderStyle	= FormBorderStyle.FixedDialog ;
			Okno.MaximizeBox		= false;
			Okno.MinimizeBox		= false;			
			Okno.BackColor			= Color.White ;
			Okno.StartPosition		= System.Windows.Forms.FormStartPosition.CenterScreen;			

			GroupBox RightIN		= new GroupBox () ;
			RightIN.Dock			= DockStyle.Fill ;
	
			Panel RightBIG			= new Panel () ;
			RightBIG.Dock			= DockStyle.Fill ;
			RightIN.Controls.Add (RightBIG) ;		
			
			// Value labels are added bottom-up (RP5 first) because later Top-docked controls sit
			// higher, so RP1 ends up at the top; RL5..RL1 follow the same order.
			RP5						= new Label () ;
			RP5.Dock				= DockStyle.Top ;
			RightBIG.Controls.Add(RP5) ;
			RP5.Click				+= new System.EventHandler(R5Click);
			RP4						= new Label () ;
			RP4.Dock				= DockStyle.Top ;
			RightBIG.Controls.Add(RP4) ;
			RP4.Click				+= new System.EventHandler(R4Click);
			RP3						= new Label () ;
			RP3.Dock				= DockStyle.Top ;
			RightBIG.Controls.Add(RP3) ;
			RP3.Click				+= new System.EventHandler(R3Click);
			RP2						= new Label () ;
			RP2.Dock				= DockStyle.Top ;
			RightBIG.Controls.Add(RP2) ;
			RP2.Click				+= new System.EventHandler(R2Click);
			RP2.TextAlign			= ContentAlignment.TopCenter ;
			RP1						= new Label () ;
			RP1.Dock				= DockStyle.Top ;
			RightBIG.Controls.Add(RP1) ;
			RP1.Click				+= new System.EventHandler(R1Click);
			RP1.TextAlign			= ContentAlignment.MiddleCenter ;
			// The name row is twice as tall as the other rows.
			RP1.Height				= 2 * RP2.Height ;

			Panel RightSMALL		= new Panel () ;
			RightSMALL.Dock			= DockStyle.Left ;
			RightIN.Controls.Add(RightSMALL) ;
			
			RL5						= new Label () ;
			RL5.Dock				= DockStyle.Top ;
			RightSMALL.Controls.Add(RL5) ;
			RL4						= new Label () ;
			RL4.Dock				= DockStyle.Top ;
			RightSMALL.Controls.Add(RL4) ;
			RL3						= new Label () ;
			RL3.Dock				= DockStyle.Top ;
			RightSMALL.Controls.Add(RL3) ;
			RL2						= new Label () ;
			RL2.Dock				= DockStyle.Top ;
			RightSMALL.Controls.Add(RL2) ;
			RL1						= new Label () ;
			RL1.Dock				= DockStyle.Top ;
			RightSMALL.Controls.Add(RL1) ;
			RL1.TextAlign			= ContentAlignment.MiddleLeft ;
			RL1.Height				= 2 * RL2.Height ;
			
			Okno.Controls.Add (RightIN) ;

			Panel LowestIN			= new Panel () ;
			LowestIN.Dock			= DockStyle.Bottom ;
			LowestIN.BackColor		= Color.FromArgb(240,240,240) ;
			LowestIN.Height			= 50 ;
			Okno.Controls.Add(LowestIN) ;
			
			Button AddB				= new Button () ;
			AddB.Top				= 12 ;
			AddB.Width				= 130 ;			
			AddB.Left				= 10 ;
			AddB.Height				= 25 ;
			AddB.Text				= "<< Uložit do databáze" ;
			LowestIN.Controls.Add(AddB) ;
			AddB.TabIndex			= 2;			
			AddB.Click				+= new System.EventHandler(EDClick);

			Button AddD				= new Button () ;
			AddD.Top				= 12 ;
			AddD.Width				= 130 ;			
			AddD.Left				= 150 ;
			AddD.Height				= 25 ;
			AddD.Text				= "Přidat položku" ;
			LowestIN.Controls.Add(AddD) ;
			AddD.TabIndex			= 3;
			AddD.Click				+= new System.EventHandler(ADClick);
		
			Button SummD			= new Button () ;
			SummD.Top				= 12 ;
			SummD.Width				= 130 ;			
			SummD.Left				= 290 ;
			SummD.Height			= 25 ;
			SummD.Text				= "Zaměnit položky" ;
			LowestIN.Controls.Add(SummD) ;
			SummD.TabIndex = 4;
			SummD.Click				+= new System.EventHandler(SMClick);

			Panel LeftIN			= new Panel ();
			LeftIN.Dock				= DockStyle.Left ;
			LeftIN.Width			= 250 ;
			Okno.Controls.Add (LeftIN) ;
			
			GroupBox LeftIN1		= new GroupBox () ;
			LeftIN1.Dock			= DockStyle.Fill ;
			LeftIN1.Text			= " Výběr: " ;
			
			L1						= new ListBox () ;
			L1.Dock					= DockStyle.Fill ;
			L1.BorderStyle			= BorderStyle.None ;
			L1.SelectedIndexChanged	+= new System.EventHandler (L1Select);

			GroupBox LeftIN2		= new GroupBox () ;
			LeftIN2.Dock			= DockStyle.Top ;
			LeftIN2.Height			= 100 ;
			LeftIN2.Text			= " Zadání: " ;

			C1						= new RadioButton () ;
			C1.Text					= "Materiály" ;
			C1.Dock					= DockStyle.Top ;
			C1.TabIndex				= 1;
			C1.CheckedChanged		+= new System.EventHandler (CCheck) ;
			
			C2						= new RadioButton () ;
			C2.Text					= "Okrajové podmínky" ;
			C2.Dock					= DockStyle.Top ;
			C2.TabIndex				= 2;
			C2.CheckedChanged		+= new System.EventHandler (CCheck) ;

			C3						= new RadioButton () ;
			C3.Text					= "Vnitřní zdroj" ;
			C3.Dock					= DockStyle.Top ;
			C3.TabIndex				= 3;
			C3.CheckedChanged		+= new System.EventHandler (CCheck) ;
			
			LeftIN2.Controls.Add(C3) ;
			LeftIN2.Controls.Add(C2) ;
			LeftIN2.Controls.Add(C1) ;
			
			LeftIN1.Controls.Add(L1) ;
			
			LeftIN.Controls.Add(LeftIN1) ;
			LeftIN.Controls.Add(LeftIN2) ;		
	
			// Positions are recomputed after docking, once the bottom panel has the form's width:
			// the left half holds captions, and the three buttons end at one third, two thirds and
			// the right edge of the bar.
			RightSMALL.Width		= LowestIN.Width / 2 ;
			AddB.Left				= LowestIN.Width / 3 - 130 ;
			AddD.Left				= 2 * LowestIN.Width / 3 - 130 ;
			SummD.Left				= LowestIN.Width - 130 ;
			
			// The TData flags choose the category shown first; if several are true the last one
			// checked wins, and if none are, the list stays empty until the user picks a category.
			if (Pole.bDraw)		{C1.Checked=true;}
			if (Pole.bBoun)		{C2.Checked=true;}
			if (Pole.bEner)		{C3.Checked=true;}
			//********************************************
			Okno.ShowDialog ()	;
		}
		/// <summary>
		/// Reloads L1 with the names of the checked category, sets the name row colour (the form
		/// colour for materials, fixed tints for the other two) and clears all detail rows.
		/// Selecting item 0 then runs L1Select, which fills the rows again. Radio buttons raise
		/// this for both the button being cleared and the one being set.
		/// </summary>
		void CCheck (System.Object  sender, System.EventArgs e)
		{
			if (C1.Checked)	{Pole.MAT_ToListBox(L1, false); RL1.BackColor = RL5.BackColor;}
			if (C2.Checked)	{Pole.OKR_ToListBox(L1, false);	RL1.BackColor = Color.LightBlue ; }
			if (C3.Checked)	{Pole.ZDR_ToListBox(L1, false);	RL1.BackColor = Color.LightCoral ;}
			
			RP1.BackColor = RL1.BackColor ;
			RL1.Text = ""; RP1.Text = "";
			RL2.Text = ""; RP2.Text = "";
			RL3.Text = ""; RP3.Text = "";
			RL4.Text = ""; RP4.Text = "";
			RL5.Text = ""; RP5.Text = "";
			if (L1.Items.Count > 0)	{L1.SelectedIndex=0;}
		} 
		/// <summary>
		/// Finds the selected name's index in the checked category's name table and fills the
		/// detail rows. Metod_Index results of 0 or less are skipped, so the rows stay blank when
		/// no match is found. Rows that do not apply to a category are blanked, and empty rows
		/// cannot be clicked for editing.
		/// </summary>
		void L1Select (System.Object  sender, System.EventArgs e)
		{
			int Ukaz ;
			
			if (C1.Checked)
			{
				Ukaz = Pole.Metod_Index(Pole.MAT_Nazev, L1.Text);
				if (Ukaz > 0)
				{
					RL1.BackColor	= Pole.MAT_Barva[Ukaz] ;
					RP1.BackColor	= Pole.MAT_Barva[Ukaz] ;
					RL1.Text		= "Název materiálu:" ;
					RP1.Text		= Pole.MAT_Nazev[Ukaz] ;
					RL2.Text		= "Barva materiálu:" ;
					// The colour is shown as hex text and the three physical values are formatted
					// by Fce; the same Fce methods parse them back in EDClick.
					RP2.Text		= Fce.C_ColorToHex8(Pole.MAT_Barva[Ukaz]) ;
					RL3.Text		= "Tepelná vodivost:" ;
					RP3.Text		= Fce.F_Lam(Pole.MAT_Lambda[Ukaz]) ;
					RL4.Text		= "Tepelná kapacita:" ;
					RP4.Text		= Fce.F_Kap(Pole.MAT_TepKap[Ukaz]) ;
					RL5.Text		= "Objemová hmotnost:" ;
					RP5.Text		= Fce.F_Hmo(Pole.MAT_Hmotnost[Ukaz]) ;
				}
			}
			if (C2.Checked)
			{
				Ukaz = Pole.Metod_Index(Pole.OKR_Nazev, L1.Text);
				if (Ukaz > 0)
				{
					RL1.Text		= "Název okrajové podmínky:" ;
					RP1.Text		= Pole.OKR_Nazev[Ukaz] ;
					RL2.Text		= "" ;
					RP2.Text		= "";
					RL3.Text		= "Teplota okrajové podmínky:" ;
					RP3.Text		= Fce.F_Tep(Pole.OKR_Teplota[Ukaz]) ;
					RL4.Text		= "Součinitel přestupu tepla:" ;
					RP4.Text		= Fce.F_Alf(Pole.OKR_Alfa[Ukaz]) ;
					RL5.Text		= "";
					RP5.Text		= "";
				}
			}
			if (C3.Checked)
			{
				Ukaz = Pole.Metod_Index(Pole.ZDR_Nazev, L1.Text);
				if (Ukaz > 0)
				{
					RL1.Text		= "Název vnitřního zdroje:" ;
					RP1.Text		= Pole.ZDR_Nazev[Ukaz] ;
					RL2.Text		= "" ;
					RP2.Text		= "";
					RL3.Text		= "Výkon vnitřního zdroje:" ;
					RP3.Text		= Fce.F_Zdr(Pole.ZDR_Vykon[Ukaz]) ;
					RL4.Text		= "";
					RP4.Text		= "";
					RL5.Text		= "";
					RP5.Text		= "";
				}
			}		
		}
		/// <summary>
		/// Each value click edits the label through a nested Float dialog. The Fce method is used
		/// both ways: its string overload parses the label into the default value and its float
		/// overload formats the result. Cancel returns the default, so the label keeps its value.
		/// </summary>
		void R5Click (System.Object  sender, System.EventArgs e)
		{
			if (RP5.Text != "")
			{
				Dialogy DIA = new Dialogy () ;
				// Limits are 0.1 to 99999 with 2 decimals and a step of 10.
				RP5.Text = Fce.F_Hmo (DIA.Float(RL5.Text, Fce.F_Hmo(RP5.Text),0.1f,99999,2,10,"Calculation Area"));
				DIA=null ;
			}
		}
		void R4Click (System.Object  sender, System.EventArgs e)
		{
			if (RP4.Text != "")
			{
				Dialogy DIA = new Dialogy () ;
				if (C1.Checked){RP4.Text = Fce.F_Kap (DIA.Float(RL4.Text, Fce.F_Kap(RP4.Text),0.1f,99999,2,10,"Calculation Area"));	}
				// Only materials and boundary conditions use row 4; sources leave it empty, so
				// this handler never runs for them.
				if (C2.Checked){RP4.Text = Fce.F_Alf (DIA.Float(RL4.Text, Fce.F_Alf(RP4.Text),0.1f,99999,2,0.1f,"Calculation Area"));	}
				DIA=null ;
			}
		}
		void R3Click (System.Object  sender, System.EventArgs e)
		{
			if (RP3.Text != "")
			{
				Dialogy DIA = new Dialogy () ;
				if (C1.Checked){RP3.Text = Fce.F_Lam (DIA.Float(RL3.Text, Fce.F_Lam(RP3.Text),0.01f,99999,3,0.01f,"Calculation Area"));	}			
				// The dialog shows the parsed label value, and Fce.Kelvin is added to the entered
				// value before formatting, the same shift EDClick applies when it stores
				// OKR_Teplota. The floor of -273.14 keeps the sum just above zero.
				if (C2.Checked){RP3.Text = Fce.F_Tep (Fce.Kelvin + DIA.Float(RL3.Text, Fce.F_Tep(RP3.Text),-273.14f,99999,2,0.1f,"Calculation Area"));	}			
				// Source power may be negative, from -99999 to 99999.
				if (C3.Checked){RP3.Text = Fce.F_Zdr (DIA.Float(RL3.Text, Fce.F_Zdr(RP3.Text),-99999,99999,2,0.1f,"Calculation Area"));	}			
			DIA=null ;
			}
		}		
		/// <summary>
		/// Only materials have text in row 2, so only they get the colour picker; the picker starts
		/// from the current name row colour.
		/// </summary>
		void R2Click (System.Object  sender, System.EventArgs e)
		{
			if (RP2.Text != "")
			{
				ColorDialog	FR = new ColorDialog();     
				FR.Reset();  FR.Color=RL1.BackColor ;	
				FR.FullOpen = true ;
				if (FR.ShowDialog()==DialogResult.OK)
				{
					// A pure white or pure black choice is ignored and the old colour is kept.
					if ((FR.Color!=Color.White)&(FR.Color!=Color.Black))
					{
						RL1.BackColor	= FR.Color ;
						RP1.BackColor	= FR.Color ;
						RP2.Text		= Fce.C_ColorToHex8(FR.Color) ;
					}
				}
			}
		}
		/// <summary>
		/// Renames the item through a text dialog with at most 32 characters; an empty result is
		/// ignored, so a name cannot be cleared.
		/// </summary>
		void R1Click (System.Object  sender, System.EventArgs e)
		{
			Dialogy DIA = new Dialogy () ;
			string Po = DIA.String(RL1.Text, RP1.Text,32,"Calculation Area") ;
			if (Po != "")
			{
				RP1.Text = Po;
			}
			DIA=null ;
		}				
		/// <summary>
		/// Writes the edited rows back into the tables at SelectedIndex + 1, since list position 0
		/// is table index 1; with nothing selected Kde is 0 and nothing is stored. Checking another
		/// category and then the original again forces CCheck to reload the list with the new name.
		/// Only one of the three branches can run, because after each branch the same category is
		/// checked again.
		/// </summary>
		void EDClick (System.Object  sender, System.EventArgs e)
		{
			int Kde	= L1.SelectedIndex +1 ;
			if (Kde>0)
			{
				if (C1.Checked)
				{
					Pole.MAT_Barva[Kde] = RL1.BackColor ; 
					Pole.MAT_Nazev[Kde]	= RP1.Text;
					// Text is parsed back with the same Fce formats used for display; a label
					// edited by hand into another format depends on Fce to parse it.
					Pole.MAT_Lambda[Kde]= Fce.F_Lam(RP3.Text) ;
					Pole.MAT_TepKap[Kde]= Fce.F_Kap(RP4.Text) ;
					Pole.MAT_Hmotnost[Kde]= Fce.F_Hmo(RP5.Text) ;
					
					C2.Checked			= true ;
					C1.Checked			= true ;
				}
				if (C2.Checked)
				{
					Pole.OKR_Nazev[Kde] = RP1.Text;
					// The boundary temperature is stored with Fce.Kelvin added to the parsed label
					// value, the inverse of the shift used when it is edited.
					Pole.OKR_Teplota[Kde]= Fce.Kelvin + Fce.F_Tep(RP3.Text) ;
					Pole.OKR_Alfa[Kde]	= Fce.F_Alf(RP4.Text) ;
					C1.Checked			= true ;
					C2.Checked			= true ;
				}
				if (C3.Checked)
				{
					Pole.ZDR_Nazev[Kde] = RP1.Text;
					Pole.ZDR_Vykon[Kde]	= Fce.F_Zdr(RP3.Text) ;
					C1.Checked			= true ;
					C3.Checked			= true ;
				}
			}
		}
		/// <summary>
		/// Adds a new item named "Nový" at index Count + 1 with fixed starting values, then toggles
		/// the radio buttons so the list reloads and selects the last entry. The limit of 255 keeps
		/// Count + 1 within a byte: with 254 items the new index is 255, and at 255 items nothing
		/// is added.
		/// </summary>
		void ADClick (System.Object  sender, System.EventArgs e)
		{
			if (L1.Items.Count <255 )
			{
				if (C1.Checked)
				{
					Pole.MAT_Load((byte)(L1.Items.Count +1), "Nový", Color.Red, 1f, 1f, 5f); 
					C2.Checked			= true ;
					C1.Checked			= true ;
				}
				if (C2.Checked)
				{
					Pole.OKR_Load((byte)(L1.Items.Count +1),"Nový",Fce.Kelvin,8f,""); 
					C1.Checked			= true ;
					C2.Checked			= true ;
				}
				if (C3.Checked)
				{
					Pole.ZDR_Load((byte)(L1.Items.Count +1), "Nový", 2f, ""); 
					C1.Checked			= true ;
					C3.Checked			= true ;
				}
				L1.SelectedIndex = L1.Items.Count-1;
			}
		}		
		/// <summary>
		/// The swap dialog runs on a separate Dialogy so its a/b fields do not overwrite this
		/// editor's controls; it works on the same TData object.
		/// </summary>
		void SMClick (System.Object  sender, System.EventArgs e)
		{
			Dialogy DIAL = new Dialogy() ;
			DIAL.Zmeny(Pole);
		}			
		/// <summary>
		/// Opens the replace dialog: the left side picks a source category and item, the right side
		/// a target category and item, and the button rewrites every matching grid cell in Po. It
		/// blocks until closed; the list contents in KatMat are not changed by it.
		/// </summary>
		public void Zmeny (TData Po)
		{
			aPole = Po ;
			Form    Okno = new Form () ;
			Okno.Width				= 400 ;
			Okno.Height				= 400 ;
			Okno.Text				= "Calculation Area";		
			Okno.FormBorderStyle	= FormBorderStyle.FixedDialog ;
			Okno.MaximizeBox		= false;
			Okno.MinimizeBox		= false;			
			Okno.BackColor			= Color.White ;
			Okno.StartPosition		= System.Windows.Forms.FormStartPosition.CenterScreen;			
			
			Panel RightIN			= new Panel () ;
			RightIN.Dock			= DockStyle.Fill ;
			Okno.Controls.Add (RightIN) ;		
	
			Panel LeftIN			= new Panel ();
			LeftIN.Dock				= DockStyle.Left ;
			Okno.Controls.Add (LeftIN) ;

			Panel LowestIN			= new Panel () ;
			LowestIN.Dock			= DockStyle.Bottom ;
			LowestIN.BackColor		= Color.FromArgb(240,240,240) ;
			LowestIN.Height			= 50 ;
			Okno.Controls.Add(LowestIN) ;
			
			Button AddB				= new Button () ;
			AddB.Top				= 12 ;
			AddB.Width				= 130 ;			
			AddB.Left				= 10 ;
			AddB.Height				= 25 ;
			AddB.Text				= "Změnit >>" ;
			LowestIN.Controls.Add(AddB) ;
			AddB.TabIndex			= 2;			
			AddB.Click				+= new System.EventHandler(aEDClick);

			GroupBox LeftIN1		= new GroupBox () ;
			LeftIN1.Dock			= DockStyle.Fill ;
			LeftIN1.Text			= " Výběr: " ;
			
			aL1						= new ListBox () ;
			aL1.Dock				= DockStyle.Fill ;
			aL1.BorderStyle			= BorderStyle.None ;
			
			LeftIN1.Controls.Add(aL1) ;

			GroupBox LeftIN2		= new GroupBox () ;
			LeftIN2.Dock			= DockStyle.Top ;
			LeftIN2.Height			= 100 ;
			LeftIN2.Text			= " Změnit Z: " ;

			aC1						= new RadioButton () ;
			aC1.Text				= "Materiály" ;
			aC1.Dock				= DockStyle.Top ;
			aC1.TabIndex			= 1;
			aC1.CheckedChanged		+= new System.EventHandler (aCCheck) ;
			
			aC2						= new RadioButton () ;
			aC2.Text				= "Okrajové podmínky" ;
			aC2.Dock				= DockStyle.Top ;
			aC2.TabIndex			= 2;
			aC2.CheckedChanged		+= new System.EventHandler (aCCheck) ;

			aC3						= new RadioButton () ;
			aC3.Text				= "Vnitřní zdroj" ;
			aC3.Dock				= DockStyle.Top ;
			aC3.TabIndex			= 3;
			aC3.CheckedChanged		+= new System.EventHandler (aCCheck) ;
			
			LeftIN2.Controls.Add(aC3) ;
			LeftIN2.Controls.Add(aC2) ;
			LeftIN2.Controls.Add(aC1) ;
			
			LeftIN.Controls.Add(LeftIN1) ;
			LeftIN.Controls.Add(LeftIN2) ;		

			GroupBox RightIN1		= new GroupBox () ;
			RightIN1.Dock			= DockStyle.Fill ;
			RightIN1.Text			= " Výběr: " ;
			
			bL1						= new ListBox () ;
			bL1.Dock				= DockStyle.Fill ;
			bL1.BorderStyle			= BorderStyle.None ;
			RightIN1.Controls.Add(bL1) ;

			GroupBox RightIN2		= new GroupBox () ;
			RightIN2.Dock			= DockStyle.Top ;
			RightIN2.Height			= 100 ;
			RightIN2.Text			= " Změnit NA: " ;

			bC1						= new RadioButton () ;
			bC1.Text				= "Materiály" ;
			bC1.Dock				= DockStyle.Top ;
			bC1.TabIndex			= 1;
			bC1.CheckedChanged		+= new System.EventHandler (bCCheck) ;
			
			bC2						= new RadioButton () ;
			bC2.Text				= "Okrajové podmínky" ;
			bC2.Dock				= DockStyle.Top ;
			bC2.TabIndex			= 2;
			bC2.CheckedChanged		+= new System.EventHandler (bCCheck) ;

			bC3						= new RadioButton () ;
			bC3.Text				= "Vnitřní zdroj" ;
			bC3.Dock				= DockStyle.Top ;
			bC3.TabIndex			= 3;
			bC3.CheckedChanged		+= new System.EventHandler (bCCheck) ;
			
			RightIN2.Controls.Add(bC3) ;
			RightIN2.Controls.Add(bC2) ;
			RightIN2.Controls.Add(bC1) ;
			
			RightIN.Controls.Add(RightIN1) ;
			RightIN.Controls.Add(RightIN2) ;		


			// The single button is centred in the bottom bar once docking has given the bar its
			// width.
			AddB.Left				= LowestIN.Width / 2 - 65 ;
			
			// Checking materials on both sides fires aCCheck and bCCheck, which fill both lists
			// and select their first items.
			aC1.Checked = true;
			bC1.Checked = true;
			
			Okno.ShowDialog()		;
		}
		/// <summary>
		/// Reloads the source list for the checked category and selects its first entry if there is
		/// one.
		/// </summary>
		void aCCheck (System.Object  sender, System.EventArgs e)
		{
			if (aC1.Checked)	{aPole.MAT_ToListBox(aL1, false); }
			if (aC2.Checked)	{aPole.OKR_ToListBox(aL1, false);}
			if (aC3.Checked)	{aPole.ZDR_ToListBox(aL1, false);}
			if (aL1.Items.Count > 0)	{aL1.SelectedIndex=0;}
		}
		/// <summary>
		/// Reloads the target list from the same TData and selects its first entry if there is one.
		/// </summary>
		void bCCheck (System.Object  sender, System.EventArgs e)
		{
			if (bC1.Checked)	{aPole.MAT_ToListBox(bL1, false); }
			if (bC2.Checked)	{aPole.OKR_ToListBox(bL1, false);}
			if (bC3.Checked)	{aPole.ZDR_ToListBox(bL1, false);}
			if (bL1.Items.Count > 0)	{bL1.SelectedIndex=0;}
		}

		/// <summary>
		/// Walks every cell of the rZ × rY × rX grids and replaces the source code with the target
		/// code according to the category pair. List position p means code p + 1; -1 (no selection)
		/// becomes 0 and skips the walk. In these grids 0 is the value written to clear a cell.
		/// Moving to a boundary condition clears MAT and ZDR; moving to a material clears the old
		/// boundary or source code; material → source adds the source and keeps the material.
		/// </summary>
		void aEDClick (System.Object  sender, System.EventArgs e)
		{
			byte Puvodni	= (byte) (aL1.SelectedIndex +1);
			byte Nova 		= (byte) (bL1.SelectedIndex +1);
			bool bstena		= true ;
			if (Puvodni>0 & Nova>0 )
			{
				for(int i=0;i<aPole.rZ;i++)
				{
					for(int j=0;j<aPole.rY;j++)
					{
						for(int k=0;k<aPole.rX;k++)
						{
							if ((aC1.Checked) & (bC1.Checked))
							{
								if (aPole.MAT [i,j,k] == Puvodni){aPole.MAT [i,j,k] = Nova;	}
							}
							if ((aC1.Checked) & (bC2.Checked))
							{
								if (aPole.MAT [i,j,k] == Puvodni)
								{
									aPole.OKR [i,j,k] = Nova;
									aPole.MAT [i,j,k] = 0 ;
									aPole.ZDR [i,j,k] = 0 ;
								}
							}
							if ((aC1.Checked) & (bC3.Checked))
							{
								if (aPole.MAT [i,j,k] == Puvodni){aPole.ZDR [i,j,k] = Nova;	}
							}
							if ((aC2.Checked) & (bC1.Checked))
							{
								if (aPole.OKR [i,j,k] == Puvodni)
								{
									aPole.MAT [i,j,k] = Nova;
									aPole.OKR [i,j,k] = 0;

								}
							}
							if ((aC2.Checked) & (bC2.Checked))
							{
								if (aPole.OKR [i,j,k] == Puvodni){aPole.OKR [i,j,k] = Nova;}
							}
							// Boundary → source is refused: the flag is cleared inside the loop,
							// so the message shows only when the grid has at least one cell, and
							// no cell is changed.
							if ((aC2.Checked) & (bC3.Checked))
							{
								bstena		= false ;
							}
							if ((aC3.Checked) & (bC1.Checked))
							{
								if (aPole.ZDR [i,j,k] == Puvodni)
								{
									aPole.MAT [i,j,k] = Nova;
									aPole.ZDR [i,j,k] = 0;
								
								}
							}
							if ((aC3.Checked) & (bC2.Checked))
							{
								if (aPole.ZDR [i,j,k] == Puvodni)
								{
									aPole.OKR [i,j,k] = Nova;
									aPole.MAT [i,j,k] = 0;
									aPole.ZDR [i,j,k] = 0;
								}
							}
							if ((aC3.Checked) & (bC3.Checked))
							{
								if (aPole.ZDR [i,j,k] == Puvodni){aPole.ZDR [i,j,k] = Nova;	}
							}
						}
					}
				}
			}
			if (!bstena)
			{
				// The message explains that a source needs a material under it, and suggests
				// changing the boundary to a material first and then the material to a source.
				MessageBox.Show ("Nelze tuto akci provést, protože pod zdrojem nemusí být materiál!\n\nProto zvolte následující postup:\n\n1. Okrajová podmínka -> Materiál\n2. Materiál -> Vnitřní zdroj", 
				"Calculation Area"
				) ;
			}				
		}
		
		/// <summary>
		/// Shows a fixed information message box built from program, contact and licence lines.
		/// </summary>
		public void Reklama()
		{
			string	Text = "Program CalA Professional" ;
				Text += "\n" ;
				Text += "\nJan Novák - email: novak.j@autori.example";
				Text += "\nPetr Dvořák - email: dvorak.p@autori.example" ;
				Text += "\n" ;
				Text += "\nhttp://www.autori.example/cala_uvod.html" ;
				Text += "\n" ;
				Text += "\nLicenční číslo: ";
			MessageBox.Show(Text, "Calculation Area", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		
		/// <summary>
		/// Shows the licence terms as one long message box; the text is built by appending lines
		/// separated by newlines.
		/// </summary>
		public void Autor()
		{
			string	Text = "Licenční smlouva" ;
				Text += "\n" ;
				Text += "\nPři používání softwaru CalA (dále jen program) souhlasíte s podmínkami této smlouvy. " + "Smlouva se potom sjednává mezi vámi a autory programu. " +"Pokud nesouhlasíte s podmínkami této smlouvy nepoužívejte tento program a vraťte jej distributorovi tohoto produktu.";
				Text += "\n" ;
				Text += "\nProgram se neprodává, pouze se uděluje licence k jeho užívání. Tato smlouva vám poskytuje pouze určitá práva k užívání programu. Při porušení některého z uvedených zákazů se jedná o nedodržení podmínek této smlouvy. Je tedy zakázáno:";
				Text += "\n";
				Text += "\n   > kopírovat celý nebo jen část programu";
				Text += "\n   > odstraňovat nebo pozměňovat části programu nebo jeho součásti";
				Text += "\n   > zpřístupnit program přes síť (webhosting)";
				Text += "\n   > provádět zpětnou analýzu programu (disassemble)";
				Text += "\n   > obcházet zabezpečení proti volnému šíření (cracking or debugging)";
				Text += "\n";
				Text += "\nProgram nenahrazuje odborný úsudek a autoři nenesou žádným způsobem odpovědnost za výsledky, jež jsou získány použitím tohoto programu. Veškerá rizika spojená s užíváním programu nesete vy. Autoři také neodpovídají za žádné vedlejší, speciální, přímé nebo nepřímé škody, ušlý zisk, ztrátu příjmu nebo nákladů na krytí vzniklých ztrát. Autoři nezaručují, že provoz tohoto programu bude plynulý a bez chyb.";
				Text += "\n";
				Text += "\nPři nedodržení uvedených smluvních podmínek se jedná o porušení autorských práv a duševního vlastnictví autorů k tomuto programu. Udělená licence může být tedy odejmuta.";
				Text += "\n";
				Text += "\nAutoři:";
				Text += "\tNovák Jan";
				Text += "\n\tDvořák Petr";
				Text += "\n";
				Text += "\nTechnická podpora sofwaru:" ;
				Text += "\n\tnovak.j@autori.example" ;
			MessageBox.Show(Text, "Calculation Area", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public void Regi()
		{
		}
	}
}
