using System;
using System.IO;

namespace GM_330
{
    partial class Program
    {
        public void cir_exc_v2(string name1, double cex, double cey, double ele_in, double radio, double dep, double slop, string opt)
        {
            double a, b, c;
            double d = 0.0, f = 0.0;

            coor[] cor_pp = new coor[3000000];
            int h = 0;
            int i;

            string[] lines1 = System.IO.File.ReadAllLines(name1 + ".gmm");

            a = dep * slop;
            Console.WriteLine("Generating mesh...(Circular Excavation)");
            for (i = 0; i < lines1.Length; i++)
            {
                cor_pp[h] = new coor();
                cor_pp[h].cox = Convert.ToDouble(lines1[i].Split(' ')[0]);
                cor_pp[h].coy = Convert.ToDouble(lines1[i].Split(' ')[1]);
                cor_pp[h].coz = Convert.ToDouble(lines1[i].Split(' ')[2]);
                h = h + 1;
            }

            if (opt == "true")
            {
                c = 10000000000;
                for (i = 0; i < h; i++)
                {
                    b = Math.Pow(Math.Pow((cex - cor_pp[i].cox), 2) + Math.Pow((cey - cor_pp[i].coy), 2), 0.5);
                    if (c > b)
                    {
                        d = cor_pp[i].cox;
                        f = cor_pp[i].coy;
                        c = b;
                    }
                }
                cex = d;
                cey = f;
            }

            using (StreamWriter arc1 = File.CreateText(name1 + "_cir.gmm"))
            {
                for (i = 0; i < h; i++)
                {
                    b = Math.Pow(Math.Pow((cor_pp[i].cox - cex), 2) + Math.Pow((cor_pp[i].coy - cey), 2), 0.5);
                    if (b <= radio && cor_pp[i].coz > ele_in)
                    {
                        cor_pp[i].coz = ele_in;
                    }
                    if (b > radio && b < radio + a && cor_pp[i].coz > (b - radio) / slop + ele_in)
                    {
                        cor_pp[i].coz = (b - radio) / slop + ele_in;
                    }
                    arc1.WriteLine(cor_pp[i].cox.ToString() + " " + cor_pp[i].coy.ToString() + " " + cor_pp[i].coz.ToString());
                }
            }
        }
    }
}
