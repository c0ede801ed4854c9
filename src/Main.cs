/*
 * Acts as a command-line front end. The first argument picks one operation, code "1" to "14" with
 * no "8". Each branch checks the argument count for its code, converts the remaining arguments to
 * strings, doubles or ints, and calls one processing method on a single Program instance, core1.
 * Path-like arguments usually pass through Add_Spa first, which turns each character with code 169
 * into a space. The culture is set before any parsing so that numbers are read the same way on
 * every machine. When the count is wrong, the branch prints a message and waits for a key without
 * calling anything.
 */
using System;



namespace GM_330
{
    partial class Program
    {
        /// <summary>
        /// Instance state lives on core1, the one Program object Main creates, because Main itself
        /// is static and cannot reach these fields directly.
        /// </summary>
        public bool cond = false;
        public int nCor, nCon, lastZoneId, lastGridId, nLayers;

        static void Main(string[] args)
        {

            string argument, mesh, points, output, interp, cap, bottom, top, group, layer_groups, merge, fix_file, slot1, slot2, snap, smooth, first_flag, dir, name, split, attach;
            // Layout used only by code 7: index 16 holds a single standalone flag, and indices 1
            // to n_coor hold per-vertex flags when smoothing is on. Index 0 is never written.
            string[] flags = new string[17];

            double dx, angle, offset, max_elev, hei, h_max1, h_max2, zmin, zmax, fix, ratio, crest_elev, crest_width, up_slope, down_slope, x1, y1, x2, y2, x3, y3, x4, y4,
                cx, cy, bottom_elev, radius, depth, slope, elev, overdig, a, b, c, d, cut, tolerance;

            int n_coor, i, pos, flac_version, interface_id;

            Program core1 = new Program();

            // Holds a closed 2D polygon: n_coor vertices plus a copy of the first vertex at index
            // n_coor. With 22 slots, n_coor can be at most 21.
            coor[] bord = new coor[22];

            // Holds a 3D polygon for code 7 with two wrap-around copies after the n_coor real
            // vertices. With 22 slots, n_coor can be at most 20.
            coor_er[] bord_3d = new coor_er[22];

            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

            // With no arguments there is no operation code to read, so the program waits for a key
            // and exits early.
            if (args.Length == 0)
            {
                Console.WriteLine("Wrong number of input parameters...");
                Console.WriteLine("Press return...");
                Console.ReadKey();
                return;
            }

            // The code is matched as an exact string, so "01" or an unknown code matches no branch
            // and the program ends silently. The branches are separate ifs, but each compares
            // against a different value, so at most one runs.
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

                    dx = Convert.ToDouble(args[2]);
                    angle = Convert.ToDouble(args[3]);

                    core1.gen_flat_mesh(mesh, dx, angle);
                }

            }




            // Interpolar Z en un altre fitxer amb tota la informacio referent a la malla (nodes, elements, coordenades)

            if (argument == "2")
            {

                // Expects exactly 8 arguments. Only mesh and points pass through Add_Spa. Output,
                // interp and cap are handed on unchanged.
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

                    points = args[2];
                    points = core1.Add_Spa(points);

                    offset = Convert.ToDouble(args[3]);

                    max_elev = Convert.ToDouble(args[4]);

                    output = args[5];

                    interp = args[6];

                    cap = args[7];



                    core1.interpola_z_v3(mesh, points, offset, max_elev, output, interp, cap);
                }

            }



            if (argument == "3")
            {

                // Expects exactly 18 arguments. The indices are not read in order: args[16] is the
                // integer version and args[17] is the ratio, both read before args[13] to
                // args[15], which are passed through as raw strings.
                if (args.Length != 18)
                {

                    Console.WriteLine("Wrong number of input parameters...");

                    Console.WriteLine("Press return...");

                    Console.ReadKey();

                }
                else
                {

                    bottom = args[1];
                    bottom = core1.Add_Spa(bottom);

                    top = args[2];
                    top = core1.Add_Spa(top);


                    group = args[3];
                    output = args[4];
                    output = core1.Add_Spa(output);



                    hei = Convert.ToDouble(args[5]);
                    h_max1 = Convert.ToDouble(args[6]);
                    h_max2 = Convert.ToDouble(args[7]);
                    layer_groups = args[8];
                    merge = args[9];

                    
                    zmin = Convert.ToDouble(args[10]);
                    zmax = Convert.ToDouble(args[11]);
                    fix = Convert.ToDouble(args[12]);
                    flac_version = Convert.ToInt32(args[16]);
                    ratio = Convert.ToDouble(args[17]);


                    fix_file = args[13];
                    slot1 = args[14];
                    slot2 = args[15];


                    
                    core1.meshing_v3_par_p2 (bottom, top, group, output, hei, h_max1, h_max2, layer_groups, merge, zmin, zmax, fix, fix_file, slot1, slot2, flac_version, ratio);

            
                }

            }

            if (argument == "4")
            {

                // The count selects the dam variant. With 11 arguments there are two points, with
                // 13 there are three, and with 15 there are four. The last argument is always
                // passed through as a string.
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


                        crest_elev = Convert.ToDouble(args[2]);
                        crest_width = Convert.ToDouble(args[3]);

                        up_slope = Convert.ToDouble(args[4]);
                        down_slope = Convert.ToDouble(args[5]);

                        x1 = Convert.ToDouble(args[6]);
                        y1 = Convert.ToDouble(args[7]);

                        x2 = Convert.ToDouble(args[8]);
                        y2 = Convert.ToDouble(args[9]);

                        // With two points, the unused third and fourth coordinates are sent as 0
                        // and the mode value is 0. The 13- and 15-argument forms send modes 1 and
                        // 2.
                        core1.dam(mesh, crest_elev, crest_width, up_slope, down_slope, x1, y1, x2, y2, 0, 0, 0, 0, 0, args[10]);


                    }

                    if (args.Length == 13)
                    {
                        mesh = args[1];
                        mesh = core1.Add_Spa(mesh);


                        crest_elev = Convert.ToDouble(args[2]);
                        crest_width = Convert.ToDouble(args[3]);

                        up_slope = Convert.ToDouble(args[4]);
                        down_slope = Convert.ToDouble(args[5]);

                        x1 = Convert.ToDouble(args[6]);
                        y1 = Convert.ToDouble(args[7]);

                        x2 = Convert.ToDouble(args[8]);
                        y2 = Convert.ToDouble(args[9]);

                        x3 = Convert.ToDouble(args[10]);

                        y3 = Convert.ToDouble(args[11]);

                        core1.dam(mesh, crest_elev, crest_width, up_slope, down_slope, x1, y1, x2, y2, x3, y3, 0, 0, 1, args[12]);


                    }
                    if (args.Length == 15)
                    {
                        mesh = args[1];
                        mesh = core1.Add_Spa(mesh);


                        crest_elev = Convert.ToDouble(args[2]);
                        crest_width = Convert.ToDouble(args[3]);

                        up_slope = Convert.ToDouble(args[4]);
                        down_slope = Convert.ToDouble(args[5]);

                        x1 = Convert.ToDouble(args[6]);
                        y1 = Convert.ToDouble(args[7]);

                        x2 = Convert.ToDouble(args[8]);
                        y2 = Convert.ToDouble(args[9]);

                        x3 = Convert.ToDouble(args[10]);

                        y3 = Convert.ToDouble(args[11]);


                        x4 = Convert.ToDouble(args[12]);

                        y4 = Convert.ToDouble(args[13]);

                        core1.dam(mesh, crest_elev, crest_width, up_slope, down_slope, x1, y1, x2, y2, x3, y3, x4, y4, 2, args[14]);


                    }
                }
            }


            if (argument == "5")
            {

                // Expects exactly 9 arguments: mesh, centre x and y, bottom elevation, radius,
                // depth, slope, and a final string passed through unchanged.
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

                    cx = Convert.ToDouble(args[2]);
                    cy = Convert.ToDouble(args[3]);

                    bottom_elev = Convert.ToDouble(args[4]);
                    radius = Convert.ToDouble(args[5]);

                    depth = Convert.ToDouble(args[6]);
                    slope = Convert.ToDouble(args[7]);

                    core1.cir_exc_v2(mesh, cx, cy, bottom_elev, radius, depth, slope, args[8]);


                }

            }


            if (argument == "6")
            {

                // A full call has 2*n_coor + 5 arguments: mesh, n_coor, the x/y pairs, the
                // elevation and a final string. The check only sets a lower bound of 11, which is
                // 3 vertices. If n_coor asks for more values than were given, indexing args
                // throws, and any extra arguments are ignored.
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

                    pos = 3;

                    for (i = 0; i < n_coor; i++)
                    {

                        bord[i] = new coor();

                        bord[i].cox = Convert.ToDouble(args[pos]);
                        pos++;
                        bord[i].coy = Convert.ToDouble(args[pos]);
                        pos++;
                    }

                    // Closes the polygon by repeating vertex 0. bord then has n_coor+1 valid
                    // entries, and entry n_coor equals entry 0.
                    bord[n_coor] = new coor();

                    bord[n_coor].cox = bord[0].cox;
                    bord[n_coor].coy = bord[0].coy;

                    elev = Convert.ToDouble(args[pos]);
                    pos++;


                    core1.mse_v3(mesh, bord, elev, n_coor, args[pos]);


                }

            }

            if (argument == "7")
            {

                // In this code args[1] is not the mesh. It goes through unchanged as the fourth
                // argument of exc_rell_v2, and the mesh is args[2]. A full call has 3*n_coor + 14
                // arguments, plus n_coor more when smoothing is "true". The minimum of 17 matches
                // n_coor = 1.
                if (args.Length < 17)
                {

                    Console.WriteLine("Wrong number of input parameters...");

                    Console.WriteLine("Press return...");

                    Console.ReadKey();

                }
                else
                {
                    // Every index below is one higher than in the 2D codes because args[1] is
                    // taken by the extra string.
                    mesh = args[2];
                    mesh = core1.Add_Spa(mesh);


                    n_coor = Convert.ToInt32(args[3]);

                    pos = 4;

                    for (i = 0; i < n_coor; i++)
                    {

                        bord_3d[i] = new coor_er();

                        bord_3d[i].cox = Convert.ToDouble(args[pos]);
                        pos++;
                        bord_3d[i].coy = Convert.ToDouble(args[pos]);
                        pos++;
                        bord_3d[i].coz = Convert.ToDouble(args[pos]);
                        pos++;
                    }

                    bord_3d[n_coor] = new coor_er();

                    bord_3d[n_coor].cox = bord_3d[0].cox;
                    bord_3d[n_coor].coy = bord_3d[0].coy;
                    bord_3d[n_coor].coz = bord_3d[0].coz;

                    // Adds two wrap-around vertices: index n_coor repeats vertex 0 and index
                    // n_coor+1 repeats vertex 1. Code reading bord_3d can therefore look two
                    // vertices ahead from any real vertex without wrapping.
                    bord_3d[n_coor + 1] = new coor_er();

                    bord_3d[n_coor + 1].cox = bord_3d[1].cox;
                    bord_3d[n_coor + 1].coy = bord_3d[1].coy;
                    bord_3d[n_coor + 1].coz = bord_3d[1].coz;

                    // The seven numbers after the coordinates come in a fixed order: slope,
                    // overdig, elev, a, b, c, d. For example, with n_coor = 4 the coordinates fill
                    // args[4] to args[15] and d is args[22].
                    slope = Convert.ToDouble(args[pos]);
                    pos++;

                    overdig = Convert.ToDouble(args[pos]);
                    pos++;
                    elev = Convert.ToDouble(args[pos]);
                    pos++;
                    a = Convert.ToDouble(args[pos]);
                    pos++;

                    b = Convert.ToDouble(args[pos]);
                    pos++;
                    c = Convert.ToDouble(args[pos]);
                    pos++;

                    d = Convert.ToDouble(args[pos]);
                    pos++;

                    // After d come three strings: the standalone flag in flags[16], snap, and
                    // smooth. With n_coor = 4 these are args[23], args[24] and args[25].
                    flags[16] = args[pos];
                    pos++;

                    snap = args[pos];
                    pos++;

                    smooth = args[pos];
                    pos++;

                    // The comparison is exact and case-sensitive, so "True" counts as off. When
                    // smoothing is off, no per-vertex flags are read and flags 0 to 15 stay null.
                    if (smooth == "true")
                    {
                        // The first per-vertex flag belongs to vertex 0, but it is stored at index
                        // n_coor, the slot of vertex 0's closing copy. The next n_coor-1 flags go
                        // to indices 1 to n_coor-1. With n_coor = 4, args[26] goes to flags[4] and
                        // args[27] to args[29] go to flags[1] to flags[3].
                        first_flag = args[pos];
                        pos++;

                        for (i = 1; i < n_coor; i++)
                        {
                            flags[i] = args[pos];

                            pos++;
                        }

                        flags[n_coor] = first_flag;

                    }

                    core1.exc_rell_v2(mesh, bord_3d, slope, overdig, args[1], elev, a, b, c, d, flags[16], n_coor, snap, smooth, flags);


                }
            }







            if (argument == "9")
            {
                // A full call has 14 + 2*n_coor arguments, because the coordinates start at
                // args[14]. The fixed fields are interleaved: args[7], args[8], args[10] and
                // args[11] pass through as strings, while args[6], args[9], args[12] and args[13]
                // are parsed as numbers.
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

                    dir = args[2];
                    dir = core1.Add_Spa(dir);

                    name = args[3];
                    split = args[4];

                    n_coor = Convert.ToInt32(args[5]); // numero de vertices a analizar

                    hei = Convert.ToDouble(args[6]);
                    max_elev = Convert.ToDouble(args[9]);
                    offset = Convert.ToDouble(args[12]);
                    flac_version = Convert.ToInt32(args[13]);


                    // Coordinates start after the thirteen fixed fields, so the first vertex is
                    // args[14] and args[15].
                    pos = 14;

                    for (i = 0; i < n_coor; i++)
                    {

                        bord[i] = new coor();

                        bord[i].cox = Convert.ToDouble(args[pos]);
                        pos++;
                        bord[i].coy = Convert.ToDouble(args[pos]);
                        pos++;
                    }

                    bord[n_coor] = new coor();

                    bord[n_coor].cox = bord[0].cox;
                    bord[n_coor].coy = bord[0].coy;


                    core1.finer_mesh_v3(mesh, dir, name, split, bord, n_coor, hei, args[7], args[8], max_elev, args[10], args[11], offset, flac_version);

                }



            }



            if (argument == "10")
            {

                // Expects exactly 3 arguments: the input mesh and the output path, both passed
                // through Add_Spa.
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

                // Has the same shape as code 10 (input mesh and output path through Add_Spa) but
                // calls a different conversion.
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

                // The second argument here is a numeric tolerance rather than a path, so only the
                // mesh goes through Add_Spa.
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
                    tolerance = Convert.ToDouble(args[2]);

                    core1.clean_coor(mesh, tolerance);
                }
            }
            if (argument == "13") //Add_inter
            {

                // A full call has 2*n_coor + 6 arguments: mesh, n_coor, the pairs, the interface
                // id, the integer version and a final string. The minimum of 12 matches 3
                // vertices.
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

                    pos = 3;

                    for (i = 0; i < n_coor; i++)
                    {

                        bord[i] = new coor();

                        bord[i].cox = Convert.ToDouble(args[pos]);
                        pos++;
                        bord[i].coy = Convert.ToDouble(args[pos]);
                        pos++;
                    }


                    bord[n_coor] = new coor();

                    bord[n_coor].cox = bord[0].cox;
                    bord[n_coor].coy = bord[0].coy;

                    // These two integers follow directly after the last coordinate pair, so their
                    // position moves with n_coor. For example, with n_coor = 3 they are args[9]
                    // and args[10], and the final string is args[11].
                    interface_id = Convert.ToInt32(args[pos]);
                    pos++;
                    flac_version = Convert.ToInt32(args[pos]);
                    pos++;

                    core1.add_inter(mesh, bord, n_coor, interface_id, flac_version, args[pos]);

                }
            }
            if (argument == "14")
            {
                // The fixed fields come first: n_coor at args[4], two strings passed through at
                // args[5] and args[6], max_elev, the integer version, cut, and attach at args[10].
                // The coordinates start at args[11], so a full call has 11 + 2*n_coor arguments.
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
                    dir=args[2];
                    dir=core1.Add_Spa(dir);
                    name = args[3];
                    n_coor = Convert.ToInt32(args[4]);

                    max_elev = Convert.ToDouble(args[7]);
                    flac_version = Convert.ToInt32(args[8]);
                    cut = Convert.ToDouble(args[9]);

                    attach = args[10];

                    pos = 11;

                    for (i = 0; i < n_coor; i++)
                    {

                        bord[i] = new coor();

                        bord[i].cox = Convert.ToDouble(args[pos]);
                        pos++;
                        bord[i].coy = Convert.ToDouble(args[pos]);
                        pos++;
                    }

                    bord[n_coor] = new coor();

                    bord[n_coor].cox = bord[0].cox;
                    bord[n_coor].coy = bord[0].coy;

                    core1.hor_finer_mesh(mesh, dir, name, bord, n_coor, args[5], args[6], max_elev, flac_version, cut, attach);

                }
            }

        }

        /// <summary>
        /// Walks the string once and replaces each character whose code is 169 with a space. Each
        /// replacement swaps one character for one, so the length and the loop index stay valid,
        /// but a new string is built every time. For example, "my" + (char)169 + "file.txt" becomes
        /// "my file.txt". An empty input is returned as is, and a null input throws at st_2.Length.
        /// </summary>
        public string Add_Spa(string st)
        {
            string st_2 = st;

            for (int i = 0; i < st_2.Length; i++)
            {
                if (st_2[i] == 169)
                {
                    st_2 = st_2.Substring(0, i) + " " + st_2.Substring(i + 1, st_2.Length - i - 1);
                }
            }

            return st_2;
        }


    }


}
