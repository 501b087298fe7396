using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace Project16
{
	/// <summary>
	/// V této tříde jsou implementovány funkce pro kreslení sítě, materiálu,
	/// proudění atd.
	/// </summary>
	public class Grafika
	{
        #region METODY
        #region GRAFIKA
        private TData Pole;

		private PictureBox xPic;
		public Graphics G;

		/// <summary>
		/// Pozice kde začal výběr.
		/// </summary>
		public Point MysDown = new Point(0,0);
		/// <summary>
		/// Pozice kde skončil výběr.
		/// </summary>
		public Point MysUp = new Point(0,0);
		/// <summary>
		/// Pozice kde je kurzor myši nad grafikou.
		/// </summary>
		public Point MysMove = new Point(0,0);
		/// <summary>
		/// Pozice kde začalo posunutí.
		/// </summary>
		public Point MouseDown;
		/// <summary>
		/// Aktuální pozice při posunutí.
		/// </summary>
		public Point MouseMove;

		/// <summary>
		/// Levý horní roh grafiky
		/// </summary>
		private Point LH = new Point(0,0);
		/// <summary>
		/// Pravý dolní roh grafiky
		/// </summary>
		private Point PD = new Point(0,0);

		/// <summary>
		/// Posunutí sítě o "StartX"
		/// </summary>
		private int StartX = 20;
		/// <summary>
		/// Posunutí sítě o "StartY"
		/// </summary>
		private int StartY = 20;

		/// <summary>
		/// Místo pro ukládání jednotlivých čtverečků.
		/// </summary>
		private Rectangle[] rects;
		
		/// <summary>
		/// Pero (grafické pero) pro kreslení čar.
		/// </summary>
		private Pen Pero;
		
		/// <summary>
		/// Pole pro dočasné ukládání.
		/// </summary>
		private ArrayList AL;
		
		/// <summary>
		/// Štětec (grafický) pro plnění.
		/// </summary>
		private SolidBrush brush00;
		/// <summary>
		/// Štětec (grafický) pro plnění.
		/// </summary>
		private SolidBrush brush01;
		/// <summary>
		/// Štětec (grafický) pro plnění.
		/// </summary>
		private SolidBrush brush02;
		
		public Color BarvaRastru = Color.Gray;
		public Color BarvaOkrPod = Color.Blue;
		public Color BarvaAKT = Color.Black;
		public Color BarvaSEL = Color.Green;
		public Color BarvaTOK = Color.Black;

		/// <summary>
		/// Příznaky již zpracovaných buněk při kreslení.
		/// </summary>
		private bool[,] Bylo;
        #endregion
        #endregion

        #region KONSTRUKTOR
        /// <summary>
        /// Konstuktor pro grafický objekt.
        /// </summary>
        /// <param name="TPic"></param>
        /// <param name="pole"></param>
        public Grafika(PictureBox TPic, TData pole)
		{
			xPic = TPic;
			Pole = pole;
		}
        #endregion


        #region FCE WHEEL
        /// <summary>
        /// Funkce pro zmenšování a zvětšování obrázku.
        /// </summary>
        /// <param name="Delta"></param>
        /// <param name="Y"></param>
        /// <param name="X"></param>
        public void MouseWheel(int Delta, int Y, int X)
		{
			// The cell pixel sizes are re-proportioned to the metric aspect before scaling, so
			// doubling and halving keep the ratio.
			RozmerPomer();
			
			// The wheel coordinates arrive relative to the parent, so the picture offset is
			// subtracted to get picture coordinates.
			X -= xPic.Left;
			Y -= xPic.Top;

			if(!xPic.Focused) xPic.Focus();

			//Zoom-IN-OUT + odstranění chyb v zobrazovaní (méně větší a více menší)
			if(Delta > 0)
			{
				// Cell size is capped below 400 pixels before doubling. Shrinking stops at 3 or
				// less, so integer halving never reaches 0 and never divides by zero in LHaPD and
				// ColRow.
				if(Pole.mX < 400 & Pole.mY < 400)
				{
					Pole.mX *= 2;
					Pole.mY *= 2;
					
					// This scales the offset between the cursor and the grid origin by the same
					// factor of 2 as the cell size, so the cell under the cursor stays under it.
					// For example, with StartX 20 and cursor at 100, the offset 80 becomes 160 and
					// StartX becomes -60.
					StartX -= (X - StartX);
					StartY -= (Y - StartY);
				}
			}
			else
			{
				if(Pole.mX > 3 & Pole.mY > 3)
				{
					Pole.mX /= 2;
					Pole.mY /= 2;

					// On zoom out the origin moves halfway toward the picture centre rather than
					// around the cursor.
					StartX += (xPic.Width / 2 - StartX) / 2;
					StartY += (xPic.Height / 2 - StartY) / 2;
				}
			}

			Omezeni();
			xPic.Refresh();
		}
		#endregion


		#region FCE RASTR
		/// <summary>
		/// Výpočet kolik prvků vejde do grafického plátna.
		/// </summary>
		private void LHaPD()
		{
			LH = new Point(0,0);
			if(StartX < 0)
			{
				// LH is the first visible cell index and PD is one past the last, clamped to the
				// grid size. Draw loops iterate the half-open range [LH, PD).
				LH.X = -StartX / Pole.mX;
			}
			else
			{
				LH.X = 0;
			}
			if(StartY < 0)
			{
				LH.Y = -StartY / Pole.mY;
			}
			else
			{
				LH.Y = 0;
			}
			PD = new Point(0,0);
			if(StartX < xPic.Width)
			{
				// The +1 covers the partly visible cell at the right and bottom edge. Integer
				// division alone would drop it.
				PD.X = ((xPic.Width - StartX) / Pole.mX) + 1;
			}
			else
			{
				PD.X = 0;
			}
			if(PD.X > Pole.rX)
			{
				PD.X = Pole.rX;
			}
			if(StartY < xPic.Height)
			{
				PD.Y = ((xPic.Height - StartY) / Pole.mY) + 1;
			}
			else
			{
				PD.Y = 0;
			}
			if(PD.Y > Pole.rY)
			{
				PD.Y = Pole.rY;
			}

			Omezeni();
		}

		/// <summary>
		/// Metoda pro omezení přejíždění síty mimo přístupný areál.
		/// </summary>
		private void Omezeni()
		{
			if(StartX > xPic.Width)
			{
				StartX = xPic.Width - Pole.mX;
			}
			if(StartY > xPic.Height)
			{
				StartY = xPic.Height - Pole.mY;
			}

			// The grid may slide left or up until only one cell stays visible, and may slide right
			// or down until it starts at the picture edge less one cell.
			if(StartX < -Pole.rX * Pole.mX)
			{
				StartX = -Pole.rX * Pole.mX + Pole.mX;
			}
			if(StartY < -Pole.rY * Pole.mY)
			{
				StartY = -Pole.rY * Pole.mY + Pole.mY;
			}
		}

		/// <summary>
		/// Posunutí grafiky.
		/// </summary>
		public void Posun_Mys()
		{
			// Mouse deltas are multiplied by the cell size here. The caller appears to supply cell
			// indices, not pixels, so the pan moves by whole cells.
			StartX += (MouseMove.X - MouseDown.X) * Pole.mX;
			StartY += (MouseMove.Y - MouseDown.Y) * Pole.mY;

			Omezeni();
		}

		/// <summary>
		/// Posunout v síti se šipkami po čtverečku.
		/// </summary>
		/// <param name="sX"></param>
		/// <param name="sY"></param>
		public void Posun_Key(int sX, int sY)
		{
			StartX -= sX;
			StartY -= sY;

			Omezeni();
		}

		/// <summary>
		/// Poměr XY
		/// </summary>
		public void RozmerPomer()
		{
			float Pomer;
			if(Pole.MetrX > Pole.MetrY)
			{
				Pomer = Pole.MetrX / Pole.MetrY;
				// Only the side along the longer metric axis is recomputed from the other one. For
				// example, with MetrX 2, MetrY 1 and mY 10, mX becomes 20.
				Pole.mX = (int)(Pole.mY * Pomer);
			}
			else
			{
				Pomer = Pole.MetrY / Pole.MetrX;
				Pole.mY = (int)(Pole.mX * Pomer);
			}
		}
		#endregion


		#region FUNKCE DRAW
		/// <summary>
		/// Kreslení sítě do grafického plátna.
		/// </summary>
		public void DrawNET()
		{
			LHaPD();
			int radek = PD.X - LH.X;
			int sloupce = PD.Y - LH.Y;
			
			// The rects array has one slot per visible cell, indexed row-major by
			// (iy-LH.Y)*width+(ix-LH.X).
			rects = new Rectangle[radek * sloupce];
			Pero = new Pen(BarvaRastru, 1);
			for( int iy = LH.Y; iy < PD.Y; iy++)
			{
				for( int ix = LH.X; ix < PD.X; ix++)
				{
					rects[(radek) * (iy - LH.Y) + (ix - LH.X)] = new Rectangle(ix * Pole.mX + StartX, iy * Pole.mY + StartY, Pole.mX, Pole.mY);
				}
			}
			
			// DrawRectangles is skipped when nothing is visible, because an empty array cannot be
			// passed to it.
			if((radek) * (sloupce) != 0)
			{
				G.DrawRectangles(Pero, rects);
			}
			rects = null;
			Pero.Dispose();
		}

		/// <summary>
		/// Vykreslí materiál.
		/// </summary>
		public void DrawMAT()
		{
			LHaPD();
			brush00 = new SolidBrush(Color.Gray);

			bool Koniec = false;
			AL = new ArrayList();
			
			// Bylo is sized to the whole grid, but only the visible window is ever read or
			// written.
			Bylo = new bool[Pole.rY,Pole.rX];
			for(int iy = LH.Y; iy < PD.Y; iy++)
			{
				for(int ix = LH.X; ix < PD.X; ix++)
				{
					//Materiál je prázdný a tak tam nemusím kreslit
					if(Pole.MAT[0,iy,ix] == 0)
					{
						Bylo[iy,ix] = true;
					}
					else
					{
						Bylo[iy,ix] = false;
					}
				}
			}
			
			// Each pass collects every not-yet-drawn visible cell of the first material found and
			// fills them with one FillRectangles call. The loop ends when a pass finds no undrawn
			// cell, so the number of passes equals the number of distinct visible materials plus
			// one.
			while(!Koniec)
			{
				byte mat = 0;
				AL.Clear();
				//Vyhledání všech prvků.
				for(int iy = LH.Y; iy < PD.Y; iy++)
				{
					for(int ix = LH.X; ix < PD.X; ix++)
					{
						if(!Bylo[iy,ix])
						{
							if(mat == 0)
							{
								mat = Pole.MAT[0,iy,ix];
							}

							if(Pole.MAT[0,iy,ix] == mat)
							{
								AL.Add(new Rectangle(ix * Pole.mX + StartX,
									iy * Pole.mY + StartY, Pole.mX, Pole.mY));
								
								Bylo[iy,ix] = true;
							}
						}
					}
				}

				if(mat != 0)
				{
					rects = new Rectangle[AL.Count];
					AL.CopyTo(rects);

					brush00.Color = Pole.MAT_Barva[mat];
					G.FillRectangles(brush00, rects);
				}
				else
					Koniec = true;
			}
			rects = null;
			Bylo = null;
			AL = null;
		}

		/// <summary>
		/// Vykreslí okrajové podminky.
		/// </summary>
		public void DrawOKR()
		{
			LHaPD();

			// Each cell is rendered into a bitmap one pixel smaller than the cell, then copied
			// inside the grid lines at +1 offset, so the grid outline is not painted over.
			Bitmap PomObrazek = new Bitmap(Pole.mX - 1, Pole.mY - 1);
			Graphics g = Graphics.FromImage(PomObrazek);

			Font Pisma = new Font("Arial", 1);
			// The text size is one seventh of the smaller cell side. At 7 pixels or less a cross
			// is drawn in place of text.
			int TextSize = Fce.MinMax(Pole.mX, Pole.mY).X / 7;
			if(TextSize > 1)
			{
				Pisma.Dispose();
				Pisma = new Font("Arial", TextSize);
			}

			StringFormat SF = new StringFormat();
			SF.FormatFlags = StringFormatFlags.DirectionRightToLeft;
			
			Pero = new Pen(BarvaRastru, 1);
			brush00 = new SolidBrush(xPic.BackColor);
			brush01 = new SolidBrush(BarvaRastru);
			brush02 = new SolidBrush(BarvaOkrPod);

			Bylo = new bool[Pole.rY,Pole.rX];
			for(int iy = LH.Y; iy < PD.Y; iy++)
			{
				for(int ix = LH.X; ix < PD.X; ix++)
				{
					//Okrajová podmínka je prázdná a tak tam nemusím kreslit
					if(Pole.OKR[0,iy,ix] == 0)
					{
						Bylo[iy,ix] = true;
					}
					else
					{
						Bylo[iy,ix] = false;
					}
				}
			}
			
			bool Koniec = false;
			while(!Koniec)
			{
				byte OkrID = 0;
				string NeStac;
				
				//Vyhledání všech prvků.
				for(int iy = LH.Y; iy < PD.Y; iy++)
				{
					for(int ix = LH.X; ix < PD.X; ix++)
					{
						if(!Bylo[iy,ix])
						{
							if(OkrID == 0)
							{
								OkrID = Pole.OKR[0,iy,ix];
							}
							
							// The tile is cleared for every undrawn cell, and DrawImage below
							// copies it even for cells of another ID. Those cells are drawn again
							// with their own text in a later pass.
							g.FillRectangle(brush00, 0, 0, Pole.mX - 1, Pole.mY - 1);
							
							if(Pole.OKR_NeStac[OkrID] == "")
							{
								NeStac = "Stacio";
							}
							else
							{
								NeStac = "NeStac";
							}
							
							if(Pole.OKR[0,iy,ix] == OkrID)
							{
								if(TextSize > 1)
								{
									g.DrawString(OkrID.ToString(), Pisma, brush01, Pole.mX - 1, 0, SF);
									g.DrawString(NeStac,           Pisma, brush01, 0, 0);
									// The boundary temperature is stored in kelvin and shown in
									// °C, hence the subtraction of Fce.Kelvin.
									g.DrawString("t = " + (Pole.OKR_Teplota[OkrID] - Fce.Kelvin).ToString("F2"), Pisma, brush02, 0, (3 * Pole.mY)/7);
									g.DrawString("α = " + (Pole.OKR_Alfa[OkrID]).ToString("F1"),              Pisma, brush02, 0, (5 * Pole.mY)/7);
								}
								else
								{
									g.DrawLine(Pero, 0, 0, Pole.mX - 1, Pole.mY - 1);
									g.DrawLine(Pero, 0, Pole.mY-1, Pole.mX - 1, 0);
								}
								
								Bylo[iy,ix] = true;
							}

							G.DrawImage(PomObrazek, ix * Pole.mX + StartX + 1, iy * Pole.mY + StartY + 1, Pole.mX - 1, Pole.mY - 1);
						}
					}
				}
				
				if(OkrID == 0)
				{
					Koniec = true;
				}
			}
			
			Bylo = null;
			g.Dispose();
			PomObrazek.Dispose();
			Pisma.Dispose();
			SF.Dispose();
			Pero.Dispose();
			brush00.Dispose();
			brush01.Dispose();
			brush02.Dispose();
		}

		/// <summary>
		/// Vykreslí zdroje tepla.
		/// </summary>
		/// <param name="Vystup"></param>
		public void DrawZDR(bool Vystup)
		{
			LHaPD();
			Bitmap PomObrazek = new Bitmap(Pole.mX - 1, Pole.mY - 1);
			Graphics g = Graphics.FromImage(PomObrazek);

			Font Pisma = new Font("Arial", 1);
			int TextSize = Fce.MinMax(Pole.mX, Pole.mY).X / 7;
			if(TextSize > 1)
			{
				Pisma.Dispose();
				Pisma = new Font("Arial", TextSize);
			}

			StringFormat SF = new StringFormat();
			SF.FormatFlags = StringFormatFlags.DirectionRightToLeft;

			Pero = new Pen(BarvaRastru, 1);
			brush00 = new SolidBrush(xPic.BackColor);
			brush01 = new SolidBrush(BarvaRastru);
			brush02 = new SolidBrush(BarvaOkrPod);

			Bylo = new bool[Pole.rY,Pole.rX];
			for(int iy = LH.Y; iy < PD.Y; iy++)
			{
				for(int ix = LH.X; ix < PD.X; ix++)
				{
					//Zdroj je prázdný a tak tam nemusím kreslit
					if(Pole.ZDR[0,iy,ix] == 0)
					{
						Bylo[iy,ix] = true;
					}
					else
					{
						Bylo[iy,ix] = false;
					}
				}
			}

			bool Koniec = false;
			while(!Koniec)
			{
				byte ZdrID = 0;
				
				//Vyhledání všech prvků.
				for(int iy = LH.Y; iy < PD.Y; iy++)
				{
					for(int ix = LH.X; ix < PD.X; ix++)
					{
						if(!Bylo[iy,ix])
						{
							if(ZdrID == 0)
							{
								ZdrID = Pole.ZDR[0,iy,ix];
							}

							byte a = Pole.MAT[0,iy,ix];
							//Zjistíme barvu kreslení pro daný prvek
							if(Vystup == false)
							{
								brush01.Color = Pole.MAT_Barva[a];
							}
							else
							{
								// With Vystup set, the tile background uses the temperature colour
								// instead of the material colour, so sources blend with the
								// temperature view.
								brush01.Color = Pole.TMP_Color(iy,ix);
							}

							//Vymažeme čtverec a nakreslíme ho v Pomocném obrázku

							//Smažem
							g.FillRectangle(brush01, 0, 0, Pole.mX - 1, Pole.mY - 1);
							//Kreslím kruh
							g.FillEllipse(brush00, 0, 0, Pole.mX - 2, Pole.mY - 2);

							if(Pole.ZDR[0,iy,ix] == ZdrID)
							{
								//Tisk ID + výkonu pomocí metod pro kreslení textu
								if(TextSize > 1)
								{
									g.DrawString(ZdrID.ToString(), Pisma, brush01, Pole.mX - 1, 0, SF);
									g.DrawString("Q = " + (Pole.ZDR_Vykon[ZdrID]).ToString("F2"),              Pisma, brush02, 0, (3 * Pole.mY)/7);
								}
								else
								{
									g.DrawLine(Pero, 0, 0, Pole.mX - 1, Pole.mY - 1);
									g.DrawLine(Pero, 0, Pole.mY-1, Pole.mX - 1, 0);
								}
								Bylo[iy,ix] = true;
							}
							
							G.DrawImage(PomObrazek, ix * Pole.mX + StartX + 1, iy * Pole.mY + StartY + 1, Pole.mX - 1, Pole.mY - 1);
						}
					}
				}
				
				if(ZdrID == 0)
				{
					Koniec = true;
				}
			}
			Bylo = null;
			g.Dispose();
			PomObrazek.Dispose();
			Pisma.Dispose();
			SF.Dispose();
			Pero.Dispose();
			brush00.Dispose();
			brush01.Dispose();
			brush02.Dispose();
		}


		/// <summary>
		/// Vykreslí pole teplot.
		/// </summary>
		public void DrawTMP()
		{
			LHaPD();
			
			brush02 = new SolidBrush(BarvaRastru);
			RectangleF czR = new RectangleF(0, 0, Pole.mX, Pole.mY);

			for(int iy = LH.Y; iy < PD.Y; iy++)
			{
				for(int ix = LH.X; ix < PD.X; ix++)
				{
					//Není tepelně vodivý - nelze vyjádřit teplotu
					if(Pole.TMP[iy,ix] != 0)
					{
						czR.X = ix * Pole.mX + StartX;
						czR.Y = iy * Pole.mY + StartY;

						brush02.Color = Pole.TMP_Color(iy,ix);
						G.FillRectangle(brush02, czR);
					}
				}
			}
		}

		/// <summary>
		/// Vykreslí tok.
		/// </summary>
		public void DrawTOK()
		{
			LHaPD();
			
			Pero = new Pen(BarvaTOK, 1);
			
			// Arrows are drawn every TokySize cells, with length TokySize times half the smaller
			// cell side, so neighbouring arrows do not overlap. The visibility test here is
			// inclusive at PD, unlike the draw loops.
			for(int iy = 0; iy < Pole.rY; iy += Pole.TokySize)
			{
				for(int ix = 0; ix < Pole.rX; ix += Pole.TokySize)
				{
					if(Pole.TMP[iy,ix] != 0)
					{
						if(PD.Y >= iy & iy >= LH.Y & PD.X >= ix & ix >= LH.X)
						{
							int Delka = Pole.TokySize * (Fce.MinMax(Pole.mX, Pole.mY).X / 2);
							
							Point TJ = Fce.Strany(Fce.ByteToAngle(Pole.ANGLE[iy,ix]), Delka);
							Point ST = Fce.Strany(Fce.ByteToAngle(Pole.ANGLE[iy,ix]), Delka / 5);
							
							int X = ix * Pole.mX + StartX + (Pole.mX / 2);
							int Y = iy * Pole.mY + StartY + (Pole.mY / 2);

							// The arrow's two sides start at ST rotated a quarter turn, with X and
							// Y swapped, and meet at the tip TJ. The screen Y axis points down,
							// hence the minus on TJ.Y.
							G.DrawLine(Pero, X + ST.Y, Y + ST.X, X + TJ.X, Y - TJ.Y);
							G.DrawLine(Pero, X - ST.Y, Y - ST.X, X + TJ.X, Y - TJ.Y);
						}
					}
				}
			}
		}

		/// <summary>
		///Vykreslí  oblasti "AKT".
		/// </summary>
		public void DrawAKT()
		{
			LHaPD();

			brush00 = new SolidBrush(BarvaAKT);

			AL = new ArrayList();
			//Vyhledání všech
			for(int iy = LH.Y; iy < PD.Y; iy++)
			{
				for(int ix = LH.X; ix < PD.X; ix++)
				{
					if(Pole.AKT[iy,ix])
					{
						AL.Add(new Rectangle(ix * Pole.mX + StartX,
							iy * Pole.mY + StartY, Pole.mX, Pole.mY));
					}
				}
			}
			if(AL.Count != 0)
			{
				rects = new Rectangle[AL.Count];
				AL.CopyTo(rects);

				G.FillRectangles(brush00, rects);
			}
			rects = null;
			AL = null;
		}

		/// <summary>
		/// Vykreslí oblasti "SEL".
		/// </summary>
		public void DrawSEL()
		{
			LHaPD();
			brush00 = new SolidBrush(BarvaSEL);

			AL = new ArrayList();
			//Vyhledání všech ploch
			for(int iy = LH.Y; iy < PD.Y; iy++)
			{
				for(int ix = LH.X; ix < PD.X; ix++)
				{
					if(Pole.SEL[iy,ix])
					{
						AL.Add(new Rectangle(ix * Pole.mX + StartX,
							iy * Pole.mY + StartY, Pole.mX, Pole.mY));
					}
				}
			}
			
			if(AL.Count != 0)
			{
				rects = new Rectangle[AL.Count];
				AL.CopyTo(rects);

				G.FillRectangles(brush00, rects);
			}
			rects = null;
			AL = null;
		}
		#endregion


		#region FUNKCE TOOL
		/// <summary>
		/// Nastavení booleanovy hodnoty celé aktivní plochy.
		/// </summary>
		/// <param name="TrueOrFalse"></param>
		public void AKTBool(bool TrueOrFalse)
		{
			for(int iy = 0; iy < Pole.rY; iy++)
			{
				for(int ix = 0; ix < Pole.rX; ix++)
				{
					Pole.AKT[iy,ix] = TrueOrFalse;
				}
			}
		}

		/// <summary>
		/// Nastavení booleanovy hodnoty celé označené plochy.
		/// </summary>
		/// <param name="TrueOrFalse"></param>
		public void SELBool(bool TrueOrFalse)
		{
			for(int iy = 0; iy < Pole.rY; iy++)
			{
				for(int ix = 0; ix < Pole.rX; ix++)
				{
					Pole.SEL[iy,ix] = TrueOrFalse;
				}
			}
		}

		/// <summary>
		/// Vynásobení hodnot MAT aktivní plochy aktuálním prvkem.
		/// </summary>
		/// <param name="VB"></param>
		public void AKT2MAT(byte VB)
		{
			for(int iy = 0; iy < Pole.rY; iy++)
			{
				for(int ix = 0; ix < Pole.rX; ix++)
				{
					if(VB != 0)
					{
						// Material is painted only into active cells that hold neither a material
						// nor a boundary condition, so these two layers never overlap. Code 0
						// erases material and also clears any source, because a source requires
						// material.
						if(Pole.AKT[iy,ix] && Pole.MAT[0,iy,ix] == 0 & Pole.OKR[0,iy,ix] == 0)
						{
							Pole.MAT[0,iy,ix] = VB;
						}
					}
					else //Smaz
					{
						if(Pole.AKT[iy,ix])
						{
							Pole.MAT[0,iy,ix] = 0;
							Pole.ZDR[0,iy,ix] = 0;
						}
					}
				}
			}
		}

		/// <summary>
		/// Vynásobení hodnot OKR aktivní plochy aktuálním prvkem.
		/// </summary>
		/// <param name="VB">ID okraj. pod.</param>
		public void AKT2OKR(byte VB)
		{
			for(int iy = 0; iy < Pole.rY; iy++)
			{
				for(int ix = 0; ix < Pole.rX; ix++)
				{
					if(VB != 0)
					{
						if(Pole.AKT[iy,ix] && Pole.MAT[0,iy,ix] == 0 & Pole.OKR[0,iy,ix] == 0)
						{
							Pole.OKR[0,iy,ix] = VB;
						}
					}
					else //Smaz
					{
						if(Pole.AKT[iy,ix])
						{
							Pole.OKR[0,iy,ix] = 0;
						}
					}
				}
			}
		}

		/// <summary>
		/// Vynásobení hodnot ZDR aktivní plochy aktuálním prvkem.
		/// </summary>
		/// <param name="VB">ID zdroje</param>
		public void AKT2ZDR(byte VB)
		{
			for(int iy = 0; iy < Pole.rY; iy++)
			{
				for(int ix = 0; ix < Pole.rX; ix++)
				{
					if(VB != 0)
					{
						// Sources can only be placed on cells that already have material.
						if(Pole.AKT[iy,ix] & (Pole.MAT[0,iy,ix] != 0) & Pole.ZDR[0,iy,ix] == 0)
						{
							Pole.ZDR[0,iy,ix] = VB;
						}
					}
					else //Smaz
					{
						if(Pole.AKT[iy,ix])
						{
							Pole.ZDR[0,iy,ix] = 0;
						}
					}
				}
			}
		}


		/// <summary>
		/// Oblast "SEL".
		/// </summary>
		public void ToolRead()
		{
			Point A = Fce.MinMax(MysDown.X, MysMove.X);
			Point B = Fce.MinMax(MysDown.Y, MysMove.Y);

			for(int iy = 0; iy < Pole.rY; iy++)
			{
				for(int ix = 0; ix < Pole.rX; ix++)
				{
					// In the selection rectangle, A holds the column range and B the row range,
					// both as (min, max), and the bounds are inclusive.
					if(B.X <= iy & iy <= B.Y & A.X <= ix & ix <= A.Y)
					{
						Pole.SEL[iy,ix] = true;
					}
					else
					{
						Pole.SEL[iy,ix] = false;
					}
				}
			}
		}
		
		/// <summary>
		/// Vykreslení obdelníku do aktivní oblasti.
		/// </summary>
		public void ToolRect()
		{
			AKTBool(false);
			
			Point A = Fce.MinMax(MysDown.X, MysMove.X);
			Point B = Fce.MinMax(MysDown.Y, MysMove.Y);

			for(int iy = 0; iy < Pole.rY; iy++)
			{
				for(int ix = 0; ix < Pole.rX; ix++)
				{
					if(B.X <= iy & iy <= B.Y & A.X <= ix & ix <= A.Y)
					{
						Pole.AKT[iy,ix] = true;
					}
					else
					{
						Pole.AKT[iy,ix] = false;
					}
				}
			}
		}
		
		/// <summary>
		/// Rámeček do aktivní oblasti.
		/// </summary>
		public void ToolRam()
		{
			AKTBool(false);
			
			Point A = Fce.MinMax(MysDown.X, MysMove.X);
			Point B = Fce.MinMax(MysDown.Y, MysMove.Y);

			// The frame writes rows B.X..B.Y in columns A.X and A.Y, and the columns between them
			// in rows B.X and B.Y. The points must already lie inside the grid, since nothing is
			// clamped here.
			for(int iy = B.X; iy <= B.Y; iy++)
			{
				Pole.AKT[iy,A.X] = true;
				Pole.AKT[iy,A.Y] = true;
			}

			for(int ix = A.X; ix <= A.Y; ix++)
			{
				Pole.AKT[B.X,ix] = true;
				Pole.AKT[B.Y,ix] = true;
			}
		}

		/// <summary>
		/// Funkce pro výpočet Line.
		/// </summary>
		public void ToolLine()
		{
			AKTBool(false);
			
			Pole.AKT[MysDown.Y,MysDown.X] = true;
			Pole.AKT[MysMove.Y,MysMove.X] = true;

			// The line is stepped once along x and once along y. Using both directions leaves no
			// gaps in steep or shallow lines. When DistX or DistY is 0, its loop pair runs zero
			// times, so the division by zero is never evaluated.
			double DistX = MysMove.X - MysDown.X;
			double DistY = MysMove.Y - MysDown.Y;
			
			for(int ix = MysDown.X; ix < MysMove.X; ix++)
			{
				int iy = Convert.ToInt32(MysDown.Y + ((DistY / DistX) * (ix - MysDown.X)));

				if(0 <= iy & iy < Pole.rY)
				{
					Pole.AKT[iy,ix] = true;
				}
			}
			for(int ix = MysMove.X; ix < MysDown.X; ix++)
			{
				int iy = Convert.ToInt32(MysMove.Y + ((DistY / DistX) * (ix - MysMove.X)));

				if(0 <= iy & iy < Pole.rY)
				{
					Pole.AKT[iy,ix] = true;
				}
			}
			
			for(int iy = MysDown.Y; iy < MysMove.Y; iy++)
			{
				int ix = Convert.ToInt32(MysDown.X + ((DistX / DistY) * (iy - MysDown.Y)));

				if(0 <= ix & ix < Pole.rX)
				{
					Pole.AKT[iy,ix] = true;
				}
			}
			for(int iy = MysMove.Y; iy < MysDown.Y; iy++)
			{
				int ix = Convert.ToInt32(MysMove.X + ((DistX / DistY) * (iy - MysMove.Y)));

				if(0 <= ix & ix < Pole.rX)
				{
					Pole.AKT[iy,ix] = true;
				}
			}
		}

		/// <summary>
		/// Výplň
		/// </summary>
		public void ToolFill()
		{
			AKTBool(false);

			byte[,,] Oblast = new byte[Pole.rZ,Pole.rY,Pole.rX];
			
			//Booleanové plátno pro velikost materiálu...
			bool[,] Bylo = new bool[Pole.rY,Pole.rX];
			//...Real a materiál - obsah
			bool[,] BYLO = new bool[Pole.rY,Pole.rX]; 
			
			//Naplnění do Oblasti jaká vrstva se bude vybarvovat.
			if(Pole.bDraw)
			{
				Oblast = Pole.MAT;
			}
			if(Pole.bBoun)
			{
				Oblast = Pole.OKR;
			}
			if(Pole.bEner)
			{
				Oblast = Pole.ZDR;
			}

			//Jakou hodoty (pol.) se má přebarvit
			byte ID = 0;
			if(Oblast[0,MysUp.Y,MysUp.X] != 0)
			{
				ID = Oblast[0,MysUp.Y,MysUp.X];
			}

			//Nová oblast musí být barevně odlišena - počáteční bod.
			for(int iy = 0; iy < Pole.rY; iy++)
			{
				for(int ix = 0; ix < Pole.rX; ix++)
				{
					// With ID 0 the click fell on an empty cell, so every non-empty cell blocks
					// the fill. Otherwise every cell whose value differs from the clicked value
					// blocks it.
					if(ID == 0)
					{
						if(Oblast[0,iy,ix] != 0)
						{
							Bylo[iy,ix] = true;
						}
						else
						{
							Bylo[iy,ix] = false;
						}
					}
					else
					{
						if(Oblast[0,iy,ix] != ID)
						{
							Bylo[iy,ix] = true;
						}
						else
						{
							Bylo[iy,ix] = false;
						}
					}
					BYLO[iy,ix] = Bylo[iy,ix];
				}
			}
			// The clicked cell is the seed of the fill. BYLO starts as a copy of Bylo, so only the
			// seed is marked as reached but not blocked, and ToolSous spreads outward from cells
			// in that state.
			BYLO[MysUp.Y,MysUp.X] = true;

			bool Pom, Konec;
			Konec = true;
			while(Konec)
			{
				Konec = false;
				for(int iy = 0; iy < Pole.rY; iy++)
				{
					for(int ix = 0; ix < Pole.rX; ix++)
					{
						// ToolSous returns true whenever it marks a new neighbour, so this loop
						// repeats full sweeps until one sweep adds nothing. The filled region
						// grows by at least one cell per sweep in scan order, so a long winding
						// region can take many passes over the whole grid.
						Pom = ToolSous(Bylo, BYLO, ix, iy);
						if(Pom & !Konec)
						{
							Konec = true;
						}
					}
				}
			}

			AKTBool(false);
			//Vyplnění do grafické vrstvy
			for(int iy = 0; iy < Pole.rY; iy++)
			{
				for(int ix = 0; ix < Pole.rX; ix++)
				{
					// Only cells reached by the spread and not blocked in the starting mask are
					// activated. The blocked cells are true in both arrays and are excluded by
					// this test.
					if(BYLO[iy,ix] & !Bylo[iy,ix])
					{
						Pole.AKT[iy,ix] = true;
					}
				}
			}

			Oblast = null;
			BYLO = null; 
			Bylo = null;
		}

		/// <summary>
		/// Pomocná funkce pro vyplňování oblastí.
		/// </summary>
		/// <param name="OLD"></param>
		/// <param name="NEW"></param>
		/// <param name="bX"></param>
		/// <param name="bY"></param>
		/// <returns></returns>
		private bool ToolSous(bool[,] OLD, bool[,] NEW, int bX, int bY)
		{
			bool Zap1 = false, Zap2 = false, Zap3 = false, Zap4 = false;
			// A cell spreads only if it is not blocked and has already been reached. Each of its
			// four neighbours is marked when it is inside the grid, not blocked and not yet
			// reached.
			if(!OLD[bY,bX] & NEW[bY,bX])
			{
				//Matriál
				if((bX > 0) && !OLD[bY,bX - 1] & !NEW[bY,bX - 1])
				{
					NEW[bY,bX - 1] = true;
					Zap1 = true;
				}
				if((bX < Pole.rX - 1) && !OLD[bY,bX + 1] & !NEW[bY,bX + 1])
				{
					NEW[bY,bX + 1] = true;
					Zap2 = true;
				}
				if((bY > 0) && !OLD[bY - 1,bX] & !NEW[bY - 1,bX])
				{
					NEW[bY - 1,bX] = true;
					Zap3 = true;
				}
				if((bY < Pole.rY - 1) && !OLD[bY + 1,bX] & !NEW[bY + 1,bX])
				{
					NEW[bY + 1,bX] = true;
					Zap4 = true;
				}
			}
			// The return value reports whether any neighbour was newly marked, which drives the
			// outer loop in ToolFill.
			if(!Zap1 & !Zap2 & !Zap3 & !Zap4)
			{
				return false;
			}
			return true;
		}
		#endregion


		#region DATA Q T ...
		/// <summary>
		/// Převod "XY" v grafickém plátně na osu "XY" v sítí.
		/// </summary>
		/// <param name="X">Sloupec</param>
		/// <param name="Y">Řádek</param>
		/// <returns>"B.X" sloupec; "B.Y" řádek</returns>
		public Point ColRow(int X, int Y)
		{
			Point B = new Point(0,0);
			
			// Integer division truncates toward zero, so points slightly left of or above the grid
			// map to cell 0 before the clamp. The result is a valid index when the grid has a cell;
			// an empty grid gives -1.
			B.X = (X - StartX) / Pole.mX;
			if(B.X < 0)
			{
				B.X = 0;
			}
			if(B.X > Pole.rX - 1)
			{
				B.X = Pole.rX - 1;
			}

			B.Y = (Y - StartY) / Pole.mY;
			if(B.Y < 0)
			{
				B.Y = 0;
			}
			if(B.Y > Pole.rY - 1)
			{
				B.Y = Pole.rY - 1;
			}

			return B;
		}
		
		/// <summary>
		/// Převod "XY" v grafickém plátně na osu "XY" v sítí.
		/// </summary>
		/// <param name="X">Sloupec</param>
		/// <param name="Y">Řádek</param>
		/// <returns>"B.X" sloupec; "B.Y" řádek</returns>
		public PointF ColRow(float X, float Y)
		{
			PointF B = new Point(0,0);
			
			B.X = (X - StartX) / Pole.mX;
			if(B.X < 0)
			{
				B.X = 0;
			}
			if(B.X > Pole.rX - 1)
			{
				B.X = Pole.rX - 1;
			}
			
			B.Y = (Y - StartY) / Pole.mY;
			if(B.Y < 0)
			{
				B.Y = 0;
			}
			if(B.Y > Pole.rY - 1)
			{
				B.Y = Pole.rY - 1;
			}

			return B;
		}

		/// <summary>
		/// Koeficient λ / l = λ / Δl
		/// </summary>
		/// <param name="Row"></param>
		/// <param name="Col"></param>
		/// <returns></returns>
		public float KoefAL(int Row, int Col) //Vlevo
		{
			float A, A_V, A_O;
			float A_S = Pole.MAT_Lambda[Pole.MAT[0,Row,Col]];

			if(Col > 0)
			{
				byte M = Pole.MAT[0,Row,Col - 1];
				if(M != 0)
				{
					A_V = Pole.MAT_Lambda[M];
				}
				else
				{
					A_V = 0;
				}

				byte O = Pole.OKR[0,Row,Col - 1];
				if(O != 0)
				{
					A_O = Pole.OKR_Alfa[O];
				}
				else
				{
					A_O = 0;
				}

				// The coefficient uses the neighbour's conductivity if it is material, otherwise
				// its heat transfer coefficient if it is a boundary, and is 0 for empty cells or
				// the grid edge. Left and right use the _ALP formulas; up and down use the _AUD
				// formulas.
				if(A_V != 0)
				{
					A = Solver.Koef_ALP(A_V, A_S, Pole.MetrX, Pole.MetrY);
				}
				else if(A_O != 0)
				{
					A = Solver.KoefOkr_ALP(A_O, A_S, Pole.MetrX, Pole.MetrY);
				}
				else
				{
					A = 0;
				}
			}
			else
			{
				A = 0;
			}

			return A;
		}

		/// <summary>
		/// Výpočet množství energie čtverce vlevo <=> λ(teplota1 - teplota2) / Δl
		/// </summary>
		/// <param name="Row">Řádek - souřadnice</param>
		/// <param name="Col">Sloupec - souřadnice</param>
		/// <returns></returns>
		public float TepTokAL(int Row, int Col)
		{
			float Teplota1, Teplota2;
			Teplota1 = Pole.TMP[Row,Col];

			if(Col > 0)
			{
				Teplota2 = Pole.TMP[Row,Col - 1];

				// When the neighbour has no computed temperature, the boundary temperature of its
				// OKR slot is used. When that is also 0, the difference falls to zero and no flux
				// flows.
				if(Teplota2 == 0)
				{
					Teplota2 = Pole.OKR_Teplota[Pole.OKR[0,Row,Col - 1]];
				}

				if(Teplota2 == 0)
				{
					Teplota2 = Teplota1;
				}
			}
			else
			{
				Teplota2 = Teplota1;
			}

			return KoefAL(Row, Col) * (Teplota1 - Teplota2);
		}

		/// <summary>
		/// Koeficient λ / l = λ / Δl
		/// </summary>
		/// <param name="Row"></param>
		/// <param name="Col"></param>
		/// <returns></returns>
		public float KoefAP(int Row, int Col) //Vpravo
		{
			float A, A_V, A_O;
			float A_S = Pole.MAT_Lambda[Pole.MAT[0,Row,Col]];

			if(Col < Pole.rX - 1)
			{
				byte M = Pole.MAT[0,Row,Col + 1];
				if(M != 0)
				{
					A_V = Pole.MAT_Lambda[M];
				}
				else
				{
					A_V = 0;
				}
				
				byte O = Pole.OKR[0,Row,Col + 1];
				if(O != 0)
				{
					A_O = Pole.OKR_Alfa[O];
				}
				else
				{
					A_O = 0;
				}
				
				if(A_V != 0)
				{
					A = Solver.Koef_ALP(A_V, A_S, Pole.MetrX, Pole.MetrY);
				}
				else if(A_O != 0)
				{
					A = Solver.KoefOkr_ALP(A_O, A_S, Pole.MetrX, Pole.MetrY);
				}
				else
				{
					A = 0;
				}
			}
			else
			{
				A = 0;
			}

			return A;
		}

		/// <summary>
		/// Výpočet množství energie čtverce vpravo <=> λ(teplota1 - teplota2) / Δl
		/// </summary>
		/// <param name="Row">Řádek - souřadnice</param>
		/// <param name="Col">Sloupec - souřadnice</param>
		/// <returns></returns>
		public float TepTokAP(int Row, int Col)
		{
			float Teplota1, Teplota2;
			Teplota1 = Pole.TMP[Row,Col];
			if(Col < Pole.rX - 1)
			{
				Teplota2 = Pole.TMP[Row,Col + 1];

				if(Teplota2 == 0)
				{
					Teplota2 = Pole.OKR_Teplota[Pole.OKR[0,Row,Col + 1]];
				}

				if(Teplota2 == 0)
				{
					Teplota2 = Teplota1;
				}
			}
			else
			{
				Teplota2 = Teplota1;
			}

			return KoefAP(Row, Col) * (Teplota1 - Teplota2);
		}

		/// <summary>
		/// Koeficient λ / l = λ / Δl
		/// </summary>
		/// <param name="Row"></param>
		/// <param name="Col"></param>
		/// <returns></returns>
		public float KoefAU(int Row, int Col) //Nahoře
		{
			float A, A_V, A_O;
			float A_S = Pole.MAT_Lambda[Pole.MAT[0,Row,Col]];

			if(Row > 0)
			{
				byte M = Pole.MAT[0,Row - 1,Col];
				if(M != 0)
				{
					A_V = Pole.MAT_Lambda[M];
				}
				else
				{
					A_V = 0;
				}
				
				byte O = Pole.OKR[0,Row - 1,Col];
				if(O != 0)
				{
					A_O = Pole.OKR_Alfa[O];
				}
				else
				{
					A_O = 0;
				}
				
				if(A_V != 0)
				{
					A = Solver.Koef_AUD(A_V, A_S, Pole.MetrX, Pole.MetrY);
				}
				else if(A_O != 0)
				{
					A = Solver.KoefOkr_AUD(A_O, A_S, Pole.MetrX, Pole.MetrY);
				}
				else
				{
					A = 0;
				}
			}
			else
			{
				A = 0;
			}

			return A;
		}
		
		/// <summary>
		/// Výpočet množství energie čtverce nahoře <=> λ(teplota1 - teplota2) / Δl
		/// </summary>
		/// <param name="Row">Řádek - souřadnice</param>
		/// <param name="Col">Sloupec - souřadnice</param>
		/// <returns></returns>
		public float TepTokAU(int Row, int Col)
		{
			float Teplota1, Teplota2;
			Teplota1 = Pole.TMP[Row,Col];
			
			if(Row > 0)
			{
				Teplota2 = Pole.TMP[Row - 1,Col];

				if(Teplota2 == 0)
				{
					Teplota2 = Pole.OKR_Teplota[Pole.OKR[0,Row - 1,Col]];
				}

				if(Teplota2 == 0)
				{
					Teplota2 = Teplota1;
				}
			}
			else
			{
				Teplota2 = Teplota1;
			}

			return KoefAU(Row, Col) * (Teplota1 - Teplota2);
		}

		/// <summary>
		/// Koeficient λ / l = λ / Δl
		/// </summary>
		/// <param name="Row"></param>
		/// <param name="Col"></param>
		/// <returns></returns>
		public float KoefAD(int Row, int Col) //Dole
		{
			float A, A_V, A_O;
			float A_S = Pole.MAT_Lambda[Pole.MAT[0,Row,Col]];

			if(Row < Pole.rY - 1)
			{
				byte M = Pole.MAT[0,Row + 1,Col];
				if(M != 0)
				{
					A_V = Pole.MAT_Lambda[M];
				}
				else
				{
					A_V = 0;
				}

				byte O = Pole.OKR[0,Row + 1,Col];
				if(O != 0)
				{
					A_O = Pole.OKR_Alfa[O];
				}
				else
				{
					A_O = 0;
				}

				if(A_V != 0)
				{
					A = Solver.Koef_AUD(A_V, A_S, Pole.MetrX, Pole.MetrY);
				}
				else if(A_O != 0)
				{
					A = Solver.KoefOkr_AUD(A_O, A_S, Pole.MetrX, Pole.MetrY);
				}
				else
				{
					A = 0;
				}
			}
			else
			{
				A = 0;
			}

			return A;
		}

		/// <summary>
		/// Výpočet množství energie čtverce dole <=> λ(teplota1 - teplota2) / Δl
		/// </summary>
		/// <param name="Row">Řádek - souřadnice</param>
		/// <param name="Col">Sloupec - souřadnice</param>
		/// <returns></returns>
		public float TepTokAD(int Row, int Col)
		{
			float Teplota1, Teplota2;
			Teplota1 = Pole.TMP[Row,Col];
			
			if(Row < Pole.rY - 1)
			{
				Teplota2 = Pole.TMP[Row + 1,Col];

				if(Teplota2 == 0)
				{
					Teplota2 = Pole.OKR_Teplota[Pole.OKR[0,Row + 1,Col]];
				}

				if(Teplota2 == 0)
				{
					Teplota2 = Teplota1;
				}
			}
			else
			{
				Teplota2 = Teplota1;
			}

			return KoefAD(Row, Col) * (Teplota1 - Teplota2);
		}
		#endregion



		/// <summary>
		/// Největší a nejmenší teplota + průměr.
		/// </summary>
		/// <param name="Max"></param>
		/// <param name="Min"></param>
		/// <param name="Mean"></param>
		/// <param name="ALL"></param>
		public void PrumTep(ref float Max, ref float Min, ref float Mean, bool ALL)
		{
			double Teplota = 0;
			float TempMax = float.MinValue;
			float TempMin = float.MaxValue;
			int Pocet = 0;

			for(int iy = 0; iy < Pole.rY; iy++)
			{
				for(int ix = 0; ix < Pole.rX; ix++)
				{
					if(Pole.TMP[iy,ix] != 0)
					{
						float PT = Pole.TMP[iy,ix];
						// With ALL false, only selected cells count. If no cell qualifies, Pocet
						// is 0, Mean becomes NaN, and Max and Min keep the float extremes.
						if(Pole.SEL[iy,ix] & !ALL)
						{
							Teplota += PT;
							Pocet++;
							if(TempMin > PT)
							{
								TempMin = PT;
							}
							if(TempMax < PT)
							{
								TempMax = PT;
							}
						}
						else if(ALL)
						{
							Teplota += PT;
							Pocet++;
							if(TempMin > PT)
							{
								TempMin = PT;
							}
							if(TempMax < PT)
							{
								TempMax = PT;
							}
						}
					}
				}
			}
			Max = TempMax;
			Min = TempMin;
			// The running sum is kept in double to limit rounding over large grids before the
			// final narrowing.
			Mean = (float)(Teplota / Pocet);
		}

		/// <summary>
		/// Tok  tepla PRO jeden buňku u OKR 
		/// </summary> 
		/// <param name="Row"></param>
		/// <param name="Col"></param>
		/// <returns></returns>
		public float Tok_OKR(int Row, int Col)
		{
			double Delka = 0;
			return Tok_OKR(Row, Col, ref Delka);
		}

		/// <summary>
		/// Tok  tepla PRO jeden buňku u OKR 
		/// </summary> 
		/// <param name="Row"></param>
		/// <param name="Col"></param>
		/// <param name="Delka"></param>
		/// <returns></returns>
		public float Tok_OKR(int Row, int Col, ref double Delka)
		{
			if(Pole.OKR[0,Row,Col] != 0)
			{
				float Akt_L, Akt_P, Akt_U, Akt_D;
				float Okr_A = Pole.OKR_Alfa[Pole.OKR[0,Row,Col]];
				float Tep_I, Tep_L, Tep_P, Tep_U, Tep_D;
				float TOKLPUD;
				Tep_I = Pole.OKR_Teplota[Pole.OKR[0,Row,Col]];
				TOKLPUD = 0;
				int x, y;
				x = 0;
				y = 0;

				if(Col > 0)
				{
					Akt_L = Pole.MAT_Lambda[Pole.MAT[0,Row,Col - 1]];
				}
				else
				{
					Akt_L = 0;
				}

				if(Col < (Pole.rX - 1))
				{
					Akt_P = Pole.MAT_Lambda[Pole.MAT[0,Row,Col + 1]];
				}
				else
				{
					Akt_P = 0;
				}

				if(Row > 0)
				{
					Akt_U = Pole.MAT_Lambda[Pole.MAT[0,Row - 1,Col]];
				}
				else
				{
					Akt_U = 0;
				}

				if(Row < (Pole.rY - 1))
				{
					Akt_D = Pole.MAT_Lambda[Pole.MAT[0,Row + 1,Col]];
				}
				else
				{
					Akt_D = 0;
				}

				if(Col > 0)
				{
					Tep_L = Pole.TMP[Row,Col - 1];
				}
				else
				{
					Tep_L = Tep_I;
				}

				if(Col < (Pole.rX - 1))
				{
					Tep_P = Pole.TMP[Row,Col + 1];
				}
				else
				{
					Tep_P = Tep_I;
				}

				if(Row > 0)
				{
					Tep_U = Pole.TMP[Row - 1,Col];
				}
				else
				{
					Tep_U = Tep_I;
				}

				if(Row < (Pole.rY - 1))
				{
					Tep_D = Pole.TMP[Row + 1,Col];
				}
				else
				{
					Tep_D = Tep_I;
				}

				//Výpočet proudu
				if(Akt_L != 0)
				{
					float APP = Solver.KoefOkr_ALP(Okr_A, Akt_L, Pole.MetrX, Pole.MetrY);
					// A positive term means heat flows from the boundary into the neighbour. A
					// neighbour with TMP 0 is treated as 0 K here, unlike in the TepTok methods.
					TOKLPUD += APP * (Tep_I - Tep_L);
					y++;
				}
				if(Akt_P != 0)
				{
					float APP = Solver.KoefOkr_ALP(Okr_A, Akt_P, Pole.MetrX, Pole.MetrY);
					TOKLPUD += APP * (Tep_I - Tep_P);
					y++;
				}
				if(Akt_U != 0)
				{
					float APP = Solver.KoefOkr_AUD(Okr_A, Akt_U, Pole.MetrX, Pole.MetrY);
					TOKLPUD += APP * (Tep_I - Tep_U);
					x++;
				}
				if(Akt_D != 0)
				{
					float APP = Solver.KoefOkr_AUD(Okr_A, Akt_D, Pole.MetrX, Pole.MetrY);
					TOKLPUD += APP * (Tep_I - Tep_D);
					x++;
				}
				// Delka is the length of the boundary edges adjacent to material. Vertical
				// neighbours add MetrX and horizontal ones add MetrY. For example, material on the
				// left and above with MetrX 0.1 and MetrY 0.2 gives 0.3.
				Delka = Pole.MetrX * x + Pole.MetrY * y;
				return TOKLPUD;
			}
			return 0;
		}

		/// <summary>
		/// Tok  tepla PRO jeden buňku u ZDR 
		/// </summary>
		/// <param name="Row"></param>
		/// <param name="Col"></param>
		/// <param name="Delka"></param>
		/// <returns></returns>
		public float Tok_ZDR(int Row, int Col, ref double Delka)
		{
			if(Pole.ZDR[0,Row,Col] != 0)
			{
				float Akt_L, Akt_P, Akt_U, Akt_D;
				int x, y;
				x = 0;
				y = 0;
				
				if(Col > 0)
				{
					Akt_L = Pole.MAT_Lambda[Pole.MAT[0,Row,Col - 1]];
				}
				else
				{
					Akt_L = 0;
				}
				
				if(Col < (Pole.rX - 1))
				{
					Akt_P = Pole.MAT_Lambda[Pole.MAT[0,Row,Col + 1]];
				}
				else
				{
					Akt_P = 0;
				}
				
				if(Row > 0)
				{
					Akt_U = Pole.MAT_Lambda[Pole.MAT[0,Row - 1,Col]];
				}
				else
				{
					Akt_U = 0;
				}
				
				if(Row < (Pole.rY - 1))
				{
					Akt_D = Pole.MAT_Lambda[Pole.MAT[0,Row + 1,Col]];
				}
				else
				{
					Akt_D = 0;
				}
				if(Akt_L != 0)
				{
					y++;
				}
				if(Akt_P != 0)
				{
					y++;
				}
				if(Akt_U != 0)
				{
					x++;
				}
				if(Akt_D != 0)
				{
					x++;
				}
				Delka = Pole.MetrX * x + Pole.MetrY * y;

				// A source returns its full stored power regardless of neighbours. Only Delka
				// depends on the surroundings.
				return Pole.ZDR_Vykon[Pole.ZDR[0,Row,Col]];
			}
			return 0;
		}


		/// <summary>
		/// Zjemnění sítě
		/// </summary>
		/// <param name="xKrat"></param>
		/// <param name="yKrat"></param>
		public void RozMesh(int xKrat, int yKrat)
		{
			//Obsah prvků, které číslo odpovídá.
			int rZ = Pole.rZ;
			int rY = Pole.rY;
			int rX = Pole.rX;

			// The layers are copied out first because ReSize replaces the arrays. Only layer 0 is
			// kept, and every old cell is replicated into an xKrat by yKrat block.
			byte[,] MAT = new byte [rY,rX];
			byte[,] OKR = new byte [rY,rX];
			byte[,] ZDR = new byte [rY,rX];
			float[,] TMP = new float[rY,rX];
			
			//Read
			for(int iy = 0; iy < rY; iy++)
			{
				for(int ix = 0; ix < rX; ix++)
				{
					MAT[iy,ix] = Pole.MAT[0,iy,ix];
					OKR[iy,ix] = Pole.OKR[0,iy,ix];
					ZDR[iy,ix] = Pole.ZDR[0,iy,ix];
					TMP[iy,ix] = Pole.TMP[iy,ix];
				}
			}
			
			Pole.ReSize(rZ, rY * yKrat, rX * xKrat);
			
			for(int iy = 0; iy < rY; iy++)
			{
				for(int ix = 0; ix < rX; ix++)
				{
					byte EE = MAT[iy,ix];
					byte OO = OKR[iy,ix];
					byte ZZ = ZDR[iy,ix];
					float TT = TMP[iy,ix];
					for(int i = 0; i < yKrat; i++)
					{
						for(int j = 0; j < xKrat; j++)
						{
							Pole.MAT[0,iy * yKrat + i,ix * xKrat + j] = EE;
							Pole.OKR[0,iy * yKrat + i,ix * xKrat + j] = OO;
							Pole.ZDR[0,iy * yKrat + i,ix * xKrat + j] = ZZ;
							Pole.TMP[iy * yKrat + i,ix * xKrat + j] = TT;
						}
					}
				}
			}

			// The metric cell size is divided by the same factors, so the physical extent stays
			// the same. For example, MetrX 0.1 with xKrat 2 gives 0.05.
			Pole.MetrX /= xKrat;
			Pole.MetrY /= yKrat;

			// The view origin is reset because the cell count changed, so the old pan offset no
			// longer matches.
			StartX = 20;
			StartY = 20;
			xPic.Refresh();
		}
	}
}
