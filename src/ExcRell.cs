/*
 * Reshapes a ground mesh read from "<mesh>.gmm", one "x y z" point per line, so that it follows an
 * excavation or fill bounded by a closed ring of corner points, then writes every point, in input
 * order, to "<mesh>_<ch_ex_re>.gmm". The corners may first be snapped onto their nearest ground
 * points in plan. Each corner is then offset along its bisector, to the left of the ring's travel
 * direction, which builds an outer ring one slope-band width away. Ground points inside the ring
 * are clamped to a level or an inclined plane, and points in the band between the two rings are
 * clamped to a side slope that changes by 1/slop per unit of horizontal distance from the band's
 * boundary edge. Points in no band keep their ground height, and the corner array is shared by all
 * stages and changed in place by the snapping step.
 */
using System;
using System.IO;

namespace GM_330
{
    partial class Program
    {
        /// <summary>
        /// list_cor_in_o is read at indices 0..ncor+1, where entry ncor repeats entry 0 and entry
        /// ncor+1 repeats entry 1, so the ring closes; the fixed 22-slot arrays below limit ncor to
        /// 20. slop is horizontal run per unit of height and overd is the height the side slope
        /// spans. in_elev is used for a level design surface, and ap1..dp1 are the coefficients of
        /// the plane ap1*x + bp1*y + cp1*z + dp1 = 0 otherwise, so cp1 must be nonzero.
        /// </summary>
        public void exc_rell_v2(string mesh, coor_er[] list_cor_in_o, double slop, double overd, string hor_sur, double in_elev, double ap1, double bp1, double cp1, double dp1, string ch_ex_re, int ncor,string opt_snap, string opt_sm_in, string[] li_sm_in)
        {

            // Scratch values shared by every stage and overwritten freely; none of them carries
            // meaning from one corner or ground point to the next, except elevPrev and elevNext
            // inside one angle trial.
            double segSlope, dx1, dy1, dx2, dy2, windAngle, sign, px, py, distStart, distEnd, segLen, elevPrev = 0, elevNext = 0;
            double minVal, tmp, bestAngle, horDist, grad, lineY, footX, footY, dirPrev, dirNext, halfAngle, bisAngle, offsetDist, dist, elev, trialX, trialY, trialAngle, step;
            int mode, nGround = 0, minIdx;
            bool inside;
            // Offset ring, filled at indices 1..ncor plus a closing copy at ncor+1, so 22 slots
            // allow at most 20 corners.
            coor_er[] outer = new coor_er[22];
            // Output points, one per ground point; the capacity of 3,000,000 is a hard limit, and
            // a larger mesh fails with an index exception while the file is being read.
            coor_er[] result = new coor_er[3000000];
            // Parsed input points, with the same 3,000,000 capacity as the output buffer they are
            // copied into.
            coor[] ground = new coor[3000000];
            // Nearest ground point per corner during snapping; the bet field holds the best plan
            // distance found so far, not an angle.
            coor_er[] snapped = new coor_er[22];
            // One scan of 200 trial directions, where del_z is the height mismatch between the two
            // neighbouring side slopes and delta is the trial angle.
            Delta_Z_min[] candidates = new Delta_Z_min[200];
            // The 20 trial angles with the smallest mismatch, carried from one search pass to the
            // next.
            double[] bestAngles = new double[20];
            // Folds the alternative flag value into "yes", so every later horizontal-surface test
            // only has to compare against "yes".
            if (hor_sur == "hor_ch_yes")
            {
                hor_sur = "yes";
            }
            // The whole mesh is read into memory at once, and the extension is appended here, so
            // callers pass the name without ".gmm".
            string[] lines = System.IO.File.ReadAllLines(mesh + ".gmm");
            // Only the exact string "exc" selects excavation (mode 1); any other value, including
            // null, selects fill (mode 2).
            if (ch_ex_re == "exc")
            {
                System.Console.WriteLine("Generating mesh...(Excavation)");
                mode = 1;
            }
            else
            {
                System.Console.WriteLine("Generating mesh...(Fill)");
                mode = 2;
            }
            for (int i = 0; i < lines.Length; i++)
            {
                ground[nGround] = new coor();
                ground[nGround].cox = Convert.ToDouble((lines[i].Split(' '))[0]);
                ground[nGround].coy = Convert.ToDouble((lines[i].Split(' '))[1]);
                ground[nGround].coz = Convert.ToDouble((lines[i].Split(' '))[2]);
                nGround++;
            }
            //按照设定是否地面点贴线
            if (opt_snap == "true")
            {
                // Seeds each corner's best distance with 1e10, so the first ground point examined
                // always replaces it.
                for(var j=0; j<ncor; j++)
                {
                    snapped[j] = new coor_er();
                    snapped[j].bet = 10000000000;
                }
                // Brute-force nearest search over every ground point for every corner, measured in
                // plan (x, y) only. The strict comparison keeps the first point found among
                // equally near ones, and only x and y are copied, so corners keep their own z.
                for (var j = 0; j < nGround; j++)
                {
                    for(var k=0; k<ncor; k++)
                    {
                        dist = Math.Pow(Math.Pow(list_cor_in_o[k].cox - ground[j].cox, 2) + Math.Pow(list_cor_in_o[k].coy - ground[j].coy, 2), 0.5);
                        if(snapped[k].bet > dist)
                        {
                            snapped[k].cox = ground[j].cox;
                            snapped[k].coy = ground[j].coy;
                            snapped[k].bet = dist;
                        }
                    }
                }
                // Writes the snapped positions back into the caller's array, which is why the
                // corner array is changed for the rest of the method and for the caller.
                for (var j = 0; j < ncor; j++)
                {
                    list_cor_in_o[j].cox = snapped[j].cox;
                    list_cor_in_o[j].coy = snapped[j].coy;
                }
                // Rebuilds the two wrap-around entries from the snapped corners 0 and 1, so the
                // closing copies stay identical to the ring's first two corners after snapping.
                list_cor_in_o[ncor].cox = snapped[0].cox;
                list_cor_in_o[ncor].coy = snapped[0].coy;
                list_cor_in_o[ncor+1].cox = snapped[1].cox;
                list_cor_in_o[ncor+1].coy = snapped[1].coy;
            }
            //按照设定贴线计算坡度线
            for (int i = 1; i <= ncor; i++)
            {
                // dirPrev becomes the heading of edge i-1 to i. A vertical edge takes pi/2 or
                // 3pi/2 directly, because the Atan argument would divide by zero.
                if (list_cor_in_o[i].cox == list_cor_in_o[i - 1].cox)
                {
                    if ((list_cor_in_o[i].coy - list_cor_in_o[i - 1].coy) < 0)
                    {
                        dirPrev = 4.712384999999999;
                    }
                    else
                    {
                        dirPrev = 1.570795;
                    }
                }
                else
                {
                    // Atan only returns values in (-pi/2, pi/2), and the quadrant corrections
                    // below move the result onto the full circle. For example, dx=-1 and dy=-1
                    // give atan(1)=0.785, plus pi gives 3.93 (5pi/4).
                    dirPrev = Math.Atan((list_cor_in_o[i].coy - list_cor_in_o[i - 1].coy) / (list_cor_in_o[i].cox - list_cor_in_o[i - 1].cox));
                }
                // Quadrant correction: a third-quadrant direction gets +pi, a fourth-quadrant one
                // +2pi, and a second-quadrant one +pi. For example, dx=1 and dy=-1 give -pi/4 +
                // 2pi = 7pi/4.
                if ((list_cor_in_o[i].coy - list_cor_in_o[i - 1].coy) < 0)
                {
                    if ((list_cor_in_o[i].cox - list_cor_in_o[i - 1].cox) < 0)
                    {
                        dirPrev = dirPrev + 3.141590;
                    }
                    else
                    {
                        dirPrev = dirPrev + 6.283180;
                    }
                }
                else if ((list_cor_in_o[i].cox - list_cor_in_o[i - 1].cox) < 0)
                {
                    dirPrev += 3.141590;
                }
                // The same heading calculation is repeated for edge i to i+1, giving dirNext.
                if (list_cor_in_o[i + 1].cox == list_cor_in_o[i].cox)
                {
                    if ((list_cor_in_o[i + 1].coy - list_cor_in_o[i].coy) < 0)
                    {
                        dirNext = 4.712384999999999;
                    }
                    else
                    {
                        dirNext = 1.570795;
                    }
                }
                else
                {
                    dirNext = Math.Atan((list_cor_in_o[i + 1].coy - list_cor_in_o[i].coy) / (list_cor_in_o[i + 1].cox - list_cor_in_o[i].cox));
                }
                if ((list_cor_in_o[i + 1].coy - list_cor_in_o[i].coy) < 0)
                {
                    if ((list_cor_in_o[i + 1].cox - list_cor_in_o[i].cox) < 0)
                    {
                        dirNext = dirNext + 3.141590;
                    }
                    else
                    {
                        dirNext = dirNext + 6.283180;
                    }
                }
                else if ((list_cor_in_o[i + 1].cox - list_cor_in_o[i].cox) < 0)
                {
                    dirNext = dirNext + 3.141590;
                }
                // halfAngle is half the angle between the two edges at corner i. bisAngle is
                // chosen so that the direction (-cos, sin) used below equals the mean heading plus
                // pi/2, that is, left of travel. For an east-then-north turn (dirPrev=0,
                // dirNext=pi/2), halfAngle=3pi/4 and bisAngle=pi/4, and the point lands at (-d, d)
                // from the corner.
                halfAngle = (3.141590 - dirPrev + dirNext) / 2;
                bisAngle = (3.141590 - dirPrev - dirNext) / 2;
                // halfAngle is zero when the next edge heads exactly opposite the previous one;
                // sin would then be zero, so the unscaled band width is used instead of dividing.
                if (halfAngle == 0)
                {
                    offsetDist = slop * overd;
                }
                else
                {
                    // Dividing by sin(halfAngle) keeps the offset point a perpendicular distance
                    // slop*overd from both edges. For a straight run, sin(pi/2)=1; for a 90-degree
                    // turn, sin(3pi/4)=0.707 gives 1.414*slop*overd, which is exactly d from each
                    // edge.
                    offsetDist = slop * overd / (Math.Sin(halfAngle));
                }
                // The direction search runs only for an inclined design surface with smoothing on
                // and this corner flagged "1". Short-circuit evaluation means li_sm_in is indexed
                // only when the first two tests pass, and it needs entries up to index ncor.
                if ((hor_sur != "yes") && (opt_sm_in == "true") && (li_sm_in[i] == "1"))
                {
                    // Coarse scan of 200 angles from step up to 2*bisAngle. For example,
                    // bisAngle=pi/4 gives step=0.00785 and a last trial of 1.571; a negative
                    // bisAngle scans negative angles.
                    step = bisAngle / 100;
                    trialAngle = 0;
                    for (int j = 0; j < 200; j++)
                    {
                        trialAngle = trialAngle + step;
                        // Each trial point lies on a circle of radius offsetDist around the corner
                        // and uses the same direction convention as the final offset, so a chosen
                        // angle can directly replace bisAngle.
                        trialX = list_cor_in_o[i].cox - (Math.Cos(trialAngle)) * offsetDist;
                        trialY = list_cor_in_o[i].coy + (Math.Sin(trialAngle)) * offsetDist;
                        // elevPrev is the height the side slope of the previous edge would give at
                        // the trial point: the design height at the foot of the perpendicular on
                        // that edge plus horDist/slop.
                        if (list_cor_in_o[i].cox == list_cor_in_o[i - 1].cox)
                        {
                            // For a vertical edge, the perpendicular distance is just the x
                            // difference, and the base height is interpolated linearly in y.
                            horDist = Math.Abs(trialX - list_cor_in_o[i - 1].cox);
                            grad = (list_cor_in_o[i].coz - list_cor_in_o[i - 1].coz) / (list_cor_in_o[i].coy - list_cor_in_o[i - 1].coy);
                            elev = (trialY - list_cor_in_o[i - 1].coy) * grad + list_cor_in_o[i - 1].coz;
                            elevPrev = horDist / slop + elev;
                        }
                        else
                        {
                            // grad first holds the edge's plan slope dy/dx, used to find the edge
                            // line's y at trialX, and is later reused for height change per unit
                            // of edge length.
                            grad = (list_cor_in_o[i].coy - list_cor_in_o[i - 1].coy) / (list_cor_in_o[i].cox - list_cor_in_o[i - 1].cox);
                            lineY = (trialX - list_cor_in_o[i - 1].cox) * grad + list_cor_in_o[i - 1].coy;
                            // The vertical gap to the line times |cos heading| is the
                            // perpendicular distance. With a gap of 3, heading 0 gives 3, and
                            // heading pi/4 gives 2.12.
                            horDist = Math.Abs((lineY - trialY) * Math.Cos(dirPrev));
                            // The foot of the perpendicular is found by projecting the trial point
                            // onto the line through (trialX, lineY) along the edge's heading.
                            footX = trialX - Math.Sin(dirPrev) * (lineY - trialY) * Math.Cos(dirPrev);
                            footY = lineY - Math.Sin(dirPrev) * (lineY - trialY) * Math.Sin(dirPrev);
                            segLen = Math.Pow(Math.Pow(list_cor_in_o[i].cox - list_cor_in_o[i - 1].cox, 2) + Math.Pow(list_cor_in_o[i].coy - list_cor_in_o[i - 1].coy, 2), 0.5);
                            distStart = Math.Pow(Math.Pow(list_cor_in_o[i - 1].cox - footX, 2) + Math.Pow(list_cor_in_o[i - 1].coy - footY, 2), 0.5);
                            distEnd = Math.Pow(Math.Pow(list_cor_in_o[i].cox - footX, 2) + Math.Pow(list_cor_in_o[i].coy - footY, 2), 0.5);
                            grad = (list_cor_in_o[i].coz - list_cor_in_o[i - 1].coz) / segLen;
                            // A foot beyond either end is extrapolated along the edge's gradient:
                            // backwards when it is nearer the start, forwards otherwise. With
                            // segLen 10, z from 0 to 5 (grad 0.5), a foot 2 before the start gives
                            // -1, and a foot 2 past the end gives 6.
                            if ((distStart > segLen) || (distEnd > segLen))
                            {
                                if (distStart < distEnd)
                                {
                                    elev = list_cor_in_o[i - 1].coz - distStart * grad;
                                }
                                else
                                {
                                    elev = list_cor_in_o[i - 1].coz + distStart * grad;
                                }
                            }
                            else
                            {
                                elev = list_cor_in_o[i - 1].coz + distStart * grad;
                            }
                            elevPrev = horDist / slop + elev;
                        }
                        // The same calculation for the next edge, measured from corner i toward
                        // corner i+1, gives elevNext.
                        if (list_cor_in_o[i + 1].cox == list_cor_in_o[i].cox)
                        {
                            horDist = Math.Abs(trialX - list_cor_in_o[i].cox);
                            grad = (list_cor_in_o[i + 1].coz - list_cor_in_o[i].coz) / (list_cor_in_o[i + 1].coy - list_cor_in_o[i].coy);
                            elev = (trialY - list_cor_in_o[i].coy) * grad + list_cor_in_o[i].coz;
                            elevNext = horDist / slop + elev;
                        }
                        else
                        {
                            grad = (list_cor_in_o[i + 1].coy - list_cor_in_o[i].coy) / (list_cor_in_o[i + 1].cox - list_cor_in_o[i].cox);
                            lineY = (trialX - list_cor_in_o[i].cox) * grad + list_cor_in_o[i].coy;
                            horDist = Math.Abs((lineY - trialY) * Math.Cos(dirNext));
                            footX = trialX - Math.Sin(dirNext) * (lineY - trialY) * Math.Cos(dirNext);
                            footY = lineY - Math.Sin(dirNext) * (lineY - trialY) * Math.Sin(dirNext);
                            segLen = Math.Pow(Math.Pow(list_cor_in_o[i + 1].cox - list_cor_in_o[i].cox, 2) + Math.Pow(list_cor_in_o[i + 1].coy - list_cor_in_o[i].coy, 2), 0.5);
                            distStart = Math.Pow(Math.Pow(list_cor_in_o[i].cox - footX, 2) + Math.Pow(list_cor_in_o[i].coy - footY, 2), 0.5);
                            distEnd = Math.Pow(Math.Pow(list_cor_in_o[i + 1].cox - footX, 2) + Math.Pow(list_cor_in_o[i + 1].coy - footY, 2), 0.5);
                            grad = (list_cor_in_o[i + 1].coz - list_cor_in_o[i].coz) / segLen;
                            if ((distStart > segLen) || (distEnd > segLen))
                            {
                                if (distStart < distEnd)
                                {
                                    elev = list_cor_in_o[i].coz - distStart * grad;
                                }
                                else
                                {
                                    elev = list_cor_in_o[i].coz + distStart * grad;
                                }
                            }
                            else
                            {
                                elev = list_cor_in_o[i].coz + distStart * grad;
                            }
                            elevNext = horDist / slop + elev;
                        }
                        // The absolute difference between the two side-slope heights; a smaller
                        // value means the slopes of the two adjoining edges meet more evenly in
                        // that direction.
                        candidates[j] = new Delta_Z_min();
                        candidates[j].del_z = Math.Abs(elevPrev - elevNext);
                        candidates[j].delta = trialAngle;
                    }
                    // Partial selection sort: each of 20 passes moves the smallest remaining del_z
                    // into slot j, swapping the angle with it, so slots 0..19 end up ascending and
                    // the rest stay unordered.
                    for (int j = 0; j < 20; j++)
                    {
                        minVal = 10000000000;
                        minIdx = 0;
                        for (int k = j; k < 200; k++)
                        {
                            if (candidates[k].del_z < minVal)
                            {
                                minVal = candidates[k].del_z;
                                minIdx = k;
                            }
                        }
                        tmp = candidates[minIdx].del_z;
                        candidates[minIdx].del_z = candidates[j].del_z;
                        candidates[j].del_z = tmp;
                        tmp = candidates[minIdx].delta;
                        candidates[minIdx].delta = candidates[j].delta;
                        candidates[j].delta = tmp;
                    }
                    // Keeps the 20 best coarse angles; the refinement below starts from only the
                    // first five of them.
                    for (int j = 0; j < 20; j++)
                    {
                        bestAngles[j] = candidates[j].delta;
                    }
                    // Five refinement passes with a step that shrinks tenfold each time: 0.01,
                    // 0.001 and so on down to 0.000001 radians.
                    for (int j = 0; j < 5; j++)
                    {
                        // minIdx is reused here as a block start: -40 plus 40 per best angle gives
                        // 0, 40, 80, 120 and 160, so the five best angles each fill 40 slots and
                        // overwrite all 200 candidates.
                        minIdx = -40;
                        for (int k = 0; k < 5; k++)
                        {
                            step = 0.01 / Math.Pow(10, j);
                            // Starts 20 steps below the best angle so that the 40 increments cover
                            // it symmetrically. For pass 0 around 0.5, the trials run from 0.31 to
                            // 0.70.
                            trialAngle = bestAngles[k] - step * 200 / 10;
                            minIdx = minIdx + 40;
                            for (int l = minIdx; l < (minIdx + 40); l++)
                            {
                                trialAngle = trialAngle + step;
                                // The height evaluation repeats the coarse scan's formulas
                                // exactly, so coarse and refined mismatches are comparable.
                                trialX = list_cor_in_o[i].cox - (Math.Cos(trialAngle)) * offsetDist;
                                trialY = list_cor_in_o[i].coy + (Math.Sin(trialAngle)) * offsetDist;
                                if (list_cor_in_o[i].cox == list_cor_in_o[i - 1].cox)
                                {
                                    horDist = Math.Abs(trialX - list_cor_in_o[i - 1].cox);
                                    grad = (list_cor_in_o[i].coz - list_cor_in_o[i - 1].coz) / (list_cor_in_o[i].coy - list_cor_in_o[i - 1].coy);
                                    elev = (trialY - list_cor_in_o[i - 1].coy) * grad + list_cor_in_o[i - 1].coz;
                                    elevPrev = horDist / slop + elev;
                                }
                                else
                                {
                                    grad = (list_cor_in_o[i].coy - list_cor_in_o[i - 1].coy) / (list_cor_in_o[i].cox - list_cor_in_o[i - 1].cox);
                                    lineY = (trialX - list_cor_in_o[i - 1].cox) * grad + list_cor_in_o[i - 1].coy;
                                    horDist = Math.Abs((lineY - trialY) * Math.Cos(dirPrev));
                                    footX = trialX - Math.Sin(dirPrev) * (lineY - trialY) * Math.Cos(dirPrev);
                                    footY = lineY - Math.Sin(dirPrev) * (lineY - trialY) * Math.Sin(dirPrev);
                                    segLen = Math.Pow(Math.Pow(list_cor_in_o[i].cox - list_cor_in_o[i - 1].cox, 2) + Math.Pow(list_cor_in_o[i].coy - list_cor_in_o[i - 1].coy, 2), 0.5);
                                    distStart = Math.Pow(Math.Pow(list_cor_in_o[i - 1].cox - footX, 2) + Math.Pow(list_cor_in_o[i - 1].coy - footY, 2), 0.5);
                                    distEnd = Math.Pow(Math.Pow(list_cor_in_o[i].cox - footX, 2) + Math.Pow(list_cor_in_o[i].coy - footY, 2), 0.5);
                                    grad = (list_cor_in_o[i].coz - list_cor_in_o[i - 1].coz) / segLen;
                                    if ((distStart > segLen) || (distEnd > segLen))
                                    {
                                        if (distStart < distEnd)
                                        {
                                            elev = list_cor_in_o[i - 1].coz - distStart * grad;
                                        }
                                        else
                                        {
                                            elev = list_cor_in_o[i - 1].coz + distStart * grad;
                                        }
                                    }
                                    else
                                    {
                                        elev = list_cor_in_o[i - 1].coz + distStart * grad;
                                    }
                                    elevPrev = horDist / slop + elev;
                                }
                                if (list_cor_in_o[i + 1].cox == list_cor_in_o[i].cox)
                                {
                                    horDist = Math.Abs(trialX - list_cor_in_o[i].cox);
                                    grad = (list_cor_in_o[i + 1].coz - list_cor_in_o[i].coz) / (list_cor_in_o[i + 1].coy - list_cor_in_o[i].coy);
                                    elev = (trialY - list_cor_in_o[i].coy) * grad + list_cor_in_o[i].coz;
                                    elevNext = horDist / slop + elev;
                                }
                                else
                                {
                                    grad = (list_cor_in_o[i + 1].coy - list_cor_in_o[i].coy) / (list_cor_in_o[i + 1].cox - list_cor_in_o[i].cox);
                                    lineY = (trialX - list_cor_in_o[i].cox) * grad + list_cor_in_o[i].coy;
                                    horDist = Math.Abs((lineY - trialY) * Math.Cos(dirNext));
                                    footX = trialX - Math.Sin(dirNext) * (lineY - trialY) * Math.Cos(dirNext);
                                    footY = lineY - Math.Sin(dirNext) * (lineY - trialY) * Math.Sin(dirNext);
                                    segLen = Math.Pow(Math.Pow(list_cor_in_o[i + 1].cox - list_cor_in_o[i].cox, 2) + Math.Pow(list_cor_in_o[i + 1].coy - list_cor_in_o[i].coy, 2), 0.5);
                                    distStart = Math.Pow(Math.Pow(list_cor_in_o[i].cox - footX, 2) + Math.Pow(list_cor_in_o[i].coy - footY, 2), 0.5);
                                    distEnd = Math.Pow(Math.Pow(list_cor_in_o[i + 1].cox - footX, 2) + Math.Pow(list_cor_in_o[i + 1].coy - footY, 2), 0.5);
                                    grad = (list_cor_in_o[i + 1].coz - list_cor_in_o[i].coz) / segLen;
                                    if ((distStart > segLen) || (distEnd > segLen))
                                    {
                                        if (distStart < distEnd)
                                        {
                                            elev = list_cor_in_o[i].coz - distStart * grad;
                                        }
                                        else
                                        {
                                            elev = list_cor_in_o[i].coz + distStart * grad;
                                        }
                                    }
                                    else
                                    {
                                        elev = list_cor_in_o[i].coz + distStart * grad;
                                    }
                                    elevNext = horDist / slop + elev;
                                }
                                // Writes into slot l of the current angle's 40-slot block.
                                candidates[l] = new Delta_Z_min();
                                candidates[l].del_z = Math.Abs(elevPrev - elevNext);
                                candidates[l].delta = trialAngle;
                            }
                        }
                        // Re-ranks the 200 refined trials. Best angles ranked 6 to 20 from the
                        // previous pass are not refined and are dropped here unless a refined
                        // trial coincides with them.
                        for (int l = 0; l < 20; l++)
                        {
                            minVal = 10000000000;
                            minIdx = 0;
                            for (int m = l; m < 200; m++)
                            {
                                if (candidates[m].del_z < minVal)
                                {
                                    minVal = candidates[m].del_z;
                                    minIdx = m;
                                }
                            }
                            tmp = candidates[minIdx].del_z;
                            candidates[minIdx].del_z = candidates[l].del_z;
                            candidates[l].del_z = tmp;
                            tmp = candidates[minIdx].delta;
                            candidates[minIdx].delta = candidates[l].delta;
                            candidates[l].delta = tmp;
                        }
                        for (int l = 0; l < 20; l++)
                        {
                            bestAngles[l] = candidates[l].delta;
                        }
                    }
                    /*投影测试*/
                    minVal = 10000000000;
                    // Among the 20 best-matching angles, the one closest to the geometric bisector
                    // wins, so near-equal matches do not swing the offset far from the bisector.
                    // Only the direction changes; offsetDist stays as computed.
                    bestAngle = 0;
                    for (int j = 0; j < 20; j++)
                    {
                        if (Math.Abs(bisAngle - bestAngles[j]) < minVal)
                        {
                            minVal = Math.Abs(bisAngle - bestAngles[j]);
                            bestAngle = bestAngles[j];
                        }
                    }
                    bisAngle = bestAngle;
                }
                // The bet field stores dirNext, the heading of edge i to i+1, so the band test
                // later can measure distance to that edge without recomputing it.
                outer[i] = new coor_er();
                outer[i].bet = dirNext;
                // Places the outer corner at offsetDist along the chosen direction, using the same
                // (-cos, sin) convention as the trial points.
                outer[i].cox = list_cor_in_o[i].cox - Math.Cos(bisAngle) * offsetDist;
                outer[i].coy = list_cor_in_o[i].coy + Math.Sin(bisAngle) * offsetDist;
            }
            // A closing copy of the first outer corner so the band of edge ncor can read
            // outer[ncor+1]; only cox and coy are set, and bet is never read from this entry.
            outer[ncor + 1] = new coor_er();
            outer[ncor + 1].cox = outer[1].cox;
            outer[ncor + 1].coy = outer[1].coy;
            // Counts written points; it advances once per ground point, so it ends equal to
            // nGround.
            int av_c = 0;
            // Classifies each ground point as inside the ring, inside one slope band, or in
            // neither, and adjusts only its height.
            for (int i = 0; i < nGround; i++)
            {
                inside = false;
                windAngle = 0;
                // Each result starts as a copy of the ground point, and the steps below can only
                // lower it (excavation) or raise it (fill).
                result[av_c] = new coor_er();
                result[av_c].cox = ground[i].cox;
                result[av_c].coy = ground[i].coy;
                result[av_c].coz = ground[i].coz;
                px = ground[i].cox;
                py = ground[i].coy;
                // Walks the ring edges j to j+1 for j=1..ncor, which cover the whole boundary
                // because entries ncor and ncor+1 repeat entries 0 and 1.
                for (int j = 1; j <= ncor; j++)
                {
                    dx1 = (list_cor_in_o[j].cox - px);
                    dy1 = (list_cor_in_o[j].coy - py);
                    dx2 = (list_cor_in_o[j + 1].cox - px);
                    dy2 = (list_cor_in_o[j + 1].coy - py);
                    // Points lying on a vertical edge count as inside when their y falls between
                    // the edge's endpoints, inclusive.
                    if (list_cor_in_o[j].cox == list_cor_in_o[j + 1].cox)
                    {
                        if (list_cor_in_o[j].cox == px)
                        {
                            if (list_cor_in_o[j].coy > list_cor_in_o[j + 1].coy)
                            {
                                if ((list_cor_in_o[j].coy >= py) && (py >= list_cor_in_o[j + 1].coy))
                                {
                                    inside = true;
                                }
                            }
                            else
                            {
                                if ((list_cor_in_o[j].coy <= py) && (py <= list_cor_in_o[j + 1].coy))
                                {
                                    inside = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // On a non-vertical edge, a point counts as on it when its vertical gap to
                        // the edge line is under 0.1 and its x lies between the endpoints' x
                        // values; the tolerance is measured vertically, not perpendicularly.
                        segSlope = (list_cor_in_o[j + 1].coy - list_cor_in_o[j].coy) / (list_cor_in_o[j + 1].cox - list_cor_in_o[j].cox);
                        if ((Math.Pow(Math.Pow((px - list_cor_in_o[j].cox) * segSlope + list_cor_in_o[j].coy - py, 2.0), 0.5)) < 0.1)
                        {
                            // The four cases pick which endpoint has the smaller x from the slope
                            // sign and the y order. For example, on the edge (0,0) to (4,2), the
                            // point (2,1.05) has a gap of 0.05, dx1=-2 and dx2=2, so it is on the
                            // edge.
                            if ((segSlope >= 0) && (list_cor_in_o[j + 1].coy >= list_cor_in_o[j].coy) && (dx1 <= 0) && (0 <= dx2))
                            {
                                inside = true;
                            }
                            if ((segSlope >= 0) && (list_cor_in_o[j].coy >= list_cor_in_o[j + 1].coy) && (dx2 <= 0) && (0 <= dx1))
                            {
                                inside = true;
                            }
                            if ((segSlope < 0) && (list_cor_in_o[j + 1].coy > list_cor_in_o[j].coy) && (dx2 <= 0) && (0 <= dx1))
                            {
                                inside = true;
                            }
                            if ((segSlope < 0) && (list_cor_in_o[j].coy > list_cor_in_o[j + 1].coy) && (dx1 <= 0) && (0 <= dx2))
                            {
                                inside = true;
                            }
                        }
                    }
                    // Winding test: each edge adds the angle it subtends at the point, signed by
                    // the cross product so that clockwise and counter-clockwise sweeps cancel.
                    double cross;
                    cross = dx1 * dy2 - dx2 * dy1;
                    sign = 1;
                    if (cross < 0)
                    {
                        sign = -1;
                    }
                    // An endpoint that coincides with the point is skipped because the normalised
                    // dot product would be undefined; the clamp to [-1, 1] keeps rounding from
                    // pushing Acos out of its domain.
                    if ((dx1 != 0) || (dy1 != 0))
                    {
                        if ((dx2 != 0) || (dy2 != 0))
                        {
                            windAngle = windAngle + sign * (Math.Acos(Math.Max(-1, Math.Min(1, (dx1 * dx2 + dy1 * dy2) / ((Math.Pow(Math.Pow(dx1, 2.0) + Math.Pow(dy1, 2.0), 0.5)) * (Math.Pow((Math.Pow(dx2, 2.0) + Math.Pow(dy2, 2.0)), 0.5)))))));
                        }
                    }
                }
                // The summed angle is about plus or minus 2pi for a point enclosed by the ring and
                // about 0 outside, so any magnitude above 0.1 marks it inside.
                if ((Math.Pow(Math.Pow(windAngle, 2), 0.5)) > 0.1)
                {
                    inside = true;
                }
                if (inside) /*内部点情况*/
                {
                    if (mode == 1) /*Excavation*/
                    {
                        if (hor_sur == "yes")/*挖方情况 水平地面*/
                        {
                            // Excavation only lowers: ground already below the design level keeps
                            // its own height.
                            if (result[av_c].coz > in_elev)
                            {
                                result[av_c].coz = in_elev;
                            }
                        }
                        else
                        {
                            // Solves the plane equation for z at the point. For example, ap1=0,
                            // bp1=0, cp1=1 and dp1=-10 give a level surface at z=10.
                            elev = -(ap1 * px + bp1 * py + dp1) / cp1;
                            if (result[av_c].coz > elev)
                            {
                                result[av_c].coz = elev;
                            }
                        }
                    }
                    else
                    {/*Fill*//*填方时*/
                        // Fill only raises: ground already above the design level keeps its
                        // height.
                        if (hor_sur == "yes")/*填方情况 水平地面*/
                        {
                            if (result[av_c].coz < in_elev)
                            {
                                result[av_c].coz = in_elev;
                            }
                        }
                        else
                        {
                            elev = -(ap1 * px + bp1 * py + dp1) / cp1;
                            if (result[av_c].coz < elev)
                            {
                                result[av_c].coz = elev;
                            }
                        }
                    }
                }
                else
                {
                    // For a point outside the ring, each edge's band is tested in turn; a band is
                    // the quadrilateral outer[j], outer[j+1], corner j+1, corner j, traced as four
                    // edges with the same on-edge and winding checks.
                    for (int j = 1; j <= ncor; j++)
                    {
                        inside = false;
                        windAngle = 0;
                        // First side of the quadrilateral: outer[j] to outer[j+1]. inside and
                        // windAngle are reset per band, so each band is judged on its own.
                        dx1 = (outer[j].cox - px);
                        dy1 = (outer[j].coy - py);
                        dx2 = (outer[j + 1].cox - px);
                        dy2 = (outer[j + 1].coy - py);
                        if (outer[j].cox == outer[j + 1].cox)
                        {
                            if (outer[j].cox == px)
                            {
                                if (outer[j].coy > outer[j + 1].coy)
                                {
                                    if ((outer[j].coy >= py) && (py >= outer[j + 1].coy))
                                    {
                                        inside = true;
                                    }
                                }
                                else
                                {
                                    if ((outer[j].coy <= py) && (py <= outer[j + 1].coy))
                                    {
                                        inside = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            segSlope = (outer[j + 1].coy - outer[j].coy) / (outer[j + 1].cox - outer[j].cox);
                            if ((Math.Pow(Math.Pow((px - outer[j].cox) * segSlope + outer[j].coy - py, 2.0), 0.5)) < 0.1)
                            {
                                if ((segSlope >= 0) && (outer[j + 1].coy >= outer[j].coy) && (dx1 <= 0) && (0 <= dx2))
                                {
                                    inside = true;
                                }
                                if ((segSlope >= 0) && (outer[j].coy >= outer[j + 1].coy) && (dx2 <= 0) && (0 <= dx1))
                                {
                                    inside = true;
                                }
                                if ((segSlope < 0) && (outer[j + 1].coy > outer[j].coy) && (dx2 <= 0) && (0 <= dx1))
                                {
                                    inside = true;
                                }
                                if ((segSlope < 0) && (outer[j].coy > outer[j + 1].coy) && (dx1 <= 0) && (0 <= dx2))
                                {
                                    inside = true;
                                }
                            }
                        }
                        double crossA;
                        crossA = dx1 * dy2 - dx2 * dy1;
                        sign = 1;
                        if (crossA < 0)
                        {
                            sign = -1;
                        }
                        if ((dx1 != 0) || (dy1 != 0))
                        {
                            if ((dx2 != 0) || (dy2 != 0))
                            {
                                windAngle = windAngle + sign * (Math.Acos(Math.Max(-1, Math.Min(1, (dx1 * dx2 + dy1 * dy2) / ((Math.Pow(Math.Pow(dx1, 2.0) + Math.Pow(dy1, 2.0), 0.5)) * (Math.Pow((Math.Pow(dx2, 2.0) + Math.Pow(dy2, 2.0)), 0.5)))))));
                            }
                        }
                        // Second side: outer[j+1] back to the ring corner j+1.
                        dx1 = (outer[j + 1].cox - px);
                        dy1 = (outer[j + 1].coy - py);
                        dx2 = (list_cor_in_o[j + 1].cox - px);
                        dy2 = (list_cor_in_o[j + 1].coy - py);
                        if (outer[j + 1].cox == list_cor_in_o[j + 1].cox)
                        {
                            if (outer[j + 1].cox == px)
                            {
                                if (outer[j + 1].coy > list_cor_in_o[j + 1].coy)
                                {
                                    if ((outer[j + 1].coy >= py) && (py >= list_cor_in_o[j + 1].coy))
                                    {
                                        inside = true;
                                    }
                                }
                                else
                                {
                                    if ((outer[j + 1].coy <= py) && (py <= list_cor_in_o[j + 1].coy))
                                    {
                                        inside = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            segSlope = (list_cor_in_o[j + 1].coy - outer[j + 1].coy) / (list_cor_in_o[j + 1].cox - outer[j + 1].cox);
                            if ((Math.Pow(Math.Pow((px - outer[j + 1].cox) * segSlope + outer[j + 1].coy - py, 2.0), 0.5)) < 0.1)
                            {
                                if ((segSlope >= 0) && (list_cor_in_o[j + 1].coy >= outer[j + 1].coy) && (dx1 <= 0) && (0 <= dx2))
                                {
                                    inside = true;
                                }
                                if ((segSlope >= 0) && (outer[j + 1].coy >= list_cor_in_o[j + 1].coy) && (dx2 <= 0) && (0 <= dx1))
                                {
                                    inside = true;
                                }
                                if ((segSlope < 0) && (list_cor_in_o[j + 1].coy > outer[j + 1].coy) && (dx2 <= 0) && (0 <= dx1))
                                {
                                    inside = true;
                                }
                                if ((segSlope < 0) && (outer[j + 1].coy > list_cor_in_o[j + 1].coy) && (dx1 <= 0) && (0 <= dx2))
                                {
                                    inside = true;
                                }
                            }
                        }
                        double crossB;
                        crossB = dx1 * dy2 - dx2 * dy1;
                        sign = 1;
                        if (crossB < 0)
                        {
                            sign = -1;
                        }
                        if ((dx1 != 0) || (dy1 != 0))
                        {
                            if ((dx2 != 0) || (dy2 != 0))
                            {
                                windAngle = windAngle + sign * (Math.Acos(Math.Max(-1, Math.Min(1, (dx1 * dx2 + dy1 * dy2) / ((Math.Pow(Math.Pow(dx1, 2.0) + Math.Pow(dy1, 2.0), 0.5)) * (Math.Pow((Math.Pow(dx2, 2.0) + Math.Pow(dy2, 2.0)), 0.5)))))));
                            }
                        }
                        // Third side: the ring edge from corner j+1 to corner j, traversed
                        // backwards to keep the quadrilateral's loop continuous.
                        dx1 = (list_cor_in_o[j + 1].cox - px);
                        dy1 = (list_cor_in_o[j + 1].coy - py);
                        dx2 = (list_cor_in_o[j].cox - px);
                        dy2 = (list_cor_in_o[j].coy - py);
                        if (list_cor_in_o[j + 1].cox == list_cor_in_o[j].cox)
                        {
                            if (list_cor_in_o[j + 1].cox == px)
                            {
                                if (list_cor_in_o[j + 1].coy > list_cor_in_o[j].coy)
                                {
                                    if (((list_cor_in_o[j + 1].coy >= py) && (py >= list_cor_in_o[j].coy)))
                                    {
                                        inside = true;
                                    }
                                }
                                else
                                {
                                    if ((list_cor_in_o[j + 1].coy <= py) && (py <= list_cor_in_o[j].coy))
                                    {
                                        inside = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            segSlope = (list_cor_in_o[j].coy - list_cor_in_o[j + 1].coy) / (list_cor_in_o[j].cox - list_cor_in_o[j + 1].cox);
                            if ((Math.Pow(Math.Pow((px - list_cor_in_o[j + 1].cox) * segSlope + list_cor_in_o[j + 1].coy - py, 2.0), 0.5)) < 0.1)
                            {
                                if ((segSlope >= 0) && (list_cor_in_o[j].coy >= list_cor_in_o[j + 1].coy) && (dx1 <= 0) && (0 <= dx2))
                                {
                                    inside = true;
                                }
                                if ((segSlope >= 0) && (list_cor_in_o[j + 1].coy >= list_cor_in_o[j].coy) && (dx2 <= 0) && (0 <= dx1))
                                {
                                    inside = true;
                                }
                                if ((segSlope < 0) && (list_cor_in_o[j].coy > list_cor_in_o[j + 1].coy) && (dx2 <= 0) && (0 <= dx1))
                                {
                                    inside = true;
                                }
                                if ((segSlope < 0) && (list_cor_in_o[j + 1].coy > list_cor_in_o[j].coy) && (dx1 <= 0) && (0 <= dx2))
                                {
                                    inside = true;
                                }
                            }
                        }
                        double crossC;
                        crossC = dx1 * dy2 - dx2 * dy1;
                        sign = 1;
                        if (crossC < 0)
                        {
                            sign = -1;
                        }
                        if ((dx1 != 0) || (dy1 != 0))
                        {
                            if ((dx2 != 0) || (dy2 != 0))
                            {
                                windAngle = windAngle + sign * (Math.Acos(Math.Max(-1, Math.Min(1, (dx1 * dx2 + dy1 * dy2) / ((Math.Pow(Math.Pow(dx1, 2.0) + Math.Pow(dy1, 2.0), 0.5)) * (Math.Pow((Math.Pow(dx2, 2.0) + Math.Pow(dy2, 2.0)), 0.5)))))));
                            }
                        }
                        // Fourth side: ring corner j to outer[j], which closes the quadrilateral.
                        dx1 = (list_cor_in_o[j].cox - px);
                        dy1 = (list_cor_in_o[j].coy - py);
                        dx2 = (outer[j].cox - px);
                        dy2 = (outer[j].coy - py);
                        if (list_cor_in_o[j].cox == outer[j].cox)
                        {
                            if (list_cor_in_o[j].cox == px)
                            {
                                if (list_cor_in_o[j].coy > outer[j].coy)
                                {
                                    if ((list_cor_in_o[j].coy >= py) && (py >= outer[j].coy))
                                    {
                                        inside = true;
                                    }
                                }
                                else
                                {
                                    if ((list_cor_in_o[j].coy <= py) && (py <= outer[j].coy))
                                    {
                                        inside = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            segSlope = (outer[j].coy - list_cor_in_o[j].coy) / (outer[j].cox - list_cor_in_o[j].cox);
                            if ((Math.Pow(Math.Pow((px - list_cor_in_o[j].cox) * segSlope + list_cor_in_o[j].coy - py, 2.0), 0.5)) < 0.1)
                            {
                                if ((segSlope >= 0) && (outer[j].coy >= list_cor_in_o[j].coy) && (dx1 <= 0) && (0 <= dx2))
                                {
                                    inside = true;
                                }
                                if ((segSlope >= 0) && (list_cor_in_o[j].coy >= outer[j].coy) && (dx2 <= 0) && (0 <= dx1))
                                {
                                    inside = true;
                                }
                                if ((segSlope < 0) && (outer[j].coy > list_cor_in_o[j].coy) && (dx2 <= 0) && (0 <= dx1))
                                {
                                    inside = true;
                                }
                                if ((segSlope < 0) && (list_cor_in_o[j].coy > outer[j].coy) && (dx1 <= 0) && (0 <= dx2))
                                {
                                    inside = true;
                                }
                            }
                        }
                        double crossD;
                        crossD = dx1 * dy2 - dx2 * dy1;
                        sign = 1;
                        if (crossD < 0)
                        {
                            sign = -1;
                        }
                        if ((dx1 != 0) || (dy1 != 0))
                        {
                            if ((dx2 != 0) || (dy2 != 0))
                            {
                                windAngle = windAngle + sign * (Math.Acos(Math.Max(-1, Math.Min(1, (dx1 * dx2 + dy1 * dy2) / ((Math.Pow(Math.Pow(dx1, 2.0) + Math.Pow(dy1, 2.0), 0.5)) * (Math.Pow((Math.Pow(dx2, 2.0) + Math.Pow(dy2, 2.0)), 0.5)))))));
                            }
                        }
                        // The same 0.1 threshold as the ring test decides whether the four-sided
                        // winding encloses the point.
                        if ((Math.Pow(Math.Pow(windAngle, 2), 0.5)) > 0.1)
                        {
                            inside = true;
                        }
                        // The point lies in band j, so its perpendicular distance and base height
                        // are taken against ring edge j to j+1.
                        if (inside)
                        {
                            if (list_cor_in_o[j + 1].cox == list_cor_in_o[j].cox)
                            {
                                // Vertical ring edge: the distance is the x difference, and the
                                // base height is interpolated in y.
                                horDist = Math.Pow(Math.Pow(px - list_cor_in_o[j].cox, 2), 0.5);
                                grad = (list_cor_in_o[j + 1].coz - list_cor_in_o[j].coz) / (list_cor_in_o[j + 1].coy - list_cor_in_o[j].coy);
                                elev = (py - list_cor_in_o[j].coy) * grad + list_cor_in_o[j].coz;
                            }
                            else
                            {
                                grad = (list_cor_in_o[j + 1].coy - list_cor_in_o[j].coy) / (list_cor_in_o[j + 1].cox - list_cor_in_o[j].cox);
                                lineY = (px - list_cor_in_o[j].cox) * grad + list_cor_in_o[j].coy;
                                // Uses the heading stored in outer[j].bet, which is the heading of
                                // edge j to j+1, for both the distance and the foot of the
                                // perpendicular.
                                horDist = Math.Pow(Math.Pow((lineY - py) * (Math.Cos(outer[j].bet)), 2), 0.5);
                                footX = px - Math.Sin(outer[j].bet) * (lineY - py) * Math.Cos(outer[j].bet);
                                footY = lineY - Math.Sin(outer[j].bet) * (lineY - py) * Math.Sin(outer[j].bet);
                                segLen = Math.Pow(Math.Pow(list_cor_in_o[j + 1].cox - list_cor_in_o[j].cox, 2) + Math.Pow(list_cor_in_o[j + 1].coy - list_cor_in_o[j].coy, 2), 0.5);
                                distStart = Math.Pow(Math.Pow(list_cor_in_o[j].cox - footX, 2) + Math.Pow(list_cor_in_o[j].coy - footY, 2), 0.5);
                                distEnd = Math.Pow(Math.Pow(list_cor_in_o[j + 1].cox - footX, 2) + Math.Pow(list_cor_in_o[j + 1].coy - footY, 2), 0.5);
                                grad = (list_cor_in_o[j + 1].coz - list_cor_in_o[j].coz) / segLen;
                                // Unlike the angle search, a foot beyond the edge takes the nearer
                                // endpoint's height instead of extrapolating. With z from 0 to 5,
                                // a foot before the start gives 0, and one past the end gives 5.
                                if ((distStart > segLen) || (distEnd > segLen))
                                {
                                    if (distStart < distEnd)
                                    {
                                        elev = list_cor_in_o[j].coz;
                                    }
                                    else
                                    {
                                        elev = list_cor_in_o[j + 1].coz;
                                    }
                                }
                                else
                                {
                                    elev = list_cor_in_o[j].coz + distStart * grad;
                                }
                            }
                            // For excavation, the side slope rises horDist/slop above its base,
                            // and ground is cut only where it stands above that surface. For
                            // example, slop 1.5, horDist 3 and base 10 give 12.
                            if (mode == 1)/*挖方*/
                            {
                                // On a level design surface, the base is in_elev rather than the
                                // corner heights, so the edge's own z values are ignored here.
                                if (hor_sur == "yes")/*水平地面*/
                                {
                                    if (result[av_c].coz > (horDist / slop + in_elev))
                                    {
                                        result[av_c].coz = horDist / slop + in_elev;
                                    }
                                    // The first band that contains the point decides its height;
                                    // later bands are not examined even where adjoining bands
                                    // overlap near a corner.
                                    break;
                                }
                                else
                                {
                                    if (result[av_c].coz > (horDist / slop + elev))
                                    {
                                        result[av_c].coz = horDist / slop + elev;
                                    }
                                    break;
                                }
                            }
                            else/*填方*/
                            {
                                // For fill, the side slope falls horDist/slop below its base, and
                                // ground is raised only where it lies beneath that surface.
                                if (hor_sur == "yes")/*水平地面*/
                                {
                                    if (result[av_c].coz < (in_elev - horDist / slop))
                                    {
                                        result[av_c].coz = in_elev - horDist / slop;
                                    }
                                    break;
                                }
                                else
                                {
                                    if (result[av_c].coz < (elev - horDist / slop))
                                    {
                                        result[av_c].coz = elev - horDist / slop;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                // Advances for every ground point, changed or not, so the output keeps the input's
                // point count and order.
                av_c++;
            }
            // CreateText replaces any existing file of that name. Each point is written as three
            // space-separated values using the current culture, matching how the input was parsed.
            using (StreamWriter sw = File.CreateText(mesh + "_"+ch_ex_re+".gmm"))
            {
                for (int i = 0; i < av_c; i++)
                {
                    sw.WriteLine(result[i].cox.ToString() + " " + result[i].coy.ToString() + " " + result[i].coz.ToString());
                }
            }
        }
    }
}
