/*
 * Raises the part of a triangulated surface that lies inside a plan polygon and meshes the added
 * volume. Triangles are read from a .gmm file as point triples. Vertices on or inside the polygon
 * rise by a per-triangle amount, and with attach "false" the copies of each shared inside point
 * are then averaged. A second pass pairs each raised triangle with its original: those with no
 * rise above mcut are written as stored, and the rest are rebuilt and filled beneath with four-
 * and five-point zones over one list of unique grid points. Grid and script files are written only
 * for attach "false".
 */
using System;
using System.IO;

namespace GM_330
{
    internal partial class Program
    {
        /// <summary>
        /// Reads the surface from mesh + ".gmm" and uses the first n_li_cor_in entries of li_cor_in
        /// as polygon vertices. Results go into dir under name. opt "true" snaps the polygon onto
        /// mesh points, and opt2 "true" caps raised heights at melev. mcut is the rise a vertex
        /// must exceed to count as raised, and flcopt chooses the command style of the script.
        /// String options match only their exact lowercase text, so an attach value other than
        /// "true" or "false" skips both the smoothing and the reset to the original surface.
        /// </summary>
        public void hor_finer_mesh(string mesh, string dir, string name, coor[] li_cor_in, int n_li_cor_in, string opt, string opt2, double melev, int flcopt, double mcut, string attach)
        {
            int sign, zoneId, localId, gridId, sameCount;
            int longSide = 0;
            int n;
            int k;
            int groupCount;
            int nPoints = 0;
            int nBottom, nTop, nZones, nLocal, nGrid;
            // high holds which vertex of the current triangle is highest: 1, 2 or 3 for the points
            // named 0, 1 and 3. Its value carries over from one triangle to the next.
            int high = 0;
            int count0, count1, count3;
            double dist, tx0, ty0, tz0, tx1, ty1, tz1, tx3, ty3, tz3, x0, y0, z0, x1, y1, z1, x3, y3, z3, avg0, avg1, avg3, raise, hdiff1, hdiff2;
            double spacing;
            // Both drops start at zero only so they are assigned. Every triangle sets high and
            // then overwrites both before they are read.
            hdiff1 = 0;
            hdiff2 = 0;
            string line;
            double dx0, dy0, dx1, dy1, len13, len03, len01, uy, vx, vy, off1, off2, slope, px, py, angle;
            bool refine, inside, found;
            // Indexed 1 to 3 for vertices 0, 1 and 3. Entry 0 is never read.
            bool[] same = new bool[4];

            // Fixed-capacity work arrays. bottom keeps each triangle as read and top keeps its
            // raised copy at the same index. points holds the raw file points, zones the volume
            // elements, grid the unique output points, and local the few points built for one
            // triangle. Input beyond 3,000,000 points, triangles or grid points would index past
            // the end.
            Cor_tr[] bottom = new Cor_tr[3000000];
            Cor_tr[] top = new Cor_tr[3000000];
            conect[] zones = new conect[3000000];
            coor[] points = new coor[3000000];
            // Holds one nearest-point record per polygon vertex, so opt "true" needs n_li_cor_in
            // to be at most 22.
            coor_er[] nearest = new coor_er[22];
            coor[] local = new coor[3000000];
            coor[] grid = new coor[3000000];

            nBottom = 0;
            nTop = 0;
            nZones = 0;
            nGrid = 0;

            // The whole file is read at once. Each line is one point, and each three consecutive
            // lines form one triangle.
            string[] li_cor1 = File.ReadAllLines(mesh + ".gmm");

            for (n = 0; n < li_cor1.Length; n++)
            {
                points[nPoints] = new coor();
                points[nPoints].cox = Convert.ToDouble(li_cor1[n].Split(' ')[0]);
                points[nPoints].coy = Convert.ToDouble(li_cor1[n].Split(' ')[1]);
                points[nPoints].coz = Convert.ToDouble(li_cor1[n].Split(' ')[2]);
                nPoints++;
            }

            // The grid spacing is taken from the first two points, which are treated as lying on
            // one grid line. Equal x gives their y gap, otherwise their x gap is used: for (0,0)
            // and (0,5) the spacing is 5. It scales the raise below and the merge tolerance
            // written at the end.
            if (points[0].cox == points[1].cox)
            {
                spacing = Math.Abs(points[0].coy - points[1].coy);
            }
            else
            {
                spacing = Math.Abs(points[0].cox - points[1].cox);
            }

            // With opt "true" each polygon vertex is moved to the mesh point closest to it in
            // plan. The vertical-edge test below compares x exactly, so snapped vertices can match
            // mesh points there.
            if (opt == "true")
            {
                for (n = 0; n < n_li_cor_in; n++)
                {
                    nearest[n] = new coor_er();
                    // 1e10 is the starting best distance, and any mesh point closer than that
                    // replaces it.
                    nearest[n].bet = 1e10;
                }
                // Brute force over every point for each polygon vertex. Only a strictly smaller
                // distance replaces the stored one, so the first point found at the smallest
                // distance wins.
                for (k = 0; k < nPoints; k++)
                {
                    for (n = 0; n < n_li_cor_in; n++)
                    {
                        // Distance in plan only; z is ignored.
                        dist = Math.Pow((Math.Pow((li_cor_in[n].cox - points[k].cox), 2) + Math.Pow((li_cor_in[n].coy - points[k].coy), 2)), 0.5);
                        if (nearest[n].bet > dist)
                        {
                            nearest[n].cox = points[k].cox;
                            nearest[n].coy = points[k].coy;
                            nearest[n].bet = dist;
                        }
                    }
                }
                // Only x and y are overwritten, and they are written into the caller's own array,
                // so the snapped polygon stays in effect after the call returns.
                for (n = 0; n < n_li_cor_in; n++)
                {
                    li_cor_in[n].cox = nearest[n].cox;
                    li_cor_in[n].coy = nearest[n].coy;
                }
                // The entry after the last vertex is set to the first, which closes the ring. Each
                // edge loop below reads index k + 1 up to n_li_cor_in. When opt is not "true",
                // that closing entry must already be in the array, or the winding sum cannot reach
                // a full turn.
                li_cor_in[n_li_cor_in].cox = nearest[0].cox;
                li_cor_in[n_li_cor_in].coy = nearest[0].coy;
            }

            // Walks the points three at a time: the two n++ inside plus the loop's own step
            // advance n by three, so the point count must be a multiple of three. The third point
            // of a triangle is called 3 throughout, not 2.
            for (n = 0; n < nPoints; n++)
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

                // The t values start as copies of the originals and become the raised top
                // triangle. Only z may change; x and y stay equal to the original.
                tx0 = x0;
                ty0 = y0;
                tz0 = z0;
                tx1 = x1;
                ty1 = y1;
                tz1 = z1;
                tx3 = x3;
                ty3 = y3;
                tz3 = z3;

                // Picks the highest vertex. On ties the later test wins, so three equal heights
                // give high = 3.
                if (z0 >= z1 && z0 >= z3) { high = 1; }
                if (z1 >= z0 && z1 >= z3) { high = 2; }
                if (z3 >= z0 && z3 >= z1) { high = 3; }
                if (high == 1)
                {
                    // hdiff1 and hdiff2 are the drops from the highest vertex to the other two, so
                    // both are zero or more.
                    hdiff1 = z0 - z1;
                    hdiff2 = z0 - z3;
                }
                if (high == 2)
                {
                    hdiff1 = z1 - z0;
                    hdiff2 = z1 - z3;
                }
                if (high == 3)
                {
                    hdiff1 = z3 - z0;
                    hdiff2 = z3 - z1;
                }
                // The raise uses the larger drop, which is the triangle's full height range. Below
                // 0.15 spacing the raise is 0.2 spacing, otherwise it is half the range. With
                // spacing 10 and heights 5, 4, 1 the range is 4 and 4/10 = 0.4, so the raise is 2.
                // With heights 5, 4.5, 4.2 the range is 0.8 and 0.08 < 0.15, so the raise is also
                // 2. A range of 6 gives 3. Flat triangles therefore still rise by 0.2 spacing.
                if (hdiff1 >= hdiff2)
                {
                    if (hdiff1 / spacing < 0.15)
                    {
                        raise = spacing * 0.2;
                    }
                    else
                    {
                        raise = hdiff1 / 2;
                    }
                }
                else
                {
                    if (hdiff2 / spacing < 0.15)
                    {
                        raise = spacing * 0.2;
                    }
                    else
                    {
                        raise = hdiff2 / 2;
                    }
                }
                
                // The untouched triangle is stored at the same index as its top copy, and the
                // output pass pairs the two by that index.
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

                // Tests whether vertex 0 lies on or inside the polygon. The point counts as inside
                // if it sits on a vertical edge, or lies within 0.1 vertically of a sloped edge
                // between that edge's end x values. It also counts if the size of its winding
                // angle sum exceeds 0.1 radians.
                px = x0;
                py = y0;
                inside = false;
                angle = 0;
                // Each k gives the edge from entry k to entry k + 1. dx and dy are the vectors
                // from the tested point to both ends, used by the on-edge checks and by the
                // winding sum.
                for (k = 0; k < n_li_cor_in; k++)
                {
                    dx0 = li_cor_in[k].cox - px;
                    dy0 = li_cor_in[k].coy - py;
                    dx1 = li_cor_in[k + 1].cox - px;
                    dy1 = li_cor_in[k + 1].coy - py;

                    // A vertical edge has no slope. The point counts only if its x equals the edge
                    // x exactly and its y lies between the two ends, inclusive, whichever end is
                    // higher.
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
                            else
                            {
                                if (li_cor_in[k].coy <= py && py <= li_cor_in[k + 1].coy)
                                {
                                    inside = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // For a non-vertical edge, the line's y at px is compared with py. A gap
                        // under 0.1, in coordinate units, counts as lying on the line; the root of
                        // the square is simply the absolute value.
                        slope = (li_cor_in[k + 1].coy - li_cor_in[k].coy) / (li_cor_in[k + 1].cox - li_cor_in[k].cox);
                        if (Math.Pow((Math.Pow(((px - li_cor_in[k].cox) * slope + li_cor_in[k].coy - py), 2)), 0.5) < 0.1)
                        {
                            // Taken together, the four cases accept px lying between the two end x
                            // values, whichever end is on the left. For example, slope >= 0 with
                            // the second end higher means that end is also to the right, so dx0 <=
                            // 0 <= dx1 is required. A zero slope satisfies both of the first two
                            // cases, so either x order works.
                            if (slope >= 0 && li_cor_in[k + 1].coy >= li_cor_in[k].coy && (dx0 <= 0) && 0 <= dx1)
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
                    // Computes the signed angle at the point between the vectors to the two edge
                    // ends. acos of the normalized dot product gives its size, clamped to [-1, 1]
                    // against rounding, and the cross product's sign gives the turning direction.
                    // Summed over a closed ring, it is about ±2π for a point inside and about 0
                    // for a point outside.
                    double cross;
                    cross = dx0 * dy1 - dx1 * dy0;
                    sign = 1;
                    if (cross < 0) { sign = -1; }
                    // An edge end that coincides with the point has no direction and would make
                    // the denominator zero. Such edges add nothing to the sum.
                    if (((dx0 == 0) && (dy0 == 0)) == false && ((dx1 == 0) && (dy1 == 0)) == false)
                    {
                        angle = angle + sign * Math.Acos(Math.Max(-1, Math.Min(1, (dx0 * dx1 + dy0 * dy1) / (Math.Pow((Math.Pow(dx0, 2) + Math.Pow(dy0, 2)), 0.5) * Math.Pow((Math.Pow(dx1, 2) + Math.Pow(dy1, 2)), 0.5)))));
                    }
                }

                // The size of the angle sum above 0.1 marks the point inside. This is combined
                // with any edge hit found in the loop, so either one is enough.
                if (Math.Pow((Math.Pow(angle, 2)), 0.5) > 0.1)
                {
                    inside = true;
                }

                if (inside == true)
                {
                    // With opt2 "true", the raise is applied only when the raised height stays at
                    // or below melev. Otherwise the vertex keeps its height but is still marked
                    // inside. Without opt2, every inside vertex is raised.
                    if (opt2 == "true")
                    {
                        if (z0 + raise <= melev)
                        {
                            tz0 = z0 + raise;
                        }
                    }
                    else
                    {
                        tz0 = z0 + raise;
                    }
                }

                top[nTop] = new Cor_tr();
                top[nTop].p0 = new coor();
                top[nTop].p0.cox = tx0;
                top[nTop].p0.coy = ty0;
                top[nTop].p0.coz = tz0;
                // On top points, cid serves as a flag: 1 for inside the polygon, 0 for outside.
                // The test depends only on a point's x and y, so every copy of a shared vertex
                // gets the same flag.
                if (inside == true) { top[nTop].p0.cid = 1; } else { top[nTop].p0.cid = 0; }

                // Runs the same test for vertex 1, starting afresh with inside and angle reset.
                // The raise added is the one computed for this whole triangle.
                px = x1;
                py = y1;
                inside = false;
                angle = 0;
                for (k = 0; k < n_li_cor_in; k++)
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
                            else
                            {
                                if (li_cor_in[k].coy <= py && py <= li_cor_in[k + 1].coy)
                                {
                                    inside = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        slope = (li_cor_in[k + 1].coy - li_cor_in[k].coy) / (li_cor_in[k + 1].cox - li_cor_in[k].cox);
                        if (Math.Pow((Math.Pow(((px - li_cor_in[k].cox) * slope + li_cor_in[k].coy - py), 2)), 0.5) < 0.1)
                        {
                            if (slope >= 0 && li_cor_in[k + 1].coy >= li_cor_in[k].coy && (dx0 <= 0) && 0 <= dx1)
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
                    double cross;
                    cross = dx0 * dy1 - dx1 * dy0;
                    sign = 1;
                    if (cross < 0) { sign = -1; }
                    if (((dx0 == 0) && (dy0 == 0)) == false && ((dx1 == 0) && (dy1 == 0)) == false)
                    {
                        angle = angle + sign * Math.Acos(Math.Max(-1, Math.Min(1, (dx0 * dx1 + dy0 * dy1) / (Math.Pow((Math.Pow(dx0, 2) + Math.Pow(dy0, 2)), 0.5) * Math.Pow((Math.Pow(dx1, 2) + Math.Pow(dy1, 2)), 0.5)))));
                    }

                }

                if (Math.Pow((Math.Pow(angle, 2)), 0.5) > 0.1)
                {
                    inside = true;
                }

                if (inside == true)
                {
                    if (opt2 == "true")
                    {
                        if (z1 + raise <= melev)
                        {
                            tz1 = z1 + raise;
                        }
                    }
                    else
                    {
                        tz1 = z1 + raise;
                    }
                }

                top[nTop].p1 = new coor();
                top[nTop].p1.cox = tx1;
                top[nTop].p1.coy = ty1;
                top[nTop].p1.coz = tz1;
                if (inside == true) { top[nTop].p1.cid = 1; } else { top[nTop].p1.cid = 0; }

                // Runs the same test again for vertex 3. Each vertex copy is tested once per
                // triangle it belongs to, so a shared vertex may receive different raises from
                // different triangles.
                px = x3;
                py = y3;
                inside = false;
                angle = 0;
                for (k = 0; k < n_li_cor_in; k++)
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
                            else
                            {
                                if (li_cor_in[k].coy <= py && py <= li_cor_in[k + 1].coy)
                                {
                                    inside = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        slope = (li_cor_in[k + 1].coy - li_cor_in[k].coy) / (li_cor_in[k + 1].cox - li_cor_in[k].cox);
                        if (Math.Pow((Math.Pow(((px - li_cor_in[k].cox) * slope + li_cor_in[k].coy - py), 2)), 0.5) < 0.1)
                        {
                            if (slope >= 0 && li_cor_in[k + 1].coy >= li_cor_in[k].coy && (dx0 <= 0) && 0 <= dx1)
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
                    double cross;
                    cross = dx0 * dy1 - dx1 * dy0;
                    sign = 1;
                    if (cross < 0) { sign = -1; }
                    if (((dx0 == 0) && (dy0 == 0)) == false && ((dx1 == 0) && (dy1 == 0)) == false)
                    {
                        angle = angle + sign * Math.Acos(Math.Max(-1, Math.Min(1, (dx0 * dx1 + dy0 * dy1) / (Math.Pow((Math.Pow(dx0, 2) + Math.Pow(dy0, 2)), 0.5) * Math.Pow((Math.Pow(dx1, 2) + Math.Pow(dy1, 2)), 0.5)))));
                    }

                }

                if (Math.Pow((Math.Pow(angle, 2)), 0.5) > 0.1)
                {
                    inside = true;
                }

                if (inside == true)
                {
                    if (opt2 == "true")
                    {
                        if (z3 + raise <= melev)
                        {
                            tz3 = z3 + raise;
                        }
                    }
                    else
                    {
                        tz3 = z3 + raise;
                    }
                }

                top[nTop].p3 = new coor();
                top[nTop].p3.cox = tx3;
                top[nTop].p3.coy = ty3;
                top[nTop].p3.coz = tz3;
                if (inside == true) { top[nTop].p3.cid = 1; } else { top[nTop].p3.cid = 0; }
                // top and bottom now hold the same count. The output pass depends on this, because
                // it indexes bottom over top's range.
                nTop++;
            }

            // Smooths shared vertices, only when attach is "false". Each triangle raised its
            // vertices by its own amount, so copies of one point can disagree in height. Each
            // inside point is therefore set to the mean of all its copies' heights, so
            // neighbouring triangles meet.
            if (attach == "false")
            {
                for (k = 0; k < nTop; k++)
                {
                    // Triangles with no inside vertex are skipped, since none of their vertices
                    // were raised.
                    if (top[k].p0.cid == 1 || top[k].p1.cid == 1 || top[k].p3.cid == 1)
                    {
                        avg0 = 0;
                        count0 = 0;
                        avg1 = 0;
                        count1 = 0;
                        avg3 = 0;
                        count3 = 0;


                        // Scans every top triangle for copies of this triangle's three vertices,
                        // matched by exact x and y, and sums their heights. The triangle itself is
                        // among them, so each count is at least 1. The cost grows with the square
                        // of the number of triangles.
                        for (n = 0; n < nTop; n++)
                        {
                            if (top[k].p0.cox == top[n].p0.cox && top[k].p0.coy == top[n].p0.coy)
                            {
                                avg0 = avg0 + top[n].p0.coz;
                                count0++;
                            }
                            if (top[k].p0.cox == top[n].p1.cox && top[k].p0.coy == top[n].p1.coy)
                            {
                                avg0 = avg0 + top[n].p1.coz;
                                count0++;
                            }
                            if (top[k].p0.cox == top[n].p3.cox && top[k].p0.coy == top[n].p3.coy)
                            {
                                avg0 = avg0 + top[n].p3.coz;
                                count0++;
                            }
                            if (top[k].p1.cox == top[n].p0.cox && top[k].p1.coy == top[n].p0.coy)
                            {
                                avg1 = avg1 + top[n].p0.coz;
                                count1++;
                            }
                            if (top[k].p1.cox == top[n].p1.cox && top[k].p1.coy == top[n].p1.coy)
                            {
                                avg1 = avg1 + top[n].p1.coz;
                                count1++;
                            }
                            if (top[k].p1.cox == top[n].p3.cox && top[k].p1.coy == top[n].p3.coy)
                            {
                                avg1 = avg1 + top[n].p3.coz;
                                count1++;
                            }
                            if (top[k].p3.cox == top[n].p0.cox && top[k].p3.coy == top[n].p0.coy)
                            {
                                avg3 = avg3 + top[n].p0.coz;
                                count3++;
                            }
                            if (top[k].p3.cox == top[n].p1.cox && top[k].p3.coy == top[n].p1.coy)
                            {
                                avg3 = avg3 + top[n].p1.coz;
                                count3++;
                            }
                            if (top[k].p3.cox == top[n].p3.cox && top[k].p3.coy == top[n].p3.coy)
                            {
                                avg3 = avg3 + top[n].p3.coz;
                                count3++;
                            }
                        }
                        // Example: a point at height 10 shared by three triangles raised by 2, 3
                        // and 4 has copies at 12, 13 and 14, so avg0 = 13.
                        if (count0 != 0)
                        {
                            avg0 = avg0 / count0;
                        }

                        // The mean is written to every copy, including copies in triangles not yet
                        // visited, so later triangles average values that are already smoothed. A
                        // mean of exactly zero is not applied, and outside points are left alone.
                        if (avg0 != 0 && top[k].p0.cid == 1)
                        {
                            for (n = 0; n < nTop; n++)
                            {
                                if (top[k].p0.cox == top[n].p0.cox && top[k].p0.coy == top[n].p0.coy)
                                {
                                    top[n].p0.coz = avg0;
                                }
                                if (top[k].p0.cox == top[n].p1.cox && top[k].p0.coy == top[n].p1.coy)
                                {
                                    top[n].p1.coz = avg0;
                                }
                                if (top[k].p0.cox == top[n].p3.cox && top[k].p0.coy == top[n].p3.coy)
                                {
                                    top[n].p3.coz = avg0;
                                }
                            }
                        }

                        // The same averaging and write-back as for vertex 0, now for vertex 1,
                        // using heights that may already include the update just made.
                        if (count1 != 0)
                        {
                            avg1 = avg1 / count1;
                        }

                        if (avg1 != 0 && top[k].p1.cid == 1)
                        {
                            for (n = 0; n < nTop; n++)
                            {
                                if (top[k].p1.cox == top[n].p0.cox && top[k].p1.coy == top[n].p0.coy)
                                {
                                    top[n].p0.coz = avg1;
                                }
                                if (top[k].p1.cox == top[n].p1.cox && top[k].p1.coy == top[n].p1.coy)
                                {
                                    top[n].p1.coz = avg1;
                                }
                                if (top[k].p1.cox == top[n].p3.cox && top[k].p1.coy == top[n].p3.coy)
                                {
                                    top[n].p3.coz = avg1;
                                }
                            }
                        }

                        // The same again for vertex 3.
                        if (count3 != 0)
                        {
                            avg3 = avg3 / count3;
                        }

                        if (avg3 != 0 && top[k].p3.cid == 1)
                        {
                            for (n = 0; n < nTop; n++)
                            {
                                if (top[k].p3.cox == top[n].p0.cox && top[k].p3.coy == top[n].p0.coy)
                                {
                                    top[n].p0.coz = avg3;
                                }
                                if (top[k].p3.cox == top[n].p1.cox && top[k].p3.coy == top[n].p1.coy)
                                {
                                    top[n].p1.coz = avg3;
                                }
                                if (top[k].p3.cox == top[n].p3.cox && top[k].p3.coy == top[n].p3.coy)
                                {
                                    top[n].p3.coz = avg3;
                                }
                            }
                        }
                    }
                }
            }

            Console.WriteLine("Generating Horizontal Finer Mesh...");
            // Both counters start at 0 and are incremented before use, so grid ids and zone ids
            // run from 1 in creation order, each equal to its array index plus one.
            gridId = 0;
            zoneId = 0;

            // The rebuilt surface is always written, one point per line as x y z and three lines
            // per triangle, which is the layout the reader above expects. The path is joined with
            // a backslash.
            using (StreamWriter sw1 = File.CreateText(dir + "\\hfiner_" + name + ".gmm"))
            {

                // For each triangle, the original and raised copies are unpacked into local
                // variables. These may be reordered below without touching bottom or top.
                for (int i = 0; i < nTop; i++)
                {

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

                    // A vertex counts as raised only if its rise exceeds mcut; smaller rises are
                    // undone in the local copy. Any raised vertex marks the triangle for
                    // rebuilding. With mcut 0.5, a rise of 0.3 is reset and a rise of 0.6 is kept.
                    refine = false;

                    if ((tz0 - z0) > mcut)
                    {
                        refine = true;
                    }
                    else
                    {
                        tz0 = z0;
                    }

                    if ((tz1 - z1) > mcut)
                    {
                        refine = true;
                    }
                    else
                    {
                        tz1 = z1;
                    }

                    if ((tz3 - z3) > mcut)
                    {
                        refine = true;
                    }
                    else
                    {
                        tz3 = z3;
                    }

                    // When all three rises are zero, nothing is rebuilt. This matters if mcut is
                    // negative, where a zero rise still passes the tests above.
                    if ((tz0 - z0) == 0 & (tz1 - z1) == 0 & (tz3 - z3) == 0)
                    {
                        refine = false;
                    }

                    if (refine == true)
                    {

                        // Edge lengths in plan. len13 is the edge opposite vertex 0, len03 the
                        // edge opposite vertex 1, and len01 the edge opposite vertex 3.
                        len01 = Math.Pow((Math.Pow((x0 - x1), 2) + Math.Pow((y0 - y1), 2)), 0.5);
                        len03 = Math.Pow((Math.Pow((x0 - x3), 2) + Math.Pow((y0 - y3), 2)), 0.5);
                        len13 = Math.Pow((Math.Pow((x3 - x1), 2) + Math.Pow((y3 - y1), 2)), 0.5);

                        // longSide names the vertex opposite the longest edge: 1 for vertex 0, 2
                        // for vertex 1, 3 for vertex 3. On ties the later test wins.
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

                        // Swaps vertex 1 or 3 into position 0, moving the original and top values
                        // together. In every case this leaves vertex 0 opposite the longest edge,
                        // 1-3.
                        if (longSide == 2)
                        {
                            double swapX;
                            swapX = x0; x0 = x1; x1 = swapX;
                            double swapY;
                            swapY = y0; y0 = y1; y1 = swapY;
                            double swapZ;
                            swapZ = z0; z0 = z1; z1 = swapZ;
                            double swapTx;
                            swapTx = tx0; tx0 = tx1; tx1 = swapTx;
                            double swapTy;
                            swapTy = ty0; ty0 = ty1; ty1 = swapTy;
                            double swapTz;
                            swapTz = tz0; tz0 = tz1; tz1 = swapTz;
                        }

                        if (longSide == 3)
                        {
                            double swapX;
                            swapX = x0; x0 = x3; x3 = swapX;
                            double swapY;
                            swapY = y0; y0 = y3; y3 = swapY;
                            double swapZ;
                            swapZ = z0; z0 = z3; z3 = swapZ;
                            double swapTx;
                            swapTx = tx0; tx0 = tx3; tx3 = swapTx;
                            double swapTy;
                            swapTy = ty0; ty0 = ty3; ty3 = swapTy;
                            double swapTz;
                            swapTz = tz0; tz0 = tz3; tz3 = swapTz;
                        }

                        // The sign of the cross product of t3 - t1 and t3 - t0 gives the
                        // triangle's turning direction in plan. When it is negative, vertices 1
                        // and 3 are swapped, which reverses the direction while keeping edge 1-3
                        // and vertex 0 in place. Every rebuilt triangle is therefore handled in
                        // one orientation.
                        double ux = tx3 - tx1;
                        uy = ty3 - ty1;
                        vx = tx3 - tx0;
                        vy = ty3 - ty0;

                        if ((ux * vy - uy * vx) < 0)
                        {
                            double swapTx;
                            swapTx = tx1;
                            tx1 = tx3;
                            tx3 = swapTx;
                            double swapTy;
                            swapTy = ty1;
                            ty1 = ty3;
                            ty3 = swapTy;
                            double swapTz;
                            swapTz = tz1;
                            tz1 = tz3;
                            tz3 = swapTz;
                            double swapX;
                            swapX = x1;
                            x1 = x3;
                            x3 = swapX;
                            double swapY;
                            swapY = y1;
                            y1 = y3;
                            y3 = swapY;
                            double swapZ;
                            swapZ = z1;
                            z1 = z3;
                            z3 = swapZ;
                        }
                        // same[i] marks a vertex whose rise was undone, so its top height equals
                        // the original. refine is set back to true and then dropped if any vertex
                        // is unraised, so the full subdivision below runs only when all three
                        // vertices are raised. sameCount cannot reach 3 here, because the all-zero
                        // case was already sent to the plain write.
                        same[1] = false;
                        same[2] = false;
                        same[3] = false;
                        sameCount = 0;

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

                        // The highest vertex and the drops are recomputed because the reordering
                        // above changed which vertex is which. The full subdivision uses them to
                        // rotate the lowest vertex into position 0.
                        if (z0 >= z1 && z0 >= z3) { high = 1; }
                        if (z1 >= z0 && z1 >= z3) { high = 2; }
                        if (z3 >= z0 && z3 >= z1) { high = 3; }

                        if (high == 1)
                        {
                            hdiff1 = z0 - z1;
                            hdiff2 = z0 - z3;
                        }
                        if (high == 2)
                        {
                            hdiff1 = z1 - z0;
                            hdiff2 = z1 - z3;
                        }
                        if (high == 3)
                        {
                            hdiff1 = z3 - z0;
                            hdiff2 = z3 - z1;
                        }

                        // With attach "true", all top heights fall back to the original ones. This
                        // happens after the same flags were set, so the points built below lie on
                        // the original surface and every offset taken from them is zero.
                        if (attach == "true")
                        {
                            tz0 = z0;
                            tz1 = z1;
                            tz3 = z3;
                        }

                        // Exactly one vertex is unraised here. The edge between the two raised
                        // vertices gets a top midpoint, and the space under the raised part is
                        // filled with three four-point zones that all meet at the unraised vertex.
                        if (sameCount == 1)
                        {
                            if (same[1] == true)
                            {
                                // Local points are 1-based: 1 and 2 are the raised tops of
                                // vertices 3 and 1, and 3 is vertex 0, whose top and bottom
                                // coincide. 4 is the top midpoint of edge 1-3. 5 and 6 are
                                // vertices 3 and 1 brought back down by their offsets.
                                localId = 0;

                                // off1 and off2 are the rises of vertices 3 and 1. Subtracting
                                // them from the tops gives back the original heights.
                                off1 = tz3 - z3;
                                off2 = tz1 - z1;

                                nLocal = 0;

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
                                local[nLocal].coz = tz3 - off1;

                                nLocal++;
                                localId++;
                                local[nLocal] = new coor();
                                local[nLocal].cid = localId;
                                local[nLocal].cox = tx1;
                                local[nLocal].coy = ty1;
                                local[nLocal].coz = tz1 - off2;

                                // Each local point gets a global id. An existing grid point with
                                // exactly equal x, y and z supplies its id; otherwise the point is
                                // appended with the next id. Exact equality is what joins zones of
                                // neighbouring triangles at shared points. The scan is linear, so
                                // total cost grows with the square of the grid size.
                                for (n = 1; n <= nLocal; n++)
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
                                        gridId = gridId + 1;
                                        grid[nGrid] = new coor();
                                        grid[nGrid].cid = gridId;
                                        local[n].cid = gridId;
                                        grid[nGrid].cox = local[n].cox;
                                        grid[nGrid].coy = local[n].coy;
                                        grid[nGrid].coz = local[n].coz;
                                        nGrid = nGrid + 1;
                                    }
                                }
                                // Each zone lists grid ids, and all zones share one group name.
                                // The three four-point zones join the unraised point 3 with, in
                                // turn: bottom points 5 and 6 and midpoint 4; bottom 5, midpoint 4
                                // and top 1; and midpoint 4, bottom 6 and top 2.
                                zoneId = zoneId + 1;
                                zones[nZones] = new conect();
                                zones[nZones].nam = "T4";
                                zones[nZones].gro1 = "hor_finer_" + name;
                                zones[nZones].gro2 = "hor_finer_" + name;
                                zones[nZones].zoid = zoneId;
                                zones[nZones].p0 = local[3].cid;
                                zones[nZones].p1 = local[5].cid;
                                zones[nZones].p2 = local[6].cid;
                                zones[nZones].p3 = local[4].cid;
                                nZones++;

                                zoneId = zoneId + 1;
                                zones[nZones] = new conect();
                                zones[nZones].nam = "T4";
                                zones[nZones].gro1 = "hor_finer_" + name;
                                zones[nZones].gro2 = "hor_finer_" + name;
                                zones[nZones].zoid = zoneId;
                                zones[nZones].p0 = local[3].cid;
                                zones[nZones].p1 = local[5].cid;
                                zones[nZones].p2 = local[4].cid;
                                zones[nZones].p3 = local[1].cid;
                                nZones++;

                                zoneId = zoneId + 1;
                                zones[nZones] = new conect();
                                zones[nZones].nam = "T4";
                                zones[nZones].gro1 = "hor_finer_" + name;
                                zones[nZones].gro2 = "hor_finer_" + name;
                                zones[nZones].zoid = zoneId;
                                zones[nZones].p0 = local[3].cid;
                                zones[nZones].p1 = local[4].cid;
                                zones[nZones].p2 = local[6].cid;
                                zones[nZones].p3 = local[2].cid;
                                nZones++;

                                // On the surface, the triangle is replaced by two split at the
                                // midpoint: (vertex 0, top of 1, midpoint) and (vertex 0,
                                // midpoint, top of 3).
                                sw1.WriteLine(local[3].cox + " " + local[3].coy + " " + local[3].coz);
                                sw1.WriteLine(local[2].cox + " " + local[2].coy + " " + local[2].coz);
                                sw1.WriteLine(local[4].cox + " " + local[4].coy + " " + local[4].coz);

                                sw1.WriteLine(local[3].cox + " " + local[3].coy + " " + local[3].coz);
                                sw1.WriteLine(local[4].cox + " " + local[4].coy + " " + local[4].coz);
                                sw1.WriteLine(local[1].cox + " " + local[1].coy + " " + local[1].coz);

                            }

                            // Vertex 1 is the unraised one here. The layout is the same as above
                            // with the roles rotated: local 3 is vertex 1, 1 and 2 are the tops of
                            // vertices 0 and 3, 4 is their top midpoint, and 5 and 6 are their
                            // original positions.
                            if (same[2] == true)
                            {
                                localId = 0;

                                off1 = tz0 - z0;
                                off2 = tz3 - z3;

                                nLocal = 0;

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
                                local[nLocal].coz = (tz0 + tz3) / 2;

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

                                for (n = 1; n <= nLocal; n++)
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
                                        gridId = gridId + 1;
                                        grid[nGrid] = new coor();
                                        grid[nGrid].cid = gridId;
                                        local[n].cid = gridId;
                                        grid[nGrid].cox = local[n].cox;
                                        grid[nGrid].coy = local[n].coy;
                                        grid[nGrid].coz = local[n].coz;
                                        nGrid = nGrid + 1;
                                    }
                                }
                                // Same zone pattern as the branch above, applied to these rotated
                                // local points, so all three zones meet at vertex 1.
                                zoneId = zoneId + 1;
                                zones[nZones] = new conect();
                                zones[nZones].nam = "T4";
                                zones[nZones].gro1 = "hor_finer_" + name;
                                zones[nZones].gro2 = "hor_finer_" + name;
                                zones[nZones].zoid = zoneId;
                                zones[nZones].p0 = local[3].cid;
                                zones[nZones].p1 = local[5].cid;
                                zones[nZones].p2 = local[6].cid;
                                zones[nZones].p3 = local[4].cid;
                                nZones++;

                                zoneId = zoneId + 1;
                                zones[nZones] = new conect();
                                zones[nZones].nam = "T4";
                                zones[nZones].gro1 = "hor_finer_" + name;
                                zones[nZones].gro2 = "hor_finer_" + name;
                                zones[nZones].zoid = zoneId;
                                zones[nZones].p0 = local[3].cid;
                                zones[nZones].p1 = local[5].cid;
                                zones[nZones].p2 = local[4].cid;
                                zones[nZones].p3 = local[1].cid;
                                nZones++;

                                zoneId = zoneId + 1;
                                zones[nZones] = new conect();
                                zones[nZones].nam = "T4";
                                zones[nZones].gro1 = "hor_finer_" + name;
                                zones[nZones].gro2 = "hor_finer_" + name;
                                zones[nZones].zoid = zoneId;
                                zones[nZones].p0 = local[3].cid;
                                zones[nZones].p1 = local[4].cid;
                                zones[nZones].p2 = local[6].cid;
                                zones[nZones].p3 = local[2].cid;
                                nZones++;

                                // Two surface triangles split at the midpoint of edge 0-3, both
                                // starting at vertex 1.
                                sw1.WriteLine(local[3].cox + " " + local[3].coy + " " + local[3].coz);
                                sw1.WriteLine(local[2].cox + " " + local[2].coy + " " + local[2].coz);
                                sw1.WriteLine(local[4].cox + " " + local[4].coy + " " + local[4].coz);

                                sw1.WriteLine(local[3].cox + " " + local[3].coy + " " + local[3].coz);
                                sw1.WriteLine(local[4].cox + " " + local[4].coy + " " + local[4].coz);
                                sw1.WriteLine(local[1].cox + " " + local[1].coy + " " + local[1].coz);
                            }

                            // Vertex 3 is unraised here. Local 3 is vertex 3, 1 and 2 are the tops
                            // of vertices 1 and 0, 4 is their top midpoint, and 5 and 6 are their
                            // original positions. The zones and surface follow the same pattern as
                            // before.
                            if (same[3] == true)
                            {
                                localId = 0;

                                off1 = tz1 - z1;
                                off2 = tz0 - z0;

                                nLocal = 0;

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
                                local[nLocal].coz = (tz1 + tz0) / 2;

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

                                for (n = 1; n <= nLocal; n++)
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
                                        gridId = gridId + 1;
                                        grid[nGrid] = new coor();
                                        grid[nGrid].cid = gridId;
                                        local[n].cid = gridId;
                                        grid[nGrid].cox = local[n].cox;
                                        grid[nGrid].coy = local[n].coy;
                                        grid[nGrid].coz = local[n].coz;
                                        nGrid = nGrid + 1;
                                    }
                                }
                                // Same three-zone pattern, now meeting at vertex 3.
                                zoneId = zoneId + 1;
                                zones[nZones] = new conect();
                                zones[nZones].nam = "T4";
                                zones[nZones].gro1 = "hor_finer_" + name;
                                zones[nZones].gro2 = "hor_finer_" + name;
                                zones[nZones].zoid = zoneId;
                                zones[nZones].p0 = local[3].cid;
                                zones[nZones].p1 = local[5].cid;
                                zones[nZones].p2 = local[6].cid;
                                zones[nZones].p3 = local[4].cid;
                                nZones++;

                                zoneId = zoneId + 1;
                                zones[nZones] = new conect();
                                zones[nZones].nam = "T4";
                                zones[nZones].gro1 = "hor_finer_" + name;
                                zones[nZones].gro2 = "hor_finer_" + name;
                                zones[nZones].zoid = zoneId;
                                zones[nZones].p0 = local[3].cid;
                                zones[nZones].p1 = local[5].cid;
                                zones[nZones].p2 = local[4].cid;
                                zones[nZones].p3 = local[1].cid;
                                nZones++;

                                zoneId = zoneId + 1;
                                zones[nZones] = new conect();
                                zones[nZones].nam = "T4";
                                zones[nZones].gro1 = "hor_finer_" + name;
                                zones[nZones].gro2 = "hor_finer_" + name;
                                zones[nZones].zoid = zoneId;
                                zones[nZones].p0 = local[3].cid;
                                zones[nZones].p1 = local[4].cid;
                                zones[nZones].p2 = local[6].cid;
                                zones[nZones].p3 = local[2].cid;
                                nZones++;

                                // Two surface triangles split at the midpoint of edge 0-1, both
                                // starting at vertex 3.
                                sw1.WriteLine(local[3].cox + " " + local[3].coy + " " + local[3].coz);
                                sw1.WriteLine(local[2].cox + " " + local[2].coy + " " + local[2].coz);
                                sw1.WriteLine(local[4].cox + " " + local[4].coy + " " + local[4].coz);

                                sw1.WriteLine(local[3].cox + " " + local[3].coy + " " + local[3].coz);
                                sw1.WriteLine(local[4].cox + " " + local[4].coy + " " + local[4].coz);
                                sw1.WriteLine(local[1].cox + " " + local[1].coy + " " + local[1].coz);
                            }
                        }


                        // Two vertices are unraised here. One four-point zone joins the three
                        // original vertices with the top of the single raised vertex, and the
                        // surface keeps one triangle. Which vertex is raised selects one of three
                        // matching branches.
                        if (sameCount == 2)
                        {
                            if (same[1] == true && same[2] == true)
                            {
                                localId = 0;

                                // off1 is the rise of vertex 3, the only raised vertex in this
                                // branch.
                                off1 = tz3 - z3;

                                nLocal = 0;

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
                                local[nLocal].coz = z0;

                                nLocal++;
                                localId++;
                                local[nLocal] = new coor();
                                local[nLocal].cid = localId;
                                local[nLocal].cox = x3;
                                local[nLocal].coy = y3;
                                // The original point of vertex 3 lifted by its rise, which is its
                                // top point. Its x and y equal those of local 1, so only z tells
                                // them apart in the grid lookup.
                                local[nLocal].coz = z3 + off1;

                                for (n = 1; n <= nLocal; n++)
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
                                        gridId = gridId + 1;
                                        grid[nGrid] = new coor();
                                        grid[nGrid].cid = gridId;
                                        local[n].cid = gridId;
                                        grid[nGrid].cox = local[n].cox;
                                        grid[nGrid].coy = local[n].coy;
                                        grid[nGrid].coz = local[n].coz;
                                        nGrid = nGrid + 1;
                                    }
                                }
                                // One four-point zone made of the three original vertices and the
                                // raised top point.
                                zoneId = zoneId + 1;
                                zones[nZones] = new conect();
                                zones[nZones].nam = "T4";
                                zones[nZones].gro1 = "hor_finer_" + name;
                                zones[nZones].gro2 = "hor_finer_" + name;
                                zones[nZones].zoid = zoneId;
                                zones[nZones].p0 = local[1].cid;
                                zones[nZones].p1 = local[2].cid;
                                zones[nZones].p2 = local[3].cid;
                                zones[nZones].p3 = local[4].cid;
                                nZones++;

                                // Surface triangle from the two unraised vertices and the raised
                                // top.
                                sw1.WriteLine(local[2].cox + " " + local[2].coy + " " + local[2].coz);
                                sw1.WriteLine(local[3].cox + " " + local[3].coy + " " + local[3].coz);
                                sw1.WriteLine(local[4].cox + " " + local[4].coy + " " + local[4].coz);
                            }

                            // Vertex 1 is raised: the same construction, with vertex 1 as the
                            // lifted corner.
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

                                for (n = 1; n <= nLocal; n++)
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
                                        gridId = gridId + 1;
                                        grid[nGrid] = new coor();
                                        grid[nGrid].cid = gridId;
                                        local[n].cid = gridId;
                                        grid[nGrid].cox = local[n].cox;
                                        grid[nGrid].coy = local[n].coy;
                                        grid[nGrid].coz = local[n].coz;
                                        nGrid = nGrid + 1;
                                    }
                                }
                                zoneId = zoneId + 1;
                                zones[nZones] = new conect();
                                zones[nZones].nam = "T4";
                                zones[nZones].gro1 = "hor_finer_" + name;
                                zones[nZones].gro2 = "hor_finer_" + name;
                                zones[nZones].zoid = zoneId;
                                zones[nZones].p0 = local[1].cid;
                                zones[nZones].p1 = local[2].cid;
                                zones[nZones].p2 = local[3].cid;
                                zones[nZones].p3 = local[4].cid;
                                nZones++;

                                sw1.WriteLine(local[2].cox + " " + local[2].coy + " " + local[2].coz);
                                sw1.WriteLine(local[3].cox + " " + local[3].coy + " " + local[3].coz);
                                sw1.WriteLine(local[4].cox + " " + local[4].coy + " " + local[4].coz);
                            }

                            // Vertex 0 is raised: the same construction, with vertex 0 as the
                            // lifted corner.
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
                                local[nLocal].coz = z0 + off1;

                                for (n = 1; n <= nLocal; n++)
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
                                        gridId = gridId + 1;
                                        grid[nGrid] = new coor();
                                        grid[nGrid].cid = gridId;
                                        local[n].cid = gridId;
                                        grid[nGrid].cox = local[n].cox;
                                        grid[nGrid].coy = local[n].coy;
                                        grid[nGrid].coz = local[n].coz;
                                        nGrid = nGrid + 1;
                                    }
                                }
                                zoneId = zoneId + 1;
                                zones[nZones] = new conect();
                                zones[nZones].nam = "T4";
                                zones[nZones].gro1 = "hor_finer_" + name;
                                zones[nZones].gro2 = "hor_finer_" + name;
                                zones[nZones].zoid = zoneId;
                                zones[nZones].p0 = local[1].cid;
                                zones[nZones].p1 = local[2].cid;
                                zones[nZones].p2 = local[3].cid;
                                zones[nZones].p3 = local[4].cid;
                                nZones++;

                                sw1.WriteLine(local[2].cox + " " + local[2].coy + " " + local[2].coz);
                                sw1.WriteLine(local[3].cox + " " + local[3].coy + " " + local[3].coz);
                                sw1.WriteLine(local[4].cox + " " + local[4].coy + " " + local[4].coz);
                            }
                        }

                        // All three vertices are raised. The top triangle is split into four by
                        // its edge midpoints, and the volume under it is filled with three
                        // four-point zones and two five-point zones.
                        if (refine == true)
                        {
                            // Rotates the vertices cyclically so the lowest original vertex lands
                            // in position 0. With high = 1 and hdiff1 >= hdiff2, vertex 1 is
                            // lowest and becomes 0, 3 becomes 1, and 0 becomes 3. Otherwise vertex
                            // 3 is lowest and the opposite rotation is used. A cyclic rotation
                            // keeps the orientation fixed earlier.
                            if (high == 1)
                            {
                                if (hdiff1 >= hdiff2)
                                {
                                    double swapX;
                                    swapX = x0; x0 = x1; x1 = x3; x3 = swapX;
                                    double swapY;
                                    swapY = y0; y0 = y1; y1 = y3; y3 = swapY;
                                    double swapZ;
                                    swapZ = z0; z0 = z1; z1 = z3; z3 = swapZ;
                                    double swapTx;
                                    swapTx = tx0; tx0 = tx1; tx1 = tx3; tx3 = swapTx;
                                    double swapTy;
                                    swapTy = ty0; ty0 = ty1; ty1 = ty3; ty3 = swapTy;
                                    double swapTz;
                                    swapTz = tz0; tz0 = tz1; tz1 = tz3; tz3 = swapTz;
                                }
                                else
                                {
                                    double swapX;
                                    swapX = x0; x0 = x3; x3 = x1; x1 = swapX;
                                    double swapY;
                                    swapY = y0; y0 = y3; y3 = y1; y1 = swapY;
                                    double swapZ;
                                    swapZ = z0; z0 = z3; z3 = z1; z1 = swapZ;
                                    double swapTx;
                                    swapTx = tx0; tx0 = tx3; tx3 = tx1; tx1 = swapTx;
                                    double swapTy;
                                    swapTy = ty0; ty0 = ty3; ty3 = ty1; ty1 = swapTy;
                                    double swapTz;
                                    swapTz = tz0; tz0 = tz3; tz3 = tz1; tz1 = swapTz;
                                }
                            }

                            // Vertex 1 is highest. When hdiff1 < hdiff2, vertex 3 is lowest and is
                            // rotated to position 0; otherwise vertex 0 is already lowest.
                            if (high == 2)
                            {
                                if (hdiff1 < hdiff2)
                                {
                                    double swapX;
                                    swapX = x0; x0 = x3; x3 = x1; x1 = swapX;
                                    double swapY;
                                    swapY = y0; y0 = y3; y3 = y1; y1 = swapY;
                                    double swapZ;
                                    swapZ = z0; z0 = z3; z3 = z1; z1 = swapZ;
                                    double swapTx;
                                    swapTx = tx0; tx0 = tx3; tx3 = tx1; tx1 = swapTx;
                                    double swapTy;
                                    swapTy = ty0; ty0 = ty3; ty3 = ty1; ty1 = swapTy;
                                    double swapTz;
                                    swapTz = tz0; tz0 = tz3; tz3 = tz1; tz1 = swapTz;
                                }
                            }
                            // Vertex 3 is highest. When hdiff1 < hdiff2, vertex 1 is lowest and is
                            // rotated to position 0; otherwise vertex 0 is already lowest.
                            if (high == 3)
                            {
                                if (hdiff1 < hdiff2)
                                {
                                    double swapX;
                                    swapX = x0; x0 = x1; x1 = x3; x3 = swapX;
                                    double swapY;
                                    swapY = y0; y0 = y1; y1 = y3; y3 = swapY;
                                    double swapZ;
                                    swapZ = z0; z0 = z1; z1 = z3; z3 = swapZ;
                                    double swapTx;
                                    swapTx = tx0; tx0 = tx1; tx1 = tx3; tx3 = swapTx;
                                    double swapTy;
                                    swapTy = ty0; ty0 = ty1; ty1 = ty3; ty3 = swapTy;
                                    double swapTz;
                                    swapTz = tz0; tz0 = tz1; tz1 = tz3; tz3 = swapTz;
                                }
                            }

                            // Nine local points: 1 to 3 are original vertices 0, 1 and 3; 4 to 6
                            // are their tops; and 7, 8 and 9 are the top midpoints of edges 0-1,
                            // 1-3 and 0-3.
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

                            // Same id lookup as in the branches above. A midpoint on an edge
                            // shared with another rebuilt triangle gets the same coordinates, and
                            // so the same id, when both triangles hold the same top end points.
                            for (n = 1; n <= nLocal; n++)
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
                                    gridId = gridId + 1;
                                    grid[nGrid] = new coor();
                                    grid[nGrid].cid = gridId;
                                    local[n].cid = gridId;
                                    grid[nGrid].cox = local[n].cox;
                                    grid[nGrid].coy = local[n].coy;
                                    grid[nGrid].coz = local[n].coz;
                                    nGrid = nGrid + 1;
                                }
                            }
                            // Corner zones each join an original vertex with its top point and the
                            // two top midpoints beside it: vertex 0 with 9, 7 and 4; vertex 1 with
                            // 7, 8 and 5; and vertex 3 with 8, 9 and 6.
                            zoneId = zoneId + 1;
                            zones[nZones] = new conect();
                            zones[nZones].nam = "T4";
                            zones[nZones].gro1 = "hor_finer_" + name;
                            zones[nZones].gro2 = "hor_finer_" + name;
                            zones[nZones].zoid = zoneId;
                            zones[nZones].p0 = local[1].cid;
                            zones[nZones].p1 = local[9].cid;
                            zones[nZones].p2 = local[7].cid;
                            zones[nZones].p3 = local[4].cid;
                            nZones++;

                            zoneId = zoneId + 1;
                            zones[nZones] = new conect();
                            zones[nZones].nam = "T4";
                            zones[nZones].gro1 = "hor_finer_" + name;
                            zones[nZones].gro2 = "hor_finer_" + name;
                            zones[nZones].zoid = zoneId;
                            zones[nZones].p0 = local[2].cid;
                            zones[nZones].p1 = local[7].cid;
                            zones[nZones].p2 = local[8].cid;
                            zones[nZones].p3 = local[5].cid;
                            nZones++;

                            zoneId = zoneId + 1;
                            zones[nZones] = new conect();
                            zones[nZones].nam = "T4";
                            zones[nZones].gro1 = "hor_finer_" + name;
                            zones[nZones].gro2 = "hor_finer_" + name;
                            zones[nZones].zoid = zoneId;
                            zones[nZones].p0 = local[3].cid;
                            zones[nZones].p1 = local[8].cid;
                            zones[nZones].p2 = local[9].cid;
                            zones[nZones].p3 = local[6].cid;
                            nZones++;

                            // The two five-point zones use only original vertices and midpoints.
                            // The first lists originals 1, 3 and 0 with midpoints 7 and 9, and the
                            // second lists originals 3 and 1 with midpoints 9, 8 and 7.
                            zoneId = zoneId + 1;
                            zones[nZones] = new conect();
                            zones[nZones].nam = "P5";
                            zones[nZones].gro1 = "hor_finer_" + name;
                            zones[nZones].gro2 = "hor_finer_" + name;
                            zones[nZones].zoid = zoneId;
                            zones[nZones].p0 = local[2].cid;
                            zones[nZones].p1 = local[3].cid;
                            zones[nZones].p2 = local[7].cid;
                            zones[nZones].p3 = local[1].cid;
                            zones[nZones].p4 = local[9].cid;
                            nZones++;

                            zoneId = zoneId + 1;
                            zones[nZones] = new conect();
                            zones[nZones].nam = "P5";
                            zones[nZones].gro1 = "hor_finer_" + name;
                            zones[nZones].gro2 = "hor_finer_" + name;
                            zones[nZones].zoid = zoneId;
                            zones[nZones].p0 = local[3].cid;
                            zones[nZones].p1 = local[2].cid;
                            zones[nZones].p2 = local[9].cid;
                            zones[nZones].p3 = local[8].cid;
                            zones[nZones].p4 = local[7].cid;
                            nZones++;

                            // The surface is split into four: corner triangles at the tops of
                            // vertices 3, 0 and 1, and the middle triangle 9-7-8 joining the
                            // midpoints.
                            sw1.WriteLine(local[6].cox + " " + local[6].coy + " " + local[6].coz);
                            sw1.WriteLine(local[9].cox + " " + local[9].coy + " " + local[9].coz);
                            sw1.WriteLine(local[8].cox + " " + local[8].coy + " " + local[8].coz);

                            sw1.WriteLine(local[9].cox + " " + local[9].coy + " " + local[9].coz);
                            sw1.WriteLine(local[4].cox + " " + local[4].coy + " " + local[4].coz);
                            sw1.WriteLine(local[7].cox + " " + local[7].coy + " " + local[7].coz);


                            sw1.WriteLine(local[9].cox + " " + local[9].coy + " " + local[9].coz);
                            sw1.WriteLine(local[7].cox + " " + local[7].coy + " " + local[7].coz);
                            sw1.WriteLine(local[8].cox + " " + local[8].coy + " " + local[8].coz);

                            sw1.WriteLine(local[8].cox + " " + local[8].coy + " " + local[8].coz);
                            sw1.WriteLine(local[7].cox + " " + local[7].coy + " " + local[7].coz);
                            sw1.WriteLine(local[5].cox + " " + local[5].coy + " " + local[5].coz);
                        }
                    }
                    else
                    {
                        // Triangles that are not rebuilt are copied from top[i] as left by the
                        // smoothing, not from the local variables above.
                        sw1.WriteLine(top[i].p0.cox + " " + top[i].p0.coy + " " + top[i].p0.coz);
                        sw1.WriteLine(top[i].p1.cox + " " + top[i].p1.coy + " " + top[i].p1.coz);
                        sw1.WriteLine(top[i].p3.cox + " " + top[i].p3.coy + " " + top[i].p3.coz);
                    }
                }
            }
            // The grid and script files are written only when attach is exactly "false".
            if (attach == "false")
            {
                // Grid text: a G line for each point, a Z line for each zone, then the group.
                using (StreamWriter sw2 = File.CreateText(dir + "\\hfiner_" + name + "_Grid.FLAC3D"))
                {
                    for (int i = 0; i < nGrid; i++)
                    {
                        // One line per unique point: its id followed by x, y and z, separated by a
                        // comma and space.
                        sw2.WriteLine("G" + " " + grid[i].cid + ", " + grid[i].cox + ", " + grid[i].coy + ", " + grid[i].coz);
                    }

                    // Zone lines give the type, the zone id and the grid ids. T4 entries carry
                    // four ids and P5 entries five, matching how they were filled.
                    for (int i = 0; i < nZones; i++)
                    {
                        if (zones[i].nam == "T4")
                            sw2.WriteLine("Z" + " " + zones[i].nam + " " + zones[i].zoid + ", " + zones[i].p0 + ", " + zones[i].p1 + ", " + zones[i].p2 + ", " + zones[i].p3);
                        if (zones[i].nam == "P5")
                            sw2.WriteLine("Z" + " " + zones[i].nam + " " + zones[i].zoid + ", " + zones[i].p0 + ", " + zones[i].p1 + ", " + zones[i].p2 + ", " + zones[i].p3 + ", " + zones[i].p4);
                    }
                    // All zones share one group name, so the name is taken from the first zone.
                    // With no zones, the header is skipped.
                    if (nZones > 0)
                    {
                        sw2.WriteLine("ZGROUP" + " " + "'" + zones[0].gro1 + "'" + " slot 1");
                    }
                    // Zone ids follow the header in lines of 15. The extra increment when a line
                    // is flushed keeps the count aligned: the first flush happens at the 16th zone
                    // and writes ids 1 to 15, and the next happens when groupCount + 1 reaches 32,
                    // after 15 more ids.
                    groupCount = 0;
                    line = "";
                    for (int i = 0; i < nZones; i++)
                    {
                        if ((groupCount + 1) % 16 == 0)
                        {
                            sw2.WriteLine(line);
                            line = "";
                            groupCount++;
                        }
                        groupCount++;
                        line = line + zones[i].zoid + " ";
                    }
                    // Whatever remains is written last; this is an empty line when there are no
                    // zones.
                    sw2.WriteLine(line);
                }

                // Script that names the grid file without dir, then merges grid points that lie
                // closer than the tolerance.
                using (StreamWriter sw3 = File.CreateText(dir + "\\hfiner_" + name + ".dat"))
                {
                    // flcopt 1 selects the impgrid and gen merge commands; any other value selects
                    // the zone import and zone gridpoint merge tolerance-absolute pair.
                    if (flcopt == 1)
                    {
                        sw3.WriteLine("impgrid \"" + "hfiner_" + name + "_Grid.FLAC3D" + "\"");
                    }
                    else
                    {
                        sw3.WriteLine("zone import \"" + "hfiner_" + name + "_Grid.FLAC3D" + "\"");
                    }
                    if (flcopt == 1)
                    {
                        // The merge tolerance is one hundredth of the spacing, so a spacing of 5
                        // gives 0.05.
                        sw3.WriteLine("gen merge " + (spacing / 100));
                    }
                    else
                    {
                        sw3.WriteLine("zone gridpoint merge tolerance-absolute " + (spacing / 100));
                    }
                }
            }
        }
    }
}
