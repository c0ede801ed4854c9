using System;
using System.IO;

namespace GM_330
{
    partial class Program
    {
        public void clean_coor(string mesh, double tol)
        {
            int n = 0, nd = 0;
            bool fo;
            coor[] cor_pp = new coor[3000000];
            coor[] cor_di = new coor[3000000];

            string[] lines1 = System.IO.File.ReadAllLines(mesh + ".gmm");

            Console.WriteLine("Generating Clean Mesh...");
            for (int i = 0; i < lines1.Length; i++)
            {
                cor_pp[n] = new coor();
                cor_pp[n].cox = Convert.ToDouble(lines1[i].Split(' ')[0]);
                cor_pp[n].coy = Convert.ToDouble(lines1[i].Split(' ')[1]);
                cor_pp[n].coz = Convert.ToDouble(lines1[i].Split(' ')[2]);
                fo = false;
                for (int j = 0; j < nd; j++)
                {
                    if (Math.Pow(Math.Pow(cor_pp[n].cox - cor_di[j].cox, 2) + Math.Pow(cor_pp[n].coy - cor_di[j].coy, 2) + Math.Pow(cor_pp[n].coz - cor_di[j].coz, 2), 0.5) <= tol)
                    {
                        cor_pp[n] = cor_di[j];
                        fo = true;
                        break;
                    }
                }
                if (fo == false)
                {
                    cor_di[nd] = cor_pp[n];
                    nd++;
                }
                n++;
            }

            using (StreamWriter sw = File.CreateText(mesh + "_clean.gmm"))
            {
                for (int i = 0; i + 2 < n; i = i + 3)
                {
                    if (cor_pp[i] != cor_pp[i + 1] && cor_pp[i + 1] != cor_pp[i + 2] && cor_pp[i] != cor_pp[i + 2])
                    {
                        for (int j = i; j < i + 3; j++)
                        {
                            sw.WriteLine(cor_pp[j].cox.ToString() + " " + cor_pp[j].coy.ToString() + " " + cor_pp[j].coz.ToString());
                        }
                    }
                }
            }
        }
    }
}
