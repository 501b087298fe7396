/*
 * Runs a transient two-dimensional heat-conduction calculation over a cell grid held in a TData
 * object, in a modal window with live plots. Pressing the start button releases three worker
 * threads: one reads the CSV list of time steps, one numbers the material cells and finds their
 * bounding box, and one waits for both. The third thread then, for each time step, builds one
 * linear equation per cell and solves them with two relaxation threads until the convergence graph
 * reports convergence. After each step it writes the temperatures back into TData and saves a .cla
 * file and a PNG. All workers poll the shared Pracuj flag, so the pause button stops them between
 * cells or sweeps.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
namespace Project16
{
	/// <summary>
	/// Спољна класа формулара за контролу и подршку нестационарног решавања
	/// </summary>
	public class NewNoS : System.Windows.Forms.Form
	{
		////////////////////////////////////  N E S T A C I O N A R Y   C O N T R O L  ////////////////////////////////////////
		//++ Променљиве
		bool SameNuly = true;		// Почетна температура (SameTmp)иницијализације итерационе методе
		/// <summary>
		/// Starts inverted so the first material cell sets every side. After Indexace, X and Y hold
		/// the smallest column and row, while Width and Height hold the largest column and row, not
		/// an extent.
		/// </summary>
		Rectangle Oblast=new Rectangle(Int32.MaxValue,Int32.MaxValue,0,0);//++ обухватни правоугаоник
		/// <summary>
		/// Written by IterDole, through the convergence test or the next-step request, and read by
		/// IterHore to stop its sweeps too.
		/// </summary>
		bool Iteruj = true;			// Условни Израз: Наставите итерацију= истина; Зауставете итерацију= лаж
		/// <summary>
		/// Also the highest cell index handed out, so Tmps and Errs get index+1 slots and slot 0
		/// stays unused.
		/// </summary>
		int index;					// Број индексираних ћелија материјала
		/// <summary>
		/// Holds 0 for cells without material. Equation rows use 0 as the neighbour index for
		/// missing or fluid neighbours, which points at the untouched Tmps[0] = 0.
		/// </summary>
		int[,] Indexy;				// Индекси ћелија у мрежи
		uint pocMAT;				// Број ћелија материјала
		uint pocOKR;				// Број граничних ћелија
		uint pocZDR;				// Број ћелија извора

		/// <summary>
		/// Rows with an index up to index/2 go here. The queue is walked in ascending order.
		/// </summary>
		Queue MaticeL;				// Систем линеарних једначина: доња половина
		/// <summary>
		/// Rows with an index above index/2 go here. The stack is walked from the last row pushed,
		/// so the two solver threads sweep toward each other.
		/// </summary>
		Stack MaticeS;				// Систем линеарних једначина: горња половина

		double[] Tmps;				// Температуре ћелија [K]
		double[] Errs;				// Резидуали ћелија [-]
		/// <summary>
		/// Set by the next-step button and cleared by Sestavuj before each step's solve.
		/// </summary>
		bool NextStep;				// Next nestacionary step= true; Stop nestacionary step= false;

		/// <summary>
		/// These three are refreshed from the UI controls on every sweep in IterDole and passed on
		/// to the convergence graph.
		/// </summary>
		double RelF=1;				// Фактор опуштања
		double KMez=0.001;			// Граница конвергенције
		double pocI=300;			// Број праћених итерација

		uint iterac;				// Бројач итерација

		//++ Подкласе
		private texx   Texx=new texx();		// Класа контролних кутија и информативних података
		private graf   Graf=new graf();		// Класа прозора Графика Конвергенције
		private gTmp   gTMP=new gTmp();		// Класа приказа поља Температура [K]
		private gErr   gERR=new gErr();		// Класа приказа поља Грешка

		private TData TDat;					// Садржај *.cla фајла
		private Panel LevyPanel;				// Панел на левој страни са приказом Температура[K] & Грешка
		private ArrayList Seznam;			// Нестационарна листа података
		private Splitter BB,SP,LL;			// Разделници

		//++ Нити
		Thread T01;
		Thread T02;
		Thread T03;
		Thread T04;
		Thread T05;

		//++ Помоћне функције
		bool Pracuj=false;
		/// <summary>
		/// Applies the CSV line for a time step and returns its length in seconds. Step 0 returns
		/// 0, which Sestavuj treats as the steady-state step. Line TimeStep-1 is split on ';'. The
		/// first field is parsed as a TimeSpan, for example "00:10:00" gives 600. Each later
		/// non-empty field either replaces a boundary temperature and coefficient pair or a source
		/// power.
		/// </summary>
		double ZmenPodm(int TimeStep)
		{
			double resul=0;
			if (TimeStep>0)
			{
				string txt=Seznam[TimeStep-1].ToString();
				resul=TimeSpan.Parse(txt.Split(';')[0]).TotalSeconds;
				Texx.LB.Zapis(DateTime.Now,"TimeStep: "+TimeStep.ToString());
				Texx.LB.Zapis(DateTime.Now,"TimeSpan: "+resul+" sekund");
				// Field i is matched by position. Empty fields leave the current value in TData
				// unchanged.
				for (int i=1;i<txt.Split(';').Length;i++)
				{
					string tex=txt.Split(';')[i];
					if (tex!="")
					{
						// A field such as "300|25" with i inside the boundary arrays sets boundary
						// i to temperature 300 and coefficient 25. Any other field is taken as a
						// plain source power.
						if ((i<TDat.OKR_Teplota.Length) & (tex.IndexOf('|')>0))
						{
							float te=Single.Parse(tex.Split('|')[0]);
							float al=Single.Parse(tex.Split('|')[1]);
							Texx.LB.Zapis(DateTime.Now,"Změna OKR["+i.ToString()+"] z "+TDat.OKR_Teplota[i]+"|"+TDat.OKR_Alfa[i]+" na "+tex);
							TDat.OKR_Teplota[i]=te;
							TDat.OKR_Alfa[i]=al;
						}
						else
						{
							float vyk=Single.Parse(tex);
							// Sources are numbered after the boundaries. With 3 named boundaries,
							// field 5 sets ZDR_Vykon[2].
							int lentx=0;
							foreach (string te in TDat.OKR_Nazev)
								if (te!="") lentx++;
							Texx.LB.Zapis(DateTime.Now,"Změna ZDR["+(i-lentx).ToString()+"] z "+TDat.ZDR_Vykon[i-lentx]+" na "+tex);
							TDat.ZDR_Vykon[i-lentx]=vyk;
						}
					}
				}
			}
			return resul;
		}
		/// <summary>
		/// Scans layer 0 of the grid row by row and numbers material cells 1, 2, 3… in that order,
		/// so row-major order decides which cells fall into each half of the equation split. It
		/// also counts material, boundary and source cells and grows the bounding box.
		/// </summary>
		private void Indexace()
		{
			Indexy=new int[TDat.rY,TDat.rX];
			Texx.LB.Zapis(DateTime.Now,"Indexace - Spuštěna");
			int i=0;
			int j=0;

			bool program=true;
			while (program)
			{
				// A pause stops the scan at the current cell. The position in i and j is kept
				// across the sleep.
				if (Pracuj==false) Thread.Sleep(1000);
				else
				{
					if (TDat.MAT[0,j,i]!=0)	{pocMAT++;}
					if (TDat.OKR[0,j,i]!=0)	{pocOKR++;}
					if (TDat.ZDR[0,j,i]!=0)	{pocZDR++;}
					if (TDat.MAT[0,j,i]!=0)
					{
						index+=1;
						Indexy[j,i]=index;// index 0 znamená, že buňka v poli MAT není vyplněna
						// A single material cell with a stored temperature above 0 makes Sestavuj
						// use the stored field instead of the UI start temperature.
						if ((SameNuly==true) & (TDat.TMP[j,i]>0)) SameNuly=false;
						if (Oblast.X>i) Oblast.X=i;//++ обухватни правоугаоник
						if (Oblast.Width<i) Oblast.Width=i;
						if (Oblast.Y>j) Oblast.Y=j;
						if (Oblast.Height<j) Oblast.Height=j;
					}
					// Advances column first and ends after the last cell of the last row.
					if (i<TDat.rX-1) i+=1;
					else
					{
						i=0;
						if (j<TDat.rY-1) j+=1;
						else program=false;
					}
				}
			}
			Texx.LB.Zapis(DateTime.Now,"Počet buněk MAT("+pocMAT+")");
			Texx.LB.Zapis(DateTime.Now,"Počet buněk OKR("+pocOKR+")");
			Texx.LB.Zapis(DateTime.Now,"Počet buněk ZDR("+pocZDR+")");
			Texx.LB.Zapis(DateTime.Now,"Indexace - Dokončena("+index+" indexů)");
		}
		/// <summary>
		/// Runs all time steps in order. It waits for the CSV and the cell numbering, then for each
		/// step applies the CSV line, builds the equations, runs both solver threads to the end and
		/// saves the result. When the stationary step is not chosen, the loop starts at step 1.
		/// With 4 CSV lines it runs steps 1 to 4; with the stationary step it runs steps 0 to 4.
		/// </summary>
		private void Sestavuj()
		{
			MaticeL=new Queue();
			MaticeS=new Stack();
			// Seznam, Indexy, index and Oblast must be complete before any row is built.
			T01.Join();T02.Join();
			if (Seznam.Count>0) Texx.LB.Zapis(DateTime.Now,"Počítat nestacionární kroky - ANO("+Seznam.Count+" kroků)"); else Texx.LB.Zapis(DateTime.Now,"Počítat nestacionární kroky - NE");
			if (Texx.YN.YesOrNo==true) Texx.LB.Zapis(DateTime.Now,"Počítat výchozí stacionární krok - ANO"); else Texx.LB.Zapis(DateTime.Now,"Počítat výchozí stacionární krok - NE");
			if (SameNuly==true) Texx.LB.Zapis(DateTime.Now,"Použít výchozí teplotu pro 0.iteraci - ANO"); else Texx.LB.Zapis(DateTime.Now,"Použít výchozí teplotu pro 0.iteraci - NE");
			// Sized once for all steps. Values carry over from one step to the next.
			Tmps=new double[index+1];
			Errs=new double[index+1];

			int zacatek=0;
			if (!Texx.YN.YesOrNo) zacatek=1;
			for (int Krok=zacatek,kon=Seznam.Count;Krok<=kon;Krok++)
			{
				MaticeL=new Queue();
				MaticeS=new Stack();

				Graf.DEL();
				Texx.LB.Vloz("");
				// Returns 0 for step 0, so that step has no storage term and gives the
				// steady-state field.
				double cas=ZmenPodm(Krok);
				int i=0;
				int j=0;

				bool program=true;
				Texx.LB.Zapis(DateTime.Now,"Sestavení matice v kroku "+Krok.ToString("00#")+" - Spuštěno");
				while (program)
				{
					if (Pracuj==false) Thread.Sleep(1000);
					else
					{
						if (TDat.MAT[0,j,i]!=0)	//MAT=xx,yy,zz nebo 0.00 (0=prázdný prostor)
						{
							//++ Pasování indexů a teplot
							int Index=Indexy[j,i];
							float TpTmp=TDat.TMP[j,i];
							// Only the first step built can use the UI start temperature, because
							// SameNuly is cleared after it. Later steps start from TMP, which the
							// previous step overwrote.
							if (SameNuly==true) Tmps[Index]=Texx.T0.Hodnota;
							else				Tmps[Index]=TpTmp;

							byte C=TDat.MAT[0,j,i];						// Материјал ћелије
							float Cc=TDat.MAT_Lambda[C];
							// Storage conductance is cell area × heat capacity × density / step
							// seconds. For example, 0.01 × 0.01 × 900 × 2700 / 600 = 0.405. With a
							// step of 0 the term is dropped.
							float Ccc=TDat.MetrX*TDat.MetrY*TDat.MAT_TepKap[C]*TDat.MAT_Hmotnost[C];
							if (cas==0)	Ccc=0;//++
							else		Ccc=(float)(Ccc/cas);
							// The previous temperature enters the right side through Dd, which
							// makes this an implicit time step; it is the start value set above,
							// so T0 when the stored field is not used.
							float Dd=Ccc*(float)Tmps[Index];
							// Cells without a source read entry 0 of the power table.
							float Rr=TDat.ZDR_Vykon[TDat.ZDR[0,j,i]];	// Снага извора

							//++ Sestavya matic
							float a1=0,a1t=0;int nb1=0;


							// Material neighbours add a conduction coefficient and a link to their
							// index. A boundary neighbour adds a coefficient whose fluid
							// temperature goes into the right side and keeps neighbour index 0.
							// Empty space adds nothing and acts as an insulated side.
							if (i>0)	{byte M=TDat.MAT[0,j,i-1];	// Выбор материала на левой стороне: 'М'
								byte O=TDat.OKR[0,j,i-1];									// Выбор ОХЛаждения  на левой стороне:'О'
								if (M!=0) {a1=mALR(Cc,TDat.MAT_Lambda[M],TDat.MetrX,TDat.MetrY);			// Расчет проводимости на левой стороне
									nb1=Indexy[j,i-1];	}										// Соединение с соседом в матут А слева
								else if (O>0){a1=oALR(Cc,TDat.OKR_Alfa[O],TDat.MetrX,TDat.MetrY);			// Расчет проводимости на левой стороне
									// For example, a coefficient of 0.2 W/K against a fluid at 290
									// K adds 58 to the right side.
									a1t=a1*TDat.OKR_Teplota[O];
								}
							}
							float a2=0,a2t=0;int nb2=0;

							if (i<TDat.rX-1)	{byte M=TDat.MAT[0,j,i+1];										// Выбор материала на правой стороне: 'М'
								byte O=TDat.OKR[0,j,i+1];										// Выбор ОХЛаждения  на правой  стороне: 'О'
								if (M!=0) {a2=mALR(Cc,TDat.MAT_Lambda[M],TDat.MetrX,TDat.MetrY);	// Расчет проводимости на правой стороне
									nb2=Indexy[j,i+1];}												// Соединение с соседом в матут A справа
								else if (O>0){a2=oALR(Cc,TDat.OKR_Alfa[O],TDat.MetrX,TDat.MetrY);		// Расчет проводимости на правой стороне
									a2t=a2*TDat.OKR_Teplota[O];
								}
							}
							float a3=0,a3t=0;int nb3=0;
							if (j>0)	{byte M=TDat.MAT[0,Math.Max(0,j-1),i];									// Выбор материала в Верхней стороне:'М'
								byte O=TDat.OKR[0,Math.Max(0,j-1),i];											// Выбор ОХЛаждения  в Верхней стороне:'О'
								if (M!=0) {a3=mAUD(Cc,TDat.MAT_Lambda[M],TDat.MetrX,TDat.MetrY);			// Расчет проводимости в Верхней стороне
									nb3=Indexy[j-1,i];	}										// Связь с соседом в матут A вверх
								else if (O>0){a3=oAUD(Cc,TDat.OKR_Alfa[O],TDat.MetrX,TDat.MetrY);			// Расчет проводимости в Верхней стороне
									a3t=a3*TDat.OKR_Teplota[O];
								}
							}
							float a4=0,a4t=0;int nb4=0;
							if (j<TDat.rY-1)	{byte M=TDat.MAT[0,j+1,i];										// Выбор материала в Нижней стороне: 'М'
								byte O=TDat.OKR[0,j+1,i];										// Выбор ОХЛаждения  в Нижней стороне:'О'
								if (M!=0) {a4=mAUD(Cc,TDat.MAT_Lambda[M],TDat.MetrX,TDat.MetrY);	// Расчет проводимости в Нижней стороне
									nb4=Indexy[j+1,i];}												// Объединение с соседом в матут A вниз
								else if (O>0){a4=oAUD(Cc,TDat.OKR_Alfa[O],TDat.MetrX,TDat.MetrY);		// Расчет проводимости в Нижней стороне
									a4t=a4*TDat.OKR_Teplota[O];
								}
							}
							// Each row stores four side coefficients, their sum plus storage as
							// the diagonal, and the right side (fluid terms + storage × old
							// temperature + source). With index = 10, cells 1–5 are enqueued and
							// cells 6–10 are pushed.
							if (Index>(index/2))
								MaticeS.Push(new row
									(new float[6] {a1,a2,a3,a4,a1+a2+a3+a4+Ccc,a1t+a2t+a3t+a4t+Dd+Rr},
									new int[5] {Index,nb1,nb2,nb3,nb4}));
							else
								MaticeL.Enqueue(new row
									(new float[6] {a1,a2,a3,a4,a1+a2+a3+a4+Ccc,a1t+a2t+a3t+a4t+Dd+Rr},
									new int[5] {Index,nb1,nb2,nb3,nb4}));
						} 
						if (i<TDat.rX-1) i+=1;
						else
						{
							i=0;
							if (j<TDat.rY-1) j+=1;
							else program=false;
						}
					}
				}
				// From here on, every step starts from the temperatures the previous step wrote
				// into TMP.
				SameNuly=false;

				Texx.LB.Zapis(DateTime.Now,"Sestavení matice v kroku "+Krok.ToString("00#")+" - Dokončeno(" + (MaticeL.Count+MaticeS.Count) + " rovnic)");
				// All three flags must be reset before both solver threads start, or they would
				// exit at once.
				NextStep=false;
				Iteruj=true;
				iterac=0;
				T04=new Thread(new ThreadStart(IterDole));
				T05=new Thread(new ThreadStart(IterHore));
				T04.Start();T05.Start();
				// Blocks this worker until IterDole ends the step by convergence or by the
				// next-step button.
				T04.Join();T05.Join();

				// Copies back every grid cell. Non-material cells read Tmps[0] and so get 0.
				for (int I=0;I<TDat.rX;I++)
					for (int J=0;J<TDat.rY;J++) 
						TDat.TMP[J,I]=(float)Tmps[Indexy[J,I]];
				Texx.LB.Zapis(DateTime.Now,"Celkový počet iterací:"+iterac.ToString()+" Reziduum suma:"+Graf.ERR()+" - Dokončeno");
				string souborTIP;string souborPNG;
				if (TDat.SouborName!=null)
				{
					// Builds names such as "name TimeStep 003.cla", where "00#" pads the step
					// number to three digits. Without a project file name, the files go to the
					// current directory.
					souborTIP=System.IO.Path.ChangeExtension(TDat.SouborName,null)+" TimeStep "+Krok.ToString("00#")+".cla";
					souborPNG=System.IO.Path.ChangeExtension(TDat.SouborName,null)+" TimeStep "+Krok.ToString("00#")+".png";
				}
				else
				{
					souborTIP=Environment.CurrentDirectory+System.IO.Path.DirectorySeparatorChar+"TimeStep "+Krok.ToString("00#")+".cla";
					souborPNG=Environment.CurrentDirectory+System.IO.Path.DirectorySeparatorChar+"TimeStep "+Krok.ToString("00#")+".png";
				}
				// Saves the full project as it stands, with this step's temperatures and any
				// boundary or source values changed by the CSV.
				TDat.Projekt_NEW_Save(souborTIP);
				Texx.LB.Zapis(DateTime.Now,"Uloženo "+souborTIP);
				gTMP.Uloz(TDat.TMP,Texx.TM.TminTmaxBar,souborPNG);
				Texx.LB.Zapis(DateTime.Now,"Uloženo "+souborPNG);
			}
			Texx.LB.Vloz("");
			Texx.LB.Zapis(DateTime.Now,"Výpočet dokončen");
			// Splitters and buttons belong to the UI thread, so their re-enabling is posted to it.
			BeginInvoke(new MethodInvoker(delegate{
			LL.Enabled=true;BB.Enabled=true;SP.Enabled=true;
			Texx.TL.Dalsi.Enabled=false;
			Texx.TL.Pause.Enabled=false;
			Texx.TL.Spustit.Enabled=false;}));
			Pracuj=false;
		}
		/// <summary>
		/// Conduction between two cells through two half-cell resistances in series, dy/(dx/2/λc +
		/// dx/2/λn). With dx = dy and λc = λn = 50, the result is 50.
		/// </summary>
		private float mALR (float LamC,float LamLR,float rX,float rY) {return (2*rY*LamC*LamLR)/(rX*(LamC+LamLR));}	//Vedení mezi materiály na levé a pravé straně
		private float mAUD (float LamC,float LamUD,float rX,float rY) {return (2*rX*LamC*LamUD)/(rY*(LamC+LamUD));}	//Vedení mezi materiály na horní a dolní straně
		/// <summary>
		/// Half-cell conduction in series with a surface coefficient, dy/(dx/(2λc) + 1/α). For
		/// example, dx = dy = 0.01, λc = 50 and α = 100 give 0.01/(0.0001 + 0.01) ≈ 0.99.
		/// </summary>
		private float oALR (float LamC,float Alfa,float rX,float rY) {return (2*rY*LamC*Alfa)/(2*LamC+Alfa*rX);}		//Chlazení kapalinou na levé a pravé straně
		private float oAUD (float LamC,float Alfa,float rX,float rY) {return (2*rX*LamC*Alfa)/(2*LamC+Alfa*rY);}		//Chlazení kapalinou na horní a dolní straně
		/// <summary>
		/// Sweeps the lower half of the rows and alone decides convergence; it also pushes the
		/// fields to the displays after every 100 sweeps and when the step ends.
		/// </summary>
		private void IterDole()
		{
			// Each pass of the outer loop runs up to 100 sweeps and then refreshes the plots, so
			// the display updates at most once per 100 sweeps.
			while (Iteruj==true)
			{
				if (Pracuj==false) Thread.Sleep(1000);
				else
				{
					// Sized from the largest column and row. Cells are shifted by the box origin,
					// so slots past the box stay 0.
					float[,] tepl=new float[Oblast.Width+1,Oblast.Height+1];//++ обухватни правоугаоник
					float[,] errr=new float[Oblast.Width+1,Oblast.Height+1];//++ обухватни правоугаоник

					for (int fRes=0;fRes<100 && Iteruj;fRes++)
					{
						RelF=Texx.RF.Hodnota;
						KMez=Texx.ME.Hodnota;
						pocI=Texx.IT.Hodnota;
						Graf.RelaxFac=(float)RelF;
						Graf.KonveMez=(float)KMez;
						Graf.PocItera=(int)pocI;
						if (Pracuj==false) Thread.Sleep(1000);
						else
						{
							//++ Решавач доње половине матрице
							iterac+=1;
							// Sums the absolute changes of this half only, even though it is named
							// as a maximum. The value then goes to the convergence graph.
							double reziMAX=0;
							foreach (row rc in MaticeL)
							{//(a*w+b*x+c*y+d*z+e=f)/(a+b+c+d+e)-?=reziduum
								int Index=rc.Indx[0];//a
								int ky=rc.Indx[1];
								int kx=rc.Indx[2];
								int kz=rc.Indx[3];
								int kd=rc.Indx[4];
								float l=rc.Koef[0];//b
								float m=rc.Koef[1];//c
								float n=rc.Koef[2];//d
								float o=rc.Koef[3];//e
								float p=rc.Koef[4];//a+b+c+d+e
								float q=rc.Koef[5];//f
								// Fluid and missing neighbours have index 0, whose temperature is
								// 0, so their terms vanish and only the right side holds their
								// effect.
								double h=q+(l*Tmps[ky]+m*Tmps[kx]+n*Tmps[kz]+o*Tmps[kd]);
								// g is the gap between the Gauss–Seidel value h/p and the current
								// temperature.
								double g=(h/p)-Tmps[Index];
								reziMAX+=Math.Abs(g);
								// A factor of 1 takes the Gauss–Seidel value. Values above 1
								// over-relax and values below 1 damp; the UI allows 0 to 2.
								double k=Tmps[Index]+RelF*g;
								Tmps[Index]=k;
								Errs[Index]=g;
							}
							// The next-step button ends this step without a convergence test.
							// Otherwise the graph decides whether to continue.
							if (NextStep==true) Iteruj=false;
							else				Iteruj=Graf.ADD(reziMAX);
						}
					}
					//++ Одма послати податке за приказ
					for (int i=Oblast.X;i<=Oblast.Width;i++)//++ обухватни правоугаоник
					{
						for (int j=Oblast.Y;j<=Oblast.Height;j++)
						{
							// Only material cells are copied, so the plots leave other cells
							// blank.
							if (Indexy[j,i]!=0)
							{
								tepl[i-Oblast.X,j-Oblast.Y]=(float)Tmps[Indexy[j,i]];
								// The small offset keeps a cell whose residual is exactly 0 from
								// being skipped by the residual plot, which draws only non-zero
								// values.
								errr[i-Oblast.X,j-Oblast.Y]=(float)Errs[Indexy[j,i]]+0.000001f;
							}
						}
					}
					// Both plot updates wait for the UI thread.
					gTMP.CHANGE(tepl);gERR.CHANGE(errr);
					//++ END Одма послати податке за приказ
				}
			}
		}
		/// <summary>
		/// Relaxes the rows of MaticeS with the same update as IterDole, but records no residual.
		/// It ends only when IterDole clears Iteruj. Both threads write into the shared Tmps while
		/// the other reads it.
		/// </summary>
		private void IterHore()
		{
			while (Iteruj==true)
			{
				if (Pracuj==false) Thread.Sleep(1000);
				else
				{
					for (int fRes=0;fRes<100 && Iteruj;fRes++)
					{
						if (Pracuj==false) Thread.Sleep(1000);
						else
						{
							//++ Решавач горње половине матрице
							foreach (row rc in MaticeS)
							{//(a*w+b*x+c*y+d*z+e=f)/(a+b+c+d+e)-?=reziduum
								int Index=rc.Indx[0];
								int ky=rc.Indx[1];
								int kx=rc.Indx[2];
								int kz=rc.Indx[3];
								int kd=rc.Indx[4];
								float l=rc.Koef[0];
								float m=rc.Koef[1];
								float n=rc.Koef[2];
								float o=rc.Koef[3];
								float p=rc.Koef[4];
								float q=rc.Koef[5];
								// The relaxation factor is the value IterDole last read from the
								// UI.
								double h=q+(l*Tmps[ky]+m*Tmps[kx]+n*Tmps[kz]+o*Tmps[kd]);
								double g=(h/p)-Tmps[Index];
								double k=Tmps[Index]+RelF*g;
								Tmps[Index]=k;
								Errs[Index]=g;
							}
						}
					}
				}
			}
		}
		////////////////////////////////////  E N D   N E S T A C I O N A R Y   C O N T R O L  ////////////////////////////////

		/// <summary>
		/// Конструктор класе
		/// </summary>
		public NewNoS(TData tdata)
		{
			// Builds the layout, creates the three worker threads without starting them, and then
			// shows the form modally, so this constructor returns only after the window closes.
			TDat=tdata;
			//++ Параметри форме
			Text="CalA - Řízený výpočet";
			Size=new Size(900,600);
			Closed+=new EventHandler(onClose);
			Resize+=new EventHandler(onResize);
			//++ Графика
			Graf.Dock=DockStyle.Fill;
			this.Controls.Add(Graf);
			//++ Доњи разделник
			BB=new Splitter();BB.Dock=DockStyle.Bottom;this.Controls.Add(BB);
			//++ Панел са контролама и информацијама
			Texx.Dock=DockStyle.Bottom;Texx.Height=180;
			Texx.TL.Spustit.Click+=new EventHandler(onKlik1);
			Texx.TL.Pause.Click+=new EventHandler(onKlik2);
			Texx.TL.Dalsi.Click+=new EventHandler(onKlik3);
			this.Controls.Add(Texx);
			//++ Леви разделник
			SP=new Splitter();SP.Dock=DockStyle.Left;this.Controls.Add(SP);
			//++ Леви панел (Графика Температура и Графика резидуала)
			LevyPanel=new Panel();LevyPanel.Dock=DockStyle.Left;this.Controls.Add(LevyPanel);
			//++ Панел 1 Температура
			gTMP.Dock=DockStyle.Fill;LevyPanel.Controls.Add(gTMP);
			LL=new Splitter();LL.Dock=DockStyle.Bottom;LevyPanel.Controls.Add(LL);
			//++ Панел 2 Резидуал
			gERR.Dock=DockStyle.Bottom;LevyPanel.Controls.Add(gERR);
			// The constructor gives the control panel half the height, while onResize later gives
			// it two fifths.
			gERR.Height=ClientSize.Height/2;Texx.Height=ClientSize.Height/2;
			LevyPanel.Width=(2*ClientSize.Width)/5;
			//++ Уводни текст
			Texx.LB.Vloz ("");
			Texx.LB.Vloz (">>>>  C A L C U L A T I O N    A R E A  <<<<");
			Texx.LB.Vloz ("");
			//++ Нити
			T01=new Thread(new ThreadStart(LoadCSV));
			// Created here but started only by the start button. Each thread object can be started
			// once.
			T02=new Thread(new ThreadStart(Indexace));
			T03=new Thread(new ThreadStart(Sestavuj));
			StartPosition=FormStartPosition.CenterScreen;
			ShowDialog();
		}
		/// <summary>
		/// Aborts any worker still running, including the current solver pair, and drops the large
		/// arrays and controls before forcing a collection.
		/// </summary>
		private void onClose(object sender, System.EventArgs e)
		{
			if (T01.IsAlive) T01.Abort();
			if (T02.IsAlive) T02.Abort();
			if (T03.IsAlive) T03.Abort();
			if (T04!=null) if(T04.IsAlive) T04.Abort();
			if (T05!=null) if(T05.IsAlive) T05.Abort();
			Tmps=null;
			Texx=null;
			Indexy=null;
			Graf=null;
			MaticeL=null;
			gTMP=null;

			MaticeS=null;
			gERR=null;

			GC.Collect();
		}
		/// <summary>
		/// Keeps the residual plot at half the height, the control panel at two fifths, and the
		/// left panel at two fifths of the width.
		/// </summary>
		private void onResize(object sender, System.EventArgs e)
		{
			gERR.Height=ClientSize.Height/2;
			Texx.Height=(2*ClientSize.Height)/5;
			LevyPanel.Width=(2*ClientSize.Width)/5;
		}
		/// <summary>
		/// Учитава нестационарне податке из *.csv фајла
		/// </summary>        
		private void LoadCSV()
		{
			// Set before anything else, so the start button sees it as non-null and does not start
			// this thread a second time.
			Seznam=new ArrayList();
			string adresa=Texx.AD.adresa;
			Texx.LB.Zapis(DateTime.Now,"Nestacionární data - Načítání");
			// The placeholder text means no file was chosen. The list then stays empty and only
			// the stationary step can run.
			if (Texx.AD.adresa=="[Adresa souboru *.csv]") {Texx.LB.Zapis(DateTime.Now,"Nestacionární data - Nenačteno(nezadána adresa)"); return;}
			if (System.IO.File.Exists(Texx.AD.adresa)==true)
			{
				bool smycka=true;
				System.IO.StreamReader sr=new System.IO.StreamReader(adresa);
				while (smycka==true)
				{
					// Reads one line per pass, so a pause stops the reading between lines.
					if (Pracuj==false) Thread.Sleep(1000);
					else
					{
						string tex=sr.ReadLine();
						if (tex!=null) Seznam.Add(tex); else smycka=false;
					}
				}
				sr.Close();
				Texx.LB.Zapis(DateTime.Now,"Nestacionární data - Načteno("+Seznam.Count+" řádků)");
			}
			else Texx.LB.Zapis(DateTime.Now,"Nestacionární data - Nenačteno(špatná adresa)");
		}
		private void onKlik1(object sender, System.EventArgs e)
		{
			LL.Enabled=false;BB.Enabled=false;SP.Enabled=false;
			Texx.TL.Dalsi.Enabled=true;
			Texx.TL.Pause.Enabled=true;
			Texx.TL.Spustit.Enabled=false;
			Texx.LB.Zapis(DateTime.Now,"Výpočet - Spuštěn");
			// Must be set before the threads start, or they would begin in their sleep loop.
			Pracuj=true;
			// Each worker sets its field at the start, so a click after Pause only resumes the
			// running threads.
			if (Seznam==null)	T01.Start();
			if (Indexy==null)	T02.Start();
			if (MaticeL==null)	T03.Start();
		}
		private void onKlik2(object sender, System.EventArgs e)
		{
			LL.Enabled=true;BB.Enabled=true;SP.Enabled=true;
			Texx.TL.Dalsi.Enabled=false;
			Texx.TL.Pause.Enabled=false;
			Texx.TL.Spustit.Enabled=true;
			Texx.LB.Zapis(DateTime.Now,"Výpočet - Pozastaven");
			// Workers finish the cell or sweep in progress and then sleep until the start button
			// is pressed again.
			Pracuj=false;
		}
		private void onKlik3(object sender, System.EventArgs e)
		{
			Texx.TL.Dalsi.Enabled=true;
			Texx.TL.Pause.Enabled=true;
			Texx.TL.Spustit.Enabled=false;
			// Takes effect at IterDole's next sweep and ends the current step's solve with
			// whatever temperatures it has reached.
			NextStep=true;
		}
		////////////////////////////////////////// V I S U A L   C O N T R O L /////////////////////////////////////////

		/// <summary> Класа контролних кутија и информативних података </summary>
		public class texx:System.Windows.Forms.Panel
		{
			public LabNum T0;	//++ Почетна температура итерационе методе
			public LabNum RF;	//++ Фактор опуштања
			public LabNum ME;	//++ Граница конвергенције
			public LabNum IT;	//++ Број праћених итерација
			public LabYoN YN;	//++ Рачунати почетни стационарни корак

			public LabTMP	TM=new LabTMP();//++ Избор распона температуре и броја боја
			public ListBo	LB=new ListBo();//++ Информативне поруке о току прорачуна
			public Tlacit	TL=new Tlacit();//++ Управљачки елементи
			public LabADR	AD=new LabADR();//++ Избор адресе фајла *.csv

			#region "C O N S T R U C T O R"
			public texx():base()
			{
				// The arguments are label, start value, decimal places, increment, minimum and
				// maximum.
				T0=new LabNum("Výchozí teplota pro 0.iteraci [K]:",273.15M,2,1.00M,0.15M,9999.15M);
				RF=new LabNum("Relaxační faktor ve výpočtu [-]:",1M,3,0.01M,0M,2.00M);
				ME=new LabNum("Mez pro ukončení výpočtu [K]:",0.001M,4,0.001M,0M,1M);
				// The maximum of 500 stays below the graph's 501-entry history, so a window of
				// this length always fits into it.
				IT=new LabNum("Počet sledovaných iterací [-]:",300M,0,1M,1M,500M);
				// Gets the start-temperature control so that control is enabled only while the
				// stationary step is chosen.
				YN=new LabYoN(T0);
				Controls.Add(LB);
				Controls.Add(AD);
				Controls.Add(TM);
				Controls.Add(YN);
				Controls.Add(T0);
				Controls.Add(ME);
				Controls.Add(IT);
				Controls.Add(RF);
				Controls.Add(TL);
			}
			#endregion
			#region "T L A C I T"
			/// <summary>
			/// Панел са управљачким дугмадима
			/// </summary>
			public class Tlacit:System.Windows.Forms.Panel
			{
				public Button Spustit=new Button();
				public Button Pause=new Button();
				public Button Dalsi=new Button();

				/// <summary>
				/// Конструктор класе
				/// </summary>
				public Tlacit():base()
				{
					//++ Panel tlacitek
					Dock=DockStyle.Bottom;Height=40;
					//++ Ovladac ke spusteni
					Spustit.Font=new Font("Arial",10,FontStyle.Bold);
					Spustit.Dock=DockStyle.Right;
					Spustit.Cursor=Cursors.Hand;
					Spustit.Text="Spustit výpočet";
					Spustit.BackColor=Color.LightGreen;
					Spustit.ForeColor=Color.Black;
					Spustit.Width=150;
					Pause.Enabled=true;
					Controls.Add(Spustit);
					//++ Ovladac  k pauze
					Pause.Font=new Font("Arial",10,FontStyle.Bold);
					Pause.Dock=DockStyle.Right;
					Pause.Cursor=Cursors.Hand;
					Pause.Text="Pozastavit výpočet";
					Pause.BackColor=Color.LightCoral;
					Pause.ForeColor=Color.Black;
					Pause.Width=150;
					Pause.Enabled=false;
					Controls.Add(Pause);
					//++ Ovladac k dalsimu kroku
					Dalsi.Font=new Font("Arial",10,FontStyle.Bold);
					Dalsi.Dock=DockStyle.Right;
					Dalsi.Cursor=Cursors.Hand;
					Dalsi.Text="Další nestacionární krok";
					Dalsi.BackColor=Color.LightBlue;
					Dalsi.ForeColor=Color.Black;
					Dalsi.Width=150;
					Dalsi.Enabled=false;
					Controls.Add(Dalsi);
				}
			}
			#endregion
			#region "L I S T B O"
			/// <summary>
			/// Листа информативних порука
			/// </summary>
			public class ListBo:System.Windows.Forms.ListBox
			{
				/// <summary>
				/// Time of construction. Log lines show the time elapsed since then.
				/// </summary>
				private System.DateTime DT=System.DateTime.Now;

				/// <summary>
				/// Конструктор класе
				/// </summary>
				public ListBo():base()
				{
					Dock=System.Windows.Forms.DockStyle.Fill;
					Font=new Font("Arial",10);
				}
				/// <summary>
				/// Appends a line and selects it so the list scrolls to the newest entry.
				/// </summary>
				public void Vloz(string Tex)
				{
					// A worker thread hands the line to the UI thread.
					if (InvokeRequired) {BeginInvoke(new MethodInvoker(delegate{Vloz(Tex);}));return;}
					Items.Add(Tex);
					SelectedIndex=Items.Count-1;
				}
				public void Zapis(System.DateTime DTi,string Tex)
				{
					if (InvokeRequired) {BeginInvoke(new MethodInvoker(delegate{Zapis(DTi,Tex);}));return;}
					// Only the hours, minutes and seconds parts are shown, so whole days are
					// dropped from the elapsed time.
					TimeSpan rozd=DTi-DT;
					Items.Add
						("> "+rozd.Hours.ToString("0#")+":"+rozd.Minutes.ToString("0#")+":"+rozd.Seconds.ToString("0#")+" "+Tex);
					SelectedIndex=Items.Count-1;
				}
			}
			#endregion
			#region "L A B A D R"
			/// <summary>
			/// Избор фајла нестационарних података
			/// </summary>
			public class LabADR:System.Windows.Forms.Panel
			{
				private Label Str=new Label();
				/// <summary>
				/// Returns the label text, which is the placeholder until a file is chosen.
				/// Assignments are ignored.
				/// </summary>
				public string adresa
				{
					get{return ADR.Text;}
					set{}
				}
				private Label ADR=new Label();
				public LabADR():base()
				{
					Dock=System.Windows.Forms.DockStyle.Top;
					Str.Dock=System.Windows.Forms.DockStyle.Fill;
					Str.Text="Nestacionární data:";
					Str.TextAlign=System.Drawing.ContentAlignment.MiddleLeft;
					Str.Font=new Font("Arial",10);
					this.Controls.Add(Str);

					ADR.Dock=System.Windows.Forms.DockStyle.Right;
					ADR.Cursor=Cursors.Hand;
					ADR.Width=400;
					ADR.Text="[Adresa souboru *.csv]";
					ADR.TextAlign=System.Drawing.ContentAlignment.MiddleCenter;
					ADR.Font=new Font("Arial",10,FontStyle.Bold);
					ADR.Click+=new EventHandler(onKlik);
					this.Controls.Add(ADR);
					Height=25;
				}
				/// <summary>
				/// The label changes only when the dialog is confirmed.
				/// </summary>
				private void onKlik(object sender, System.EventArgs e)
				{
					OpenFileDialog ofd=new OpenFileDialog();
					ofd.Filter="Soubor NestacDat(*.csv)|*.csv|Všechny soubory (*.*)|*.*";
					ofd.Title="Soubor nestacionárních dat [*.csv]";
					if (ofd.ShowDialog()==DialogResult.OK) ADR.Text=ofd.FileName;
					Refresh();
				}
			}
			#endregion
			#region "L A B T M P"
			/// <summary>
			/// Избор распона температуре и броја нијанси
			/// </summary>
			public class LabTMP:System.Windows.Forms.Panel
			{
				/// <summary>
				/// The text "Tmin/Tmax/colours" is split on '/' by gTmp.Uloz and Dia and parsed in
				/// the current culture. The default uses a comma as decimal separator.
				/// </summary>
				public string TminTmaxBar
				{
					get{return TTB;}
					set
                    {
						TTB=value;
						Tmp.Text=TTB;
						Tmp.Refresh();
					}
				}
				Label Str=new Label();
				Label Tmp=new Label();
				string TTB="258,15/293,15/10";
				Dia d;
				public LabTMP():base()
				{
					Dock=System.Windows.Forms.DockStyle.Top;
					Str.Dock=System.Windows.Forms.DockStyle.Fill;
					Str.Text="Rozsah stupnice barev [Tmin/Tmax/Barev]:";
					Str.TextAlign=System.Drawing.ContentAlignment.MiddleLeft;
					Str.Font=new Font("Arial",10);
					this.Controls.Add(Str);

					Tmp.Dock=System.Windows.Forms.DockStyle.Right;
					Tmp.Cursor=Cursors.Hand;
					Tmp.Text=TTB;
					Tmp.Width=150;
					Tmp.TextAlign=System.Drawing.ContentAlignment.MiddleCenter;
					Tmp.Font=new Font("Arial",10,FontStyle.Bold);
					Tmp.Click+=new EventHandler(onKlik);
					this.Controls.Add(Tmp);
					Height=25;
				}
				/// <summary>
				/// The dialog's TTB keeps the old text on Cancel, so the value is always read back
				/// after the dialog closes.
				/// </summary>
				private void onKlik(object sender, System.EventArgs e)
				{
					d=new Dia(TTB);
					d.ShowDialog();
					TminTmaxBar=d.TTB;
				}
			}
			#endregion
			#region "L A B Y o n"
			/// <summary>
			/// Избор да ли рачунати почетни стационарни корак
			/// </summary>
			public class LabYoN:System.Windows.Forms.Panel
			{
				private Label Str=new Label();
				private bool YN;
				private LabNum tNula;

				/// <summary>
				/// Read by Sestavuj to decide whether the loop starts at step 0.
				/// </summary>
				public bool YesOrNo
				{
					get{ return YN;}
				}
				private Label  YoN=new Label();
				public LabYoN(LabNum TNula)
				{
					tNula=TNula;
					Dock=System.Windows.Forms.DockStyle.Top;
					Str.Dock=System.Windows.Forms.DockStyle.Fill;
					Str.Text="Počítat výchozí stacionární krok?";
					Str.TextAlign=System.Drawing.ContentAlignment.MiddleLeft;
					Str.Font=new Font("Arial",10);
					this.Controls.Add(Str);

					YoN.Dock=System.Windows.Forms.DockStyle.Right;
					YoN.Cursor=Cursors.Hand;
					YoN.Width=150;
					YoN.TextAlign=System.Drawing.ContentAlignment.MiddleCenter;
					YoN.Font=new Font("Arial",10,FontStyle.Bold);
					YoN.Click+=new EventHandler(onKlik);
					this.Controls.Add(YoN);
					Height=25;
					// The choice starts at "no", with the start temperature disabled.
					SET_Noo();
				}
				/// <summary>
				/// Поставља НЕ
				/// </summary>
				public void SET_Noo()
				{
					YoN.Text="Nepočítat";
					YN=false;YoN.BackColor=Color.LightCoral;YoN.Refresh();
					tNula.Enabled=false;
				}
				/// <summary>
				/// Поставља ДА
				/// </summary>
				public void SET_Yes()
				{
					YoN.Text="Ano počítat";
					YN=true;YoN.BackColor=Color.LightGreen;YoN.Refresh();
					tNula.Enabled=true;
				}
				private void onKlik(object sender, System.EventArgs e)
				{
					// Toggles between the two states.
					if (YN) {SET_Noo();return;}
					SET_Yes();
				}
			}
			#endregion
			#region "L A B N u m"
			/// <summary>
			/// Натпис са бројном вредношћу (Опис / Вредност / Децимале)
			/// </summary>
			public class LabNum:System.Windows.Forms.Panel
			{
				private Label Str=new Label();
				private NumericUpDown Num=new NumericUpDown();
				/// <summary>
				/// Returns the current value as a double. Assignments are ignored.
				/// </summary>
				public double Hodnota
				{
					get{return (double)Num.Value;}
					set{}
				}
				public LabNum(string Popisek,decimal Cislo, int Mist,decimal Prirust,decimal Minim,decimal Maxim):base()
				{
					Dock=System.Windows.Forms.DockStyle.Top;
					Str.Dock=System.Windows.Forms.DockStyle.Fill;
					Str.Text=Popisek;
					Str.TextAlign=System.Drawing.ContentAlignment.MiddleLeft;
					Str.Font=new Font("Arial",10);
					this.Controls.Add(Str);

					Num.Dock=System.Windows.Forms.DockStyle.Right;
					Num.TextAlign=System.Windows.Forms.HorizontalAlignment.Right;
					Num.Font=new Font("Arial",10);
					Num.Width=150;
					Num.Increment=Prirust;
					Num.Maximum=Maxim;
					Num.Minimum=Minim;
					Num.DecimalPlaces=Mist;
					Num.Value=Cislo;
					this.Controls.Add(Num);
					Height=25;
				}
			}
			#endregion
		}//"Class texx"
		#region "C L A S S   gErr"
		/// <summary>
		/// Приказ поља резидуала
		/// </summary>
		class gErr: PictureBox
		{
			/// <summary>
			/// Minimum in X and maximum in Y, recomputed on every update.
			/// </summary>
			private PointF MinMax=new PointF(Single.MaxValue,Single.MinValue);
			private Bitmap Bmp;
			public gErr():base()
			{
				Paint+=new PaintEventHandler(onPaint);
				Resize+=new EventHandler(onResize);
				BackColor=Color.Black;
			}
            /// <summary>
            /// Draws the residual field into a bitmap, one pixel per cell with a one-pixel margin.
            /// Zero values are skipped, but they still count toward the minimum and maximum.
            /// </summary>
            public void CHANGE(float[,] pole)
            {
				if (InvokeRequired) {Invoke(new MethodInvoker(delegate{CHANGE(pole);}));return;}
				MinMax=new PointF(float.MaxValue,float.MinValue);
				foreach (float tmp in pole)
				{
					if (MinMax.X>tmp) MinMax.X=tmp;
					if (MinMax.Y<tmp) MinMax.Y=tmp;
				}
				if (Bmp!=null) Bmp.Dispose();
				Bmp=new Bitmap(pole.GetLength(0)+1,pole.GetLength(1)+1);
				// Spreads the range over colour numbers 0–510. For a range of −0.02 to 0.02, a
				// value of 0 gives 255, which is pure green.
				double rozsah=510/Math.Abs(MinMax.Y-MinMax.X);
				for (int I=0;I<pole.GetLength(0);I++)
					for (int J=0;J<pole.GetLength(1);J++)
						if (pole[I,J]!=0)
							Bmp.SetPixel(I+1,J+1,RGB((uint)(rozsah*(pole[I,J]-MinMax.X))));
				Invalidate();
			}
			private void onPaint(object sender, PaintEventArgs e)
			{
				Font font=new Font("Arial",10);
				e.Graphics.DrawString("C H Y B O V É    P O L E",font,new SolidBrush(Color.White),20,20);
				e.Graphics.DrawLine(new Pen(Color.White,1),15,40,180,40);
				if (Bmp!=null)
				{
					e.Graphics.InterpolationMode=System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
					// Takes the largest cell size that fits the plot area left of the 150-pixel
					// legend and below the 55-pixel header. Nearest-neighbour drawing keeps the
					// cells sharp.
					float meritko=Math.Min((Width-150f)/(Bmp.Width-1),(Height-55f)/(Bmp.Height-1));
					RectangleF rectangle=new RectangleF(20-meritko/2,50-meritko/2,meritko*Bmp.Width,meritko*Bmp.Height);
					e.Graphics.DrawImage(Bmp,rectangle);
					// Five legend boxes show colour numbers 0, 127, 255, 382 and 510 and label
					// them with the minimum plus quarters of the range.
					double      krok=Math.Abs(MinMax.Y-MinMax.X)/4;
					float       vyskaRadku=(Height-55f)/5;
					for (int I=0;I<5;I++)
					{
						e.Graphics.FillRectangle(new SolidBrush(RGB((uint)(127.5F*I))),Width-110,50+vyskaRadku*I,vyskaRadku/2,vyskaRadku-5);
						e.Graphics.DrawString((MinMax.X+krok*I).ToString("E0"),font,new SolidBrush(Color.White),(int)(Width-105+vyskaRadku/2),(int)(50+vyskaRadku*(I+0.3)));
					}
				}
			}
			private void onResize(object sender, System.EventArgs e)
			{
				Refresh();
			}
			/// <summary>
			/// Colour numbers 0–254 run from blue to green and 255–510 from green to red. For
			/// example, 127 gives (0,127,128) and 382 gives (127,128,0). Anything above 510 is
			/// black.
			/// </summary>
			private Color RGB(uint cislo)
			{
				if (cislo<255)		return Color.FromArgb(0,(int)cislo,255-(int)cislo);
				else if (cislo<511)	return Color.FromArgb((int)cislo-255,510-(int)cislo,0);
				else				return Color.Black;
			}
		}
		#endregion
		#region "C L A S S   gTmp"
		/// <summary>
		/// Приказ поља температура
		/// </summary>
		public class gTmp: PictureBox
		{
			private PointF MinMax=new PointF(Single.MaxValue,Single.MinValue);
			public Bitmap Bmp;
			RectangleF rect;
			public gTmp():base()
			{
				Paint+=new PaintEventHandler(onPaint);
				Resize+=new EventHandler(onResize);
				BackColor=Color.Black;
			}
			/// <summary>
			/// Writes a temperature field, indexed by row and then column as in TData.TMP, to an
			/// image file. The image is cropped to the rows and columns holding a positive
			/// temperature, and colours come from T1020 with the scale from the range text.
			/// </summary>
			public void Uloz(float[,] pole,string rozsah,string adres)
			{
				if (InvokeRequired) {Invoke(new MethodInvoker(delegate{Uloz(pole,rozsah,adres);}));return;}
				// The extent starts at 1, so the crop reaches at least column and row 1. The first
				// index tracks rows and the second tracks columns.
				Rectangle field=new Rectangle(Int32.MaxValue,Int32.MaxValue,1,1);
				for (int i=0;i<pole.GetLength(0);i++) for (int j=0;j<pole.GetLength(1);j++)
						if (pole[i,j]>0)
						{
							if (j<field.X) field.X=j;
							if (j>field.Width) field.Width=j;
							if (i<field.Y) field.Y=i;
							if (i>field.Height) field.Height=i;
						}
				Bitmap obrazek=new Bitmap(field.Width-field.X+1,field.Height-field.Y+1);
				float TminT=float.Parse(rozsah.Split('/')[0]);
				float TmaxT=float.Parse(rozsah.Split('/')[1]);
				int pocetBarev=int.Parse(rozsah.Split('/')[2]);
				for (int j=field.Y;j<=field.Height;j++)
					for (int i=field.X;i<=field.Width;i++)
					{
						float Tepl=pole[j,i];
						// Every pixel inside the crop is coloured, including cells at 0, which
						// T1020 places on its cold end.
						Color barva=T1020(TminT,TmaxT,Tepl,pocetBarev);
						obrazek.SetPixel(i-field.X,j-field.Y,barva);
					}
				obrazek.Save(adres);obrazek.Dispose();obrazek=null;
			}
			/// <summary>
			/// Unlike the residual plot, only positive temperatures set the range and get pixels,
			/// so empty slots at 0 do not pull the scale down.
			/// </summary>
			public void CHANGE(float[,] pole)
			{
				if (InvokeRequired) {Invoke(new MethodInvoker(delegate{CHANGE(pole);}));return;}
				MinMax=new PointF(float.MaxValue,float.MinValue);
				foreach (float tmp in pole)
				{
					if (tmp>0)
					{
						if (MinMax.X>tmp) MinMax.X=tmp;
						if (MinMax.Y<tmp) MinMax.Y=tmp;
					}
				}
				if (Bmp!=null) Bmp.Dispose();
				Bmp=new Bitmap(pole.GetLength(0)+1,pole.GetLength(1)+1);
				double rozsah=510/Math.Abs(MinMax.Y-MinMax.X);
				for (int I=0;I<pole.GetLength(0);I++)
					for (int J=0;J<pole.GetLength(1);J++)
						if (pole[I,J]>0)
							Bmp.SetPixel(I+1,J+1,RGB((uint)(rozsah*(pole[I,J]-MinMax.X))));
				// The draw rectangle is fixed here, so a resize redraws with the old size until
				// the next update.
				float meritko=Math.Min((Width-150f)/(Bmp.Width-1),(Height-55f)/(Bmp.Height-1));
				rect=new RectangleF(20-meritko/2,50-meritko/2,meritko*Bmp.Width,meritko*Bmp.Height);
				Invalidate();
			}
			private void onPaint(object sender, PaintEventArgs e)
			{
				Font font=new Font("Arial",10);
				e.Graphics.DrawString("T E P L O T N Í   P O L E",font,new SolidBrush(Color.White),20,20);
				e.Graphics.DrawLine(new Pen(Color.White,1),15,40,180,40);
				if (Bmp!=null)
				{
					e.Graphics.InterpolationMode=System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
					e.Graphics.DrawImage(Bmp,rect);
					double      krok=Math.Abs(MinMax.Y-MinMax.X)/4;
					float       vyskaRadku=(Height-55f)/5;
					for (int I=0;I<5;I++)
					{
						e.Graphics.FillRectangle(new SolidBrush(RGB((uint)(127.5F*I))),Width-110,50+vyskaRadku*I,vyskaRadku/2,vyskaRadku-5);
						e.Graphics.DrawString((MinMax.X+krok*I).ToString("F2")+"K",font,new SolidBrush(Color.White),(int)(Width-105+vyskaRadku/2),(int)(50+vyskaRadku*(I+0.3)));
					}
				}
			}
			private void onResize(object sender, System.EventArgs e)
			{
				Refresh();
			}
			private Color RGB(uint cislo)
			{
				if (cislo < 255)
				{
					return Color.FromArgb(0, (int)cislo, 255-(int)cislo);
				}
				else if (cislo < 511)
				{
					return Color.FromArgb((int)cislo-255, 510-(int)cislo, 0);
				}
				else return Color.Black;
			}
			/// <summary>
			/// Maps a temperature onto a 1020-step scale from hot to cold, reduced to the chosen
			/// number of colours. With 258.15/293.15/10, 293.15 K gives step 0 (dark red), 275 K
			/// gives step 510 (light yellow) and 258.15 K gives step 1020 (dark blue).
			/// </summary>
			private Color T1020(float TepMin,float TepMax, float Tep, int BarevDo1020)
			{
				float Pomoc=BarevDo1020/(TepMax-TepMin-0.001f);float A=(int)(Pomoc*(TepMax-Tep));Color B=Color.Black;
				// Integer division. With 10 colours the multiplier is 102, so the steps are 0,
				// 102, 204 and so on.
				A*=(1020/BarevDo1020);
				// The bands run dark red→red, red→yellow, yellow→white, white→blue and blue→dark
				// blue. Negative steps, which mean temperatures above Tmax, match no band and stay
				// black.
				if (A>=0   & A<129)		{B=Color.FromArgb(127+(int)A,0,0);}
				if (A>=129 & A<384)		{B=Color.FromArgb(255,(int)A-128,0);}
				if (A>=384 & A<639)		{B=Color.FromArgb(255,255,(int)A-383);}
				if (A>=639 & A<894)		{B=Color.FromArgb(255-((int)A-638),255-((int)A-638),255);}
				if (A>=894 & A<1022)	{B=Color.FromArgb(0,0,255-((int)A-893));}
				if (A>=1022)			{B=Color.Black;}
				return B;
			}
		}
		#endregion
		#region "C L A S S   G R A F"

		/// <summary>
		/// Графикон конвергенције
		/// </summary>
		private class graf : System.Windows.Forms.PictureBox
		{
			/// <summary>
			/// History of the summed residuals for the current step. It keeps at most the latest
			/// 501 values.
			/// </summary>
			private ArrayList AL=new ArrayList();
			/// <summary>
			/// Largest value in the history, at least 0.1. Used to scale the residual axis.
			/// </summary>
			private float maxim ;
			private float relaxFac=1;
			private float koverMez=0.001f;
			private int pocIter=300;
			/// <summary>
			/// Counts every value added in this step, including those dropped from the history.
			/// </summary>
			private int iteraci=0;
			public float RelaxFac
			{
				get{return relaxFac;}
				set
                {
					if (InvokeRequired) {Invoke(new MethodInvoker(delegate{RelaxFac=value;}));return;}
					relaxFac=value;
					Invalidate();
				}
			}
			public float KonveMez
			{
				get{return koverMez;}
				set
                {
					if (InvokeRequired) {Invoke(new MethodInvoker(delegate{KonveMez=value;}));return;}
					koverMez=value;
					Invalidate();
				}
			}
			public int PocItera
			{
				get{return pocIter;}
				set 
                {
					if (InvokeRequired) {Invoke(new MethodInvoker(delegate{PocItera=value;}));return;}
					pocIter=value;
					Invalidate();
				}
			}
			public graf()
			{
				Paint+=new PaintEventHandler(onPaint);
				Resize+=new EventHandler(onResize);
				BackColor=Color.Black;
			}
			/// <summary>
			/// Stores a residual and answers whether to keep iterating. Once the history is longer
			/// than pocIter, it returns false when both the value pocIter entries back and the
			/// newest are below the limit. With pocIter = 300, the 301st value is compared with the
			/// 2nd.
			/// </summary>
			public bool ADD(double Reziduum)
			{
				// A worker thread waits for the UI thread to store the value and answer.
				if (InvokeRequired) return (bool)Invoke(new Func<double,bool>(ADD),Reziduum);
				AL.Add((float)Math.Abs(Reziduum));
				// Drops the oldest value after the 501st, so the plot always shows the latest
				// window.
				if (AL.Count>500+1) AL.RemoveAt(0);
				maxim=0.1f;
				iteraci+=1;
				foreach (float tmp in AL)
					if (tmp>maxim) maxim=tmp;
				Invalidate();
				if (AL.Count>pocIter)
				{
					float A=(float)AL[AL.Count-pocIter];
					float B=(float)AL[AL.Count-1];
					if (A<koverMez & B<koverMez) return false;
				}
				return true;
			}
			/// <summary>
			/// Returns the newest residual for the end-of-step log line.
			/// </summary>
			public float ERR()
			{
				if (InvokeRequired) return (float)Invoke(new Func<float>(ERR));
				return (float)AL[AL.Count-1];
			}
			/// <summary>
			/// Clears the history and the count at the start of each time step, so the convergence
			/// test and the plot start over.
			/// </summary>
			public void DEL()
			{
				if (InvokeRequired) {Invoke(new MethodInvoker(DEL));return;}
				AL=new ArrayList();
				maxim=1;
				iteraci=0;
				Invalidate();
			}
			private void onResize(object sender, System.EventArgs e)
			{
				Refresh();
			}
			/// <summary>
			/// Draws two vertical scales on one plot. On the left, the relaxation factor runs from
			/// 0 to 2 as a blue line. On the right, the residual runs from 0 to the history
			/// maximum, with the residual curve in red and the convergence limit in green.
			/// </summary>
			private void onPaint(object sender, PaintEventArgs e)
			{
				Pen peryc=new Pen(Color.Red,1);
				int wid=Width;
				Pen pepin=new Pen(Color.Blue,1);
				int hei=Height;
				Pen pepst=new Pen(Color.White,1);
				Pen pepdis=new Pen(Color.LightGreen,1);
				Font font=new Font("Arial",10);
				StringFormat sf=new StringFormat();
				sf.FormatFlags=StringFormatFlags.DirectionRightToLeft;
				// Levá osa se šipkou
				e.Graphics.DrawLine(pepst,75,55,75,hei-70);
				e.Graphics.DrawLine(pepst,75,55,70,75);
				e.Graphics.DrawLine(pepst,75,55,80,75);
				e.Graphics.DrawLine(pepst,70,75,80,75);
				// Pravá osa se šipkou
				e.Graphics.DrawLine(pepst,wid-75,55,wid-75,hei-70);
				e.Graphics.DrawLine(pepst,wid-75,55,wid-70,75);
				e.Graphics.DrawLine(pepst,wid-75,55,wid-80,75);
				e.Graphics.DrawLine(pepst,wid-70,75,wid-80,75);
				// Dolní osa
				e.Graphics.DrawLine(pepst,70,hei-75,wid-70,hei-75);
				// Značka poloviny levé osy
				e.Graphics.DrawLine(pepst,70,75+(hei-75-75)/2f,80,75+(hei-75-75)/2f);
				//++ Popisky
				e.Graphics.DrawString("G R A F    K O N V E R G E N C E",  font, new SolidBrush(Color.White), 20, 20);
				e.Graphics.DrawString("P O Č E T    I T E R A C Í",  font, new SolidBrush(Color.White), wid/2-90, hei-45);
				e.Graphics.DrawLine(pepst,15,40,235,40);
				e.Graphics.DrawString("2,00",  font, new SolidBrush(Color.White), 70, 75, sf);
				e.Graphics.DrawString("1,00",  font, new SolidBrush(Color.White), 70, hei/2, sf);
				e.Graphics.DrawString("0,00",  font, new SolidBrush(Color.White), 70, hei-75, sf);
				e.Graphics.DrawString((0.0).ToString("E0"),  font, new SolidBrush(Color.White), wid-70, hei-75);
				e.Graphics.DrawString((maxim+0.000001f).ToString("E0"),  font, new SolidBrush(Color.White), wid-70, 75);
				// The first iteration shown. For example, 800 iterations with 501 values kept
				// gives 299.
				e.Graphics.DrawString(Math.Abs(iteraci-AL.Count).ToString("F0") +" iterace", font,  new SolidBrush(Color.White), 75, hei-60);
				e.Graphics.DrawString("počet iterací " + Math.Abs(iteraci).ToString("F0"),  font, new SolidBrush(Color.White), wid-75, hei-60, sf);
				//++ Data
				float iler=(wid-150f)/(AL.Count-1);
				float imaxim=(hei-75-75)/(maxim+0.000001F);
				// Half the plot height equals a relaxation factor of 1, so a factor of 2 reaches
				// the top.
				float nula=(hei-75-75)/2f;
				e.Graphics.DrawLine(pepin,75,hei-75-relaxFac*nula,wid-75,hei-75-relaxFac*nula);
				e.Graphics.DrawString("Relaxační faktor "+relaxFac.ToString("F3"),font,new SolidBrush(Color.Blue),wid-75,hei-75-relaxFac*nula,sf);
				e.Graphics.DrawLine(pepdis, 75, hei-75-koverMez*imaxim, wid-75, hei-75-koverMez*imaxim);
				e.Graphics.DrawString("Mez konvergence "+koverMez.ToString("F4"),font,new SolidBrush(Color.LightGreen),75,hei-90-koverMez*imaxim);
				for (int i=1;i<AL.Count;i++)
				{
					float A=(float)AL[i-1];
					float iSou=75+iler*(i-1);
					float B=(float)AL[i];
					float iDalch=75+iler*(i);
					e.Graphics.DrawLine(peryc,iSou,hei-75-A*imaxim,iDalch,hei-75-B*imaxim);
					if (i==AL.Count-1) e.Graphics.DrawString(B.ToString("E0"),  font, new SolidBrush(Color.Red), wid-70, hei-75-B*imaxim);
				}
				// The axis titles are drawn vertically after a half turn, which is why their
				// coordinates are negative.
				e.Graphics.RotateTransform(180);
				sf.FormatFlags=StringFormatFlags.DirectionVertical;
				e.Graphics.DrawString("R E L A X A Č N Í    F A K T O R",  font, new SolidBrush(Color.White), -35, -hei/2-100,sf);
				e.Graphics.DrawString("R E Z I D U Á L N Í    F A K T O R ",  font, new SolidBrush(Color.White), 10-wid, -hei/2-100,sf);
			}
		}
		#endregion

		#region "C L A S S   row"
		/// <summary>
		/// Ред система једначина (коефицијенти и индекси) за нити решавача
		/// </summary>
		private struct row
		{
			/// <summary>
			/// Six values: the four side coefficients, the diagonal and the right side.
			/// </summary>
			public float[] Koef;
			/// <summary>
			/// Five values: the cell's own index followed by the four neighbour indices, with 0 for
			/// no material neighbour.
			/// </summary>
			public int[] Indx;
			public row(float[] koef,int[] indx)
			{
				Koef=koef;
				Indx=indx;
			}
		}
		#endregion

		#region "D I A"

		/// <summary>
		/// Дијалог за подешавање скале боја класе texx
		/// </summary>
		class Dia:System.Windows.Forms.Form
		{
			/// <summary>
			/// Keeps the text passed in until OK rebuilds it, so Cancel or closing the window
			/// returns the old value.
			/// </summary>
			public string TTB;
			LabNum Tmin;
			LabNum Tmax;
			LabNum aRGB;
			public Dia(string TminTmaxBar):base()
			{
				TTB=TminTmaxBar;
				string[] tex=TminTmaxBar.Split('/');
				Text="Nastavení stupnice barev";
				Size=new Size(500,150);
				StartPosition=FormStartPosition.CenterScreen;
				Tlacit clic=new Tlacit();
				Tmin=new LabNum("Rozsah stupnice barev od Tmin [K]:",Decimal.Parse(tex[0]),2,1.00M,0.15M,9999.15M);
				Tmax=new LabNum("Rozsah stupnice barev do Tmax [K]:",Decimal.Parse(tex[1]),2,1.00M,0.15M,9999.15M);
				// The number of colours is kept between 2 and 1020, which stops T1020 from
				// dividing by zero.
				aRGB=new LabNum("Počet barev ve stupnici teplot [-]:",Decimal.Parse(tex[2]),0,1.00M,2.00M,1020.00M);
				this.Controls.Add(clic);
				this.Controls.Add(aRGB);
				this.Controls.Add(Tmax);
				this.Controls.Add(Tmin);

				clic.Joo.Click+=new EventHandler(onKlikJoo);
				clic.Nee.Click+=new EventHandler(onKlikNee);
			}
			private void onKlikJoo(object sender, System.EventArgs e)
			{
				// Rebuilds "Tmin/Tmax/colours" with two decimals for the temperatures and none for
				// the count, for example "258,15/293,15/10" under a comma-decimal culture.
				TTB=Tmin.Hodnota.ToString("F2")+"/"+Tmax.Hodnota.ToString("F2")+"/"+aRGB.Hodnota.ToString("F0");
				Close();
			}
			private void onKlikNee(object sender, System.EventArgs e)
			{
				Close();
			}
			/// <summary>
			/// Дугмад потврде и одустајања
			/// </summary>
			public class Tlacit:System.Windows.Forms.Panel
			{
				/// <summary>
				/// Two confirmation buttons docked to the right of a strip along the bottom of the
				/// dialog.
				/// </summary>
				public Button Joo=new Button();
				public Button Nee=new Button();

				/// <summary>
				/// Конструктор класе
				/// </summary>
				public Tlacit():base()
				{
					Dock=DockStyle.Bottom;Height=30;
					//++ Потврда
					Joo.Font=new Font("Arial",10,FontStyle.Bold);
					Joo.Dock=DockStyle.Right;
					Joo.Cursor=Cursors.Hand;
					Joo.Text="O.K.";
					Joo.BackColor=Color.LightGreen;
					Joo.ForeColor=Color.Black;
					Joo.Width=120;
					Controls.Add(Joo);
					//++ Одустајање
					Nee.Font=new Font("Arial",10,FontStyle.Bold);
					Nee.Dock=DockStyle.Right;
					Nee.Cursor=Cursors.Hand;
					Nee.Text="Cancel";
					Nee.BackColor=Color.LightCoral;
					Nee.ForeColor=Color.Black;
					Nee.Width=120;
					Controls.Add(Nee);
				}
			}
			/// <summary>
			/// Helper class for a numeric value of the colour scale dialog
			/// </summary>
			public class LabNum:System.Windows.Forms.Panel
			{
				Label Str=new Label();
				NumericUpDown Num=new NumericUpDown();
				public double Hodnota
				{
					get{return (double)Num.Value;}
					set{}
				}
				/// <summary>
				/// Same label-and-spinner layout as the panel class, used here for the three scale
				/// values.
				/// </summary>
				public LabNum(string Popisek,decimal Cislo, int Mist,decimal Prirust,decimal Minim,decimal Maxim):base()
				{
					Dock=System.Windows.Forms.DockStyle.Top;
					Str.Dock=System.Windows.Forms.DockStyle.Fill;
					Str.Text=Popisek;
					Str.TextAlign=System.Drawing.ContentAlignment.MiddleLeft;
					Str.Font=new Font("Arial",10);
					this.Controls.Add(Str);

					Num.Dock=System.Windows.Forms.DockStyle.Right;
					Num.TextAlign=System.Windows.Forms.HorizontalAlignment.Right;
					Num.Font=new Font("Arial",10);
					Num.Width=150;
					Num.Increment=Prirust;
					Num.Maximum=Maxim;
					Num.Minimum=Minim;
					Num.DecimalPlaces=Mist;
					Num.Value=Cislo;
					this.Controls.Add(Num);
					Height=25;
				}
			}
		}
		#endregion
	}//"Class NewNoS"
}//"Namespace Project16"
