/*
 * Lowers a point cloud read from mesh.gmm to cut a circular pit. Points within radio of the centre
 * in plan drop to ele_in. Points in a ring of width dep*slop beyond that drop onto a surface
 * rising one unit per slop units outward. Points are only ever lowered, and all points are written
 * to mesh_cir.gmm in input order.
 */
using System;
using System.IO;

namespace GM_330
{
    partial class Program
    {
        public void cir_exc_v2(string mesh, double cex, double cey, double ele_in, double radio, double dep, double slop, string opt)
        {
            double reach, dist, minDist;
            double nearX = 0.0, nearY = 0.0;

            coor[] cor_pp = new coor[3000000];
            int nPoints = 0;
            int i;

            string[] lines1 = System.IO.File.ReadAllLines(mesh + ".gmm");

            // At the outer edge of the ring, dist - radio equals reach, so the slope height there
            // is ele_in + dep.
            reach = dep * slop;
            Console.WriteLine("Generating mesh...(Circular Excavation)");
            for (i = 0; i < lines1.Length; i++)
            {
                cor_pp[nPoints] = new coor();
                cor_pp[nPoints].cox = Convert.ToDouble(lines1[i].Split(' ')[0]);
                cor_pp[nPoints].coy = Convert.ToDouble(lines1[i].Split(' ')[1]);
                cor_pp[nPoints].coz = Convert.ToDouble(lines1[i].Split(' ')[2]);
                nPoints = nPoints + 1;
            }

            // With opt "true", the centre is moved to the mesh point nearest it in x and y,
            // ignoring z.
            if (opt == "true")
            {
                minDist = 10000000000;
                for (i = 0; i < nPoints; i++)
                {
                    dist = Math.Pow(Math.Pow((cex - cor_pp[i].cox), 2) + Math.Pow((cey - cor_pp[i].coy), 2), 0.5);
                    if (minDist > dist)
                    {
                        nearX = cor_pp[i].cox;
                        nearY = cor_pp[i].coy;
                        minDist = dist;
                    }
                }
                cex = nearX;
                cey = nearY;
            }

            using (StreamWriter arc1 = File.CreateText(mesh + "_cir.gmm"))
            {
                for (i = 0; i < nPoints; i++)
                {
                    dist = Math.Pow(Math.Pow((cor_pp[i].cox - cex), 2) + Math.Pow((cor_pp[i].coy - cey), 2), 0.5);
                    if (dist <= radio && cor_pp[i].coz > ele_in)
                    {
                        cor_pp[i].coz = ele_in;
                    }
                    // Example: radio 10, slop 2, ele_in 100 and dep 5 give reach 10. A point at
                    // distance 14 with z 110 is cut to 4/2 + 100 = 102, and points at distance 20
                    // or more are left alone.
                    if (dist > radio && dist < radio + reach && cor_pp[i].coz > (dist - radio) / slop + ele_in)
                    {
                        cor_pp[i].coz = (dist - radio) / slop + ele_in;
                    }
                    arc1.WriteLine(cor_pp[i].cox.ToString() + " " + cor_pp[i].coy.ToString() + " " + cor_pp[i].coz.ToString());
                }
            }
        }
    }
}
