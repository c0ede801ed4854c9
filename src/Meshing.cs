namespace GM_330
{
    using System;
    using System.IO;

    partial class Program
    {
        public void meshing_v3_par_p2(string name1, string name2, string name3, string name4, double hei, double h_max1, double h_max2, string name5, string name6, double zmin, double zmax, double volu_min, string name7, string slt1, string slt2, int flcopt, double rat)
        {
            int b = 0;
            int cont1 = 0;
            int c = 0;
            int d = 0;
            int f = 0;
            int g = 0;
            int p = 0;
            int q = 0;
            int r = 0;
            int s = 0;
            int t = 0;
            int u = 0;
            int v = 0;
            int w = 0;
            int x = 0;
            int y = 0;
            int z = 0;
            double lghtp1;
            double lngtp23;
            double lngtp3;
            double xtp1 = 0;
            double ytp1 = 0;
            double ztp1 = 0;
            double xtp2 = 0;
            double ytp2 = 0;
            double ztp2 = 0;
            double xtp3 = 0;
            double ytp3 = 0;
            double ztp3 = 0;
            double xbp1 = 0;
            double ybp1 = 0;
            double zbp1 = 0;
            double xbp2 = 0;
            double ybp2 = 0;
            double zbp2 = 0;
            double xbp3 = 0;
            double ybp3 = 0;
            double zbp3 = 0;
            double vxt1;
            double vyt1;
            double vzt1;
            double vxt23;
            double vyt23;
            double vzt23;
            double vxt31;
            double vyt31;
            double vzt31;
            double xt_bi, zt_bi, xb_tri, zb_tri;
            bool[] fltrg_andoper = new bool[4];
            Cor_tr[] li_pu_out = new Cor_tr[5000000];
            Cor_tr[] li_pu_ori_top = new Cor_tr[5000000];
            Cor_tr[] li_pu_mo_top = new Cor_tr[5000000];
            Cor_tr[] li_pu_mo_bot = new Cor_tr[5000000];
            coor[] li_cor_in = new coor[5000000];
            fl3d[] mu_fl2g = new fl3d[5000];
            string flconv;
            flconv = name5;
            bool fl1_meg = false;
            if (flconv == "true")
            {
                fl1_meg = true;
            }
            flconv = name6;
            bool fl2_meg = false;
            if (flconv == "true")
            {
                fl2_meg = true;
            }
            cont1 = 0;
            c = 0;
            y = 0;

            if (volu_min > 0)
            {
                string[] l5 = File.ReadAllLines(name7);
                foreach (string l6 in l5)
                {
                    li_cor_in[y] = new coor();
                    li_cor_in[y].cid = Convert.ToInt32(l6.Split(' ')[0]);
                    li_cor_in[y].cox = Convert.ToDouble(l6.Split(' ')[1]);
                    li_cor_in[y].coy = Convert.ToDouble(l6.Split(' ')[2]);
                    li_cor_in[y].coz = Convert.ToDouble(l6.Split(' ')[3]);
                    y = y + 1;
                }
            }
            string[] left1 = File.ReadAllLines(name1 + ".gmm");
            string[] right1 = File.ReadAllLines(name2 + ".gmm");
            for (int ppp = 0; ppp < left1.Length; ppp++)
            {
                xtp1 = Convert.ToDouble(left1[ppp].Split(' ')[0]);
                ytp1 = Convert.ToDouble(left1[ppp].Split(' ')[1]);
                ztp1 = Convert.ToDouble(left1[ppp].Split(' ')[2]);
                xbp1 = Convert.ToDouble(right1[ppp].Split(' ')[0]);
                ybp1 = Convert.ToDouble(right1[ppp].Split(' ')[1]);
                zbp1 = Convert.ToDouble(right1[ppp].Split(' ')[2]);
                ppp = ppp + 1;
                xtp2 = Convert.ToDouble(left1[ppp].Split(' ')[0]);
                ytp2 = Convert.ToDouble(left1[ppp].Split(' ')[1]);
                ztp2 = Convert.ToDouble(left1[ppp].Split(' ')[2]);
                xbp2 = Convert.ToDouble(right1[ppp].Split(' ')[0]);
                ybp2 = Convert.ToDouble(right1[ppp].Split(' ')[1]);
                zbp2 = Convert.ToDouble(right1[ppp].Split(' ')[2]);
                ppp = ppp + 1;
                xtp3 = Convert.ToDouble(left1[ppp].Split(' ')[0]);
                ytp3 = Convert.ToDouble(left1[ppp].Split(' ')[1]);
                ztp3 = Convert.ToDouble(left1[ppp].Split(' ')[2]);
                xbp3 = Convert.ToDouble(right1[ppp].Split(' ')[0]);
                ybp3 = Convert.ToDouble(right1[ppp].Split(' ')[1]);
                zbp3 = Convert.ToDouble(right1[ppp].Split(' ')[2]);
                cond = false;
                if (zbp1 - ztp1 > h_max2) { cond = true; } else { zbp1 = ztp1; }
                if (zbp2 - ztp2 > h_max2) { cond = true; } else { zbp2 = ztp2; }
                if (zbp3 - ztp3 > h_max2) { cond = true; } else { zbp3 = ztp3; }

                if (zbp1 - ztp1 == 0 && zbp2 - ztp2 == 0 && zbp3 - ztp3 == 0) { cond = false; }
                li_pu_out[cont1] = new Cor_tr();
                li_pu_out[cont1].p0 = new coor();
                li_pu_out[cont1].p0.cox = xbp1;
                li_pu_out[cont1].p0.coy = ybp1;
                li_pu_out[cont1].p0.coz = zbp1;
                li_pu_out[cont1].p1 = new coor();
                li_pu_out[cont1].p1.cox = xbp2;
                li_pu_out[cont1].p1.coy = ybp2;
                li_pu_out[cont1].p1.coz = zbp2;
                li_pu_out[cont1].p3 = new coor();
                li_pu_out[cont1].p3.cox = xbp3;
                li_pu_out[cont1].p3.coy = ybp3;
                li_pu_out[cont1].p3.coz = zbp3;
                cont1 = cont1 + 1;


                if (cond)
                {
                    li_pu_mo_bot[c] = new Cor_tr();
                    li_pu_mo_bot[c].p0 = new coor();
                    li_pu_mo_bot[c].p0.cox = xtp1;
                    li_pu_mo_bot[c].p0.coy = ytp1;
                    li_pu_mo_bot[c].p0.coz = ztp1;
                    li_pu_mo_bot[c].p1 = new coor();
                    li_pu_mo_bot[c].p1.cox = xtp2;
                    li_pu_mo_bot[c].p1.coy = ytp2;
                    li_pu_mo_bot[c].p1.coz = ztp2;
                    li_pu_mo_bot[c].p3 = new coor();
                    li_pu_mo_bot[c].p3.cox = xtp3;
                    li_pu_mo_bot[c].p3.coy = ytp3;
                    li_pu_mo_bot[c].p3.coz = ztp3;

                    li_pu_ori_top[c] = new Cor_tr();
                    li_pu_ori_top[c].p0 = new coor();
                    li_pu_ori_top[c].p0.cox = xbp1;
                    li_pu_ori_top[c].p0.coy = ybp1;
                    li_pu_ori_top[c].p0.coz = zbp1;
                    li_pu_ori_top[c].p1 = new coor();
                    li_pu_ori_top[c].p1.cox = xbp2;
                    li_pu_ori_top[c].p1.coy = ybp2;
                    li_pu_ori_top[c].p1.coz = zbp2;
                    li_pu_ori_top[c].p3 = new coor();
                    li_pu_ori_top[c].p3.cox = xbp3;
                    li_pu_ori_top[c].p3.coy = ybp3;
                    li_pu_ori_top[c].p3.coz = zbp3;

                    li_pu_mo_top[c] = new Cor_tr();
                    li_pu_mo_top[c].p0 = new coor();
                    li_pu_mo_top[c].p0.cox = xbp1;
                    li_pu_mo_top[c].p0.coy = ybp1;
                    li_pu_mo_top[c].p0.coz = zbp1;
                    li_pu_mo_top[c].p1 = new coor();
                    li_pu_mo_top[c].p1.cox = xbp2;
                    li_pu_mo_top[c].p1.coy = ybp2;
                    li_pu_mo_top[c].p1.coz = zbp2;
                    li_pu_mo_top[c].p3 = new coor();
                    li_pu_mo_top[c].p3.cox = xbp3;
                    li_pu_mo_top[c].p3.coy = ybp3;
                    li_pu_mo_top[c].p3.coz = zbp3;
                    c = c + 1;
                }
            }
            string path1 = name4 + "_mesh.gmm";
            CaRa heights = new CaRa();
            heights = CalcRatio(zmin, zmax, hei, rat);
            nu_h = heights.nzo;

            if (nu_h <= 0)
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
            if (zmin == 10000000000 && zmax == -10000000000)
            {
                nu_h = 0;
            }
            puid_2 = 0;
            zonu = 0;
            double nivel = zmin;
            for (int pp = 1; pp <= nu_h; pp = pp + 1)
            {
                g = 0;
                Console.WriteLine("Processing file number " + pp.ToString() + " out of " + nu_h.ToString());
                if (pp > 1)
                {
                    for (int t1 = 0; t1 < c; t1 = t1 + 1)
                    {
                        li_pu_mo_bot[t1].p0.coz = li_pu_mo_top[t1].p0.coz;
                        li_pu_mo_bot[t1].p1.coz = li_pu_mo_top[t1].p1.coz;
                        li_pu_mo_bot[t1].p3.coz = li_pu_mo_top[t1].p3.coz;
                    }
                }
                nivel = nivel + hei;
                hei = hei * heights.rat;

                System.Threading.Tasks.Parallel.For(0, c, ii =>
                {
                    if (li_pu_mo_bot[ii].p0.coz < nivel)
                    {
                        li_pu_mo_top[ii].p0.coz = nivel;
                        if (nivel - li_pu_mo_bot[ii].p0.coz < h_max1) { li_pu_mo_top[ii].p0.coz = li_pu_mo_bot[ii].p0.coz; }
                        if (li_pu_ori_top[ii].p0.coz < nivel) { li_pu_mo_top[ii].p0.coz = li_pu_ori_top[ii].p0.coz; }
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

                for (int t1 = 0; t1 < y; t1 = t1 + 1)
                {
                    if (li_cor_in[t1].cid == pp)
                    {
                        for (int u1 = 0; u1 < c; u1 = u1 + 1)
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
                if (pp == nu_h)
                {
                    for (int ii = 0; ii < c; ii = ii + 1)
                    {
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
                d = 0;
                f = 0;
                for (int t1 = 0; t1 < c; t1 = t1 + 1)
                {
                    xtp1 = li_pu_mo_bot[t1].p0.cox; ytp1 = li_pu_mo_bot[t1].p0.coy;
                    ztp1 = li_pu_mo_bot[t1].p0.coz; xtp2 = li_pu_mo_bot[t1].p1.cox;
                    ytp2 = li_pu_mo_bot[t1].p1.coy; ztp2 = li_pu_mo_bot[t1].p1.coz;
                    xtp3 = li_pu_mo_bot[t1].p3.cox; ytp3 = li_pu_mo_bot[t1].p3.coy;
                    ztp3 = li_pu_mo_bot[t1].p3.coz; xbp1 = li_pu_mo_top[t1].p0.cox;
                    ybp1 = li_pu_mo_top[t1].p0.coy; zbp1 = li_pu_mo_top[t1].p0.coz;
                    xbp2 = li_pu_mo_top[t1].p1.cox; ybp2 = li_pu_mo_top[t1].p1.coy;
                    zbp2 = li_pu_mo_top[t1].p1.coz; xbp3 = li_pu_mo_top[t1].p3.cox;
                    ybp3 = li_pu_mo_top[t1].p3.coy; zbp3 = li_pu_mo_top[t1].p3.coz;
                    cond = false;
                    if (zbp1 - ztp1 > 0) { cond = true; } else { zbp1 = ztp1; }
                    if (zbp2 - ztp2 > 0) { cond = true; } else { zbp2 = ztp2; }
                    if (zbp3 - ztp3 > 0) { cond = true; } else { zbp3 = ztp3; }

                    if (zbp1 - ztp1 == 0 && zbp2 - ztp2 == 0 && zbp3 - ztp3 == 0) { cond = false; }
                    if (cond)
                    {
                        lngtp3 = Math.Pow(Math.Pow(xtp1 - xtp2, 2) + Math.Pow(ytp1 - ytp2, 2), .5);
                        lghtp1 = Math.Pow(Math.Pow(xtp1 - xtp3, 2) + Math.Pow(ytp1 - ytp3, 2), .5);
                        lngtp23 = Math.Pow(Math.Pow(xtp3 - xtp2, 2) + Math.Pow(ytp3 - ytp2, 2), .5);
                        if (lngtp23 > lghtp1)
                        {
                            if (lngtp23 > lngtp3)
                            {
                                x = 1;
                            }
                        }
                        if (lghtp1 > lngtp23)
                        {
                            if (lghtp1 > lngtp3)
                            {
                                x = 2;
                            }
                        }
                        if (lngtp3 > lngtp23)
                        {
                            if (lngtp3 > lghtp1)
                            {
                                x = 3;
                            }
                        }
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

                        if (x == 2)
                        {
                            double aux_vx = xtp1; xtp1 = xtp2; xtp2 = aux_vx;
                            double aux_vy = ytp1; ytp1 = ytp2; ytp2 = aux_vy;
                            double aux_vz = ztp1; ztp1 = ztp2; ztp2 = aux_vz;
                            double aux_vbx = xbp1; xbp1 = xbp2; xbp2 = aux_vbx;
                            double aux_vby = ybp1; ybp1 = ybp2; ybp2 = aux_vby;
                            double aux_vbz = zbp1; zbp1 = zbp2; zbp2 = aux_vbz;
                        }
                        cond = false;
                        if (x == 3)
                        {
                            double aux_vx = xtp1; xtp1 = xtp3; xtp3 = aux_vx;
                            double aux_vy = ytp1; ytp1 = ytp3; ytp3 = aux_vy;
                            double aux_vz = ztp1; ztp1 = ztp3; ztp3 = aux_vz;
                            double aux_vbx = xbp1; xbp1 = xbp3; xbp3 = aux_vbx;
                            double aux_vby = ybp1; ybp1 = ybp3; ybp3 = aux_vby;
                            double aux_vbz = zbp1; zbp1 = zbp3; zbp3 = aux_vbz;
                        }
                        double v1x = (xbp3 - xbp2);
                        vyt1 = (ybp3 - ybp2);
                        vxt1 = (xbp3 - xbp1);
                        vzt1 = (ybp3 - ybp1);
                        if (v1x * vzt1 - vyt1 * vxt1 < 0)
                        {
                            double aux_vx = xbp2; xbp2 = xbp3; xbp3 = aux_vx;
                            double aux_vy = ybp2; ybp2 = ybp3; ybp3 = aux_vy;
                            double aux_vz = zbp2; zbp2 = zbp3; zbp3 = aux_vz;
                            double aux_vbx = xtp2; xtp2 = xtp3; xtp3 = aux_vbx;
                            double aux_vby = ytp2; ytp2 = ytp3; ytp3 = aux_vby;
                            double aux_vbz = ztp2; ztp2 = ztp3; ztp3 = aux_vbz;
                        }
                        bool flagp1 = false;
                        bool flagp3 = false;
                        bool flagp5 = false;

                        for (int c1 = 0; c1 < d; c1 = c1 + 1)
                        {
                            if (li_pu[c1].xt == xbp1)
                            {
                                if (li_pu[c1].yt == ybp1)
                                {
                                    if (li_pu[c1].zt == zbp1)
                                    {
                                        p = li_pu[c1].puid;
                                        t = li_pu[c1].nuse;
                                        flagp1 = true;
                                    }
                                }
                            }
                            if (li_pu[c1].xt == xbp2)
                            {
                                if (li_pu[c1].yt == ybp2)
                                {
                                    if (li_pu[c1].zt == zbp2)
                                    {
                                        q = li_pu[c1].puid;
                                        u = li_pu[c1].nuse;
                                        flagp3 = true;
                                    }
                                }
                            }
                            if (li_pu[c1].xt == xbp3)
                            {
                                if (li_pu[c1].yt == ybp3)
                                {
                                    if (li_pu[c1].zt == zbp3)
                                    {
                                        r = li_pu[c1].puid;
                                        v = li_pu[c1].nuse;
                                        flagp5 = true;
                                    }
                                }
                            }
                        }
                        if (!flagp1)
                        {
                            if (zbp1 == ztp1)
                            {
                                t = 0;
                            }
                            else
                            {
                                t = 1;
                            }
                            g++;
                            p = g;
                            li_pu[d] = new puntos();
                            li_pu[d].puid = p;
                            li_pu[d].nuse = t;
                            li_pu[d].xt = xbp1;
                            li_pu[d].yt = ybp1;
                            li_pu[d].zt = zbp1;
                            li_pu[d].xb = xtp1;
                            li_pu[d].yb = ytp1;
                            li_pu[d].zb = ztp1;
                            d += 1;
                        }
                        if (!flagp3)
                        {
                            if (zbp2 == ztp2)
                            {
                                u = 0;
                            }
                            else
                            {
                                u = 1;
                            }
                            g++;
                            q = g;
                            li_pu[d] = new puntos();
                            li_pu[d].puid = q;
                            li_pu[d].nuse = u;
                            li_pu[d].xt = xbp2;
                            li_pu[d].yt = ybp2;
                            li_pu[d].zt = zbp2;
                            li_pu[d].xb = xtp2;
                            li_pu[d].yb = ytp2;
                            li_pu[d].zb = ztp2;
                            d += 1;
                        }
                        if (!flagp5)
                        {
                            if (zbp3 == ztp3)
                            {
                                v = 0;
                            }
                            else
                            {
                                v = 1;
                            }
                            g++;
                            r = g;
                            li_pu[d] = new puntos();
                            li_pu[d].puid = r;
                            li_pu[d].nuse = v;
                            li_pu[d].xt = xbp3;
                            li_pu[d].yt = ybp3;
                            li_pu[d].zt = zbp3;
                            li_pu[d].xb = xtp3;
                            li_pu[d].yb = ytp3;
                            li_pu[d].zb = ztp3;
                            d += 1;
                        }
                        if (t <= u)
                        {
                            if (t <= v)
                            {
                                s = 1;
                            }
                        }
                        if (u <= t)
                        {
                            if (u <= v)
                            {
                                s = 2;
                            }
                        }
                        if (v <= t)
                        {
                            if (v <= u)
                            {
                                s = 3;
                            }
                        }
                        li_tr[f] = new triang();
                        li_tr[f].p1 = p;
                        li_tr[f].p2 = q;
                        li_tr[f].p3 = r;
                        li_tr[f].idmise = s;
                        f = f + 1;
                    }
                }
                set_min(f, d);
                cond = true;
                while (cond == true)
                {

                    che_min(f, d);
                    set_min(f, d);
                }
                cont5 = 0;
                cont6 = 0;
                flconv = name3;
                for (int c1 = 0; c1 < f; c1 = c1 + 1)
                {
                    for (int d1 = 0; d1 < d; d1 = d1 + 1)
                    {
                        if (li_tr[c1].p1 == li_pu[d1].puid)
                        {
                            xbp1 = li_pu[d1].xt;
                            ybp1 = li_pu[d1].yt;
                            zbp1 = li_pu[d1].zt;

                            xtp1 = li_pu[d1].xb;
                            ytp1 = li_pu[d1].yb;
                            ztp1 = li_pu[d1].zb;
                            t = li_pu[d1].nuse;
                        }
                        if (li_tr[c1].p2 == li_pu[d1].puid)
                        {
                            xbp2 = li_pu[d1].xt;
                            ybp2 = li_pu[d1].yt;
                            zbp2 = li_pu[d1].zt;
                            xtp2 = li_pu[d1].xb;
                            ytp2 = li_pu[d1].yb;
                            ztp2 = li_pu[d1].zb;
                            u = li_pu[d1].nuse;
                        }
                        if (li_tr[c1].p3 == li_pu[d1].puid)
                        {
                            xbp3 = li_pu[d1].xt;
                            ybp3 = li_pu[d1].yt;
                            zbp3 = li_pu[d1].zt;

                            xtp3 = li_pu[d1].xb;
                            ytp3 = li_pu[d1].yb;
                            ztp3 = li_pu[d1].zb;
                            v = li_pu[d1].nuse;
                        }
                    }
                    s = li_tr[c1].idmise;
                    fltrg_andoper[1] = false;
                    fltrg_andoper[2] = false;
                    fltrg_andoper[3] = false;
                    w = 0;
                    cond = true;

                    if (zbp1 == ztp1)
                    {
                        fltrg_andoper[1] = true;
                        cond = false;
                        w += 1;
                    }
                    if (zbp2 == ztp2)
                    {
                        fltrg_andoper[2] = true;
                        cond = false;
                        w += 1;
                    }
                    if (zbp3 == ztp3)
                    {
                        fltrg_andoper[3] = true;
                        cond = false;
                        w += 1;
                    }
                    if (w == 1)
                    {
                        if (fltrg_andoper[1] == true)
                        {
                            vxt23 = -(zbp3 - ztp3) / u;
                            vzt23 = -(zbp2 - ztp2) / u;
                            vyt23 = 0;
                            make_mesh(xbp3, ybp3, zbp3, xbp2, ybp2, zbp2, xbp1, ybp1, zbp1, u, vxt23, vzt23, vyt23, flconv, fl1_meg, pp, "P5");
                        }
                        if (fltrg_andoper[2] == true)
                        {
                            vxt31 = -(zbp1 - ztp1) / v;
                            vzt31 = -(zbp3 - ztp3) / v;
                            vyt31 = 0;
                            make_mesh(xbp1, ybp1, zbp1, xbp3, ybp3, zbp3, xbp2, ybp2, zbp2, v, vxt31, vzt31, vyt31, flconv, fl1_meg, pp, "P5");
                        }
                        if (fltrg_andoper[3] == true)
                        {
                            vxt1 = -(zbp2 - ztp2) / t;
                            vzt1 = -(zbp1 - ztp1) / t;
                            vyt1 = 0;
                            make_mesh(xbp2, ybp2, zbp2, xbp1, ybp1, zbp1, xbp3, ybp3, zbp3, t, vxt1, vzt1, vyt1, flconv, fl1_meg, pp, "P5");
                        }
                    }
                    if (w == 2)
                    {
                        if (fltrg_andoper[1] == true && fltrg_andoper[2] == true)
                        {
                            vxt1 = (zbp3 - ztp3) / v;
                            vzt1 = 0;
                            vyt1 = 0;
                            make_mesh(xtp3, ytp3, ztp3, xtp2, ytp2, ztp2, xtp1, ytp1, ztp1, v, vxt1, vzt1, vyt1, flconv, fl1_meg, pp, "T4");
                        }
                        if (fltrg_andoper[1] == true && fltrg_andoper[3] == true)
                        {
                            vxt1 = (zbp2 - ztp2) / u;
                            vzt1 = 0;
                            vyt1 = 0;
                            make_mesh(xtp2, ytp2, ztp2, xtp1, ytp1, ztp1, xtp3, ytp3, ztp3, u, vxt1, vzt1, vyt1, flconv, fl1_meg, pp, "T4");
                        }
                        if (fltrg_andoper[2] == true && fltrg_andoper[3] == true)
                        {
                            vxt1 = (zbp1 - ztp1) / t;
                            vzt1 = 0;
                            vyt1 = 0;
                            make_mesh(xtp1, ytp1, ztp1, xtp3, ytp3, ztp3, xtp2, ytp2, ztp2, t, vxt1, vzt1, vyt1, flconv, fl1_meg, pp, "T4");
                        }
                    }
                    if (cond)
                    {
                        if (s == 1)
                        {
                            if (t == u)
                            {
                                w = 12;
                            }
                            if (t == v)
                            {
                                w = 13;
                            }
                            if (t != u)
                            {
                                if (t != v)
                                {
                                    w = 11;
                                }
                            }
                        }
                        if (s == 2)
                        {
                            if (u == t)
                            {
                                w = 12;
                            }
                            if (u == v)
                            {
                                w = 23;
                            }
                            if (u != t)
                            {
                                if (u != v)
                                {
                                    w = 22;
                                }
                            }
                        }
                        if (s == 3)
                        {
                            if (v == t)
                            {
                                w = 13;
                            }
                            if (v == u)
                            {
                                w = 23;
                            }
                            if (v != t)
                            {
                                if (v != u)
                                {
                                    w = 33;
                                }
                            }
                        }
                        if (t == u)
                        {
                            if (u == v)
                            {
                                w = 0;
                            }
                        }
                        if (w == 0)
                        {
                            vxt1 = -(zbp1 - ztp1) / t;
                            vzt1 = -(zbp3 - ztp3) / t;
                            vyt23 = -(zbp2 - ztp2) / t;
                            make_mesh(xbp1, ybp1, zbp1, xbp3, ybp3, zbp3, xbp2, ybp2, zbp2, t, vxt1, vzt1, vyt23, flconv, fl1_meg, pp, "W6");
                        }
                        else
                        {
                            if (w == 11)
                            {
                                vyt23 = (zbp2 - ztp2) / u;
                                vzt23 = (zbp3 - ztp3) / v;
                                zt_bi = zbp2 - vyt23;
                                zb_tri = zbp3 - vzt23;
                                vxt1 = -(zbp3 - zb_tri);
                                vzt1 = -(zbp2 - zt_bi);
                                make_mesh(xbp3, ybp3, zbp3, xbp2, ybp2, zbp2, xbp1, ybp1, zbp1, 1, vxt1, vzt1, 0, flconv, fl1_meg, pp, "P5");
                                xt_bi = zt_bi;
                                xb_tri = zb_tri;
                                vxt1 = -(zbp1 - ztp1) / t;
                                vzt1 = -(xb_tri - ztp3) / t;
                                vyt23 = -(xt_bi - ztp2) / t;
                                make_mesh(xbp1, ybp1, zbp1, xbp3, ybp3, xb_tri, xbp2, ybp2, xt_bi, t, vxt1, vzt1, vyt23, flconv, fl1_meg, pp, "W6");
                            }
                            if (w == 22)
                            {
                                vyt23 = (zbp1 - ztp1) / t;
                                vzt23 = (zbp3 - ztp3) / v;
                                zt_bi = zbp1 - vyt23;
                                zb_tri = zbp3 - vzt23;
                                vxt1 = -(zbp1 - zt_bi);
                                vzt1 = -(zbp3 - zb_tri);
                                make_mesh(xbp1, ybp1, zbp1, xbp3, ybp3, zbp3, xbp2, ybp2, zbp2, 1, vxt1, vzt1, 0, flconv, fl1_meg, pp, "P5");
                                xt_bi = zt_bi;
                                xb_tri = zb_tri;
                                vxt23 = -(xt_bi - ztp1) / u;
                                vzt23 = -(xb_tri - ztp3) / u;
                                vyt23 = -(zbp2 - ztp2) / u;
                                make_mesh(xbp1, ybp1, xt_bi, xbp3, ybp3, xb_tri, xbp2, ybp2, zbp2, u, vxt23, vzt23, vyt23, flconv, fl1_meg, pp, "W6");
                            }
                            if (w == 33)
                            {
                                vyt23 = (zbp1 - ztp1) / t;
                                vzt23 = (zbp2 - ztp2) / u;
                                zt_bi = zbp1 - vyt23;
                                zb_tri = zbp2 - vzt23;
                                vxt1 = -(zbp2 - zb_tri);
                                vzt1 = -(zbp1 - zt_bi);
                                make_mesh(xbp2, ybp2, zbp2, xbp1, ybp1, zbp1, xbp3, ybp3, zbp3, 1, vxt1, vzt1, 0, flconv, fl1_meg, pp, "P5");
                                xt_bi = zt_bi;
                                xb_tri = zb_tri;
                                vxt23 = -(xt_bi - ztp1) / v;
                                vzt23 = -(zbp3 - ztp3) / v;
                                vyt23 = -(xb_tri - ztp2) / v;
                                make_mesh(xbp1, ybp1, xt_bi, xbp3, ybp3, zbp3, xbp2, ybp2, xb_tri, v, vxt23, vzt23, vyt23, flconv, fl1_meg, pp, "W6");
                            }
                            if (w == 12)
                            {
                                vzt23 = (zbp3 - ztp3) / v;
                                zb_tri = zbp3 - vzt23;
                                vxt1 = zbp3 - zb_tri;
                                make_mesh(xbp3, ybp3, zb_tri, xbp2, ybp2, zbp2, xbp1, ybp1, zbp1, 1, vxt1, 0, 0, flconv, fl1_meg, pp, "T4");
                                xb_tri = zb_tri;
                                vxt1 = -(zbp1 - ztp1) / t;
                                vzt1 = -(xb_tri - ztp3) / t;
                                vyt23 = -(zbp2 - ztp2) / t;
                                make_mesh(xbp1, ybp1, zbp1, xbp3, ybp3, xb_tri, xbp2, ybp2, zbp2, t, vxt1, vzt1, vyt23, flconv, fl1_meg, pp, "W6");
                            }
                            if (w == 13)
                            {
                                vzt23 = (zbp2 - ztp2) / u;
                                zt_bi = zbp2 - vzt23;
                                vxt1 = zbp2 - zt_bi;
                                make_mesh(xbp2, ybp2, zt_bi, xbp1, ybp1, zbp1, xbp3, ybp3, zbp3, 1, vxt1, 0, 0, flconv, fl1_meg, pp, "T4");
                                xt_bi = zt_bi;
                                vxt1 = -(zbp1 - ztp1) / v;
                                vzt1 = -(zbp3 - ztp3) / v;
                                vyt23 = -(xt_bi - ztp2) / v;
                                make_mesh(xbp1, ybp1, zbp1, xbp3, ybp3, zbp3, xbp2, ybp2, xt_bi, v, vxt1, vzt1, vyt23, flconv, fl1_meg, pp, "W6");
                            }
                            if (w == 23)
                            {
                                vyt23 = (zbp1 - ztp1) / t;
                                zt_bi = zbp1 - vyt23;
                                vxt1 = zbp1 - zt_bi;
                                make_mesh(xbp1, ybp1, zt_bi, xbp3, ybp3, zbp3, xbp2, ybp2, zbp2, 1, vxt1, 0, 0, flconv, fl1_meg, pp, "T4");
                                xt_bi = zt_bi;
                                vxt23 = -(xt_bi - ztp1) / u;
                                vzt23 = -(zbp3 - ztp3) / u;
                                vyt23 = -(zbp2 - ztp2) / u;
                                make_mesh(xbp1, ybp1, xt_bi, xbp3, ybp3, zbp3, xbp2, ybp2, zbp2, u, vxt23, vzt23, vyt23, flconv, fl1_meg, pp, "W6");
                            }
                        }
                    }
                }
                z = 0;
                if (fl2_meg)
                {
                    Console.WriteLine("Merging...");
                    merge_v2(flconv, fl1_meg, pp);
                }
                mu_fl2g[pp] = new fl3d();
                if (cont5 == 0) { mu_fl2g[pp].fi3d[z] = "No_G"; }
                else
                {
                    for (int c1 = 0; c1 < cont5; c1 = c1 + 1)
                    {
                        mu_fl2g[pp].fi3d[z] = "G " + li_cor[c1].cid.ToString() + ", " + li_cor[c1].cox.ToString() + ", " + li_cor[c1].coy.ToString() + ", " + li_cor[c1].coz.ToString();
                        z = z + 1;
                    }
                }
                if (cont6 == 0) { mu_fl2g[pp].fi3d[z] = "No_Z"; }
                else
                {
                    for (int c1 = 0; c1 < cont6; c1 = c1 + 1)
                    {
                        if (li_con[c1].nam == "T4") { mu_fl2g[pp].fi3d[z] = "Z " + li_con[c1].nam + " " + li_con[c1].zoid.ToString() + ", " + li_con[c1].p0.ToString() + ", " + li_con[c1].p1.ToString() + ", " + li_con[c1].p2.ToString() + ", " + li_con[c1].p3.ToString(); }
                        if (li_con[c1].nam == "P5") { mu_fl2g[pp].fi3d[z] = "Z " + li_con[c1].nam + " " + li_con[c1].zoid.ToString() + ", " + li_con[c1].p0.ToString() + ", " + li_con[c1].p1.ToString() + ", " + li_con[c1].p2.ToString() + ", " + li_con[c1].p3.ToString() + ", " + li_con[c1].p4.ToString(); }
                        if (li_con[c1].nam == "W6") { mu_fl2g[pp].fi3d[z] = "Z " + li_con[c1].nam + " " + li_con[c1].zoid.ToString() + ", " + li_con[c1].p0.ToString() + ", " + li_con[c1].p1.ToString() + ", " + li_con[c1].p2.ToString() + ", " + li_con[c1].p3.ToString() + ", " + li_con[c1].p4.ToString() + ", " + li_con[c1].p5.ToString(); }
                        if (li_con[c1].nam == "B8") { mu_fl2g[pp].fi3d[z] = "Z " + li_con[c1].nam + " " + li_con[c1].zoid.ToString() + ", " + li_con[c1].p0.ToString() + ", " + li_con[c1].p1.ToString() + ", " + li_con[c1].p2.ToString() + ", " + li_con[c1].p3.ToString() + ", " + li_con[c1].p4.ToString() + ", " + li_con[c1].p5.ToString() + ", " + li_con[c1].p6.ToString() + ", " + li_con[c1].p7.ToString(); }
                        if (li_con[c1].nam != "null") { z = z + 1; }
                    }
                }
                if (cont6 != 0)
                {
                    mu_fl2g[pp].fi3d[z] = "ZGROUP '" + li_con[0].gro1 + "' slot " + slt1;
                    z = z + 1;
                }
                b = 0;

                for (int c1 = 0; c1 < cont6; c1 = c1 + 1)
                {
                    if ((b + 1) % 16 == 0)
                    {
                        z = z + 1;
                        b += 1;
                    }
                    if (li_con[c1].nam == "T4")
                    {
                        b += 1;
                        mu_fl2g[pp].fi3d[z] = mu_fl2g[pp].fi3d[z] + li_con[c1].zoid.ToString() + " ";
                    }
                    if (li_con[c1].nam == "P5")
                    {
                        b += 1;
                        mu_fl2g[pp].fi3d[z] = mu_fl2g[pp].fi3d[z] + li_con[c1].zoid.ToString() + " ";
                    }
                    if (li_con[c1].nam == "W6")
                    {
                        b += 1;
                        mu_fl2g[pp].fi3d[z] = mu_fl2g[pp].fi3d[z] + li_con[c1].zoid.ToString() + " ";
                    }
                    if (li_con[c1].nam == "B8")
                    {
                        b += 1;
                        mu_fl2g[pp].fi3d[z] = mu_fl2g[pp].fi3d[z] + li_con[c1].zoid.ToString() + " ";
                    }
                }
                if (slt2 != "0")
                {
                    z = z + 1;
                    if (cont6 != 0)
                    {
                        mu_fl2g[pp].fi3d[z] = "ZGROUP '" + li_con[0].gro2 + "' slot " + slt2;
                        z = z + 1;
                    }
                    b = 0;

                    for (int c1 = 0; c1 < cont6; c1 = c1 + 1)
                    {
                        if ((b + 1) % 16 == 0)
                        {
                            z = z + 1;
                            b += 1;
                        }
                        if (li_con[c1].nam == "T4")
                        {
                            b += 1;
                            mu_fl2g[pp].fi3d[z] = mu_fl2g[pp].fi3d[z] + li_con[c1].zoid.ToString() + " ";
                        }
                        if (li_con[c1].nam == "P5")
                        {
                            b += 1;
                            mu_fl2g[pp].fi3d[z] = mu_fl2g[pp].fi3d[z] + li_con[c1].zoid.ToString() + " ";
                        }
                        if (li_con[c1].nam == "W6")
                        {
                            b += 1;
                            mu_fl2g[pp].fi3d[z] = mu_fl2g[pp].fi3d[z] + li_con[c1].zoid.ToString() + " ";
                        }
                        if (li_con[c1].nam == "B8")
                        {
                            b += 1;
                            mu_fl2g[pp].fi3d[z] = mu_fl2g[pp].fi3d[z] + li_con[c1].zoid.ToString() + " ";
                        }
                    }
                }
                mu_fl2g[pp].cfi = z;
            }
            using (StreamWriter writer = File.CreateText(name4 + "_Grid.FLAC3D"))
            {
                for (int r1 = 1; r1 <= nu_h; r1++)
                {
                    for (int c1 = 0; c1 <= mu_fl2g[r1].cfi; c1 = c1 + 1)
                    {
                        writer.WriteLine(mu_fl2g[r1].fi3d[c1]);
                    }
                }
            }
        }
    }
}
