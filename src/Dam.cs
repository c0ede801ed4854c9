/*
 * Raises a point cloud read from mesh.gmm to build an embankment whose crest follows one, two or
 * three straight segments, for extra 0, 1 or 2. Each segment's direction becomes an angle, and
 * each joint gets a dividing line halfway between its two segments. A point picks its segment by
 * which side of those lines it lies on. That segment gives a flat crest band with faces falling
 * away on both sides, and the point is raised to that profile, never lowered. All points go to
 * mesh_dam.gmm in input order.
 */
using System;
using System.IO;

namespace GM_330
{
    partial class Program
    {
        /// <summary>
        /// c_ele is the crest height and c_wid the crest width measured square to the axis. upst is
        /// the horizontal run per unit of drop where the point lies below the axis line in y, and
        /// dwst the same beyond the far edge of the crest band. x3,y3 and x4,y4 are read only when
        /// extra calls for them. Any extra other than 0, 1 or 2 matches no branch, and the mesh is
        /// written unchanged.
        /// </summary>
        public void dam(string mesh,double c_ele,double c_wid,double upst,double dwst,double x1,double y1,double x2,double y2,double x3,double y3,double x4,double y4,int extra,string opt)
        {
            // axisY and elev are shared across all points, and elev starts at 0; each profile
            // block below sets elev before it is compared.
            double axisY = 0, ang1, ang2 = 0, ang3 = 0, bis2 = 0, bis3 = 0;
            double px, py, elev=0, dist, min1, min2, min3, min4;
            double nx1 = 0, ny1 = 0, nx2 = 0, ny2 = 0, nx3 = 0, ny3 = 0, nx4 = 0, ny4 = 0;
            int nPoints = 0;
            int k;

            // Fixed capacity: an input with more than 3,000,000 lines fails with an index error
            // while loading.
            coor[] cor_pp = new coor[3000000];

            string[] lines1 = System.IO.File.ReadAllLines(mesh + ".gmm");

            Console.WriteLine("Generating mesh...(Dam)");
            for (k = 0; k < lines1.Length; k++)
            {
                cor_pp[nPoints] = new coor();
                cor_pp[nPoints].cox = Convert.ToDouble(lines1[k].Split(' ')[0]);
                cor_pp[nPoints].coy = Convert.ToDouble(lines1[k].Split(' ')[1]);
                cor_pp[nPoints].coz = Convert.ToDouble(lines1[k].Split(' ')[2]);
                nPoints = nPoints + 1;
            }


            // With opt "true", each vertex in use is moved to the mesh point nearest it in plan,
            // so the crest axis passes through existing mesh points. Distances here use x and y
            // only.
            if (opt == "true")
            {
                // The start values sit far above normal distances, so the first point examined
                // becomes the current nearest unless it lies more than 10^10 away.
                min1 = 10000000000;
                min2 = 10000000000;
                min3 = 10000000000;
                min4 = 10000000000;
                for (k = 0; k < nPoints; k++)
                {
                    dist = Math.Pow(Math.Pow((x1 - cor_pp[k].cox), 2) + Math.Pow((y1 - cor_pp[k].coy), 2), 0.5);
                    if (min1 > dist)
                    {
                        nx1 = cor_pp[k].cox;
                        ny1 = cor_pp[k].coy;
                        min1 = dist;
                    }
                    dist = Math.Pow(Math.Pow((x2 - cor_pp[k].cox), 2) + Math.Pow((y2 - cor_pp[k].coy), 2), 0.5);
                    if (min2 > dist)
                    {
                        nx2 = cor_pp[k].cox;
                        ny2 = cor_pp[k].coy;
                        min2 = dist;
                    }
                    // x3 is searched for two or three segments and x4 only for three; vertices not
                    // in use keep their input values.
                    if (extra == 1 || extra == 2)
                    {
                        dist = Math.Pow(Math.Pow((x3 - cor_pp[k].cox), 2) + Math.Pow((y3 - cor_pp[k].coy), 2), 0.5);
                        if (min3 > dist)
                        {
                            nx3 = cor_pp[k].cox;
                            ny3 = cor_pp[k].coy;
                            min3 = dist;
                        }
                    }
                    if (extra == 2)
                    {
                        dist = Math.Pow(Math.Pow((x4 - cor_pp[k].cox), 2) + Math.Pow((y4 - cor_pp[k].coy), 2), 0.5);
                        if (min4 > dist)
                        {
                            nx4 = cor_pp[k].cox;
                            ny4 = cor_pp[k].coy;
                            min4 = dist;
                        }
                    }
                }
                x1 = nx1;
                y1 = ny1;
                x2 = nx2;
                y2 = ny2;
                if (extra == 1 || extra == 2)
                {
                    x3 = nx3;
                    y3 = ny3;
                }
                if (extra == 2)
                {
                    x4 = nx4;
                    y4 = ny4;
                }
            }

            // ang1 is the direction from vertex 1 to vertex 2, counterclockwise from +x, with
            // 3.14159 and 1.5707950 serving as π and π/2 throughout. A vertical segment is handled
            // apart because the slope would divide by zero there.
            if (x2 == x1)
            {
                if ((y2 - y1) < 0)
                {
                    ang1 = 1.5707950e0 * 3;
                }
                else
                {
                    ang1 = 1.5707950e0;
                }
            }
            else
            {
                ang1 = Math.Atan((y2 - y1) / (x2 - x1));
            }
            // Math.Atan returns angles only between -π/2 and π/2, so the signs of dy and dx move
            // the result into its quadrant. For a non-vertical segment this gives an angle from 0
            // up to 2π. Example: from (0,0) to (-1,-1), Atan(1) = π/4, and both deltas negative
            // add π for 5π/4. Later code uses the angle only through Tan, Cos and the joint lines.
            if ((y2 - y1) < 0)
            {
                if ((x2 - x1) < 0)
                {
                    ang1 = ang1 + 3.14159;
                }
                else
                {
                    ang1 = ang1 + (3.14159 * 2);
                }
            }
            else
            {
                if ((x2 - x1) < 0)
                {
                    ang1 = ang1 + 3.14159;
                }
            }

            // ang2 is built the same way for the segment from vertex 2 to vertex 3.
            if (extra == 1 || extra == 2)
            {
                if (x3 == x2)
                {
                    if ((y3 - y2) < 0)
                    {
                        ang2 = 1.5707950e0 * 3;
                    }
                    else
                    {
                        ang2 = 1.5707950e0;
                    }
                }
                else
                {
                    ang2 = Math.Atan((y3 - y2) / (x3 - x2));
                }
                if ((y3 - y2) < 0)
                {
                    if ((x3 - x2) < 0)
                    {
                        ang2 = ang2 + 3.14159;
                    }
                    else
                    {
                        ang2 = ang2 + (3.14159 * 2);
                    }
                }
                else
                {
                    if ((x3 - x2) < 0)
                    {
                        ang2 = ang2 + 3.14159;
                    }
                }
                // bis2 fixes the dividing line at joint 2. The region tests use the line through
                // (x2, y2) with slope -tan(bis2), which has direction (ang1 + ang2)/2 + π/2,
                // halfway between the two segments. Example: ang1 = 0 (east) then ang2 = π/2
                // (north) give bis2 = π/4, a line of slope -1 through the corner.
                bis2 = (3.14159 - ang1 - ang2) / 2;
                // Adding or subtracting π leaves tan(bis2), and so the line, unchanged while
                // bringing bis2 into the range -π/2 to π/2. Its sign then decides which side of
                // the line goes with which segment.
                if (bis2 < (-3.14159))
                {
                    bis2 = 3.14159 + bis2;
                }
                if (bis2 < (-1.5707950e0))
                {
                    bis2 = 3.14159 + bis2;
                }
                if (bis2 > 1.5707950e0)
                {
                    bis2 = bis2 - 3.14159;
                }
            }

            // For three segments, ang3 and the dividing line bis3 at joint 3 are built exactly as
            // ang2 and bis2 are for joint 2.
            if (extra == 2)
            {
                if (x4 == x3)
                {
                    if ((y4 - y3) < 0)
                    {
                        ang3 = 1.5707950e0 * 3;
                    }
                    else
                    {
                        ang3 = 1.5707950e0;
                    }
                }
                else
                {
                    ang3 = Math.Atan((y4 - y3) / (x4 - x3));
                }
                if ((y4 - y3) < 0)
                {
                    if ((x4 - x3) < 0)
                    {
                        ang3 = ang3 + 3.14159;
                    }
                    else
                    {
                        ang3 = ang3 + (3.14159 * 2);
                    }
                }
                else
                {
                    if ((x4 - x3) < 0)
                    {
                        ang3 = ang3 + 3.14159;
                    }
                }
                bis3 = (3.14159 - ang2 - ang3) / 2;
                if (bis3 < (-3.14159))
                {
                    bis3 = 3.14159 + bis3;
                }
                if (bis3 < (-1.5707950e0))
                {
                    bis3 = 3.14159 + bis3;
                }
                if (bis3 > 1.5707950e0)
                {
                    bis3 = bis3 - 3.14159;
                }
            }

            // For two segments, a bis2 still above π/2 stops the run with a message and waits for
            // a key; the return comes before the output file is created.
            if (bis2 > 1.5707950e0 && extra == 1)
            {
                Console.WriteLine("ERROR: Not Possible Geometry");
                Console.ReadKey();
                return;
            }

            // Each loaded point is written once, whether or not it was raised.
            using (StreamWriter arc1 = File.CreateText(mesh + "_dam.gmm"))
            {
                for (int i = 0; i < nPoints; i++)
                {
                    px = cor_pp[i].cox;
                    py = cor_pp[i].coy;
                    // Two segments: L = (x2 - px)·tan(bis2) + y2 is the height of the joint line
                    // at the point's x, and comparing L with py places the point on one side of
                    // the joint.
                    if (extra == 1)
                    {
                        if (((x2 - px) * Math.Tan(bis2) + y2) > py)
                        {
                            // With bis2 negative, the side where the joint line lies above py
                            // belongs to segment 2. With bis2 zero or positive, that side belongs
                            // to segment 1.
                            if (bis2 < 0)
                            {
                                // axisY is where the axis line through vertex 2 at angle ang2
                                // crosses the point's x. The perpendicular distance to that line
                                // is the vertical gap times cos(ang2), and c_wid / cos(ang2) turns
                                // the crest width into a vertical gap.
                                axisY = (px - x2) * Math.Tan(ang2) + y2;
                                if (py < axisY)
                                {
                                    // Upstream face: the height falls one unit for every upst
                                    // units of perpendicular distance from the axis.
                                    elev = c_ele - (axisY - py) * Math.Cos(ang2) / upst;
                                }
                                if (axisY <= py && py <= axisY + c_wid / Math.Cos(ang2))
                                {
                                    elev = c_ele;
                                }
                                // Worked numbers, with angle 0, c_ele 50, c_wid 6, upst 2, dwst 3
                                // and axisY 10: py 4 gives 50 - 6/2 = 47, py 14 lies on the crest
                                // at 50, and py 22 gives 50 - (22 - 10 - 6)/3 = 48.
                                if (py > axisY + c_wid / Math.Cos(ang2))
                                {
                                    elev = c_ele - (py - axisY - c_wid / Math.Cos(ang2)) * Math.Cos(ang2) / dwst;
                                }
                                // The profile only fills: a point already higher than it keeps its
                                // own height, so ground above the embankment is not cut.
                                if (elev > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = elev;
                                }
                            }
                            else
                            {
                                // Same profile, measured from the axis through vertex 1 at angle
                                // ang1. Every segment block in this method repeats this pattern
                                // with its own vertex and angle.
                                axisY = (px - x1) * Math.Tan(ang1) + y1;
                                if (py < axisY)
                                {
                                    elev = c_ele - (axisY - py) * Math.Cos(ang1) / upst;
                                }
                                if (axisY <= py && py <= axisY + c_wid / Math.Cos(ang1))
                                {
                                    elev = c_ele;
                                }
                                if (py > axisY + c_wid / Math.Cos(ang1))
                                {
                                    elev = c_ele - (py - axisY - c_wid / Math.Cos(ang1)) * Math.Cos(ang1) / dwst;
                                }
                                if (elev > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = elev;
                                }

                            }
                        }
                        else
                        {
                            // On or below the joint line the roles swap: bis2 negative picks
                            // segment 1, otherwise segment 2.
                            if (bis2 < 0)
                            {
                                axisY = (px - x1) * Math.Tan(ang1) + y1;
                                if (py < axisY)
                                {
                                    elev = c_ele - (axisY - py) * Math.Cos(ang1) / upst;
                                }
                                if (axisY <= py && py <= axisY + c_wid / Math.Cos(ang1))
                                {
                                    elev = c_ele;
                                }
                                if (py > axisY + c_wid / Math.Cos(ang1))
                                {
                                    elev = c_ele - (py - axisY - c_wid / Math.Cos(ang1)) * Math.Cos(ang1) / dwst;
                                }
                                if (elev > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = elev;
                                }
                            }
                            else
                            {
                                axisY = (px - x2) * Math.Tan(ang2) + y2;
                                if (py < axisY)
                                {
                                    elev = c_ele - (axisY - py) * Math.Cos(ang2) / upst;
                                }
                                if (axisY <= py && py <= axisY + c_wid / Math.Cos(ang2))
                                {
                                    elev = c_ele;
                                }
                                if (py > axisY + c_wid / Math.Cos(ang2))
                                {
                                    elev = c_ele - (py - axisY - c_wid / Math.Cos(ang2)) * Math.Cos(ang2) / dwst;
                                }
                                if (elev > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = elev;
                                }
                            }
                        }
                    }
                    // Three segments: two joint lines split the plane, L2 through vertex 2 using
                    // tan(bis2) and L3 through vertex 3 using tan(bis3). Each of the four sign
                    // combinations of bis2 and bis3 has its own three tests, picking segment 1, 2
                    // or 3. A point that passes none of its three tests is written with its input
                    // height.
                    if (extra == 2)
                    {
                        // Both bis values negative. If bis2 or bis3 is exactly zero, none of the
                        // four combinations applies, and every point keeps its input height.
                        if (bis2 < 0 && bis3 < 0)
                        {
                            // Both joint lines below the point: segment 1, from vertex 1. A point
                            // with L2 below and L3 above it matches none of the three tests here.
                            if ((((x2 - px) * Math.Tan(bis2) + y2) < py) && (((x3 - px) * Math.Tan(bis3) + y3) < py))
                            {
                                axisY = (px - x1) * Math.Tan(ang1) + y1;
                                if (py < axisY)
                                {
                                    elev = c_ele - (axisY - py) * Math.Cos(ang1) / upst;
                                }
                                if (axisY <= py && py <= axisY + c_wid / Math.Cos(ang1))
                                {
                                    elev = c_ele;
                                }
                                if (py > axisY + c_wid / Math.Cos(ang1))
                                {
                                    elev = c_ele - (py - axisY - c_wid / Math.Cos(ang1)) * Math.Cos(ang1) / dwst;
                                }
                                if (elev > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = elev;
                                }
                            }
                            // L2 at or above the point and L3 at or below it: the middle segment,
                            // from vertex 2 at ang2.
                            if ((((x2 - px) * Math.Tan(bis2) + y2) >= py) && (((x3 - px) * Math.Tan(bis3) + y3) <= py))
                            {
                                axisY = (px - x2) * Math.Tan(ang2) + y2;
                                if (py < axisY)
                                {
                                    elev = c_ele - (axisY - py) * Math.Cos(ang2) / upst;
                                }
                                if (axisY <= py && py <= axisY + c_wid / Math.Cos(ang2))
                                {
                                    elev = c_ele;
                                }
                                if (py > axisY + c_wid / Math.Cos(ang2))
                                {
                                    elev = c_ele - (py - axisY - c_wid / Math.Cos(ang2)) * Math.Cos(ang2) / dwst;
                                }
                                if (elev > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = elev;
                                }
                            }
                            // Both joint lines above the point: segment 3, from vertex 3 at ang3.
                            if ((((x2 - px) * Math.Tan(bis2) + y2) > py) && (((x3 - px) * Math.Tan(bis3) + y3) > py))
                            {
                                axisY = (px - x3) * Math.Tan(ang3) + y3;
                                if (py < axisY)
                                {
                                    elev = c_ele - (axisY - py) * Math.Cos(ang3) / upst;
                                }
                                if (axisY <= py && py <= axisY + c_wid / Math.Cos(ang3))
                                {
                                    elev = c_ele;
                                }
                                if (py > axisY + c_wid / Math.Cos(ang3))
                                {
                                    elev = c_ele - (py - axisY - c_wid / Math.Cos(ang3)) * Math.Cos(ang3) / dwst;
                                }
                                if (elev > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = elev;
                                }
                            }
                        }
                        // With bis3 positive, every test on L3 is reversed compared with the case
                        // where both are negative, while the tests on L2 stay the same.
                        if (bis2 < 0 && bis3 > 0)
                        {
                            if ((((x2 - px) * Math.Tan(bis2) + y2) < py) && (((x3 - px) * Math.Tan(bis3) + y3) > py))
                            {
                                // Segment 1 region for this sign combination.
                                axisY = (px - x1) * Math.Tan(ang1) + y1;
                                if (py < axisY)
                                {
                                    elev = c_ele - (axisY - py) * Math.Cos(ang1) / upst;
                                }
                                if (axisY <= py && py <= axisY + c_wid / Math.Cos(ang1))
                                {
                                    elev = c_ele;
                                }
                                if (py > axisY + c_wid / Math.Cos(ang1))
                                {
                                    elev = c_ele - (py - axisY - c_wid / Math.Cos(ang1)) * Math.Cos(ang1) / dwst;
                                }
                                if (elev > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = elev;
                                }
                            }
                            if ((((x2 - px) * Math.Tan(bis2) + y2) >= py) && (((x3 - px) * Math.Tan(bis3) + y3) >= py))
                            {
                                // Segment 2 region; the comparisons here are inclusive on both
                                // lines.
                                axisY = (px - x2) * Math.Tan(ang2) + y2;
                                if (py < axisY)
                                {
                                    elev = c_ele - (axisY - py) * Math.Cos(ang2) / upst;
                                }
                                if (axisY <= py && py <= axisY + c_wid / Math.Cos(ang2))
                                {
                                    elev = c_ele;
                                }
                                if (py > axisY + c_wid / Math.Cos(ang2))
                                {
                                    elev = c_ele - (py - axisY - c_wid / Math.Cos(ang2)) * Math.Cos(ang2) / dwst;
                                }
                                if (elev > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = elev;
                                }
                            }
                            if ((((x2 - px) * Math.Tan(bis2) + y2) > py) && (((x3 - px) * Math.Tan(bis3) + y3) < py))
                            {
                                // Segment 3 region for this sign combination.
                                axisY = (px - x3) * Math.Tan(ang3) + y3;
                                if (py < axisY)
                                {
                                    elev = c_ele - (axisY - py) * Math.Cos(ang3) / upst;
                                }
                                if (axisY <= py && py <= axisY + c_wid / Math.Cos(ang3))
                                {
                                    elev = c_ele;
                                }
                                if (py > axisY + c_wid / Math.Cos(ang3))
                                {
                                    elev = c_ele - (py - axisY - c_wid / Math.Cos(ang3)) * Math.Cos(ang3) / dwst;
                                }
                                if (elev > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = elev;
                                }
                            }
                        }
                        // With bis2 positive and bis3 negative, every test on L2 is reversed
                        // compared with the case where both are negative, while the tests on L3
                        // stay the same.
                        if (bis2 > 0 && bis3 < 0)
                        {
                            if ((((x2 - px) * Math.Tan(bis2) + y2) > py) && (((x3 - px) * Math.Tan(bis3) + y3) < py))
                            {
                                axisY = (px - x1) * Math.Tan(ang1) + y1;
                                if (py < axisY)
                                {
                                    elev = c_ele - (axisY - py) * Math.Cos(ang1) / upst;
                                }
                                if (axisY <= py && py <= axisY + c_wid / Math.Cos(ang1))
                                {
                                    elev = c_ele;
                                }
                                if (py > axisY + c_wid / Math.Cos(ang1))
                                {
                                    elev = c_ele - (py - axisY - c_wid / Math.Cos(ang1)) * Math.Cos(ang1) / dwst;
                                }
                                if (elev > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = elev;
                                }
                            }
                            // Middle segment region, again inclusive on both lines.
                            if ((((x2 - px) * Math.Tan(bis2) + y2) <= py) && (((x3 - px) * Math.Tan(bis3) + y3) <= py))
                            {
                                axisY = (px - x2) * Math.Tan(ang2) + y2;
                                if (py < axisY)
                                {
                                    elev = c_ele - (axisY - py) * Math.Cos(ang2) / upst;
                                }
                                if (axisY <= py && py <= axisY + c_wid / Math.Cos(ang2))
                                {
                                    elev = c_ele;
                                }
                                if (py > axisY + c_wid / Math.Cos(ang2))
                                {
                                    elev = c_ele - (py - axisY - c_wid / Math.Cos(ang2)) * Math.Cos(ang2) / dwst;
                                }
                                if (elev > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = elev;
                                }
                            }
                            if ((((x2 - px) * Math.Tan(bis2) + y2) < py) && (((x3 - px) * Math.Tan(bis3) + y3) > py))
                            {
                                axisY = (px - x3) * Math.Tan(ang3) + y3;
                                if (py < axisY)
                                {
                                    elev = c_ele - (axisY - py) * Math.Cos(ang3) / upst;
                                }
                                if (axisY <= py && py <= axisY + c_wid / Math.Cos(ang3))
                                {
                                    elev = c_ele;
                                }
                                if (py > axisY + c_wid / Math.Cos(ang3))
                                {
                                    elev = c_ele - (py - axisY - c_wid / Math.Cos(ang3)) * Math.Cos(ang3) / dwst;
                                }
                                if (elev > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = elev;
                                }
                            }
                        }
                        // With both positive, every test on both lines is reversed compared with
                        // the case where both are negative.
                        if (bis2 > 0 && bis3 > 0)
                        {
                            if ((((x2 - px) * Math.Tan(bis2) + y2) > py) && (((x3 - px) * Math.Tan(bis3) + y3) > py))
                            {
                                axisY = (px - x1) * Math.Tan(ang1) + y1;
                                if (py < axisY)
                                {
                                    elev = c_ele - (axisY - py) * Math.Cos(ang1) / upst;
                                }
                                if (axisY <= py && py <= axisY + c_wid / Math.Cos(ang1))
                                {
                                    elev = c_ele;
                                }
                                if (py > axisY + c_wid / Math.Cos(ang1))
                                {
                                    elev = c_ele - (py - axisY - c_wid / Math.Cos(ang1)) * Math.Cos(ang1) / dwst;
                                }
                                if (elev > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = elev;
                                }
                            }
                            // Middle segment region: L2 at or below the point and L3 at or above
                            // it.
                            if ((((x2 - px) * Math.Tan(bis2) + y2) <= py) && (((x3 - px) * Math.Tan(bis3) + y3) >= py))
                            {
                                axisY = (px - x2) * Math.Tan(ang2) + y2;
                                if (py < axisY)
                                {
                                    elev = c_ele - (axisY - py) * Math.Cos(ang2) / upst;
                                }
                                if (axisY <= py && py <= axisY + c_wid / Math.Cos(ang2))
                                {
                                    elev = c_ele;
                                }
                                if (py > axisY + c_wid / Math.Cos(ang2))
                                {
                                    elev = c_ele - (py - axisY - c_wid / Math.Cos(ang2)) * Math.Cos(ang2) / dwst;
                                }
                                if (elev > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = elev;
                                }
                            }
                            if ((((x2 - px) * Math.Tan(bis2) + y2) < py) && (((x3 - px) * Math.Tan(bis3) + y3) < py))
                            {
                                axisY = (px - x3) * Math.Tan(ang3) + y3;
                                if (py < axisY)
                                {
                                    elev = c_ele - (axisY - py) * Math.Cos(ang3) / upst;
                                }
                                if (axisY <= py && py <= axisY + c_wid / Math.Cos(ang3))
                                {
                                    elev = c_ele;
                                }
                                if (py > axisY + c_wid / Math.Cos(ang3))
                                {
                                    elev = c_ele - (py - axisY - c_wid / Math.Cos(ang3)) * Math.Cos(ang3) / dwst;
                                }
                                if (elev > cor_pp[i].coz)
                                {
                                    cor_pp[i].coz = elev;
                                }
                            }
                        }
                    }
                    // One segment: the profile is built from the line through vertex 1 at ang1.
                    // Vertex 2 only sets that direction, so the embankment runs across the whole
                    // mesh rather than stopping at either vertex.
                    if (extra == 0)
                    {
                        axisY = (px - x1) * Math.Tan(ang1) + y1;
                        if (py < axisY)
                        {
                            elev = c_ele - (axisY - py) * Math.Cos(ang1) / upst;
                        }
                        if (axisY <= py && py <= axisY + c_wid / Math.Cos(ang1))
                        {
                            elev = c_ele;
                        }
                        if (py > axisY + c_wid / Math.Cos(ang1))
                        {
                            elev = c_ele - (py - axisY - c_wid / Math.Cos(ang1)) * Math.Cos(ang1) / dwst;
                        }
                        if (elev > cor_pp[i].coz)
                        {
                            cor_pp[i].coz = elev;
                        }

                    }
                    // x and y are written as read; only z may have changed.
                    arc1.WriteLine(px.ToString() + " " + py.ToString() + " " + cor_pp[i].coz.ToString());
                }
            }
        }
    }
}
