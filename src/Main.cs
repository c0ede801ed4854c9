using System;



namespace GM_330
{
    partial class Program
    {
        public bool cond = false;
        public int cont5, cont6, zonu, puid_2, nu_h;

        static void Main(string[] args)
        {

            string argument, mesh, spline, new_spl, output, output_2, input1, input2, input3, edge_check, cond_2;
            string[] zona = new string[17];

            double base_in, side_in, B1, B2, Z, Z1, Z2, Z3, Z4, Z5, slope1, slope2, area, min, max, seg_max, width,
                length, slope, ratio, ratio_min, ratio_max, min_a, length_max, min_l, min_r, ratio_out, Z_Up, Z_Do, Z_Up_2, Z_Do_2, bm_out;

            int n_coor, i, j, cont3, cont4, chor_change, n2, volcat, nu_h, puid_2;

            Program core1 = new Program();

            coor[] bord = new coor[22];

            coor_er[] bord_3d = new coor_er[22];

            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

            argument = args[0];


            // Generem una malla inicial

            if (argument == "1")
            {

                if (args.Length != 4)
                {

                    Console.WriteLine("Wrong number of input parameters...");

                    Console.WriteLine("Press return...");

                    Console.ReadKey();

                }
                else
                {

                    mesh = args[1];
                    mesh = core1.Add_Spa(mesh);

                    base_in = Convert.ToDouble(args[2]);
                    side_in = Convert.ToDouble(args[3]);

                    core1.gen_flat_mesh(mesh, base_in, side_in);
                }

            }




            // Interpolar Z en un altre fitxer amb tota la informacio referent a la malla (nodes, elements, coordenades)

            if (argument == "2")
            {

                if (args.Length != 8)
                {

                    Console.WriteLine("Wrong number of input parameters...");

                    Console.WriteLine("Press return...");

                    Console.ReadKey();

                }
                else
                {


                    mesh = args[1];
                    mesh = core1.Add_Spa(mesh);

                    spline = args[2];
                    spline = core1.Add_Spa(spline);

                    B1 = Convert.ToDouble(args[3]);

                    B2 = Convert.ToDouble(args[4]);

                    output = args[5];

                    input1 = args[6];

                    input2 = args[7];



                    core1.interpola_z_v3(mesh, spline, B1, B2, output, input1, input2);
                }

            }



            if (argument == "3")
            {

                // Meshing inputs: spa, spl, input, output, fac_r, teta, rug, cli, shock, base, side, rug_d, input_f, output_f, cond, unif

                if (args.Length != 18)
                {

                    Console.WriteLine("Wrong number of input parameters...");

                    Console.WriteLine("Press return...");

                    Console.ReadKey();

                }
                else
                {

                    mesh = args[1];
                    mesh = core1.Add_Spa(mesh);

                    spline = args[2];
                    spline = core1.Add_Spa(spline);


                    input1 = args[3];
                    output = args[4];
                    output = core1.Add_Spa(output);



                    B1 = Convert.ToDouble(args[5]);
                    B2 = Convert.ToDouble(args[6]);
                    Z1 = Convert.ToDouble(args[7]);
                    input2 = args[8];
                    input3 = args[9];

                    
                    Z2 = Convert.ToDouble(args[10]);
                    Z3 = Convert.ToDouble(args[11]);
                    Z4 = Convert.ToDouble(args[12]);
                    volcat = Convert.ToInt32(args[16]);
                    Z5 = Convert.ToDouble(args[17]);


                    edge_check = args[13];
                    output_2 = args[14];
                    cond_2 = args[15];


                    
                    core1.meshing_v3_par_p2 (mesh, spline, input1, output, B1, B2, Z1, input2, input3, Z2, Z3, Z4, edge_check, output_2, cond_2, volcat, Z5);

            
                }

            }

            if (argument == "4")
            {

                if (args.Length != 11 && args.Length != 13 && args.Length != 15)
                {

                    Console.WriteLine("Wrong number of input parameters...");

                    Console.WriteLine("Press return...");

                    Console.ReadKey();
                }
                else
                {
                    if (args.Length == 11)
                    {
                        mesh = args[1];
                        mesh = core1.Add_Spa(mesh);


                        base_in = Convert.ToDouble(args[2]);
                        side_in = Convert.ToDouble(args[3]);

                        slope1 = Convert.ToDouble(args[4]);
                        slope2 = Convert.ToDouble(args[5]);

                        ratio_min = Convert.ToDouble(args[6]);
                        ratio_max = Convert.ToDouble(args[7]);

                        min_a = Convert.ToDouble(args[8]);
                        min_l = Convert.ToDouble(args[9]);

                        core1.dam(mesh, base_in, side_in, slope1, slope2, ratio_min, ratio_max, min_a, min_l, 0, 0, 0, 0, 0, args[10]);


                    }

                    if (args.Length == 13)
                    {
                        mesh = args[1];
                        mesh = core1.Add_Spa(mesh);


                        base_in = Convert.ToDouble(args[2]);
                        side_in = Convert.ToDouble(args[3]);

                        slope1 = Convert.ToDouble(args[4]);
                        slope2 = Convert.ToDouble(args[5]);

                        ratio_min = Convert.ToDouble(args[6]);
                        ratio_max = Convert.ToDouble(args[7]);

                        min_a = Convert.ToDouble(args[8]);
                        min_l = Convert.ToDouble(args[9]);

                        Z_Up = Convert.ToDouble(args[10]);

                        Z_Do = Convert.ToDouble(args[11]);

                        core1.dam(mesh, base_in, side_in, slope1, slope2, ratio_min, ratio_max, min_a, min_l, Z_Up, Z_Do, 0, 0, 1, args[12]);


                    }
                    if (args.Length == 15)
                    {
                        mesh = args[1];
                        mesh = core1.Add_Spa(mesh);


                        base_in = Convert.ToDouble(args[2]);
                        side_in = Convert.ToDouble(args[3]);

                        slope1 = Convert.ToDouble(args[4]);
                        slope2 = Convert.ToDouble(args[5]);

                        ratio_min = Convert.ToDouble(args[6]);
                        ratio_max = Convert.ToDouble(args[7]);

                        min_a = Convert.ToDouble(args[8]);
                        min_l = Convert.ToDouble(args[9]);

                        Z_Up = Convert.ToDouble(args[10]);

                        Z_Do = Convert.ToDouble(args[11]);


                        Z_Up_2 = Convert.ToDouble(args[12]);

                        Z_Do_2 = Convert.ToDouble(args[13]);

                        core1.dam(mesh, base_in, side_in, slope1, slope2, ratio_min, ratio_max, min_a, min_l, Z_Up, Z_Do, Z_Up_2, Z_Do_2, 2, args[14]);


                    }
                }
            }


            if (argument == "5")
            {

                if (args.Length != 9)
                {

                    Console.WriteLine("Wrong number of input parameters...");

                    Console.WriteLine("Press return...");

                    Console.ReadKey();

                }
                else
                {

                    mesh = args[1];
                    mesh = core1.Add_Spa(mesh);

                    length = Convert.ToDouble(args[2]);
                    width = Convert.ToDouble(args[3]);

                    slope1 = Convert.ToDouble(args[4]);
                    slope2 = Convert.ToDouble(args[5]);

                    min = Convert.ToDouble(args[6]);
                    seg_max = Convert.ToDouble(args[7]);

                    core1.cir_exc_v2(mesh, length, width, slope1, slope2, min, seg_max, args[8]);


                }

            }


            if (argument == "6")
            {

                if (args.Length < 11)
                {

                    Console.WriteLine("Wrong number of input parameters...");

                    Console.WriteLine("Press return...");

                    Console.ReadKey();

                }
                else
                {

                    mesh = args[1];
                    mesh = core1.Add_Spa(mesh);

                    n_coor = Convert.ToInt32(args[2]);

                    cont3 = 3;

                    for (i = 0; i < n_coor; i++)
                    {

                        bord[i] = new coor();

                        bord[i].cox = Convert.ToDouble(args[cont3]);
                        cont3++;
                        bord[i].coy = Convert.ToDouble(args[cont3]);
                        cont3++;
                    }

                    bord[n_coor] = new coor();

                    bord[n_coor].cox = bord[0].cox;
                    bord[n_coor].coy = bord[0].coy;

                    seg_max = Convert.ToDouble(args[cont3]);
                    cont3++;


                    core1.mse_v3(mesh, bord, seg_max, n_coor, args[cont3]);


                }

            }

            if (argument == "7")
            {

                if (args.Length < 17)
                {

                    Console.WriteLine("Wrong number of input parameters...");

                    Console.WriteLine("Press return...");

                    Console.ReadKey();

                }
                else
                {
                    mesh = args[2];
                    mesh = core1.Add_Spa(mesh);


                    n_coor = Convert.ToInt32(args[3]);

                    cont3 = 4;

                    for (i = 0; i < n_coor; i++)
                    {

                        bord_3d[i] = new coor_er();

                        bord_3d[i].cox = Convert.ToDouble(args[cont3]);
                        cont3++;
                        bord_3d[i].coy = Convert.ToDouble(args[cont3]);
                        cont3++;
                        bord_3d[i].coz = Convert.ToDouble(args[cont3]);
                        cont3++;
                    }

                    bord_3d[n_coor] = new coor_er();

                    bord_3d[n_coor].cox = bord_3d[0].cox;
                    bord_3d[n_coor].coy = bord_3d[0].coy;
                    bord_3d[n_coor].coz = bord_3d[0].coz;

                    bord_3d[n_coor + 1] = new coor_er();

                    bord_3d[n_coor + 1].cox = bord_3d[1].cox;
                    bord_3d[n_coor + 1].coy = bord_3d[1].coy;
                    bord_3d[n_coor + 1].coz = bord_3d[1].coz;

                    seg_max = Convert.ToDouble(args[cont3]);
                    cont3++;

                    length = Convert.ToDouble(args[cont3]);
                    cont3++;
                    width = Convert.ToDouble(args[cont3]);
                    cont3++;
                    area = Convert.ToDouble(args[cont3]);
                    cont3++;

                    slope1 = Convert.ToDouble(args[cont3]);
                    cont3++;
                    slope2 = Convert.ToDouble(args[cont3]);
                    cont3++;

                    min_a = Convert.ToDouble(args[cont3]);
                    cont3++;

                    zona[16] = args[cont3];
                    cont3++;

                    edge_check = args[cont3];
                    cont3++;

                    cond_2 = args[cont3];
                    cont3++;

                    if (cond_2 == "true")
                    {
                        input1 = args[cont3];
                        cont3++;

                        for (i = 1; i < n_coor; i++)
                        {
                            zona[i] = args[cont3];

                            cont3++;
                        }

                        zona[n_coor] = input1;

                    }

                    core1.exc_rell_v2(mesh, bord_3d, seg_max, length, args[1], width, area, slope1, slope2, min_a, zona[16], n_coor, edge_check, cond_2, zona);


                }
            }







            if (argument == "9")
            {
                if (args.Length < 19)
                {

                    Console.WriteLine("Wrong number of input parameters...");

                    Console.WriteLine("Press return...");

                    Console.ReadKey();

                }
                else
                {

                    mesh = args[1];
                    mesh = core1.Add_Spa(mesh);

                    spline = args[2];
                    spline = core1.Add_Spa(spline);

                    new_spl = args[3];
                    output = args[4];

                    n_coor = Convert.ToInt32(args[5]); // numero de vertices a analizar

                    Z = Convert.ToDouble(args[6]);
                    max = Convert.ToDouble(args[9]);
                    seg_max = Convert.ToDouble(args[12]);
                    chor_change = Convert.ToInt32(args[13]);


                    cont3 = 14;

                    for (i = 0; i < n_coor; i++)
                    {

                        bord[i] = new coor();

                        bord[i].cox = Convert.ToDouble(args[cont3]);
                        cont3++;
                        bord[i].coy = Convert.ToDouble(args[cont3]);
                        cont3++;
                    }

                    bord[n_coor] = new coor();

                    bord[n_coor].cox = bord[0].cox;
                    bord[n_coor].coy = bord[0].coy;


                    core1.finer_mesh_v3(mesh, spline, new_spl, output, bord, n_coor, Z, args[7], args[8], max, args[10], args[11], seg_max, chor_change);

                }



            }



            if (argument == "10")
            {

                if (args.Length != 3)
                {

                    Console.WriteLine("Wrong number of input parameters...");

                    Console.WriteLine("Press return...");

                    Console.ReadKey();
                }
                else
                {

                    mesh = args[1];
                    mesh = core1.Add_Spa(mesh);

                    output = args[2];
                    output = core1.Add_Spa(output);

                    core1.gid_to_gm(mesh, output);
                }
            }

            if (argument == "11")
            {

                if (args.Length != 3)
                {

                    Console.WriteLine("Wrong number of input parameters...");

                    Console.WriteLine("Press return...");

                    Console.ReadKey();
                }
                else
                {

                    mesh = args[1];
                    mesh=core1.Add_Spa(mesh);

                    output = args[2];
                    output=core1.Add_Spa(output);

                    core1.gm_to_CAD(mesh, output);
                }
            }

            if (argument == "12")
            {

                if (args.Length != 3)
                {

                    Console.WriteLine("Wrong number of input parameters...");

                    Console.WriteLine("Press return...");

                    Console.ReadKey();
                }
                else
                {

                    mesh = args[1];
                    mesh=core1.Add_Spa(mesh);
                    bm_out = Convert.ToDouble(args[2]);

                    core1.clean_coor(mesh, bm_out);
                }
            }
            if (argument == "13") //Add_inter
            {

                if (args.Length < 12)
                {

                    Console.WriteLine("Wrong number of input parameters...");

                    Console.WriteLine("Press return...");

                    Console.ReadKey();
                }
                else
                {

                    mesh = args[1];
                    mesh=core1.Add_Spa(mesh);
                    n_coor = Convert.ToInt32(args[2]);

                    cont3 = 3;

                    for (i = 0; i < n_coor; i++)
                    {

                        bord[i] = new coor();

                        bord[i].cox = Convert.ToDouble(args[cont3]);
                        cont3++;
                        bord[i].coy = Convert.ToDouble(args[cont3]);
                        cont3++;
                    }


                    bord[n_coor] = new coor();

                    bord[n_coor].cox = bord[0].cox;
                    bord[n_coor].coy = bord[0].coy;

                    nu_h = Convert.ToInt32(args[cont3]);
                    cont3++;
                    puid_2 = Convert.ToInt32(args[cont3]);
                    cont3++;

                    core1.add_inter(mesh, bord, n_coor, nu_h, puid_2, args[cont3]);

                }
            }
            if (argument == "14")
            {
                if (args.Length < 16)
                {

                    Console.WriteLine("Wrong number of input parameters...");

                    Console.WriteLine("Press return...");

                    Console.ReadKey();
                }
                else
                {
                    mesh = args[1];
                    mesh=core1.Add_Spa(mesh);
                    output=args[2];
                    output=core1.Add_Spa(output);
                    spline = args[3];
                    n_coor = Convert.ToInt32(args[4]);

                    Z = Convert.ToDouble(args[7]);
                    n2 = Convert.ToInt32(args[8]);
                    max = Convert.ToDouble(args[9]);

                    input1 = args[10];

                    cont3 = 11;

                    for (i = 0; i < n_coor; i++)
                    {

                        bord[i] = new coor();

                        bord[i].cox = Convert.ToDouble(args[cont3]);
                        cont3++;
                        bord[i].coy = Convert.ToDouble(args[cont3]);
                        cont3++;
                    }

                    bord[n_coor] = new coor();

                    bord[n_coor].cox = bord[0].cox;
                    bord[n_coor].coy = bord[0].coy;

                    core1.hor_finer_mesh(mesh, output, spline, bord, n_coor, args[5], args[6], Z, n2, max, input1);

                }
            }

        }

        public string Add_Spa(string st)
        {
            string st_2 = st;

            for (int i = 0; i < st_2.Length; i++)
            {
                if (Convert.ToChar(st_2[i]) == 169)
                {
                    st_2 = st_2.Substring(0, i) + " " + st_2.Substring(i + 1, st_2.Length - i - 1);
                }
            }

            return st_2;
        }


    }


}
