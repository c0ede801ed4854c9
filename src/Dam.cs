using System;
using System.IO;

namespace GM_330
{
    partial class Program
    {
        public void dam(string name1,double c_ele,double c_wid,double upst,double dwst,double x1,double y1,double x2,double y2,double x3,double y3,double x4,double y4,int cpar,string opt)
        {
            double a = 0, b, c = 0, d = 0, f = 0, g = 0;
            int p = 0;
            double q, r, s=0, t, u, v, w, x;
            double y = 0, z = 0, aa = 0, ab = 0, ac = 0, ad = 0, ae = 0, af = 0;
            int ag = 0;
            int ah;

            coor[] cor_pp = new coor[3000000];

            string[] lines1 = System.IO.File.ReadAllLines(name1 + ".gmm");

            Console.WriteLine("Generating mesh...(Dam)");
            for (ah = 0; ah < lines1.Length; ah++)
            {
                cor_pp[ag] = new coor();
                cor_pp[ag].cox = Convert.ToDouble(lines1[ah].Split(' ')[0]);
                cor_pp[ag].coy = Convert.ToDouble(lines1[ah].Split(' ')[1]);
                cor_pp[ag].coz = Convert.ToDouble(lines1[ah].Split(' ')[2]);
                ag = ag + 1;
            }


            if (opt == "true")
            {
                u = 10000000000;
                v = 10000000000;
                w = 10000000000;
                x = 10000000000;
                for (ah = 0; ah < ag; ah++)
                {
                    t = Math.Pow(Math.Pow((x1 - cor_pp[ah].cox), 2) + Math.Pow((y1 - cor_pp[ah].coy), 2), 0.5);
                    if (u > t)
                    {
                        y = cor_pp[ah].cox;
                        z = cor_pp[ah].coy;
                        u = t;
                    }
                    t = Math.Pow(Math.Pow((x2 - cor_pp[ah].cox), 2) + Math.Pow((y2 - cor_pp[ah].coy), 2), 0.5);
                    if (v > t)
                    {
                        aa = cor_pp[ah].cox;
                        ab = cor_pp[ah].coy;
                        v = t;
                    }
                    if (cpar == 1 || cpar == 2)
                    {
                        t = Math.Pow(Math.Pow((x3 - cor_pp[ah].cox), 2) + Math.Pow((y3 - cor_pp[ah].coy), 2), 0.5);
                        if (w > t)
                        {
                            ac = cor_pp[ah].cox;
                            ad = cor_pp[ah].coy;
                            w = t;
                        }
                    }
                    if (cpar == 2)
                    {
                        t = Math.Pow(Math.Pow((x4 - cor_pp[ah].cox), 2) + Math.Pow((y4 - cor_pp[ah].coy), 2), 0.5);
                        if (x > t)
                        {
                            ae = cor_pp[ah].cox;
                            af = cor_pp[ah].coy;
                            x = t;
                        }
                    }
                }
                x1 = y;
                y1 = z;
                x2 = aa;
                y2 = ab;
                if (cpar == 1 || cpar == 2)
                {
                    x3 = ac;
                    y3 = ad;
                }
                if (cpar == 2)
                {
                    x4 = ae;
                    y4 = af;
                }
            }

            if (x2 == x1)
            {
                if ((y2 - y1) < 0)
                {
                    b = 1.5707950e0 * 3;
                }
                else
                {
                    b = 1.5707950e0;
                }
            }
            else
            {
                b = Math.Atan((y2 - y1) / (x2 - x1));
            }
            if ((y2 - y1) < 0)
            {
                if ((x2 - x1) < 0)
                {
                    b = b + 3.14159;
                }
                else
                {
                    b = b + (3.14159 * 2);
                }
            }
            else
            {
                if ((x2 - x1) < 0)
                {
                    b = b + 3.14159;
                }
            }

            if (cpar == 1 || cpar == 2)
            {
                if (x3 == x2)
                {
                    if ((y3 - y2) < 0)
                    {
                        c = 1.5707950e0 * 3;
                    }
                    else
                    {
                        c = 1.5707950e0;
                    }
                }
                else
                {
                    c = Math.Atan((y3 - y2) / (x3 - x2));
                }
                if ((y3 - y2) < 0)
                {
                    if ((x3 - x2) < 0)
                    {
                        c = c + 3.14159;
                    }
                    else
                    {
                        c = c + (3.14159 * 2);
                    }
                }
                else
                {
                    if ((x3 - x2) < 0)
                    {
                        c = c + 3.14159;
                    }
                }
                f = (3.14159 - b - c) / 2;
                if (f < (-3.14159))
                {
                    f = 3.14159 + f;
                }
                if (f < (-1.5707950e0))
                {
                    f = 3.14159 + f;
                }
                if (f > 1.5707950e0)
                {
                    f = f - 3.14159;
                }
            }

            if (cpar == 2)
            {
                if (x4 == x3)
                {
                    if ((y4 - y3) < 0)
                    {
                        d = 1.5707950e0 * 3;
                    }
                    else
                    {
                        d = 1.5707950e0;
                    }
                }
                else
                {
                    d = Math.Atan((y4 - y3) / (x4 - x3));
                }
                if ((y4 - y3) < 0)
                {
                    if ((x4 - x3) < 0)
                    {
                        d = d + 3.14159;
                    }
                    else
                    {
                        d = d + (3.14159 * 2);
                    }
                }
                else
                {
                    if ((x4 - x3) < 0)
                    {
                        d = d + 3.14159;
                    }
                }
                g = (3.14159 - c - d) / 2;
                if (g < (-3.14159))
                {
                    g = 3.14159 + g;
                }
                if (g < (-1.5707950e0))
                {
                    g = 3.14159 + g;
                }
                if (g > 1.5707950e0)
                {
                    g = g - 3.14159;
                }
            }

            if (f > 1.5707950e0 && cpar == 1)
            {
                Console.WriteLine("ERROR: Not Possible Geometry");
                Console.ReadKey();
                return;
            }

            using (StreamWriter arc1 = File.CreateText(name1 + "_dam.gmm"))
            {
                for (int i = 0; i < ag; i++)
                {
                    p = i;
                    q = cor_pp[p].cox;
                    r = cor_pp[p].coy;
                    if (cpar == 1)
                    {
                        if (((x2 - q) * Math.Tan(f) + y2) > r)
                        {
                            if (f < 0)
                            {
                                a = (q - x2) * Math.Tan(c) + y2;
                                if (r < a)
                                {
                                    s = c_ele - (a - r) * Math.Cos(c) / upst;
                                }
                                if (a <= r && r <= a + c_wid / Math.Cos(c))
                                {
                                    s = c_ele;
                                }
                                if (r > a + c_wid / Math.Cos(c))
                                {
                                    s = c_ele - (r - a - c_wid / Math.Cos(c)) * Math.Cos(c) / dwst;
                                }
                                if (s > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = s;
                                }
                            }
                            else
                            {
                                a = (q - x1) * Math.Tan(b) + y1;
                                if (r < a)
                                {
                                    s = c_ele - (a - r) * Math.Cos(b) / upst;
                                }
                                if (a <= r && r <= a + c_wid / Math.Cos(b))
                                {
                                    s = c_ele;
                                }
                                if (r > a + c_wid / Math.Cos(b))
                                {
                                    s = c_ele - (r - a - c_wid / Math.Cos(b)) * Math.Cos(b) / dwst;
                                }
                                if (s > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = s;
                                }

                            }
                        }
                        else
                        {
                            if (f < 0)
                            {
                                a = (q - x1) * Math.Tan(b) + y1;
                                if (r < a)
                                {
                                    s = c_ele - (a - r) * Math.Cos(b) / upst;
                                }
                                if (a <= r && r <= a + c_wid / Math.Cos(b))
                                {
                                    s = c_ele;
                                }
                                if (r > a + c_wid / Math.Cos(b))
                                {
                                    s = c_ele - (r - a - c_wid / Math.Cos(b)) * Math.Cos(b) / dwst;
                                }
                                if (s > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = s;
                                }
                            }
                            else
                            {
                                a = (q - x2) * Math.Tan(c) + y2;
                                if (r < a)
                                {
                                    s = c_ele - (a - r) * Math.Cos(c) / upst;
                                }
                                if (a <= r && r <= a + c_wid / Math.Cos(c))
                                {
                                    s = c_ele;
                                }
                                if (r > a + c_wid / Math.Cos(c))
                                {
                                    s = c_ele - (r - a - c_wid / Math.Cos(c)) * Math.Cos(c) / dwst;
                                }
                                if (s > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = s;
                                }
                            }
                        }
                    }
                    if (cpar == 2)
                    {
                        if (f < 0 && g < 0)
                        {
                            if ((((x2 - q) * Math.Tan(f) + y2) < r) && (((x3 - q) * Math.Tan(g) + y3) < r))
                            {
                                a = (q - x1) * Math.Tan(b) + y1;
                                if (r < a)
                                {
                                    s = c_ele - (a - r) * Math.Cos(b) / upst;
                                }
                                if (a <= r && r <= a + c_wid / Math.Cos(b))
                                {
                                    s = c_ele;
                                }
                                if (r > a + c_wid / Math.Cos(b))
                                {
                                    s = c_ele - (r - a - c_wid / Math.Cos(b)) * Math.Cos(b) / dwst;
                                }
                                if (s > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = s;
                                }
                            }
                            if ((((x2 - q) * Math.Tan(f) + y2) >= r) && (((x3 - q) * Math.Tan(g) + y3) <= r))
                            {
                                a = (q - x2) * Math.Tan(c) + y2;
                                if (r < a)
                                {
                                    s = c_ele - (a - r) * Math.Cos(c) / upst;
                                }
                                if (a <= r && r <= a + c_wid / Math.Cos(c))
                                {
                                    s = c_ele;
                                }
                                if (r > a + c_wid / Math.Cos(c))
                                {
                                    s = c_ele - (r - a - c_wid / Math.Cos(c)) * Math.Cos(c) / dwst;
                                }
                                if (s > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = s;
                                }
                            }
                            if ((((x2 - q) * Math.Tan(f) + y2) > r) && (((x3 - q) * Math.Tan(g) + y3) > r))
                            {
                                a = (q - x3) * Math.Tan(d) + y3;
                                if (r < a)
                                {
                                    s = c_ele - (a - r) * Math.Cos(d) / upst;
                                }
                                if (a <= r && r <= a + c_wid / Math.Cos(d))
                                {
                                    s = c_ele;
                                }
                                if (r > a + c_wid / Math.Cos(d))
                                {
                                    s = c_ele - (r - a - c_wid / Math.Cos(d)) * Math.Cos(d) / dwst;
                                }
                                if (s > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = s;
                                }
                            }
                        }
                        if (f < 0 && g > 0)
                        {
                            if ((((x2 - q) * Math.Tan(f) + y2) < r) && (((x3 - q) * Math.Tan(g) + y3) > r))
                            {
                                a = (q - x1) * Math.Tan(b) + y1;
                                if (r < a)
                                {
                                    s = c_ele - (a - r) * Math.Cos(b) / upst;
                                }
                                if (a <= r && r <= a + c_wid / Math.Cos(b))
                                {
                                    s = c_ele;
                                }
                                if (r > a + c_wid / Math.Cos(b))
                                {
                                    s = c_ele - (r - a - c_wid / Math.Cos(b)) * Math.Cos(b) / dwst;
                                }
                                if (s > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = s;
                                }
                            }
                            if ((((x2 - q) * Math.Tan(f) + y2) >= r) && (((x3 - q) * Math.Tan(g) + y3) >= r))
                            {
                                a = (q - x2) * Math.Tan(c) + y2;
                                if (r < a)
                                {
                                    s = c_ele - (a - r) * Math.Cos(c) / upst;
                                }
                                if (a <= r && r <= a + c_wid / Math.Cos(c))
                                {
                                    s = c_ele;
                                }
                                if (r > a + c_wid / Math.Cos(c))
                                {
                                    s = c_ele - (r - a - c_wid / Math.Cos(c)) * Math.Cos(c) / dwst;
                                }
                                if (s > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = s;
                                }
                            }
                            if ((((x2 - q) * Math.Tan(f) + y2) > r) && (((x3 - q) * Math.Tan(g) + y3) < r))
                            {
                                a = (q - x3) * Math.Tan(d) + y3;
                                if (r < a)
                                {
                                    s = c_ele - (a - r) * Math.Cos(d) / upst;
                                }
                                if (a <= r && r <= a + c_wid / Math.Cos(d))
                                {
                                    s = c_ele;
                                }
                                if (r > a + c_wid / Math.Cos(d))
                                {
                                    s = c_ele - (r - a - c_wid / Math.Cos(d)) * Math.Cos(d) / dwst;
                                }
                                if (s > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = s;
                                }
                            }
                        }
                        if (f > 0 && g < 0)
                        {
                            if ((((x2 - q) * Math.Tan(f) + y2) > r) && (((x3 - q) * Math.Tan(g) + y3) < r))
                            {
                                a = (q - x1) * Math.Tan(b) + y1;
                                if (r < a)
                                {
                                    s = c_ele - (a - r) * Math.Cos(b) / upst;
                                }
                                if (a <= r && r <= a + c_wid / Math.Cos(b))
                                {
                                    s = c_ele;
                                }
                                if (r > a + c_wid / Math.Cos(b))
                                {
                                    s = c_ele - (r - a - c_wid / Math.Cos(b)) * Math.Cos(b) / dwst;
                                }
                                if (s > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = s;
                                }
                            }
                            if ((((x2 - q) * Math.Tan(f) + y2) <= r) && (((x3 - q) * Math.Tan(g) + y3) <= r))
                            {
                                a = (q - x2) * Math.Tan(c) + y2;
                                if (r < a)
                                {
                                    s = c_ele - (a - r) * Math.Cos(c) / upst;
                                }
                                if (a <= r && r <= a + c_wid / Math.Cos(c))
                                {
                                    s = c_ele;
                                }
                                if (r > a + c_wid / Math.Cos(c))
                                {
                                    s = c_ele - (r - a - c_wid / Math.Cos(c)) * Math.Cos(c) / dwst;
                                }
                                if (s > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = s;
                                }
                            }
                            if ((((x2 - q) * Math.Tan(f) + y2) < r) && (((x3 - q) * Math.Tan(g) + y3) > r))
                            {
                                a = (q - x3) * Math.Tan(d) + y3;
                                if (r < a)
                                {
                                    s = c_ele - (a - r) * Math.Cos(d) / upst;
                                }
                                if (a <= r && r <= a + c_wid / Math.Cos(d))
                                {
                                    s = c_ele;
                                }
                                if (r > a + c_wid / Math.Cos(d))
                                {
                                    s = c_ele - (r - a - c_wid / Math.Cos(d)) * Math.Cos(d) / dwst;
                                }
                                if (s > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = s;
                                }
                            }
                        }
                        if (f > 0 && g > 0)
                        {
                            if ((((x2 - q) * Math.Tan(f) + y2) > r) && (((x3 - q) * Math.Tan(g) + y3) > r))
                            {
                                a = (q - x1) * Math.Tan(b) + y1;
                                if (r < a)
                                {
                                    s = c_ele - (a - r) * Math.Cos(b) / upst;
                                }
                                if (a <= r && r <= a + c_wid / Math.Cos(b))
                                {
                                    s = c_ele;
                                }
                                if (r > a + c_wid / Math.Cos(b))
                                {
                                    s = c_ele - (r - a - c_wid / Math.Cos(b)) * Math.Cos(b) / dwst;
                                }
                                if (s > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = s;
                                }
                            }
                            if ((((x2 - q) * Math.Tan(f) + y2) <= r) && (((x3 - q) * Math.Tan(g) + y3) >= r))
                            {
                                a = (q - x2) * Math.Tan(c) + y2;
                                if (r < a)
                                {
                                    s = c_ele - (a - r) * Math.Cos(c) / upst;
                                }
                                if (a <= r && r <= a + c_wid / Math.Cos(c))
                                {
                                    s = c_ele;
                                }
                                if (r > a + c_wid / Math.Cos(c))
                                {
                                    s = c_ele - (r - a - c_wid / Math.Cos(c)) * Math.Cos(c) / dwst;
                                }
                                if (s > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = s;
                                }
                            }
                            if ((((x2 - q) * Math.Tan(f) + y2) < r) && (((x3 - q) * Math.Tan(g) + y3) < r))
                            {
                                a = (q - x3) * Math.Tan(d) + y3;
                                if (r < a)
                                {
                                    s = c_ele - (a - r) * Math.Cos(d) / upst;
                                }
                                if (a <= r && r <= a + c_wid / Math.Cos(d))
                                {
                                    s = c_ele;
                                }
                                if (r > a + c_wid / Math.Cos(d))
                                {
                                    s = c_ele - (r - a - c_wid / Math.Cos(d)) * Math.Cos(d) / dwst;
                                }
                                if (s > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = s;
                                }
                            }
                        }
                    }
                    if (cpar == 0)
                    {
                        a = (q - x1) * Math.Tan(b) + y1;
                        if (r < a)
                        {
                            s = c_ele - (a - r) * Math.Cos(b) / upst;
                        }
                        if (a <= r && r <= a + c_wid / Math.Cos(b))
                        {
                            s = c_ele;
                        }
                        if (r > a + c_wid / Math.Cos(b))
                        {
                            s = c_ele - (r - a - c_wid / Math.Cos(b)) * Math.Cos(b) / dwst;
                        }
                        if (s > cor_pp[i].coz)
                        {
                            cor_pp[i].coz = s;
                        }

                    }
                    arc1.WriteLine(q.ToString() + " " + r.ToString() + " " + cor_pp[i].coz.ToString());
                }
            }
        }
    }
}
