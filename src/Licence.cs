/*
 * Builds a key from the OS version, machine name and user name, downloads a text list line by
 * line, and reports whether any line equals that key exactly. Platnost calls StartCode, fills a
 * fresh list through Download_Stream, then compares. A failed download leaves the list empty,
 * giving false.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;

namespace Project16
{
    class Licence
    {
        public static bool Platnost()
        {
            bool platnost = false;
            string licKey = StartCode();

            ArrayList lic = new ArrayList();
            string adresa = "http://licence.example/cala/Lic.txt";

            Download_Stream(adresa, lic);

            // The loop does not stop at a match, so duplicate lines still give true.
            for (int i = 0; i < lic.Count; i++)
            {
                if (licKey == lic[i].ToString())
                {
                    platnost = true;
                }
            }

            return platnost;
        }

        public static void Download_Stream(string Adresa, ArrayList Obsah)
        {
            try
            {
                WebClient wc = new WebClient();

                Stream strm = wc.OpenRead(Adresa);
                StreamReader sr = new StreamReader(strm);
                string line = "";
                // Clearing follows a successful OpenRead, so if opening fails the caller's list
                // keeps its old contents.
                Obsah.Clear();

                while ((line = sr.ReadLine()) != null)
                {
                    Obsah.Add(line);
                }

                sr.Close();
                strm.Close();
            }
            catch
            {
            }
        }

        public static string StartCode()
        {
            string start = Environment.OSVersion.ToString();
            string start1 = Environment.MachineName.ToString();
            string start2 = Environment.UserName.ToString();

            string coding;
            string data;
            int i;

            coding = start2 + start + start1 + start2 + start1;
            coding = coding.Replace(" ", "");
            coding = coding.Replace(".", "");
            coding = coding.Replace("-", "");
            data = "";
            coding = coding.ToUpper();

            // Keeps every seventh character of the cleaned, uppercased string from index 0: a
            // 15-character string yields indices 0, 7 and 14.
            for (i = 0; i < coding.Length; i += 7)
            {
                data = data + coding[i];
            }

            return data;
        }
    }
}
