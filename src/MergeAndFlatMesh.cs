using System;
using System.IO;

namespace GM_330
{

    internal partial class Program
    {
        public void merge_v2(string name, bool gr_bo, int pp)
        {
            bool z1 = false, z2 = false, z3 = false, z4 = false, z5 = false, z6 = false, z7 = false, z8 = false, z9 = false;
            double aa1 = 0, aa2 = 0, aa3 = 0, aa4 = 0, aa5 = 0, aa6 = 0;
            double c1 = 0, c2 = 0, c3 = 0, c4 = 0, c5 = 0, c6 = 0, c7 = 0, c8 = 0;
            double n1 = 0, n2 = 0, n3 = 0, n4 = 0, n5 = 0, n6 = 0, n7 = 0, n8 = 0, n9 = 0, n10 = 0, n11 = 0, n12 = 0;
            double a1 = 0, a2 = 0, a3 = 0, a4 = 0, a5 = 0, a6 = 0, a7 = 0, a8 = 0, a9 = 0, a10 = 0, a11 = 0, a12 = 0;
            double a13 = 0, a14 = 0, a15 = 0, a16 = 0, a17 = 0, a18 = 0, a19 = 0, a20 = 0, a21 = 0, a22 = 0, a23 = 0, a24 = 0;
            int iz1 = 0, iz2 = 0, iz5 = 0, iz6 = 0, iz13 = 0, iz14 = 0, iz17 = 0, iz18 = 0, iz19 = 0, iz25 = 0;
            int iz28 = 0, iz30 = 0, iz31 = 0, iz35 = 0, izm1 = 0;
            iz28 = 0;
            iz17 = 0;
            iz18 = 0;
            iz19 = 0;
            iz30 = 0;
            iz31 = 0;
            izm1 = 0;

            for (int i = 0; i < nCon; i++)
            {
                n1 = 1E8;
                n2 = 1E8;
                n3 = 1E8;
                n4 = 1E8;
                n5 = 1E8;
                n6 = 1E8;
                n7 = 1E8;
                n8 = 1E8;
                n9 = 1E8;
                n10 = 1E8;
                n11 = 1E8;
                n12 = 1E8;

                if (li_con[i].nam == "W6")
                {
                    z4 = false;
                    z5 = false;
                    z6 = false;
                    z7 = false;
                    z8 = false;
                    z9 = false;

                    for (int j = 0; j < nCor; j++)
                    {
                        if (li_con[i].p0 == li_cor[j].cid)
                        {
                            a1 = li_cor[j].cox;
                            a2 = li_cor[j].coy;
                            n1 = li_cor[j].coz;
                            iz6 = li_cor[j].cid;
                            z4 = true;
                        }
                        if (li_con[i].p1 == li_cor[j].cid)
                        {
                            a3 = li_cor[j].cox;
                            a4 = li_cor[j].coy;
                            n2 = li_cor[j].coz;
                            iz13 = li_cor[j].cid;
                            z5 = true;
                        }
                        if (li_con[i].p2 == li_cor[j].cid)
                        {
                            a5 = li_cor[j].cox;
                            a6 = li_cor[j].coy;
                            n3 = li_cor[j].coz;
                            iz1 = li_cor[j].cid;
                            z6 = true;
                        }
                        if (li_con[i].p3 == li_cor[j].cid)
                        {
                            a7 = li_cor[j].cox;
                            a8 = li_cor[j].coy;
                            n4 = li_cor[j].coz;
                            iz5 = li_cor[j].cid;
                            z7 = true;
                        }
                        if (li_con[i].p4 == li_cor[j].cid)
                        {
                            a9 = li_cor[j].cox;
                            a10 = li_cor[j].coy;
                            n5 = li_cor[j].coz;
                            iz2 = li_cor[j].cid;
                            z8 = true;
                        }
                        if (li_con[i].p5 == li_cor[j].cid)
                        {
                            a11 = li_cor[j].cox;
                            a12 = li_cor[j].coy;
                            n6 = li_cor[j].coz;
                            iz14 = li_cor[j].cid;
                            z9 = true;
                        }
                        if (z4 == true)
                        {
                            if (z5 == true)
                            {
                                if (z6 == true)
                                {
                                    if (z7 == true)
                                    {
                                        if (z8 == true)
                                        {
                                            if (z9 == true)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    for (int ji = 0; ji < nCon; ji++)
                    {
                        z3 = false;
                        if (li_con[ji].nam == "W6")
                        {
                            z2 = false;
                            if (li_con[ji].p0 == iz5 || li_con[ji].p0 == iz13)
                            {
                                if (li_con[ji].p3 == iz5 || li_con[ji].p3 == iz13)
                                {
                                    z2 = true;
                                }
                            }
                            if (li_con[ji].p1 == iz5 || li_con[ji].p1 == iz13)
                            {
                                if (li_con[ji].p3 == iz5 || li_con[ji].p3 == iz13)
                                {
                                    z2 = true;
                                }
                            }
                            if (li_con[ji].p1 == iz5 || li_con[ji].p1 == iz13)
                            {
                                if (li_con[ji].p0 == iz5 || li_con[ji].p0 == iz13)
                                {
                                    z2 = true;
                                }
                            }
                            if (ji == i)
                            {
                                z2 = false;
                            }
                            if (z2)
                            {
                                izm1 = ji;


                                z4 = false;
                                z5 = false;
                                z6 = false;
                                z7 = false;
                                z8 = false;
                                z9 = false;

                                for (int k = 0; k < nCor; k++)
                                {
                                    if (li_con[ji].p0 == li_cor[k].cid)
                                    {
                                        a13 = li_cor[k].cox;
                                        a14 = li_cor[k].coy;
                                        n7 = li_cor[k].coz;
                                        iz28 = li_cor[k].cid;
                                        z4 = true;
                                    }
                                    if (li_con[ji].p1 == li_cor[k].cid)
                                    {
                                        a15 = li_cor[k].cox;
                                        a16 = li_cor[k].coy;
                                        n8 = li_cor[k].coz;
                                        iz17 = li_cor[k].cid;
                                        z5 = true;
                                    }
                                    if (li_con[ji].p2 == li_cor[k].cid)
                                    {
                                        a17 = li_cor[k].cox;
                                        a18 = li_cor[k].coy;
                                        n9 = li_cor[k].coz;
                                        iz18 = li_cor[k].cid;
                                        z6 = true;
                                    }
                                    if (li_con[ji].p3 == li_cor[k].cid)
                                    {
                                        a19 = li_cor[k].cox;
                                        a20 = li_cor[k].coy;
                                        n10 = li_cor[k].coz;
                                        iz19 = li_cor[k].cid;
                                        z7 = true;
                                    }
                                    if (li_con[ji].p4 == li_cor[k].cid)
                                    {
                                        a21 = li_cor[k].cox;
                                        a22 = li_cor[k].coy;
                                        n11 = li_cor[k].coz;
                                        iz30 = li_cor[k].cid;
                                        z8 = true;
                                    }
                                    if (li_con[ji].p5 == li_cor[k].cid)
                                    {
                                        a23 = li_cor[k].cox;
                                        a24 = li_cor[k].coy;
                                        n12 = li_cor[k].coz;
                                        iz31 = li_cor[k].cid;
                                        z9 = true;
                                    }
                                    if (z4 == true)
                                    {
                                        if (z5 == true)
                                        {
                                            if (z6 == true)
                                            {
                                                if (z7 == true)
                                                {
                                                    if (z8 == true)
                                                    {
                                                        if (z9 == true)
                                                        {
                                                            z3 = true;

                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (z3 == true)
                        {

                            break;
                        }
                    }
                    if (z3 == true)
                    {

                        if (iz28 == iz5 || iz28 == iz13)
                        {
                            if (iz19 == iz5 || iz19 == iz13)
                            {
                                iz25 = iz17;
                                aa1 = a15;
                                aa2 = a16;
                                aa3 = n8;
                                iz35 = iz30;
                                aa4 = a21;
                                aa5 = a22;
                                aa6 = n11;
                            }
                        }
                        if (iz17 == iz5 || iz17 == iz13)
                        {
                            if (iz19 == iz5 || iz19 == iz13)
                            {
                                iz25 = iz28;
                                aa1 = a13;
                                aa2 = a14;
                                aa3 = n7;
                                iz35 = iz18;
                                aa4 = a17;
                                aa5 = a18;
                                aa6 = n9;
                            }
                        }
                        if (iz28 == iz5 || iz28 == iz13)
                        {
                            if (iz17 == iz5 || iz17 == iz13)
                            {
                                iz25 = iz19;
                                aa1 = a19;
                                aa2 = a20;
                                aa3 = n10;
                                iz35 = iz31;
                                aa4 = a23;
                                aa5 = a24;
                                aa6 = n12;
                            }
                        }

                        c1 = (a4 - a2) * (n4 - n1) - (a8 - a2) * (n2 - n1);
                        c2 = -1.0 * ((a3 - a1) * (n4 - n1) - (a7 - a1) * (n2 - n1));
                        c3 = (a3 - a1) * (a8 - a2) - (a7 - a1) * (a4 - a2);
                        c4 = -1.0 * (c1 * a1 + c2 * a2 + c3 * n1);

                        c5 = (a10 - a6) * (n6 - n3) - (a12 - a6) * (n5 - n3);
                        c6 = -1.0 * ((a9 - a5) * (n6 - n3) - (a11 - a5) * (n5 - n3));
                        c7 = (a9 - a5) * (a12 - a6) - (a11 - a5) * (a10 - a6);
                        c8 = -1.0 * (c5 * a5 + c6 * a6 + c7 * n3);
                        if (Math.Pow(Math.Pow(c1 * aa1 + c2 * aa2 + c3 * aa3 + c4, 2.0), 0.5) < 0.01 && Math.Pow(Math.Pow(c5 * aa4 + c6 * aa5 + c7 * aa6 + c8, 2.0), 0.5) < 0.01)
                        {
                            z2 = false;
                            if ((a1 - aa1) == 0.0)
                            {
                                if ((a7 - aa1) == 0.0 || (a3 - aa1) == 0.0)
                                {
                                    z2 = true;
                                }
                            }
                            else if (Math.Pow(Math.Pow(a8 - aa2 - (a2 - aa2) / (a1 - aa1) * (a7 - aa1), 2.0), 0.5) < 0.1)
                            {
                                z2 = true;
                            }
                            else if (Math.Pow(Math.Pow(a4 - aa2 - (a2 - aa2) / (a1 - aa1) * (a3 - aa1), 2.0), 0.5) < 0.1)
                            {
                                z2 = true;
                            }

                            if (z2 == false)
                            {
                                if (in_tria(a7, a8, aa1, aa2, a1, a2, a3, a4) == true)
                                {
                                    z2 = true;
                                }
                            }
                            if (z2 == false)
                            {
                                if (in_tria(a3, a4, aa1, aa2, a1, a2, a7, a8) == true)
                                {
                                    z2 = true;
                                }
                            }
                            if (z2 == false)
                            {
                                lastZoneId++;
                                li_con[i].nam = "null";
                                li_con[izm1].nam = "null";

                                li_con[nCon] = new conect();
                                li_con[nCon].nam = "B8";
                                if (gr_bo == false)
                                {
                                    li_con[nCon].gro1 = name;
                                }
                                else
                                {
                                    li_con[nCon].gro1 = name;
                                    li_con[nCon].gro2 = name + "_" + pp.ToString();
                                }

                                li_con[nCon].zoid = lastZoneId;
                                li_con[nCon].p0 = iz1;
                                li_con[nCon].p1 = iz2;
                                li_con[nCon].p2 = iz14;
                                li_con[nCon].p3 = iz6;
                                li_con[nCon].p4 = iz35;
                                li_con[nCon].p5 = iz5;
                                li_con[nCon].p6 = iz13;
                                li_con[nCon].p7 = iz25;
                                nCon = nCon + 1;
                            }
                        }

                    }

                }





                if (li_con[i].nam == "P5")
                {
                    z1 = false;
                    z4 = false;
                    z5 = false;
                    z6 = false;
                    z7 = false;
                    z8 = false;
                    for (int j = 0; j < nCor; j++)
                    {
                        if (li_con[i].p0 == li_cor[j].cid)
                        {
                            a1 = li_cor[j].cox;
                            a2 = li_cor[j].coy;
                            n1 = li_cor[j].coz;
                            iz2 = li_cor[j].cid;
                            z4 = true;
                        }
                        if (li_con[i].p1 == li_cor[j].cid)
                        {
                            a3 = li_cor[j].cox;
                            a4 = li_cor[j].coy;
                            n2 = li_cor[j].coz;
                            iz35 = li_cor[j].cid;
                            z5 = true;
                        }
                        if (li_con[i].p2 == li_cor[j].cid)
                        {
                            a5 = li_cor[j].cox;
                            a6 = li_cor[j].coy;
                            n3 = li_cor[j].coz;
                            iz1 = li_cor[j].cid;
                            z6 = true;
                        }
                        if (li_con[i].p3 == li_cor[j].cid)
                        {
                            a7 = li_cor[j].cox;
                            a8 = li_cor[j].coy;
                            n4 = li_cor[j].coz;
                            iz5 = li_cor[j].cid;
                            z7 = true;
                        }
                        if (li_con[i].p4 == li_cor[j].cid)
                        {
                            a9 = li_cor[j].cox;
                            a10 = li_cor[j].coy;
                            n5 = li_cor[j].coz;
                            iz14 = li_cor[j].cid;
                            z8 = true;
                        }
                        if (z4 == true)
                        {
                            if (z5 == true)
                            {
                                if (z6 == true)
                                {
                                    if (z7 == true)
                                    {
                                        if (z8 == true)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    for (int ji = 0; ji < nCon; ji++)
                    {
                        z3 = false;
                        if (li_con[ji].nam == "T4")
                        {
                            z2 = false;
                            if (li_con[ji].p2 == iz5 || li_con[ji].p2 == iz2)
                            {
                                if (li_con[ji].p3 == iz5 || li_con[ji].p3 == iz2)
                                {
                                    z2 = true;
                                }
                            }
                            if (li_con[ji].p1 == iz5 || li_con[ji].p1 == iz2)
                            {
                                if (li_con[ji].p3 == iz5 || li_con[ji].p3 == iz2)
                                {
                                    z2 = true;
                                }
                            }
                            if (li_con[ji].p1 == iz5 || li_con[ji].p1 == iz2)
                            {
                                if (li_con[ji].p2 == iz5 || li_con[ji].p2 == iz2)
                                {
                                    z2 = true;
                                }
                            }
                            if (ji == i)
                            {
                                z2 = false;
                            }
                            if (z2)
                            {
                                izm1 = ji;


                                z5 = false;
                                z6 = false;
                                z7 = false;

                                for (int k = 0; k < nCor; k++)
                                {
                                    if (li_con[ji].p1 == li_cor[k].cid)
                                    {

                                        a15 = li_cor[k].cox;
                                        a16 = li_cor[k].coy;
                                        n8 = li_cor[k].coz;
                                        iz17 = li_cor[k].cid;
                                        z5 = true;
                                    }
                                    if (li_con[ji].p2 == li_cor[k].cid)
                                    {
                                        a17 = li_cor[k].cox;
                                        a18 = li_cor[k].coy;
                                        n9 = li_cor[k].coz;
                                        iz18 = li_cor[k].cid;
                                        z6 = true;
                                    }
                                    if (li_con[ji].p3 == li_cor[k].cid)
                                    {
                                        a19 = li_cor[k].cox;
                                        a20 = li_cor[k].coy;
                                        n10 = li_cor[k].coz;
                                        iz19 = li_cor[k].cid;
                                        z7 = true;
                                    }
                                    if (z5 == true)
                                    {
                                        if (z6 == true)
                                        {
                                            if (z7 == true)
                                            {
                                                z3 = true;

                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (z3 == true)
                        {

                            break;
                        }
                    }


                    if (z3 == true)
                    {


                        if (iz17 == iz5 || iz17 == iz2)
                        {
                            if (iz19 == iz5 || iz19 == iz2)
                            {
                                iz6 = iz18;
                                aa1 = a17;
                                aa2 = a18;
                                aa3 = n9;
                            }
                        }
                        if (iz18 == iz5 || iz18 == iz2)
                        {

                            if (iz17 == iz5 || iz17 == iz2)
                            {
                                iz6 = iz19;
                                aa1 = a19;
                                aa2 = a20;
                                aa3 = n10;
                            }
                        }
                        if (iz18 == iz5 || iz18 == iz2)
                        {
                            if (iz19 == iz5 || iz19 == iz2)
                            {
                                iz6 = iz17;
                                aa1 = a15;
                                aa2 = a16;
                                aa3 = n8;
                            }
                        }




                        c1 = (a8 - a10) * (n3 - n5) - (a6 - a10) * (n4 - n5);
                        c2 = -1.0 * ((a7 - a9) * (n3 - n5) - (a5 - a9) * (n4 - n5));
                        c3 = (a7 - a9) * (a6 - a10) - (a5 - a9) * (a8 - a10);
                        c4 = -1.0 * (c1 * a9 + c2 * a10 + c3 * n5);

                        c5 = (a8 - a4) * (n1 - n2) - (a2 - a4) * (n4 - n2);
                        c6 = -1.0 * ((a7 - a3) * (n1 - n2) - (a1 - a3) * (n4 - n2));
                        c7 = (a7 - a3) * (a2 - a4) - (a1 - a3) * (a8 - a4);
                        c8 = -1.0 * (c5 * a3 + c6 * a4 + c7 * n2);

                        if (Math.Pow(Math.Pow(c1 * aa1 + c2 * aa2 + c3 * aa3 + c4, 2.0), 0.5) < 0.01 && Math.Pow(Math.Pow(c5 * aa1 + c6 * aa2 + c7 * aa3 + c8, 2.0), 0.5) < 0.01)
                        {
                            z2 = false;
                            if ((a3 - aa1) == 0.0)
                            {
                                if ((a7 - aa1) == 0.0 || (a1 - aa1) == 0.0)
                                {
                                    z2 = true;
                                }
                            }
                            else if (Math.Pow(Math.Pow(a8 - aa2 - (a4 - aa2) / (a3 - aa1) * (a7 - aa1), 2.0), 0.5) < 0.1)
                            {
                                z2 = true;
                            }
                            else if (Math.Pow(Math.Pow(a2 - aa2 - (a4 - aa2) / (a3 - aa1) * (a1 - aa1), 2.0), 0.5) < 0.1)
                            {
                                z2 = true;
                            }
                            if (z2 == false)
                            {
                                if (in_tria(a7, a8, aa1, aa2, a1, a2, a3, a4) == true)
                                {
                                    z2 = true;
                                }
                            }
                            if (z2 == false)
                            {
                                if (in_tria(a1, a2, aa1, aa2, a7, a8, a3, a4) == true)
                                {
                                    z2 = true;
                                }
                            }
                            if (z2 == false)
                            {
                                z1 = true;
                                lastZoneId++;
                                li_con[i].nam = "null";
                                li_con[izm1].nam = "null";

                                li_con[nCon] = new conect();
                                li_con[nCon].nam = "W6";
                                if (gr_bo == false)
                                {
                                    li_con[nCon].gro1 = name;
                                }
                                else
                                {
                                    li_con[nCon].gro1 = name;
                                    li_con[nCon].gro2 = name + "_" + pp.ToString();
                                }

                                li_con[nCon].zoid = lastZoneId;
                                li_con[nCon].p0 = iz1;
                                li_con[nCon].p1 = iz2;
                                li_con[nCon].p2 = iz14;
                                li_con[nCon].p3 = iz6;
                                li_con[nCon].p4 = iz35;
                                li_con[nCon].p5 = iz5;

                                nCon = nCon + 1;
                            }


                        }


                    }

                }
                if (!z1 && li_con[i].nam == "P5")
                {

                    iz6 = iz5;
                    for (int ji = 0; ji < nCon; ji++)
                    {
                        z3 = false;
                        if (li_con[ji].nam == "T4")
                        {
                            z2 = false;

                            if (li_con[ji].p2 == iz6 || li_con[ji].p2 == iz35)
                            {
                                if (li_con[ji].p3 == iz6 || li_con[ji].p3 == iz35)
                                {
                                    z2 = true;
                                }
                            }
                            if (li_con[ji].p1 == iz6 || li_con[ji].p1 == iz35)
                            {
                                if (li_con[ji].p3 == iz6 || li_con[ji].p3 == iz35)
                                {
                                    z2 = true;
                                }
                            }
                            if (li_con[ji].p1 == iz6 || li_con[ji].p1 == iz35)
                            {
                                if (li_con[ji].p2 == iz6 || li_con[ji].p2 == iz35)
                                {
                                    z2 = true;
                                }
                            }
                            if (ji == i)
                            {
                                z2 = false;
                            }
                            if (z2)
                            {
                                izm1 = ji;


                                z5 = false;
                                z6 = false;
                                z7 = false;

                                for (int k = 0; k < nCor; k++)
                                {
                                    if (li_con[ji].p1 == li_cor[k].cid)
                                    {
                                        a15 = li_cor[k].cox;
                                        a16 = li_cor[k].coy;
                                        n8 = li_cor[k].coz;
                                        iz17 = li_cor[k].cid;
                                        z5 = true;

                                    }
                                    if (li_con[ji].p2 == li_cor[k].cid)
                                    {
                                        a17 = li_cor[k].cox;
                                        a18 = li_cor[k].coy;
                                        n9 = li_cor[k].coz;
                                        iz18 = li_cor[k].cid;
                                        z6 = true;
                                    }
                                    if (li_con[ji].p3 == li_cor[k].cid)
                                    {
                                        a19 = li_cor[k].cox;
                                        a20 = li_cor[k].coy;
                                        n10 = li_cor[k].coz;
                                        iz19 = li_cor[k].cid;
                                        z7 = true;
                                    }
                                    if (z5 == true)
                                    {
                                        if (z6 == true)
                                        {
                                            if (z7 == true)
                                            {
                                                z3 = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (z3 == true)
                        {

                            break;
                        }
                    }


                    if (z3 == true)
                    {


                        if (iz17 == iz6 || iz17 == iz35)
                        {
                            if (iz19 == iz6 || iz19 == iz35)
                            {
                                iz5 = iz18;
                                aa1 = a17;
                                aa2 = a18;
                                aa3 = n9;
                            }
                        }
                        if (iz18 == iz6 || iz18 == iz35)
                        {

                            if (iz17 == iz6 || iz17 == iz35)
                            {
                                iz5 = iz19;
                                aa1 = a19;
                                aa2 = a20;
                                aa3 = n10;
                            }
                        }
                        if (iz18 == iz6 || iz18 == iz35)
                        {
                            if (iz19 == iz6 || iz19 == iz35)
                            {
                                iz5 = iz17;
                                aa1 = a15;
                                aa2 = a16;
                                aa3 = n8;
                            }
                        }




                        c1 = (a8 - a10) * (n3 - n5) - (a6 - a10) * (n4 - n5);
                        c2 = -1.0 * ((a7 - a9) * (n3 - n5) - (a5 - a9) * (n4 - n5));
                        c3 = (a7 - a9) * (a6 - a10) - (a5 - a9) * (a8 - a10);
                        c4 = -1.0 * (c1 * a9 + c2 * a10 + c3 * n5);

                        c5 = (a8 - a4) * (n1 - n2) - (a2 - a4) * (n4 - n2);
                        c6 = -1.0 * ((a7 - a3) * (n1 - n2) - (a1 - a3) * (n4 - n2));
                        c7 = (a7 - a3) * (a2 - a4) - (a1 - a3) * (a8 - a4);
                        c8 = -1.0 * (c5 * a3 + c6 * a4 + c7 * n2);
                        if (Math.Pow(Math.Pow(c1 * aa1 + c2 * aa2 + c3 * aa3 + c4, 2.0), 0.5) < 0.01 && Math.Pow(Math.Pow(c5 * aa1 + c6 * aa2 + c7 * aa3 + c8, 2.0), 0.5) < 0.01)
                        {
                            z2 = false;
                            if ((a1 - aa1) == 0.0)
                            {
                                if ((a7 - aa1) == 0.0 || (a3 - aa1) == 0.0)
                                {
                                    z2 = true;
                                }
                            }
                            else if (Math.Pow(Math.Pow(a8 - aa2 - (a2 - aa2) / (a1 - aa1) * (a7 - aa1), 2.0), 0.5) < 0.1)
                            {
                                z2 = true;
                            }
                            else if (Math.Pow(Math.Pow(a4 - aa2 - (a2 - aa2) / (a1 - aa1) * (a3 - aa1), 2.0), 0.5) < 0.1)
                            {
                                z2 = true;
                            }
                            if (z2 == false)
                            {
                                if (in_tria(a7, a8, aa1, aa2, a3, a4, a1, a2) == true)
                                {
                                    z2 = true;
                                }
                            }
                            if (z2 == false)
                            {
                                if (in_tria(a3, a4, aa1, aa2, a1, a2, a7, a8) == true)
                                {
                                    z2 = true;
                                }
                            }
                            if (z2 == false)
                            {
                                lastZoneId++;
                                li_con[i].nam = "null";
                                li_con[izm1].nam = "null";

                                li_con[nCon] = new conect();
                                li_con[nCon].nam = "W6";
                                if (gr_bo == false)
                                {
                                    li_con[nCon].gro1 = name;
                                }
                                else
                                {
                                    li_con[nCon].gro1 = name;
                                    li_con[nCon].gro2 = name + "_" + pp.ToString();
                                }

                                li_con[nCon].zoid = lastZoneId;
                                li_con[nCon].p0 = iz1;
                                li_con[nCon].p1 = iz2;
                                li_con[nCon].p2 = iz14;
                                li_con[nCon].p3 = iz6;
                                li_con[nCon].p4 = iz35;
                                li_con[nCon].p5 = iz5;

                                nCon = nCon + 1;
                            }


                        }


                    }

                }

            }

        }

        public bool in_tria(double x0, double y0, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            double a, b, c, d, f;
            double s = 0, g;
            a = x1 - x0;
            b = y1 - y0;
            c = x2 - x0;
            d = y2 - y0;
            g = a * d - c * b;
            f = 1.0;
            if (g < 0.0)
            {
                f = -1.0;
            }
            if (a != 0.0 || b != 0.0)
            {
                if (c != 0.0 || d != 0.0)
                {
                    s = s + f * Math.Acos((a * c + b * d) / (Math.Pow(Math.Pow(a, 2.0) + Math.Pow(b, 2.0), 0.5) * Math.Pow(Math.Pow(c, 2.0) + Math.Pow(d, 2.0), 0.5)));
                }
            }
            a = x2 - x0;
            b = y2 - y0;
            c = x3 - x0;
            d = y3 - y0;
            g = a * d - c * b;
            f = 1.0;
            if (g < 0.0)
            {
                f = -1.0;
            }
            if (a != 0.0 || b != 0.0)
            {
                if (c != 0.0 || d != 0.0)
                {
                    s = s + f* Math.Acos((a * c + b * d) / (Math.Pow(Math.Pow(a, 2.0) + Math.Pow(b, 2.0), 0.5) * Math.Pow(Math.Pow(c, 2.0) + Math.Pow(d, 2.0), 0.5)));
                }
            }
            a = x3 - x0;
            b = y3 - y0;
            c = x1 - x0;
            d = y1 - y0;
            g = a * d - c * b;
            f = 1.0;
            if (g < 0.0)
            {
                f = -1.0;
            }
            if (a != 0.0 || b != 0.0)
            {
                if (c != 0.0 || d != 0.0)
                {
                    s = s + f * Math.Acos((a * c + b * d) / (Math.Pow(Math.Pow(a, 2.0) + Math.Pow(b, 2.0), 0.5) * Math.Pow(Math.Pow(c, 2.0) + Math.Pow(d, 2.0), 0.5)));
                }
            }
            bool r;
            if (Math.Pow(Math.Pow(s, 2.0), 0.5) > 0.1){ r=true;}else{r=false;}
                                   
            return r;
        }


        public void gen_flat_mesh(string name1, double dex, double ang)
        {
            double xmax = -1.0E11, xmin = 1.0E11, ymax = -1.0E11, ymin = 1.0E11, zmax = 0;
            double x, y, dy;
            int  xt, yt;
            string[] lines = System.IO.File.ReadAllLines(name1 + ".txt");
            zmax = System.Convert.ToDouble(lines[lines.Length - 1].Split(' ')[2]);

            foreach (string line in lines)
            {
                x = System.Convert.ToDouble(line.Split(' ')[0]);
                y = System.Convert.ToDouble(line.Split(' ')[1]);
                if (x < xmin) { xmin = x; }
                if (x > xmax) { xmax = x; }
                if (y < ymin) { ymin = y; }
                if (y > ymax) { ymax = y; }
            }
            xt = (int)((xmax - xmin) / dex);
            dy = Math.Tan(ang / 180.0 * 3.14159) * dex;
            yt = (int)((ymax - ymin) / dy * 100.0) / 100;
            Console.WriteLine("Generating mesh...");
            using (StreamWriter writer = File.CreateText(name1 + "_mesh.gmm"))
            {
                for (int i = 0; i < xt; i++)
                {
                    for (int j = 0; j < yt; j++)
                    {
                        if (i % 2 == 0)
                        {
                            if (j % 2 == 0)
                            {
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                            }
                            else
                            {

                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                            }
                        }
                        else
                        {
                            if (j % 2 == 0)
                            {
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                            }
                            else
                            {
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round(j * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                                x = Math.Round((i + 1) * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());
                                x = Math.Round(i * dex + xmin, 3);
                                y = Math.Round((j + 1) * dy + ymin, 3);
                                writer.WriteLine(x.ToString() + " " + y.ToString() + " " + zmax.ToString());

                            }
                        }

                    }
                }
            }
        }
    }
}
