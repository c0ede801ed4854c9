/*
 * Snaps each corner of a triangle list (three x y z lines per triangle) onto the first earlier
 * distinct point within tol. It then writes mesh_clean.gmm with only the triangles whose three
 * corners still differ. Points live in the fixed-size arrays cor_pp and distinct, so an input of
 * more than 3,000,000 lines overruns them.
 */
using System;
using System.IO;

namespace GM_330
{
    partial class Program
    {
        public void clean_coor(string mesh, double tol)
        {
            int n = 0, nDistinct = 0;
            bool found;
            coor[] cor_pp = new coor[3000000];
            coor[] distinct = new coor[3000000];

            string[] lines1 = System.IO.File.ReadAllLines(mesh + ".gmm");

            Console.WriteLine("Generating Clean Mesh...");
            for (int i = 0; i < lines1.Length; i++)
            {
                cor_pp[n] = new coor();
                cor_pp[n].cox = Convert.ToDouble(lines1[i].Split(' ')[0]);
                cor_pp[n].coy = Convert.ToDouble(lines1[i].Split(' ')[1]);
                cor_pp[n].coz = Convert.ToDouble(lines1[i].Split(' ')[2]);
                found = false;
                // The scan runs in insertion order, so the first distinct point within tol wins,
                // not the nearest. With tol 0.01, 10.004 0 0 becomes an earlier 10 0 0.
                for (int j = 0; j < nDistinct; j++)
                {
                    if (Math.Pow(Math.Pow(cor_pp[n].cox - distinct[j].cox, 2) + Math.Pow(cor_pp[n].coy - distinct[j].coy, 2) + Math.Pow(cor_pp[n].coz - distinct[j].coz, 2), 0.5) <= tol)
                    {
                        cor_pp[n] = distinct[j];
                        found = true;
                        break;
                    }
                }
                if (found == false)
                {
                    distinct[nDistinct] = cor_pp[n];
                    nDistinct++;
                }
                n++;
            }

            using (StreamWriter sw = File.CreateText(mesh + "_clean.gmm"))
            {
                // Steps one triangle at a time; a trailing group of fewer than three lines is
                // never written.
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
