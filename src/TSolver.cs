/*
 * Solves steady two-dimensional heat conduction on the grid held in a TData object: each material
 * cell becomes one equation linking its temperature to its four side neighbours through series
 * conductances of half-cells, boundary cells (film coefficient and temperature) and internal
 * sources. Solver takes the direct path, with its constructor running a fixed chain of private
 * steps that number the cells, build a banded matrix and solve it with the nested Gem class. Plus
 * takes the iterative path, feeding normalised rows into Matrix, which sweeps them in place, with
 * two halves on parallel threads. Both number material cells from 1, keep 0 for cells without
 * material, and write the resulting temperatures back into Pole.TMP.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace Project16
{
	/// <summary>
	/// Iterative solver: rows are added one by one through Matrix_MakeRow or Matrix_Row, then Core
	/// is called once; the solution is read from Vector.
	/// </summary>
	public class Matrix
	{
		public struct Prvek
		{
			public uint Index;
			public double Lambda;
			/// <summary>
			/// X is the cell width along the heat flow and Y the face length; Value_AX swaps them
			/// for vertical neighbours.
			/// </summary>
			public PointF Rozmer;
			/// <summary>
			/// Source term; Matrix_MakeRow uses it as the starting right-hand side.
			/// </summary>
			public double Zdroj;

			public void xPrvek( uint index , PointF rozmer , double lambda , double zdroj )
			{
				this.Index = index;
				this.Rozmer = rozmer;
				this.Lambda = lambda;
				this.Zdroj = zdroj;
			}
		}

		/// <summary>
		/// Either a material neighbour (Index, Lambda) or a boundary neighbour (Teplota, Alfa),
		/// chosen by OkrajovaPodm. A default instance is neither and acts as an adiabatic side (see
		/// Matrix_MakeRow).
		/// </summary>
		public struct Soused
		{
			public uint Index;
			public double Teplota;
			public double Lambda;
			public double Alfa;
			public bool OkrajovaPodm;
			public bool UpDown;

			public void xMaterial( uint index , double lambda , bool UpOrDown )
			{
				this.Index = index;
				this.Lambda = lambda;
				this.UpDown = UpOrDown;
				this.OkrajovaPodm = false;
			}

			/// <summary>
			/// Index is left unset here, so a boundary neighbour keeps index 0 and never appears as
			/// an unknown.
			/// </summary>
			public void xOkrajTmp( double teplota , double alfa ,  bool UpOrDown )
			{
				this.Teplota = teplota;
				this.Alfa = alfa;
				this.UpDown = UpOrDown;
				this.OkrajovaPodm = true;
			}
		}

		/// <summary>
		/// One equation already divided by its centre coefficient, so a sweep computes T(AC) =
		/// RightHand - sum(value * T(neighbour)). A neighbour index of 0 points at Vector[0] with a
		/// zero coefficient.
		/// </summary>
		private struct Row
		{
			public uint AC_Index;
			public double RightHand;

			public uint AL_Index;
			public double AL_Value;

			public uint AR_Index;
			public double AR_Value;

			public uint AU_Index;
			public double AU_Value;

			public uint AD_Index;
			public double AD_Value;
		}

		private Queue Hore;
		private Queue Dole;

		/// <summary>
		/// Rows with a zero right-hand side wait here until Core appends them behind the rows that
		/// have a nonzero one.
		/// </summary>
		private Queue HoreBez;
		private Queue DoleBez;

		/// <summary>
		/// Indexed by cell number from 1, so it needs at least Rovnic + 1 elements. Element 0 is
		/// never written by the sweeps and only ever multiplies a zero coefficient.
		/// </summary>
		public double[] Vector;
		/// <summary>
		/// Must be set before any row is added, because Matrix_Row uses half of it to decide which
		/// half gets each row.
		/// </summary>
		public uint Rovnic;
		public Label Lab;
		public uint MaxIteration;
		public uint Iteration;
		/// <summary>
		/// Number of chunks the iteration budget is split into; after each chunk the convergence
		/// figures are shown.
		/// </summary>
		public uint Deleni;
		public double LinSum;

		/// <summary>
		/// Conductance of two half-cells in series. Example: X = Y = 0.01, both lambdas 1 gives
		/// 0.01 / (0.005 + 0.005) = 1. A neighbour lambda of 0 makes the second term infinite, so
		/// the result is 0.
		/// </summary>
		private double Koef_MAT( PointF Rozmer , double LamC , double Lam )
		{
			return Rozmer.Y / ( ( Rozmer.X / ( 2 * LamC ) ) + ( Rozmer.X / ( 2 * Lam ) ) );

		}

		/// <summary>
		/// Half-cell resistance plus film resistance 1/Alfa. Example: X = Y = 0.01, LamC = 1, Alfa
		/// = 10 gives 0.01 / (0.005 + 0.1) ≈ 0.0952.
		/// </summary>
		private double Koef_OKR( PointF Rozmer , double LamC , double Alfa )
		{
			return Rozmer.Y / ( ( Rozmer.X / ( 2 * LamC ) ) + ( 1 / Alfa ) );

		}

		/// <summary>
		/// Vertical neighbours get X and Y swapped, so the flow length and face length fit that
		/// direction.
		/// </summary>
		private double Value_AX( Prvek AC , Soused AX )
		{
			PointF Rozm = AC.Rozmer;
			if( AX.UpDown )
			{
				Rozm = new PointF( AC.Rozmer.Y , AC.Rozmer.X );
			}
			if( AX.OkrajovaPodm )
			{
				return Koef_OKR( Rozm , AC.Lambda , AX.Alfa );
			}
			else
			{
				return Koef_MAT( Rozm , AC.Lambda , AX.Lambda );
			}
		}

		public Matrix()
		{
			this.Hore = new Queue();
			this.HoreBez= new Queue();
			this.Dole = new Queue();
			this.DoleBez= new Queue();
		}

		/// <summary>
		/// Builds the row WS*T(AC) - sum XA*T(n) = Zdroj + sum OkrP*Teplota. Position i in AX
		/// becomes left, right, up and down in that order; more than four neighbours overflows the
		/// four-element arrays.
		/// </summary>
		public void Matrix_MakeRow( Prvek AC , params Soused[] AX )
		{
			uint[] Indexy = new uint[ 4 ];
			double WS = 0;
			double[] XA = new double[ 4 ];

			double RightHand = AC.Zdroj;

			for( int i = 0 ; i < AX.Length ; i++ )
			{
				// A default neighbour takes this branch with Lambda 0. Koef_MAT then divides by an
				// infinite sum, so XA is 0 and WS is unchanged: an adiabatic side.
				if( !AX[ i ].OkrajovaPodm )
				{
					Indexy[ i ] = AX[ i ].Index;

					XA[ i ] = Value_AX( AC , AX[ i ] );
					WS += XA[ i ];//WithSum
					
				}
				else
				{
					// Okrajova podminka
					double OkrP = Value_AX( AC , AX[ i ] );

					// A boundary neighbour's fixed temperature moves to the right-hand side,
					// weighted by its conductance; its conductance still adds to the diagonal
					// below.
					RightHand += OkrP * AX[ i ].Teplota;

					WS += OkrP;
				}

			}

			// Off-diagonal coefficients are negated so that Matrix_Row stores them as values
			// subtracted in the sweep. Unused slots pass index 0 and value 0.
			this.Matrix_Row(
				AC.Index ,
				Indexy[ 0 ] ,
				Indexy[ 1 ] ,
				Indexy[ 2 ] ,
				Indexy[ 3 ] ,
				WS ,
				-XA[ 0 ] ,
				-XA[ 1 ] ,
				-XA[ 2 ] ,
				-XA[ 3 ] ,
				RightHand );


		}

		/// <summary>
		/// Divides every coefficient by AC_Value. A zero AC_Value, meaning a cell whose sides are
		/// all adiabatic, gives infinite or NaN entries.
		/// </summary>
		public void Matrix_Row( uint AC_Index , uint AL_Index , uint AR_Index , uint AU_Index , uint AD_Index , 
			double AC_Value , double AL_Value , double AR_Value , double AU_Value , double AD_Value , double RightHand )
		{
			// AC * T( AC ) + AX * T( AX )  = RightHand [W]
			Row TR = new Row();

			//Identifikatory
			TR.AC_Index = AC_Index;
			TR.RightHand = RightHand / AC_Value;

			TR.AL_Index = AL_Index;
			TR.AL_Value = AL_Value / AC_Value;

			TR.AR_Index = AR_Index;
			TR.AR_Value = AR_Value / AC_Value;

			TR.AU_Index = AU_Index;
			TR.AU_Value = AU_Value / AC_Value;

			TR.AD_Index = AD_Index;
			TR.AD_Value = AD_Value / AC_Value;

			// The first Rovnic/2 rows go to the upper half and the rest to the lower half.
			// Example: Rovnic = 5 puts rows 1-2 up and rows 3-5 down. Rows are split only by
			// count, not by their cell index.
			if( (this.Hore.Count+this.HoreBez.Count) < this.Rovnic / 2)
			{
				// fill in Hore
				if( RightHand != 0 )
				{
					this.Hore.Enqueue( TR );
				}
				else
				{
					this.HoreBez.Enqueue( TR );
				}
			}
			else
			{
				// fill in Dole
				if( RightHand != 0 )
				{
					this.Dole.Enqueue( TR );
				}
				else
				{
					this.DoleBez.Enqueue( TR );
				}
			}
		}


		/// <summary>
		/// Can run only once: it sets HoreBez and DoleBez to null, so a later Core or Matrix_Row
		/// call throws NullReferenceException.
		/// </summary>
		public void Core()
		{
			this.Iteration = 0;
			double Max = double.MaxValue;

			// Shows the zero/nonzero right-hand-side counts for each half before the queues are
			// merged.
			this.Lab.Text = "H[" + HoreBez.Count + "/" + Hore.Count + "] ";
			this.Lab.Text += "D[" + DoleBez.Count + "/" + Dole.Count + "] ";
			this.Lab.Refresh();

			foreach( Row tr in this.HoreBez )
			{
				this.Hore.Enqueue( tr );
			}
			this.HoreBez = null;

			foreach( Row tr in this.DoleBez )
			{
				this.Dole.Enqueue( tr );
			}
			this.DoleBez = null;
			

			// Example: MaxIteration = 1000, Deleni = 4 gives 125 sweeps per thread per chunk, with
			// Iteration rising by 250 each time. Integer division drops the remainder, so Deleni =
			// 3 gives Iteration 999. With Deleni = 0 the loop body never runs.
			for( int i = 0 ; i < this.Deleni ; i++ )
			{
				Thread A = new Thread( new ThreadStart( MatrixCoreHore ) );
				Thread B = new Thread( new ThreadStart( MatrixCoreDole ) );

				A.Start();
				B.Start();

				// Both halves must finish before MatrixSolve reads the whole vector.
				A.Join();
				B.Join();

				// One extra full sweep, which also measures how much the values still move.
				Max = MatrixSolve();
				this.Iteration += this.MaxIteration / this.Deleni;

				this.Lab.Text += LinSum.ToString( "E2" ) + " " + Max.ToString( "E2" ) + " | ";
				this.Lab.Refresh();
			}
		}


		/// <summary>
		/// Updates values in place, so each row uses the newest neighbour values already written in
		/// this sweep. MatrixCoreDole does the same over the lower half and runs at the same time
		/// on the same Vector.
		/// </summary>
		public void MatrixCoreHore()
		{
			uint A = this.MaxIteration / ( 2 * this.Deleni );

			for( uint i = 0 ; i < A ; i++ )
			{
				foreach( Row R in this.Hore )
				{
					this.Vector[ R.AC_Index ] = R.RightHand - ( R.AL_Value * Vector[ R.AL_Index ] ) - ( R.AR_Value * Vector[ R.AR_Index ] ) - 
						( R.AU_Value * Vector[ R.AU_Index ] ) - ( R.AD_Value * Vector[ R.AD_Index ] );
				}
			}
		}

		public void MatrixCoreDole()
		{
			uint A = this.MaxIteration / ( 2 * this.Deleni );

			for( uint i = 0 ; i < A ; i++ )
			{
				foreach( Row R in this.Dole )
				{
					this.Vector[ R.AC_Index ] = R.RightHand - ( R.AL_Value * this.Vector[ R.AL_Index ] ) - ( R.AR_Value * this.Vector[ R.AR_Index ] ) - 
						( R.AU_Value * this.Vector[ R.AU_Index ] ) - ( R.AD_Value * this.Vector[ R.AD_Index ] );
				}
			}
		}

		/// <summary>
		/// Returns the largest absolute change in one sweep over both halves and leaves the sum of
		/// changes in LinSum. With no rows it returns double.MinValue.
		/// </summary>
		public double MatrixSolve()
		{
			this.LinSum = 0;
			double Max = double.MinValue;
			double Old; double New; double Rozdil;

			foreach( Row R in this.Hore )
			{
				Old = Vector[ R.AC_Index ];
				New = R.RightHand - ( R.AL_Value * Vector[ R.AL_Index ] ) - ( R.AR_Value * Vector[ R.AR_Index ] ) - 
					( R.AU_Value * Vector[ R.AU_Index ] ) - ( R.AD_Value * Vector[ R.AD_Index ] );
				Vector[ R.AC_Index ] = New;

				Rozdil = Math.Abs( New - Old );
				this.LinSum += Rozdil;
				if( Rozdil > Max )
				{
					Max = Rozdil;
				}
			}

			foreach( Row R in this.Dole )
			{
				Old = Vector[ R.AC_Index ];
				New = R.RightHand - ( R.AL_Value * Vector[ R.AL_Index ] ) - ( R.AR_Value * Vector[ R.AR_Index ] ) - 
					( R.AU_Value * Vector[ R.AU_Index ] ) - ( R.AD_Value * Vector[ R.AD_Index ] );
				Vector[ R.AC_Index ] = New;

				Rozdil = Math.Abs( New - Old );
				this.LinSum += Rozdil;
				if( Rozdil > Max )
				{
					Max = Rozdil;
				}
			}

			return Max;
		}
	}
}



namespace Project16
{
	/// <summary>
	/// Direct solver. The constructor runs the whole computation: PreProcess, Start, Loading,
	/// Indexer, Koeficienty, SestavMatici, then the Gem elimination. The temperatures end up in
	/// Pole.TMP.
	/// </summary>
	public class Solver
	{
		private bool Automat;

		private float[,] PoleAL;
		private float[,] PoleAP;
		private float[,] PoleAU;
		private float[,] PoleAD;

		private ProgressBar Pb1;
		private ProgressBar Pb2;

		private TData Pole;
		private int rX;
		private int rY;
		private int rZ;

		private int MaT;
		private int OkR;
		private int ZdR;

		/// <summary>
		/// Rovnic counts material cells again in Loading. MaxCol and MaxRow are the widest span of
		/// material in any row and in any column.
		/// </summary>
		private int Rovnic;
		private int MaxCol;
		private int MaxRow;
		/// <summary>
		/// Pas is the band width stored per matrix row, and Dia is the column of the diagonal
		/// within it (Pas = 1 + 2*Dia).
		/// </summary>
		private int Pas;
		private int Dia;

		/// <summary>
		/// Cell number from 1 in the order chosen by Transformace; 0 marks a cell without material.
		/// </summary>
		private int[,] Index;
		private bool Transformace;

		private float MX;
		private float MY;

		/// <summary>
		/// Seconds since midnight at the start, used only for the timing message.
		/// </summary>
		private float TStart;

		// Vytvoreni objektu
		public Solver( TData pole , ProgressBar PB1 , ProgressBar PB2 , bool Autom )
		{
			this.Automat = Autom;

			this.Pole = pole;

			this.Pb1 = PB1;

			this.Pb2 = PB2;

			this.rX = this.Pole.rX;

			this.rY = this.Pole.rY;

			this.rZ = this.Pole.rZ;

			this.MX = this.Pole.MetrX;

			this.MY = this.Pole.MetrY;

			this.MaT = 0;

			this.OkR = 0;

			this.ZdR = 0;

			// The whole solve happens inside this call, including any dialogs.
			this.PreProcess();
			return;
		}

		// PreProcesor
		private void PreProcess()
		{
			// spocitani Vsech bunek mrizky = rX * rY
			for( int iy = 0 ; iy < this.rY ; iy++ )
			{
				// The line test row by row
				for( int ix = 0 ; ix < this.rX ; ix++ )
				{
					// match matter
					if( this.Pole.MAT[ 0 , iy , ix ] != 0 )
					{
						this.MaT++;
					}

					// match OkrP
					if( this.Pole.OKR[ 0 , iy , ix ] != 0 )
					{
						this.OkR++;
					}

					// match ZdrR
					if( this.Pole.ZDR[ 0 , iy , ix ] != 0 )
					{
						this.ZdR++;
					}
				}
			}

			this.Start();

			return;
		}

		// Start prograce
		private void Start()
		{
			// The question shows the material, boundary and source cell counts counted in
			// PreProcess.
			string Mess = "Chcete spustit výpočet " + this.MaT.ToString( "#,##0" ) + " rovnic?";
			Mess += "\n( " + this.OkR.ToString( "#,##0" ) + " okrajových podmínek a ";
			Mess += this.ZdR.ToString( "#,##0" ) + " vnitřních zdrojů )";

			DialogResult OKX = DialogResult.Yes;

			if( !Automat )
			{
				OKX = MessageBox.Show( Mess, "TSolver.dll", MessageBoxButtons.YesNo );
			}
			if( OKX == DialogResult.Yes )
			{
				// With a valid licence any positive cell count is solved; otherwise only 1 to 1024
				// material cells are. Zero material cells or a No answer end the run without
				// output.
				bool L = Licence.Platnost();

				if( L )
				{
					// FULL
					if( 0 < this.MaT )
					{
						// Time of day in seconds; the end adds a day when the run passes
						// midnight.
						this.TStart = DateTime.Now.Second + ( 60 * DateTime.Now.Minute ) + ( 3600 * DateTime.Now.Hour );

						this.Loading();
						return;
					}
				}
				else
				{
					// DEMO DO 1024
					if( 0 < this.MaT && this.MaT < 1025 )
					{
						this.TStart = DateTime.Now.Second + ( 60 * DateTime.Now.Minute ) + ( 3600 * DateTime.Now.Hour );

						this.Loading();
						return;
					}
					else
					{
						MessageBox.Show( "Software poběží v režimu, kde nebude možno řešit větší konstrukce než 1024 výpočtových buněk. Pokud chcete využívat tento software neomezeně, tak prosím kontaktujte technickou podporu softwaru." ,"Calculation Area" ,  MessageBoxButtons.OK , MessageBoxIcon.Stop );
					}
				}	
			}
			return;
		}

		// Load
		private void Loading()
		{
			// Span is measured from the first to the last material cell, gaps included. Example:
			// material at ix = 2, 3 and 5 gives Sirka = 1 + 5 - 2 = 4. An empty row keeps Sirka 0.
			for( int iy = 0 ; iy < this.rY ; iy++ )
			{
				int Sirka = 0;
				int Posledni = 0;
				int Prvni = this.rX;

				for( int ix = 0 ; ix < this.rX ; ix++ )
				{
					if( this.Pole.MAT[ 0 , iy , ix ] != 0 )
					{
						this.Rovnic++;

						if( ix < Prvni )
						{
							Prvni = ix;
						}

						if( ix > Posledni )
						{
							Posledni = ix;
						}

						Sirka = 1 + Posledni - Prvni;
					}
				}

				if( Sirka > this.MaxCol )
				{
					this.MaxCol = Sirka;
				}
			}

			for( int ix = 0 ; ix < this.rX ; ix++ )
			{
				int Sirka = 0;
				int Posledni = 0;
				int Prvni = this.rY;

				for( int iy = 0 ; iy < this.rY ; iy++ )
				{
					if( this.Pole.MAT[ 0 , iy , ix ] != 0 )
					{
						if( iy < Prvni )
						{
							Prvni = iy;
						}

						if( iy > Posledni )
						{
							Posledni = iy;
						}

						Sirka = 1 + Posledni - Prvni;
					}
				}

				if( Sirka > this.MaxRow )
				{
					this.MaxRow = Sirka;
				}
			}

			// Picks the numbering direction whose span is smaller and sizes the band from that
			// span. Example: MaxRow = 3, MaxCol = 10 gives column-wise numbering, Pas = 7 and Dia
			// = 3.
			if( this.MaxRow < this.MaxCol )
			{
				// TRANSFORMACE ROZMERU
				this.Transformace = true;

				this.Pas = 1 + ( 2 * this.MaxRow );
				this.Dia = this.MaxRow;
			}
			else
			{
				// ROZMER BEZ TRANSFORMACE
				this.Transformace = false;

				this.Pas = 1 + ( 2 * this.MaxCol );
				this.Dia = this.MaxCol;

			}

			// Co dal
			this.Indexer();
			return;
		}

		// Indexace
		private void Indexer()
		{
			this.Index = new int[ this.rY , this.rX ];

			int Poradi = 0;
			// Column-by-column numbering, so vertical neighbours get consecutive numbers.
			if( this.Transformace )
			{
				for( int ix = 0 ; ix < this.rX ; ix++ )
				{
					for( int iy = 0 ; iy < this.rY ; iy++ )
					{
						if( this.Pole.MAT[ 0 , iy , ix ] != 0 )
						{
							Poradi++;

							this.Index[ iy , ix ] = Poradi;
						}
						else
						{
							this.Index[ iy , ix ] = 0;
						}
					}

				}
			}
			else
			{
				for( int iy = 0 ; iy < this.rY ; iy++ )
				{
					for( int ix = 0 ; ix < this.rX ; ix++ )
					{
						if( this.Pole.MAT[ 0 , iy , ix ] != 0 )
						{
							Poradi++;

							this.Index[ iy , ix ] = Poradi;
						}
						else
						{
							this.Index[ iy , ix ] = 0;
						}
					}

				}

			}

			// Co dal
			this.Koeficienty();
			return;
		}

		// Koeficienty
		private void Koeficienty()
		{
			// For each material cell, computes the conductance on each side. A material neighbour
			// takes precedence over a boundary code. A side with neither, or at the grid edge,
			// gets 0.
			GC.Collect();

			this.PoleAL = new float[ this.rY , this.rX ];
			this.PoleAP = new float[ this.rY , this.rX ];
			this.PoleAU = new float[ this.rY , this.rX ];
			this.PoleAD = new float[ this.rY , this.rX ];

			byte O1;
			byte O2;
			float L0 , L1 , L2 , L3 , L4;
			float A1 , A2 , A3 , A4;


			for( int iy = 0 ; iy < this.rY ; iy++ )
			{
				for( int ix = 0 ; ix < this.rX ; ix++ )
				{
					int AC = this.Index[ iy , ix ];

					if( AC != 0 )
					{
						O1 = this.Pole.MAT[ 0 , iy , ix ];
						// Lambda is looked up by the cell's material code; boundary alpha is
						// looked up by the neighbour's boundary code.
						L0 = this.Pole.MAT_Lambda[ O1 ];

						if( ix > 0 )
						{
							O1 = this.Pole.MAT[ 0 , iy , ix - 1 ];

							if( O1 != 0 )
							{
								L1 = this.Pole.MAT_Lambda[ O1 ];
							}
							else
							{
								L1 = 0;
							}

							O2 = this.Pole.OKR[ 0 , iy , ix - 1 ];

							if( O2 != 0 )
							{
								A1 = this.Pole.OKR_Alfa[ O2 ];
							}
							else
							{
								A1 = 0;
							}

							if( L1 != 0 )
							{
								this.PoleAL[ iy , ix ] = Solver.Koef_ALP( L1 , L0 , this.MX , this.MY );
							}
							else
							{
								if( A1 != 0 )
								{
									this.PoleAL[ iy , ix ] = Solver.KoefOkr_ALP( A1 , L0 , this.MX , this.MY );
								}
								else
								{
									this.PoleAL[ iy , ix ] = 0;
								}
							}
						}
						else
						{
							this.PoleAL[ iy , ix ] = 0;
						}

						if( ix < this.rX - 1 )
						{
							O2 = this.Pole.MAT[ 0 , iy , ix + 1 ];

							if( O2 != 0 )
							{
								L2 = this.Pole.MAT_Lambda[ O2 ];
							}
							else
							{
								L2 = 0;
							}

							O2 = this.Pole.OKR[ 0 , iy , ix + 1 ];
							if( O2 != 0 )
							{
								A2 = this.Pole.OKR_Alfa[ O2 ];
							}
							else
							{
								A2 = 0;
							}

							if( L2 != 0 )
							{
								this.PoleAP[ iy , ix ] = Solver.Koef_ALP( L2 , L0 , this.MX , this.MY );
							}
							else
							{
								if( A2 != 0 )
								{
									this.PoleAP[ iy , ix ] = Solver.KoefOkr_ALP( A2 , L0 , this.MX , this.MY );
								}
								else
								{
									this.PoleAP[ iy , ix ] = 0;
								}
							}

						}
						else
						{
							this.PoleAP[ iy , ix ] = 0;
						}

						if( iy > 0 )
						{
							O1 = this.Pole.MAT[ 0 , iy - 1 , ix ];

							if( O1 != 0 )
							{
								L3 = this.Pole.MAT_Lambda[ O1 ];
							}
							else
							{
								L3 = 0;
							}

							O2 = this.Pole.OKR[ 0 , iy - 1 , ix ];

							if( O2 != 0 )
							{
								A3 = this.Pole.OKR_Alfa[ O2 ];
							}
							else
							{
								A3 = 0;
							}

							if( L3 != 0 )
							{
								this.PoleAU[ iy , ix ] = Solver.Koef_AUD( L3 , L0 , this.MX , this.MY );
							}
							else
							{
								if( A3 != 0 )
								{
									this.PoleAU[ iy , ix ] = Solver.KoefOkr_AUD( A3 , L0 , this.MX , this.MY );
								}
								else
								{
									this.PoleAU[ iy , ix ] = 0;
								}
							}
						}
						else
						{
							this.PoleAU[ iy , ix ] = 0;
						}

						if( iy < this.rY - 1 )
						{
							O1 = this.Pole.MAT[ 0 , iy + 1 , ix ];

							if( O1 != 0 )
							{
								L4 = this.Pole.MAT_Lambda[ O1 ];
							}
							else
							{
								L4 = 0;
							}

							O2 = this.Pole.OKR[ 0 , iy + 1 , ix ];

							if( O2 != 0 )
							{
								A4 = this.Pole.OKR_Alfa[ O2 ];
							}
							else
							{
								A4 = 0;
							}

							if( L4 != 0 )
							{
								this.PoleAD[ iy , ix ] = Solver.Koef_AUD( L4 , L0 , this.MX , this.MY );
							}
							else
							{
								if( A4 != 0 )
								{
									this.PoleAD[ iy , ix ] = Solver.KoefOkr_AUD( A4 , L0 , this.MX , this.MY );
								}
								else
								{
									this.PoleAD[ iy , ix ] = 0;
								}
							}
						}
						else
						{
							this.PoleAD[ iy , ix ] = 0;
						}
					}// INDEX
				}

			}

			// Co dal
			this.SestavMatici();
			return;
		}

		// Statica
		public static float Koef_ALP( float Lam , float LamC , float MX , float MY )
		{
			return MY / ( ( MX / ( 2 * Lam ) ) + ( MX / ( 2 * LamC ) ) );
		}

		public static float Koef_AUD( float Lam , float LamC , float MX , float MY )
		{
			return MX / ( ( MY / ( 2 * Lam ) ) + ( MY / ( 2 * LamC ) ) );
		}

		/// <summary>
		/// Example: Alfa = 10, LamC = 1, MX = MY = 0.01 gives 0.01 / (0.1 + 0.005) ≈ 0.0952.
		/// </summary>
		public static float KoefOkr_ALP( float Alfa , float LamC , float MX , float MY )
		{
			return MY / ( ( 1 / Alfa ) + ( MX / ( 2 * LamC ) ) );
		}

		public static float KoefOkr_AUD( float Alfa , float LamC , float MX , float MY )
		{
			return MX / ( ( 1 / Alfa ) + ( MY / ( 2 * LamC ) ) );
		}

		// Matrix
		private void SestavMatici()
		{
			// Fills one banded row per material cell. The diagonal sits at column Dia, and a
			// neighbour numbered IX goes to column Dia + (IX - AC).
			Gem Axe = new Gem( this.Rovnic , this.Pas );

			int AC;
			int IL , IP , IU , ID;
			float L , R , U , D;
			float A , B , C , W;

			double Suma;
			int ix , iy;

			for( iy = 0 ; iy < this.rY ; iy++ )
			{
				for( ix = 0 ; ix < this.rX ; ix++ )
				{
					AC = this.Index[ iy , ix ];

					if( AC != 0 )
					{
						// VE STREDU
						if( ix > 0 )
						{
							IL = this.Index[ iy , ix - 1 ];
						}
						else
						{
							IL = 0;
						}

						if( ix < this.rX - 1 )
						{
							IP = this.Index[ iy , ix + 1 ];
						}
						else
						{
							IP = 0;
						}

						if( iy > 0 )
						{
							IU = this.Index[ iy - 1 , ix ];
						}
						else
						{
							IU = 0;
						}

						if( iy < this.rY - 1 )
						{
							ID = this.Index[ iy + 1 , ix ];
						}
						else
						{
							ID = 0;
						}

						// Slozky matice
						L = this.PoleAL[ iy , ix ];
						U = this.PoleAU[ iy , ix ];
						R = this.PoleAP[ iy , ix ];
						D = this.PoleAD[ iy , ix ];

						// Teploty
						if( ix > 0 )
						{
							// The temperature is read at the neighbour's boundary code even when
							// that code is 0, so the table's entry 0 also takes part in the tests
							// below.
							A = this.Pole.OKR_Teplota[ this.Pole.OKR[ 0 , iy , ix - 1 ] ];
						}
						else
						{
							A = 0;
						}

						if( ix < this.rX - 1 )
						{
							B = this.Pole.OKR_Teplota[ this.Pole.OKR[ 0 , iy , ix + 1 ] ];
						}
						else
						{
							B = 0;
						}

						if( iy > 0 )
						{
							W = this.Pole.OKR_Teplota[ this.Pole.OKR[ 0 , iy - 1 , ix ] ];
						}
						else
						{
							W = 0;
						}

						if( iy < this.rY - 1 )
						{
							C = this.Pole.OKR_Teplota[ this.Pole.OKR[ 0 , iy + 1 , ix ] ];
						}
						else
						{
							C = 0;
						}

						// Hlavni koeficient
						Suma = L + R + U + D;
						// A side counts in the diagonal only when it has a material neighbour or a
						// nonzero boundary temperature; otherwise its conductance is taken back
						// out.
						if( ( IL == 0 & A == 0 ) )
						{
							Suma -= L;
						}
						if( ( IP == 0 & B == 0 ) )
						{
							Suma -= R;
						}
						if( ( IU == 0 & W == 0 ) )
						{
							Suma -= U;
						}
						if( ( ID == 0 & C == 0 ) )
						{
							Suma -= D;
						}

						Axe.Matice[ AC - 1 ][ this.Dia ] = Suma;

						// 4 Koeficinety
						if( IL != 0 )
						{
							// Example: Dia = 3, AC = 10, IL = 9 stores -L in column 2, and IU = 7
							// stores -U in column 0.
							Axe.Matice[ AC - 1 ][ this.Dia + ( IL - AC ) ] = -L;
						}

						if( IP != 0 )
						{
							Axe.Matice[ AC - 1 ][ this.Dia + ( IP - AC ) ] = -R;
						}

						if( IU != 0 )
						{
							Axe.Matice[ AC - 1 ][ this.Dia + ( IU - AC ) ] = -U;
						}

						if( ID != 0 )
						{
							Axe.Matice[ AC - 1 ][ this.Dia + ( ID - AC ) ] = -D;
						}

						// PRAVA STRANA
						Suma = this.Pole.ZDR_Vykon[ this.Pole.ZDR[ 0 , iy , ix ] ];

						if( A != 0 )
						{
							Suma += L * A;
						}

						if( B != 0 )
						{
							Suma += R * B;
						}

						if( W != 0 )
						{
							Suma += U * W;
						}

						if( C != 0 )
						{
							Suma += D * C;
						}

						Axe.PravaS[ AC - 1 ] = Suma;

						// KONEC
					}
				}
			}

			// Co dal
			this.PoleAL = null;
			this.PoleAP = null;
			this.PoleAU = null;
			this.PoleAD = null;

			// Resitel overwrites PravaS with the solution, so PravaS[AC - 1] is the temperature of
			// cell AC.
			Axe.Resitel( this.Pb1 , this.Pb2 );

			int IdxD = 0;

			for( int i = 0 ; i < this.rY ; i++ )
			{
				for( int j = 0 ; j < this.rX ; j++ )
				{
					IdxD = this.Index[ i , j ];

					if( IdxD > 0 )
					{
						this.Pole.TMP[ i , j ] = ( float ) Axe.PravaS[ IdxD - 1 ];
					}
					else
					{
						this.Pole.TMP[ i , j ] = 0F;
					}
				}
			}

			float TKonec;
			// The added second keeps the speed division below finite when start and end fall in
			// the same second.
			TKonec = 1.0F + ( DateTime.Now.Second + ( 60 * DateTime.Now.Minute ) + ( 3600 * DateTime.Now.Hour ) );
			// A run that passes midnight ends on the next day.
			if( TKonec < this.TStart )
			{
				// Example: start 86390 (23:59:50), end 5 + 1 = 6, so 6 + 86400 = 86406 and the run
				// took 16 s.
				TKonec += 86400;
			}

			float CasCelkem = ( TKonec - this.TStart ) / ( 60 );
			float RyhlostVypoctu = this.Rovnic / ( TKonec - this.TStart );

			if( !Automat )
			{
				MessageBox.Show( "Výpočet ukončen, doba výpočtu " +
					CasCelkem.ToString( "# ##0.00" ) + " minut."  +
					"\n(Rychlost výpočtu " + RyhlostVypoctu.ToString( "# ##0" ) + " rovnic za vteřinu)" , "TSolver.dll" );
			}
			Axe = null;
			GC.Collect();
			return;
		}

		// Gemplin
		private class Gem
		{
			/// <summary>
			/// Banded rows: entry Dist = Length/2 is the diagonal; entry c stands for global column
			/// row + (c - Dist).
			/// </summary>
			public double[][] Matice;
			public double[] PravaS;

			private ProgressBar t1;
			private ProgressBar t2;

			public Gem( int Rovnic , int PasMatice )
			{
				this.PravaS = new double[ Rovnic ];

				this.Matice = new double[ Rovnic ][];

				for( int i = 0 ; i < Rovnic ; i++ )
 					this.Matice[ i ] = new double[ PasMatice ];
			}

			/// <summary>
			/// Runs Hlavni on a worker thread but joins at once, so the call returns only after the
			/// solve.
			/// </summary>
			public void Resitel( ProgressBar pr1 , ProgressBar pr2 )
			{
				Thread Prog = new Thread( new ThreadStart( Hlavni ) );

				this.t1 = pr1;
				this.t2 = pr2;

				Prog.Start();
				Prog.Join();
			}

			/// <summary>
			/// Two-ended elimination: NMZ clears the right part of the lower-half rows from the
			/// bottom, while this thread clears the left part of the rows from the top through Tr
			/// rows past the middle. Back substitution then runs upward from that point, and VMD
			/// finishes the remaining lower rows forward. Example: 10 rows, Dist 3: Tr = 3, this
			/// loop covers rows 0-7, NMZ rows 9 down to 5, and VMD rows 8-9.
			/// </summary>
			private void Hlavni()
			{
				Thread Prog = new Thread( new ThreadStart( NMZ ) );

				Prog.Start();

				// Trojuhelnikova matice Od zacatku do OD/2
				int Tr = this.Matice[ 0 ].Length / 2;

				if( ( this.Matice.Length / 2 ) < Tr )
				{
					Tr = this.Matice.Length / 2;
				}

				int n;
				double[] XPol;
				double[] YPol;
				double PrX;
				int Free;


				int CntPrgrss = 0;
				int Dist = this.Matice[ 0 ].Length / 2;

				this.t1.Maximum = ( this.Matice.Length / 2 ) + ( this.Matice.Length % 2 ) + ( Tr );
				// Integer division happens before the conversion to double. With fewer than 500
				// steps MDivDiv is 0, so the counter advances every row but the bar value stays 0.
				double MDivDiv = ( ( this.Matice.Length / 2 ) + ( this.Matice.Length % 2 ) + ( Tr ) ) / 500;

				for( int i = 0 ; i < ( this.Matice.Length / 2 ) + ( this.Matice.Length % 2 ) + ( Tr ) ; i++ )
				{
					//test Info
					if( ( ( CntPrgrss + 1 ) * ( MDivDiv ) ) <= i )
					{
						CntPrgrss++;

						this.t1.Value = ( int ) ( CntPrgrss * ( MDivDiv ) );
					}
					//Konce testu

					if( i == ( this.Matice.Length / 2 ) + ( this.Matice.Length % 2 ) )
					{
						// Rows from the middle onward were already reduced by NMZ, so the thread
						// must finish before this loop reaches them.
						Prog.Join();
					}

					XPol = this.Matice[ i ];
					PrX = this.PravaS[ i ];

					Free = 0;

					// Free becomes the first nonzero entry, the leftmost column still to
					// eliminate.
					while( XPol[ Free ] == 0 )
					{
						if( Free > Dist )
						{
							break;
						}
						Free++;
					}

					// Runs from the right end so that XPol[Free], the divisor, changes only last;
					// dividing it first would turn the rest into a division by 1.
					for( int y = XPol.Length - 1 ; y >= Free ; y-- )
					{
						if( y == Free )
						{
							PrX /= XPol[ Free ];
							XPol[ y ] = 1;
							
						}
						else
						{
							XPol[ y ] /= XPol[ Free ];
						}
					}

					for( int k = Free ; k < Dist ; k++ )
					{
						// The row whose diagonal lies at this row's column Free. Its diagonal was
						// set to 1, and so was XPol[Free], so subtracting the row needs no
						// multiplier. The band offsets line up as XPol[Free + n] with YPol[Dist +
						// n].
						YPol = this.Matice[ i - ( Dist - Free ) ];

						for( n = 0 ; n <= Dist ; n++ )
						{
							XPol[ n + Free ] -= YPol[ Dist + n ];
						}

						PrX -= this.PravaS[ i - ( Dist - Free ) ];

						// Loop
						for( Free = Free + 1 ; Free <= Dist ; Free++ )
						{
							// Moves to the next nonzero entry and renormalises on it; k is set so
							// that the outer loop continues from this column.
							if( XPol[ Free ] != 0 )
							{
								k = Free - 1;

								for( int l = XPol.Length - 1 ; l >= Free ; l-- )
								{
									if( l == Free )
									{
										PrX /= XPol[ Free ];
										XPol[ l ] = 1;
									}
									else
									{
										XPol[ l ] /= XPol[ Free ];
									}
								}
								break;
							}
						}
						//End Loope
					}

					this.Matice[ i ] = XPol;
					this.PravaS[ i ] = PrX;
				}

				Prog = new Thread( new ThreadStart( VMD ) );

				for( int i = ( this.Matice.Length / 2 ) + ( this.Matice.Length % 2 ) + ( Tr - 1 ) ; i >= 0  ; i-- )
				{
					XPol = this.Matice[ i ];

					PrX = this.PravaS[ i ];

					// Back substitution: the diagonal is 1, so subtracting the right-hand entries
					// times the values already solved below leaves the solution in PravaS[i].
					for( n = ( Dist + 1 ) ; n < XPol.Length ; n++ )
					{
						if( XPol[ n ]  != 0 )
						{
							PrX -= XPol[ n ] * this.PravaS[ i + ( n - Dist ) ];
						}

					}

					this.PravaS[ i ] = PrX;

					// From this row on, enough of the rows above VMD's first row are solved, so
					// the forward pass for the last rows can run alongside.
					if( i == ( ( this.Matice.Length / 2 ) - ( Tr ) ) )
					{
						Prog.Start();
					}
				}
				Prog.Join();
			}//KONEC HLAVNI

			/// <summary>
			/// Mirror of the forward pass for the lower half, walking upward. Each row is
			/// normalised on its rightmost nonzero entry and has its right part cleared with rows
			/// below, so it ends with 1 on the diagonal and only left entries.
			/// </summary>
			private void NMZ()
			{
				double[] XPol;
				double[] YPol;
				double PrX;
				int Free;

				int n;

				int CntPrgrss = 0;
				int Dist = this.Matice[ 0 ].Length / 2;

				this.t2.Maximum = ( this.Matice.Length / 2 );
				double MDivDiv = ( this.Matice.Length / 2 ) / 500;

				for( int i = this.Matice.Length - 1 ; i >= ( this.Matice.Length / 2 ) + ( this.Matice.Length % 2 ) ; i-- )
				{
					//test Info
					if( ( ( CntPrgrss + 1 ) * ( MDivDiv ) ) <= ( this.Matice.Length - 1 - i ) )
					{
						CntPrgrss++;

						this.t2.Value = ( int ) ( CntPrgrss * ( MDivDiv ) );
					}
					//Konce testu

					XPol = this.Matice[ i ];
					PrX = this.PravaS[ i ];

					Free = XPol.Length - 1;

					while( XPol[ Free ] == 0 )
					{
						if( Free < Dist )
						{
							break;
						}
						Free--;
					}

					for( int a = 0 ; a <= Free ; a++ )
					{
						if( a == Free)
						{
							PrX /= XPol[ Free ];
							XPol[ a ] = 1;
							
						}
						else
						{
							XPol[ a ] /= XPol[ Free ];
						}
					}

					// The row below whose diagonal lies at this row's column Free; the entries
					// line up as XPol[Free - n] with YPol[Dist - n].
					for( int k = Free ; k > Dist ; k-- )
					{
						YPol = this.Matice[ i + ( Free - Dist ) ];

						for( n = 0 ; n <= Dist ; n++ )
						{
							XPol[ Free - n ] -= YPol[ Dist - n ];
						}

						PrX -= this.PravaS[ i + ( Free - Dist ) ];

						// Loop
						for( Free-- ; Free >= Dist ; Free-- )
						{
							if( XPol[ Free ] != 0 )
							{
								k = Free + 1;

								for( int l = 0 ; l <= Free ; l++ )
								{
									if( l == Free )
									{
										PrX /= XPol[ Free ];
										XPol[ l ] = 1;
									}
									else
									{
										XPol[ l ] /= XPol[ Free ];
									}
								}

								break;
							}
						}
						//End Loope
					}

					this.Matice[ i ] = XPol;
					this.PravaS[ i ] = PrX;
				}
			}

			/// <summary>
			/// Forward substitution for the rows below those Hlavni solved. Each has 1 on the
			/// diagonal and only left entries, which refer to rows already solved above.
			/// </summary>
			private void VMD()
			{
				double[] XPol;
				double PrX;

				int n;

				int Dist = this.Matice[ 0 ].Length / 2;

				int Tr = this.Matice[ 0 ].Length / 2;

				if( ( this.Matice.Length / 2 ) < Tr )
				{
					Tr = this.Matice.Length / 2;
				}

				for( int i = ( this.Matice.Length / 2 ) + ( this.Matice.Length % 2 ) + ( Tr ) ; i < this.Matice.Length ; i++ )
				{
					XPol = this.Matice[ i ];

					PrX = this.PravaS[ i ];

					for( n = 0 ; n < Dist ; n++ )
					{
						if( XPol[ n ]  != 0 )
						{
							PrX -= XPol[ n ] * this.PravaS[ i + ( n - Dist ) ];
						}

					}

					this.PravaS[ i ] = PrX;
				}
			}
		}
	}
}



namespace Project16
{
	/// <summary>
	/// Iterative alternative to Solver: numbers the cells, asks for confirmation as Solver does,
	/// then builds Matrix rows and iterates them.
	/// </summary>
	public class Plus
	{
		private bool Automat;

		private TData Pole;

		private int MaT;
		private int OkR;
		private int ZdR;

		private int[,] Index;

		// Vytvoreni objektu: iteracni reseni pres Matrix, vysledek v Pole.TMP [K] jako u Solver
		public Plus( TData pole , Label Lab , decimal Err , decimal Iter , bool Autom )
		{
			this.Automat = Autom;

			this.Pole = pole;

			this.Index = new int[ this.Pole.rY , this.Pole.rX ];

			// Material cells are numbered from 1 row by row; 0 marks a cell that is not material.
			for( int iy = 0 ; iy < this.Pole.rY ; iy++ )
			{
				for( int ix = 0 ; ix < this.Pole.rX ; ix++ )
				{
					if( this.Pole.MAT[ 0 , iy , ix ] != 0 )
					{
						this.MaT++;
						this.Index[ iy , ix ] = this.MaT;
					}

					if( this.Pole.OKR[ 0 , iy , ix ] != 0 )
					{
						this.OkR++;
					}

					if( this.Pole.ZDR[ 0 , iy , ix ] != 0 )
					{
						this.ZdR++;
					}
				}
			}

			string Mess = "Chcete spustit výpočet " + this.MaT.ToString( "#,##0" ) + " rovnic?";
			Mess += "\n( " + this.OkR.ToString( "#,##0" ) + " okrajových podmínek a ";
			Mess += this.ZdR.ToString( "#,##0" ) + " vnitřních zdrojů )";

			DialogResult OKX = DialogResult.Yes;

			if( !Automat )
			{
				OKX = MessageBox.Show( Mess, "TSolver.dll", MessageBoxButtons.YesNo );
			}
			// Nothing runs when the answer is No or there is no material cell.
			if( OKX == DialogResult.Yes && 0 < this.MaT )
			{
				// DEMO DO 1024
				if( Licence.Platnost() || this.MaT < 1025 )
				{
					// Err becomes the number of chunks (Deleni) and Iter the total sweep budget.
					// Casting a decimal out of uint range throws OverflowException.
					this.Vypocet( Lab , ( uint ) Err , ( uint ) Iter );
				}
				else
				{
					MessageBox.Show( "Software poběží v režimu, kde nebude možno řešit větší konstrukce než 1024 výpočtových buněk. Pokud chcete využívat tento software neomezeně, tak prosím kontaktujte technickou podporu softwaru." ,"Calculation Area" ,  MessageBoxButtons.OK , MessageBoxIcon.Stop );
				}
			}
			return;
		}

		// Sestaveni radku a iterace
		private void Vypocet( Label Lab , uint Deleni , uint MaxIteration )
		{
			// Vector gets one extra slot because numbering starts at 1; slot 0 stays 0.
			Matrix Axe = new Matrix();
			// Rovnic must be set before the rows are added, because Matrix_Row splits them into
			// halves by it.
			Axe.Rovnic = ( uint ) this.MaT;
			Axe.Vector = new double[ this.MaT + 1 ];

			for( int iy = 0 ; iy < this.Pole.rY ; iy++ )
			{
				for( int ix = 0 ; ix < this.Pole.rX ; ix++ )
				{
					int AC = this.Index[ iy , ix ];

					if( AC != 0 )
					{
						byte M = this.Pole.MAT[ 0 , iy , ix ];
						Matrix.Prvek Bunka = new Matrix.Prvek();
						// The source is looked up by the cell's source code, with code 0 included.
						Bunka.xPrvek( ( uint ) AC , new PointF( this.Pole.MetrX , this.Pole.MetrY ) , this.Pole.MAT_Lambda[ M ] ,
							this.Pole.ZDR_Vykon[ this.Pole.ZDR[ 0 , iy , ix ] ] );

						// Vlevo, vpravo, nahore, dole
						Axe.Matrix_MakeRow( Bunka , this.Soused( iy , ix - 1 , false ) , this.Soused( iy , ix + 1 , false ) ,
							this.Soused( iy - 1 , ix , true ) , this.Soused( iy + 1 , ix , true ) );

						// Start from the stored field where it holds a temperature.
						if( this.Pole.TMP[ iy , ix ] > 0 )
						{
							Axe.Vector[ AC ] = this.Pole.TMP[ iy , ix ];
						}
						else
						{
							Axe.Vector[ AC ] = Fce.Kelvin;
						}
					}
				}
			}

			Axe.Lab = Lab;
			Axe.MaxIteration = MaxIteration;
			Axe.Deleni = Deleni;
			// Blocks until every chunk has finished and updates Lab as it goes.
			Axe.Core();

			for( int iy = 0 ; iy < this.Pole.rY ; iy++ )
			{
				for( int ix = 0 ; ix < this.Pole.rX ; ix++ )
				{
					// Non-material cells have index 0 and so receive Vector[0], which stays 0.
					this.Pole.TMP[ iy , ix ] = ( float ) Axe.Vector[ this.Index[ iy , ix ] ];
				}
			}

			if( !Automat )
			{
				MessageBox.Show( "Výpočet ukončen, počet iterací " + Axe.Iteration.ToString( "# ##0" ) + "." , "TSolver.dll" );
			}
			return;
		}

		// Soused: material, else boundary condition, else nothing (adiabatic side)
		private Matrix.Soused Soused( int iy , int ix , bool UpOrDown )
		{
			// A cell outside the grid, or one with neither material nor boundary code, returns the
			// default struct, which Matrix_MakeRow treats as an adiabatic side.
			Matrix.Soused AX = new Matrix.Soused();

			if( 0 <= iy && iy < this.Pole.rY && 0 <= ix && ix < this.Pole.rX )
			{
				byte M = this.Pole.MAT[ 0 , iy , ix ];
				byte O = this.Pole.OKR[ 0 , iy , ix ];

				if( M != 0 )
				{
					AX.xMaterial( ( uint ) this.Index[ iy , ix ] , this.Pole.MAT_Lambda[ M ] , UpOrDown );
				}
				else if( O != 0 )
				{
					AX.xOkrajTmp( this.Pole.OKR_Teplota[ O ] , this.Pole.OKR_Alfa[ O ] , UpOrDown );
				}
			}
			return AX;
		}
	}
}
