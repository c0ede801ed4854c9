/*
 * Supplies steps of a layered zone mesh. CalcRatio fits a stack of geometrically growing layer
 * heights between two elevations. set_min and che_min work on the nuse counts in li_pu, matched to
 * li_tr entries by puid. make_mesh stacks zones over one triangle into li_con, sharing gridpoints
 * through li_cor. che_min reads the idmise that set_min writes, so set_min has to run first.
 */
namespace GM_330
{
    using System;

    partial class Program
    {
        public CaRa CalcRatio(double zmin, double zmax, double hei, double rat)
        {
            CaRa res = new CaRa();
            // tol is 1e-9 of the span, so rounding in the running level still counts as reaching
            // zmax.
            double lev = zmin, h = hei, lo = 0, hi = rat, tol = 1e-9 * (zmax - zmin), r, sum, pw;
            res.rat = rat;
            res.siz = 0;
            res.nzo = 0;
            if (zmax <= zmin)
            {
                return res;
            }
            // Stacks hei, hei·rat, hei·rat² and so on. For 0..10 with hei 2 and rat 1.5 the levels
            // are 2, 5, 9.5 and 16.25, so nzo is 4. The 4999 cap stops a series that never reaches
            // zmax, such as a ratio below 1; that case then returns nzo 0.
            while (lev < zmax - tol && res.nzo < 4999)
            {
                lev = lev + h;
                res.siz = h;
                h = h * rat;
                res.nzo = res.nzo + 1;
            }
            if (lev < zmax - tol)
            {
                res.nzo = 0;
                return res;
            }
            // Bisects [0, rat] for the r with hei(1 + r + … + r^(nzo−1)) = zmax − zmin. A root
            // lies inside because nzo > 1 means hei alone stays below the span while rat
            // overshoots it. In the example, r lands between 1 and 1.5 and siz becomes hei·r³. A
            // single layer taller than the span is kept as is, since its height does not depend on
            // r.
            if (res.nzo > 1 && lev > zmax + tol)
            {
                for (int it = 0; it < 200; it++)
                {
                    r = (lo + hi) / 2;
                    sum = 0;
                    pw = 1;
                    for (int k = 0; k < res.nzo; k++)
                    {
                        sum = sum + hei * pw;
                        pw = pw * r;
                    }
                    if (sum < zmax - zmin) { lo = r; } else { hi = r; }
                }
                res.rat = (lo + hi) / 2;
                res.siz = hei * Math.Pow(res.rat, res.nzo - 1);
            }
            return res;
        }

        public void set_min(int nTr, int nPu)
        {
            int n1 = 0, n2 = 0, n3 = 0, idmise = 0;
            for (int c1 = 0; c1 < nTr; c1 = c1 + 1)
            {
                // n1, n2 and n3 are not reset per triangle, so an entry with no matching puid
                // keeps the previous triangle's count.
                for (int d1 = 0; d1 < nPu; d1 = d1 + 1)
                {
                    if (li_tr[c1].p1 == li_pu[d1].puid) { n1 = li_pu[d1].nuse; }
                    if (li_tr[c1].p2 == li_pu[d1].puid) { n2 = li_pu[d1].nuse; }
                    if (li_tr[c1].p3 == li_pu[d1].puid) { n3 = li_pu[d1].nuse; }
                }
                // Takes the position of the smallest count, and later checks overwrite earlier
                // ones. So counts 2, 2, 5 give 2, and three equal counts give 3.
                if (n1 <= n2) if (n1 <= n3) idmise = 1;
                if (n2 <= n1) if (n2 <= n3) idmise = 2;
                if (n3 <= n1) if (n3 <= n2) idmise = 3;
                li_tr[c1].idmise = idmise;
            }
        }

        public void che_min(int nTr, int nPu)
        {
            int n1 = 0, n2 = 0, n3 = 0, minId = 0;
            cond = false;
            for (int c1 = 0; c1 < nTr; c1 = c1 + 1)
            {
                if (li_tr[c1].idmise == 1) { minId = li_tr[c1].p1; }
                if (li_tr[c1].idmise == 2) { minId = li_tr[c1].p2; }
                if (li_tr[c1].idmise == 3) { minId = li_tr[c1].p3; }
                for (int d1 = 0; d1 < nPu; d1 = d1 + 1)
                {
                    if (li_tr[c1].p1 == li_pu[d1].puid) { n1 = li_pu[d1].nuse; }
                    if (li_tr[c1].p2 == li_pu[d1].puid) { n2 = li_pu[d1].nuse; }
                    if (li_tr[c1].p3 == li_pu[d1].puid) { n3 = li_pu[d1].nuse; }
                }
                for (int d1 = 0; d1 < nPu; d1 = d1 + 1)
                {
                    // The chosen count rises by one only when it lags the triangle's largest by
                    // more than 1. Counts 2, 5, 3 with idmise 1 turn 2 into 3, while a gap of
                    // exactly 1 is left. Changes apply in place, so later triangles in the same
                    // pass see them, and cond is true afterwards if any count rose.
                    if (li_pu[d1].puid == minId && Math.Max(n1, Math.Max(n2, n3)) - li_pu[d1].nuse > 1)
                    {
                        li_pu[d1].nuse = li_pu[d1].nuse + 1;
                        cond = true;
                    }
                }
            }
        }

        public void make_mesh(double x1, double y1, double z1, double x2, double y2, double z2, double x3, double y3, double z3, int n, double d1, double d2, double d3, string name, bool gr_bo, int pp, string typ)
        {
            double[] cx = { x1, x2, x3 };
            double[] cy = { y1, y2, y3 };
            double[] cz = { z1, z2, z3 };
            double[] dz = { d1, d2, d3 };
            int[,] id = new int[3, 2];
            double zz;
            for (int k = 0; k < n; k = k + 1)
            {
                for (int a = 0; a < 3; a = a + 1)
                {
                    for (int l = 0; l < 2; l = l + 1)
                    {
                        // Level k's top and level k+1's bottom use the same expression (k+1)·dz,
                        // so the exact comparison below finds the shared gridpoint. With dz[a]
                        // zero, both levels of corner a resolve to one gridpoint, because the
                        // first is stored before the second is looked up.
                        zz = cz[a] + (k + l) * dz[a];
                        id[a, l] = 0;
                        for (int j = 0; j < nCor; j = j + 1)
                        {
                            if (li_cor[j].cox == cx[a] && li_cor[j].coy == cy[a] && li_cor[j].coz == zz)
                            {
                                id[a, l] = li_cor[j].cid;
                                break;
                            }
                        }
                        // Zero means no match, so this relies on no stored cid being 0.
                        if (id[a, l] == 0)
                        {
                            lastGridId = lastGridId + 1;
                            li_cor[nCor] = new coor();
                            li_cor[nCor].cid = lastGridId;
                            li_cor[nCor].cox = cx[a];
                            li_cor[nCor].coy = cy[a];
                            li_cor[nCor].coz = zz;
                            id[a, l] = lastGridId;
                            nCor = nCor + 1;
                        }
                    }
                }
                lastZoneId++;
                li_con[nCon] = new conect();
                li_con[nCon].nam = typ;
                li_con[nCon].gro1 = name;
                if (gr_bo)
                {
                    li_con[nCon].gro2 = name + "_" + pp.ToString();
                }
                li_con[nCon].zoid = lastZoneId;
                // T4 takes corner 0 at both levels plus the bottoms of corners 1 and 2. Every
                // other type gets the five-node order, and W6 adds corner 2's top as p5.
                if (typ == "T4")
                {
                    li_con[nCon].p0 = id[0, 0];
                    li_con[nCon].p1 = id[0, 1];
                    li_con[nCon].p2 = id[1, 0];
                    li_con[nCon].p3 = id[2, 0];
                }
                else
                {
                    li_con[nCon].p0 = id[0, 0];
                    li_con[nCon].p1 = id[1, 0];
                    li_con[nCon].p2 = id[0, 1];
                    li_con[nCon].p3 = id[2, 0];
                    li_con[nCon].p4 = id[1, 1];
                }
                if (typ == "W6")
                {
                    li_con[nCon].p5 = id[2, 1];
                }
                nCon = nCon + 1;
            }
        }
    }
}
