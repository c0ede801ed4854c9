/*
 * Raises the part of a triangle mesh that lies inside a polygon to a flat level. mesh.gmm is read
 * as consecutive triples of x y z lines, one triple per triangle; with opt "true" the polygon
 * corners are first moved to their nearest mesh points. Each triangle's centroid is tested by
 * summing the signed angles the polygon edges subtend at it. Triangles found inside have every
 * vertex below elev lifted to elev, and all triangles go to mesh_mse.gmm in input order.
 */
using System;
using System.IO;

namespace GM_330
{
    partial class Program
    {
        /// <summary>
        /// list_cor_in needs ncor vertices plus one more at index ncor, because edge j runs to
        /// entry j + 1.
        /// </summary>
        public void mse_v3(string mesh, coor[] list_cor_in, double elev, int ncor, string opt)
        {
            double cx, cy, dx0, dy0, dx1, dy1, angle, sign, x1 = 0.0, y1 = 0.0, z1 = 0.0, x2 = 0.0, y2 = 0.0, z2 = 0.0, x3 = 0.0, y3 = 0.0, z3 = 0.0, val;
            bool inside;
            int nPoints = 0, i, j, k;

            coor[] cor_pp = new coor[3000000];
            // nearest has 22 slots, so snapping handles at most 22 vertices.
            coor_er[] nearest = new coor_er[22];

            string[] lines1 = System.IO.File.ReadAllLines(mesh + ".gmm");

            Console.WriteLine("Generating mesh...(MSE)");
            for (i = 0; i < lines1.Length; i++)
            {
                cor_pp[nPoints] = new coor();
                cor_pp[nPoints].cox = Convert.ToDouble(lines1[i].Split(' ')[0]);
                cor_pp[nPoints].coy = Convert.ToDouble(lines1[i].Split(' ')[1]);
                cor_pp[nPoints].coz = Convert.ToDouble(lines1[i].Split(' ')[2]);
                nPoints = nPoints + 1;
            }

            // Snapped corners are written back into the caller's array, and the closing entry is
            // set to the first corner.
            if (opt == "true")
            {
                for (i = 0; i < ncor; i++)
                {
                    nearest[i] = new coor_er();
                    nearest[i].bet = 10000000000;
                }

                for (i = 0; i < nPoints; i++)
                {
                    for (j = 0; j < ncor; j++)
                    {
                        val = Math.Pow(Math.Pow((list_cor_in[j].cox - cor_pp[i].cox), 2) + Math.Pow((list_cor_in[j].coy - cor_pp[i].coy), 2), 0.5);
                        if (nearest[j].bet > val)
                        {
                            nearest[j].cox = cor_pp[i].cox;
                            nearest[j].coy = cor_pp[i].coy;
                            nearest[j].bet = val;
                        }
                    }
                }
                for (k = 0; k < ncor; k++)
                {
                    list_cor_in[k].cox = nearest[k].cox;
                    list_cor_in[k].coy = nearest[k].coy;
                }
                list_cor_in[ncor].cox = nearest[0].cox;
                list_cor_in[ncor].coy = nearest[0].coy;
            }

            using (StreamWriter arc1 = File.CreateText(mesh + "_mse.gmm"))
            {
                // The two increments inside the loop step i past the second and third vertex. The
                // line count must therefore be a multiple of three, or the last group reads slots
                // never filled.
                for (i = 0; i < nPoints; i++)
                {
                    x1 = cor_pp[i].cox;
                    y1 = cor_pp[i].coy;
                    z1 = cor_pp[i].coz;
                    i++;
                    x2 = cor_pp[i].cox;
                    y2 = cor_pp[i].coy;
                    z2 = cor_pp[i].coz;
                    i++;
                    x3 = cor_pp[i].cox;
                    y3 = cor_pp[i].coy;
                    z3 = cor_pp[i].coz;

                    // Only the centroid is tested, so a triangle is raised whole or not at all. A
                    // vertex shared with a triangle that lies outside keeps its height in that
                    // triangle's copy.
                    cx = (x1 + x2 + x3) / 3;
                    cy = (y1 + y2 + y3) / 3;
                    inside = false;
                    angle = 0;
                    for (j = 0; j < ncor; j++)
                    {
                        dx0 = list_cor_in[j].cox - cx;
                        dy0 = list_cor_in[j].coy - cy;
                        dx1 = list_cor_in[j + 1].cox - cx;
                        dy1 = list_cor_in[j + 1].coy - cy;
                        // The centroid lying exactly on a vertical edge, between the edge's ends,
                        // marks the triangle inside directly.
                        if ((list_cor_in[j].cox == list_cor_in[j + 1].cox) && (list_cor_in[j].cox == cx))
                        {
                            if ((list_cor_in[j].coy) > (list_cor_in[j + 1].coy))
                            {
                                if ((list_cor_in[j].coy) >= cy && cy >= (list_cor_in[j + 1].coy))
                                {
                                    inside = true;
                                }
                            }
                            else
                            {
                                if ((list_cor_in[j].coy) <= cy && cy <= (list_cor_in[j + 1].coy))
                                {
                                    inside = true;
                                }
                            }
                        }
                        // The cross-product sign gives the turn direction between consecutive
                        // corners seen from the centroid, and Acos gives its size. The clamp keeps
                        // rounding from pushing Acos outside its domain.
                        val = (dx0 * dy1) - (dx1 * dy0);
                        sign = 1.0;
                        if (val < 0)
                        {
                            sign = -1.0;
                        }
                        if (dx0 != 0 || dy0 != 0)
                        {
                            if (dx1 != 0 || dy1 != 0)
                            {
                                angle = angle + sign * Math.Acos(Math.Max(-1, Math.Min(1, (dx0 * dx1 + dy0 * dy1) / (Math.Pow((Math.Pow(dx0, 2) + (Math.Pow(dy0, 2))), 0.5) * Math.Pow((Math.Pow(dx1, 2) + (Math.Pow(dy1, 2))), 0.5)))));
                            }
                        }

                    }
                    // The sum is about ±2π inside and about 0 outside. Example: for a square
                    // around the centroid, four turns of π/2 total about 6.28, far above 0.1.
                    if (Math.Pow(Math.Pow(angle, 2), 0.5) > 0.1)
                    {
                        inside = true;
                    }
                    if (inside == true)
                    {
                        // Vertices already above elev keep their height.
                        if (z1 < elev)
                        {
                            z1 = elev;
                        }
                        if (z2 < elev)
                        {
                            z2 = elev;
                        }
                        if (z3 < elev)
                        {
                            z3 = elev;
                        }
                    }

                    arc1.WriteLine(x1.ToString() + " " + y1.ToString() + " " + z1.ToString());
                    arc1.WriteLine(x2.ToString() + " " + y2.ToString() + " " + z2.ToString());
                    arc1.WriteLine(x3.ToString() + " " + y3.ToString() + " " + z3.ToString());

                }
            }
        }
    }
}
