/*
 * Builds a refined, layered copy of a triangulated surface. It reads triangles from a .gmm point
 * list, lifts by hei the corners that fall inside or on a polygon, and cuts every triangle with
 * lifted corners into tetrahedra (T4), pyramids (P5) and wedges (W6) that span the stored surface
 * and the lifted one. A first pass over the triangles fills the parallel bottom and top arrays. A
 * second pass cuts each pair into solids, merges their corner points into one grid list by exact
 * coordinate match, and writes the new top surface to finer_<name>.gmm. At the end the grid and
 * zones go to a _Grid.FLAC3D file and a short import-and-merge script goes to a .dat file. The
 * string flags opt, opt2, opt_split and opt_int switch polygon snapping, the melev height cap,
 * extra splitting and an offset second layer, and each is compared with the exact text "true".
 */
using System;
using System.IO;

namespace GM_330
{
    partial class Program
    {
        /// <summary>
        /// mesh and pts are paths without extension, and all three outputs go into dir under names
        /// built from name; nothing is returned. li_cor_in holds n_li_cor_in polygon vertices plus
        /// one closing slot at index n_li_cor_in, which the edge loops read as vertex k + 1; when
        /// opt is "true" the caller's array is changed in place. hei is the lift for inside
        /// corners, melev the cap used when opt2 is "true", ofst the z shift of the second layer
        /// and of the pts points, and flcopt picks the command forms of the .dat script.
        /// </summary>
        public void finer_mesh_v3(string mesh, string dir, string name, string opt_split, coor[] li_cor_in, int n_li_cor_in, double hei, string opt, string opt2, double melev, string opt_int, string pts, double ofst, int flcopt)
        {
            int nZones = 0;
            // longSide records the longest XY edge (1 for edge 1–3, 2 for 0–3, 3 for 0–1), and
            // sameCount counts a triangle's unlifted corners. gridId and zoneId hold the last id
            // handed out, so both id sequences start at 1. nLocal is the last filled slot of
            // local, which is used from slot 1.
            int longSide = 0, groupCount, localId, sign, zoneId, gridId, sameCount, nLocal, nGrid = 0, nRes = 0;
            int nPoints = 0, nBottom = 0, nTop = 0;
            // Names with a t prefix are the top (possibly lifted) copy of a corner and the plain
            // names are its bottom. Corners are called 0, 1 and 3 to match the p0, p1 and p3
            // fields.
            double dist, tx0, ty0, tz0, tx1, ty1, tz1, tx3, ty3, tz3, x0, y0, z0, x1, y1, z1, x3, y3, z3;
            string groupLine;
            // off1 and off2 hold a lifted corner's top z minus its bottom z, so subtracting one
            // from that corner's top z gives back its bottom z.
            double dx0, dy0, dx1, dy1, len13, len03, len01, off1, off2, slope, px, py, angle;
            // refine is reused: in the cutting pass it first means "some corner lifted" and is
            // then reset to mean "all three corners lifted".
            bool refine, inside, found;
            // Only slots 1 to 3 are used: same[1] marks corner 0, same[2] corner 1 and same[3]
            // corner 3 as unlifted in the triangle being cut.
            bool[] same = new bool[4];

            // bottom and top are parallel: index i holds triangle i as read and the same triangle
            // with its inside corners lifted. Every big array here has a fixed capacity of
            // 3,000,000 entries, and input or output that needs more raises an
            // IndexOutOfRangeException.
            Cor_tr[] bottom = new Cor_tr[3000000];
            Cor_tr[] top = new Cor_tr[3000000];
            // zones collects every solid in creation order, so zones[i].zoid equals i + 1, and the
            // grid file lists them in this order.
            conect[] zones = new conect[3000000];
            coor[] points = new coor[3000000];
            // nearest has 22 slots, one per polygon vertex, so the snapping step needs n_li_cor_in
            // to be at most 22.
            coor_er[] nearest = new coor_er[22];
            // local is per-triangle scratch. Each cut refills it from slot 1 (slot 0 is never
            // used), and the zone and triangle code reads it by fixed slot numbers, so any change
            // to the order in which points are added must be matched there.
            coor[] local = new coor[3000000];
            // grid is the merged point list written to the grid file; each coordinate triple
            // appears once and grid[j].cid is j + 1.
            coor[] grid = new coor[3000000];
            // co_res holds the extra points from pts, already shifted by ofst; it is only passed
            // on to interpola_finer.
            coor[] co_res = new coor[3000000];

            // The extra point file is read only when opt_int is "true"; otherwise co_res stays
            // empty and nRes is 0, and no interpola_finer call is reached, because all of them sit
            // inside opt_int branches.
            if (opt_int == "true")
            {
                string[] arq1 = File.ReadAllLines(pts + ".txt");
                foreach (string line in arq1)
                {
                    co_res[nRes] = new coor();
                    co_res[nRes].cox = Convert.ToDouble(line.Split(' ')[0]);
                    co_res[nRes].coy = Convert.ToDouble(line.Split(' ')[1]);
                    // ofst is added at load time, so co_res sits on the same shifted level as the
                    // second-layer points built later at bottom z + ofst.
                    co_res[nRes].coz = Convert.ToDouble(line.Split(' ')[2]) + ofst;
                    nRes++;
                }
            }

            // The mesh file lists triangle corners one per line in the same x y z form, three
            // consecutive lines per triangle. The triangle loop below reads two entries past its
            // index, so the line count must be a multiple of three.
            string[] arq = File.ReadAllLines(mesh + ".gmm");
            foreach (string line in arq)
            {
                // A corner shared by several triangles appears once per triangle in points,
                // because every triangle lists its own three lines.
                points[nPoints] = new coor();
                points[nPoints].cox = Convert.ToDouble(line.Split(' ')[0]);
                points[nPoints].coy = Convert.ToDouble(line.Split(' ')[1]);
                points[nPoints].coz = Convert.ToDouble(line.Split(' ')[2]);
                nPoints++;
            }

            // With opt "true" each polygon vertex is moved onto the mesh point nearest to it in
            // the XY plane, so every polygon vertex then coincides with a mesh corner.
            if (opt == "true")
            {
                for (int i = 0; i < n_li_cor_in; i++)
                {
                    nearest[i] = new coor_er();
                    // 1E+10 is the starting best distance; any real XY distance below it replaces
                    // it on the first comparison.
                    nearest[i].bet = 1E+10;
                }

                // Brute-force search: every mesh entry is compared with every polygon vertex,
                // which takes nPoints × n_li_cor_in distance evaluations.
                for (int i = 0; i < nPoints; i++)
                {
                    for (int j = 0; j < n_li_cor_in; j++)
                    {
                        // Only x and y enter the distance; z is ignored. Example: vertex (10, 0)
                        // and mesh point (13, 4, 50) are 5 apart.
                        dist = Math.Pow((Math.Pow(li_cor_in[j].cox - points[i].cox, 2) + Math.Pow(li_cor_in[j].coy - points[i].coy, 2)), 0.5);
                        // Strict comparison keeps the first of several equally near points.
                        // Repeated copies of the same corner give the same coordinates, so they
                        // cannot change the result.
                        if (nearest[j].bet > dist)
                        {
                            nearest[j].cox = points[i].cox;
                            nearest[j].coy = points[i].coy;
                            nearest[j].bet = dist;
                        }
                    }
                }
                // Only x and y are overwritten, so any z the caller stored in li_cor_in is kept.
                for (int j = 0; j < n_li_cor_in; j++)
                {
                    li_cor_in[j].cox = nearest[j].cox;
                    li_cor_in[j].coy = nearest[j].coy;
                }
                // Slot n_li_cor_in receives a copy of the snapped first vertex. This closes the
                // ring that the inside test walks as edges k to k + 1.
                li_cor_in[n_li_cor_in].cox = nearest[0].cox;
                li_cor_in[n_li_cor_in].coy = nearest[0].coy;
            }

            // Each pass handles one triangle: the body advances n twice, so with n = 0 it reads
            // entries 0, 1 and 2, and the loop's own increment moves on to 3.
            for (int n = 0; n < nPoints; n++)
            {
                x0 = points[n].cox;
                y0 = points[n].coy;
                z0 = points[n].coz;
                n++;

                x1 = points[n].cox;
                y1 = points[n].coy;
                z1 = points[n].coz;
                n++;

                x3 = points[n].cox;
                y3 = points[n].coy;
                z3 = points[n].coz;

                // The top corners start as copies of the bottom ones, and in this pass only their
                // z can change, so the top x and y equal the bottom x and y for each corner.
                tx0 = x0;
                ty0 = y0;
                tz0 = z0;
                tx1 = x1;
                ty1 = y1;
                tz1 = z1;
                tx3 = x3;
                ty3 = y3;
                tz3 = z3;

                // The triangle is stored unchanged in bottom before any lifting, at the index its
                // lifted copy will get in top.
                bottom[nBottom] = new Cor_tr();
                bottom[nBottom].p0 = new coor();
                bottom[nBottom].p0.cox = x0;
                bottom[nBottom].p0.coy = y0;
                bottom[nBottom].p0.coz = z0;

                bottom[nBottom].p1 = new coor();
                bottom[nBottom].p1.cox = x1;
                bottom[nBottom].p1.coy = y1;
                bottom[nBottom].p1.coz = z1;

                bottom[nBottom].p3 = new coor();
                bottom[nBottom].p3.cox = x3;
                bottom[nBottom].p3.coy = y3;
                bottom[nBottom].p3.coz = z3;
                nBottom++;

                // Inside test for corner 0. inside becomes true if the point lies on any polygon
                // edge, or if the signed angles summed over all edges have a magnitude above 0.1
                // radian.
                px = x0;
                py = y0;
                inside = false;
                angle = 0;

                // Edge k runs from vertex k to vertex k + 1, so the last pass reads index
                // n_li_cor_in, which must hold the closing vertex. dx0, dy0 and dx1, dy1 are the
                // edge endpoints relative to the test point.
                for (int k = 0; k < n_li_cor_in; k++)
                {
                    dx0 = li_cor_in[k].cox - px;
                    dy0 = li_cor_in[k].coy - py;

                    dx1 = li_cor_in[k + 1].cox - px;
                    dy1 = li_cor_in[k + 1].coy - py;

                    // A vertical edge has no finite slope, so it is tested on its own. The point
                    // counts as on it only when its x equals the edge's x exactly and its y lies
                    // between the two endpoint y values.
                    if (li_cor_in[k].cox == li_cor_in[k + 1].cox)
                    {
                        if (li_cor_in[k].cox == px)
                        {
                            // A vertical edge may run down or up; each branch orders the y bounds
                            // to match, and both bounds are inclusive, so the endpoints themselves
                            // count.
                            if (li_cor_in[k].coy > li_cor_in[k + 1].coy)
                            {
                                if (li_cor_in[k].coy >= py && py >= li_cor_in[k + 1].coy)
                                {
                                    inside = true;
                                }
                            }
                            else if (li_cor_in[k].coy <= py && py <= li_cor_in[k + 1].coy)
                            {
                                inside = true;
                            }
                        }
                    }
                    else
                    {
                        // Slope of the edge as dy/dx; the vertical case above keeps the
                        // denominator non-zero here.
                        slope = (li_cor_in[k + 1].coy - li_cor_in[k].coy) / (li_cor_in[k + 1].cox - li_cor_in[k].cox);
                        // The boundary band is the vertical gap between the point and the edge's
                        // line at the point's x, written as the square root of a square, which is
                        // the absolute value. Example: edge (0,0)–(10,10) and point (5, 5.05) give
                        // |5·1 + 0 − 5.05| = 0.05 < 0.1, so the point is a candidate. The cases
                        // below still require it to lie within the edge's x span.
                        if (Math.Pow(Math.Pow(((px - li_cor_in[k].cox) * slope + li_cor_in[k].coy - py), 2), 0.5) < 0.1)
                        {
                            // Taken together, the four cases accept the point only when px lies
                            // between the edge's two x values. Each case decides which endpoint is
                            // on the left from the signs of the slope and of the y change.
                            // Example: slope ≥ 0 with y rising means x rises too, so it needs x_k
                            // ≤ px ≤ x_k+1, that is dx0 ≤ 0 ≤ dx1.
                            if (slope >= 0 && li_cor_in[k + 1].coy >= li_cor_in[k].coy && dx0 <= 0 && 0 <= dx1)
                            {
                                inside = true;
                            }
                            if (slope >= 0 && li_cor_in[k].coy >= li_cor_in[k + 1].coy && dx1 <= 0 && 0 <= dx0)
                            {
                                inside = true;
                            }
                            if (slope < 0 && li_cor_in[k + 1].coy > li_cor_in[k].coy && dx1 <= 0 && 0 <= dx0)
                            {
                                inside = true;
                            }
                            if (slope < 0 && li_cor_in[k].coy > li_cor_in[k + 1].coy && dx0 <= 0 && 0 <= dx1)
                            {
                                inside = true;
                            }
                        }
                    }

                    // The z component of the cross product of the two endpoint vectors gives the
                    // turning direction from vertex k to vertex k + 1 as seen from the point.
                    double cross = dx0 * dy1 - dx1 * dy0;

                    sign = 1;
                    // A zero cross product (collinear endpoints) counts as positive, and the angle
                    // added is then 0 or π. Example: a point midway along an edge sees its
                    // endpoints in opposite directions, so that edge adds +π whichever way it
                    // runs.
                    if (cross < 0)
                    {
                        sign = -1;
                    }

                    // When the point sits exactly on an endpoint, that vector has zero length and
                    // the cosine below would divide by zero, so the edge adds nothing to the
                    // angle.
                    if (dx0 != 0 || dy0 != 0)
                    {
                        if (dx1 != 0 || dy1 != 0)
                        {
                            // Adds the signed angle between the two endpoint vectors. The cosine
                            // is clamped to [−1, 1] because rounding can push it just outside that
                            // range, where Math.Acos returns NaN and the whole sum would become
                            // NaN.
                            angle = angle + sign * (Math.Acos(Math.Max(-1, Math.Min(1, (dx0 * dx1 + dy0 * dy1) / (Math.Pow(Math.Pow(dx0, 2) + Math.Pow(dy0, 2), 0.5) * Math.Pow(Math.Pow(dx1, 2) + Math.Pow(dy1, 2), 0.5))))));
                        }
                    }
                }

                // For a point inside a closed ring the signed angles add up to about ±2π; for one
                // outside they cancel to about 0. Example: a point at the centre of a square gets
                // four quarter turns of the same sign, 4 · π/2 ≈ 6.28, far above 0.1.
                if (Math.Pow(Math.Pow(angle, 2), 0.5) > 0.1)
                {
                    inside = true;
                }

                // Lifting rule: an inside corner gets z + hei. With opt2 "true" the lift is
                // skipped when z + hei would exceed melev, and the corner keeps its own z.
                // Example: with hei = 10 and melev = 100, z = 85 becomes 95, while z = 95 stays 95
                // because 105 > 100.
                if (inside == true)
                {
                    if (opt2 == "true")
                    {
                        // The cap tests the lifted height, not the current one, so with a positive
                        // hei a corner already at or above melev is never lifted.
                        if (z0 + hei <= melev)
                        {
                            tz0 = z0 + hei;
                        }
                    }
                    else
                    {
                        tz0 = z0 + hei;
                    }
                }

                // Same test for corner 1. px, py, inside and angle are reset first, otherwise the
                // result for corner 0 would carry over.
                px = x1;
                py = y1;
                inside = false;
                angle = 0;

                for (int k = 0; k < n_li_cor_in; k++)
                {
                    dx0 = li_cor_in[k].cox - px;
                    dy0 = li_cor_in[k].coy - py;

                    dx1 = li_cor_in[k + 1].cox - px;
                    dy1 = li_cor_in[k + 1].coy - py;

                    if (li_cor_in[k].cox == li_cor_in[k + 1].cox)
                    {
                        if (li_cor_in[k].cox == px)
                        {
                            if (li_cor_in[k].coy > li_cor_in[k + 1].coy)
                            {
                                if (li_cor_in[k].coy >= py && py >= li_cor_in[k + 1].coy)
                                {
                                    inside = true;
                                }
                            }
                            else if (li_cor_in[k].coy <= py && py <= li_cor_in[k + 1].coy)
                            {
                                inside = true;
                            }
                        }
                    }
                    else
                    {
                        slope = (li_cor_in[k + 1].coy - li_cor_in[k].coy) / (li_cor_in[k + 1].cox - li_cor_in[k].cox);
                        // For a horizontal edge the slope is 0 and the gap reduces to |y_k − py|.
                        // Example: edge (0,10)–(20,10) and point (8, 10.06) give 0.06, inside the
                        // 0.1 band, and dx0 = −8 ≤ 0 ≤ dx1 = 12 meets the first case.
                        if (Math.Pow(Math.Pow(((px - li_cor_in[k].cox) * slope + li_cor_in[k].coy - py), 2), 0.5) < 0.1)
                        {
                            if (slope >= 0 && li_cor_in[k + 1].coy >= li_cor_in[k].coy && dx0 <= 0 && 0 <= dx1)
                            {
                                inside = true;
                            }
                            if (slope >= 0 && li_cor_in[k].coy >= li_cor_in[k + 1].coy && dx1 <= 0 && 0 <= dx0)
                            {
                                inside = true;
                            }
                            if (slope < 0 && li_cor_in[k + 1].coy > li_cor_in[k].coy && dx1 <= 0 && 0 <= dx0)
                            {
                                inside = true;
                            }
                            if (slope < 0 && li_cor_in[k].coy > li_cor_in[k + 1].coy && dx0 <= 0 && 0 <= dx1)
                            {
                                inside = true;
                            }
                        }
                    }

                    double cross = dx0 * dy1 - dx1 * dy0;

                    sign = 1;
                    if (cross < 0)
                    {
                        sign = -1;
                    }

                    if (dx0 != 0 || dy0 != 0)
                    {
                        if (dx1 != 0 || dy1 != 0)
                        {
                            // For a point outside the ring, the angles swept while the edges move
                            // around one side are undone as they come back, so the signed sum
                            // returns to about 0 and stays below the threshold; only the boundary
                            // band can then mark the corner inside.
                            angle = angle + sign * (Math.Acos(Math.Max(-1, Math.Min(1, (dx0 * dx1 + dy0 * dy1) / (Math.Pow(Math.Pow(dx0, 2) + Math.Pow(dy0, 2), 0.5) * Math.Pow(Math.Pow(dx1, 2) + Math.Pow(dy1, 2), 0.5))))));
                        }
                    }
                }

                // The same 0.1 radian threshold decides for every corner; a full turn of about
                // 6.28 is so far above it that rounding in the summed angles cannot change the
                // outcome.
                if (Math.Pow(Math.Pow(angle, 2), 0.5) > 0.1)
                {
                    inside = true;
                }

                // Corner 1 is lifted under the same rule. Because the melev check uses this
                // corner's own z, the corners of one triangle can end up lifted differently.
                if (inside == true)
                {
                    if (opt2 == "true")
                    {
                        if (z1 + hei <= melev)
                        {
                            tz1 = z1 + hei;
                        }
                    }
                    else
                    {
                        tz1 = z1 + hei;
                    }
                }

                // Same test for corner 3, again starting from cleared state.
                px = x3;
                py = y3;
                inside = false;
                angle = 0;

                for (int k = 0; k < n_li_cor_in; k++)
                {
                    dx0 = li_cor_in[k].cox - px;
                    dy0 = li_cor_in[k].coy - py;

                    dx1 = li_cor_in[k + 1].cox - px;
                    dy1 = li_cor_in[k + 1].coy - py;

                    // Vertical edges use exact x equality, so a point 0.01 beside a vertical edge
                    // is not caught by the boundary test, unlike the 0.1 band used for sloped
                    // edges.
                    if (li_cor_in[k].cox == li_cor_in[k + 1].cox)
                    {
                        if (li_cor_in[k].cox == px)
                        {
                            if (li_cor_in[k].coy > li_cor_in[k + 1].coy)
                            {
                                if (li_cor_in[k].coy >= py && py >= li_cor_in[k + 1].coy)
                                {
                                    inside = true;
                                }
                            }
                            else if (li_cor_in[k].coy <= py && py <= li_cor_in[k + 1].coy)
                            {
                                inside = true;
                            }
                        }
                    }
                    else
                    {
                        slope = (li_cor_in[k + 1].coy - li_cor_in[k].coy) / (li_cor_in[k + 1].cox - li_cor_in[k].cox);
                        // Example with a falling edge: edge (0,10) to (10,0) has slope −1. Point
                        // (4, 6.02) gives |4·(−1) + 10 − 6.02| = 0.02 < 0.1, and since y falls
                        // while x rises, the fourth case applies with dx0 = −4 ≤ 0 ≤ dx1 = 6.
                        if (Math.Pow(Math.Pow(((px - li_cor_in[k].cox) * slope + li_cor_in[k].coy - py), 2), 0.5) < 0.1)
                        {
                            if (slope >= 0 && li_cor_in[k + 1].coy >= li_cor_in[k].coy && dx0 <= 0 && 0 <= dx1)
                            {
                                inside = true;
                            }
                            if (slope >= 0 && li_cor_in[k].coy >= li_cor_in[k + 1].coy && dx1 <= 0 && 0 <= dx0)
                            {
                                inside = true;
                            }
                            if (slope < 0 && li_cor_in[k + 1].coy > li_cor_in[k].coy && dx1 <= 0 && 0 <= dx0)
                            {
                                inside = true;
                            }
                            if (slope < 0 && li_cor_in[k].coy > li_cor_in[k + 1].coy && dx0 <= 0 && 0 <= dx1)
                            {
                                inside = true;
                            }
                        }
                    }

                    double cross = dx0 * dy1 - dx1 * dy0;

                    sign = 1;
                    if (cross < 0)
                    {
                        sign = -1;
                    }

                    if (dx0 != 0 || dy0 != 0)
                    {
                        if (dx1 != 0 || dy1 != 0)
                        {
                            // A corner that coincides with polygon vertex k gives a zero vector
                            // for both edge k − 1 and edge k, so neither adds an angle and only
                            // the other edges enter the sum. The boundary test still marks such a
                            // corner, because its gap to either edge is 0.
                            angle = angle + sign * (Math.Acos(Math.Max(-1, Math.Min(1, (dx0 * dx1 + dy0 * dy1) / (Math.Pow(Math.Pow(dx0, 2) + Math.Pow(dy0, 2), 0.5) * Math.Pow(Math.Pow(dx1, 2) + Math.Pow(dy1, 2), 0.5))))));
                        }
                    }
                }

                if (Math.Pow(Math.Pow(angle, 2), 0.5) > 0.1)
                {
                    inside = true;
                }

                // hei is added as given, so a negative hei lowers inside corners here; the second
                // pass treats any top below its bottom as unlifted and resets it.
                if (inside == true)
                {
                    if (opt2 == "true")
                    {
                        if (z3 + hei <= melev)
                        {
                            tz3 = z3 + hei;
                        }
                    }
                    else
                    {
                        tz3 = z3 + hei;
                    }
                }

                // top[nTop] is filled in step with bottom[nBottom], so both counters end equal and
                // the second pass can index either array by i.
                top[nTop] = new Cor_tr();
                top[nTop].p0 = new coor();
                top[nTop].p0.cox = tx0;
                top[nTop].p0.coy = ty0;
                top[nTop].p0.coz = tz0;

                top[nTop].p1 = new coor();
                top[nTop].p1.cox = tx1;
                top[nTop].p1.coy = ty1;
                top[nTop].p1.coz = tz1;

                top[nTop].p3 = new coor();
                top[nTop].p3.cox = tx3;
                top[nTop].p3.coy = ty3;
                top[nTop].p3.coz = tz3;
                nTop++;
            }

            Console.WriteLine("Generating Finer Mesh...");

            // Both id counters restart at 0 here and are only incremented before use, so the first
            // grid point and the first zone get id 1.
            gridId = 0;
            zoneId = 0;

            // finer_<name>.gmm receives the new top surface, three lines per triangle, in the
            // layout the reading loop above accepts. File.CreateText replaces an existing file,
            // and the path is joined with a backslash.
            using (StreamWriter sw = File.CreateText(dir + "\\finer_" + name + ".gmm"))
            {

                // Second pass: each triangle is cut according to which of its corners were lifted.
                // Corner values are copied into locals because the renaming below swaps them.
                for (int i = 0; i < nTop; i++)
                {
                    // Bottom corners of triangle i, in the order stored by the first pass.
                    x0 = bottom[i].p0.cox;
                    y0 = bottom[i].p0.coy;
                    z0 = bottom[i].p0.coz;

                    x1 = bottom[i].p1.cox;
                    y1 = bottom[i].p1.coy;
                    z1 = bottom[i].p1.coz;

                    x3 = bottom[i].p3.cox;
                    y3 = bottom[i].p3.coy;
                    z3 = bottom[i].p3.coz;

                    tx0 = top[i].p0.cox;
                    ty0 = top[i].p0.coy;
                    tz0 = top[i].p0.coz;

                    tx1 = top[i].p1.cox;
                    ty1 = top[i].p1.coy;
                    tz1 = top[i].p1.coz;

                    tx3 = top[i].p3.cox;
                    ty3 = top[i].p3.coy;
                    tz3 = top[i].p3.coz;

                    // A corner counts as lifted only when its top is strictly above its bottom;
                    // otherwise its top z is reset to the bottom z. So a zero or negative hei
                    // leaves every corner unlifted, and so does a lift blocked by melev.
                    refine = false;
                    if (tz0 - z0 > 0)
                    {
                        refine = true;
                    }
                    else
                    {
                        // The reset means that later off values, top minus bottom, are never
                        // negative: a top below its bottom is put back on the bottom.
                        tz0 = z0;
                    }

                    if (tz1 - z1 > 0)
                    {
                        refine = true;
                    }
                    else
                    {
                        tz1 = z1;
                    }

                    if (tz3 - z3 > 0)
                    {
                        refine = true;
                    }
                    else
                    {
                        tz3 = z3;
                    }

                    // After the resets, equal tops and bottoms at all three corners mean nothing
                    // was lifted, and the triangle goes to one of the two branches at the end.
                    if (tz0 - z0 == 0 && tz1 - z1 == 0 && tz3 - z3 == 0)
                    {
                        refine = false;
                    }

                    // At least one corner is lifted. The corners are first renamed so that corner
                    // 0 lies opposite the longest XY edge and the winding is fixed; the count of
                    // unlifted corners then picks the cut.
                    if (refine == true)
                    {
                        // Edge lengths use only x and y.
                        len01 = Math.Pow(Math.Pow(x0 - x1, 2) + Math.Pow(y0 - y1, 2), 0.5);

                        len03 = Math.Pow(Math.Pow(x0 - x3, 2) + Math.Pow(y0 - y3, 2), 0.5);

                        len13 = Math.Pow(Math.Pow(x3 - x1, 2) + Math.Pow(y3 - y1, 2), 0.5);

                        // The three tests are not exclusive; when lengths tie, the last matching
                        // test wins. Example: an equilateral triangle passes all three and ends
                        // with longSide = 3.
                        if (len13 >= len03 && len13 >= len01)
                        {
                            longSide = 1;
                        }

                        if (len03 >= len13 && len03 >= len01)
                        {
                            longSide = 2;
                        }

                        if (len01 >= len13 && len01 >= len03)
                        {
                            longSide = 3;
                        }

                        // Edge 0–3 is longest, so corners 0 and 1 trade places, bottom and top
                        // together; the new corner 0 then faces that edge, which becomes edge 1–3.
                        // Example: corners 0 (0,0), 1 (4,3) and 3 (10,0) give 0–1 = 5, 0–3 = 10
                        // and 1–3 ≈ 6.7, so longSide = 2 and (4,3) becomes corner 0.
                        if (longSide == 2)
                        {
                            double swapX = x0;
                            x0 = x1;
                            x1 = swapX;

                            double swapY = y0;
                            y0 = y1;
                            y1 = swapY;

                            double swapZ = z0;
                            z0 = z1;
                            z1 = swapZ;

                            double swapTx = tx0;
                            tx0 = tx1;
                            tx1 = swapTx;

                            double swapTy = ty0;
                            ty0 = ty1;
                            ty1 = swapTy;

                            double swapTz = tz0;
                            tz0 = tz1;
                            tz1 = swapTz;
                        }

                        // Edge 0–1 is longest, so corners 0 and 3 trade places; this moves the
                        // corner that faces that edge into slot 0, and the edge is now 1–3.
                        if (longSide == 3)
                        {
                            double swapX = x0;
                            x0 = x3;
                            x3 = swapX;

                            double swapY = y0;
                            y0 = y3;
                            y3 = swapY;

                            double swapZ = z0;
                            z0 = z3;
                            z3 = swapZ;

                            double swapTx = tx0;
                            tx0 = tx3;
                            tx3 = swapTx;

                            double swapTy = ty0;
                            ty0 = ty3;
                            ty3 = swapTy;

                            double swapTz = tz0;
                            tz0 = tz3;
                            tz3 = swapTz;
                        }

                        // u and v run from corner 1 and from corner 0 to corner 3. If their cross
                        // product is negative, corners 1 and 3 trade places (bottom and top
                        // alike), so afterwards (p3 − p1) × (p3 − p0) is not negative and every
                        // cut triangle is numbered with the same turning direction. Corner 0 stays
                        // opposite edge 1–3.
                        double ux = tx3 - tx1;
                        double uy = ty3 - ty1;

                        double vx = tx3 - tx0;
                        double vy = ty3 - ty0;

                        if (ux * vy - uy * vx < 0)
                        {
                            double swapTx = tx1;
                            tx1 = tx3;
                            tx3 = swapTx;

                            double swapTy = ty1;
                            ty1 = ty3;
                            ty3 = swapTy;

                            double swapTz = tz1;
                            tz1 = tz3;
                            tz3 = swapTz;

                            double swapX = x1;
                            x1 = x3;
                            x3 = swapX;

                            double swapY = y1;
                            y1 = y3;
                            y3 = swapY;

                            double swapZ = z1;
                            z1 = z3;
                            z3 = swapZ;
                        }

                        // The same flags are set from the renamed corners, so which slot is
                        // flagged depends on the swaps above.
                        same[1] = false;
                        same[2] = false;
                        same[3] = false;

                        sameCount = 0;

                        // refine now means "all three corners lifted" and any unlifted corner
                        // clears it. sameCount can only be 0, 1 or 2 here, because at least one
                        // corner was lifted.
                        refine = true;
                        if (tz0 == z0)
                        {
                            same[1] = true;
                            refine = false;
                            sameCount++;
                        }

                        if (tz1 == z1)
                        {
                            same[2] = true;
                            refine = false;
                            sameCount++;
                        }

                        if (tz3 == z3)
                        {
                            same[3] = true;
                            refine = false;
                            sameCount++;
                        }

                        // One corner unlifted. Only one of the three blocks below runs, and each
                        // fills the local slots with the same roles in a rotated corner order: 1
                        // and 2 are the lifted tops, 3 the unlifted corner, 4 the midpoint between
                        // 1 and 2, 5 and 6 the bottoms of 1 and 2, and 7 the unlifted corner's
                        // bottom. This is why the zone and triangle lists are identical in all
                        // three blocks.
                        if (sameCount == 1)
                        {
                            // Corner 0 unlifted: slots 1 and 2 hold corners 3 and 1, the two
                            // corners that follow 0 in the cycle 0, 3, 1.
                            if (same[1] == true)
                            {
                                // localId numbers the slots 1, 2, and so on, but the merge loop
                                // replaces these numbers with grid ids before any zone reads them.
                                localId = 0;
                                // off1 and off2 are the lifts of corners 3 and 1; they are used to
                                // rebuild those corners' bottom points from their tops.
                                off1 = tz3 - z3;
                                off2 = tz1 - z1;

                                nLocal = 0;
                                // With opt_split "true", slot 3 puts the unlifted corner at its z
                                // + hei even though its top was not lifted, while slot 7 keeps it
                                // at its own z.
                                if (opt_split == "true")
                                {
                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx3;
                                    local[nLocal].coy = ty3;
                                    local[nLocal].coz = tz3;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx1;
                                    local[nLocal].coy = ty1;
                                    local[nLocal].coz = tz1;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx0;
                                    local[nLocal].coy = ty0;
                                    // Example: corner 0 at z0 = 40 with hei = 5 gives slot 3 at
                                    // 45, while slot 7 stays at 40.
                                    local[nLocal].coz = tz0 + hei;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    // Midpoint of the top edge between corners 3 and 1, which
                                    // after renaming is the longest XY edge; it is the only new
                                    // point on the top surface.
                                    local[nLocal].cox = (tx3 + tx1) / 2;
                                    local[nLocal].coy = (ty3 + ty1) / 2;
                                    // The midpoint z is the average of the two lifted tops;
                                    // example: tops at 52 and 58 give 55.
                                    local[nLocal].coz = (tz3 + tz1) / 2;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx3;
                                    local[nLocal].coy = ty3;
                                    // tz3 − off1 equals z3, the bottom of corner 3; slot 6 does
                                    // the same for corner 1 with off2.
                                    local[nLocal].coz = tz3 - off1;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx1;
                                    local[nLocal].coy = ty1;
                                    local[nLocal].coz = tz1 - off2;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx0;
                                    local[nLocal].coy = ty0;
                                    local[nLocal].coz = tz0;

                                    // With opt_int "true", slots 8 to 11 repeat corners 3, 1 and 0
                                    // and the midpoint on the second layer.
                                    if (opt_int == "true")
                                    {
                                        nLocal++;
                                        localId++;
                                        local[nLocal] = new coor();
                                        local[nLocal].cid = localId;
                                        local[nLocal].cox = tx3;
                                        local[nLocal].coy = ty3;
                                        // Second-layer points use the bottom z plus ofst, not the
                                        // top: z3 = 40 with ofst = 2 gives 42 whatever hei is.
                                        local[nLocal].coz = z3 + ofst;

                                        nLocal++;
                                        localId++;
                                        local[nLocal] = new coor();
                                        local[nLocal].cid = localId;
                                        local[nLocal].cox = tx1;
                                        local[nLocal].coy = ty1;
                                        local[nLocal].coz = z1 + ofst;

                                        nLocal++;
                                        localId++;
                                        local[nLocal] = new coor();
                                        local[nLocal].cid = localId;
                                        local[nLocal].cox = tx0;
                                        local[nLocal].coy = ty0;
                                        local[nLocal].coz = z0 + ofst;

                                        nLocal++;
                                        localId++;
                                        local[nLocal] = new coor();
                                        local[nLocal].cid = localId;
                                        local[nLocal].cox = (tx3 + tx1) / 2;
                                        local[nLocal].coy = (ty3 + ty1) / 2;
                                        // The midpoint's second-layer z comes from
                                        // interpola_finer. It receives the midpoint's x and y, the
                                        // average of the two bottom z values plus ofst, and the
                                        // co_res points with their count.
                                        local[nLocal].coz = interpola_finer((tx3 + tx1) / 2, (ty3 + ty1) / 2, (z3 + z1) / 2 + ofst, nRes, co_res);
                                    }
                                }
                                else
                                {
                                    // Without opt_split only six slots are filled: the two lifted
                                    // tops, the unlifted corner (its top equals its bottom), the
                                    // midpoint and the two lifted corners' bottoms. The unlifted
                                    // corner therefore appears once, as slot 3.
                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx3;
                                    local[nLocal].coy = ty3;
                                    local[nLocal].coz = tz3;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx1;
                                    local[nLocal].coy = ty1;
                                    local[nLocal].coz = tz1;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx0;
                                    local[nLocal].coy = ty0;
                                    local[nLocal].coz = tz0;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = (tx3 + tx1) / 2;
                                    local[nLocal].coy = (ty3 + ty1) / 2;
                                    local[nLocal].coz = (tz3 + tz1) / 2;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx3;
                                    local[nLocal].coy = ty3;
                                    // Slots 5 and 6 are the bottoms of lifted corners 3 and 1. No
                                    // slot 7 is filled in this variant, so its zones refer only to
                                    // slots 1 to 6.
                                    local[nLocal].coz = tz3 - off1;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx1;
                                    local[nLocal].coy = ty1;
                                    local[nLocal].coz = tz1 - off2;
                                }

                                // Merges this triangle's points into grid. Each slot's cid is
                                // replaced by the id of a grid point with exactly the same x, y
                                // and z, or by a new id when there is none; this is how
                                // neighbouring triangles share corners. The search is linear, so
                                // the total cost grows with the square of the grid size.
                                for (int n = 1; n <= nLocal; n++)
                                {
                                    found = false;
                                    for (int j = 0; j < nGrid; j++)
                                    {
                                        // The comparison is exact floating-point equality, so
                                        // points are shared only when their coordinates are
                                        // bit-for-bit equal. A midpoint computed as (a + b) / 2
                                        // matches one computed as (b + a) / 2, because
                                        // floating-point addition is commutative.
                                        if (grid[j].cox == local[n].cox && grid[j].coy == local[n].coy && grid[j].coz == local[n].coz)
                                        {
                                            // A match overwrites the slot's id. The scan does not
                                            // stop, but grid never holds two equal triples, so
                                            // there is at most one match.
                                            local[n].cid = grid[j].cid;
                                            found = true;
                                        }
                                    }

                                    // New point: gridId is bumped first, so its id is its index in
                                    // grid plus 1.
                                    if (found == false)
                                    {
                                        gridId++;
                                        grid[nGrid] = new coor();
                                        grid[nGrid].cid = gridId;
                                        // The new grid point copies its coordinates from the slot
                                        // and the slot takes the new id, so the zone lines and
                                        // grid lines agree.
                                        local[n].cid = gridId;
                                        grid[nGrid].cox = local[n].cox;
                                        grid[nGrid].coy = local[n].coy;
                                        grid[nGrid].coz = local[n].coz;
                                        nGrid++;
                                    }
                                }

                                // Split cut: one tetrahedron on the three bottoms (slots 7, 5, 6)
                                // with the midpoint (slot 4), then one pyramid per lifted corner:
                                // slots 7, 6, 3, 4, 2 for the corner in slot 2, and 5, 7, 1, 4, 3
                                // for the one in slot 1. All of them go to group "finer_" + name.
                                if (opt_split == "true")
                                {
                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "T4";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    // p0 to p3 receive grid ids, not slot numbers, because the
                                    // merge loop has just replaced every slot's cid.
                                    zones[nZones].p0 = local[7].cid;
                                    zones[nZones].p1 = local[5].cid;
                                    zones[nZones].p2 = local[6].cid;
                                    zones[nZones].p3 = local[4].cid;
                                    nZones++;

                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "P5";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[7].cid;
                                    zones[nZones].p1 = local[6].cid;
                                    zones[nZones].p2 = local[3].cid;
                                    zones[nZones].p3 = local[4].cid;
                                    zones[nZones].p4 = local[2].cid;
                                    nZones++;

                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "P5";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[5].cid;
                                    zones[nZones].p1 = local[7].cid;
                                    zones[nZones].p2 = local[1].cid;
                                    zones[nZones].p3 = local[4].cid;
                                    zones[nZones].p4 = local[3].cid;
                                    nZones++;

                                    // Second-layer wedges go to group "finer_2_" + name. The first
                                    // pairs slots 4, 3 and 2 with 11, 10 and 9 on the side of the
                                    // corner in slot 2; the second pairs slots 1, 3 and 4 with 8,
                                    // 10 and 11 on the side of the corner in slot 1.
                                    if (opt_int == "true")
                                    {
                                        zoneId++;
                                        zones[nZones] = new conect();
                                        zones[nZones].nam = "W6";
                                        zones[nZones].gro1 = "finer_2_" + name;
                                        zones[nZones].gro2 = "finer_2_" + name;
                                        zones[nZones].zoid = zoneId;
                                        zones[nZones].p0 = local[4].cid;
                                        zones[nZones].p1 = local[3].cid;
                                        zones[nZones].p2 = local[11].cid;
                                        zones[nZones].p3 = local[2].cid;
                                        zones[nZones].p4 = local[10].cid;
                                        zones[nZones].p5 = local[9].cid;
                                        nZones++;

                                        zoneId++;
                                        zones[nZones] = new conect();
                                        zones[nZones].nam = "W6";
                                        zones[nZones].gro1 = "finer_2_" + name;
                                        zones[nZones].gro2 = "finer_2_" + name;
                                        zones[nZones].zoid = zoneId;
                                        zones[nZones].p0 = local[1].cid;
                                        zones[nZones].p1 = local[3].cid;
                                        zones[nZones].p2 = local[8].cid;
                                        zones[nZones].p3 = local[4].cid;
                                        zones[nZones].p4 = local[10].cid;
                                        zones[nZones].p5 = local[11].cid;
                                        nZones++;
                                    }
                                }
                                else
                                {
                                    // Unsplit cut: three tetrahedra that all include the unlifted
                                    // corner (slot 3). One stands on the two lifted bottoms and
                                    // the midpoint; each of the other two joins one lifted
                                    // corner's bottom, its top and the midpoint.
                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "T4";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[3].cid;
                                    zones[nZones].p1 = local[5].cid;
                                    zones[nZones].p2 = local[6].cid;
                                    zones[nZones].p3 = local[4].cid;
                                    nZones++;

                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "T4";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[3].cid;
                                    zones[nZones].p1 = local[5].cid;
                                    zones[nZones].p2 = local[4].cid;
                                    zones[nZones].p3 = local[1].cid;
                                    nZones++;

                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "T4";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[3].cid;
                                    zones[nZones].p1 = local[4].cid;
                                    zones[nZones].p2 = local[6].cid;
                                    zones[nZones].p3 = local[2].cid;
                                    nZones++;
                                }

                                // The triangle's top surface is written as two triangles that
                                // share the midpoint. With opt_split and opt_int both "true" they
                                // come from the ofst layer (slots 10, 9, 11 and 10, 11, 8);
                                // otherwise from slots 3, 2, 4 and 3, 4, 1, where slot 3 is the
                                // corner raised by hei under opt_split and the unlifted top
                                // without it.
                                if (opt_split == "true" && opt_int == "true")
                                {
                                    // Both triangles share slots 10 and 11, the unlifted corner
                                    // and the midpoint on the ofst layer.
                                    sw.WriteLine(local[10].cox + " " + local[10].coy + " " + local[10].coz);
                                    sw.WriteLine(local[9].cox + " " + local[9].coy + " " + local[9].coz);
                                    sw.WriteLine(local[11].cox + " " + local[11].coy + " " + local[11].coz);

                                    sw.WriteLine(local[10].cox + " " + local[10].coy + " " + local[10].coz);
                                    sw.WriteLine(local[11].cox + " " + local[11].coy + " " + local[11].coz);
                                    sw.WriteLine(local[8].cox + " " + local[8].coy + " " + local[8].coz);
                                }
                                else
                                {
                                    sw.WriteLine(local[3].cox + " " + local[3].coy + " " + local[3].coz);
                                    sw.WriteLine(local[2].cox + " " + local[2].coy + " " + local[2].coz);
                                    sw.WriteLine(local[4].cox + " " + local[4].coy + " " + local[4].coz);
                                    sw.WriteLine(local[3].cox + " " + local[3].coy + " " + local[3].coz);
                                    sw.WriteLine(local[4].cox + " " + local[4].coy + " " + local[4].coz);
                                    sw.WriteLine(local[1].cox + " " + local[1].coy + " " + local[1].coz);
                                }
                            }
                            // Corner 1 unlifted: slots 1 and 2 hold corners 0 and 3, and the
                            // midpoint lies on edge 0–3, which after renaming is not the longest
                            // edge. Every slot keeps the role it has in the corner-0 block, so the
                            // zone lists match that block.
                            if (same[2] == true)
                            {
                                localId = 0;
                                // off1 and off2 are the lifts of corners 0 and 3; they give the
                                // bottoms in slots 5 and 6.
                                off1 = tz0 - z0;
                                off2 = tz3 - z3;

                                nLocal = 0;
                                if (opt_split == "true")
                                {
                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx0;
                                    local[nLocal].coy = ty0;
                                    local[nLocal].coz = tz0;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx3;
                                    local[nLocal].coy = ty3;
                                    local[nLocal].coz = tz3;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx1;
                                    local[nLocal].coy = ty1;
                                    // Slot 3 is corner 1 raised by hei; its top equals its bottom
                                    // here, so this is its bottom z + hei.
                                    local[nLocal].coz = tz1 + hei;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = (tx0 + tx3) / 2;
                                    local[nLocal].coy = (ty0 + ty3) / 2;
                                    local[nLocal].coz = (tz3 + tz0) / 2;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx0;
                                    local[nLocal].coy = ty0;
                                    local[nLocal].coz = tz0 - off1;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx3;
                                    local[nLocal].coy = ty3;
                                    local[nLocal].coz = tz3 - off2;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx1;
                                    local[nLocal].coy = ty1;
                                    local[nLocal].coz = tz1;

                                    if (opt_int == "true")
                                    {
                                        nLocal++;
                                        localId++;
                                        local[nLocal] = new coor();
                                        local[nLocal].cid = localId;
                                        local[nLocal].cox = tx0;
                                        local[nLocal].coy = ty0;
                                        local[nLocal].coz = z0 + ofst;

                                        nLocal++;
                                        localId++;
                                        local[nLocal] = new coor();
                                        local[nLocal].cid = localId;
                                        local[nLocal].cox = tx3;
                                        local[nLocal].coy = ty3;
                                        local[nLocal].coz = z3 + ofst;

                                        nLocal++;
                                        localId++;
                                        local[nLocal] = new coor();
                                        local[nLocal].cid = localId;
                                        local[nLocal].cox = tx1;
                                        local[nLocal].coy = ty1;
                                        local[nLocal].coz = z1 + ofst;

                                        nLocal++;
                                        localId++;
                                        local[nLocal] = new coor();
                                        local[nLocal].cid = localId;
                                        local[nLocal].cox = (tx0 + tx3) / 2;
                                        local[nLocal].coy = (ty0 + ty3) / 2;
                                        // Second-layer midpoint of edge 0–3, again from
                                        // interpola_finer, with the averaged bottom z plus ofst as
                                        // third argument.
                                        local[nLocal].coz = interpola_finer((tx0 + tx3) / 2, (ty0 + ty3) / 2, (z0 + z3) / 2 + ofst, nRes, co_res);
                                    }
                                }
                                else
                                {
                                    // Unsplit slots: the tops of corners 0 and 3, the unlifted
                                    // corner 1, the midpoint, and the bottoms of 0 and 3.
                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx0;
                                    local[nLocal].coy = ty0;
                                    local[nLocal].coz = tz0;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx3;
                                    local[nLocal].coy = ty3;
                                    local[nLocal].coz = tz3;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx1;
                                    local[nLocal].coy = ty1;
                                    local[nLocal].coz = tz1;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = (tx0 + tx3) / 2;
                                    local[nLocal].coy = (ty0 + ty3) / 2;
                                    local[nLocal].coz = (tz3 + tz0) / 2;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx0;
                                    local[nLocal].coy = ty0;
                                    local[nLocal].coz = tz0 - off1;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx3;
                                    local[nLocal].coy = ty3;
                                    local[nLocal].coz = tz3 - off2;
                                }

                                // Same merge as in the corner-0 block; every slot leaves it
                                // holding a grid id.
                                for (int n = 1; n <= nLocal; n++)
                                {
                                    found = false;
                                    for (int j = 0; j < nGrid; j++)
                                    {
                                        if (grid[j].cox == local[n].cox && grid[j].coy == local[n].coy && grid[j].coz == local[n].coz)
                                        {
                                            local[n].cid = grid[j].cid;
                                            found = true;
                                        }
                                    }

                                    if (found == false)
                                    {
                                        gridId++;
                                        grid[nGrid] = new coor();
                                        grid[nGrid].cid = gridId;
                                        local[n].cid = gridId;
                                        grid[nGrid].cox = local[n].cox;
                                        grid[nGrid].coy = local[n].coy;
                                        grid[nGrid].coz = local[n].coz;
                                        nGrid++;
                                    }
                                }

                                // The zone slot numbers are the same as in the corner-0 block;
                                // only the corners behind them differ.
                                if (opt_split == "true")
                                {
                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "T4";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[7].cid;
                                    zones[nZones].p1 = local[5].cid;
                                    zones[nZones].p2 = local[6].cid;
                                    zones[nZones].p3 = local[4].cid;
                                    nZones++;

                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "P5";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[7].cid;
                                    zones[nZones].p1 = local[6].cid;
                                    zones[nZones].p2 = local[3].cid;
                                    zones[nZones].p3 = local[4].cid;
                                    zones[nZones].p4 = local[2].cid;
                                    nZones++;

                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "P5";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[5].cid;
                                    zones[nZones].p1 = local[7].cid;
                                    zones[nZones].p2 = local[1].cid;
                                    zones[nZones].p3 = local[4].cid;
                                    zones[nZones].p4 = local[3].cid;
                                    nZones++;

                                    if (opt_int == "true")
                                    {
                                        zoneId++;
                                        zones[nZones] = new conect();
                                        zones[nZones].nam = "W6";
                                        zones[nZones].gro1 = "finer_2_" + name;
                                        zones[nZones].gro2 = "finer_2_" + name;
                                        zones[nZones].zoid = zoneId;
                                        zones[nZones].p0 = local[4].cid;
                                        zones[nZones].p1 = local[3].cid;
                                        zones[nZones].p2 = local[11].cid;
                                        zones[nZones].p3 = local[2].cid;
                                        zones[nZones].p4 = local[10].cid;
                                        zones[nZones].p5 = local[9].cid;
                                        nZones++;

                                        zoneId++;
                                        zones[nZones] = new conect();
                                        zones[nZones].nam = "W6";
                                        zones[nZones].gro1 = "finer_2_" + name;
                                        zones[nZones].gro2 = "finer_2_" + name;
                                        zones[nZones].zoid = zoneId;
                                        zones[nZones].p0 = local[1].cid;
                                        zones[nZones].p1 = local[3].cid;
                                        zones[nZones].p2 = local[8].cid;
                                        zones[nZones].p3 = local[4].cid;
                                        zones[nZones].p4 = local[10].cid;
                                        zones[nZones].p5 = local[11].cid;
                                        nZones++;
                                    }
                                }
                                else
                                {
                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "T4";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[3].cid;
                                    zones[nZones].p1 = local[5].cid;
                                    zones[nZones].p2 = local[6].cid;
                                    zones[nZones].p3 = local[4].cid;
                                    nZones++;

                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "T4";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[3].cid;
                                    zones[nZones].p1 = local[5].cid;
                                    zones[nZones].p2 = local[4].cid;
                                    zones[nZones].p3 = local[1].cid;
                                    nZones++;

                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "T4";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[3].cid;
                                    zones[nZones].p1 = local[4].cid;
                                    zones[nZones].p2 = local[6].cid;
                                    zones[nZones].p3 = local[2].cid;
                                    nZones++;
                                }

                                // The output triangles follow the same slot pattern, so both share
                                // the midpoint of edge 0–3.
                                if (opt_split == "true" && opt_int == "true")
                                {
                                    sw.WriteLine(local[10].cox + " " + local[10].coy + " " + local[10].coz);
                                    sw.WriteLine(local[9].cox + " " + local[9].coy + " " + local[9].coz);
                                    sw.WriteLine(local[11].cox + " " + local[11].coy + " " + local[11].coz);

                                    sw.WriteLine(local[10].cox + " " + local[10].coy + " " + local[10].coz);
                                    sw.WriteLine(local[11].cox + " " + local[11].coy + " " + local[11].coz);
                                    sw.WriteLine(local[8].cox + " " + local[8].coy + " " + local[8].coz);
                                }
                                else
                                {
                                    sw.WriteLine(local[3].cox + " " + local[3].coy + " " + local[3].coz);
                                    sw.WriteLine(local[2].cox + " " + local[2].coy + " " + local[2].coz);
                                    sw.WriteLine(local[4].cox + " " + local[4].coy + " " + local[4].coz);
                                    sw.WriteLine(local[3].cox + " " + local[3].coy + " " + local[3].coz);
                                    sw.WriteLine(local[4].cox + " " + local[4].coy + " " + local[4].coz);
                                    sw.WriteLine(local[1].cox + " " + local[1].coy + " " + local[1].coz);
                                }
                            }
                            // Corner 3 unlifted: slots 1 and 2 hold corners 1 and 0, and the
                            // midpoint lies on edge 0–1, which completes the rotation through 0,
                            // 3, 1.
                            if (same[3] == true)
                            {
                                localId = 0;
                                // Lifts of corners 1 and 0, used for the bottoms in slots 5 and 6.
                                off1 = tz1 - z1;
                                off2 = tz0 - z0;

                                nLocal = 0;
                                if (opt_split == "true")
                                {
                                    // Slot 1 is corner 1's top and slot 2 corner 0's, so the
                                    // lifted pair is taken in the order 1, 0.
                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx1;
                                    local[nLocal].coy = ty1;
                                    local[nLocal].coz = tz1;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx0;
                                    local[nLocal].coy = ty0;
                                    local[nLocal].coz = tz0;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx3;
                                    local[nLocal].coy = ty3;
                                    local[nLocal].coz = tz3 + hei;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = (tx1 + tx0) / 2;
                                    local[nLocal].coy = (ty1 + ty0) / 2;
                                    local[nLocal].coz = (tz0 + tz1) / 2;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx1;
                                    local[nLocal].coy = ty1;
                                    local[nLocal].coz = tz1 - off1;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx0;
                                    local[nLocal].coy = ty0;
                                    local[nLocal].coz = tz0 - off2;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx3;
                                    local[nLocal].coy = ty3;
                                    local[nLocal].coz = tz3;

                                    if (opt_int == "true")
                                    {
                                        nLocal++;
                                        localId++;
                                        local[nLocal] = new coor();
                                        local[nLocal].cid = localId;
                                        local[nLocal].cox = tx1;
                                        local[nLocal].coy = ty1;
                                        local[nLocal].coz = z1 + ofst;

                                        nLocal++;
                                        localId++;
                                        local[nLocal] = new coor();
                                        local[nLocal].cid = localId;
                                        local[nLocal].cox = tx0;
                                        local[nLocal].coy = ty0;
                                        local[nLocal].coz = z0 + ofst;

                                        nLocal++;
                                        localId++;
                                        local[nLocal] = new coor();
                                        local[nLocal].cid = localId;
                                        local[nLocal].cox = tx3;
                                        local[nLocal].coy = ty3;
                                        local[nLocal].coz = z3 + ofst;

                                        nLocal++;
                                        localId++;
                                        local[nLocal] = new coor();
                                        local[nLocal].cid = localId;
                                        local[nLocal].cox = (tx0 + tx1) / 2;
                                        local[nLocal].coy = (ty0 + ty1) / 2;
                                        // Second-layer midpoint of edge 0–1, with (z0 + z1) / 2 +
                                        // ofst as the third argument.
                                        local[nLocal].coz = interpola_finer((tx0 + tx1) / 2, (ty0 + ty1) / 2, (z0 + z1) / 2 + ofst, nRes, co_res);
                                    }
                                }
                                else
                                {
                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx1;
                                    local[nLocal].coy = ty1;
                                    local[nLocal].coz = tz1;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx0;
                                    local[nLocal].coy = ty0;
                                    local[nLocal].coz = tz0;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx3;
                                    local[nLocal].coy = ty3;
                                    local[nLocal].coz = tz3;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = (tx1 + tx0) / 2;
                                    local[nLocal].coy = (ty1 + ty0) / 2;
                                    local[nLocal].coz = (tz0 + tz1) / 2;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx1;
                                    local[nLocal].coy = ty1;
                                    local[nLocal].coz = tz1 - off1;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = tx0;
                                    local[nLocal].coy = ty0;
                                    local[nLocal].coz = tz0 - off2;
                                }

                                // Merge into grid; points that a neighbouring triangle already
                                // placed on a shared edge get that triangle's ids.
                                for (int n = 1; n <= nLocal; n++)
                                {
                                    found = false;
                                    for (int j = 0; j < nGrid; j++)
                                    {
                                        if (grid[j].cox == local[n].cox && grid[j].coy == local[n].coy && grid[j].coz == local[n].coz)
                                        {
                                            local[n].cid = grid[j].cid;
                                            found = true;
                                        }
                                    }

                                    if (found == false)
                                    {
                                        gridId++;
                                        grid[nGrid] = new coor();
                                        grid[nGrid].cid = gridId;
                                        local[n].cid = gridId;
                                        grid[nGrid].cox = local[n].cox;
                                        grid[nGrid].coy = local[n].coy;
                                        grid[nGrid].coz = local[n].coz;
                                        nGrid++;
                                    }
                                }

                                if (opt_split == "true")
                                {
                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "T4";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[7].cid;
                                    zones[nZones].p1 = local[5].cid;
                                    zones[nZones].p2 = local[6].cid;
                                    zones[nZones].p3 = local[4].cid;
                                    nZones++;

                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "P5";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[7].cid;
                                    zones[nZones].p1 = local[6].cid;
                                    zones[nZones].p2 = local[3].cid;
                                    zones[nZones].p3 = local[4].cid;
                                    zones[nZones].p4 = local[2].cid;
                                    nZones++;

                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "P5";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[5].cid;
                                    zones[nZones].p1 = local[7].cid;
                                    zones[nZones].p2 = local[1].cid;
                                    zones[nZones].p3 = local[4].cid;
                                    zones[nZones].p4 = local[3].cid;
                                    nZones++;

                                    if (opt_int == "true")
                                    {
                                        zoneId++;
                                        zones[nZones] = new conect();
                                        zones[nZones].nam = "W6";
                                        zones[nZones].gro1 = "finer_2_" + name;
                                        zones[nZones].gro2 = "finer_2_" + name;
                                        zones[nZones].zoid = zoneId;
                                        zones[nZones].p0 = local[4].cid;
                                        zones[nZones].p1 = local[3].cid;
                                        zones[nZones].p2 = local[11].cid;
                                        zones[nZones].p3 = local[2].cid;
                                        zones[nZones].p4 = local[10].cid;
                                        zones[nZones].p5 = local[9].cid;
                                        nZones++;

                                        zoneId++;
                                        zones[nZones] = new conect();
                                        zones[nZones].nam = "W6";
                                        zones[nZones].gro1 = "finer_2_" + name;
                                        zones[nZones].gro2 = "finer_2_" + name;
                                        zones[nZones].zoid = zoneId;
                                        zones[nZones].p0 = local[1].cid;
                                        zones[nZones].p1 = local[3].cid;
                                        zones[nZones].p2 = local[8].cid;
                                        zones[nZones].p3 = local[4].cid;
                                        zones[nZones].p4 = local[10].cid;
                                        zones[nZones].p5 = local[11].cid;
                                        nZones++;
                                    }
                                }
                                else
                                {
                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "T4";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[3].cid;
                                    zones[nZones].p1 = local[5].cid;
                                    zones[nZones].p2 = local[6].cid;
                                    zones[nZones].p3 = local[4].cid;
                                    nZones++;

                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "T4";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[3].cid;
                                    zones[nZones].p1 = local[5].cid;
                                    zones[nZones].p2 = local[4].cid;
                                    zones[nZones].p3 = local[1].cid;
                                    nZones++;

                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "T4";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[3].cid;
                                    zones[nZones].p1 = local[4].cid;
                                    zones[nZones].p2 = local[6].cid;
                                    zones[nZones].p3 = local[2].cid;
                                    nZones++;
                                }

                                if (opt_split == "true" && opt_int == "true")
                                {
                                    sw.WriteLine(local[10].cox + " " + local[10].coy + " " + local[10].coz);
                                    sw.WriteLine(local[9].cox + " " + local[9].coy + " " + local[9].coz);
                                    sw.WriteLine(local[11].cox + " " + local[11].coy + " " + local[11].coz);

                                    sw.WriteLine(local[10].cox + " " + local[10].coy + " " + local[10].coz);
                                    sw.WriteLine(local[11].cox + " " + local[11].coy + " " + local[11].coz);
                                    sw.WriteLine(local[8].cox + " " + local[8].coy + " " + local[8].coz);
                                }
                                else
                                {
                                    sw.WriteLine(local[3].cox + " " + local[3].coy + " " + local[3].coz);
                                    sw.WriteLine(local[2].cox + " " + local[2].coy + " " + local[2].coz);
                                    sw.WriteLine(local[4].cox + " " + local[4].coy + " " + local[4].coz);
                                    sw.WriteLine(local[3].cox + " " + local[3].coy + " " + local[3].coz);
                                    sw.WriteLine(local[4].cox + " " + local[4].coy + " " + local[4].coz);
                                    sw.WriteLine(local[1].cox + " " + local[1].coy + " " + local[1].coz);
                                }
                            }
                        }
                        // Two corners unlifted, so only one corner rises. Each block fills slot 1
                        // with the lifted corner's bottom, slots 2 and 3 with the unlifted corners
                        // in rotated order, and slot 4 with the lifted top. Under opt_split, slots
                        // 5 and 6 hold the unlifted corners' bottoms; under opt_int, slots 7 to 9
                        // hold the three corners at bottom z + ofst.
                        if (sameCount == 2)
                        {
                            // Corners 0 and 1 unlifted, corner 3 lifted. These blocks read x, y
                            // and z rather than the tx, ty copies, which hold the same x and y.
                            if (same[1] == true && same[2] == true)
                            {
                                localId = 0;
                                // off1 is the lift of corner 3, so z3 + off1 rebuilds its top.
                                off1 = tz3 - z3;

                                nLocal = 0;

                                // Slot 1 is filled before the opt_split test because both variants
                                // put the lifted corner's bottom there.
                                nLocal++;
                                localId++;
                                local[nLocal] = new coor();
                                local[nLocal].cid = localId;
                                local[nLocal].cox = x3;
                                local[nLocal].coy = y3;
                                local[nLocal].coz = z3;

                                if (opt_split == "true")
                                {
                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x1;
                                    local[nLocal].coy = y1;
                                    // Under opt_split the two unlifted corners also get a point at
                                    // z + hei (slots 2 and 3), which, with the lifted top in slot
                                    // 4, gives the wedge three raised points.
                                    local[nLocal].coz = z1 + hei;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x0;
                                    local[nLocal].coy = y0;
                                    local[nLocal].coz = z0 + hei;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x3;
                                    local[nLocal].coy = y3;
                                    // z3 + off1 equals tz3, the lifted top of corner 3.
                                    local[nLocal].coz = z3 + off1;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x1;
                                    local[nLocal].coy = y1;
                                    // Slots 5 and 6 are the unlifted corners at their own height,
                                    // directly below slots 2 and 3.
                                    local[nLocal].coz = z1;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x0;
                                    local[nLocal].coy = y0;
                                    local[nLocal].coz = z0;

                                    // Second-layer corners only; no edge is split in this case, so
                                    // there is no midpoint.
                                    if (opt_int == "true")
                                    {
                                        nLocal++;
                                        localId++;
                                        local[nLocal] = new coor();
                                        local[nLocal].cid = localId;
                                        local[nLocal].cox = x3;
                                        local[nLocal].coy = y3;
                                        local[nLocal].coz = z3 + ofst;

                                        nLocal++;
                                        localId++;
                                        local[nLocal] = new coor();
                                        local[nLocal].cid = localId;
                                        local[nLocal].cox = x1;
                                        local[nLocal].coy = y1;
                                        local[nLocal].coz = z1 + ofst;

                                        nLocal++;
                                        localId++;
                                        local[nLocal] = new coor();
                                        local[nLocal].cid = localId;
                                        local[nLocal].cox = x0;
                                        local[nLocal].coy = y0;
                                        local[nLocal].coz = z0 + ofst;
                                    }
                                }
                                else
                                {
                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x1;
                                    local[nLocal].coy = y1;
                                    local[nLocal].coz = z1;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x0;
                                    local[nLocal].coy = y0;
                                    local[nLocal].coz = z0;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x3;
                                    local[nLocal].coy = y3;
                                    // Unsplit order: slots 2 and 3 are corners 1 and 0 at bottom
                                    // height, and slot 4 is the top of corner 3.
                                    local[nLocal].coz = z3 + off1;
                                }

                                for (int n = 1; n <= nLocal; n++)
                                {
                                    found = false;
                                    for (int j = 0; j < nGrid; j++)
                                    {
                                        if (grid[j].cox == local[n].cox && grid[j].coy == local[n].coy && grid[j].coz == local[n].coz)
                                        {
                                            local[n].cid = grid[j].cid;
                                            found = true;
                                        }
                                    }

                                    if (found == false)
                                    {
                                        gridId++;
                                        grid[nGrid] = new coor();
                                        grid[nGrid].cid = gridId;
                                        local[n].cid = gridId;
                                        grid[nGrid].cox = local[n].cox;
                                        grid[nGrid].coy = local[n].coy;
                                        grid[nGrid].coz = local[n].coz;
                                        nGrid++;
                                    }
                                }

                                // Split: one wedge from the three bottoms (slots 5, 1, 6) to the
                                // raised points (2, 4, 3). With opt_int a second wedge in group
                                // "finer_2_" + name joins slots 2, 4 and 3 to the ofst points 8, 7
                                // and 9.
                                if (opt_split == "true")
                                {
                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "W6";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[5].cid;
                                    zones[nZones].p1 = local[1].cid;
                                    zones[nZones].p2 = local[2].cid;
                                    zones[nZones].p3 = local[6].cid;
                                    zones[nZones].p4 = local[4].cid;
                                    zones[nZones].p5 = local[3].cid;
                                    nZones++;

                                    if (opt_int == "true")
                                    {
                                        zoneId++;
                                        zones[nZones] = new conect();
                                        zones[nZones].nam = "W6";
                                        zones[nZones].gro1 = "finer_2_" + name;
                                        zones[nZones].gro2 = "finer_2_" + name;
                                        zones[nZones].zoid = zoneId;
                                        zones[nZones].p0 = local[2].cid;
                                        zones[nZones].p1 = local[4].cid;
                                        zones[nZones].p2 = local[8].cid;
                                        zones[nZones].p3 = local[3].cid;
                                        zones[nZones].p4 = local[7].cid;
                                        zones[nZones].p5 = local[9].cid;
                                        nZones++;
                                    }
                                }
                                else
                                {
                                    // Unsplit: a single tetrahedron on the three bottoms and the
                                    // lifted top.
                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "T4";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[1].cid;
                                    zones[nZones].p1 = local[2].cid;
                                    zones[nZones].p2 = local[3].cid;
                                    zones[nZones].p3 = local[4].cid;
                                    nZones++;
                                }

                                // One output triangle: the ofst points 8, 9 and 7 under opt_split
                                // with opt_int, otherwise slots 2, 3 and 4, which are the unlifted
                                // corners (raised by hei under opt_split) and the lifted top.
                                if (opt_split == "true" && opt_int == "true")
                                {
                                    sw.WriteLine(local[8].cox + " " + local[8].coy + " " + local[8].coz);
                                    sw.WriteLine(local[9].cox + " " + local[9].coy + " " + local[9].coz);
                                    sw.WriteLine(local[7].cox + " " + local[7].coy + " " + local[7].coz);
                                }
                                else
                                {
                                    sw.WriteLine(local[2].cox + " " + local[2].coy + " " + local[2].coz);
                                    sw.WriteLine(local[3].cox + " " + local[3].coy + " " + local[3].coz);
                                    sw.WriteLine(local[4].cox + " " + local[4].coy + " " + local[4].coz);
                                }
                            }

                            // Corners 0 and 3 unlifted, corner 1 lifted; slots 2 and 3 hold
                            // corners 0 and 3, and off1 is corner 1's lift.
                            if (same[1] == true && same[3] == true)
                            {
                                localId = 0;
                                off1 = tz1 - z1;

                                nLocal = 0;

                                nLocal++;
                                localId++;
                                local[nLocal] = new coor();
                                local[nLocal].cid = localId;
                                local[nLocal].cox = x1;
                                local[nLocal].coy = y1;
                                local[nLocal].coz = z1;

                                if (opt_split == "true")
                                {
                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x0;
                                    local[nLocal].coy = y0;
                                    // Example: corners 0 and 3 at z 20 and 24 with hei = 5 give
                                    // slots 2 and 3 at 25 and 29.
                                    local[nLocal].coz = z0 + hei;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x3;
                                    local[nLocal].coy = y3;
                                    local[nLocal].coz = z3 + hei;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x1;
                                    local[nLocal].coy = y1;
                                    // z1 + off1 equals tz1, the lifted top of corner 1.
                                    local[nLocal].coz = z1 + off1;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x0;
                                    local[nLocal].coy = y0;
                                    local[nLocal].coz = z0;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x3;
                                    local[nLocal].coy = y3;
                                    local[nLocal].coz = z3;

                                    if (opt_int == "true")
                                    {
                                        nLocal++;
                                        localId++;
                                        local[nLocal] = new coor();
                                        local[nLocal].cid = localId;
                                        local[nLocal].cox = x1;
                                        local[nLocal].coy = y1;
                                        local[nLocal].coz = z1 + ofst;

                                        nLocal++;
                                        localId++;
                                        local[nLocal] = new coor();
                                        local[nLocal].cid = localId;
                                        local[nLocal].cox = x0;
                                        local[nLocal].coy = y0;
                                        local[nLocal].coz = z0 + ofst;

                                        nLocal++;
                                        localId++;
                                        local[nLocal] = new coor();
                                        local[nLocal].cid = localId;
                                        local[nLocal].cox = x3;
                                        local[nLocal].coy = y3;
                                        local[nLocal].coz = z3 + ofst;
                                    }
                                }
                                else
                                {
                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x0;
                                    local[nLocal].coy = y0;
                                    local[nLocal].coz = z0;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x3;
                                    local[nLocal].coy = y3;
                                    local[nLocal].coz = z3;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x1;
                                    local[nLocal].coy = y1;
                                    local[nLocal].coz = z1 + off1;
                                }

                                for (int n = 1; n <= nLocal; n++)
                                {
                                    found = false;
                                    for (int j = 0; j < nGrid; j++)
                                    {
                                        if (grid[j].cox == local[n].cox && grid[j].coy == local[n].coy && grid[j].coz == local[n].coz)
                                        {
                                            local[n].cid = grid[j].cid;
                                            found = true;
                                        }
                                    }

                                    if (found == false)
                                    {
                                        gridId++;
                                        grid[nGrid] = new coor();
                                        grid[nGrid].cid = gridId;
                                        local[n].cid = gridId;
                                        grid[nGrid].cox = local[n].cox;
                                        grid[nGrid].coy = local[n].coy;
                                        grid[nGrid].coz = local[n].coz;
                                        nGrid++;
                                    }
                                }

                                if (opt_split == "true")
                                {
                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "W6";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[5].cid;
                                    zones[nZones].p1 = local[1].cid;
                                    zones[nZones].p2 = local[2].cid;
                                    zones[nZones].p3 = local[6].cid;
                                    zones[nZones].p4 = local[4].cid;
                                    zones[nZones].p5 = local[3].cid;
                                    nZones++;

                                    if (opt_int == "true")
                                    {
                                        zoneId++;
                                        zones[nZones] = new conect();
                                        zones[nZones].nam = "W6";
                                        zones[nZones].gro1 = "finer_2_" + name;
                                        zones[nZones].gro2 = "finer_2_" + name;
                                        zones[nZones].zoid = zoneId;
                                        zones[nZones].p0 = local[2].cid;
                                        zones[nZones].p1 = local[4].cid;
                                        zones[nZones].p2 = local[8].cid;
                                        zones[nZones].p3 = local[3].cid;
                                        zones[nZones].p4 = local[7].cid;
                                        zones[nZones].p5 = local[9].cid;
                                        nZones++;
                                    }
                                }
                                else
                                {
                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "T4";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[1].cid;
                                    zones[nZones].p1 = local[2].cid;
                                    zones[nZones].p2 = local[3].cid;
                                    zones[nZones].p3 = local[4].cid;
                                    nZones++;
                                }

                                if (opt_split == "true" && opt_int == "true")
                                {
                                    sw.WriteLine(local[8].cox + " " + local[8].coy + " " + local[8].coz);
                                    sw.WriteLine(local[9].cox + " " + local[9].coy + " " + local[9].coz);
                                    sw.WriteLine(local[7].cox + " " + local[7].coy + " " + local[7].coz);
                                }
                                else
                                {
                                    sw.WriteLine(local[2].cox + " " + local[2].coy + " " + local[2].coz);
                                    sw.WriteLine(local[3].cox + " " + local[3].coy + " " + local[3].coz);
                                    sw.WriteLine(local[4].cox + " " + local[4].coy + " " + local[4].coz);
                                }
                            }

                            // Corners 1 and 3 unlifted, corner 0 lifted; slots 2 and 3 hold
                            // corners 3 and 1, which keeps the rotation 0, 3, 1 used in the other
                            // blocks.
                            if (same[2] == true && same[3] == true)
                            {
                                localId = 0;
                                off1 = tz0 - z0;

                                nLocal = 0;

                                nLocal++;
                                localId++;
                                local[nLocal] = new coor();
                                local[nLocal].cid = localId;
                                local[nLocal].cox = x0;
                                local[nLocal].coy = y0;
                                local[nLocal].coz = z0;

                                if (opt_split == "true")
                                {
                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x3;
                                    local[nLocal].coy = y3;
                                    local[nLocal].coz = z3 + hei;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x1;
                                    local[nLocal].coy = y1;
                                    local[nLocal].coz = z1 + hei;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x0;
                                    local[nLocal].coy = y0;
                                    // z0 + off1 equals tz0, the lifted top of corner 0.
                                    local[nLocal].coz = z0 + off1;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x3;
                                    local[nLocal].coy = y3;
                                    local[nLocal].coz = z3;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x1;
                                    local[nLocal].coy = y1;
                                    local[nLocal].coz = z1;

                                    if (opt_int == "true")
                                    {
                                        nLocal++;
                                        localId++;
                                        local[nLocal] = new coor();
                                        local[nLocal].cid = localId;
                                        local[nLocal].cox = x0;
                                        local[nLocal].coy = y0;
                                        local[nLocal].coz = z0 + ofst;

                                        nLocal++;
                                        localId++;
                                        local[nLocal] = new coor();
                                        local[nLocal].cid = localId;
                                        local[nLocal].cox = x3;
                                        local[nLocal].coy = y3;
                                        local[nLocal].coz = z3 + ofst;

                                        nLocal++;
                                        localId++;
                                        local[nLocal] = new coor();
                                        local[nLocal].cid = localId;
                                        local[nLocal].cox = x1;
                                        local[nLocal].coy = y1;
                                        local[nLocal].coz = z1 + ofst;
                                    }
                                }
                                else
                                {
                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x3;
                                    local[nLocal].coy = y3;
                                    local[nLocal].coz = z3;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x1;
                                    local[nLocal].coy = y1;
                                    local[nLocal].coz = z1;

                                    nLocal++;
                                    localId++;
                                    local[nLocal] = new coor();
                                    local[nLocal].cid = localId;
                                    local[nLocal].cox = x0;
                                    local[nLocal].coy = y0;
                                    // Unsplit: slot 4 is corner 0's lifted top, above its bottom
                                    // in slot 1.
                                    local[nLocal].coz = z0 + off1;
                                }

                                for (int n = 1; n <= nLocal; n++)
                                {
                                    found = false;
                                    for (int j = 0; j < nGrid; j++)
                                    {
                                        if (grid[j].cox == local[n].cox && grid[j].coy == local[n].coy && grid[j].coz == local[n].coz)
                                        {
                                            local[n].cid = grid[j].cid;
                                            found = true;
                                        }
                                    }

                                    if (found == false)
                                    {
                                        gridId++;
                                        grid[nGrid] = new coor();
                                        grid[nGrid].cid = gridId;
                                        local[n].cid = gridId;
                                        grid[nGrid].cox = local[n].cox;
                                        grid[nGrid].coy = local[n].coy;
                                        grid[nGrid].coz = local[n].coz;
                                        nGrid++;
                                    }
                                }

                                if (opt_split == "true")
                                {
                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "W6";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[5].cid;
                                    zones[nZones].p1 = local[1].cid;
                                    zones[nZones].p2 = local[2].cid;
                                    zones[nZones].p3 = local[6].cid;
                                    zones[nZones].p4 = local[4].cid;
                                    zones[nZones].p5 = local[3].cid;
                                    nZones++;

                                    if (opt_int == "true")
                                    {
                                        zoneId++;
                                        zones[nZones] = new conect();
                                        zones[nZones].nam = "W6";
                                        zones[nZones].gro1 = "finer_2_" + name;
                                        zones[nZones].gro2 = "finer_2_" + name;
                                        zones[nZones].zoid = zoneId;
                                        zones[nZones].p0 = local[2].cid;
                                        zones[nZones].p1 = local[4].cid;
                                        zones[nZones].p2 = local[8].cid;
                                        zones[nZones].p3 = local[3].cid;
                                        zones[nZones].p4 = local[7].cid;
                                        zones[nZones].p5 = local[9].cid;
                                        nZones++;
                                    }
                                }
                                else
                                {
                                    zoneId++;
                                    zones[nZones] = new conect();
                                    zones[nZones].nam = "T4";
                                    zones[nZones].gro1 = "finer_" + name;
                                    zones[nZones].gro2 = "finer_" + name;
                                    zones[nZones].zoid = zoneId;
                                    zones[nZones].p0 = local[1].cid;
                                    zones[nZones].p1 = local[2].cid;
                                    zones[nZones].p2 = local[3].cid;
                                    zones[nZones].p3 = local[4].cid;
                                    nZones++;
                                }

                                if (opt_split == "true" && opt_int == "true")
                                {
                                    sw.WriteLine(local[8].cox + " " + local[8].coy + " " + local[8].coz);
                                    sw.WriteLine(local[9].cox + " " + local[9].coy + " " + local[9].coz);
                                    sw.WriteLine(local[7].cox + " " + local[7].coy + " " + local[7].coz);
                                }
                                else
                                {
                                    sw.WriteLine(local[2].cox + " " + local[2].coy + " " + local[2].coz);
                                    sw.WriteLine(local[3].cox + " " + local[3].coy + " " + local[3].coz);
                                    sw.WriteLine(local[4].cox + " " + local[4].coy + " " + local[4].coz);
                                }
                            }
                        }
                        // All three corners lifted: the top is split into four triangles at its
                        // edge midpoints, and the solid below it into three corner tetrahedra and
                        // two pyramids.
                        if (refine == true)
                        {
                            localId = 0;

                            nLocal = 0;

                            // Slots 1 to 3 are the bottoms of corners 0, 1 and 3, slots 4 to 6
                            // their tops, and 7, 8 and 9 the top midpoints of edges 0–1, 1–3 and
                            // 0–3.
                            nLocal++;
                            localId++;
                            local[nLocal] = new coor();
                            local[nLocal].cid = localId;
                            local[nLocal].cox = x0;
                            local[nLocal].coy = y0;
                            local[nLocal].coz = z0;

                            nLocal++;
                            localId++;
                            local[nLocal] = new coor();
                            local[nLocal].cid = localId;
                            local[nLocal].cox = x1;
                            local[nLocal].coy = y1;
                            local[nLocal].coz = z1;

                            nLocal++;
                            localId++;
                            local[nLocal] = new coor();
                            local[nLocal].cid = localId;
                            local[nLocal].cox = x3;
                            local[nLocal].coy = y3;
                            local[nLocal].coz = z3;

                            nLocal++;
                            localId++;
                            local[nLocal] = new coor();
                            local[nLocal].cid = localId;
                            local[nLocal].cox = tx0;
                            local[nLocal].coy = ty0;
                            // Tops follow in the same corner order, so slot k + 3 is the top of
                            // the corner whose bottom is slot k.
                            local[nLocal].coz = tz0;

                            nLocal++;
                            localId++;
                            local[nLocal] = new coor();
                            local[nLocal].cid = localId;
                            local[nLocal].cox = tx1;
                            local[nLocal].coy = ty1;
                            local[nLocal].coz = tz1;

                            nLocal++;
                            localId++;
                            local[nLocal] = new coor();
                            local[nLocal].cid = localId;
                            local[nLocal].cox = tx3;
                            local[nLocal].coy = ty3;
                            local[nLocal].coz = tz3;

                            // The midpoints are taken on the tops, so their z is the average of
                            // two lifted heights; example: tops at 12 and 18 give a midpoint at
                            // 15.
                            nLocal++;
                            localId++;
                            local[nLocal] = new coor();
                            local[nLocal].cid = localId;
                            local[nLocal].cox = (tx0 + tx1) / 2;
                            local[nLocal].coy = (ty0 + ty1) / 2;
                            local[nLocal].coz = (tz0 + tz1) / 2;

                            nLocal++;
                            localId++;
                            local[nLocal] = new coor();
                            local[nLocal].cid = localId;
                            local[nLocal].cox = (tx1 + tx3) / 2;
                            local[nLocal].coy = (ty1 + ty3) / 2;
                            local[nLocal].coz = (tz1 + tz3) / 2;

                            nLocal++;
                            localId++;
                            local[nLocal] = new coor();
                            local[nLocal].cid = localId;
                            local[nLocal].cox = (tx0 + tx3) / 2;
                            local[nLocal].coy = (ty0 + ty3) / 2;
                            local[nLocal].coz = (tz0 + tz3) / 2;

                            // opt_int adds the corners at bottom z + ofst (slots 10 to 12) and the
                            // three edge midpoints on that layer (slots 13 to 15), whose z comes
                            // from interpola_finer.
                            if (opt_int == "true")
                            {
                                nLocal++;
                                localId++;
                                local[nLocal] = new coor();
                                local[nLocal].cid = localId;
                                local[nLocal].cox = tx0;
                                local[nLocal].coy = ty0;
                                local[nLocal].coz = z0 + ofst;

                                nLocal++;
                                localId++;
                                local[nLocal] = new coor();
                                local[nLocal].cid = localId;
                                local[nLocal].cox = tx1;
                                local[nLocal].coy = ty1;
                                local[nLocal].coz = z1 + ofst;

                                nLocal++;
                                localId++;
                                local[nLocal] = new coor();
                                local[nLocal].cid = localId;
                                local[nLocal].cox = tx3;
                                local[nLocal].coy = ty3;
                                local[nLocal].coz = z3 + ofst;

                                nLocal++;
                                localId++;
                                local[nLocal] = new coor();
                                local[nLocal].cid = localId;
                                local[nLocal].cox = (tx0 + tx1) / 2;
                                local[nLocal].coy = (ty0 + ty1) / 2;
                                // Example: bottoms z0 = 10 and z1 = 14 with ofst = 3 pass 15 to
                                // interpola_finer as the third argument.
                                local[nLocal].coz = interpola_finer((tx0 + tx1) / 2, (ty0 + ty1) / 2, (z0 + z1) / 2 + ofst, nRes, co_res);

                                nLocal++;
                                localId++;
                                local[nLocal] = new coor();
                                local[nLocal].cid = localId;
                                local[nLocal].cox = (tx1 + tx3) / 2;
                                local[nLocal].coy = (ty1 + ty3) / 2;
                                local[nLocal].coz = interpola_finer((tx1 + tx3) / 2, (ty1 + ty3) / 2, (z1 + z3) / 2 + ofst, nRes, co_res);

                                nLocal++;
                                localId++;
                                local[nLocal] = new coor();
                                local[nLocal].cid = localId;
                                local[nLocal].cox = (tx0 + tx3) / 2;
                                local[nLocal].coy = (ty0 + ty3) / 2;
                                local[nLocal].coz = interpola_finer((tx0 + tx3) / 2, (ty0 + ty3) / 2, (z0 + z3) / 2 + ofst, nRes, co_res);
                            }

                            // Merge into grid; with all corners lifted, up to fifteen slots are
                            // checked against every grid point.
                            for (int n = 1; n <= nLocal; n++)
                            {
                                found = false;
                                for (int j = 0; j < nGrid; j++)
                                {
                                    if (grid[j].cox == local[n].cox && grid[j].coy == local[n].coy && grid[j].coz == local[n].coz)
                                    {
                                        local[n].cid = grid[j].cid;
                                        found = true;
                                    }
                                }

                                if (found == false)
                                {
                                    gridId++;
                                    grid[nGrid] = new coor();
                                    grid[nGrid].cid = gridId;
                                    local[n].cid = gridId;
                                    grid[nGrid].cox = local[n].cox;
                                    grid[nGrid].coy = local[n].coy;
                                    grid[nGrid].coz = local[n].coz;
                                    nGrid++;
                                }
                            }

                            // Each corner gets a tetrahedron from its bottom to its top and the
                            // two top midpoints beside it: slots 1, 9, 7, 4 for corner 0; 2, 7, 8,
                            // 5 for corner 1; and 3, 8, 9, 6 for corner 3.
                            zoneId++;
                            zones[nZones] = new conect();
                            zones[nZones].nam = "T4";
                            zones[nZones].gro1 = "finer_" + name;
                            zones[nZones].gro2 = "finer_" + name;
                            zones[nZones].zoid = zoneId;
                            zones[nZones].p0 = local[1].cid;
                            zones[nZones].p1 = local[9].cid;
                            zones[nZones].p2 = local[7].cid;
                            zones[nZones].p3 = local[4].cid;
                            nZones++;

                            zoneId++;
                            zones[nZones] = new conect();
                            zones[nZones].nam = "T4";
                            zones[nZones].gro1 = "finer_" + name;
                            zones[nZones].gro2 = "finer_" + name;
                            zones[nZones].zoid = zoneId;
                            zones[nZones].p0 = local[2].cid;
                            zones[nZones].p1 = local[7].cid;
                            zones[nZones].p2 = local[8].cid;
                            zones[nZones].p3 = local[5].cid;
                            nZones++;

                            zoneId++;
                            zones[nZones] = new conect();
                            zones[nZones].nam = "T4";
                            zones[nZones].gro1 = "finer_" + name;
                            zones[nZones].gro2 = "finer_" + name;
                            zones[nZones].zoid = zoneId;
                            zones[nZones].p0 = local[3].cid;
                            zones[nZones].p1 = local[8].cid;
                            zones[nZones].p2 = local[9].cid;
                            zones[nZones].p3 = local[6].cid;
                            nZones++;

                            // The two pyramids use only bottoms and midpoints: slots 2, 3, 7, 1, 9
                            // use all three bottoms with midpoints 7 and 9, and slots 3, 2, 9, 8,
                            // 7 use bottoms 3 and 2 with all three midpoints.
                            zoneId++;
                            zones[nZones] = new conect();
                            zones[nZones].nam = "P5";
                            zones[nZones].gro1 = "finer_" + name;
                            zones[nZones].gro2 = "finer_" + name;
                            zones[nZones].zoid = zoneId;
                            zones[nZones].p0 = local[2].cid;
                            zones[nZones].p1 = local[3].cid;
                            zones[nZones].p2 = local[7].cid;
                            zones[nZones].p3 = local[1].cid;
                            zones[nZones].p4 = local[9].cid;
                            nZones++;

                            zoneId++;
                            zones[nZones] = new conect();
                            zones[nZones].nam = "P5";
                            zones[nZones].gro1 = "finer_" + name;
                            zones[nZones].gro2 = "finer_" + name;
                            zones[nZones].zoid = zoneId;
                            zones[nZones].p0 = local[3].cid;
                            zones[nZones].p1 = local[2].cid;
                            zones[nZones].p2 = local[9].cid;
                            zones[nZones].p3 = local[8].cid;
                            zones[nZones].p4 = local[7].cid;
                            nZones++;

                            // Four second-layer wedges, one per top sub-triangle. Each pairs a top
                            // point with its ofst copy: 4 with 10, 5 with 11, 6 with 12, 7 with
                            // 13, 8 with 14 and 9 with 15.
                            if (opt_int == "true")
                            {
                                zoneId++;
                                zones[nZones] = new conect();
                                zones[nZones].nam = "W6";
                                zones[nZones].gro1 = "finer_2_" + name;
                                zones[nZones].gro2 = "finer_2_" + name;
                                zones[nZones].zoid = zoneId;
                                zones[nZones].p0 = local[9].cid;
                                zones[nZones].p1 = local[4].cid;
                                zones[nZones].p2 = local[15].cid;
                                zones[nZones].p3 = local[7].cid;
                                zones[nZones].p4 = local[10].cid;
                                zones[nZones].p5 = local[13].cid;
                                nZones++;

                                zoneId++;
                                zones[nZones] = new conect();
                                zones[nZones].nam = "W6";
                                zones[nZones].gro1 = "finer_2_" + name;
                                zones[nZones].gro2 = "finer_2_" + name;
                                zones[nZones].zoid = zoneId;
                                zones[nZones].p0 = local[6].cid;
                                zones[nZones].p1 = local[9].cid;
                                zones[nZones].p2 = local[12].cid;
                                zones[nZones].p3 = local[8].cid;
                                zones[nZones].p4 = local[15].cid;
                                zones[nZones].p5 = local[14].cid;
                                nZones++;

                                zoneId++;
                                zones[nZones] = new conect();
                                zones[nZones].nam = "W6";
                                zones[nZones].gro1 = "finer_2_" + name;
                                zones[nZones].gro2 = "finer_2_" + name;
                                zones[nZones].zoid = zoneId;
                                zones[nZones].p0 = local[8].cid;
                                zones[nZones].p1 = local[7].cid;
                                zones[nZones].p2 = local[14].cid;
                                zones[nZones].p3 = local[5].cid;
                                zones[nZones].p4 = local[13].cid;
                                zones[nZones].p5 = local[11].cid;
                                nZones++;

                                zoneId++;
                                zones[nZones] = new conect();
                                zones[nZones].nam = "W6";
                                zones[nZones].gro1 = "finer_2_" + name;
                                zones[nZones].gro2 = "finer_2_" + name;
                                zones[nZones].zoid = zoneId;
                                zones[nZones].p0 = local[7].cid;
                                zones[nZones].p1 = local[8].cid;
                                zones[nZones].p2 = local[13].cid;
                                zones[nZones].p3 = local[9].cid;
                                zones[nZones].p4 = local[14].cid;
                                zones[nZones].p5 = local[15].cid;
                                nZones++;
                            }

                            // Four output triangles per fully lifted triangle: corner 3's, corner
                            // 0's, the central one made of the three midpoints, and corner 1's.
                            // With opt_int they are taken from the ofst layer using the same
                            // pattern.
                            if (opt_int == "true")
                            {
                                sw.WriteLine(local[12].cox + " " + local[12].coy + " " + local[12].coz);
                                sw.WriteLine(local[15].cox + " " + local[15].coy + " " + local[15].coz);
                                sw.WriteLine(local[14].cox + " " + local[14].coy + " " + local[14].coz);

                                sw.WriteLine(local[15].cox + " " + local[15].coy + " " + local[15].coz);
                                sw.WriteLine(local[10].cox + " " + local[10].coy + " " + local[10].coz);
                                sw.WriteLine(local[13].cox + " " + local[13].coy + " " + local[13].coz);

                                sw.WriteLine(local[15].cox + " " + local[15].coy + " " + local[15].coz);
                                sw.WriteLine(local[13].cox + " " + local[13].coy + " " + local[13].coz);
                                sw.WriteLine(local[14].cox + " " + local[14].coy + " " + local[14].coz);

                                sw.WriteLine(local[13].cox + " " + local[13].coy + " " + local[13].coz);
                                sw.WriteLine(local[11].cox + " " + local[11].coy + " " + local[11].coz);
                                sw.WriteLine(local[14].cox + " " + local[14].coy + " " + local[14].coz);
                            }
                            else
                            {
                                // On the lifted top the four triangles are slots 6, 9, 8 at corner
                                // 3; 9, 4, 7 at corner 0; 9, 7, 8 in the centre; and 8, 7, 5 at
                                // corner 1.
                                sw.WriteLine(local[6].cox + " " + local[6].coy + " " + local[6].coz);
                                sw.WriteLine(local[9].cox + " " + local[9].coy + " " + local[9].coz);
                                sw.WriteLine(local[8].cox + " " + local[8].coy + " " + local[8].coz);

                                sw.WriteLine(local[9].cox + " " + local[9].coy + " " + local[9].coz);
                                sw.WriteLine(local[4].cox + " " + local[4].coy + " " + local[4].coz);
                                sw.WriteLine(local[7].cox + " " + local[7].coy + " " + local[7].coz);

                                sw.WriteLine(local[9].cox + " " + local[9].coy + " " + local[9].coz);
                                sw.WriteLine(local[7].cox + " " + local[7].coy + " " + local[7].coz);
                                sw.WriteLine(local[8].cox + " " + local[8].coy + " " + local[8].coz);

                                sw.WriteLine(local[8].cox + " " + local[8].coy + " " + local[8].coz);
                                sw.WriteLine(local[7].cox + " " + local[7].coy + " " + local[7].coz);
                                sw.WriteLine(local[5].cox + " " + local[5].coy + " " + local[5].coz);
                            }
                        }
                    }
                    else if (opt_split == "true")
                    {
                        // Same longest-edge and winding renaming as in the lifted branch. It
                        // changes only the locals, so top[i] keeps its stored order for the output
                        // below.
                        len01 = Math.Pow(Math.Pow(x0 - x1, 2) + Math.Pow(y0 - y1, 2), 0.5);

                        len03 = Math.Pow(Math.Pow(x0 - x3, 2) + Math.Pow(y0 - y3, 2), 0.5);

                        len13 = Math.Pow(Math.Pow(x3 - x1, 2) + Math.Pow(y3 - y1, 2), 0.5);

                        if (len13 >= len03 && len13 >= len01)
                        {
                            longSide = 1;
                        }

                        if (len03 >= len13 && len03 >= len01)
                        {
                            longSide = 2;
                        }

                        if (len01 >= len13 && len01 >= len03)
                        {
                            longSide = 3;
                        }

                        if (longSide == 2)
                        {
                            double swapX = x0;
                            x0 = x1;
                            x1 = swapX;

                            double swapY = y0;
                            y0 = y1;
                            y1 = swapY;

                            double swapZ = z0;
                            z0 = z1;
                            z1 = swapZ;

                            double swapTx = tx0;
                            tx0 = tx1;
                            tx1 = swapTx;

                            double swapTy = ty0;
                            ty0 = ty1;
                            ty1 = swapTy;

                            double swapTz = tz0;
                            tz0 = tz1;
                            tz1 = swapTz;
                        }

                        if (longSide == 3)
                        {
                            double swapX = x0;
                            x0 = x3;
                            x3 = swapX;

                            double swapY = y0;
                            y0 = y3;
                            y3 = swapY;

                            double swapZ = z0;
                            z0 = z3;
                            z3 = swapZ;

                            double swapTx = tx0;
                            tx0 = tx3;
                            tx3 = swapTx;

                            double swapTy = ty0;
                            ty0 = ty3;
                            ty3 = swapTy;

                            double swapTz = tz0;
                            tz0 = tz3;
                            tz3 = swapTz;
                        }

                        double ux = tx3 - tx1;
                        double uy = ty3 - ty1;

                        double vx = tx3 - tx0;
                        double vy = ty3 - ty0;

                        if (ux * vy - uy * vx < 0)
                        {
                            double swapTx = tx1;
                            tx1 = tx3;
                            tx3 = swapTx;

                            double swapTy = ty1;
                            ty1 = ty3;
                            ty3 = swapTy;

                            double swapTz = tz1;
                            tz1 = tz3;
                            tz3 = swapTz;

                            double swapX = x1;
                            x1 = x3;
                            x3 = swapX;

                            double swapY = y1;
                            y1 = y3;
                            y3 = swapY;

                            double swapZ = z1;
                            z1 = z3;
                            z3 = swapZ;
                        }

                        // Slot 1 is corner 0's bottom, slots 2 to 4 are corners 3, 1 and 0 at z +
                        // hei, and slots 5 and 6 are the bottoms of 3 and 1; opt_int adds corners
                        // 0, 3 and 1 at z + ofst in slots 7 to 9.
                        localId = 0;
                        nLocal = 0;

                        nLocal++;
                        localId++;
                        local[nLocal] = new coor();
                        local[nLocal].cid = localId;
                        local[nLocal].cox = x0;
                        local[nLocal].coy = y0;
                        local[nLocal].coz = z0;

                        nLocal++;
                        localId++;
                        local[nLocal] = new coor();
                        local[nLocal].cid = localId;
                        local[nLocal].cox = x3;
                        local[nLocal].coy = y3;
                        // Example: hei = 5 lifts corner 3 from z 30 to 35 in slot 2, while slot 5
                        // keeps 30.
                        local[nLocal].coz = z3 + hei;

                        nLocal++;
                        localId++;
                        local[nLocal] = new coor();
                        local[nLocal].cid = localId;
                        local[nLocal].cox = x1;
                        local[nLocal].coy = y1;
                        local[nLocal].coz = z1 + hei;

                        nLocal++;
                        localId++;
                        local[nLocal] = new coor();
                        local[nLocal].cid = localId;
                        local[nLocal].cox = x0;
                        local[nLocal].coy = y0;
                        local[nLocal].coz = z0 + hei;

                        nLocal++;
                        localId++;
                        local[nLocal] = new coor();
                        local[nLocal].cid = localId;
                        local[nLocal].cox = x3;
                        local[nLocal].coy = y3;
                        local[nLocal].coz = z3;

                        nLocal++;
                        localId++;
                        local[nLocal] = new coor();
                        local[nLocal].cid = localId;
                        local[nLocal].cox = x1;
                        local[nLocal].coy = y1;
                        local[nLocal].coz = z1;

                        if (opt_int == "true")
                        {
                            nLocal++;
                            localId++;
                            local[nLocal] = new coor();
                            local[nLocal].cid = localId;
                            local[nLocal].cox = x0;
                            local[nLocal].coy = y0;
                            local[nLocal].coz = z0 + ofst;

                            nLocal++;
                            localId++;
                            local[nLocal] = new coor();
                            local[nLocal].cid = localId;
                            local[nLocal].cox = x3;
                            local[nLocal].coy = y3;
                            local[nLocal].coz = z3 + ofst;

                            nLocal++;
                            localId++;
                            local[nLocal] = new coor();
                            local[nLocal].cid = localId;
                            local[nLocal].cox = x1;
                            local[nLocal].coy = y1;
                            local[nLocal].coz = z1 + ofst;
                        }

                        // Merge into grid. Corners here often match bottoms placed by neighbouring
                        // lifted triangles, since both use the unshifted bottom coordinates.
                        for (int n = 1; n <= nLocal; n++)
                        {
                            found = false;
                            for (int j = 0; j < nGrid; j++)
                            {
                                if (grid[j].cox == local[n].cox && grid[j].coy == local[n].coy && grid[j].coz == local[n].coz)
                                {
                                    local[n].cid = grid[j].cid;
                                    found = true;
                                }
                            }

                            if (found == false)
                            {
                                gridId++;
                                grid[nGrid] = new coor();
                                grid[nGrid].cid = gridId;
                                local[n].cid = gridId;
                                grid[nGrid].cox = local[n].cox;
                                grid[nGrid].coy = local[n].coy;
                                grid[nGrid].coz = local[n].coz;
                                nGrid++;
                            }
                        }

                        // Wedge from the bottoms (slots 1, 6, 5) to the raised points (4, 3, 2);
                        // the second-layer wedge joins 4, 3 and 2 to the ofst points 7, 9 and 8.
                        zoneId++;
                        zones[nZones] = new conect();
                        zones[nZones].nam = "W6";
                        zones[nZones].gro1 = "finer_" + name;
                        zones[nZones].gro2 = "finer_" + name;
                        zones[nZones].zoid = zoneId;
                        zones[nZones].p0 = local[1].cid;
                        zones[nZones].p1 = local[6].cid;
                        zones[nZones].p2 = local[4].cid;
                        zones[nZones].p3 = local[5].cid;
                        zones[nZones].p4 = local[3].cid;
                        zones[nZones].p5 = local[2].cid;
                        nZones++;

                        if (opt_int == "true")
                        {
                            zoneId++;
                            zones[nZones] = new conect();
                            zones[nZones].nam = "W6";
                            zones[nZones].gro1 = "finer_2_" + name;
                            zones[nZones].gro2 = "finer_2_" + name;
                            zones[nZones].zoid = zoneId;
                            zones[nZones].p0 = local[4].cid;
                            zones[nZones].p1 = local[3].cid;
                            zones[nZones].p2 = local[7].cid;
                            zones[nZones].p3 = local[2].cid;
                            zones[nZones].p4 = local[9].cid;
                            zones[nZones].p5 = local[8].cid;
                            nZones++;
                        }

                        // With opt2 "true" each corner of the stored top is shifted by ofst only
                        // while that keeps it at or below melev; otherwise it is written at its
                        // stored z. Example: with melev 100 and ofst 2, z 97 is written as 99, and
                        // z 99 stays 99 because 101 > 100.
                        if (opt2 == "true")
                        {
                            if (top[i].p0.coz + ofst > melev)
                            {
                                sw.WriteLine(top[i].p0.cox + " " + top[i].p0.coy + " " + top[i].p0.coz);
                            }
                            else
                            {
                                sw.WriteLine(top[i].p0.cox + " " + top[i].p0.coy + " " + (top[i].p0.coz + ofst));
                            }

                            if (top[i].p1.coz + ofst > melev)
                            {
                                sw.WriteLine(top[i].p1.cox + " " + top[i].p1.coy + " " + top[i].p1.coz);
                            }
                            else
                            {
                                sw.WriteLine(top[i].p1.cox + " " + top[i].p1.coy + " " + (top[i].p1.coz + ofst));
                            }

                            if (top[i].p3.coz + ofst > melev)
                            {
                                sw.WriteLine(top[i].p3.cox + " " + top[i].p3.coy + " " + top[i].p3.coz);
                            }
                            else
                            {
                                sw.WriteLine(top[i].p3.cox + " " + top[i].p3.coy + " " + (top[i].p3.coz + ofst));
                            }
                        }
                        else
                        {
                            // Without opt2, every corner is shifted by ofst.
                            sw.WriteLine(top[i].p0.cox + " " + top[i].p0.coy + " " + (top[i].p0.coz + ofst));
                            sw.WriteLine(top[i].p1.cox + " " + top[i].p1.coy + " " + (top[i].p1.coz + ofst));
                            sw.WriteLine(top[i].p3.cox + " " + top[i].p3.coy + " " + (top[i].p3.coz + ofst));
                        }
                    }
                    else
                    {
                        // Neither lifted nor split: the stored top triangle is copied unchanged,
                        // and no zones or grid points are added.
                        sw.WriteLine(top[i].p0.cox + " " + top[i].p0.coy + " " + top[i].p0.coz);
                        sw.WriteLine(top[i].p1.cox + " " + top[i].p1.coy + " " + top[i].p1.coz);
                        sw.WriteLine(top[i].p3.cox + " " + top[i].p3.coy + " " + top[i].p3.coz);
                    }
                }
            }

            // Grid file: all merged points as "G id, x, y, z" lines, then all zones as "Z" lines
            // whose number of point ids depends on the type, then one group listing.
            // File.CreateText replaces an earlier file.
            using (StreamWriter sw = File.CreateText(dir + "\\finer_" + name + "_Grid.FLAC3D"))
            {
                for (int i = 0; i < nGrid; i++)
                {
                    // Numbers are turned into text by string concatenation, which uses the current
                    // culture's format.
                    sw.WriteLine("G " + grid[i].cid + ", " + grid[i].cox + ", " + grid[i].coy + ", " + grid[i].coz);
                }
                // T4 zones list four point ids, P5 five and W6 six; only these three names are
                // ever assigned above.
                for (int i = 0; i < nZones; i++)
                {
                    if (zones[i].nam == "T4")
                    {
                        // Line form: "Z T4 id, a, b, c, d", with comma-separated grid ids.
                        sw.WriteLine("Z " + zones[i].nam + " " + zones[i].zoid + ", " + zones[i].p0 + ", " + zones[i].p1 + ", " + zones[i].p2 + ", " + zones[i].p3);
                    }

                    if (zones[i].nam == "P5")
                    {
                        sw.WriteLine("Z " + zones[i].nam + " " + zones[i].zoid + ", " + zones[i].p0 + ", " + zones[i].p1 + ", " + zones[i].p2 + ", " + zones[i].p3 + ", " + zones[i].p4);
                    }

                    if (zones[i].nam == "W6")
                    {
                        sw.WriteLine("Z " + zones[i].nam + " " + zones[i].zoid + ", " + zones[i].p0 + ", " + zones[i].p1 + ", " + zones[i].p2 + ", " + zones[i].p3 + ", " + zones[i].p4 + ", " + zones[i].p5);
                    }
                }

                // A single ZGROUP header takes its name from the first zone's gro1, which is
                // "finer_" + name, because every block creates its "finer_" zones before any
                // "finer_2_" zone. Every zone id follows this one header, whatever its own gro1.
                if (nZones > 0)
                {
                    sw.WriteLine("ZGROUP '" + zones[0].gro1 + "' slot 1");
                }
                // Ids are written 15 per line. Trace: groupCount reaches 15 after 15 ids; at the
                // 16th, (15 + 1) % 16 is 0, so the line is written and groupCount goes to 16 and
                // then to 17 as that id starts a new line, which is flushed when groupCount
                // reaches 31.
                groupCount = 0;
                groupLine = "";
                for (int i = 0; i < nZones; i++)
                {
                    if ((groupCount + 1) % 16 == 0)
                    {
                        sw.WriteLine(groupLine);
                        groupLine = "";
                        groupCount++;
                    }
                    groupCount++;
                    groupLine = groupLine + zones[i].zoid + " ";
                }

                // The last, partly filled line is written after the loop; with no zones this is an
                // empty line with no header before it.
                sw.WriteLine(groupLine);
            }

            // .dat script with two commands: an import of the grid file and a merge command with a
            // tolerance.
            using (StreamWriter sw2 = File.CreateText(dir + "\\finer_" + name + ".dat"))
            {
                // flcopt 1 selects the impgrid and gen merge forms; any other value selects the
                // zone import and zone gridpoint merge forms.
                if (flcopt == 1)
                {
                    // The grid file is named without the dir part, as a quoted relative name.
                    sw2.WriteLine("impgrid \"finer_" + name + "_Grid.FLAC3D\"");
                }
                else
                {
                    sw2.WriteLine("zone import \"finer_" + name + "_Grid.FLAC3D\"");
                }
                if (flcopt == 1)
                {
                    // The tolerance is ofst / 50; example: ofst = 2 gives 0.04, and ofst = 0 gives
                    // 0.
                    sw2.WriteLine("gen merge " + (ofst / 50));
                }
                else
                {
                    sw2.WriteLine("zone gridpoint merge tolerance-absolute " + (ofst / 50));
                }
            }
        }
    }
}
