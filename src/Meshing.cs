/*
 * Builds a layered volume mesh between a bottom and a top triangulated surface, read as two
 * matching vertex lists with three lines per triangle. Triangles thicker than h_max2 are sliced by
 * horizontal levels that start at zmin and grow by a ratio from CalcRatio. Each layer's top is
 * clipped to the original top surface and can be pinned by fix points. Per layer, vertices become
 * shared point records with division counts, which set_min and che_min then adjust. Each triangle
 * column becomes T4, P5 or W6 zones through make_mesh, and the shared li_cor and li_con lists are
 * then rendered as text lines that are all written to the grid file at the end.
 */
namespace GM_330
{
    using System;
    using System.IO;

    partial class Program
    {
        /// <summary>
        /// bottom and top are base paths to which ".gmm" is appended, and output is the prefix for
        /// the "_mesh.gmm" and "_Grid.FLAC3D" files. hei is the first layer's thickness, and it is
        /// multiplied by the ratio from CalcRatio after each layer. h_max1 and h_max2 are the
        /// thickness thresholds below which a vertex is merged into a neighbouring level. opt_layer
        /// and opt_merge switch features on only when they equal "true" exactly. An slt2 of "0"
        /// turns off the second zone group.
        /// </summary>
        public void meshing_v3_par_p2(string bottom, string top, string group, string output, double hei, double h_max1, double h_max2, string opt_layer, string opt_merge, double zmin, double zmax, double fix, string fix_file, string slt1, string slt2, int flcopt, double rat)
        {
            // Counts zone ids placed in the current ZGROUP section and drives the wrap to a new
            // line after every 15 ids.
            int groupCount = 0;
            int cont1 = 0;
            int nTri = 0;
            int nPu = 0;
            int nTr = 0;
            // Point id counter, set back to 0 at the start of each layer so that point ids in
            // every layer start at 1.
            int lastId = 0;
            int id1 = 0;
            int id2 = 0;
            int id3 = 0;
            // Which vertex (1, 2 or 3) has the smallest division count; it selects the zone layout
            // for a triangle with no pinched vertex.
            int idmise = 0;
            int n1 = 0;
            int n2 = 0;
            int n3 = 0;
            // First counts the vertices of a triangle with zero thickness, then is reused as the
            // case code (0, 11, 22, 33, 12, 13, 23) for triangles with no pinched vertex.
            int kind = 0;
            // Index of the vertex opposite the longest side in plan. It is set for every kept
            // triangle because the longest side always satisfies one of the three tests.
            int longSide = 0;
            int nFix = 0;
            int nLine = 0;
            double len13;
            double len23;
            double len12;
            double xbp1 = 0;
            double ybp1 = 0;
            double zbp1 = 0;
            double xbp2 = 0;
            double ybp2 = 0;
            double zbp2 = 0;
            double xbp3 = 0;
            double ybp3 = 0;
            double zbp3 = 0;
            double xtp1 = 0;
            double ytp1 = 0;
            double ztp1 = 0;
            double xtp2 = 0;
            double ytp2 = 0;
            double ztp2 = 0;
            double xtp3 = 0;
            double ytp3 = 0;
            double ztp3 = 0;
            double vxt1;
            double vyt1;
            double vzt1;
            double vxt23;
            double vyt23;
            double vzt23;
            double vxt31;
            double vyt31;
            double vzt31;
            // Despite their names, xt_bi and xb_tri are later used to hold z values, as are zt_bi
            // and zb_tri.
            double xt_bi, zt_bi, xb_tri, zb_tri;
            // Uses indices 1 to 3 to match the vertex numbers; index 0 is never used.
            bool[] same = new bool[4];
            // Fixed capacities cap the input at 5,000,000 triangles. li_pu_out holds the top of
            // every input triangle, while the three li_pu_mo/ori arrays hold only the kept
            // triangles and are indexed by nTri.
            Cor_tr[] li_pu_out = new Cor_tr[5000000];
            Cor_tr[] li_pu_ori_top = new Cor_tr[5000000];
            Cor_tr[] li_pu_mo_top = new Cor_tr[5000000];
            Cor_tr[] li_pu_mo_bot = new Cor_tr[5000000];
            // Fix points read from fix_file; cid holds the layer number that the point applies to.
            coor[] li_cor_in = new coor[5000000];
            // Indexed by layer number from 1 to nLayers, so slot 0 stays empty and the layer count
            // must stay below 5000.
            fl3d[] mu_fl2g = new fl3d[5000];
            bool layerGroups = false;
            // The test is an exact, case-sensitive string compare; any other text, including
            // "True", leaves the option off.
            if (opt_layer == "true")
            {
                layerGroups = true;
            }
            bool merge = false;
            if (opt_merge == "true")
            {
                merge = true;
            }
            cont1 = 0;
            nTri = 0;
            nFix = 0;

            // fix is read only by this test; any positive value makes the fix file load.
            if (fix > 0)
            {
                // Each line must hold four fields separated by single spaces: layer number, x, y,
                // z. A line of any other shape makes Split or Convert throw.
                string[] l5 = File.ReadAllLines(fix_file);
                foreach (string l6 in l5)
                {
                    li_cor_in[nFix] = new coor();
                    li_cor_in[nFix].cid = Convert.ToInt32(l6.Split(' ')[0]);
                    li_cor_in[nFix].cox = Convert.ToDouble(l6.Split(' ')[1]);
                    li_cor_in[nFix].coy = Convert.ToDouble(l6.Split(' ')[2]);
                    li_cor_in[nFix].coz = Convert.ToDouble(l6.Split(' ')[3]);
                    nFix = nFix + 1;
                }
            }
            // Both files are read by the same index, so the top file needs at least as many lines
            // as the bottom file. The bottom line count must be a multiple of three, or the last
            // partial triangle indexes past the array.
            string[] left1 = File.ReadAllLines(bottom + ".gmm");
            string[] right1 = File.ReadAllLines(top + ".gmm");
            // Together with the two manual increments inside the body, each pass consumes three
            // lines, one per triangle vertex.
            for (int ppp = 0; ppp < left1.Length; ppp++)
            {
                xbp1 = Convert.ToDouble(left1[ppp].Split(' ')[0]);
                ybp1 = Convert.ToDouble(left1[ppp].Split(' ')[1]);
                zbp1 = Convert.ToDouble(left1[ppp].Split(' ')[2]);
                xtp1 = Convert.ToDouble(right1[ppp].Split(' ')[0]);
                ytp1 = Convert.ToDouble(right1[ppp].Split(' ')[1]);
                ztp1 = Convert.ToDouble(right1[ppp].Split(' ')[2]);
                ppp = ppp + 1;
                xbp2 = Convert.ToDouble(left1[ppp].Split(' ')[0]);
                ybp2 = Convert.ToDouble(left1[ppp].Split(' ')[1]);
                zbp2 = Convert.ToDouble(left1[ppp].Split(' ')[2]);
                xtp2 = Convert.ToDouble(right1[ppp].Split(' ')[0]);
                ytp2 = Convert.ToDouble(right1[ppp].Split(' ')[1]);
                ztp2 = Convert.ToDouble(right1[ppp].Split(' ')[2]);
                ppp = ppp + 1;
                xbp3 = Convert.ToDouble(left1[ppp].Split(' ')[0]);
                ybp3 = Convert.ToDouble(left1[ppp].Split(' ')[1]);
                zbp3 = Convert.ToDouble(left1[ppp].Split(' ')[2]);
                xtp3 = Convert.ToDouble(right1[ppp].Split(' ')[0]);
                ytp3 = Convert.ToDouble(right1[ppp].Split(' ')[1]);
                ztp3 = Convert.ToDouble(right1[ppp].Split(' ')[2]);
                // cond is a shared field of the class. Here it marks whether any vertex of this
                // triangle is thicker than h_max2.
                cond = false;
                // Thickness at or below h_max2 is snapped to exactly zero, so later exact == tests
                // on z work. Example: with zb=10, zt=10.05 and h_max2=0.1, zt becomes 10.
                if (ztp1 - zbp1 > h_max2) { cond = true; } else { ztp1 = zbp1; }
                if (ztp2 - zbp2 > h_max2) { cond = true; } else { ztp2 = zbp2; }
                if (ztp3 - zbp3 > h_max2) { cond = true; } else { ztp3 = zbp3; }

                // This only matters when h_max2 is negative: zero thickness then still passes the
                // > test, and this line drops the triangle.
                if (ztp1 - zbp1 == 0 && ztp2 - zbp2 == 0 && ztp3 - zbp3 == 0) { cond = false; }
                // Every input triangle gets an output entry, with its top z snapped in the same
                // way, so the mesh file keeps the input triangle count and order.
                li_pu_out[cont1] = new Cor_tr();
                li_pu_out[cont1].p0 = new coor();
                li_pu_out[cont1].p0.cox = xtp1;
                li_pu_out[cont1].p0.coy = ytp1;
                li_pu_out[cont1].p0.coz = ztp1;
                li_pu_out[cont1].p1 = new coor();
                li_pu_out[cont1].p1.cox = xtp2;
                li_pu_out[cont1].p1.coy = ytp2;
                li_pu_out[cont1].p1.coz = ztp2;
                li_pu_out[cont1].p3 = new coor();
                li_pu_out[cont1].p3.cox = xtp3;
                li_pu_out[cont1].p3.coy = ytp3;
                li_pu_out[cont1].p3.coz = ztp3;
                cont1 = cont1 + 1;


                // Kept triangles are stored three times: as the bottom, as the original top and as
                // a working top. Each copy has its own coor objects, so editing one copy leaves
                // the others unchanged.
                if (cond)
                {
                    li_pu_mo_bot[nTri] = new Cor_tr();
                    li_pu_mo_bot[nTri].p0 = new coor();
                    li_pu_mo_bot[nTri].p0.cox = xbp1;
                    li_pu_mo_bot[nTri].p0.coy = ybp1;
                    li_pu_mo_bot[nTri].p0.coz = zbp1;
                    li_pu_mo_bot[nTri].p1 = new coor();
                    li_pu_mo_bot[nTri].p1.cox = xbp2;
                    li_pu_mo_bot[nTri].p1.coy = ybp2;
                    li_pu_mo_bot[nTri].p1.coz = zbp2;
                    li_pu_mo_bot[nTri].p3 = new coor();
                    li_pu_mo_bot[nTri].p3.cox = xbp3;
                    li_pu_mo_bot[nTri].p3.coy = ybp3;
                    li_pu_mo_bot[nTri].p3.coz = zbp3;

                    // Within this method, this is the only place li_pu_ori_top is written; later
                    // steps only read it, as the upper limit for each layer.
                    li_pu_ori_top[nTri] = new Cor_tr();
                    li_pu_ori_top[nTri].p0 = new coor();
                    li_pu_ori_top[nTri].p0.cox = xtp1;
                    li_pu_ori_top[nTri].p0.coy = ytp1;
                    li_pu_ori_top[nTri].p0.coz = ztp1;
                    li_pu_ori_top[nTri].p1 = new coor();
                    li_pu_ori_top[nTri].p1.cox = xtp2;
                    li_pu_ori_top[nTri].p1.coy = ytp2;
                    li_pu_ori_top[nTri].p1.coz = ztp2;
                    li_pu_ori_top[nTri].p3 = new coor();
                    li_pu_ori_top[nTri].p3.cox = xtp3;
                    li_pu_ori_top[nTri].p3.coy = ytp3;
                    li_pu_ori_top[nTri].p3.coz = ztp3;

                    // Working top that each layer overwrites. After each layer its z values become
                    // the next layer's bottom.
                    li_pu_mo_top[nTri] = new Cor_tr();
                    li_pu_mo_top[nTri].p0 = new coor();
                    li_pu_mo_top[nTri].p0.cox = xtp1;
                    li_pu_mo_top[nTri].p0.coy = ytp1;
                    li_pu_mo_top[nTri].p0.coz = ztp1;
                    li_pu_mo_top[nTri].p1 = new coor();
                    li_pu_mo_top[nTri].p1.cox = xtp2;
                    li_pu_mo_top[nTri].p1.coy = ytp2;
                    li_pu_mo_top[nTri].p1.coz = ztp2;
                    li_pu_mo_top[nTri].p3 = new coor();
                    li_pu_mo_top[nTri].p3.cox = xtp3;
                    li_pu_mo_top[nTri].p3.coy = ytp3;
                    li_pu_mo_top[nTri].p3.coz = ztp3;
                    nTri = nTri + 1;
                }
            }
            // The mesh file is written either here, when there are no layers, or after the last
            // layer. Either way it holds the final top z of each input triangle.
            string path1 = output + "_mesh.gmm";
            // The returned CaRa carries the layer count (nzo) and the growth ratio (rat) that
            // scales hei after each layer.
            CaRa heights = CalcRatio(zmin, zmax, hei, rat);
            nLayers = heights.nzo;

            // With no layers, the snapped input tops are written unchanged.
            if (nLayers <= 0)
            {
                using (StreamWriter writer = File.CreateText(path1))
                {
                    for (int rr = 0; rr < cont1; rr = rr + 1)
                    {
                        writer.WriteLine(Convert.ToString(li_pu_out[rr].p0.cox) + " " + Convert.ToString(li_pu_out[rr].p0.coy) + " " + Convert.ToString(li_pu_out[rr].p0.coz));
                        writer.WriteLine(Convert.ToString(li_pu_out[rr].p1.cox) + " " + Convert.ToString(li_pu_out[rr].p1.coy) + " " + Convert.ToString(li_pu_out[rr].p1.coz));
                        writer.WriteLine(Convert.ToString(li_pu_out[rr].p3.cox) + " " + Convert.ToString(li_pu_out[rr].p3.coy) + " " + Convert.ToString(li_pu_out[rr].p3.coz));
                    }
                }
            }
            // When zmin and zmax hold exactly these two values, nLayers is forced to 0. The layer
            // loop is then skipped, and the final writer creates the grid file with no lines.
            if (zmin == 10000000000 && zmax == -10000000000)
            {
                nLayers = 0;
            }
            // These shared counters are reset once per call, not per layer.
            lastGridId = 0;
            lastZoneId = 0;
            // nivel is the z level of the current layer's top. It starts at zmin and rises by hei
            // in each layer.
            double nivel = zmin;
            for (int pp = 1; pp <= nLayers; pp = pp + 1)
            {
                lastId = 0;
                Console.WriteLine("Processing file number " + pp.ToString() + " out of " + nLayers.ToString());
                // From the second layer on, each bottom vertex takes the z that the previous
                // layer's top reached. Only z is copied, because x and y never change.
                if (pp > 1)
                {
                    for (int t1 = 0; t1 < nTri; t1 = t1 + 1)
                    {
                        li_pu_mo_bot[t1].p0.coz = li_pu_mo_top[t1].p0.coz;
                        li_pu_mo_bot[t1].p1.coz = li_pu_mo_top[t1].p1.coz;
                        li_pu_mo_bot[t1].p3.coz = li_pu_mo_top[t1].p3.coz;
                    }
                }
                // hei is scaled after it is used, so the first layer uses the hei passed in.
                // Example: zmin=0, hei=2 and rat=1.5 give levels 2, 5 and 9.5.
                nivel = nivel + hei;
                hei = hei * heights.rat;

                // Each iteration reads and writes only triangle ii's own coor objects. For each
                // vertex below the level, the top is set to nivel, then to the bottom if the gap
                // is under h_max1, then to the original top if that top is below nivel or less
                // than h_max1 above it. The top is finally set to the bottom if the remaining
                // thickness is under h_max2. A vertex at or above the level gets zero thickness.
                System.Threading.Tasks.Parallel.For(0, nTri, ii =>
                {
                    if (li_pu_mo_bot[ii].p0.coz < nivel)
                    {
                        li_pu_mo_top[ii].p0.coz = nivel;
                        if (nivel - li_pu_mo_bot[ii].p0.coz < h_max1) { li_pu_mo_top[ii].p0.coz = li_pu_mo_bot[ii].p0.coz; }
                        if (li_pu_ori_top[ii].p0.coz < nivel) { li_pu_mo_top[ii].p0.coz = li_pu_ori_top[ii].p0.coz; }
                        // Example: with bottom 0, original top 10, nivel 9.7 and h_max1 0.5, the
                        // gap 10-9.7=0.3 is under 0.5, so the top becomes 10 and no thin sliver is
                        // left for the next layer.
                        if (li_pu_ori_top[ii].p0.coz - nivel < h_max1) { li_pu_mo_top[ii].p0.coz = li_pu_ori_top[ii].p0.coz; }
                        if (Math.Abs(li_pu_mo_top[ii].p0.coz - li_pu_mo_bot[ii].p0.coz) < h_max2) { li_pu_mo_top[ii].p0.coz = li_pu_mo_bot[ii].p0.coz; }
                    }
                    else { li_pu_mo_top[ii].p0.coz = li_pu_mo_bot[ii].p0.coz; }
                    if (li_pu_mo_bot[ii].p1.coz < nivel)
                    {
                        li_pu_mo_top[ii].p1.coz = nivel;
                        if (nivel - li_pu_mo_bot[ii].p1.coz < h_max1) { li_pu_mo_top[ii].p1.coz = li_pu_mo_bot[ii].p1.coz; }
                        if (li_pu_ori_top[ii].p1.coz < nivel) { li_pu_mo_top[ii].p1.coz = li_pu_ori_top[ii].p1.coz; }
                        if (li_pu_ori_top[ii].p1.coz - nivel < h_max1) { li_pu_mo_top[ii].p1.coz = li_pu_ori_top[ii].p1.coz; }
                        if (Math.Abs(li_pu_mo_top[ii].p1.coz - li_pu_mo_bot[ii].p1.coz) < h_max2) { li_pu_mo_top[ii].p1.coz = li_pu_mo_bot[ii].p1.coz; }
                    }
                    else { li_pu_mo_top[ii].p1.coz = li_pu_mo_bot[ii].p1.coz; }
                    if (li_pu_mo_bot[ii].p3.coz < nivel)
                    {
                        li_pu_mo_top[ii].p3.coz = nivel;
                        if (nivel - li_pu_mo_bot[ii].p3.coz < h_max1) { li_pu_mo_top[ii].p3.coz = li_pu_mo_bot[ii].p3.coz; }
                        if (li_pu_ori_top[ii].p3.coz < nivel) { li_pu_mo_top[ii].p3.coz = li_pu_ori_top[ii].p3.coz; }
                        if (li_pu_ori_top[ii].p3.coz - nivel < h_max1) { li_pu_mo_top[ii].p3.coz = li_pu_ori_top[ii].p3.coz; }
                        if (Math.Abs(li_pu_mo_top[ii].p3.coz - li_pu_mo_bot[ii].p3.coz) < h_max2) { li_pu_mo_top[ii].p3.coz = li_pu_mo_bot[ii].p3.coz; }
                    }
                    else { li_pu_mo_top[ii].p3.coz = li_pu_mo_bot[ii].p3.coz; }
                }
                );

                // Fix points whose cid equals the current layer number override the working top z.
                // A vertex matches only when its x and y are exactly equal to the fix point's, and
                // every matching vertex in every triangle is changed.
                for (int t1 = 0; t1 < nFix; t1 = t1 + 1)
                {
                    if (li_cor_in[t1].cid == pp)
                    {
                        for (int u1 = 0; u1 < nTri; u1 = u1 + 1)
                        {
                            if (li_cor_in[t1].cox == li_pu_mo_top[u1].p0.cox)
                            {
                                if (li_cor_in[t1].coy == li_pu_mo_top[u1].p0.coy)
                                {
                                    li_pu_mo_top[u1].p0.coz = li_cor_in[t1].coz;
                                }
                            }
                            if (li_cor_in[t1].cox == li_pu_mo_top[u1].p1.cox)
                            {
                                if (li_cor_in[t1].coy == li_pu_mo_top[u1].p1.coy)
                                {
                                    li_pu_mo_top[u1].p1.coz = li_cor_in[t1].coz;
                                }
                            }
                            if (li_cor_in[t1].cox == li_pu_mo_top[u1].p3.cox)
                            {
                                if (li_cor_in[t1].coy == li_pu_mo_top[u1].p3.coy)
                                {
                                    li_pu_mo_top[u1].p3.coz = li_cor_in[t1].coz;
                                }
                            }
                        }
                    }
                }
                // On the last layer the final top z is copied back into the output triangles
                // before the mesh file is written.
                if (pp == nLayers)
                {
                    for (int ii = 0; ii < nTri; ii = ii + 1)
                    {
                        // Each vertex slot (p0, p1, p3) is compared only against the same slot of
                        // an output triangle, and both x and y must be exactly equal. Cost grows
                        // as nTri times cont1.
                        for (int rr = 0; rr < cont1; rr = rr + 1)
                        {
                            if (li_pu_mo_top[ii].p0.cox == li_pu_out[rr].p0.cox)
                            {
                                if (li_pu_mo_top[ii].p0.coy == li_pu_out[rr].p0.coy)
                                {
                                    li_pu_out[rr].p0.coz = li_pu_mo_top[ii].p0.coz;
                                }
                            }
                            if (li_pu_mo_top[ii].p1.cox == li_pu_out[rr].p1.cox)
                            {
                                if (li_pu_mo_top[ii].p1.coy == li_pu_out[rr].p1.coy)
                                {
                                    li_pu_out[rr].p1.coz = li_pu_mo_top[ii].p1.coz;
                                }
                            }
                            if (li_pu_mo_top[ii].p3.cox == li_pu_out[rr].p3.cox)
                            {
                                if (li_pu_mo_top[ii].p3.coy == li_pu_out[rr].p3.coy)
                                {
                                    li_pu_out[rr].p3.coz = li_pu_mo_top[ii].p3.coz;
                                }
                            }
                        }
                    }
                    // File.CreateText replaces any existing file at path1.
                    using (StreamWriter writer = File.CreateText(path1))
                    {
                        for (int rr = 0; rr < cont1; rr = rr + 1)
                        {

                            writer.WriteLine(Convert.ToString(li_pu_out[rr].p0.cox) + " " + Convert.ToString(li_pu_out[rr].p0.coy) + " " + Convert.ToString(li_pu_out[rr].p0.coz));
                            writer.WriteLine(Convert.ToString(li_pu_out[rr].p1.cox) + " " + Convert.ToString(li_pu_out[rr].p1.coy) + " " + Convert.ToString(li_pu_out[rr].p1.coz));
                            writer.WriteLine(Convert.ToString(li_pu_out[rr].p3.cox) + " " + Convert.ToString(li_pu_out[rr].p3.coy) + " " + Convert.ToString(li_pu_out[rr].p3.coz));
                        }
                    }
                }
                // The shared li_pu and li_tr arrays are refilled from index 0 for each layer, so
                // only the current layer's points and triangles count.
                nPu = 0;
                nTr = 0;
                for (int t1 = 0; t1 < nTri; t1 = t1 + 1)
                {
                    xbp1 = li_pu_mo_bot[t1].p0.cox; ybp1 = li_pu_mo_bot[t1].p0.coy;
                    zbp1 = li_pu_mo_bot[t1].p0.coz; xbp2 = li_pu_mo_bot[t1].p1.cox;
                    ybp2 = li_pu_mo_bot[t1].p1.coy; zbp2 = li_pu_mo_bot[t1].p1.coz;
                    xbp3 = li_pu_mo_bot[t1].p3.cox; ybp3 = li_pu_mo_bot[t1].p3.coy;
                    zbp3 = li_pu_mo_bot[t1].p3.coz; xtp1 = li_pu_mo_top[t1].p0.cox;
                    ytp1 = li_pu_mo_top[t1].p0.coy; ztp1 = li_pu_mo_top[t1].p0.coz;
                    xtp2 = li_pu_mo_top[t1].p1.cox; ytp2 = li_pu_mo_top[t1].p1.coy;
                    ztp2 = li_pu_mo_top[t1].p1.coz; xtp3 = li_pu_mo_top[t1].p3.cox;
                    ytp3 = li_pu_mo_top[t1].p3.coy; ztp3 = li_pu_mo_top[t1].p3.coz;
                    cond = false;
                    // Here any positive thickness counts. Zero or negative thickness is set to
                    // exactly zero on the local copy that feeds the point records.
                    if (ztp1 - zbp1 > 0) { cond = true; } else { ztp1 = zbp1; }
                    if (ztp2 - zbp2 > 0) { cond = true; } else { ztp2 = zbp2; }
                    if (ztp3 - zbp3 > 0) { cond = true; } else { ztp3 = zbp3; }

                    // Triangles whose three vertices all have zero thickness in this layer produce
                    // no point or triangle records.
                    if (ztp1 - zbp1 == 0 && ztp2 - zbp2 == 0 && ztp3 - zbp3 == 0) { cond = false; }
                    if (cond)
                    {
                        // These are plan lengths with z ignored. len23 is the side opposite vertex
                        // 1, len13 the side opposite vertex 2 and len12 the side opposite vertex
                        // 3.
                        len12 = Math.Pow(Math.Pow(xbp1 - xbp2, 2) + Math.Pow(ybp1 - ybp2, 2), .5);
                        len13 = Math.Pow(Math.Pow(xbp1 - xbp3, 2) + Math.Pow(ybp1 - ybp3, 2), .5);
                        len23 = Math.Pow(Math.Pow(xbp3 - xbp2, 2) + Math.Pow(ybp3 - ybp2, 2), .5);
                        // The three tests run in turn, so on a tie the later one wins. An
                        // equilateral triangle ends with longSide 3.
                        if (len23 >= len13)
                        {
                            if (len23 >= len12)
                            {
                                longSide = 1;
                            }
                        }
                        if (len13 >= len23)
                        {
                            if (len13 >= len12)
                            {
                                longSide = 2;
                            }
                        }
                        if (len12 >= len23)
                        {
                            if (len12 >= len13)
                            {
                                longSide = 3;
                            }
                        }
                        if (xbp1 < 0) { xbp1 = xbp1 - Math.Ceiling(xbp1 / 1) * 0; }
                        else { xbp1 = xbp1 - Math.Floor(xbp1 / 1) * 0; }
                        if (xbp2 < 0) { xbp2 = xbp2 - Math.Ceiling(xbp2 / 1) * 0; }
                        else { xbp2 = xbp2 - Math.Floor(xbp2 / 1) * 0; }
                        if (xbp3 < 0) { xbp3 = xbp3 - Math.Ceiling(xbp3 / 1) * 0; }
                        else { xbp3 = xbp3 - Math.Floor(xbp3 / 1) * 0; }
                        if (ybp1 < 0) { ybp1 = ybp1 - Math.Ceiling(ybp1 / 1) * 0; }
                        else { ybp1 = ybp1 - Math.Floor(ybp1 / 1) * 0; }
                        if (ybp2 < 0) { ybp2 = ybp2 - Math.Ceiling(ybp2 / 1) * 0; }
                        else { ybp2 = ybp2 - Math.Floor(ybp2 / 1) * 0; }
                        if (ybp3 < 0) { ybp3 = ybp3 - Math.Ceiling(ybp3 / 1) * 0; }
                        else { ybp3 = ybp3 - Math.Floor(ybp3 / 1) * 0; }
                        if (xtp1 < 0) { xtp1 = xtp1 - Math.Ceiling(xtp1 / 1) * 0; }
                        else { xtp1 = xtp1 - Math.Floor(xtp1 / 1) * 0; }
                        if (xtp2 < 0) { xtp2 = xtp2 - Math.Ceiling(xtp2 / 1) * 0; }
                        else { xtp2 = xtp2 - Math.Floor(xtp2 / 1) * 0; }
                        if (xtp3 < 0) { xtp3 = xtp3 - Math.Ceiling(xtp3 / 1) * 0; }
                        else { xtp3 = xtp3 - Math.Floor(xtp3 / 1) * 0; }
                        if (ytp1 < 0) { ytp1 = ytp1 - Math.Ceiling(ytp1 / 1) * 0; }
                        else { ytp1 = ytp1 - Math.Floor(ytp1 / 1) * 0; }
                        if (ytp2 < 0) { ytp2 = ytp2 - Math.Ceiling(ytp2 / 1) * 0; }
                        else { ytp2 = ytp2 - Math.Floor(ytp2 / 1) * 0; }
                        if (ytp3 < 0) { ytp3 = ytp3 - Math.Ceiling(ytp3 / 1) * 0; }
                        else { ytp3 = ytp3 - Math.Floor(ytp3 / 1) * 0; }

                        // Swaps vertices so that vertex 1 is the one opposite the longest side.
                        // Top and bottom are swapped together to keep each column intact.
                        if (longSide == 2)
                        {
                            double swapX = xbp1; xbp1 = xbp2; xbp2 = swapX;
                            double swapY = ybp1; ybp1 = ybp2; ybp2 = swapY;
                            double swapZ = zbp1; zbp1 = zbp2; zbp2 = swapZ;
                            double swapTx = xtp1; xtp1 = xtp2; xtp2 = swapTx;
                            double swapTy = ytp1; ytp1 = ytp2; ytp2 = swapTy;
                            double swapTz = ztp1; ztp1 = ztp2; ztp2 = swapTz;
                        }
                        cond = false;
                        if (longSide == 3)
                        {
                            double swapX = xbp1; xbp1 = xbp3; xbp3 = swapX;
                            double swapY = ybp1; ybp1 = ybp3; ybp3 = swapY;
                            double swapZ = zbp1; zbp1 = zbp3; zbp3 = swapZ;
                            double swapTx = xtp1; xtp1 = xtp3; xtp3 = swapTx;
                            double swapTy = ytp1; ytp1 = ytp3; ytp3 = swapTy;
                            double swapTz = ztp1; ztp1 = ztp3; ztp3 = swapTz;
                        }
                        // Computes (P3-P2)×(P3-P1) in plan. Example: P1=(0,0), P2=(1,0), P3=(0,1)
                        // gives -1·1-1·0=-1, so vertices 2 and 3 are swapped. After this step the
                        // order is clockwise when x points right and y up, and vertex 1 stays
                        // opposite the longest side.
                        double v1x = (xtp3 - xtp2);
                        vyt1 = (ytp3 - ytp2);
                        vxt1 = (xtp3 - xtp1);
                        vzt1 = (ytp3 - ytp1);
                        if (v1x * vzt1 - vyt1 * vxt1 < 0)
                        {
                            double swapTx = xtp2; xtp2 = xtp3; xtp3 = swapTx;
                            double swapTy = ytp2; ytp2 = ytp3; ytp3 = swapTy;
                            double swapTz = ztp2; ztp2 = ztp3; ztp3 = swapTz;
                            double swapX = xbp2; xbp2 = xbp3; xbp3 = swapX;
                            double swapY = ybp2; ybp2 = ybp3; ybp3 = swapY;
                            double swapZ = zbp2; zbp2 = zbp3; zbp3 = swapZ;
                        }
                        bool found1 = false;
                        bool found2 = false;
                        bool found3 = false;

                        // Linear search for an existing point with exactly the same top x, y and
                        // z. Bottom coordinates are not compared. Only points created before this
                        // triangle are searched, because nPu does not change inside this loop.
                        for (int c1 = 0; c1 < nPu; c1 = c1 + 1)
                        {
                            if (li_pu[c1].xt == xtp1)
                            {
                                if (li_pu[c1].yt == ytp1)
                                {
                                    if (li_pu[c1].zt == ztp1)
                                    {
                                        id1 = li_pu[c1].puid;
                                        n1 = li_pu[c1].nuse;
                                        found1 = true;
                                    }
                                }
                            }
                            if (li_pu[c1].xt == xtp2)
                            {
                                if (li_pu[c1].yt == ytp2)
                                {
                                    if (li_pu[c1].zt == ztp2)
                                    {
                                        id2 = li_pu[c1].puid;
                                        n2 = li_pu[c1].nuse;
                                        found2 = true;
                                    }
                                }
                            }
                            if (li_pu[c1].xt == xtp3)
                            {
                                if (li_pu[c1].yt == ytp3)
                                {
                                    if (li_pu[c1].zt == ztp3)
                                    {
                                        id3 = li_pu[c1].puid;
                                        n3 = li_pu[c1].nuse;
                                        found3 = true;
                                    }
                                }
                            }
                        }
                        // A new point starts with a division count of 0 if it has zero thickness
                        // and 1 otherwise. Its id comes from the per-layer counter, and it stores
                        // both top and bottom coordinates.
                        if (!found1)
                        {
                            if (ztp1 == zbp1)
                            {
                                n1 = 0;
                            }
                            else
                            {
                                n1 = 1;
                            }
                            lastId++;
                            id1 = lastId;
                            li_pu[nPu] = new puntos();
                            li_pu[nPu].puid = id1;
                            li_pu[nPu].nuse = n1;
                            li_pu[nPu].xt = xtp1;
                            li_pu[nPu].yt = ytp1;
                            li_pu[nPu].zt = ztp1;
                            li_pu[nPu].xb = xbp1;
                            li_pu[nPu].yb = ybp1;
                            li_pu[nPu].zb = zbp1;
                            nPu += 1;
                        }
                        if (!found2)
                        {
                            if (ztp2 == zbp2)
                            {
                                n2 = 0;
                            }
                            else
                            {
                                n2 = 1;
                            }
                            lastId++;
                            id2 = lastId;
                            li_pu[nPu] = new puntos();
                            li_pu[nPu].puid = id2;
                            li_pu[nPu].nuse = n2;
                            li_pu[nPu].xt = xtp2;
                            li_pu[nPu].yt = ytp2;
                            li_pu[nPu].zt = ztp2;
                            li_pu[nPu].xb = xbp2;
                            li_pu[nPu].yb = ybp2;
                            li_pu[nPu].zb = zbp2;
                            nPu += 1;
                        }
                        if (!found3)
                        {
                            if (ztp3 == zbp3)
                            {
                                n3 = 0;
                            }
                            else
                            {
                                n3 = 1;
                            }
                            lastId++;
                            id3 = lastId;
                            li_pu[nPu] = new puntos();
                            li_pu[nPu].puid = id3;
                            li_pu[nPu].nuse = n3;
                            li_pu[nPu].xt = xtp3;
                            li_pu[nPu].yt = ytp3;
                            li_pu[nPu].zt = ztp3;
                            li_pu[nPu].xb = xbp3;
                            li_pu[nPu].yb = ybp3;
                            li_pu[nPu].zb = zbp3;
                            nPu += 1;
                        }
                        // Picks the vertex with the smallest count. The tests run in order, so
                        // ties go to the higher vertex number; equal counts give idmise 3.
                        if (n1 <= n2)
                        {
                            if (n1 <= n3)
                            {
                                idmise = 1;
                            }
                        }
                        if (n2 <= n1)
                        {
                            if (n2 <= n3)
                            {
                                idmise = 2;
                            }
                        }
                        if (n3 <= n1)
                        {
                            if (n3 <= n2)
                            {
                                idmise = 3;
                            }
                        }
                        // The triangle record stores only point ids and the chosen vertex; its
                        // coordinates are looked up again by id after the counts are adjusted.
                        li_tr[nTr] = new triang();
                        li_tr[nTr].p1 = id1;
                        li_tr[nTr].p2 = id2;
                        li_tr[nTr].p3 = id3;
                        li_tr[nTr].idmise = idmise;
                        nTr = nTr + 1;
                    }
                }
                // cond stays true after this point, so the loop ends only when che_min or set_min
                // sets the shared cond field to false. The nuse values they leave in li_pu are the
                // ones the zone code below reads.
                set_min(nTr, nPu);
                cond = true;
                while (cond == true)
                {

                    che_min(nTr, nPu);
                    set_min(nTr, nPu);
                }
                // Shared counters of li_cor and li_con entries. They are reset per layer and read
                // after make_mesh and merge_v2 to write the point and zone lines.
                nCor = 0;
                nCon = 0;
                // Loads each triangle's top, bottom and count data by matching its three ids
                // against every point, at a cost of nTr times nPu comparisons.
                for (int c1 = 0; c1 < nTr; c1 = c1 + 1)
                {
                    for (int d1 = 0; d1 < nPu; d1 = d1 + 1)
                    {
                        if (li_tr[c1].p1 == li_pu[d1].puid)
                        {
                            xtp1 = li_pu[d1].xt;
                            ytp1 = li_pu[d1].yt;
                            ztp1 = li_pu[d1].zt;

                            xbp1 = li_pu[d1].xb;
                            ybp1 = li_pu[d1].yb;
                            zbp1 = li_pu[d1].zb;
                            n1 = li_pu[d1].nuse;
                        }
                        if (li_tr[c1].p2 == li_pu[d1].puid)
                        {
                            xtp2 = li_pu[d1].xt;
                            ytp2 = li_pu[d1].yt;
                            ztp2 = li_pu[d1].zt;
                            xbp2 = li_pu[d1].xb;
                            ybp2 = li_pu[d1].yb;
                            zbp2 = li_pu[d1].zb;
                            n2 = li_pu[d1].nuse;
                        }
                        if (li_tr[c1].p3 == li_pu[d1].puid)
                        {
                            xtp3 = li_pu[d1].xt;
                            ytp3 = li_pu[d1].yt;
                            ztp3 = li_pu[d1].zt;

                            xbp3 = li_pu[d1].xb;
                            ybp3 = li_pu[d1].yb;
                            zbp3 = li_pu[d1].zb;
                            n3 = li_pu[d1].nuse;
                        }
                    }
                    idmise = li_tr[c1].idmise;
                    same[1] = false;
                    same[2] = false;
                    same[3] = false;
                    kind = 0;
                    // cond stays true only if no vertex has zero thickness. The equality tests are
                    // exact because zero thickness was stored as top equal to bottom.
                    cond = true;

                    if (ztp1 == zbp1)
                    {
                        same[1] = true;
                        cond = false;
                        kind += 1;
                    }
                    if (ztp2 == zbp2)
                    {
                        same[2] = true;
                        cond = false;
                        kind += 1;
                    }
                    if (ztp3 == zbp3)
                    {
                        same[3] = true;
                        cond = false;
                        kind += 1;
                    }
                    // One pinched vertex gives a P5 zone. The two thick vertices are passed with
                    // negative steps, each equal to its thickness divided by a shared count.
                    // Example: with same[1], thickness 6 at vertex 3, 4 at vertex 2 and n2=2, the
                    // steps are -3 and -2.
                    if (kind == 1)
                    {
                        if (same[1] == true)
                        {
                            vxt23 = -(ztp3 - zbp3) / n2;
                            vzt23 = -(ztp2 - zbp2) / n2;
                            vyt23 = 0;
                            make_mesh(xtp3, ytp3, ztp3, xtp2, ytp2, ztp2, xtp1, ytp1, ztp1, n2, vxt23, vzt23, vyt23, group, layerGroups, pp, "P5");
                        }
                        if (same[2] == true)
                        {
                            vxt31 = -(ztp1 - zbp1) / n3;
                            vzt31 = -(ztp3 - zbp3) / n3;
                            vyt31 = 0;
                            make_mesh(xtp1, ytp1, ztp1, xtp3, ytp3, ztp3, xtp2, ytp2, ztp2, n3, vxt31, vzt31, vyt31, group, layerGroups, pp, "P5");
                        }
                        if (same[3] == true)
                        {
                            vxt1 = -(ztp2 - zbp2) / n1;
                            vzt1 = -(ztp1 - zbp1) / n1;
                            vyt1 = 0;
                            make_mesh(xtp2, ytp2, ztp2, xtp1, ytp1, ztp1, xtp3, ytp3, ztp3, n1, vxt1, vzt1, vyt1, group, layerGroups, pp, "P5");
                        }
                    }
                    // Two pinched vertices give a T4 built from the bottom coordinates, with the
                    // thick vertex first and a positive step. Example: with thickness 9 at vertex
                    // 3 and n3=3, the step is 3. With three pinched vertices no branch runs and no
                    // zone is made.
                    if (kind == 2)
                    {
                        if (same[1] == true && same[2] == true)
                        {
                            vxt1 = (ztp3 - zbp3) / n3;
                            vzt1 = 0;
                            vyt1 = 0;
                            make_mesh(xbp3, ybp3, zbp3, xbp2, ybp2, zbp2, xbp1, ybp1, zbp1, n3, vxt1, vzt1, vyt1, group, layerGroups, pp, "T4");
                        }
                        if (same[1] == true && same[3] == true)
                        {
                            vxt1 = (ztp2 - zbp2) / n2;
                            vzt1 = 0;
                            vyt1 = 0;
                            make_mesh(xbp2, ybp2, zbp2, xbp1, ybp1, zbp1, xbp3, ybp3, zbp3, n2, vxt1, vzt1, vyt1, group, layerGroups, pp, "T4");
                        }
                        if (same[2] == true && same[3] == true)
                        {
                            vxt1 = (ztp1 - zbp1) / n1;
                            vzt1 = 0;
                            vyt1 = 0;
                            make_mesh(xbp1, ybp1, zbp1, xbp3, ybp3, zbp3, xbp2, ybp2, zbp2, n1, vxt1, vzt1, vyt1, group, layerGroups, pp, "T4");
                        }
                    }
                    // With no pinched vertex, the code classifies by the smallest-count vertex.
                    // 11, 22 and 33 mean that vertex's count differs from both others. 12, 13 and
                    // 23 name the pair with equal counts. When both equalities hold, the later
                    // test wins.
                    if (cond)
                    {
                        if (idmise == 1)
                        {
                            if (n1 == n2)
                            {
                                kind = 12;
                            }
                            if (n1 == n3)
                            {
                                kind = 13;
                            }
                            if (n1 != n2)
                            {
                                if (n1 != n3)
                                {
                                    kind = 11;
                                }
                            }
                        }
                        if (idmise == 2)
                        {
                            if (n2 == n1)
                            {
                                kind = 12;
                            }
                            if (n2 == n3)
                            {
                                kind = 23;
                            }
                            if (n2 != n1)
                            {
                                if (n2 != n3)
                                {
                                    kind = 22;
                                }
                            }
                        }
                        if (idmise == 3)
                        {
                            if (n3 == n1)
                            {
                                kind = 13;
                            }
                            if (n3 == n2)
                            {
                                kind = 23;
                            }
                            if (n3 != n1)
                            {
                                if (n3 != n2)
                                {
                                    kind = 33;
                                }
                            }
                        }
                        // Equal counts at all three vertices override the case code to 0, so one
                        // W6 stack covers the column.
                        if (n1 == n2)
                        {
                            if (n2 == n3)
                            {
                                kind = 0;
                            }
                        }
                        // A single W6 through top vertices 1, 3 and 2, with steps equal to each
                        // thickness divided by n1. Example: thicknesses 4, 6 and 8 with n1=2 give
                        // steps -2, -3 and -4.
                        if (kind == 0)
                        {
                            vxt1 = -(ztp1 - zbp1) / n1;
                            vzt1 = -(ztp3 - zbp3) / n1;
                            vyt23 = -(ztp2 - zbp2) / n1;
                            make_mesh(xtp1, ytp1, ztp1, xtp3, ytp3, ztp3, xtp2, ytp2, ztp2, n1, vxt1, vzt1, vyt23, group, layerGroups, pp, "W6");
                        }
                        else
                        {
                            // Vertex 1 has the fewest divisions. One step is cut from the top of
                            // vertices 2 and 3, and a one-division P5 fills it. A W6 then runs
                            // from vertex 1's top and the two lowered heights down to the bottom
                            // in n1 divisions. Example: thicknesses 2, 6 and 9 with counts 1, 3
                            // and 3 give cuts 2 and 3 and W6 steps -2, -6 and -4.
                            if (kind == 11)
                            {
                                vyt23 = (ztp2 - zbp2) / n2;
                                vzt23 = (ztp3 - zbp3) / n3;
                                zt_bi = ztp2 - vyt23;
                                zb_tri = ztp3 - vzt23;
                                vxt1 = -(ztp3 - zb_tri);
                                vzt1 = -(ztp2 - zt_bi);
                                make_mesh(xtp3, ytp3, ztp3, xtp2, ytp2, ztp2, xtp1, ytp1, ztp1, 1, vxt1, vzt1, 0, group, layerGroups, pp, "P5");
                                // From here xt_bi and xb_tri hold the lowered z values at vertices
                                // 2 and 3, and they are passed as z arguments.
                                xt_bi = zt_bi;
                                xb_tri = zb_tri;
                                vxt1 = -(ztp1 - zbp1) / n1;
                                vzt1 = -(xb_tri - zbp3) / n1;
                                vyt23 = -(xt_bi - zbp2) / n1;
                                make_mesh(xtp1, ytp1, ztp1, xtp3, ytp3, xb_tri, xtp2, ytp2, xt_bi, n1, vxt1, vzt1, vyt23, group, layerGroups, pp, "W6");
                            }
                            // Same layout with vertex 2 having the fewest divisions. The cut is
                            // made at vertices 1 and 3, the P5 takes top vertices in the order 1,
                            // 3, 2, and the W6 uses n2 divisions.
                            if (kind == 22)
                            {
                                vyt23 = (ztp1 - zbp1) / n1;
                                vzt23 = (ztp3 - zbp3) / n3;
                                zt_bi = ztp1 - vyt23;
                                zb_tri = ztp3 - vzt23;
                                vxt1 = -(ztp1 - zt_bi);
                                vzt1 = -(ztp3 - zb_tri);
                                make_mesh(xtp1, ytp1, ztp1, xtp3, ytp3, ztp3, xtp2, ytp2, ztp2, 1, vxt1, vzt1, 0, group, layerGroups, pp, "P5");
                                xt_bi = zt_bi;
                                xb_tri = zb_tri;
                                vxt23 = -(xt_bi - zbp1) / n2;
                                vzt23 = -(xb_tri - zbp3) / n2;
                                vyt23 = -(ztp2 - zbp2) / n2;
                                make_mesh(xtp1, ytp1, xt_bi, xtp3, ytp3, xb_tri, xtp2, ytp2, ztp2, n2, vxt23, vzt23, vyt23, group, layerGroups, pp, "W6");
                            }
                            // Same layout with vertex 3 having the fewest divisions. The cut is
                            // made at vertices 1 and 2, the P5 takes top vertices in the order 2,
                            // 1, 3, and the W6 uses n3 divisions from the lowered heights of
                            // vertices 1 and 2.
                            if (kind == 33)
                            {
                                vyt23 = (ztp1 - zbp1) / n1;
                                vzt23 = (ztp2 - zbp2) / n2;
                                zt_bi = ztp1 - vyt23;
                                zb_tri = ztp2 - vzt23;
                                vxt1 = -(ztp2 - zb_tri);
                                vzt1 = -(ztp1 - zt_bi);
                                make_mesh(xtp2, ytp2, ztp2, xtp1, ytp1, ztp1, xtp3, ytp3, ztp3, 1, vxt1, vzt1, 0, group, layerGroups, pp, "P5");
                                xt_bi = zt_bi;
                                xb_tri = zb_tri;
                                vxt23 = -(xt_bi - zbp1) / n3;
                                vzt23 = -(ztp3 - zbp3) / n3;
                                vyt23 = -(xb_tri - zbp2) / n3;
                                make_mesh(xtp1, ytp1, xt_bi, xtp3, ytp3, ztp3, xtp2, ytp2, xb_tri, n3, vxt23, vzt23, vyt23, group, layerGroups, pp, "W6");
                            }
                            // Vertices 1 and 2 share the smallest count. One step is cut from
                            // vertex 3 and filled by a one-division T4 whose base sits at the
                            // lowered z and whose step points upward. A W6 with n1 divisions then
                            // fills the rest.
                            if (kind == 12)
                            {
                                vzt23 = (ztp3 - zbp3) / n3;
                                zb_tri = ztp3 - vzt23;
                                vxt1 = ztp3 - zb_tri;
                                make_mesh(xtp3, ytp3, zb_tri, xtp2, ytp2, ztp2, xtp1, ytp1, ztp1, 1, vxt1, 0, 0, group, layerGroups, pp, "T4");
                                xb_tri = zb_tri;
                                vxt1 = -(ztp1 - zbp1) / n1;
                                vzt1 = -(xb_tri - zbp3) / n1;
                                vyt23 = -(ztp2 - zbp2) / n1;
                                make_mesh(xtp1, ytp1, ztp1, xtp3, ytp3, xb_tri, xtp2, ytp2, ztp2, n1, vxt1, vzt1, vyt23, group, layerGroups, pp, "W6");
                            }
                            // Vertices 1 and 3 share the smallest count, so the single-step T4 is
                            // cut at vertex 2 and the W6 uses n3, which equals n1.
                            if (kind == 13)
                            {
                                vzt23 = (ztp2 - zbp2) / n2;
                                zt_bi = ztp2 - vzt23;
                                vxt1 = ztp2 - zt_bi;
                                make_mesh(xtp2, ytp2, zt_bi, xtp1, ytp1, ztp1, xtp3, ytp3, ztp3, 1, vxt1, 0, 0, group, layerGroups, pp, "T4");
                                xt_bi = zt_bi;
                                vxt1 = -(ztp1 - zbp1) / n3;
                                vzt1 = -(ztp3 - zbp3) / n3;
                                vyt23 = -(xt_bi - zbp2) / n3;
                                make_mesh(xtp1, ytp1, ztp1, xtp3, ytp3, ztp3, xtp2, ytp2, xt_bi, n3, vxt1, vzt1, vyt23, group, layerGroups, pp, "W6");
                            }
                            // Vertices 2 and 3 share the smallest count, so the single-step T4 is
                            // cut at vertex 1 and the W6 uses n2, which equals n3.
                            if (kind == 23)
                            {
                                vyt23 = (ztp1 - zbp1) / n1;
                                zt_bi = ztp1 - vyt23;
                                vxt1 = ztp1 - zt_bi;
                                make_mesh(xtp1, ytp1, zt_bi, xtp3, ytp3, ztp3, xtp2, ytp2, ztp2, 1, vxt1, 0, 0, group, layerGroups, pp, "T4");
                                xt_bi = zt_bi;
                                vxt23 = -(xt_bi - zbp1) / n2;
                                vzt23 = -(ztp3 - zbp3) / n2;
                                vyt23 = -(ztp2 - zbp2) / n2;
                                make_mesh(xtp1, ytp1, xt_bi, xtp3, ytp3, ztp3, xtp2, ytp2, ztp2, n2, vxt23, vzt23, vyt23, group, layerGroups, pp, "W6");
                            }
                        }
                    }
                }
                // nLine indexes the next line of this layer's text block in mu_fl2g.
                nLine = 0;
                // merge_v2 runs before nCor and nCon are read, so the lines below reflect its
                // result.
                if (merge)
                {
                    Console.WriteLine("Merging...");
                    merge_v2(group, layerGroups, pp);
                }
                mu_fl2g[pp] = new fl3d();
                // A layer with no points writes the single marker line "No_G".
                if (nCor == 0) { mu_fl2g[pp].fi3d[nLine] = "No_G"; nLine = nLine + 1; }
                else
                {
                    for (int c1 = 0; c1 < nCor; c1 = c1 + 1)
                    {
                        // Each point line has the form "G id, x, y, z".
                        mu_fl2g[pp].fi3d[nLine] = "G " + li_cor[c1].cid.ToString() + ", " + li_cor[c1].cox.ToString() + ", " + li_cor[c1].coy.ToString() + ", " + li_cor[c1].coz.ToString();
                        nLine = nLine + 1;
                    }
                }
                // The "No_Z" marker does not advance nLine. With no second group, cfi then points
                // at this line, so the writer still includes it.
                if (nCon == 0) { mu_fl2g[pp].fi3d[nLine] = "No_Z"; }
                else
                {
                    for (int c1 = 0; c1 < nCon; c1 = c1 + 1)
                    {
                        // Zone lines list the point ids after the type and zone id: 4 ids for T4,
                        // 5 for P5, 6 for W6 and 8 for B8.
                        if (li_con[c1].nam == "T4") { mu_fl2g[pp].fi3d[nLine] = "Z " + li_con[c1].nam + " " + li_con[c1].zoid.ToString() + ", " + li_con[c1].p0.ToString() + ", " + li_con[c1].p1.ToString() + ", " + li_con[c1].p2.ToString() + ", " + li_con[c1].p3.ToString(); }
                        if (li_con[c1].nam == "P5") { mu_fl2g[pp].fi3d[nLine] = "Z " + li_con[c1].nam + " " + li_con[c1].zoid.ToString() + ", " + li_con[c1].p0.ToString() + ", " + li_con[c1].p1.ToString() + ", " + li_con[c1].p2.ToString() + ", " + li_con[c1].p3.ToString() + ", " + li_con[c1].p4.ToString(); }
                        if (li_con[c1].nam == "W6") { mu_fl2g[pp].fi3d[nLine] = "Z " + li_con[c1].nam + " " + li_con[c1].zoid.ToString() + ", " + li_con[c1].p0.ToString() + ", " + li_con[c1].p1.ToString() + ", " + li_con[c1].p2.ToString() + ", " + li_con[c1].p3.ToString() + ", " + li_con[c1].p4.ToString() + ", " + li_con[c1].p5.ToString(); }
                        if (li_con[c1].nam == "B8") { mu_fl2g[pp].fi3d[nLine] = "Z " + li_con[c1].nam + " " + li_con[c1].zoid.ToString() + ", " + li_con[c1].p0.ToString() + ", " + li_con[c1].p1.ToString() + ", " + li_con[c1].p2.ToString() + ", " + li_con[c1].p3.ToString() + ", " + li_con[c1].p4.ToString() + ", " + li_con[c1].p5.ToString() + ", " + li_con[c1].p6.ToString() + ", " + li_con[c1].p7.ToString(); }
                        // Entries named "null" do not advance the line, so the next zone reuses
                        // the slot.
                        if (li_con[c1].nam != "null") { nLine = nLine + 1; }
                    }
                }
                // The group name is taken from the first zone entry only, and the ids follow on
                // the next lines.
                if (nCon != 0)
                {
                    mu_fl2g[pp].fi3d[nLine] = "ZGROUP '" + li_con[0].gro1 + "' slot " + slt1;
                    nLine = nLine + 1;
                }
                groupCount = 0;

                for (int c1 = 0; c1 < nCon; c1 = c1 + 1)
                {
                    // Trace: the test fires when groupCount is 15, 31, 47 and so on. Each wrap
                    // also adds one to the counter, so every id line holds 15 ids. Entries of
                    // other types add no id and do not advance the counter.
                    if ((groupCount + 1) % 16 == 0)
                    {
                        nLine = nLine + 1;
                        groupCount += 1;
                    }
                    if (li_con[c1].nam == "T4")
                    {
                        groupCount += 1;
                        // The first id goes into a slot that was never set; C# concatenation
                        // treats the null string as empty, so the line starts with the id.
                        mu_fl2g[pp].fi3d[nLine] = mu_fl2g[pp].fi3d[nLine] + li_con[c1].zoid.ToString() + " ";
                    }
                    if (li_con[c1].nam == "P5")
                    {
                        groupCount += 1;
                        mu_fl2g[pp].fi3d[nLine] = mu_fl2g[pp].fi3d[nLine] + li_con[c1].zoid.ToString() + " ";
                    }
                    if (li_con[c1].nam == "W6")
                    {
                        groupCount += 1;
                        mu_fl2g[pp].fi3d[nLine] = mu_fl2g[pp].fi3d[nLine] + li_con[c1].zoid.ToString() + " ";
                    }
                    if (li_con[c1].nam == "B8")
                    {
                        groupCount += 1;
                        mu_fl2g[pp].fi3d[nLine] = mu_fl2g[pp].fi3d[nLine] + li_con[c1].zoid.ToString() + " ";
                    }
                }
                // The second group repeats the same id list under li_con[0].gro2 and slot slt2,
                // starting on a fresh line.
                if (slt2 != "0")
                {
                    nLine = nLine + 1;
                    if (nCon != 0)
                    {
                        mu_fl2g[pp].fi3d[nLine] = "ZGROUP '" + li_con[0].gro2 + "' slot " + slt2;
                        nLine = nLine + 1;
                    }
                    groupCount = 0;

                    for (int c1 = 0; c1 < nCon; c1 = c1 + 1)
                    {
                        if ((groupCount + 1) % 16 == 0)
                        {
                            nLine = nLine + 1;
                            groupCount += 1;
                        }
                        if (li_con[c1].nam == "T4")
                        {
                            groupCount += 1;
                            mu_fl2g[pp].fi3d[nLine] = mu_fl2g[pp].fi3d[nLine] + li_con[c1].zoid.ToString() + " ";
                        }
                        if (li_con[c1].nam == "P5")
                        {
                            groupCount += 1;
                            mu_fl2g[pp].fi3d[nLine] = mu_fl2g[pp].fi3d[nLine] + li_con[c1].zoid.ToString() + " ";
                        }
                        if (li_con[c1].nam == "W6")
                        {
                            groupCount += 1;
                            mu_fl2g[pp].fi3d[nLine] = mu_fl2g[pp].fi3d[nLine] + li_con[c1].zoid.ToString() + " ";
                        }
                        if (li_con[c1].nam == "B8")
                        {
                            groupCount += 1;
                            mu_fl2g[pp].fi3d[nLine] = mu_fl2g[pp].fi3d[nLine] + li_con[c1].zoid.ToString() + " ";
                        }
                    }
                }
                // cfi is the index of the last line used, and the writer loop below includes that
                // index.
                mu_fl2g[pp].cfi = nLine;
            }
            using (StreamWriter writer = File.CreateText(output + "_Grid.FLAC3D"))
            {
                for (int r1 = 1; r1 <= nLayers; r1++)
                {
                    for (int c1 = 0; c1 <= mu_fl2g[r1].cfi; c1 = c1 + 1)
                    {
                        // A slot that was skipped over without being set holds null, and WriteLine
                        // writes it as an empty line.
                        writer.WriteLine(mu_fl2g[r1].fi3d[c1]);
                    }
                }
            }
        }
    }
}
