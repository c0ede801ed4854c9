/*
 * Meshing tests for commands 3, 9, 13 and 14. Each test builds a flat mesh, runs the program
 * through Gm and reads the FLAC3D grid back with Grid. The checks cover zone types and counts,
 * right-handed nodes in every zone, total volume, and the group, import and interface lines.
 * Command 3 takes its long argument list from Meshing, over a bottom at 0 and a top made by
 * BottomAndTop.
 */
namespace GM_330.Tests;

public class ZoneTests
{
    /// <summary>
    /// Copies the flat bottom's x and y line by line and takes z from top, so both meshes list the
    /// same triangles in the same order. The caller owns and disposes the returned Gm.
    /// </summary>
    static Gm BottomAndTop(Func<double, double, double> top)
    {
        var gm = new Gm();
        gm.FlatMesh("bot", 0);
        gm.Write("top.gmm", gm.Points("bot.gmm").Select(p => p[0] + " " + p[1] + " " + top(p[0], p[1])).ToArray());
        return gm;
    }

    /// <summary>
    /// Only the named values vary; every other slot of the command-3 list keeps the fixed text
    /// given here.
    /// </summary>
    static string[] Meshing(string hei, string layerGroups, string merge, string zmin, string zmax, string fix, string fixFile, string slot2, string ratio) =>
        new[] { "3", "bot", "top", "soil", "out", hei, "0", "0", layerGroups, merge, zmin, zmax, fix, fixFile, "1", slot2, "2", ratio };

    [Fact]
    public void Command3_LayersGrowByTheRatioAndEndAtZmax()
    {
        // With hei 2 and ratio 1.5, layers 2, 3 and 4.5 reach 9.5 and a fourth overshoots 10. So
        // four layers stay, and the ratio shrinks to the r with 2(1 + r + r² + r³) = 10, which
        // lies between 1 and 1.5 as checked below. Each layer holds 50 wedges, two per cell of the
        // 5 by 5 mesh.
        using var gm = BottomAndTop((x, y) => 10);
        Assert.Contains("Processing file number 4 out of 4", gm.Run(Meshing("2", "false", "false", "0", "10", "0", "none", "0", "1.5")));
        var g = gm.ReadGrid("out_Grid.FLAC3D");
        Assert.Equal(4 * 50, g.Count("W6"));
        Assert.Equal(4 * 50, g.Zones.Count);
        Assert.True(g.AllPositive);
        Assert.Equal(100 * 100 * 10, g.Volume, 6);
        var z = g.Points.Values.Select(p => p[2]).Distinct().OrderBy(v => v).ToArray();
        Assert.Equal(5, z.Length);
        Assert.Equal(0, z[0]);
        Assert.Equal(2, z[1], 9);
        Assert.Equal(10, z[4], 9);
        Assert.Equal((z[2] - z[1]) / (z[1] - z[0]), (z[4] - z[3]) / (z[3] - z[2]), 9);
        Assert.True((z[2] - z[1]) / (z[1] - z[0]) is > 1 and < 1.5);
        // Every layer is grouped as soil in slot 1, and nothing goes to slot 0.
        Assert.Equal(4, g.Lines.Count(l => l == "ZGROUP 'soil' slot 1"));
        Assert.DoesNotContain(g.Lines, l => l.Contains("slot 0"));
    }

    [Fact]
    public void Command3_MergeJoinsWedgePairsIntoBricks()
    {
        using var gm = BottomAndTop((x, y) => 10);
        // hei 5 with ratio 1 gives two layers of 25 bricks, each brick made from the two wedges
        // over one cell.
        gm.Run(Meshing("5", "false", "true", "0", "10", "0", "none", "0", "1"));
        var g = gm.ReadGrid("out_Grid.FLAC3D");
        Assert.Equal(2 * 25, g.Count("B8"));
        Assert.Equal(2 * 25, g.Zones.Count);
        Assert.True(g.AllPositive);
        Assert.Equal(100 * 100 * 10, g.Volume, 6);
    }

    [Fact]
    public void Command3_MergeJoinsTrianglesWithTwoEqualLongestSides()
    {
        // Each triangle of the parallelogram has two longest sides; the merge needs the shared one picked in both, whatever came before.
        using var gm = new Gm();
        // The two triangles form a parallelogram with base 20 and height 20, so one brick of 400 ×
        // 10 = 4000 is expected.
        gm.Write("bot.gmm", "20 0 0", "0 0 0", "10 20 0", "10 20 0", "30 20 0", "20 0 0");
        gm.Write("top.gmm", "20 0 10", "0 0 10", "10 20 10", "10 20 10", "30 20 10", "20 0 10");
        gm.Run(Meshing("10", "false", "true", "0", "10", "0", "none", "0", "1"));
        var g = gm.ReadGrid("out_Grid.FLAC3D");
        Assert.Equal(1, g.Count("B8"));
        Assert.Single(g.Zones);
        Assert.True(g.AllPositive);
        Assert.Equal(4000, g.Volume, 6);
    }

    [Theory]
    [InlineData("false")]
    [InlineData("true")]
    public void Command3_TopMeetingTheBottomGivesPyramidsAndTetrahedra(string merge)
    {
        // The top is 0 up to x = 40 and rises to 6 at x = 100. The volume is 100 times the
        // integral of x/10 − 4 from 40 to 100, which is 100 × 180 = 18000.
        using var gm = BottomAndTop((x, y) => Math.Max(0, x / 10 - 4));
        gm.Run(Meshing("2", "true", merge, "0", "6", "0", "none", "2", "1"));
        var g = gm.ReadGrid("out_Grid.FLAC3D");
        // Without merge, pyramids and tetrahedra appear beside the wedges where the top pinches
        // down; with merge, only wedges and bricks remain.
        if (merge == "false")
        {
            Assert.Equal(15, g.Count("P5"));
            Assert.Equal(15, g.Count("T4"));
            Assert.Equal(30, g.Count("W6"));
        }
        else
        {
            Assert.Equal(15, g.Count("W6"));
            Assert.Equal(15, g.Count("B8"));
        }
        Assert.True(g.AllPositive);
        Assert.Equal(18000, g.Volume, 6);
        // With layer groups on and slot2 at 2, the layers get numbered groups in slot 2.
        Assert.Contains("ZGROUP 'soil_1' slot 2", g.Lines);
        Assert.Contains("ZGROUP 'soil_3' slot 2", g.Lines);
    }

    [Fact]
    public void Command3_FixFileSetsAPointInItsLayer()
    {
        using var gm = BottomAndTop((x, y) => 10);
        // With hei 5 the layers span 0..5 and 5..10; the first line sets (40, 40) in layer 1 to 3
        // and the second sets (60, 60) in layer 2 to 8.
        gm.Write("fix.txt", "1 40 40 3", "2 60 60 8");
        gm.Run(Meshing("5", "false", "false", "0", "10", "1", "fix.txt", "0", "1"));
        var g = gm.ReadGrid("out_Grid.FLAC3D");
        var at = g.Points.Values.Where(p => p[0] == 40 && p[1] == 40).Select(p => p[2]).Distinct().OrderBy(v => v);
        // At (40, 40) the layer boundary moves from 5 to 3, so its gridpoints sit at 0, 3 and 10.
        Assert.Equal(new double[] { 0, 3, 10 }, at);
        Assert.True(g.AllPositive);
        // The last layer's fix lowers the top at (60, 60) by 2 over its 8 triangles of 200 m2, in the grid and in the saved top.
        Assert.Equal(100 * 100 * 10 - 2 * 1600 / 3.0, g.Volume, 6);
        Assert.Equal(8, gm.ZAt("out_mesh.gmm", 60, 60));
    }

    [Fact]
    public void Command3_OutputMeshIsTheTopThatWasMeshed()
    {
        using var gm = BottomAndTop((x, y) => 10);
        // zmax 6 lies below the top at 10, so the top is cut to 6 in both the saved mesh and the
        // grid volume.
        gm.Run(Meshing("2", "false", "false", "0", "6", "0", "none", "0", "1"));
        Assert.All(gm.Points("out_mesh.gmm"), p => Assert.Equal(6, p[2], 9));
        Assert.Equal(6 * 100 * 100, gm.ReadGrid("out_Grid.FLAC3D").Volume, 6);
    }

    [Fact]
    public void Command3_NoRangeWritesTheTopUnchangedAndNoZones()
    {
        using var gm = BottomAndTop((x, y) => 10 + x / 10);
        // zmin above zmax leaves no range, so the top is written back unchanged and the grid file
        // is empty.
        gm.Run(Meshing("2", "false", "false", "10000000000", "-10000000000", "0", "none", "0", "1"));
        Assert.Equal(gm.Read("top.gmm"), gm.Read("out_mesh.gmm"));
        Assert.Empty(gm.Read("out_Grid.FLAC3D"));
    }

    [Fact]
    public void Command3_LayersAboveTheTopAreMarkedWithNoPointsAndNoZones()
    {
        using var gm = BottomAndTop((x, y) => 10);
        // Going up to 20 with hei 5 asks for four layers, but only the two below the top at 10 get
        // zones. The two above end the file as No_G and No_Z pairs.
        gm.Run(Meshing("5", "false", "false", "0", "20", "0", "none", "0", "1"));
        var g = gm.ReadGrid("out_Grid.FLAC3D");
        Assert.Equal(2 * 50, g.Zones.Count);
        Assert.Equal(new[] { "No_G", "No_Z", "No_G", "No_Z" }, g.Lines[^4..]);
    }

    [Theory]
    [InlineData("2", "zone import \"finer_fm_Grid.FLAC3D\"", "zone gridpoint merge tolerance-absolute 0.04")]
    [InlineData("1", "impgrid \"finer_fm_Grid.FLAC3D\"", "gen merge 0.04")]
    public void Command9_FinerMeshRaisesThePolygon(string flac, string import, string merge)
    {
        using var gm = new Gm();
        gm.FlatMesh("g", 10);
        // The two runs differ only in the flac argument, which selects the wording of the import
        // and merge lines in the .dat file.
        gm.Run("9", "g", "d", "fm", "false", "4", "2", "false", "false", "100", "false", "none", "2", flac, "35", "35", "65", "35", "65", "65", "35", "65");
        // The vertex inside the square 35..65 rises to 12, while (20, 20) outside stays at 10.
        Assert.Equal(12, gm.ZAt("d\\finer_fm.gmm", 40, 40));
        Assert.Equal(10, gm.ZAt("d\\finer_fm.gmm", 20, 20));
        var g = gm.ReadGrid("d\\finer_fm_Grid.FLAC3D");
        Assert.True(g.AllPositive);
        Assert.Equal(new[] { import, merge }, gm.Read("d\\finer_fm.dat"));
    }

    [Fact]
    public void Command9_PolygonAroundNoVertexLeavesTheMeshAndWritesNoZones()
    {
        using var gm = new Gm();
        gm.FlatMesh("g", 10);
        // The square 42..58 holds no vertex of the 20-spaced mesh, so the mesh is copied unchanged
        // and the grid has no zones. The .dat file still imports it.
        gm.Run("9", "g", "d", "fe", "false", "4", "2", "false", "false", "100", "false", "none", "2", "2", "42", "42", "58", "42", "58", "58", "42", "58");
        Assert.Equal(gm.Read("g.gmm"), gm.Read("d\\finer_fe.gmm"));
        Assert.Empty(gm.ReadGrid("d\\finer_fe_Grid.FLAC3D").Zones);
        Assert.Equal("zone import \"finer_fe_Grid.FLAC3D\"", gm.Read("d\\finer_fe.dat")[0]);
    }

    [Fact]
    public void Command9_InterpolatedNodesTakeZFromThePoints()
    {
        using var gm = new Gm();
        gm.FlatMesh("g", 10);
        gm.Write("pts.txt", "0 0 20", "100 0 20", "0 100 20", "100 100 20", "50 50 20");
        gm.Run("9", "g", "d", "fi", "true", "4", "2", "false", "false", "100", "true", "pts", "5", "2", "35", "35", "65", "35", "65", "65", "35", "65");
        var top = gm.Points("d\\finer_fi.gmm");
        Assert.Contains(top, p => p[0] == 50 && p[1] == 50 && Math.Abs(p[2] - 25) < 1e-9);
        // Points all at 20 plus offset 5 give 25. Every written vertex lies at that level or at
        // 15, the ground plus the offset.
        Assert.All(top, p => Assert.True(Math.Abs(p[2] - 25) < 1e-9 || p[2] == 15));
        var g = gm.ReadGrid("d\\finer_fi_Grid.FLAC3D");
        Assert.True(g.AllPositive);
        Assert.Contains(g.Points.Values, p => p[0] == 50 && p[1] == 50 && Math.Abs(p[2] - 25) < 1e-9);
    }

    [Fact]
    public void Command9_InterpolationWithoutSplitWritesEachTrianglesOwnTop()
    {
        using var gm = new Gm();
        gm.FlatMesh("g", 10);
        gm.Write("pts.txt", "0 0 20", "100 0 20", "0 100 20", "100 100 20", "50 50 20");
        gm.Run("9", "g", "d", "fi", "false", "3", "2", "false", "false", "100", "true", "pts", "5", "2", "32", "35", "65", "35", "65", "68");
        var top = gm.Points("d\\finer_fi.gmm").Chunk(3).ToArray();
        // The summed triangle areas equal the full 100 by 100 square, so no area is lost when each
        // triangle writes its own top.
        Assert.Equal(100 * 100, top.Sum(t => Math.Abs((t[1][0] - t[0][0]) * (t[2][1] - t[0][1]) - (t[2][0] - t[0][0]) * (t[1][1] - t[0][1])) / 2), 9);
        // A triangle at the polygon's edge is raised by hei, to 12; one inside lies on the interpolated layer, at ground plus offset (15) or above.
        Assert.All(top, t => Assert.True(t.All(p => p[2] <= 12) || t.All(p => p[2] >= 15)));
        Assert.True(gm.ReadGrid("d\\finer_fi_Grid.FLAC3D").AllPositive);
    }

    [Theory]
    [InlineData("2", "zone interface '7' create by-face range id @zo_id_int plane ori ", "zone.containing(", "echo off")]
    [InlineData("1", "interface 7 face range id @zo_id_int plane ori ", "z_containing(", "set echo off")]
    public void Command13_InterfacesOnTheFacesInsideThePolygon(string flac, string face, string containing, string echo)
    {
        using var gm = new Gm();
        gm.FlatMesh("g", 10);
        // The flat mesh at 10 gives 8 face lines inside the square, each carrying elevation 10 and
        // ending in dist 0.1. It also gives 8 containing queries at 9.9, 0.1 below the surface.
        // The end, echo and @add_inter lines come just before the last line.
        gm.Run("13", "g", "4", "30", "30", "70", "30", "70", "70", "30", "70", "7", flac, "false");
        var dat = gm.Read("g_add_interface.dat");
        var faces = dat.Where(l => l.Trim().StartsWith(face)).ToArray();
        Assert.Equal(8, faces.Length);
        Assert.All(faces, l => Assert.EndsWith("0 1 dist 0.1", l));
        Assert.All(faces, l => Assert.Contains(" 10 nor ", l));
        Assert.Equal(8, dat.Count(l => l.Contains(containing) && l.EndsWith(",9.9)")));
        Assert.Equal(new[] { "end", echo, "@add_inter" }, dat[^4..^1]);
    }

    [Fact]
    public void Command13_FaceWhoseCentreLiesOnTheLineOfAnEdgeGetsAnInterface()
    {
        using var gm = new Gm();
        gm.FlatMesh("g", 10);
        gm.Run("13", "g", "5", "20", "40", "30", "42", "70", "30", "70", "70", "20", "70", "7", "2", "false");
        // (53.333…, 46.666…) is the centroid of 40 40, 60 40 and 60 60: (40 + 60 + 60)/3 and (40 +
        // 40 + 60)/3.
        Assert.Contains("   zo_po=zone.containing(53.333333333333336,46.666666666666664,9.9)", gm.Read("g_add_interface.dat"));
    }

    [Theory]
    [InlineData("false", "2", 14, "zone import \"hfiner_hf_Grid.FLAC3D\"")]
    [InlineData("false", "1", 14, "impgrid \"hfiner_hf_Grid.FLAC3D\"")]
    [InlineData("true", "2", 10, null)]
    public void Command14_HorizontalFinerMeshRefinesThePolygon(string attach, string flac, double z, string import)
    {
        using var gm = new Gm();
        gm.FlatMesh("g", 10);
        // With attach true, no grid file is written and (40, 40) stays at 10. Otherwise it rises
        // to 14, and the .dat file's first line imports the grid in the chosen wording.
        gm.Run("14", "g", "h", "hf", "4", "false", "false", "100", flac, "1", attach, "30", "30", "70", "30", "70", "70", "30", "70");
        Assert.Equal(z, gm.ZAt("h\\hfiner_hf.gmm", 40, 40));
        Assert.Equal(180, gm.Read("h\\hfiner_hf.gmm").Length);
        Assert.Equal(10, gm.ZAt("h\\hfiner_hf.gmm", 20, 20));
        Assert.Equal(import != null, gm.Exists("h\\hfiner_hf_Grid.FLAC3D"));
        if (import == null) return;
        var g = gm.ReadGrid("h\\hfiner_hf_Grid.FLAC3D");
        Assert.True(g.AllPositive);
        Assert.Equal(4 * 4 * 1200 / 3.0, g.Volume, 6);
        Assert.Equal(import, gm.Read("h\\hfiner_hf.dat")[0]);
    }

    [Fact]
    public void Command14_PolygonAroundOneVertexRaisesEachOfItsCopiesAlike()
    {
        using var gm = new Gm();
        gm.FlatMesh("g", 10);
        // Turns the flat mesh into z = 10 + xy/200, so (40, 40) starts at 10 + 1600/200 = 18 and
        // must end above it.
        gm.Write("g.gmm", gm.Points("g.gmm").Select(p => p[0] + " " + p[1] + " " + (10 + p[0] * p[1] / 200)).ToArray());
        gm.Run("14", "g", "h", "hf", "4", "false", "false", "100", "2", "0.1", "false", "35", "35", "45", "35", "45", "45", "35", "45");
        var z = gm.ZAt("h\\hfiner_hf.gmm", 40, 40);
        Assert.True(z > 18);
        // ZAt already asserts that every copy of the vertex got the same z. The grid must hold
        // exactly one gridpoint there at that height.
        Assert.Single(gm.ReadGrid("h\\hfiner_hf_Grid.FLAC3D").Points.Values, p => p[0] == 40 && p[1] == 40 && p[2] == z);
    }

    [Fact]
    public void Command14_PolygonAroundNoVertexLeavesTheMeshAndWritesNoZones()
    {
        using var gm = new Gm();
        gm.FlatMesh("g", 10);
        // As with command 9, the square 42..58 contains no vertex, so the mesh is unchanged and
        // the grid has no zones.
        gm.Run("14", "g", "h", "he", "4", "false", "false", "100", "2", "1", "false", "42", "42", "58", "42", "58", "58", "42", "58");
        Assert.Equal(gm.Read("g.gmm"), gm.Read("h\\hfiner_he.gmm"));
        Assert.Empty(gm.ReadGrid("h\\hfiner_he_Grid.FLAC3D").Zones);
        Assert.Equal("zone import \"hfiner_he_Grid.FLAC3D\"", gm.Read("h\\hfiner_he.dat")[0]);
    }
}
