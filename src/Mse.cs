using System;
using System.IO;

namespace GM_330
{
    partial class Program
    {
        public void mse_v3(string name1, coor[] list_cor_in, double elev, int ncor, string opt)
        {
            double a, b, c, d, f, g, p, q, r = 0.0, s = 0.0, t = 0.0, u = 0.0, v = 0.0, w = 0.0, x = 0.0, y = 0.0, z = 0.0, aa;
            bool ab;
            int ac = 0, i, j, k;

            coor[] cor_pp = new coor[3000000];
            coor_er[] c_er = new coor_er[22];

            string[] lines1 = System.IO.File.ReadAllLines(name1 + ".gmm");

            Console.WriteLine("Generating mesh...(MSE)");
            for (i = 0; i < lines1.Length; i++)
            {
                cor_pp[ac] = new coor();
                cor_pp[ac].cox = Convert.ToDouble(lines1[i].Split(' ')[0]);
                cor_pp[ac].coy = Convert.ToDouble(lines1[i].Split(' ')[1]);
                cor_pp[ac].coz = Convert.ToDouble(lines1[i].Split(' ')[2]);
                ac = ac + 1;
            }

            if (opt == "true")
            {
                for (i = 0; i < ncor; i++)
                {
                    c_er[i] = new coor_er();
                    c_er[i].bet = 10000000000;
                }

                for (i = 0; i < ac; i++)
                {
                    for (j = 0; j < ncor; j++)
                    {
                        aa = Math.Pow(Math.Pow((list_cor_in[j].cox - cor_pp[i].cox), 2) + Math.Pow((list_cor_in[j].coy - cor_pp[i].coy), 2), 0.5);
                        if (c_er[j].bet > aa)
                        {
                            c_er[j].cox = cor_pp[i].cox;
                            c_er[j].coy = cor_pp[i].coy;
                            c_er[j].bet = aa;
                        }
                    }
                }
                for (k = 0; k < ncor; k++)
                {
                    list_cor_in[k].cox = c_er[k].cox;
                    list_cor_in[k].coy = c_er[k].coy;
                }
                list_cor_in[ncor].cox = c_er[0].cox;
                list_cor_in[ncor].coy = c_er[0].coy;
            }

            using (StreamWriter arc1 = File.CreateText(name1 + "_mse.gmm"))
            {
                for (i = 0; i < ac; i++)
                {
                    j = i;
                    r = cor_pp[j].cox;
                    s = cor_pp[j].coy;
                    t = cor_pp[j].coz;
                    i++;
                    j = i;
                    u = cor_pp[j].cox;
                    v = cor_pp[j].coy;
                    w = cor_pp[j].coz;
                    i++;
                    j = i;
                    x = cor_pp[j].cox;
                    y = cor_pp[j].coy;
                    z = cor_pp[j].coz;

                    a = (r + u + x) / 3;
                    b = (s + v + y) / 3;
                    ab = false;
                    p = 0;
                    for (j = 0; j < ncor; j++)
                    {
                        k = j;
                        c = list_cor_in[k].cox - a;
                        d = list_cor_in[k].coy - b;
                        k = j + 1;
                        f = list_cor_in[k].cox - a;
                        g = list_cor_in[k].coy - b;
                        if ((list_cor_in[j].cox == list_cor_in[j + 1].cox) && (list_cor_in[j].cox == a))
                        {
                            if ((list_cor_in[j].coy) > (list_cor_in[j + 1].coy))
                            {
                                if ((list_cor_in[j].coy) >= b && b >= (list_cor_in[j + 1].coy))
                                {
                                    ab = true;
                                }
                            }
                            else
                            {
                                if ((list_cor_in[j].coy) <= b && b <= (list_cor_in[j + 1].coy))
                                {
                                    ab = true;
                                }
                            }
                        }
                        aa = (c * g) - (f * d);
                        q = 1.0;
                        if (aa < 0)
                        {
                            q = -1.0;
                        }
                        if (c != 0 || d != 0)
                        {
                            if (f != 0 || g != 0)
                            {
                                p = p + q * Math.Acos((c * f + d * g) / (Math.Pow((Math.Pow(c, 2) + (Math.Pow(d, 2))), 0.5) * Math.Pow((Math.Pow(f, 2) + (Math.Pow(g, 2))), 0.5)));
                            }
                        }

                    }
                    if (Math.Pow(Math.Pow(p, 2), 0.5) > 0.1)
                    {
                        ab = true;
                    }
                    if (ab == true)
                    {
                        if (t < elev)
                        {
                            t = elev;
                        }
                        if (w < elev)
                        {
                            w = elev;
                        }
                        if (z < elev)
                        {
                            z = elev;
                        }
                    }

                    arc1.WriteLine(r.ToString() + " " + s.ToString() + " " + t.ToString());
                    arc1.WriteLine(u.ToString() + " " + v.ToString() + " " + w.ToString());
                    arc1.WriteLine(x.ToString() + " " + y.ToString() + " " + z.ToString());

                }
            }
        }
    }
}
