/*
 * Rewrites a triangle-list mesh line by line into output.gmm, adding ofst to each z. It can
 * replace that z through interpola_finer using a point file, and can cap it at melev. inv5x5
 * inverts a bordered 5 by 5 distance matrix. The option strings act only when they are exactly
 * "true"; any other text turns their step off.
 */
using System;
using System.IO;

namespace GM_330
{
    partial class Program
    {
        public void interpola_z_v3(string mesh, string pts, double ofst, double melev, string output, string opt_int, string opt2)
        {
            int nRes = 0;
            double x, y, z;
            coor[] co_res = new coor[3000000];

            // The point file is read only with interpolation on, so pts may name a missing file
            // otherwise. Its z values get the same ofst as the mesh.
            if (opt_int == "true")
            {
                string[] arq1 = File.ReadAllLines(pts + ".txt");
                foreach (string line in arq1)
                {
                    co_res[nRes] = new coor();
                    co_res[nRes].cox = Convert.ToDouble(line.Split(' ')[0]);
                    co_res[nRes].coy = Convert.ToDouble(line.Split(' ')[1]);
                    co_res[nRes].coz = Convert.ToDouble(line.Split(' ')[2]) + ofst;
                    nRes++;
                }
            }

            string[] arq = File.ReadAllLines(mesh + ".gmm");
            Console.WriteLine("Generating Interpolated Mesh...");
            using (StreamWriter sw = File.CreateText(output + ".gmm"))
            {
                foreach (string line in arq)
                {
                    x = Convert.ToDouble(line.Split(' ')[0]);
                    y = Convert.ToDouble(line.Split(' ')[1]);
                    z = Convert.ToDouble(line.Split(' ')[2]) + ofst;
                    if (opt_int == "true")
                    {
                        z = interpola_finer(x, y, z, nRes, co_res);
                    }
                    // The cap runs after interpolation, so it also bounds interpolated heights.
                    if (opt2 == "true" && z > melev)
                    {
                        z = melev;
                    }
                    sw.WriteLine(x.ToString() + " " + y.ToString() + " " + z.ToString());
                }
            }
        }

        public void inv5x5(double d12, double d13, double d14, double d23, double d34, double d24, ma55 m)
        {
            double[,] a = {
                { 0, d12, d13, d14, 1, 1, 0, 0, 0, 0 },
                { d12, 0, d23, d24, 1, 0, 1, 0, 0, 0 },
                { d13, d23, 0, d34, 1, 0, 0, 1, 0, 0 },
                { d14, d24, d34, 0, 1, 0, 0, 0, 1, 0 },
                { 1, 1, 1, 1, 0, 0, 0, 0, 0, 1 } };
            double f;
            int pivot;
            for (int i = 0; i < 5; i++)
            {
                pivot = i;
                // Partial pivoting is needed because A has zeros on its diagonal; in column 0, row
                // 0 holds 0, so the largest of d12, d13, d14 and 1 is swapped up. A zero pivot, as
                // when every distance is 0, divides by zero and yields infinities or NaN.
                for (int k = i + 1; k < 5; k++)
                {
                    if (Math.Abs(a[k, i]) > Math.Abs(a[pivot, i])) { pivot = k; }
                }
                for (int j = 0; j < 10; j++)
                {
                    f = a[i, j]; a[i, j] = a[pivot, j]; a[pivot, j] = f;
                }
                f = a[i, i];
                for (int j = 0; j < 10; j++)
                {
                    a[i, j] = a[i, j] / f;
                }
                // Eliminates in every other row, above as well as below, so no back substitution
                // follows.
                for (int k = 0; k < 5; k++)
                {
                    if (k != i)
                    {
                        f = a[k, i];
                        for (int j = 0; j < 10; j++)
                        {
                            a[k, j] = a[k, j] - f * a[i, j];
                        }
                    }
                }
            }
            // Only the upper triangle is copied; the inverse of a symmetric A is symmetric, so the
            // lower entries match these.
            m.m11 = a[0, 5]; m.m12 = a[0, 6]; m.m13 = a[0, 7]; m.m14 = a[0, 8]; m.m15 = a[0, 9];
            m.m22 = a[1, 6]; m.m23 = a[1, 7]; m.m24 = a[1, 8]; m.m25 = a[1, 9];
            m.m33 = a[2, 7]; m.m34 = a[2, 8]; m.m35 = a[2, 9];
            m.m44 = a[3, 8]; m.m45 = a[3, 9];
            m.m55 = a[4, 9];
        }
    }
}
