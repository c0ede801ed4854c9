/*
 * Converts triangle meshes between text formats, writes scripts from them, and interpolates
 * surface heights from scattered points. gid_to_gm reads the Coordinates and Elements blocks of a
 * mesh file and writes a .gmm file with three vertex lines per triangle. gm_to_CAD and add_inter
 * both read that .gmm file. gm_to_CAD turns each vertex triple into a 3DFace command in a .scr
 * script. add_inter writes a script that creates interface faces for triangles whose centroid lies
 * inside a given polygon. interpola_finer works on an in-memory point list and estimates z at (x,
 * y) from the nearest point in each of four quadrants around it.
 */
using System;
using System.IO;

namespace GM_330
{
    partial class Program
    {
        /// <summary>
        /// Fixed-capacity tables of 5,000,000 slots each, allocated with every Program instance;
        /// every slot starts null until assigned.
        /// </summary>
        public puntos[] li_pu = new puntos[5000000];
        public triang[] li_tr = new triang[5000000];
        public coor[] li_cor = new coor[5000000];

        public conect[] li_con = new conect[5000000];

        public ma55 m55 = new ma55();
 /// <summary>
 /// Keeps the smaller value: dimin is lowered to di only when di is strictly less, so an equal
 /// distance leaves the earlier best in place.
 /// </summary>
 public void ass_val(ref double dimin, double di)
 {
  if (di < dimin)
  {
   dimin = di;
  }
 }
 /// <summary>
 /// Estimates the height at (xx, yy) from lst_top[0..li_top-1], using at most one nearest point per
 /// quadrant; zz is the height used for a quadrant with no point. Quadrant 11 has points with x and
 /// y both above the query, 12 both below, 21 x below and y above, and 22 x above and y below.
 /// </summary>
 public double interpola_finer(double xx, double yy, double zz, int li_top, coor[] lst_top)
 {
  double X1 = 0.0, Y1 = 0.0, Z1 = 0.0;
  double X2 = 0.0, Y2 = 0.0, Z2 = 0.0;
  double X3 = 0.0, Y3 = 0.0, Z3 = 0.0;
  double X4 = 0.0, Y4 = 0.0, Z4 = 0.0;
  double d12, d13, d14, d23, d24, d34;
  double r1, r2, r3, r4, r5;
  double w1, w2, w3, w4;
  bool found;
  ma55 m550 = new ma55();
  // 100000.0 marks an empty quadrant. A point is taken only if its distance is below the current
  // best, so a point 100000 or more away is never taken.
  double dimin11 = 100000.0, dimin12 = 100000.0, dimin21 = 100000.0, dimin22 = 100000.0;
  double di11 = 100000.0, di12 = 100000.0, di21 = 100000.0, di22 = 100000.0;
  Z1 = zz; Z2 = zz; Z3 = zz; Z4 = zz;
  double x = xx, y = yy;
  // This pass only measures distances. The dimin set and the di set each find the nearest distance
  // per quadrant, but they differ on points lying exactly on the x or y line through the query:
  // dimin11 and dimin12 admit them (>=) while dimin21 and dimin22 exclude them, and the di set
  // does the opposite. Each test also needs both axis offsets below the current best, a box check
  // done before the square root.
  for (int jj = 0; jj < li_top; jj++)
  {
   double di;
   if (lst_top[jj].cox - x < dimin11 &&
     lst_top[jj].cox - x >= 0 &&
     lst_top[jj].coy - y < dimin11 &&
     lst_top[jj].coy - y >= 0)
   {
    di = Math.Pow(Math.Pow(x - lst_top[jj].cox, 2.0) + Math.Pow(y - lst_top[jj].coy, 2.0), 0.5);
    ass_val(ref dimin11, di);
   }
   if (x - lst_top[jj].cox < dimin12 &&
     x - lst_top[jj].cox >= 0 &&
     y - lst_top[jj].coy < dimin12 &&
     y - lst_top[jj].coy >= 0)
   {
    di = Math.Pow(Math.Pow(x - lst_top[jj].cox, 2.0) + Math.Pow(y - lst_top[jj].coy, 2.0), 0.5);
    ass_val(ref dimin12, di);
   }
   if (x - lst_top[jj].cox < dimin21 &&
     x - lst_top[jj].cox > 0 &&
     lst_top[jj].coy - y < dimin21 &&
     lst_top[jj].coy - y > 0)
   {
    di = Math.Pow(Math.Pow(x - lst_top[jj].cox, 2.0) + Math.Pow(y - lst_top[jj].coy, 2.0), 0.5);
    ass_val(ref dimin21, di);
   }
   if (lst_top[jj].cox - x < dimin22 &&
     lst_top[jj].cox - x > 0 &&
     y - lst_top[jj].coy < dimin22 &&
     y - lst_top[jj].coy > 0)
   {
    di = Math.Pow(Math.Pow(x - lst_top[jj].cox, 2.0) + Math.Pow(y - lst_top[jj].coy, 2.0), 0.5);
    ass_val(ref dimin22, di);
   }
   if (lst_top[jj].cox - x < di11 &&
     lst_top[jj].cox - x > 0 &&
     lst_top[jj].coy - y < di11 &&
     lst_top[jj].coy - y > 0)
   {
    di = Math.Pow(Math.Pow(x - lst_top[jj].cox, 2.0) + Math.Pow(y - lst_top[jj].coy, 2.0), 0.5);
    ass_val(ref di11, di);
   }
   if (x - lst_top[jj].cox < di12 &&
     x - lst_top[jj].cox > 0 &&
     y - lst_top[jj].coy < di12 &&
     y - lst_top[jj].coy > 0)
   {
    di = Math.Pow(Math.Pow(x - lst_top[jj].cox, 2.0) + Math.Pow(y - lst_top[jj].coy, 2.0), 0.5);
    ass_val(ref di12, di);
   }
   if (x - lst_top[jj].cox < di21 &&
     x - lst_top[jj].cox >= 0 &&
     lst_top[jj].coy - y < di21 &&
     lst_top[jj].coy - y >= 0)
   {
    di = Math.Pow(Math.Pow(x - lst_top[jj].cox, 2.0) + Math.Pow(y - lst_top[jj].coy, 2.0), 0.5);
    ass_val(ref di21, di);
   }
   if (lst_top[jj].cox - x < di22 &&
     lst_top[jj].cox - x >= 0 &&
     y - lst_top[jj].coy < di22 &&
     y - lst_top[jj].coy >= 0)
   {
    di = Math.Pow(Math.Pow(x - lst_top[jj].cox, 2.0) + Math.Pow(y - lst_top[jj].coy, 2.0), 0.5);
    ass_val(ref di22, di);
   }
  }
  // Picks the boundary rule whose four nearest distances sum smaller, with ties going to the dimin
  // set, then repeats the search under that rule to record the points' coordinates. An empty
  // quadrant adds 100000 to its sum, so the rule that fills more quadrants usually wins.
  if (dimin11 + dimin12 + dimin21 + dimin22 <= di11 + di12 + di21 + di22)
  {
   dimin11 = 100000.0; dimin12 = 100000.0; dimin21 = 100000.0; dimin22 = 100000.0;
   for (int jj = 0; jj < li_top; jj++)
   {
    // A point within 0.1 of the query overrides the search: all four Z take its height and all
    // four minima drop to 0. Every later quadrant test then fails, since an offset cannot be below
    // 0 and at least 0. A later point that is also within 0.1 still overwrites the Z values.
    if (Math.Pow(Math.Pow(x - lst_top[jj].cox, 2.0) + Math.Pow(y - lst_top[jj].coy, 2.0), 0.5) < 0.1)
    {
      Z1 = lst_top[jj].coz;
      Z2 = lst_top[jj].coz;
      Z3 = lst_top[jj].coz;
      Z4 = lst_top[jj].coz;
      ass_val(ref dimin11, 0.0); ass_val(ref dimin12, 0.0); ass_val(ref dimin21, 0.0); ass_val(ref dimin22, 0.0);
    }
    else
    {
      double di;
      if (lst_top[jj].cox - x < dimin11 &&
        lst_top[jj].cox - x >= 0 &&
        lst_top[jj].coy - y < dimin11 &&
        lst_top[jj].coy - y >= 0)
      {
        di = Math.Pow(Math.Pow(x - lst_top[jj].cox, 2.0) + Math.Pow(y - lst_top[jj].coy, 2.0), 0.5);
        // ass_val alone would only lower the minimum; this explicit test makes the coordinates get
        // recorded only when the point is the new best.
        if (di < dimin11)
        {
          ass_val(ref dimin11, di);
          X1 = lst_top[jj].cox; Y1 = lst_top[jj].coy; Z1 = lst_top[jj].coz;
        }
      }
      if (x - lst_top[jj].cox < dimin12 &&
        x - lst_top[jj].cox >= 0 &&
        y - lst_top[jj].coy < dimin12 &&
        y - lst_top[jj].coy >= 0)
      {
        di = Math.Pow(Math.Pow(x - lst_top[jj].cox, 2.0) + Math.Pow(y - lst_top[jj].coy, 2.0), 0.5);
        if (di < dimin12)
        {
          ass_val(ref dimin12, di);
          X2 = lst_top[jj].cox; Y2 = lst_top[jj].coy; Z2 = lst_top[jj].coz;
        }
      }
      if (x - lst_top[jj].cox < dimin21 &&
        x - lst_top[jj].cox > 0 &&
        lst_top[jj].coy - y < dimin21 &&
        lst_top[jj].coy - y > 0)
      {
        di = Math.Pow(Math.Pow(x - lst_top[jj].cox, 2.0) + Math.Pow(y - lst_top[jj].coy, 2.0), 0.5);
        if (di < dimin21)
        {
          ass_val(ref dimin21, di);
          X3 = lst_top[jj].cox; Y3 = lst_top[jj].coy; Z3 = lst_top[jj].coz;
        }
      }
      if (lst_top[jj].cox - x < dimin22 &&
        lst_top[jj].cox - x > 0 &&
        y - lst_top[jj].coy < dimin22 &&
        y - lst_top[jj].coy > 0)
      {
        di = Math.Pow(Math.Pow(x - lst_top[jj].cox, 2.0) + Math.Pow(y - lst_top[jj].coy, 2.0), 0.5);
        if (di < dimin22)
        {
          ass_val(ref dimin22, di);
          X4 = lst_top[jj].cox; Y4 = lst_top[jj].coy; Z4 = lst_top[jj].coz;
        }
      }
    }
   }
  }
  else
  {
   // Same search under the di rule: strict bounds for quadrants 11 and 12, inclusive bounds for 21
   // and 22.
   dimin11 = 100000.0; dimin12 = 100000.0; dimin21 = 100000.0; dimin22 = 100000.0;
   for (int jj = 0; jj < li_top; jj++)
   {
    if (Math.Pow(Math.Pow(x - lst_top[jj].cox, 2.0) + Math.Pow(y - lst_top[jj].coy, 2.0), 0.5) < 0.1)
    {
      Z1 = lst_top[jj].coz; Z2 = lst_top[jj].coz; Z3 = lst_top[jj].coz;
      Z4 = lst_top[jj].coz;
      ass_val(ref dimin11, 0.0); ass_val(ref dimin12, 0.0); ass_val(ref dimin21, 0.0); ass_val(ref dimin22, 0.0);
    }
    else
    {
      double di;
      if (lst_top[jj].cox - x < dimin11 &&
        lst_top[jj].cox - x > 0 &&
        lst_top[jj].coy - y < dimin11 &&
        lst_top[jj].coy - y > 0)
      {
        di = Math.Pow(Math.Pow(x - lst_top[jj].cox, 2.0) + Math.Pow(y - lst_top[jj].coy, 2.0), 0.5);
        if (di < dimin11)
        {
          ass_val(ref dimin11, di);
          X1 = lst_top[jj].cox; Y1 = lst_top[jj].coy; Z1 = lst_top[jj].coz;
        }
      }

      if (x - lst_top[jj].cox < dimin12 &&
        x - lst_top[jj].cox > 0 &&
        y - lst_top[jj].coy < dimin12 &&
        y - lst_top[jj].coy > 0)
      {
        di = Math.Pow(Math.Pow(x - lst_top[jj].cox, 2.0) + Math.Pow(y - lst_top[jj].coy, 2.0), 0.5);
        if (di < dimin12)
        {
          ass_val(ref dimin12, di);
          X2 = lst_top[jj].cox; Y2 = lst_top[jj].coy; Z2 = lst_top[jj].coz;
        }
      }
      if (x - lst_top[jj].cox < dimin21 &&
        x - lst_top[jj].cox >= 0 &&
        lst_top[jj].coy - y < dimin21 &&
        lst_top[jj].coy - y >= 0)
      {
        di = Math.Pow(Math.Pow(x - lst_top[jj].cox, 2.0) + Math.Pow(y - lst_top[jj].coy, 2.0), 0.5);
        if (di < dimin21)
        {
          ass_val(ref dimin21, di);
          X3 = lst_top[jj].cox; Y3 = lst_top[jj].coy; Z3 = lst_top[jj].coz;
        }
      }

      if (lst_top[jj].cox - x < dimin22 &&
        lst_top[jj].cox - x >= 0 &&
        y - lst_top[jj].coy < dimin22 &&
        y - lst_top[jj].coy >= 0)
      {
        di = Math.Pow(Math.Pow(x - lst_top[jj].cox, 2.0) + Math.Pow(y - lst_top[jj].coy, 2.0), 0.5);
        if (di < dimin22)
        {
          ass_val(ref dimin22, di);
          X4 = lst_top[jj].cox; Y4 = lst_top[jj].coy; Z4 = lst_top[jj].coz;
        }
      }
    }
   }
  }
  // A zero minimum can only come from the 0.1 snap above, where all four Z are equal, so this
  // average is that point's height.
  if (dimin11 == 0.0 || dimin12 == 0.0 || dimin21 == 0.0 || dimin22 == 0.0)
  {
   return ((Z1 + Z2 + Z3 + Z4) / 4.0);
  }
  found = true;
  // An empty quadrant still has Z equal to zz and distance 100000.
  if (dimin11 == 100000.0 || dimin12 == 100000.0 || dimin21 == 100000.0 || dimin22 == 100000.0)
  {
   found = false;
  }
  if (found == true)
  {
   // With one point in every quadrant, the six pairwise distances are passed to inv5x5, which
   // fills m550.
   d12 = Math.Pow(Math.Pow(X1 - X2, 2.0) + Math.Pow(Y1 - Y2, 2.0), 0.5);
   d13 = Math.Pow(Math.Pow(X1 - X3, 2.0) + Math.Pow(Y1 - Y3, 2.0), 0.5);
   d14 = Math.Pow(Math.Pow(X1 - X4, 2.0) + Math.Pow(Y1 - Y4, 2.0), 0.5);
   d23 = Math.Pow(Math.Pow(X2 - X3, 2.0) + Math.Pow(Y2 - Y3, 2.0), 0.5);
   d24 = Math.Pow(Math.Pow(X2 - X4, 2.0) + Math.Pow(Y2 - Y4, 2.0), 0.5);
   d34 = Math.Pow(Math.Pow(X3 - X4, 2.0) + Math.Pow(Y3 - Y4, 2.0), 0.5);
   inv5x5(d12, d13, d14, d23, d34, d24, m550);
   r1 = Math.Pow(Math.Pow(x - X1, 2.0) + Math.Pow(y - Y1, 2.0), 0.5);
   r2 = Math.Pow(Math.Pow(x - X2, 2.0) + Math.Pow(y - Y2, 2.0), 0.5);
   r3 = Math.Pow(Math.Pow(x - X3, 2.0) + Math.Pow(y - Y3, 2.0), 0.5);
   r4 = Math.Pow(Math.Pow(x - X4, 2.0) + Math.Pow(y - Y4, 2.0), 0.5);
   r5 = 1;
   // m550 stores only an upper triangle, so each weight reads it as a symmetric 5x5 matrix (row 2,
   // column 1 is m12, and so on) times the vector (r1, r2, r3, r4, 1). The fifth row is not needed
   // because only four weights are used.
   w1 = m550.m11 * r1 + m550.m12 * r2 + m550.m13 * r3 + m550.m14 * r4 + m550.m15 * r5;
   w2 = m550.m12 * r1 + m550.m22 * r2 + m550.m23 * r3 + m550.m24 * r4 + m550.m25 * r5;
   w3 = m550.m13 * r1 + m550.m23 * r2 + m550.m33 * r3 + m550.m34 * r4 + m550.m35 * r5;
   w4 = m550.m14 * r1 + m550.m24 * r2 + m550.m34 * r3 + m550.m44 * r4 + m550.m45 * r5;
   return (Z1 * w1 + Z2 * w2 + Z3 * w3 + Z4 * w4);
  }
  else
  {
   // Inverse-distance-squared average over the four quadrants, where an empty quadrant adds zz
   // with weight 1/100000². For example, heights 10 at distance 1 and 20 at distance 2, plus two
   // empty quadrants, give about (10 + 5) / (1 + 0.25) = 12.
   return ((Z1 / Math.Pow(dimin11, 2.0) + Z2 / Math.Pow(dimin12, 2.0) + Z3 / Math.Pow(dimin21, 2.0) + Z4 / Math.Pow(dimin22, 2.0)) / (1 / Math.Pow(dimin11, 2.0) + 1 / Math.Pow(dimin12, 2.0) + 1 / Math.Pow(dimin21, 2.0) + 1 / Math.Pow(dimin22, 2.0)));
  }
 }
 /// <summary>
 /// Reads mesh + ".msh" and writes output + ".gmm". On node lines token 0 is skipped and tokens 1
 /// to 3 are x, y, z, stored by line order. On element lines tokens 1 to 3 are 1-based node
 /// numbers, looked up at that number minus one. Each element becomes three "x y z" lines in
 /// element order.
 /// </summary>
 public void gid_to_gm(string mesh, string output)
 {
  int rc = 0, n, i_idp;
  double[] cox_t = new double[3000000];
  double[] coy_t = new double[3000000];
  double[] coz_t = new double[3000000];
  char[] parsec = { ' ' };
  string[] lines = System.IO.File.ReadAllLines(mesh + ".msh");
  for(int m=0;m<lines.Length;m++)
  {
   if (lines[m] == "Coordinates")
   {
    rc = m;
    break;
   }
  }
  n = 0;
  for (int m = rc + 1; m < lines.Length; m++)
  {
   if (lines[m] != "end coordinates" && lines[m] != "End Coordinates")
   {
    cox_t[n] = Convert.ToDouble(lines[m].Split(parsec, StringSplitOptions.RemoveEmptyEntries)[1]);
    coy_t[n] = Convert.ToDouble(lines[m].Split(parsec, StringSplitOptions.RemoveEmptyEntries)[2]);
    coz_t[n] = Convert.ToDouble(lines[m].Split(parsec, StringSplitOptions.RemoveEmptyEntries)[3]);
    n++;
   }
   else
   {
    rc = m;
    break;
   }
  }
  for (int m = rc + 1; m < lines.Length; m++)
  {
   if (lines[m] == "Elements")
   {
    rc = m;
    break;
   }
  }
  // CreateText replaces any existing file of that name.
  using (StreamWriter sw1 = System.IO.File.CreateText(output + ".gmm"))
  {
   for (int m = rc + 1; m < lines.Length; m++)
   {
    if (lines[m] != "end elements" && lines[m] != "End Elements")
    {
      i_idp = Convert.ToInt32(lines[m].Split(parsec, StringSplitOptions.RemoveEmptyEntries)[1]);
      sw1.WriteLine(cox_t[(i_idp - 1)].ToString() + " " + coy_t[(i_idp - 1)].ToString() + " " + coz_t[(i_idp - 1)].ToString());
      i_idp = Convert.ToInt32(lines[m].Split(parsec, StringSplitOptions.RemoveEmptyEntries)[2]);
      sw1.WriteLine(cox_t[(i_idp - 1)].ToString() + " " + coy_t[(i_idp - 1)].ToString() + " " + coz_t[(i_idp - 1)].ToString());
      i_idp = Convert.ToInt32(lines[m].Split(parsec, StringSplitOptions.RemoveEmptyEntries)[3]);
      sw1.WriteLine(cox_t[(i_idp - 1)].ToString() + " " + coy_t[(i_idp - 1)].ToString() + " " + coz_t[(i_idp - 1)].ToString());
    }
    else
    {
      break;
    }
   }
  }
  return;
 }
 /// <summary>
 /// Writes output + ".scr": each group of three consecutive .gmm lines becomes a 3DFace command.
 /// The three vertices are written as x,y,z, the first vertex is repeated as the fourth, and a
 /// blank line follows.
 /// </summary>
 public void gm_to_CAD(string mesh, string output)
 {
  int n;
  double p1x, p1y, p1z;
  double[] cox_t = new double[3000000];
  double[] coy_t = new double[3000000];
  double[] coz_t = new double[3000000];
  n = 0;
  string[] lines = System.IO.File.ReadAllLines(mesh + ".gmm");
  for(int m =0; m<lines.Length;m++)
  {
   // Split keeps empty entries, so values must be separated by exactly one space, as gid_to_gm
   // writes them.
   cox_t[n] = Convert.ToDouble(lines[m].Split(new char[] { ' ' })[0]);
   coy_t[n] = Convert.ToDouble(lines[m].Split(new char[] { ' ' })[1]);
   coz_t[n] = Convert.ToDouble(lines[m].Split(new char[] { ' ' })[2]);
    n++;
  }

  using (StreamWriter sw1 = System.IO.File.CreateText(output + ".scr"))
  {
   for (int i_pid = 0; i_pid < n; i_pid++)
   {
    sw1.WriteLine("3DFace");
    sw1.WriteLine(cox_t[(i_pid)].ToString() + "," + coy_t[(i_pid)].ToString() + "," + coz_t[(i_pid)].ToString());
    p1x = cox_t[(i_pid)];
    p1y = coy_t[(i_pid)];
    p1z = coz_t[(i_pid)];
    // The body advances i_pid twice, so with the loop's own increment each face consumes three
    // vertices.
    i_pid++;
    sw1.WriteLine(cox_t[(i_pid)].ToString() + "," + coy_t[(i_pid)].ToString() + "," + coz_t[(i_pid)].ToString());
    i_pid++;
    sw1.WriteLine(cox_t[(i_pid)].ToString() + "," + coy_t[(i_pid)].ToString() + "," + coz_t[(i_pid)].ToString());
    sw1.WriteLine(p1x.ToString() + "," + p1y.ToString() + "," + p1z.ToString());
    sw1.WriteLine("");
   }
  }
 }
 /// <summary>
 /// Writes mesh + "_add_interface.dat", a script that defines and then runs add_inter. For each
 /// .gmm triangle whose centroid lies inside the polygon list_cor_in, it finds the zone containing
 /// the test point and creates interface intid on that zone's faces lying in the triangle's plane.
 /// flcopt 1 selects one command dialect and any other value selects the other. The edge loop reads
 /// list_cor_in[0..ncor], so entry ncor must close the polygon.
 /// </summary>
 public void add_inter(string mesh, coor[] list_cor_in, int ncor, int intid, int flcopt, string opt)
 {
  double x1, y1, z1, x2, y2, z2;
  double x3, y3, z3;
  double cox, coy, coz;
  double normx, normy, normz, d, dy12, dx12, dy10, dx10;
  double dx, dy, dz, val, m_norm;
  double dx_21, dy_21, dz_21;
  bool inside;
  int nPoints = 0;
  coor[] points = new coor[3000000];
  // Holds 22 slots, so opt "true" needs ncor of at most 22.
  coor_er[] nearest = new coor_er[22];
  string[] lines = System.IO.File.ReadAllLines(mesh + ".gmm");
  Console.WriteLine("Generating Interface... ");
  for (int m = 0; m < lines.Length; m++)
  {
   points[nPoints] = new coor();
   points[nPoints].cox = Convert.ToDouble(lines[m].Split(new char[] { ' ' })[0]);
   points[nPoints].coy = Convert.ToDouble(lines[m].Split(new char[] { ' ' })[1]);
   points[nPoints].coz = Convert.ToDouble(lines[m].Split(new char[] { ' ' })[2]);
   nPoints++;
  }
  // With opt "true", each polygon vertex is moved in x and y to the nearest .gmm vertex (bet
  // starts at 1e10, and z is kept). Entry ncor is then set to the moved first vertex to close the
  // polygon.
  if (opt == "true")
  {
   for (int nc = 0; nc < ncor; nc++)
   {
    nearest[nc] = new coor_er();
    nearest[nc].bet = 1e10;
   }
   for (int nl = 0; nl < nPoints; nl++)
   {
    for (int nc = 0; nc < ncor; nc++)
    {
     val = Math.Pow(Math.Pow(list_cor_in[nc].cox - points[nl].cox, 2) + Math.Pow(list_cor_in[nc].coy - points[nl].coy, 2), 0.5);
      if (nearest[nc].bet > val)
      {
        nearest[nc].cox = points[nl].cox;
        nearest[nc].coy = points[nl].coy;
        nearest[nc].bet = val;
      }
    }
   }
   for (int nc = 0; nc < ncor; nc++)
   {
     list_cor_in[nc].cox = nearest[nc].cox;
     list_cor_in[nc].coy = nearest[nc].coy;
   }
   list_cor_in[ncor].cox = nearest[0].cox;
   list_cor_in[ncor].coy = nearest[0].coy;
  }
  using (StreamWriter sw1 = System.IO.File.CreateText(mesh + "_add_interface.dat"))
  {
   sw1.WriteLine("def add_inter");
   sw1.WriteLine("   local zo_po");
   sw1.WriteLine("   global zo_id_int");
   for (int i_pidn = 0; i_pidn < nPoints; i_pidn++)
   {
    x1 = points[i_pidn].cox;
    y1 = points[i_pidn].coy;
    z1 = points[i_pidn].coz;
    i_pidn++;
    x2 = points[i_pidn].cox;
    y2 = points[i_pidn].coy;
    z2 = points[i_pidn].coz;
    i_pidn++;
    x3 = points[i_pidn].cox;
    y3 = points[i_pidn].coy;
    z3 = points[i_pidn].coz;
    // The test point is the centroid lowered 0.1 in z; the script also looks up its containing
    // zone at this point.
    cox = (x1 + x2 + x3) / 3;
    coy = (y1 + y2 + y3) / 3;
    coz = ((z1 + z2 + z3) / 3) - 0.1;
    inside = false;
    val = 0;
    // Winding test: adds the signed angle each polygon edge subtends at the centroid, taking the
    // sign from the cross product d. The sum is about ±2π inside a closed polygon and about 0
    // outside; at the centre of a square each edge gives π/2, for 2π in total. Edges that touch
    // the centroid are skipped, and the cosine is clamped to [-1, 1] so Acos stays defined under
    // rounding.
    for (int pnts = 0; pnts < ncor; pnts++)
    {
      dx10 = list_cor_in[pnts].cox - cox;
      dy10 = list_cor_in[pnts].coy - coy;
      dx12 = list_cor_in[pnts + 1].cox - cox;
      dy12 = list_cor_in[pnts + 1].coy - coy;

      // A centroid lying on a vertical edge, between its end y values, is marked inside directly.
      if (list_cor_in[pnts].cox == list_cor_in[pnts + 1].cox)
      {
       if (list_cor_in[pnts].cox == cox)
       {
         if (list_cor_in[pnts].coy > list_cor_in[pnts + 1].coy)
         {
          if (list_cor_in[pnts].coy >= coy && coy >= list_cor_in[pnts + 1].coy)
          {
            inside = true;
          }
         }
         else
         {
          if (list_cor_in[pnts].coy <= coy && coy <= list_cor_in[pnts + 1].coy)
          {
            inside = true;
          }
         }  
       }
      }
      d = dx10 * dy12 - dx12 * dy10;
      m_norm = 1;
      if (d < 0) { m_norm = -1; }
      if (!(dx10 == 0 && dy10 == 0) && !(dx12 == 0 && dy12 == 0))
      {
        val += m_norm * Math.Acos(Math.Max(-1, Math.Min(1, (dx10 * dx12 + dy10 * dy12) / (Math.Pow(Math.Pow(dx10, 2) + Math.Pow(dy10, 2), 0.5) * Math.Pow(Math.Pow(dx12, 2) + Math.Pow(dy12, 2), 0.5)))));
      }
    }
    // The inside threshold is |val| > 0.1 radians.
    if (Math.Pow(Math.Pow(val, 2), 0.5) > 0.1)
    {
      inside = true;
    }
    if (inside == true)
    {
      dx = x1 - x2;
      dy = y1 - y2;
      dz = z1 - z2;
      dx_21 = x3 - x2;
      dy_21 = y3 - y2;
      dz_21 = z3 - z2;
      // If the 2D cross product of (p1 - p2) and (p3 - p2) is negative, swapping p2 and p3 flips
      // its sign. The normal below then always has a non-negative z component.
      d = dx * dy_21 - dy * dx_21;
      if (d < 0)
      {
       val = x2;
       x2 = x3;
       x3 = val;
       val = y2;
       y2 = y3;
       y3 = val;
       val = z2;
       z2 = z3;
       z3 = val;
      }
      dx = x1 - x2;
      dy = y1 - y2;
      dz = z1 - z2;
      dx_21 = x3 - x2;
      dy_21 = y3 - y2;
      dz_21 = z3 - z2;
      // The normal is (p1 - p2) × (p3 - p2), scaled to unit length.
      normx = dy * dz_21 - dz * dy_21;
      normy = -(dx * dz_21 - dz * dx_21);
      normz = dx * dy_21 - dy * dx_21;
      m_norm = Math.Pow(Math.Pow(normx, 2) + Math.Pow(normy, 2) + Math.Pow(normz, 2), 0.5);
      normx /= m_norm;
      normy /= m_norm;
      normz /= m_norm;
      if (flcopt == 1)
      {
       sw1.WriteLine("   zo_po=z_containing(" + cox.ToString() + "," + coy.ToString() + "," + coz.ToString() + ")");
      }
      else
      {
       sw1.WriteLine("   zo_po=zone.containing(" + cox.ToString() + "," + coy.ToString() + "," + coz.ToString() + ")");
      }
      sw1.WriteLine("   if zo_po#null then");
      if (flcopt == 1)
      {
       sw1.WriteLine("      zo_id_int=z_id(zo_po)");
      }
      else
      {
       sw1.WriteLine("      zo_id_int=zone.id(zo_po)");
      }
      sw1.WriteLine("      command");
      if (flcopt == 1)
      {
       // Selects faces of the found zone that lie within 0.1 of the plane through p1 with the
       // triangle's normal.
       sw1.WriteLine("         interface " + intid.ToString() + " face range id @zo_id_int plane ori " + x1.ToString() + " " + y1.ToString() + " " + z1.ToString() + " nor " + normx.ToString() + " " + normy.ToString() + " " + normz.ToString() + " dist 0.1");
      }
      else
      {
       sw1.WriteLine("         zone interface '" + intid.ToString() + "' create by-face range id @zo_id_int plane ori " + x1.ToString() + " " + y1.ToString() + " " + z1.ToString() + " nor " + normx.ToString() + " " + normy.ToString() + " " + normz.ToString() + " dist 0.1");
      }
      sw1.WriteLine("      end_command");
      sw1.WriteLine("   end_if");
      sw1.WriteLine("");
    }
   }
   // After the definition closes, echo is turned off, the function runs once via @add_inter, and
   // echo is turned back on, each in the chosen dialect.
   sw1.WriteLine("end");
   if (flcopt == 1)
   {
    sw1.WriteLine("set echo off");
   }
   else
   {
    sw1.WriteLine("echo off");
   }
   sw1.WriteLine("@add_inter");
   if (flcopt == 1)
   {
    sw1.WriteLine("set echo on");
   }
   else
   {
    sw1.WriteLine("echo on");
   }
  }
 }
   }
 public class puntos
 {
  public int puid;
  public int nuse;
  public double xt;
  public double yt;
  public double zt;
  public double xb;
  public double yb;
  public double zb;
}
 public class triang
 {
  public int p1;
  public int p2;
  public int p3;
  public int idmise;
}
 /// <summary>
 /// Point record; the methods here read and write only cox, coy and coz.
 /// </summary>
 public class coor
 {
  public int cid;
  public double cox;
  public double coy;
  public double coz;     
}
  /// <summary>
  /// In add_inter, bet holds the best distance found so far while polygon vertices are snapped; coz
  /// is not set there.
  /// </summary>
  public class coor_er
  {
    public double cox;
    public double coy;
    public double coz;
    public double bet;
  }
 public class coor_i
 {
  public int puid;
  public double cox;
  public double coy;
  public double cozt;
  public double cozb;
}
 public class conect
 {
  public string nam;
  public string gro1;
  public string gro2;
  public int zoid;
  public int p0;
  public int p1;
  public int p2;
  public int p3;
  public int p4;
  public int p5;
  public int p6;
  public int p7;
}
 public class Cor_tr
 {
  public coor p0 = new coor();
  public coor p1 = new coor();
  public coor p3 = new coor();
  }
 /// <summary>
 /// Each instance allocates 1,500,000 string slots, all null at first.
 /// </summary>
 public class fl3d
 {
  public int cfi;
  public string[] fi3d = new string[1500000];
 }
 /// <summary>
 /// Upper triangle of a symmetric 5x5 matrix; interpola_finer reads each entry below the diagonal
 /// from its mirror.
 /// </summary>
 public class ma55
 {
  public double m11, m12, m13, m14, m15;
  public double m22, m23, m24, m25;
  public double m33, m34, m35;
  public double m44, m45;
  public double m55;
 } 
 public class Delta_Z_min
 {
  public double del_z;
  public double delta;
 }
 public class CaRa
 {
  public double rat;
  public double siz;
  public int nzo;
 }
}
