using System.Diagnostics;
using System.Globalization;

namespace GM_330.Tests;

// Runs the built GM_330 program in a fresh temporary folder, as a user would.
public sealed class Gm : IDisposable
{
    public readonly string Dir = Directory.CreateTempSubdirectory("gm330_").FullName;

    // The locale the program runs under, when set (LC_ALL), else the machine's.
    public string Locale;

    public void Write(string name, params string[] lines) => File.WriteAllLines(Path.Combine(Dir, name), lines);

    public string[] Read(string name) => File.ReadAllLines(Path.Combine(Dir, name));

    public bool Exists(string name) => File.Exists(Path.Combine(Dir, name));

    public string Run(params string[] args)
    {
        var (output, error, code) = Start(args);
        Assert.True(code == 0, error);
        return output;
    }

    // Starts GM_330 and waits for it to end: what it printed, its errors and its exit code.
    public (string Output, string Error, int Code) Start(params string[] args)
    {
        // The dll path goes in as the first argument, so the current process's executable is what
        // starts GM_330.
        var psi = new ProcessStartInfo(Environment.ProcessPath) { WorkingDirectory = Dir, RedirectStandardOutput = true, RedirectStandardError = true };
        if (Locale != null) psi.Environment["LC_ALL"] = Locale;
        psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "GM_330.dll"));
        foreach (var a in args) psi.ArgumentList.Add(a);
        using var p = Process.Start(psi);
        // Standard output is read in the background while standard error is read here, so neither
        // pipe can fill and stall the child.
        var output = p.StandardOutput.ReadToEndAsync();
        var error = p.StandardError.ReadToEnd();
        // Two minutes at most, so a hung run fails the test instead of blocking the suite.
        Assert.True(p.WaitForExit(120000), "GM_330 did not end");
        return (output.Result, error, p.ExitCode);
    }

    // A flat mesh made by command 1: 20 by 20 cells over 0..100, two triangles a cell, at z.
    public void FlatMesh(string name, double z)
    {
        // Two corner points set the 0..100 extent. The invariant culture keeps a dot decimal under
        // any test-machine culture.
        Write(name + ".txt", "0 0 0", "100 100 " + z.ToString(CultureInfo.InvariantCulture));
        Run("1", name, "20", "45");
        // Command 1 writes name_mesh.gmm. The rename gives later commands the plain name they
        // take.
        File.Move(Path.Combine(Dir, name + "_mesh.gmm"), Path.Combine(Dir, name + ".gmm"));
    }

    public static double D(string s) => double.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Blank lines are skipped. Fields must be separated by single spaces.
    /// </summary>
    public double[][] Points(string name) =>
        Read(name).Where(l => l.Length > 0).Select(l => l.Split(' ').Select(D).ToArray()).ToArray();

    // z of the vertex at (x, y); all copies of it must agree.
    public double ZAt(string name, double x, double y)
    {
        // Coordinates are compared exactly. Single fails both when the vertex is absent and when
        // its copies in neighbouring triangles differ.
        var z = Points(name).Where(p => p[0] == x && p[1] == y).Select(p => p[2]).Distinct().ToArray();
        Assert.Single(z);
        return z[0];
    }

    public Grid ReadGrid(string name) => new Grid(Read(name));

    /// <summary>
    /// A recursive delete removes everything the run wrote, including subfolders.
    /// </summary>
    public void Dispose() => Directory.Delete(Dir, true);
}

// A FLAC3D grid file read back: gridpoints, zones, and each zone's volume and orientation.
public sealed class Grid
{
    public readonly Dictionary<int, double[]> Points = new();
    public readonly List<(string Type, double[][] Nodes)> Zones = new();
    public readonly string[] Lines;

    public Grid(string[] lines)
    {
        Lines = lines;
        foreach (var l in lines)
        {
            // Commas become spaces, so comma-separated and space-separated fields parse alike.
            var f = l.Replace(",", " ").Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (f.Length == 0) continue;
            if (f[0] == "G") Points[int.Parse(f[1])] = new[] { Gm.D(f[2]), Gm.D(f[3]), Gm.D(f[4]) };
            // Skip(3) drops the tag, the type and the zone id. Every gridpoint must come before a
            // zone that names it, or the lookup throws.
            if (f[0] == "Z") Zones.Add((f[1], f.Skip(3).Select(i => Points[int.Parse(i)]).ToArray()));
        }
    }

    public int Count(string type) => Zones.Count(z => z.Type == type);

    static double Det(double[] o, double[] a, double[] b, double[] c)
    {
        double[] u = { a[0] - o[0], a[1] - o[1], a[2] - o[2] }, v = { b[0] - o[0], b[1] - o[1], b[2] - o[2] }, w = { c[0] - o[0], c[1] - o[1], c[2] - o[2] };
        // Scalar triple product, six times the signed tetrahedron volume. Example: o at the origin
        // with unit vectors a, b, c gives 1, a volume of 1/6.
        return u[0] * (v[1] * w[2] - v[2] * w[1]) - u[1] * (v[0] * w[2] - v[2] * w[0]) + u[2] * (v[0] * w[1] - v[1] * w[0]);
    }

    static double Tet(double[] a, double[] b, double[] c, double[] d) => Math.Abs(Det(a, b, c, d)) / 6;

    /// <summary>
    /// Three tetrahedra fill the prism. Example: a unit right triangle lifted by 1 gives 1/6 three
    /// times, 1/2.
    /// </summary>
    static double Prism(double[] a, double[] b, double[] c, double[] a2, double[] b2, double[] c2) => Tet(a, b, c, a2) + Tet(b, c, a2, b2) + Tet(c, a2, b2, c2);

    // FLAC3D numbers p1, p2, p3 as a right-handed frame at p0 in every zone kind.
    public bool AllPositive => Zones.All(z => Det(z.Nodes[0], z.Nodes[1], z.Nodes[2], z.Nodes[3]) > 0);

    /// <summary>
    /// Volumes are summed as absolute values, so inverted zones still add up; orientation is
    /// checked only by AllPositive.
    /// </summary>
    public double Volume => Zones.Sum(z =>
    {
        var p = z.Nodes;
        // P5 splits its base p0 p1 p4 p2 along p0-p4 under apex p3. Any type not matched is taken
        // as an eight-node brick, split the same way into two prisms.
        return z.Type switch
        {
            "T4" => Tet(p[0], p[1], p[2], p[3]),
            "P5" => Tet(p[0], p[1], p[4], p[3]) + Tet(p[0], p[4], p[2], p[3]),
            "W6" => Prism(p[0], p[1], p[3], p[2], p[4], p[5]),
            _ => Prism(p[0], p[1], p[4], p[3], p[6], p[7]) + Prism(p[0], p[4], p[2], p[3], p[7], p[5]),
        };
    });
}
