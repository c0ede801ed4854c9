/*
 * Runs the built program through Gm for the surface commands 1, 2, 4, 5, 6, 7, 10, 11 and 12, each
 * test in its own temporary folder. Each test checks the written point files by vertex position.
 * Most start from Gm.FlatMesh, whose flat square mesh over 0..100 makes the expected heights easy
 * to read off.
 */
namespace GM_330.Tests;

public class SurfaceTests
{
    [Fact]
    public void Start_WithoutArgumentsPrintsTheWrongNumberMessage()
    {
        using var gm = new Gm();
        var (output, error, _) = gm.Start();
        // With no arguments, the program must print its usage message rather than fail indexing
        // into the empty argument list.
        Assert.StartsWith("Wrong number of input parameters...", output);
        Assert.DoesNotContain("IndexOutOfRangeException", error);
    }

    [Fact]
    public void Command1_FlatMeshCoversThePointsAtTheLastLinesElevation()
    {
        using var gm = new Gm();
        gm.Write("terr.txt", "0 0 3", "100 0 5", "50 100 7");
        Assert.Contains("Generating mesh...", gm.Run("1", "terr", "20", "45"));
        var p = gm.Points("terr_mesh.gmm");
        // Cells of 20 over 0..100 give 5 by 5 cells with two triangles each and three lines per
        // triangle: 150 points, all at the last input line's z of 7.
        Assert.Equal(5 * 5 * 2 * 3, p.Length);
        Assert.All(p, v => Assert.Equal(7, v[2]));
        Assert.Equal(100, p.Max(v => v[0]));
        Assert.Equal(100, p.Max(v => v[1]));
    }

    [Fact]
    public void Command2_VertexAtAPointTakesItsZPlusOffsetOnEveryRun()
    {
        using var gm = new Gm();
        gm.FlatMesh("base", 7);
        gm.Write("pts.txt", "0 0 10", "100 0 12", "0 100 14", "100 100 16", "40 40 30", "60 80 20");
        gm.Run("2", "base", "pts", "2", "100", "top", "true", "false");
        var first = gm.Read("top.gmm");
        // A vertex lying on a point takes that point's z plus the offset 2: 30 becomes 32, 20
        // becomes 22 and 10 becomes 12.
        Assert.Equal(32, gm.ZAt("top.gmm", 40, 40));
        Assert.Equal(22, gm.ZAt("top.gmm", 60, 80));
        Assert.Equal(12, gm.ZAt("top.gmm", 0, 0));
        Assert.Equal(gm.Read("base.gmm").Length, first.Length);
        // Repeated runs must give the same file line for line.
        for (int i = 0; i < 3; i++)
        {
            gm.Run("2", "base", "pts", "2", "100", "top", "true", "false");
            Assert.Equal(first, gm.Read("top.gmm"));
        }
    }

    [Fact]
    public void Command2_VertexAtTheCentreOfARectangleOfPointsTakesTheirMean()
    {
        using var gm = new Gm();
        gm.FlatMesh("base", 0);
        gm.Write("pts.txt", "50 45 10", "30 35 20", "30 45 30", "50 35 40");
        gm.Run("2", "base", "pts", "0", "100", "top", "true", "false");
        // (40, 40) is the centre of the four points, and the mean of 10, 20, 30 and 40 is 25,
        // checked to 9 decimals.
        Assert.Equal(25, gm.ZAt("top.gmm", 40, 40), 9);
    }

    [Fact]
    public void Command2_CapHoldsZAtMaxElevation()
    {
        using var gm = new Gm();
        gm.FlatMesh("base", 0);
        gm.Write("pts.txt", "0 0 10", "100 0 10", "0 100 10", "100 100 10", "40 40 30");
        gm.Run("2", "base", "pts", "0", "25", "top", "true", "true");
        // With the cap on, the point at 30 is held at 25 and no vertex exceeds it, while lower
        // heights stay.
        Assert.Equal(25, gm.ZAt("top.gmm", 40, 40));
        Assert.Equal(10, gm.ZAt("top.gmm", 0, 0));
        Assert.All(gm.Points("top.gmm"), v => Assert.True(v[2] <= 25));
    }

    [Fact]
    public void Command2_WithoutInterpolationShiftsByOffset()
    {
        using var gm = new Gm();
        gm.FlatMesh("base", 7);
        // With interpolation off, the points file "none" is never read; each z becomes 7 − 3 = 4,
        // with x, y and line order unchanged.
        gm.Run("2", "base", "none", "-3", "100", "low", "false", "false");
        var b = gm.Points("base.gmm");
        var p = gm.Points("low.gmm");
        Assert.Equal(b.Length, p.Length);
        for (int i = 0; i < p.Length; i++)
        {
            Assert.Equal(b[i][0], p[i][0]);
            Assert.Equal(b[i][1], p[i][1]);
            Assert.Equal(4, p[i][2]);
        }
    }

    [Theory]
    [InlineData(new[] { "0", "40", "100", "40" }, 80, 100, 0)]
    [InlineData(new[] { "0", "40", "60", "40", "100", "80" }, 80, 100, 15.857864376269049)]
    [InlineData(new[] { "0", "40", "40", "40", "60", "80", "100", "80" }, 20, 80, 12.111456180001678)]
    public void Command4_DamAlongTwoThreeAndFourAxisPoints(string[] axis, double x, double y, double z)
    {
        using var gm = new Gm();
        gm.FlatMesh("g", 0);
        // Only z moves, since the line count is unchanged. In every case the vertex at (40, 40) on
        // the axis reaches 20 and the one 20 off it reaches 10.
        gm.Run(new[] { "4", "g", "20", "20", "2", "2" }.Concat(axis).Append("false").ToArray());
        Assert.Equal(20, gm.ZAt("g_dam.gmm", 40, 40));
        Assert.Equal(10, gm.ZAt("g_dam.gmm", 40, 20));
        Assert.Equal(z, gm.ZAt("g_dam.gmm", x, y), 6);
        Assert.Equal(gm.Read("g.gmm").Length, gm.Read("g_dam.gmm").Length);
    }

    [Theory]
    [InlineData("true", 20)]
    [InlineData("false", 18.5)]
    public void Command4_SnapMovesTheAxisToTheNearestVertex(string snap, double z)
    {
        using var gm = new Gm();
        gm.FlatMesh("g", 0);
        // The axis at y = 43 runs 3 off the vertex row at y = 40. Snapping puts it onto the row,
        // so (40, 40) gets the full 20 instead of 18.5.
        gm.Run("4", "g", "20", "20", "2", "2", "0", "43", "100", "43", snap);
        Assert.Equal(z, gm.ZAt("g_dam.gmm", 40, 40), 6);
    }

    [Fact]
    public void Command5_CircularExcavationWithSlopedSides()
    {
        using var gm = new Gm();
        gm.FlatMesh("g", 10);
        gm.Run("5", "g", "41", "42", "2", "15", "8", "1", "true");
        // The floor vertex drops to 2, a vertex between floor and ground lies at 7, and one
        // farther out stays at 10.
        Assert.Equal(2, gm.ZAt("g_cir.gmm", 40, 40));
        Assert.Equal(7, gm.ZAt("g_cir.gmm", 60, 40), 9);
        Assert.Equal(10, gm.ZAt("g_cir.gmm", 60, 60));
    }

    [Theory]
    [InlineData("true", 24, 9)]
    [InlineData("false", 0, 0)]
    public void Command6_MseRaisesTrianglesInsideThePolygon(string snap, int raised, int corners)
    {
        using var gm = new Gm();
        gm.FlatMesh("g", 0);
        gm.Run("6", "g", "4", "49", "49", "71", "49", "71", "71", "49", "71", "15", snap);
        var p = gm.Points("g_mse.gmm");
        // Only raised vertices leave 0, and all of them sit at 15. With snap, 24 triangle corners
        // at 9 positions rise; without it, none do.
        Assert.Equal(raised, p.Count(v => v[2] == 15));
        Assert.Equal(raised, p.Count(v => v[2] != 0));
        Assert.Equal(corners, p.Where(v => v[2] == 15).Select(v => (v[0], v[1])).Distinct().Count());
    }

    [Fact]
    public void Command6_TriangleWhoseCentreLiesOnTheLineOfAnEdgeIsRaised()
    {
        // The centre (53.3, 46.7) of the triangle 40 40, 60 40, 60 60 lies on the line of the polygon's edge 20 40 - 30 42.
        using var gm = new Gm();
        gm.FlatMesh("g", 0);
        gm.Run("6", "g", "5", "20", "40", "30", "42", "70", "30", "70", "70", "20", "70", "15", "false");
        Assert.Contains(gm.Points("g_mse.gmm").Chunk(3), t => t[0][0] == 40 && t[0][1] == 40 && t[1][0] == 60 && t[1][1] == 40 && t.All(p => p[2] == 15));
    }

    [Theory]
    [InlineData("yes", "exc", 10, -10, -10, 0, 10)]
    [InlineData("yes", "fill", 0, 16, 16, 6, 0)]
    [InlineData("no", "fill", 0, 16, 5, 0, 0)]
    public void Command7_ExcavationAndFillWithSlopes(string horizontal, string kind, double ground, double elev, double inside, double ring, double outside)
    {
        using var gm = new Gm();
        gm.FlatMesh("g", ground);
        gm.Run("7", horizontal, "g", "4", "30", "30", "5", "30", "70", "5", "70", "70", "5", "70", "30", "5",
            "1", "20", elev.ToString(), "0", "0", "1", "-5", kind, "false", "false");
        var name = "g_" + kind + ".gmm";
        // The test samples the inside, the ring at (20, 40) and the ground beyond at (0, 40). The
        // "no" fill leaves the inside at 5 instead of the 16 given.
        Assert.Equal(inside, gm.ZAt(name, 40, 40), 9);
        Assert.Equal(ring, gm.ZAt(name, 20, 40), 9);
        Assert.Equal(outside, gm.ZAt(name, 0, 40), 9);
    }

    [Fact]
    public void Command10_GidMeshBecomesATriangleSoup()
    {
        // A German locale uses a comma as decimal separator; 10.5 must still be read and written
        // with a point.
        using var gm = new Gm { Locale = "de_DE.UTF-8" };
        gm.Write("g.msh", "MESH dimension 3 ElemType Triangle Nnode 3", "Coordinates", "    1 0 0 1", "    2 10 0 2", "    3 0 10 3", "    4 10.5 10 4",
            "end coordinates", "", "Elements", "1 1 2 4", "2 1 4 3", "end elements");
        gm.Run("10", "g", "out");
        // Each element's three node ids become three coordinate lines in element order.
        Assert.Equal(new[] { "0 0 1", "10 0 2", "10.5 10 4", "0 0 1", "10.5 10 4", "0 10 3" }, gm.Read("out.gmm"));
    }

    [Fact]
    public void Command11_EachTriangleBecomesAClosed3DFace()
    {
        using var gm = new Gm { Locale = "de_DE.UTF-8" };
        gm.Write("s.gmm", "0 0 1", "10 0 2", "10.5 10 4", "0 0 1", "10.5 10 4", "0 10 3");
        gm.Run("11", "s", "cad");
        // Each triangle becomes a 3DFace with comma-separated corners, the first repeated as a
        // fourth, and then a blank line.
        Assert.Equal(new[] { "3DFace", "0,0,1", "10,0,2", "10.5,10,4", "0,0,1", "", "3DFace", "0,0,1", "10.5,10,4", "0,10,3", "0,0,1", "" }, gm.Read("cad.scr"));
    }

    [Fact]
    public void Command12_CleanJoinsNearCornersAndDropsSlivers()
    {
        using var gm = new Gm();
        gm.Write("s.gmm",
            "0 0 0", "10 0 0", "0 10 0",
            "10.004 0 0", "10 10 1", "0 10.003 0",
            "0 0 0", "0.002 0.001 0", "5 -5 0",
            "10 0 0", "20 0 0", "10.5 0 2");
        gm.Run("12", "s", "0.01");
        var p = gm.Points("s_clean.gmm");
        // tol 0.01 snaps 10.004 0 0 and 0 10.003 0 onto the first triangle's corners. It also
        // merges 0.002 0.001 0 into 0 0 0, which drops the third triangle, so 9 lines remain.
        Assert.Equal(9, p.Length);
        Assert.Equal(new double[] { 10, 0, 0 }, p[3]);
        Assert.Equal(new double[] { 0, 10, 0 }, p[5]);
        Assert.Equal(new double[] { 10.5, 0, 2 }, p[8]);
    }
}
