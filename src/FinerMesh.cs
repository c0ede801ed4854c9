using System;
using System.IO;

namespace GM_330
{
    partial class Program
    {
        public void finer_mesh_v3(string name1, string name2, string name3, string name4, coor[] li_cor_in, int n_li_cor_in, double hei, string opt, string opt2, double melev, string opt_int, string name5, double ofst, int flcopt)
        {
            int t = 0;
            int g = 0, p, c, a, b, d, f, u, v = 0, w = 0;
            int q = 0, r = 0, s = 0;
            double x, y, z, aa, ab, ac, ad, ae, af, ag, ah, ai, aj, ak, al, am, an, ao, ap;
            string aq;
            double ar, @as, at, au, av, aw, ax, ay, az, ba, bb, bc, bd, be, bf, bg;
            bool bh, bi, bj;
            bool[] bk = new bool[4];

            Cor_tr[] a_tr = new Cor_tr[3000000];
            Cor_tr[] a_tr_2 = new Cor_tr[3000000];
            conect[] co = new conect[3000000];
            coor[] co_er = new coor[3000000];
            coor_er[] co_er_b = new coor_er[22];
            coor[] co_t = new coor[3000000];
            coor[] co_all = new coor[3000000];
            coor[] co_all_t = new coor[3000000];
            coor[] co_res = new coor[3000000];

            if (opt_int == "true")
            {
                string[] arq1 = File.ReadAllLines(name5 + ".txt");
                foreach (string line in arq1)
                {
                    co_res[w] = new coor();
                    co_res[w].cox = Convert.ToDouble(line.Split(' ')[0]);
                    co_res[w].coy = Convert.ToDouble(line.Split(' ')[1]);
                    co_res[w].coz = Convert.ToDouble(line.Split(' ')[2]) + ofst;
                    w++;
                }
            }

            string[] arq = File.ReadAllLines(name1 + ".gmm");
            foreach (string line in arq)
            {
                co_er[q] = new coor();
                co_er[q].cox = Convert.ToDouble(line.Split(' ')[0]);
                co_er[q].coy = Convert.ToDouble(line.Split(' ')[1]);
                co_er[q].coz = Convert.ToDouble(line.Split(' ')[2]);
                q++;
            }

            if (opt == "true")
            {
                for (int i = 0; i < n_li_cor_in; i++)
                {
                    co_er_b[i] = new coor_er();
                    co_er_b[i].bet = 1E+10;
                }

                for (int i = 0; i < q; i++)
                {
                    for (int j = 0; j < n_li_cor_in; j++)
                    {
                        x = Math.Pow((Math.Pow(li_cor_in[j].cox - co_er[i].cox, 2) + Math.Pow(li_cor_in[j].coy - co_er[i].coy, 2)), 0.5);
                        if (co_er_b[j].bet > x)
                        {
                            co_er_b[j].cox = co_er[i].cox;
                            co_er_b[j].coy = co_er[i].coy;
                            co_er_b[j].bet = x;
                        }
                    }
                }
                for (int j = 0; j < n_li_cor_in; j++)
                {
                    li_cor_in[j].cox = co_er_b[j].cox;
                    li_cor_in[j].coy = co_er_b[j].coy;
                }
                li_cor_in[n_li_cor_in].cox = co_er_b[0].cox;
                li_cor_in[n_li_cor_in].coy = co_er_b[0].coy;
            }

            for (int t1 = 0; t1 < q; t1++)
            {
                ah = co_er[t1].cox;
                ai = co_er[t1].coy;
                aj = co_er[t1].coz;
                t1++;

                ak = co_er[t1].cox;
                al = co_er[t1].coy;
                am = co_er[t1].coz;
                t1++;

                an = co_er[t1].cox;
                ao = co_er[t1].coy;
                ap = co_er[t1].coz;

                y = ah;
                z = ai;
                aa = aj;
                ab = ak;
                ac = al;
                ad = am;
                ae = an;
                af = ao;
                ag = ap;

                a_tr[r] = new Cor_tr();
                a_tr[r].p0 = new coor();
                a_tr[r].p0.cox = ah;
                a_tr[r].p0.coy = ai;
                a_tr[r].p0.coz = aj;

                a_tr[r].p1 = new coor();
                a_tr[r].p1.cox = ak;
                a_tr[r].p1.coy = al;
                a_tr[r].p1.coz = am;

                a_tr[r].p3 = new coor();
                a_tr[r].p3.cox = an;
                a_tr[r].p3.coy = ao;
                a_tr[r].p3.coz = ap;
                r++;

                be = ah;
                bf = ai;
                bi = false;
                bg = 0;

                for (int a1 = 0; a1 < n_li_cor_in; a1++)
                {
                    ar = li_cor_in[a1].cox - be;
                    @as = li_cor_in[a1].coy - bf;

                    at = li_cor_in[a1 + 1].cox - be;
                    au = li_cor_in[a1 + 1].coy - bf;

                    if (li_cor_in[a1].cox == li_cor_in[a1 + 1].cox)
                    {
                        if (li_cor_in[a1].cox == be)
                        {
                            if (li_cor_in[a1].coy > li_cor_in[a1 + 1].coy)
                            {
                                if (li_cor_in[a1].coy >= bf && bf >= li_cor_in[a1 + 1].coy)
                                {
                                    bi = true;
                                }
                            }
                            else if (li_cor_in[a1].coy <= bf && bf <= li_cor_in[a1 + 1].coy)
                            {
                                bi = true;
                            }
                        }
                    }
                    else
                    {
                        bd = (li_cor_in[a1 + 1].coy - li_cor_in[a1].coy) / (li_cor_in[a1 + 1].cox - li_cor_in[a1].cox);
                        if (Math.Pow(Math.Pow(((be - li_cor_in[a1].cox) * bd + li_cor_in[a1].coy - bf), 2), 0.5) < 0.1)
                        {
                            if (bd >= 0 && li_cor_in[a1 + 1].coy >= li_cor_in[a1].coy && ar <= 0 && 0 <= at)
                            {
                                bi = true;
                            }
                            if (bd >= 0 && li_cor_in[a1].coy >= li_cor_in[a1 + 1].coy && at <= 0 && 0 <= ar)
                            {
                                bi = true;
                            }
                            if (bd < 0 && li_cor_in[a1 + 1].coy > li_cor_in[a1].coy && at <= 0 && 0 <= ar)
                            {
                                bi = true;
                            }
                            if (bd < 0 && li_cor_in[a1].coy > li_cor_in[a1 + 1].coy && ar <= 0 && 0 <= at)
                            {
                                bi = true;
                            }
                        }
                    }

                    double la = ar * au - at * @as;

                    a = 1;
                    if (la < 0)
                    {
                        a = -1;
                    }

                    if (ar != 0 || @as != 0)
                    {
                        if (at != 0 || au != 0)
                        {
                            bg = bg + a * (Math.Acos((ar * at + @as * au) / (Math.Pow(Math.Pow(ar, 2) + Math.Pow(@as, 2), 0.5) * Math.Pow(Math.Pow(at, 2) + Math.Pow(au, 2), 0.5))));
                        }
                    }
                }

                if (Math.Pow(Math.Pow(bg, 2), 0.5) > 0.1)
                {
                    bi = true;
                }

                if (bi == true)
                {
                    if (opt2 == "true")
                    {
                        if (aj + hei <= melev)
                        {
                            aa = aj + hei;
                        }
                    }
                    else
                    {
                        aa = aj + hei;
                    }
                }

                be = ak;
                bf = al;
                bi = false;
                bg = 0;

                for (int b1 = 0; b1 < n_li_cor_in; b1++)
                {
                    ar = li_cor_in[b1].cox - be;
                    @as = li_cor_in[b1].coy - bf;

                    at = li_cor_in[b1 + 1].cox - be;
                    au = li_cor_in[b1 + 1].coy - bf;

                    if (li_cor_in[b1].cox == li_cor_in[b1 + 1].cox)
                    {
                        if (li_cor_in[b1].cox == be)
                        {
                            if (li_cor_in[b1].coy > li_cor_in[b1 + 1].coy)
                            {
                                if (li_cor_in[b1].coy >= bf && bf >= li_cor_in[b1 + 1].coy)
                                {
                                    bi = true;
                                }
                            }
                            else if (li_cor_in[b1].coy <= bf && bf <= li_cor_in[b1 + 1].coy)
                            {
                                bi = true;
                            }
                        }
                    }
                    else
                    {
                        bd = (li_cor_in[b1 + 1].coy - li_cor_in[b1].coy) / (li_cor_in[b1 + 1].cox - li_cor_in[b1].cox);
                        if (Math.Pow(Math.Pow(((be - li_cor_in[b1].cox) * bd + li_cor_in[b1].coy - bf), 2), 0.5) < 0.1)
                        {
                            if (bd >= 0 && li_cor_in[b1 + 1].coy >= li_cor_in[b1].coy && ar <= 0 && 0 <= at)
                            {
                                bi = true;
                            }
                            if (bd >= 0 && li_cor_in[b1].coy >= li_cor_in[b1 + 1].coy && at <= 0 && 0 <= ar)
                            {
                                bi = true;
                            }
                            if (bd < 0 && li_cor_in[b1 + 1].coy > li_cor_in[b1].coy && at <= 0 && 0 <= ar)
                            {
                                bi = true;
                            }
                            if (bd < 0 && li_cor_in[b1].coy > li_cor_in[b1 + 1].coy && ar <= 0 && 0 <= at)
                            {
                                bi = true;
                            }
                        }
                    }

                    double la1 = ar * au - at * @as;

                    a = 1;
                    if (la1 < 0)
                    {
                        a = -1;
                    }

                    if (ar != 0 || @as != 0)
                    {
                        if (at != 0 || au != 0)
                        {
                            bg = bg + a * (Math.Acos((ar * at + @as * au) / (Math.Pow(Math.Pow(ar, 2) + Math.Pow(@as, 2), 0.5) * Math.Pow(Math.Pow(at, 2) + Math.Pow(au, 2), 0.5))));
                        }
                    }
                }

                if (Math.Pow(Math.Pow(bg, 2), 0.5) > 0.1)
                {
                    bi = true;
                }

                if (bi == true)
                {
                    if (opt2 == "true")
                    {
                        if (am + hei <= melev)
                        {
                            ad = am + hei;
                        }
                    }
                    else
                    {
                        ad = am + hei;
                    }
                }

                be = an;
                bf = ao;
                bi = false;
                bg = 0;

                for (int c1 = 0; c1 < n_li_cor_in; c1++)
                {
                    ar = li_cor_in[c1].cox - be;
                    @as = li_cor_in[c1].coy - bf;

                    at = li_cor_in[c1 + 1].cox - be;
                    au = li_cor_in[c1 + 1].coy - bf;

                    if (li_cor_in[c1].cox == li_cor_in[c1 + 1].cox)
                    {
                        if (li_cor_in[c1].cox == be)
                        {
                            if (li_cor_in[c1].coy > li_cor_in[c1 + 1].coy)
                            {
                                if (li_cor_in[c1].coy >= bf && bf >= li_cor_in[c1 + 1].coy)
                                {
                                    bi = true;
                                }
                            }
                            else if (li_cor_in[c1].coy <= bf && bf <= li_cor_in[c1 + 1].coy)
                            {
                                bi = true;
                            }
                        }
                    }
                    else
                    {
                        bd = (li_cor_in[c1 + 1].coy - li_cor_in[c1].coy) / (li_cor_in[c1 + 1].cox - li_cor_in[c1].cox);
                        if (Math.Pow(Math.Pow(((be - li_cor_in[c1].cox) * bd + li_cor_in[c1].coy - bf), 2), 0.5) < 0.1)
                        {
                            if (bd >= 0 && li_cor_in[c1 + 1].coy >= li_cor_in[c1].coy && ar <= 0 && 0 <= at)
                            {
                                bi = true;
                            }
                            if (bd >= 0 && li_cor_in[c1].coy >= li_cor_in[c1 + 1].coy && at <= 0 && 0 <= ar)
                            {
                                bi = true;
                            }
                            if (bd < 0 && li_cor_in[c1 + 1].coy > li_cor_in[c1].coy && at <= 0 && 0 <= ar)
                            {
                                bi = true;
                            }
                            if (bd < 0 && li_cor_in[c1].coy > li_cor_in[c1 + 1].coy && ar <= 0 && 0 <= at)
                            {
                                bi = true;
                            }
                        }
                    }

                    double la2 = ar * au - at * @as;

                    a = 1;
                    if (la2 < 0)
                    {
                        a = -1;
                    }

                    if (ar != 0 || @as != 0)
                    {
                        if (at != 0 || au != 0)
                        {
                            bg = bg + a * (Math.Acos((ar * at + @as * au) / (Math.Pow(Math.Pow(ar, 2) + Math.Pow(@as, 2), 0.5) * Math.Pow(Math.Pow(at, 2) + Math.Pow(au, 2), 0.5))));
                        }
                    }
                }

                if (Math.Pow(Math.Pow(bg, 2), 0.5) > 0.1)
                {
                    bi = true;
                }

                if (bi == true)
                {
                    if (opt2 == "true")
                    {
                        if (ap + hei <= melev)
                        {
                            ag = ap + hei;
                        }
                    }
                    else
                    {
                        ag = ap + hei;
                    }
                }

                a_tr_2[s] = new Cor_tr();
                a_tr_2[s].p0 = new coor();
                a_tr_2[s].p0.cox = y;
                a_tr_2[s].p0.coy = z;
                a_tr_2[s].p0.coz = aa;

                a_tr_2[s].p1 = new coor();
                a_tr_2[s].p1.cox = ab;
                a_tr_2[s].p1.coy = ac;
                a_tr_2[s].p1.coz = ad;

                a_tr_2[s].p3 = new coor();
                a_tr_2[s].p3.cox = ae;
                a_tr_2[s].p3.coy = af;
                a_tr_2[s].p3.coz = ag;
                s++;
            }

            Console.WriteLine("Generating Finer Mesh...");

            d = 0;
            b = 0;

            using (StreamWriter sw = File.CreateText(name2 + "\\finer_" + name3 + ".gmm"))
            {

                for (int int_for = 0; int_for < s; int_for++)
                {
                    ah = a_tr[int_for].p0.cox;
                    ai = a_tr[int_for].p0.coy;
                    aj = a_tr[int_for].p0.coz;

                    ak = a_tr[int_for].p1.cox;
                    al = a_tr[int_for].p1.coy;
                    am = a_tr[int_for].p1.coz;

                    an = a_tr[int_for].p3.cox;
                    ao = a_tr[int_for].p3.coy;
                    ap = a_tr[int_for].p3.coz;

                    y = a_tr_2[int_for].p0.cox;
                    z = a_tr_2[int_for].p0.coy;
                    aa = a_tr_2[int_for].p0.coz;

                    ab = a_tr_2[int_for].p1.cox;
                    ac = a_tr_2[int_for].p1.coy;
                    ad = a_tr_2[int_for].p1.coz;

                    ae = a_tr_2[int_for].p3.cox;
                    af = a_tr_2[int_for].p3.coy;
                    ag = a_tr_2[int_for].p3.coz;

                    bh = false;
                    if (aa - aj > 0)
                    {
                        bh = true;
                    }
                    else
                    {
                        aa = aj;
                    }

                    if (ad - am > 0)
                    {
                        bh = true;
                    }
                    else
                    {
                        ad = am;
                    }

                    if (ag - ap > 0)
                    {
                        bh = true;
                    }
                    else
                    {
                        ag = ap;
                    }

                    if (aa - aj == 0 && ad - am == 0 && ag - ap == 0)
                    {
                        bh = false;
                    }

                    if (bh == true)
                    {
                        x = Math.Pow(Math.Pow(ah - ak, 2) + Math.Pow(ai - al, 2), 0.5);
                        ax = x;

                        x = Math.Pow(Math.Pow(ah - an, 2) + Math.Pow(ai - ao, 2), 0.5);
                        aw = x;

                        x = Math.Pow(Math.Pow(an - ak, 2) + Math.Pow(ao - al, 2), 0.5);
                        av = x;

                        if (av > aw && av > ax)
                        {
                            g = 1;
                        }

                        if (aw > av && aw > ax)
                        {
                            g = 2;
                        }

                        if (ax > av && ax > aw)
                        {
                            g = 3;
                        }

                        if (g == 2)
                        {
                            double tt4 = ah;
                            ah = ak;
                            ak = tt4;

                            double tt5 = ai;
                            ai = al;
                            al = tt5;

                            double tt6 = aj;
                            aj = am;
                            am = tt6;

                            double tt7 = y;
                            y = ab;
                            ab = tt7;

                            double tt8 = z;
                            z = ac;
                            ac = tt8;

                            double tt9 = aa;
                            aa = ad;
                            ad = tt9;
                        }

                        if (g == 3)
                        {
                            double tt10 = ah;
                            ah = an;
                            an = tt10;

                            double tt11 = ai;
                            ai = ao;
                            ao = tt11;

                            double tt12 = aj;
                            aj = ap;
                            ap = tt12;

                            double tt13 = y;
                            y = ae;
                            ae = tt13;

                            double tt14 = z;
                            z = af;
                            af = tt14;

                            double tt15 = aa;
                            aa = ag;
                            ag = tt15;
                        }

                        double Tri_0 = ae - ab;
                        double Tri_1 = af - ac;

                        double Tri_2 = ae - y;
                        double Tri_3 = af - z;

                        if (Tri_0 * Tri_3 - Tri_1 * Tri_2 < 0)
                        {
                            double tt16 = ab;
                            ab = ae;
                            ae = tt16;

                            double tt17 = ac;
                            ac = af;
                            af = tt17;

                            double tt18 = ad;
                            ad = ag;
                            ag = tt18;

                            double tt19 = ak;
                            ak = an;
                            an = tt19;

                            double tt20 = al;
                            al = ao;
                            ao = tt20;

                            double tt21 = am;
                            am = ap;
                            ap = tt21;
                        }

                        bk[1] = false;
                        bk[2] = false;
                        bk[3] = false;

                        f = 0;

                        bh = true;
                        if (aa == aj)
                        {
                            bk[1] = true;
                            bh = false;
                            f++;
                        }

                        if (ad == am)
                        {
                            bk[2] = true;
                            bh = false;
                            f++;
                        }

                        if (ag == ap)
                        {
                            bk[3] = true;
                            bh = false;
                            f++;
                        }

                        if (f == 1)
                        {
                            if (bk[1] == true)
                            {
                                c = 0;
                                bb = (ag - ap) / 1;
                                bc = (ad - am) / 1;

                                u = 0;
                                if (name4 == "true")
                                {
                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ae;
                                    co_t[u].coy = af;
                                    co_t[u].coz = ag;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ab;
                                    co_t[u].coy = ac;
                                    co_t[u].coz = ad;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = y;
                                    co_t[u].coy = z;
                                    co_t[u].coz = aa + hei;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = (ae + ab) / 2;
                                    co_t[u].coy = (af + ac) / 2;
                                    co_t[u].coz = (ag + ad) / 2;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ae;
                                    co_t[u].coy = af;
                                    co_t[u].coz = ag - bb;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ab;
                                    co_t[u].coy = ac;
                                    co_t[u].coz = ad - bc;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = y;
                                    co_t[u].coy = z;
                                    co_t[u].coz = aa;

                                    if (opt_int == "true")
                                    {
                                        u++;
                                        c++;
                                        co_t[u] = new coor();
                                        co_t[u].cid = c;
                                        co_t[u].cox = ae;
                                        co_t[u].coy = af;
                                        co_t[u].coz = ap + ofst;

                                        u++;
                                        c++;
                                        co_t[u] = new coor();
                                        co_t[u].cid = c;
                                        co_t[u].cox = ab;
                                        co_t[u].coy = ac;
                                        co_t[u].coz = am + ofst;

                                        u++;
                                        c++;
                                        co_t[u] = new coor();
                                        co_t[u].cid = c;
                                        co_t[u].cox = y;
                                        co_t[u].coy = z;
                                        co_t[u].coz = aj + ofst;

                                        u++;
                                        c++;
                                        co_t[u] = new coor();
                                        co_t[u].cid = c;
                                        co_t[u].cox = (ae + ab) / 2;
                                        co_t[u].coy = (af + ac) / 2;
                                        co_t[u].coz = interpola_finer((ae + ab) / 2, (af + ac) / 2, (ap + am) / 2 + ofst, w, co_res);
                                    }
                                }
                                else
                                {
                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ae;
                                    co_t[u].coy = af;
                                    co_t[u].coz = ag;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ab;
                                    co_t[u].coy = ac;
                                    co_t[u].coz = ad;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = y;
                                    co_t[u].coy = z;
                                    co_t[u].coz = aa;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = (ae + ab) / 2;
                                    co_t[u].coy = (af + ac) / 2;
                                    co_t[u].coz = (ag + ad) / 2;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ae;
                                    co_t[u].coy = af;
                                    co_t[u].coz = ag - bb;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ab;
                                    co_t[u].coy = ac;
                                    co_t[u].coz = ad - bc;
                                }

                                for (int i1 = 1; i1 <= u; i1++)
                                {
                                    bj = false;
                                    for (int i2 = 0; i2 < v; i2++)
                                    {
                                        if (co_all_t[i2].cox == co_t[i1].cox && co_all_t[i2].coy == co_t[i1].coy && co_all_t[i2].coz == co_t[i1].coz)
                                        {
                                            co_t[i1].cid = co_all_t[i2].cid;
                                            bj = true;
                                        }
                                    }

                                    if (bj == false)
                                    {
                                        d++;
                                        co_all_t[v] = new coor();
                                        co_all_t[v].cid = d;
                                        co_t[i1].cid = d;
                                        co_all_t[v].cox = co_t[i1].cox;
                                        co_all_t[v].coy = co_t[i1].coy;
                                        co_all_t[v].coz = co_t[i1].coz;
                                        v++;
                                    }
                                }

                                if (name4 == "true")
                                {
                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "T4";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[7].cid;
                                    co[t].p1 = co_t[5].cid;
                                    co[t].p2 = co_t[6].cid;
                                    co[t].p3 = co_t[4].cid;
                                    t++;

                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "P5";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[7].cid;
                                    co[t].p1 = co_t[6].cid;
                                    co[t].p2 = co_t[3].cid;
                                    co[t].p3 = co_t[4].cid;
                                    co[t].p4 = co_t[2].cid;
                                    t++;

                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "P5";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[5].cid;
                                    co[t].p1 = co_t[7].cid;
                                    co[t].p2 = co_t[1].cid;
                                    co[t].p3 = co_t[4].cid;
                                    co[t].p4 = co_t[3].cid;
                                    t++;

                                    if (opt_int == "true")
                                    {
                                        b++;
                                        co[t] = new conect();
                                        co[t].nam = "W6";
                                        co[t].gro1 = "finer_2_" + name3;
                                        co[t].gro2 = "finer_2_" + name3;
                                        co[t].zoid = b;
                                        co[t].p0 = co_t[4].cid;
                                        co[t].p1 = co_t[3].cid;
                                        co[t].p2 = co_t[11].cid;
                                        co[t].p3 = co_t[2].cid;
                                        co[t].p4 = co_t[10].cid;
                                        co[t].p5 = co_t[9].cid;
                                        t++;

                                        b++;
                                        co[t] = new conect();
                                        co[t].nam = "W6";
                                        co[t].gro1 = "finer_2_" + name3;
                                        co[t].gro2 = "finer_2_" + name3;
                                        co[t].zoid = b;
                                        co[t].p0 = co_t[1].cid;
                                        co[t].p1 = co_t[3].cid;
                                        co[t].p2 = co_t[8].cid;
                                        co[t].p3 = co_t[4].cid;
                                        co[t].p4 = co_t[10].cid;
                                        co[t].p5 = co_t[11].cid;
                                        t++;
                                    }
                                }
                                else
                                {
                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "T4";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[3].cid;
                                    co[t].p1 = co_t[5].cid;
                                    co[t].p2 = co_t[6].cid;
                                    co[t].p3 = co_t[4].cid;
                                    t++;

                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "T4";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[3].cid;
                                    co[t].p1 = co_t[5].cid;
                                    co[t].p2 = co_t[4].cid;
                                    co[t].p3 = co_t[1].cid;
                                    t++;

                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "T4";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[3].cid;
                                    co[t].p1 = co_t[4].cid;
                                    co[t].p2 = co_t[6].cid;
                                    co[t].p3 = co_t[2].cid;
                                    t++;
                                }

                                if (name4 == "true" && opt_int == "true")
                                {
                                    sw.WriteLine(co_t[10].cox + " " + co_t[10].coy + " " + co_t[10].coz);
                                    sw.WriteLine(co_t[9].cox + " " + co_t[9].coy + " " + co_t[9].coz);
                                    sw.WriteLine(co_t[11].cox + " " + co_t[11].coy + " " + co_t[11].coz);

                                    sw.WriteLine(co_t[10].cox + " " + co_t[10].coy + " " + co_t[10].coz);
                                    sw.WriteLine(co_t[11].cox + " " + co_t[11].coy + " " + co_t[11].coz);
                                    sw.WriteLine(co_t[8].cox + " " + co_t[8].coy + " " + co_t[8].coz);
                                }
                                else
                                {
                                    sw.WriteLine(co_t[3].cox + " " + co_t[3].coy + " " + co_t[3].coz);
                                    sw.WriteLine(co_t[2].cox + " " + co_t[2].coy + " " + co_t[2].coz);
                                    sw.WriteLine(co_t[4].cox + " " + co_t[4].coy + " " + co_t[4].coz);
                                    sw.WriteLine(co_t[3].cox + " " + co_t[3].coy + " " + co_t[3].coz);
                                    sw.WriteLine(co_t[4].cox + " " + co_t[4].coy + " " + co_t[4].coz);
                                    sw.WriteLine(co_t[1].cox + " " + co_t[1].coy + " " + co_t[1].coz);
                                }
                            }
                            if (bk[2] == true)
                            {
                                c = 0;
                                bb = (aa - aj) / 1;
                                bc = (ag - ap) / 1;

                                u = 0;
                                if (name4 == "true")
                                {
                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = y;
                                    co_t[u].coy = z;
                                    co_t[u].coz = aa;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ae;
                                    co_t[u].coy = af;
                                    co_t[u].coz = ag;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ab;
                                    co_t[u].coy = ac;
                                    co_t[u].coz = ad + hei;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = (y + ae) / 2;
                                    co_t[u].coy = (z + af) / 2;
                                    co_t[u].coz = (ag + aa) / 2;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = y;
                                    co_t[u].coy = z;
                                    co_t[u].coz = aa - bb;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ae;
                                    co_t[u].coy = af;
                                    co_t[u].coz = ag - bc;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ab;
                                    co_t[u].coy = ac;
                                    co_t[u].coz = ad;

                                    if (opt_int == "true")
                                    {
                                        u++;
                                        c++;
                                        co_t[u] = new coor();
                                        co_t[u].cid = c;
                                        co_t[u].cox = y;
                                        co_t[u].coy = z;
                                        co_t[u].coz = aj + ofst;

                                        u++;
                                        c++;
                                        co_t[u] = new coor();
                                        co_t[u].cid = c;
                                        co_t[u].cox = ae;
                                        co_t[u].coy = af;
                                        co_t[u].coz = ap + ofst;

                                        u++;
                                        c++;
                                        co_t[u] = new coor();
                                        co_t[u].cid = c;
                                        co_t[u].cox = ab;
                                        co_t[u].coy = ac;
                                        co_t[u].coz = am + ofst;

                                        u++;
                                        c++;
                                        co_t[u] = new coor();
                                        co_t[u].cid = c;
                                        co_t[u].cox = (y + ae) / 2;
                                        co_t[u].coy = (z + af) / 2;
                                        co_t[u].coz = interpola_finer((y + ae) / 2, (z + af) / 2, (aj + ap) / 2 + ofst, w, co_res);
                                    }
                                }
                                else
                                {
                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = y;
                                    co_t[u].coy = z;
                                    co_t[u].coz = aa;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ae;
                                    co_t[u].coy = af;
                                    co_t[u].coz = ag;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ab;
                                    co_t[u].coy = ac;
                                    co_t[u].coz = ad;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = (y + ae) / 2;
                                    co_t[u].coy = (z + af) / 2;
                                    co_t[u].coz = (ag + aa) / 2;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = y;
                                    co_t[u].coy = z;
                                    co_t[u].coz = aa - bb;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ae;
                                    co_t[u].coy = af;
                                    co_t[u].coz = ag - bc;
                                }

                                for (int i1 = 1; i1 <= u; i1++)
                                {
                                    bj = false;
                                    for (int i2 = 0; i2 < v; i2++)
                                    {
                                        if (co_all_t[i2].cox == co_t[i1].cox && co_all_t[i2].coy == co_t[i1].coy && co_all_t[i2].coz == co_t[i1].coz)
                                        {
                                            co_t[i1].cid = co_all_t[i2].cid;
                                            bj = true;
                                        }
                                    }

                                    if (bj == false)
                                    {
                                        d++;
                                        co_all_t[v] = new coor();
                                        co_all_t[v].cid = d;
                                        co_t[i1].cid = d;
                                        co_all_t[v].cox = co_t[i1].cox;
                                        co_all_t[v].coy = co_t[i1].coy;
                                        co_all_t[v].coz = co_t[i1].coz;
                                        v++;
                                    }
                                }

                                if (name4 == "true")
                                {
                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "T4";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[7].cid;
                                    co[t].p1 = co_t[5].cid;
                                    co[t].p2 = co_t[6].cid;
                                    co[t].p3 = co_t[4].cid;
                                    t++;

                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "P5";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[7].cid;
                                    co[t].p1 = co_t[6].cid;
                                    co[t].p2 = co_t[3].cid;
                                    co[t].p3 = co_t[4].cid;
                                    co[t].p4 = co_t[2].cid;
                                    t++;

                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "P5";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[5].cid;
                                    co[t].p1 = co_t[7].cid;
                                    co[t].p2 = co_t[1].cid;
                                    co[t].p3 = co_t[4].cid;
                                    co[t].p4 = co_t[3].cid;
                                    t++;

                                    if (opt_int == "true")
                                    {
                                        b++;
                                        co[t] = new conect();
                                        co[t].nam = "W6";
                                        co[t].gro1 = "finer_2_" + name3;
                                        co[t].gro2 = "finer_2_" + name3;
                                        co[t].zoid = b;
                                        co[t].p0 = co_t[4].cid;
                                        co[t].p1 = co_t[3].cid;
                                        co[t].p2 = co_t[11].cid;
                                        co[t].p3 = co_t[2].cid;
                                        co[t].p4 = co_t[10].cid;
                                        co[t].p5 = co_t[9].cid;
                                        t++;

                                        b++;
                                        co[t] = new conect();
                                        co[t].nam = "W6";
                                        co[t].gro1 = "finer_2_" + name3;
                                        co[t].gro2 = "finer_2_" + name3;
                                        co[t].zoid = b;
                                        co[t].p0 = co_t[1].cid;
                                        co[t].p1 = co_t[3].cid;
                                        co[t].p2 = co_t[8].cid;
                                        co[t].p3 = co_t[4].cid;
                                        co[t].p4 = co_t[10].cid;
                                        co[t].p5 = co_t[11].cid;
                                        t++;
                                    }
                                }
                                else
                                {
                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "T4";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[3].cid;
                                    co[t].p1 = co_t[5].cid;
                                    co[t].p2 = co_t[6].cid;
                                    co[t].p3 = co_t[4].cid;
                                    t++;

                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "T4";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[3].cid;
                                    co[t].p1 = co_t[5].cid;
                                    co[t].p2 = co_t[4].cid;
                                    co[t].p3 = co_t[1].cid;
                                    t++;

                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "T4";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[3].cid;
                                    co[t].p1 = co_t[4].cid;
                                    co[t].p2 = co_t[6].cid;
                                    co[t].p3 = co_t[2].cid;
                                    t++;
                                }

                                if (name4 == "true" && opt_int == "true")
                                {
                                    sw.WriteLine(co_t[10].cox + " " + co_t[10].coy + " " + co_t[10].coz);
                                    sw.WriteLine(co_t[9].cox + " " + co_t[9].coy + " " + co_t[9].coz);
                                    sw.WriteLine(co_t[11].cox + " " + co_t[11].coy + " " + co_t[11].coz);

                                    sw.WriteLine(co_t[10].cox + " " + co_t[10].coy + " " + co_t[10].coz);
                                    sw.WriteLine(co_t[11].cox + " " + co_t[11].coy + " " + co_t[11].coz);
                                    sw.WriteLine(co_t[8].cox + " " + co_t[8].coy + " " + co_t[8].coz);
                                }
                                else
                                {
                                    sw.WriteLine(co_t[3].cox + " " + co_t[3].coy + " " + co_t[3].coz);
                                    sw.WriteLine(co_t[2].cox + " " + co_t[2].coy + " " + co_t[2].coz);
                                    sw.WriteLine(co_t[4].cox + " " + co_t[4].coy + " " + co_t[4].coz);
                                    sw.WriteLine(co_t[3].cox + " " + co_t[3].coy + " " + co_t[3].coz);
                                    sw.WriteLine(co_t[4].cox + " " + co_t[4].coy + " " + co_t[4].coz);
                                    sw.WriteLine(co_t[1].cox + " " + co_t[1].coy + " " + co_t[1].coz);
                                }
                            }
                            if (bk[3] == true)
                            {
                                c = 0;
                                bb = (ad - am) / 1;
                                bc = (aa - aj) / 1;

                                u = 0;
                                if (name4 == "true")
                                {
                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ab;
                                    co_t[u].coy = ac;
                                    co_t[u].coz = ad;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = y;
                                    co_t[u].coy = z;
                                    co_t[u].coz = aa;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ae;
                                    co_t[u].coy = af;
                                    co_t[u].coz = ag + hei;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = (ab + y) / 2;
                                    co_t[u].coy = (ac + z) / 2;
                                    co_t[u].coz = (aa + ad) / 2;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ab;
                                    co_t[u].coy = ac;
                                    co_t[u].coz = ad - bb;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = y;
                                    co_t[u].coy = z;
                                    co_t[u].coz = aa - bc;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ae;
                                    co_t[u].coy = af;
                                    co_t[u].coz = ag;

                                    if (opt_int == "true")
                                    {
                                        u++;
                                        c++;
                                        co_t[u] = new coor();
                                        co_t[u].cid = c;
                                        co_t[u].cox = ab;
                                        co_t[u].coy = ac;
                                        co_t[u].coz = am + ofst;

                                        u++;
                                        c++;
                                        co_t[u] = new coor();
                                        co_t[u].cid = c;
                                        co_t[u].cox = y;
                                        co_t[u].coy = z;
                                        co_t[u].coz = aj + ofst;

                                        u++;
                                        c++;
                                        co_t[u] = new coor();
                                        co_t[u].cid = c;
                                        co_t[u].cox = ae;
                                        co_t[u].coy = af;
                                        co_t[u].coz = ap + ofst;

                                        u++;
                                        c++;
                                        co_t[u] = new coor();
                                        co_t[u].cid = c;
                                        co_t[u].cox = (y + ab) / 2;
                                        co_t[u].coy = (z + ac) / 2;
                                        co_t[u].coz = interpola_finer((y + ab) / 2, (z + ac) / 2, (aj + am) / 2 + ofst, w, co_res);
                                    }
                                }
                                else
                                {
                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ab;
                                    co_t[u].coy = ac;
                                    co_t[u].coz = ad;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = y;
                                    co_t[u].coy = z;
                                    co_t[u].coz = aa;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ae;
                                    co_t[u].coy = af;
                                    co_t[u].coz = ag;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = (ab + y) / 2;
                                    co_t[u].coy = (ac + z) / 2;
                                    co_t[u].coz = (aa + ad) / 2;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ab;
                                    co_t[u].coy = ac;
                                    co_t[u].coz = ad - bb;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = y;
                                    co_t[u].coy = z;
                                    co_t[u].coz = aa - bc;
                                }

                                for (int i1 = 1; i1 <= u; i1++)
                                {
                                    bj = false;
                                    for (int i2 = 0; i2 < v; i2++)
                                    {
                                        if (co_all_t[i2].cox == co_t[i1].cox && co_all_t[i2].coy == co_t[i1].coy && co_all_t[i2].coz == co_t[i1].coz)
                                        {
                                            co_t[i1].cid = co_all_t[i2].cid;
                                            bj = true;
                                        }
                                    }

                                    if (bj == false)
                                    {
                                        d++;
                                        co_all_t[v] = new coor();
                                        co_all_t[v].cid = d;
                                        co_t[i1].cid = d;
                                        co_all_t[v].cox = co_t[i1].cox;
                                        co_all_t[v].coy = co_t[i1].coy;
                                        co_all_t[v].coz = co_t[i1].coz;
                                        v++;
                                    }
                                }

                                if (name4 == "true")
                                {
                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "T4";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[7].cid;
                                    co[t].p1 = co_t[5].cid;
                                    co[t].p2 = co_t[6].cid;
                                    co[t].p3 = co_t[4].cid;
                                    t++;

                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "P5";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[7].cid;
                                    co[t].p1 = co_t[6].cid;
                                    co[t].p2 = co_t[3].cid;
                                    co[t].p3 = co_t[4].cid;
                                    co[t].p4 = co_t[2].cid;
                                    t++;

                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "P5";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[5].cid;
                                    co[t].p1 = co_t[7].cid;
                                    co[t].p2 = co_t[1].cid;
                                    co[t].p3 = co_t[4].cid;
                                    co[t].p4 = co_t[3].cid;
                                    t++;

                                    if (opt_int == "true")
                                    {
                                        b++;
                                        co[t] = new conect();
                                        co[t].nam = "W6";
                                        co[t].gro1 = "finer_2_" + name3;
                                        co[t].gro2 = "finer_2_" + name3;
                                        co[t].zoid = b;
                                        co[t].p0 = co_t[4].cid;
                                        co[t].p1 = co_t[3].cid;
                                        co[t].p2 = co_t[11].cid;
                                        co[t].p3 = co_t[2].cid;
                                        co[t].p4 = co_t[10].cid;
                                        co[t].p5 = co_t[9].cid;
                                        t++;

                                        b++;
                                        co[t] = new conect();
                                        co[t].nam = "W6";
                                        co[t].gro1 = "finer_2_" + name3;
                                        co[t].gro2 = "finer_2_" + name3;
                                        co[t].zoid = b;
                                        co[t].p0 = co_t[1].cid;
                                        co[t].p1 = co_t[3].cid;
                                        co[t].p2 = co_t[8].cid;
                                        co[t].p3 = co_t[4].cid;
                                        co[t].p4 = co_t[10].cid;
                                        co[t].p5 = co_t[11].cid;
                                        t++;
                                    }
                                }
                                else
                                {
                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "T4";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[3].cid;
                                    co[t].p1 = co_t[5].cid;
                                    co[t].p2 = co_t[6].cid;
                                    co[t].p3 = co_t[4].cid;
                                    t++;

                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "T4";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[3].cid;
                                    co[t].p1 = co_t[5].cid;
                                    co[t].p2 = co_t[4].cid;
                                    co[t].p3 = co_t[1].cid;
                                    t++;

                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "T4";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[3].cid;
                                    co[t].p1 = co_t[4].cid;
                                    co[t].p2 = co_t[6].cid;
                                    co[t].p3 = co_t[2].cid;
                                    t++;
                                }

                                if (name4 == "true" && opt_int == "true")
                                {
                                    sw.WriteLine(co_t[10].cox + " " + co_t[10].coy + " " + co_t[10].coz);
                                    sw.WriteLine(co_t[9].cox + " " + co_t[9].coy + " " + co_t[9].coz);
                                    sw.WriteLine(co_t[11].cox + " " + co_t[11].coy + " " + co_t[11].coz);

                                    sw.WriteLine(co_t[10].cox + " " + co_t[10].coy + " " + co_t[10].coz);
                                    sw.WriteLine(co_t[11].cox + " " + co_t[11].coy + " " + co_t[11].coz);
                                    sw.WriteLine(co_t[8].cox + " " + co_t[8].coy + " " + co_t[8].coz);
                                }
                                else
                                {
                                    sw.WriteLine(co_t[3].cox + " " + co_t[3].coy + " " + co_t[3].coz);
                                    sw.WriteLine(co_t[2].cox + " " + co_t[2].coy + " " + co_t[2].coz);
                                    sw.WriteLine(co_t[4].cox + " " + co_t[4].coy + " " + co_t[4].coz);
                                    sw.WriteLine(co_t[3].cox + " " + co_t[3].coy + " " + co_t[3].coz);
                                    sw.WriteLine(co_t[4].cox + " " + co_t[4].coy + " " + co_t[4].coz);
                                    sw.WriteLine(co_t[1].cox + " " + co_t[1].coy + " " + co_t[1].coz);
                                }
                            }
                        }
                        if (f == 2)
                        {
                            if (bk[1] == true && bk[2] == true)
                            {
                                c = 0;
                                bb = (ag - ap) / 1;

                                u = 0;

                                u++;
                                c++;
                                co_t[u] = new coor();
                                co_t[u].cid = c;
                                co_t[u].cox = an;
                                co_t[u].coy = ao;
                                co_t[u].coz = ap;

                                if (name4 == "true")
                                {
                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ak;
                                    co_t[u].coy = al;
                                    co_t[u].coz = am + hei;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ah;
                                    co_t[u].coy = ai;
                                    co_t[u].coz = aj + hei;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = an;
                                    co_t[u].coy = ao;
                                    co_t[u].coz = ap + bb;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ak;
                                    co_t[u].coy = al;
                                    co_t[u].coz = am;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ah;
                                    co_t[u].coy = ai;
                                    co_t[u].coz = aj;

                                    if (opt_int == "true")
                                    {
                                        u++;
                                        c++;
                                        co_t[u] = new coor();
                                        co_t[u].cid = c;
                                        co_t[u].cox = an;
                                        co_t[u].coy = ao;
                                        co_t[u].coz = ap + ofst;

                                        u++;
                                        c++;
                                        co_t[u] = new coor();
                                        co_t[u].cid = c;
                                        co_t[u].cox = ak;
                                        co_t[u].coy = al;
                                        co_t[u].coz = am + ofst;

                                        u++;
                                        c++;
                                        co_t[u] = new coor();
                                        co_t[u].cid = c;
                                        co_t[u].cox = ah;
                                        co_t[u].coy = ai;
                                        co_t[u].coz = aj + ofst;
                                    }
                                }
                                else
                                {
                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ak;
                                    co_t[u].coy = al;
                                    co_t[u].coz = am;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ah;
                                    co_t[u].coy = ai;
                                    co_t[u].coz = aj;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = an;
                                    co_t[u].coy = ao;
                                    co_t[u].coz = ap + bb;
                                }

                                for (int i1 = 1; i1 <= u; i1++)
                                {
                                    bj = false;
                                    for (int i2 = 0; i2 < v; i2++)
                                    {
                                        if (co_all_t[i2].cox == co_t[i1].cox && co_all_t[i2].coy == co_t[i1].coy && co_all_t[i2].coz == co_t[i1].coz)
                                        {
                                            co_t[i1].cid = co_all_t[i2].cid;
                                            bj = true;
                                        }
                                    }

                                    if (bj == false)
                                    {
                                        d++;
                                        co_all_t[v] = new coor();
                                        co_all_t[v].cid = d;
                                        co_t[i1].cid = d;
                                        co_all_t[v].cox = co_t[i1].cox;
                                        co_all_t[v].coy = co_t[i1].coy;
                                        co_all_t[v].coz = co_t[i1].coz;
                                        v++;
                                    }
                                }

                                if (name4 == "true")
                                {
                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "W6";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[5].cid;
                                    co[t].p1 = co_t[1].cid;
                                    co[t].p2 = co_t[2].cid;
                                    co[t].p3 = co_t[6].cid;
                                    co[t].p4 = co_t[4].cid;
                                    co[t].p5 = co_t[3].cid;
                                    t++;

                                    if (opt_int == "true")
                                    {
                                        b++;
                                        co[t] = new conect();
                                        co[t].nam = "W6";
                                        co[t].gro1 = "finer_2_" + name3;
                                        co[t].gro2 = "finer_2_" + name3;
                                        co[t].zoid = b;
                                        co[t].p0 = co_t[2].cid;
                                        co[t].p1 = co_t[4].cid;
                                        co[t].p2 = co_t[8].cid;
                                        co[t].p3 = co_t[3].cid;
                                        co[t].p4 = co_t[7].cid;
                                        co[t].p5 = co_t[9].cid;
                                        t++;
                                    }
                                }
                                else
                                {
                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "T4";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[1].cid;
                                    co[t].p1 = co_t[2].cid;
                                    co[t].p2 = co_t[3].cid;
                                    co[t].p3 = co_t[4].cid;
                                    t++;
                                }

                                if (name4 == "true" && opt_int == "true")
                                {
                                    sw.WriteLine(co_t[8].cox + " " + co_t[8].coy + " " + co_t[8].coz);
                                    sw.WriteLine(co_t[9].cox + " " + co_t[9].coy + " " + co_t[9].coz);
                                    sw.WriteLine(co_t[7].cox + " " + co_t[7].coy + " " + co_t[7].coz);
                                }
                                else
                                {
                                    sw.WriteLine(co_t[2].cox + " " + co_t[2].coy + " " + co_t[2].coz);
                                    sw.WriteLine(co_t[3].cox + " " + co_t[3].coy + " " + co_t[3].coz);
                                    sw.WriteLine(co_t[4].cox + " " + co_t[4].coy + " " + co_t[4].coz);
                                }
                            }

                            if (bk[1] == true && bk[3] == true)
                            {
                                c = 0;
                                bb = (ad - am) / 1;

                                u = 0;

                                u++;
                                c++;
                                co_t[u] = new coor();
                                co_t[u].cid = c;
                                co_t[u].cox = ak;
                                co_t[u].coy = al;
                                co_t[u].coz = am;

                                if (name4 == "true")
                                {
                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ah;
                                    co_t[u].coy = ai;
                                    co_t[u].coz = aj + hei;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = an;
                                    co_t[u].coy = ao;
                                    co_t[u].coz = ap + hei;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ak;
                                    co_t[u].coy = al;
                                    co_t[u].coz = am + bb;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ah;
                                    co_t[u].coy = ai;
                                    co_t[u].coz = aj;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = an;
                                    co_t[u].coy = ao;
                                    co_t[u].coz = ap;

                                    if (opt_int == "true")
                                    {
                                        u++;
                                        c++;
                                        co_t[u] = new coor();
                                        co_t[u].cid = c;
                                        co_t[u].cox = ak;
                                        co_t[u].coy = al;
                                        co_t[u].coz = am + ofst;

                                        u++;
                                        c++;
                                        co_t[u] = new coor();
                                        co_t[u].cid = c;
                                        co_t[u].cox = ah;
                                        co_t[u].coy = ai;
                                        co_t[u].coz = aj + ofst;

                                        u++;
                                        c++;
                                        co_t[u] = new coor();
                                        co_t[u].cid = c;
                                        co_t[u].cox = an;
                                        co_t[u].coy = ao;
                                        co_t[u].coz = ap + ofst;
                                    }
                                }
                                else
                                {
                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ah;
                                    co_t[u].coy = ai;
                                    co_t[u].coz = aj;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = an;
                                    co_t[u].coy = ao;
                                    co_t[u].coz = ap;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ak;
                                    co_t[u].coy = al;
                                    co_t[u].coz = am + bb;
                                }

                                for (int i1 = 1; i1 <= u; i1++)
                                {
                                    bj = false;
                                    for (int i2 = 0; i2 < v; i2++)
                                    {
                                        if (co_all_t[i2].cox == co_t[i1].cox && co_all_t[i2].coy == co_t[i1].coy && co_all_t[i2].coz == co_t[i1].coz)
                                        {
                                            co_t[i1].cid = co_all_t[i2].cid;
                                            bj = true;
                                        }
                                    }

                                    if (bj == false)
                                    {
                                        d++;
                                        co_all_t[v] = new coor();
                                        co_all_t[v].cid = d;
                                        co_t[i1].cid = d;
                                        co_all_t[v].cox = co_t[i1].cox;
                                        co_all_t[v].coy = co_t[i1].coy;
                                        co_all_t[v].coz = co_t[i1].coz;
                                        v++;
                                    }
                                }

                                if (name4 == "true")
                                {
                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "W6";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[5].cid;
                                    co[t].p1 = co_t[1].cid;
                                    co[t].p2 = co_t[2].cid;
                                    co[t].p3 = co_t[6].cid;
                                    co[t].p4 = co_t[4].cid;
                                    co[t].p5 = co_t[3].cid;
                                    t++;

                                    if (opt_int == "true")
                                    {
                                        b++;
                                        co[t] = new conect();
                                        co[t].nam = "W6";
                                        co[t].gro1 = "finer_2_" + name3;
                                        co[t].gro2 = "finer_2_" + name3;
                                        co[t].zoid = b;
                                        co[t].p0 = co_t[2].cid;
                                        co[t].p1 = co_t[4].cid;
                                        co[t].p2 = co_t[8].cid;
                                        co[t].p3 = co_t[3].cid;
                                        co[t].p4 = co_t[7].cid;
                                        co[t].p5 = co_t[9].cid;
                                        t++;
                                    }
                                }
                                else
                                {
                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "T4";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[1].cid;
                                    co[t].p1 = co_t[2].cid;
                                    co[t].p2 = co_t[3].cid;
                                    co[t].p3 = co_t[4].cid;
                                    t++;
                                }

                                if (name4 == "true" && opt_int == "true")
                                {
                                    sw.WriteLine(co_t[8].cox + " " + co_t[8].coy + " " + co_t[8].coz);
                                    sw.WriteLine(co_t[9].cox + " " + co_t[9].coy + " " + co_t[9].coz);
                                    sw.WriteLine(co_t[7].cox + " " + co_t[7].coy + " " + co_t[7].coz);
                                }
                                else
                                {
                                    sw.WriteLine(co_t[2].cox + " " + co_t[2].coy + " " + co_t[2].coz);
                                    sw.WriteLine(co_t[3].cox + " " + co_t[3].coy + " " + co_t[3].coz);
                                    sw.WriteLine(co_t[4].cox + " " + co_t[4].coy + " " + co_t[4].coz);
                                }
                            }

                            if (bk[2] == true && bk[3] == true)
                            {
                                c = 0;
                                bb = (aa - aj) / 1;

                                u = 0;

                                u++;
                                c++;
                                co_t[u] = new coor();
                                co_t[u].cid = c;
                                co_t[u].cox = ah;
                                co_t[u].coy = ai;
                                co_t[u].coz = aj;

                                if (name4 == "true")
                                {
                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = an;
                                    co_t[u].coy = ao;
                                    co_t[u].coz = ap + hei;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ak;
                                    co_t[u].coy = al;
                                    co_t[u].coz = am + hei;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ah;
                                    co_t[u].coy = ai;
                                    co_t[u].coz = aj + bb;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = an;
                                    co_t[u].coy = ao;
                                    co_t[u].coz = ap;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ak;
                                    co_t[u].coy = al;
                                    co_t[u].coz = am;

                                    if (opt_int == "true")
                                    {
                                        u++;
                                        c++;
                                        co_t[u] = new coor();
                                        co_t[u].cid = c;
                                        co_t[u].cox = ah;
                                        co_t[u].coy = ai;
                                        co_t[u].coz = aj + ofst;

                                        u++;
                                        c++;
                                        co_t[u] = new coor();
                                        co_t[u].cid = c;
                                        co_t[u].cox = an;
                                        co_t[u].coy = ao;
                                        co_t[u].coz = ap + ofst;

                                        u++;
                                        c++;
                                        co_t[u] = new coor();
                                        co_t[u].cid = c;
                                        co_t[u].cox = ak;
                                        co_t[u].coy = al;
                                        co_t[u].coz = am + ofst;
                                    }
                                }
                                else
                                {
                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = an;
                                    co_t[u].coy = ao;
                                    co_t[u].coz = ap;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ak;
                                    co_t[u].coy = al;
                                    co_t[u].coz = am;

                                    u++;
                                    c++;
                                    co_t[u] = new coor();
                                    co_t[u].cid = c;
                                    co_t[u].cox = ah;
                                    co_t[u].coy = ai;
                                    co_t[u].coz = aj + bb;
                                }

                                for (int i1 = 1; i1 <= u; i1++)
                                {
                                    bj = false;
                                    for (int i2 = 0; i2 < v; i2++)
                                    {
                                        if (co_all_t[i2].cox == co_t[i1].cox && co_all_t[i2].coy == co_t[i1].coy && co_all_t[i2].coz == co_t[i1].coz)
                                        {
                                            co_t[i1].cid = co_all_t[i2].cid;
                                            bj = true;
                                        }
                                    }

                                    if (bj == false)
                                    {
                                        d++;
                                        co_all_t[v] = new coor();
                                        co_all_t[v].cid = d;
                                        co_t[i1].cid = d;
                                        co_all_t[v].cox = co_t[i1].cox;
                                        co_all_t[v].coy = co_t[i1].coy;
                                        co_all_t[v].coz = co_t[i1].coz;
                                        v++;
                                    }
                                }

                                if (name4 == "true")
                                {
                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "W6";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[5].cid;
                                    co[t].p1 = co_t[1].cid;
                                    co[t].p2 = co_t[2].cid;
                                    co[t].p3 = co_t[6].cid;
                                    co[t].p4 = co_t[4].cid;
                                    co[t].p5 = co_t[3].cid;
                                    t++;

                                    if (opt_int == "true")
                                    {
                                        b++;
                                        co[t] = new conect();
                                        co[t].nam = "W6";
                                        co[t].gro1 = "finer_2_" + name3;
                                        co[t].gro2 = "finer_2_" + name3;
                                        co[t].zoid = b;
                                        co[t].p0 = co_t[2].cid;
                                        co[t].p1 = co_t[4].cid;
                                        co[t].p2 = co_t[8].cid;
                                        co[t].p3 = co_t[3].cid;
                                        co[t].p4 = co_t[7].cid;
                                        co[t].p5 = co_t[9].cid;
                                        t++;
                                    }
                                }
                                else
                                {
                                    b++;
                                    co[t] = new conect();
                                    co[t].nam = "T4";
                                    co[t].gro1 = "finer_" + name3;
                                    co[t].gro2 = "finer_" + name3;
                                    co[t].zoid = b;
                                    co[t].p0 = co_t[1].cid;
                                    co[t].p1 = co_t[2].cid;
                                    co[t].p2 = co_t[3].cid;
                                    co[t].p3 = co_t[4].cid;
                                    t++;
                                }

                                if (name4 == "true" && opt_int == "true")
                                {
                                    sw.WriteLine(co_t[8].cox + " " + co_t[8].coy + " " + co_t[8].coz);
                                    sw.WriteLine(co_t[9].cox + " " + co_t[9].coy + " " + co_t[9].coz);
                                    sw.WriteLine(co_t[7].cox + " " + co_t[7].coy + " " + co_t[7].coz);
                                }
                                else
                                {
                                    sw.WriteLine(co_t[2].cox + " " + co_t[2].coy + " " + co_t[2].coz);
                                    sw.WriteLine(co_t[3].cox + " " + co_t[3].coy + " " + co_t[3].coz);
                                    sw.WriteLine(co_t[4].cox + " " + co_t[4].coy + " " + co_t[4].coz);
                                }
                            }
                        }
                        if (bh == true)
                        {
                            c = 0;

                            u = 0;

                            u++;
                            c++;
                            co_t[u] = new coor();
                            co_t[u].cid = c;
                            co_t[u].cox = ah;
                            co_t[u].coy = ai;
                            co_t[u].coz = aj;

                            u++;
                            c++;
                            co_t[u] = new coor();
                            co_t[u].cid = c;
                            co_t[u].cox = ak;
                            co_t[u].coy = al;
                            co_t[u].coz = am;

                            u++;
                            c++;
                            co_t[u] = new coor();
                            co_t[u].cid = c;
                            co_t[u].cox = an;
                            co_t[u].coy = ao;
                            co_t[u].coz = ap;

                            u++;
                            c++;
                            co_t[u] = new coor();
                            co_t[u].cid = c;
                            co_t[u].cox = y;
                            co_t[u].coy = z;
                            co_t[u].coz = aa;

                            u++;
                            c++;
                            co_t[u] = new coor();
                            co_t[u].cid = c;
                            co_t[u].cox = ab;
                            co_t[u].coy = ac;
                            co_t[u].coz = ad;

                            u++;
                            c++;
                            co_t[u] = new coor();
                            co_t[u].cid = c;
                            co_t[u].cox = ae;
                            co_t[u].coy = af;
                            co_t[u].coz = ag;

                            u++;
                            c++;
                            co_t[u] = new coor();
                            co_t[u].cid = c;
                            co_t[u].cox = (y + ab) / 2;
                            co_t[u].coy = (z + ac) / 2;
                            co_t[u].coz = (aa + ad) / 2;

                            u++;
                            c++;
                            co_t[u] = new coor();
                            co_t[u].cid = c;
                            co_t[u].cox = (ab + ae) / 2;
                            co_t[u].coy = (ac + af) / 2;
                            co_t[u].coz = (ad + ag) / 2;

                            u++;
                            c++;
                            co_t[u] = new coor();
                            co_t[u].cid = c;
                            co_t[u].cox = (y + ae) / 2;
                            co_t[u].coy = (z + af) / 2;
                            co_t[u].coz = (aa + ag) / 2;

                            if (opt_int == "true")
                            {
                                u++;
                                c++;
                                co_t[u] = new coor();
                                co_t[u].cid = c;
                                co_t[u].cox = y;
                                co_t[u].coy = z;
                                co_t[u].coz = aj + ofst;

                                u++;
                                c++;
                                co_t[u] = new coor();
                                co_t[u].cid = c;
                                co_t[u].cox = ab;
                                co_t[u].coy = ac;
                                co_t[u].coz = am + ofst;

                                u++;
                                c++;
                                co_t[u] = new coor();
                                co_t[u].cid = c;
                                co_t[u].cox = ae;
                                co_t[u].coy = af;
                                co_t[u].coz = ap + ofst;

                                u++;
                                c++;
                                co_t[u] = new coor();
                                co_t[u].cid = c;
                                co_t[u].cox = (y + ab) / 2;
                                co_t[u].coy = (z + ac) / 2;
                                co_t[u].coz = interpola_finer((y + ab) / 2, (z + ac) / 2, (aj + am) / 2 + ofst, w, co_res);

                                u++;
                                c++;
                                co_t[u] = new coor();
                                co_t[u].cid = c;
                                co_t[u].cox = (ab + ae) / 2;
                                co_t[u].coy = (ac + af) / 2;
                                co_t[u].coz = interpola_finer((ab + ae) / 2, (ac + af) / 2, (am + ap) / 2 + ofst, w, co_res);

                                u++;
                                c++;
                                co_t[u] = new coor();
                                co_t[u].cid = c;
                                co_t[u].cox = (y + ae) / 2;
                                co_t[u].coy = (z + af) / 2;
                                co_t[u].coz = interpola_finer((y + ae) / 2, (z + af) / 2, (aj + ap) / 2 + ofst, w, co_res);
                            }

                            for (int i1 = 1; i1 <= u; i1++)
                            {
                                bj = false;
                                for (int i2 = 0; i2 < v; i2++)
                                {
                                    if (co_all_t[i2].cox == co_t[i1].cox && co_all_t[i2].coy == co_t[i1].coy && co_all_t[i2].coz == co_t[i1].coz)
                                    {
                                        co_t[i1].cid = co_all_t[i2].cid;
                                        bj = true;
                                    }
                                }

                                if (bj == false)
                                {
                                    d++;
                                    co_all_t[v] = new coor();
                                    co_all_t[v].cid = d;
                                    co_t[i1].cid = d;
                                    co_all_t[v].cox = co_t[i1].cox;
                                    co_all_t[v].coy = co_t[i1].coy;
                                    co_all_t[v].coz = co_t[i1].coz;
                                    v++;
                                }
                            }

                            b++;
                            co[t] = new conect();
                            co[t].nam = "T4";
                            co[t].gro1 = "finer_" + name3;
                            co[t].gro2 = "finer_" + name3;
                            co[t].zoid = b;
                            co[t].p0 = co_t[1].cid;
                            co[t].p1 = co_t[9].cid;
                            co[t].p2 = co_t[7].cid;
                            co[t].p3 = co_t[4].cid;
                            t++;

                            b++;
                            co[t] = new conect();
                            co[t].nam = "T4";
                            co[t].gro1 = "finer_" + name3;
                            co[t].gro2 = "finer_" + name3;
                            co[t].zoid = b;
                            co[t].p0 = co_t[2].cid;
                            co[t].p1 = co_t[7].cid;
                            co[t].p2 = co_t[8].cid;
                            co[t].p3 = co_t[5].cid;
                            t++;

                            b++;
                            co[t] = new conect();
                            co[t].nam = "T4";
                            co[t].gro1 = "finer_" + name3;
                            co[t].gro2 = "finer_" + name3;
                            co[t].zoid = b;
                            co[t].p0 = co_t[3].cid;
                            co[t].p1 = co_t[8].cid;
                            co[t].p2 = co_t[9].cid;
                            co[t].p3 = co_t[6].cid;
                            t++;

                            b++;
                            co[t] = new conect();
                            co[t].nam = "P5";
                            co[t].gro1 = "finer_" + name3;
                            co[t].gro2 = "finer_" + name3;
                            co[t].zoid = b;
                            co[t].p0 = co_t[2].cid;
                            co[t].p1 = co_t[3].cid;
                            co[t].p2 = co_t[7].cid;
                            co[t].p3 = co_t[1].cid;
                            co[t].p4 = co_t[9].cid;
                            t++;

                            b++;
                            co[t] = new conect();
                            co[t].nam = "P5";
                            co[t].gro1 = "finer_" + name3;
                            co[t].gro2 = "finer_" + name3;
                            co[t].zoid = b;
                            co[t].p0 = co_t[3].cid;
                            co[t].p1 = co_t[2].cid;
                            co[t].p2 = co_t[9].cid;
                            co[t].p3 = co_t[8].cid;
                            co[t].p4 = co_t[7].cid;
                            t++;

                            if (opt_int == "true")
                            {
                                b++;
                                co[t] = new conect();
                                co[t].nam = "W6";
                                co[t].gro1 = "finer_2_" + name3;
                                co[t].gro2 = "finer_2_" + name3;
                                co[t].zoid = b;
                                co[t].p0 = co_t[9].cid;
                                co[t].p1 = co_t[4].cid;
                                co[t].p2 = co_t[15].cid;
                                co[t].p3 = co_t[7].cid;
                                co[t].p4 = co_t[10].cid;
                                co[t].p5 = co_t[13].cid;
                                t++;

                                b++;
                                co[t] = new conect();
                                co[t].nam = "W6";
                                co[t].gro1 = "finer_2_" + name3;
                                co[t].gro2 = "finer_2_" + name3;
                                co[t].zoid = b;
                                co[t].p0 = co_t[6].cid;
                                co[t].p1 = co_t[9].cid;
                                co[t].p2 = co_t[12].cid;
                                co[t].p3 = co_t[8].cid;
                                co[t].p4 = co_t[15].cid;
                                co[t].p5 = co_t[14].cid;
                                t++;

                                b++;
                                co[t] = new conect();
                                co[t].nam = "W6";
                                co[t].gro1 = "finer_2_" + name3;
                                co[t].gro2 = "finer_2_" + name3;
                                co[t].zoid = b;
                                co[t].p0 = co_t[8].cid;
                                co[t].p1 = co_t[7].cid;
                                co[t].p2 = co_t[14].cid;
                                co[t].p3 = co_t[5].cid;
                                co[t].p4 = co_t[13].cid;
                                co[t].p5 = co_t[11].cid;
                                t++;

                                b++;
                                co[t] = new conect();
                                co[t].nam = "W6";
                                co[t].gro1 = "finer_2_" + name3;
                                co[t].gro2 = "finer_2_" + name3;
                                co[t].zoid = b;
                                co[t].p0 = co_t[7].cid;
                                co[t].p1 = co_t[8].cid;
                                co[t].p2 = co_t[13].cid;
                                co[t].p3 = co_t[9].cid;
                                co[t].p4 = co_t[14].cid;
                                co[t].p5 = co_t[15].cid;
                                t++;
                            }

                            if (opt_int == "true")
                            {
                                sw.WriteLine(co_t[12].cox + " " + co_t[12].coy + " " + co_t[12].coz);
                                sw.WriteLine(co_t[15].cox + " " + co_t[15].coy + " " + co_t[15].coz);
                                sw.WriteLine(co_t[14].cox + " " + co_t[14].coy + " " + co_t[14].coz);

                                sw.WriteLine(co_t[15].cox + " " + co_t[15].coy + " " + co_t[15].coz);
                                sw.WriteLine(co_t[10].cox + " " + co_t[10].coy + " " + co_t[10].coz);
                                sw.WriteLine(co_t[13].cox + " " + co_t[13].coy + " " + co_t[13].coz);

                                sw.WriteLine(co_t[15].cox + " " + co_t[15].coy + " " + co_t[15].coz);
                                sw.WriteLine(co_t[13].cox + " " + co_t[13].coy + " " + co_t[13].coz);
                                sw.WriteLine(co_t[14].cox + " " + co_t[14].coy + " " + co_t[14].coz);

                                sw.WriteLine(co_t[13].cox + " " + co_t[13].coy + " " + co_t[13].coz);
                                sw.WriteLine(co_t[11].cox + " " + co_t[11].coy + " " + co_t[11].coz);
                                sw.WriteLine(co_t[14].cox + " " + co_t[14].coy + " " + co_t[14].coz);
                            }
                            else
                            {
                                sw.WriteLine(co_t[6].cox + " " + co_t[6].coy + " " + co_t[6].coz);
                                sw.WriteLine(co_t[9].cox + " " + co_t[9].coy + " " + co_t[9].coz);
                                sw.WriteLine(co_t[8].cox + " " + co_t[8].coy + " " + co_t[8].coz);

                                sw.WriteLine(co_t[9].cox + " " + co_t[9].coy + " " + co_t[9].coz);
                                sw.WriteLine(co_t[4].cox + " " + co_t[4].coy + " " + co_t[4].coz);
                                sw.WriteLine(co_t[7].cox + " " + co_t[7].coy + " " + co_t[7].coz);

                                sw.WriteLine(co_t[9].cox + " " + co_t[9].coy + " " + co_t[9].coz);
                                sw.WriteLine(co_t[7].cox + " " + co_t[7].coy + " " + co_t[7].coz);
                                sw.WriteLine(co_t[8].cox + " " + co_t[8].coy + " " + co_t[8].coz);

                                sw.WriteLine(co_t[8].cox + " " + co_t[8].coy + " " + co_t[8].coz);
                                sw.WriteLine(co_t[7].cox + " " + co_t[7].coy + " " + co_t[7].coz);
                                sw.WriteLine(co_t[5].cox + " " + co_t[5].coy + " " + co_t[5].coz);
                            }
                        }
                    }
                    else if (name4 == "true")
                    {
                        x = Math.Pow(Math.Pow(ah - ak, 2) + Math.Pow(ai - al, 2), 0.5);
                        ax = x;

                        x = Math.Pow(Math.Pow(ah - an, 2) + Math.Pow(ai - ao, 2), 0.5);
                        aw = x;

                        x = Math.Pow(Math.Pow(an - ak, 2) + Math.Pow(ao - al, 2), 0.5);
                        av = x;

                        if (av > aw && av > ax)
                        {
                            g = 1;
                        }

                        if (aw > av && aw > ax)
                        {
                            g = 2;
                        }

                        if (ax > av && ax > aw)
                        {
                            g = 3;
                        }

                        if (g == 2)
                        {
                            double tt4 = ah;
                            ah = ak;
                            ak = tt4;

                            double tt5 = ai;
                            ai = al;
                            al = tt5;

                            double tt6 = aj;
                            aj = am;
                            am = tt6;

                            double tt7 = y;
                            y = ab;
                            ab = tt7;

                            double tt8 = z;
                            z = ac;
                            ac = tt8;

                            double tt9 = aa;
                            aa = ad;
                            ad = tt9;
                        }

                        if (g == 3)
                        {
                            double tt10 = ah;
                            ah = an;
                            an = tt10;

                            double tt11 = ai;
                            ai = ao;
                            ao = tt11;

                            double tt12 = aj;
                            aj = ap;
                            ap = tt12;

                            double tt13 = y;
                            y = ae;
                            ae = tt13;

                            double tt14 = z;
                            z = af;
                            af = tt14;

                            double tt15 = aa;
                            aa = ag;
                            ag = tt15;
                        }

                        double Tri_0 = ae - ab;
                        double Tri_1 = af - ac;

                        double Tri_2 = ae - y;
                        double Tri_3 = af - z;

                        if (Tri_0 * Tri_3 - Tri_1 * Tri_2 < 0)
                        {
                            double tt16 = ab;
                            ab = ae;
                            ae = tt16;

                            double tt17 = ac;
                            ac = af;
                            af = tt17;

                            double tt18 = ad;
                            ad = ag;
                            ag = tt18;

                            double tt19 = ak;
                            ak = an;
                            an = tt19;

                            double tt20 = al;
                            al = ao;
                            ao = tt20;

                            double tt21 = am;
                            am = ap;
                            ap = tt21;
                        }

                        c = 0;
                        u = 0;

                        u++;
                        c++;
                        co_t[u] = new coor();
                        co_t[u].cid = c;
                        co_t[u].cox = ah;
                        co_t[u].coy = ai;
                        co_t[u].coz = aj;

                        u++;
                        c++;
                        co_t[u] = new coor();
                        co_t[u].cid = c;
                        co_t[u].cox = an;
                        co_t[u].coy = ao;
                        co_t[u].coz = ap + hei;

                        u++;
                        c++;
                        co_t[u] = new coor();
                        co_t[u].cid = c;
                        co_t[u].cox = ak;
                        co_t[u].coy = al;
                        co_t[u].coz = am + hei;

                        u++;
                        c++;
                        co_t[u] = new coor();
                        co_t[u].cid = c;
                        co_t[u].cox = ah;
                        co_t[u].coy = ai;
                        co_t[u].coz = aj + hei;

                        u++;
                        c++;
                        co_t[u] = new coor();
                        co_t[u].cid = c;
                        co_t[u].cox = an;
                        co_t[u].coy = ao;
                        co_t[u].coz = ap;

                        u++;
                        c++;
                        co_t[u] = new coor();
                        co_t[u].cid = c;
                        co_t[u].cox = ak;
                        co_t[u].coy = al;
                        co_t[u].coz = am;

                        if (opt_int == "true")
                        {
                            u++;
                            c++;
                            co_t[u] = new coor();
                            co_t[u].cid = c;
                            co_t[u].cox = ah;
                            co_t[u].coy = ai;
                            co_t[u].coz = aj + ofst;

                            u++;
                            c++;
                            co_t[u] = new coor();
                            co_t[u].cid = c;
                            co_t[u].cox = an;
                            co_t[u].coy = ao;
                            co_t[u].coz = ap + ofst;

                            u++;
                            c++;
                            co_t[u] = new coor();
                            co_t[u].cid = c;
                            co_t[u].cox = ak;
                            co_t[u].coy = al;
                            co_t[u].coz = am + ofst;
                        }

                        for (int i1 = 1; i1 <= u; i1++)
                        {
                            bj = false;
                            for (int i2 = 0; i2 < v; i2++)
                            {
                                if (co_all_t[i2].cox == co_t[i1].cox && co_all_t[i2].coy == co_t[i1].coy && co_all_t[i2].coz == co_t[i1].coz)
                                {
                                    co_t[i1].cid = co_all_t[i2].cid;
                                    bj = true;
                                }
                            }

                            if (bj == false)
                            {
                                d++;
                                co_all_t[v] = new coor();
                                co_all_t[v].cid = d;
                                co_t[i1].cid = d;
                                co_all_t[v].cox = co_t[i1].cox;
                                co_all_t[v].coy = co_t[i1].coy;
                                co_all_t[v].coz = co_t[i1].coz;
                                v++;
                            }
                        }

                        b++;
                        co[t] = new conect();
                        co[t].nam = "W6";
                        co[t].gro1 = "finer_" + name3;
                        co[t].gro2 = "finer_" + name3;
                        co[t].zoid = b;
                        co[t].p0 = co_t[1].cid;
                        co[t].p1 = co_t[6].cid;
                        co[t].p2 = co_t[4].cid;
                        co[t].p3 = co_t[5].cid;
                        co[t].p4 = co_t[3].cid;
                        co[t].p5 = co_t[2].cid;
                        t++;

                        if (opt_int == "true")
                        {
                            b++;
                            co[t] = new conect();
                            co[t].nam = "W6";
                            co[t].gro1 = "finer_2_" + name3;
                            co[t].gro2 = "finer_2_" + name3;
                            co[t].zoid = b;
                            co[t].p0 = co_t[4].cid;
                            co[t].p1 = co_t[3].cid;
                            co[t].p2 = co_t[7].cid;
                            co[t].p3 = co_t[2].cid;
                            co[t].p4 = co_t[9].cid;
                            co[t].p5 = co_t[8].cid;
                            t++;
                        }

                        if (opt2 == "true")
                        {
                            if (a_tr_2[int_for].p0.coz + ofst > melev)
                            {
                                sw.WriteLine(a_tr_2[int_for].p0.cox + " " + a_tr_2[int_for].p0.coy + " " + a_tr_2[int_for].p0.coz);
                            }
                            else
                            {
                                sw.WriteLine(a_tr_2[int_for].p0.cox + " " + a_tr_2[int_for].p0.coy + " " + (a_tr_2[int_for].p0.coz + ofst));
                            }

                            if (a_tr_2[int_for].p1.coz + ofst > melev)
                            {
                                sw.WriteLine(a_tr_2[int_for].p1.cox + " " + a_tr_2[int_for].p1.coy + " " + a_tr_2[int_for].p1.coz);
                            }
                            else
                            {
                                sw.WriteLine(a_tr_2[int_for].p1.cox + " " + a_tr_2[int_for].p1.coy + " " + (a_tr_2[int_for].p1.coz + ofst));
                            }

                            if (a_tr_2[int_for].p3.coz + ofst > melev)
                            {
                                sw.WriteLine(a_tr_2[int_for].p3.cox + " " + a_tr_2[int_for].p3.coy + " " + a_tr_2[int_for].p3.coz);
                            }
                            else
                            {
                                sw.WriteLine(a_tr_2[int_for].p3.cox + " " + a_tr_2[int_for].p3.coy + " " + (a_tr_2[int_for].p3.coz + ofst));
                            }
                        }
                        else
                        {
                            sw.WriteLine(a_tr_2[int_for].p0.cox + " " + a_tr_2[int_for].p0.coy + " " + (a_tr_2[int_for].p0.coz + ofst));
                            sw.WriteLine(a_tr_2[int_for].p1.cox + " " + a_tr_2[int_for].p1.coy + " " + (a_tr_2[int_for].p1.coz + ofst));
                            sw.WriteLine(a_tr_2[int_for].p3.cox + " " + a_tr_2[int_for].p3.coy + " " + (a_tr_2[int_for].p3.coz + ofst));
                        }
                    }
                    else
                    {
                        sw.WriteLine(a_tr_2[int_for].p0.cox + " " + a_tr_2[int_for].p0.coy + " " + a_tr_2[int_for].p0.coz);
                        sw.WriteLine(a_tr_2[int_for].p1.cox + " " + a_tr_2[int_for].p1.coy + " " + a_tr_2[int_for].p1.coz);
                        sw.WriteLine(a_tr_2[int_for].p3.cox + " " + a_tr_2[int_for].p3.coy + " " + a_tr_2[int_for].p3.coz);
                    }
                }
            }

            using (StreamWriter sw = File.CreateText(name2 + "\\finer_" + name3 + "_Grid.FLAC3D"))
            {
                for (int int_for = 0; int_for < v; int_for++)
                {
                    sw.WriteLine("G " + co_all_t[int_for].cid + ", " + co_all_t[int_for].cox + ", " + co_all_t[int_for].coy + ", " + co_all_t[int_for].coz);
                }
                for (int int_for = 0; int_for < t; int_for++)
                {
                    if (co[int_for].nam == "T4")
                    {
                        sw.WriteLine("Z " + co[int_for].nam + " " + co[int_for].zoid + ", " + co[int_for].p0 + ", " + co[int_for].p1 + ", " + co[int_for].p2 + ", " + co[int_for].p3);
                    }

                    if (co[int_for].nam == "P5")
                    {
                        sw.WriteLine("Z " + co[int_for].nam + " " + co[int_for].zoid + ", " + co[int_for].p0 + ", " + co[int_for].p1 + ", " + co[int_for].p2 + ", " + co[int_for].p3 + ", " + co[int_for].p4);
                    }

                    if (co[int_for].nam == "W6")
                    {
                        sw.WriteLine("Z " + co[int_for].nam + " " + co[int_for].zoid + ", " + co[int_for].p0 + ", " + co[int_for].p1 + ", " + co[int_for].p2 + ", " + co[int_for].p3 + ", " + co[int_for].p4 + ", " + co[int_for].p5);
                    }
                }

                if (t > 0)
                {
                    sw.WriteLine("ZGROUP '" + co[0].gro1 + "' slot 1");
                }
                p = 0;
                aq = "";
                for (int int_for = 0; int_for < t; int_for++)
                {
                    if ((p + 1) % 16 == 0)
                    {
                        sw.WriteLine(aq);
                        aq = "";
                        p++;
                    }
                    p++;
                    aq = aq + co[int_for].zoid + " ";
                }

                sw.WriteLine(aq);
            }

            using (StreamWriter sw2 = File.CreateText(name2 + "\\finer_" + name3 + ".dat"))
            {
                if (flcopt == 1)
                {
                    sw2.WriteLine("impgrid \"finer_" + name3 + "_Grid.FLAC3D\"");
                }
                else
                {
                    sw2.WriteLine("zone import \"finer_" + name3 + "_Grid.FLAC3D\"");
                }
                if (flcopt == 1)
                {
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
