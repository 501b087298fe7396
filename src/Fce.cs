using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System;
using System.Collections;

namespace Project16
{
	/// <summary>
	/// Slouží k uchovávání hodnot které nemají místo v jiných objektech.
	/// </summary>
	public class Fce
	{
		#region Vlejška
		/// <summary>
		/// Konstanta určující převod K na °C
		/// </summary>
		public static float Kelvin = 273.15f;
		/// <summary>
		/// Globální označení stupňů °C
		/// </summary>
		public static string JEDN = "°C";
		/// <summary>
		/// Pracovní adresář programu, zjištěný při startu
		/// </summary>
		public static string PracovniAdresar;
		#endregion
		#region MinMax
		/// <summary>
		/// Vrátí dvojici hodnot seřazenou od menší k větší.
		/// </summary>
		/// <param name="A">První hodnota</param>
		/// <param name="B">Druhá hodnota</param>
		public static Point MinMax(int A,int B)
		{
			// Callers get X as the smaller value and Y as the larger; equal inputs return both
			// unchanged.
			if(A>B)
				return new Point(B,A);
			else
				return new Point(A,B);
		}
		#endregion
		#region Formáty textu
		public static string F_Lam(float Lam)
		{
			return "λ = " + Lam.ToString("# ##0.000") + " W/(m·K)";
		}
		public static string F_Kap(float Kap)
		{
			return "c = " + Kap.ToString("# ##0.00") + " J/(kg·K)";
		}
		public static string F_Hmo(float Hmo)
		{
			return "ρ = " + Hmo.ToString("# ##0.00") + " kg/m³";
		}
		public static string F_Tep(float Tep)
		{
			// The value is stored in kelvin and shown in °C, so 300 K is shown as roughly 26.85
			// with the JEDN suffix.
			return "t = "+(Tep-Kelvin).ToString("# ##0.00") + JEDN;
		}
		public static string F_Alf(float Alf)
		{
			return "α = " + Alf.ToString("# ##0.00") + " W/(m²·K)";
		}
		public static string F_Zdr(float Zdr)
		{
			return "Q = " + Zdr.ToString("# ##0.00") + " W";
		}
		public static string F_mXY(float mX, float mY)
		{
			// Mesh steps are given in metres and shown in millimetres, so 0.0025 prints as 2.500
			// mm.
			return "Síť " + (mX * 1000).ToString("# ##0.000") + " mm / "
				+ (mY * 1000).ToString("# ##0.000") + " mm";
		}
		#endregion
		#region Inverzní formáty textu
		public static float F_Lam(string Lam)
		{
			// The fixed offsets cut away the "λ = " prefix and the unit suffix, so the input must
			// come from the matching formatter above.
			return float.Parse(Lam.Substring(4, Lam.Length - 13));
		}
		public static float F_Kap(string Kap)
		{
			return float.Parse(Kap.Substring(4, Kap.Length - 14));
		}
		public static float F_Hmo(string Hmo)
		{
			return float.Parse(Hmo.Substring(4, Hmo.Length - 11));
		}
		public static float F_Tep(string Tep)
		{
			string Obrat = (Tep + Kelvin).Substring(3, Tep.Length - 5);
			char Minus = Obrat[1];
			if (Minus == '-')
			{
				Obrat = Obrat.Remove(0, 2);
			}
			float Obrat2 = float.Parse(Obrat);
			if (Minus == '-')
			{
				Obrat2 = -1 * Obrat2;
			}
			return Obrat2;
		}
		public static float F_Alf(string Alf)
		{
			return float.Parse(Alf.Substring(4, Alf.Length - 14));
		}
		public static float F_Zdr(string Zdr)
		{
			// The offsets depend on the "Q = " prefix and " W" suffix written by the matching
			// formatter.
			string Obrat = Zdr.Substring(4, Zdr.Length - 7);
			char Minus = Obrat[0];
			if (Minus == '-')
			{
				Obrat = Obrat.Remove(0, 2);
			}
			float Obrat2 = float.Parse(Obrat);
			if (Minus == '-')
			{
				Obrat2 = -1 * Obrat2;
			}
			return Obrat2;
		}
		#endregion
		#region Barva na HEX
		public static string C_ColorToHex6(Color Barva)
		{
			// ToArgb is a full 32-bit value, so X6 still gives eight digits with alpha first;
			// removing two leaves RRGGBB. For example, opaque red gives FFFF0000, which becomes
			// FF0000.
			string Hex = Barva.ToArgb().ToString("X6");
			return Hex.Remove(0,2);
		}
		public static string C_ColorToHex8(Color Barva)
		{
			string Hex = Barva.ToArgb().ToString("X6");
			// Same RRGGBB digits, split as RR:GG:BB. The colon positions must match the offsets
			// read in C_Hex8ToColor.
			return Hex.Remove(0, 2).Insert(2,":").Insert(5, ":");
		}
		public static Color C_Hex6ToColor(string Hex6)
		{
			byte R, G, B;
			R = C_HexToByte(Hex6.Substring(0, 2));
			G = C_HexToByte(Hex6.Substring(2, 2));
			B = C_HexToByte(Hex6.Substring(4, 2));
			return Color.FromArgb(R, G, B);
		}
		/// <summary>
		/// Reads the RR:GG:BB layout, skipping the colons at indices 2 and 5. Alpha is not stored,
		/// so the result is always opaque.
		/// </summary>
		public static Color C_Hex8ToColor(string Hex8)
		{
			byte R, G, B;
			R = C_HexToByte(Hex8.Substring(0, 2));
			G = C_HexToByte(Hex8.Substring(3, 2));
			B = C_HexToByte(Hex8.Substring(6, 2));
			return Color.FromArgb(R, G, B);
		}
		#endregion
		#region Byte na HEX
		public static string C_ByteToHex(byte Byte)
		{
			return Byte.ToString("X2");
		}
		public static byte C_HexToByte(string Hexa)
		{
			// Only uppercase digits match; a character not in the table adds nothing to its
			// nibble.
			char[] PomocnyPole = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };
			char Pozice0;
			byte Vysledek = 0;

			// Removing the first character leaves the second one, which is the low nibble.
			// Convert.ToChar needs a one-character string, so Hexa must be exactly two characters
			// long.
			Pozice0 = Convert.ToChar(Hexa.Remove(0, 1));

			for (byte i = 0; i < 16; i++)
			{
				if (Pozice0 == PomocnyPole[i])
					Vysledek = i;
			}

			// Removing the second character leaves the first one, which is the high nibble; for
			// "A3" the result is 10*16+3 = 163.
			Pozice0 = Convert.ToChar(Hexa.Remove(1, 1));

			for (byte i = 0; i < 16; i++)
			{
				if (Pozice0 == PomocnyPole[i])
					Vysledek = (byte)(i * 16 + Vysledek);
			}

			return Vysledek;
		}
		#endregion
		#region Texty pro formátování souboru
		/// <summary>
		/// Hlavička VLA
		/// </summary>
		public static string K_VLA()
		{
			return "[Vlastnosti]";
		}
		/// <summary>
		/// Hlavička MAT
		/// </summary>
		public static string K_MAT()
		{
			return "[Materiály]";
		}
		/// <summary>
		/// Hlavička OKR
		/// </summary>
		public static string K_OKR()
		{
			return "[Okrajové podmínky]";
		}
		/// <summary>
		/// Hlavička ZDR
		/// </summary>
		public static string K_ZDR()
		{
			return "[Vnitřní zdroje]";
		}
		/// <summary>
		/// Hlavička DAT
		/// </summary>
		public static string K_DAT()
		{
			return "[Data]";
		}
		/// <summary>
		/// Hlavička FIN
		/// </summary>
		public static string K_FIN()
		{
			return "[Konec]";
		}
		/// <summary>
		/// Hlavička Dynamická okraová podmínka
		/// </summary>
		public static string K_OKR_Dyn()
		{
			return "[Dynamická OkrPo]";
		}
		/// <summary>
		/// Hlavička Dynamický vnitřní zdroj
		/// </summary>
		public static string K_ZDR_Dyn()
		{
			return "[Dynamický Zdroj]";
		}
		/// <summary>
		/// Hlavička konce souboru
		/// </summary>
		public static string K_FIN_Dyn()
		{
			return "[Fin]";
		}
		#endregion
		#region Soubory
		/// <summary>
		/// Na závěr jména přidej tečku s koncovkou.
		/// </summary>
		public static void File_Read(ArrayList Obsah, string Adress)
		{
			// A missing or unreadable file only shows a message box; Obsah keeps whatever it held,
			// and lines are appended to it, never cleared first.
			if (File.Exists(Adress))
			{
				try
				{
					using (StreamReader sr = new StreamReader(Adress)) 
					{
						string line;
						while ((line = sr.ReadLine()) != null)
						{
							Obsah.Add(line);
						}
					}
				}
				catch
				{ MessageBox.Show("Chyba při čtení souboru " + Adress, "Error FileRead", MessageBoxButtons.OK, MessageBoxIcon.Error); }
			}
			else
			{ 	MessageBox.Show("Nenalezen soubor " + Adress, "Error FileRead", MessageBoxButtons.OK, MessageBoxIcon.Error); }
		}
		/// <param name="Obsah">Seznam řádků jako ArrayList, pro uložení. Nespoléhat na konec souboru.</param>
		/// <param name="Adress">Na závěr jména přidej tečku s koncovkou.</param>
		public static void File_Write(ArrayList Obsah, string Adress)
		{
			try
			{
				// An existing file is overwritten, not appended to.
				using (StreamWriter sw = new StreamWriter(Adress))
				{
					for (int i = 0; i < Obsah.Count; i++)
					{
						sw.WriteLine(Obsah[i]);
					}
				}
			}
			catch
			{ MessageBox.Show("Chyba při psaní souboru " + Adress, "Error FileWrite", MessageBoxButtons.OK, MessageBoxIcon.Error); }
		}
		#endregion
		#region 1020
		/// <summary>
		/// Z daných teplot spočítá barvu.
		/// </summary>
		/// <param name="TepMin">Omezení teploty pro barvu 1020</param>
		/// <param name="TepMax">Omezení teploty pro barvu 1020</param>
		/// <param name="BarevDo1020">Barvy jen do 1020 ( a od 0 do 1022 )</param>
		public static Color Tep_1020(float TepMin, float TepMax, float Tep, int BarevDo1020)
		{
			// Colour steps per degree. Subtracting 0.001 stops division by zero when TepMax equals
			// TepMin, and keeps Tep = TepMin just inside the scale.
			float p = BarevDo1020 / (TepMax - TepMin - 0.001f);//pomer :1020 / rozsah do 1020
			// The distance is measured down from TepMax, so the hottest value gives 0 (dark red)
			// and colder values move toward blue. A Tep above TepMax gives a negative c and stays
			// black.
			int c = (int)(p * (TepMax - Tep)); // prošlá vzdálenost v rámci 1020 zaokrouhlená dolů
			Color Barva = Color.Black;

			// This uses integer division, so it scales exactly only when BarevDo1020 divides 1020.
			// Example: with 1020 colours, 300 to 400 K and Tep 350, c is about 510, giving (255,
			// 255, 127).
			c *= 1020 / BarevDo1020;
			// The bands run dark red, then red to yellow, yellow to white, white to blue, and blue
			// to dark blue; each band adds 255 steps.
			if (c >= 0 & c < 129) { Barva = Color.FromArgb(127 + c, 0, 0); }
			if (c >= 129 & c < 384) { Barva = Color.FromArgb(255, c - 128, 0); }
			if (c >= 384 & c < 639) { Barva = Color.FromArgb(255, 255, c - 383); }
			if (c >= 639 & c < 894) { Barva = Color.FromArgb(255 - (c - 638), 255 - (c - 638), 255); }
			if (c >= 894 & c < 1022) { Barva = Color.FromArgb(0, 0, 255 - (c - 893)); }
			if (c >= 1022) { Barva = Color.Black; }

			return Barva;
		}
		#endregion
		#region Konverze tepoty
		/// <summary>
		/// Quick zjištění max teploty
		/// </summary>
		/// <param name="Pole">Pole teplot</param>
		/// <returns>Maximální teplota v K</returns>
		public static float Tep_Max(float[, ,] Pole)
		{
			float MaxTep = float.MinValue;

			for (int x = 0; x < Pole.GetLength(0); x++)
			{
				for (int y = 0; y < Pole.GetLength(1); y++)
				{
					for (int z = 0; z < Pole.GetLength(2); z++)
					{
						if (Pole[x, y, z] > MaxTep)
						{
							MaxTep = Pole[x, y, z];
						}
					}
				}
			}
			return MaxTep;
		}
		/// <summary>
		/// Quick zjištění max teploty
		/// </summary>
		/// <param name="Pole">Pole teplot</param>
		/// <returns>Max teplota v K</returns>
		public static float Tep_Max(float[,] Pole)
		{
			float MaxTep = float.MinValue;

			for (int x = 0; x < Pole.GetLength(0); x++)
			{
				for (int y = 0; y < Pole.GetLength(1); y++)
				{
					if (Pole[x, y] > MaxTep)
					{
						MaxTep = Pole[x, y];
					}
				}
			}
			return MaxTep;
		}
		/// <summary>
		/// Quick zjištění min teploty
		/// </summary>
		/// <param name="Pole">Pole teplot</param>
		/// <returns>Min teplota v K</returns>
		public static float Tep_Min(float[, ,] Pole)
		{
			float MinTep = float.MaxValue;

			for (int x = 0; x < Pole.GetLength(0); x++)
			{
				for (int y = 0; y < Pole.GetLength(1); y++)
				{
					for (int z = 0; z < Pole.GetLength(2); z++)
					{
						// Zero cells are skipped as empty. If every cell is zero, this overload
						// returns float.MaxValue, unlike the 2D one, which returns 0.
						if ((Pole[x, y, z] != 0) & (Pole[x, y, z] < MinTep))
						{
							MinTep = Pole[x, y, z];
						}
					}
				}
			}
			return MinTep;
		}
		/// <summary>
		/// Quick zjištění min teploty
		/// </summary>
		/// <param name="Pole">Pole teplot</param>
		/// <returns>Min teplot v K</returns>
		public static float Tep_Min(float[,] Pole)
		{
			float MinTep = float.MaxValue;

			for (int x = 0; x < Pole.GetLength(0); x++)
			{
				for (int y = 0; y < Pole.GetLength(1); y++)
				{
					// Zero cells are skipped as empty.
					if ((Pole[x, y] != 0) & (Pole[x, y] < MinTep))
					{
						MinTep = Pole[x, y];
					}
				}
			}
			if (MinTep == float.MaxValue) return 0; else return MinTep;
		}
		/// <summary>
		/// Průměr teplot, ignoruje nulové, nezačíná se od nuly.
		/// </summary>
		/// <param name="Pole">Pole teplot</param>
		/// <returns>Průměr teplot v K</returns>
		public static float Tep_Mean(float[,] Pole)
		{
			double MeanTep = 0;
			uint Count = 0;
			for (int x = 0; x < Pole.GetLength(0); x++)
			{
				for (int y = 0; y < Pole.GetLength(1); y++)
				{
					// Only positive cells count. The sum is kept in double so that many float
					// additions lose less precision.
					if (Pole[x, y] > 0)
					{
						MeanTep = MeanTep + Pole[x, y];
						Count++;
					}
				}
			}
			if (Count > 0) return (float)(MeanTep / Count); else return 0;
		}
		#endregion
		#region Převody Uhlů
		/// <summary>
		/// Převod Uhlů z °360 na byte
		/// </summary>
		public static byte AngleToByte(Double Uhel)
		{
			// 90° gives 64. The cast truncates toward zero.
			return (byte)(Uhel * 256 / 360);
		}
		/// <summary>
		/// Převod Uhlů z byte na °360
		/// </summary>
		public static double ByteToAngle(byte Uhel)
		{
			// This is integer arithmetic before the widening to double, so 255 gives 358, not
			// 358.59.
			return Uhel * 360 / 256;
		}
		/// <summary>
		/// Z úhlu ve °360 a přepony spočítá obě odvěsny.
		/// </summary>
		/// <param name="Uhel">Úhel ve °360</param>
		/// <param name="Prepona">Délka přepony</param>
		public static Point Strany(double Uhel, double Prepona)
		{
			// Both sides are truncated toward zero into int pixel coordinates.
			return new Point { X = (int)(Prepona * Cos(Uhel)), Y = (int)(Prepona * Sin(Uhel)) };
		}
		/// <summary>
		/// Kombinovaný arcsin. Převádí pozici na úhel na obvodu kružnice. Vystupní úhel je ve °360.
		/// Vystupní hodnota 0° +360°
		/// </summary>
		/// <param name="Hor">Souřadnica X</param>
		/// <param name="Ver">Souřadnica Y</param>
		public static double Angle(double Hor, double Ver)
		{
			// When both inputs are zero, R is 0 and Ver/R is NaN, so the angle is NaN.
			double R = Math.Sqrt((Ver * Ver) + (Hor * Hor));	//přepona
			// ASin gives only -90° to 90°, so the sign of Hor is used below to choose the
			// quadrant.
			double A = ASin(Ver / R);							//úhel

			if (Hor < 0 & Ver >= 0) { A = 180 - A; } // 2 kvadrant
			// Here A is negative, so 180 - A falls between 180° and 270°.
			if (Hor <= 0 & Ver < 0) { A = 180 - A; } // 3 kvadrant
			// A negative A from -90° to 0° maps to 270° to 360°.
			if (Hor > 0 & Ver < 0) { A = (360 + A); }// 4 kvadrant

			return A;
		}
		/// <summary>
		/// Standartní Sinus který bere 360° jako vstup
		/// </summary>
		public static double Sin(double Angle)
		{
			return Math.Sin(Angle * Math.PI / 180);
		}
		/// <summary>
		/// Standartní Cosinus který bere 360° jako vstup
		/// </summary>
		public static double Cos(double Angle)
		{
			return Math.Cos(Angle * Math.PI / 180);
		}
		/// <summary>
		/// Standartní ArcSin, který vrací 360°
		/// </summary>
		public static double ASin(double Value)
		{
			return Math.Asin(Value) * 180 / Math.PI;
		}
		/// <summary>
		/// Standartní ArcCos, který vrací 360°
		/// </summary>
		public static double ACos(double Value)
		{
			return Math.Acos(Value) * 180 / Math.PI;
		}
		#endregion
	}
}
