/*
 * Gives the test classes one shared sandbox. The static constructor walks up from the test
 * binary's folder until it finds the shipped SQL script, and treats that folder as the repository
 * root. It copies Assets into a new temp folder and points Application's data paths there, so
 * tests only change the copy. It then picks a free loopback port and routes HTTP through it via
 * http_proxy, for a server one stats test starts. The test constructors call FreshDb, and Query
 * and Capture read results back. Parallel runs are turned off because all of this is process-wide
 * state.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Points the game at a temp copy of the repo's Assets and the IP-lookup stand-in at a free port.
/// </summary>
static class Env
{
    public static readonly string Repo;
    public static readonly string Db;
    public static readonly int ProxyPort;

    static Env()
    {
        Repo = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(Repo, "Assets/StreamingAssets/game.sql")))
        {
            // TrimEnd strips the trailing slash that BaseDirectory carries, so GetDirectoryName
            // drops a real folder rather than only the slash.
            Repo = Path.GetDirectoryName(Repo.TrimEnd('/'));
        }
        // The Guid makes the folder new on each run, so File.Copy in Copy never meets an existing
        // target file.
        string temp = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());
        Copy(Path.Combine(Repo, "Assets"), Path.Combine(temp, "Assets"));
        Application.dataPath = Path.Combine(temp, "Assets");
        Application.persistentDataPath = Path.Combine(temp, "Persistent");
        Db = Application.dataPath + "/StreamingAssets/game.db";

        // Port 0 lets the OS choose a free port. The listener is stopped at once so that the later
        // server process can bind that port.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        ProxyPort = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ProxyPort);
        Environment.SetEnvironmentVariable("no_proxy", "");
    }

    static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        foreach (string dir in Directory.GetDirectories(from)) Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
    }

    /// <summary>Closes the game's connection and makes its database anew from the shipped SQL.</summary>
    public static void FreshDb()
    {
        // Closing the game's connection first releases the file so Delete can remove it before the
        // script recreates it.
        DbManagerEx.CloseDBConnection();
        File.Delete(Db);
        DbManager db = new DbManager("URI=file:" + Db, false);
        db.ExecuteNonQuery(File.ReadAllText(Path.Combine(Repo, "Assets/StreamingAssets/game.sql")));
        db.CloseSqlConnection();
    }

    /// <summary>
    /// Runs the SQL on the game's own shared connection and returns the first column of the first
    /// row, or null when there is no row.
    /// </summary>
    public static object Query(string sql)
    {
        using (var cmd = DbManagerEx.GetInstance(false).dbConnection.CreateCommand())
        {
            cmd.CommandText = sql;
            return cmd.ExecuteScalar();
        }
    }

    public static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // The finally restores the real console even if the action throws. In that case the
        // exception propagates and the captured text is not returned.
        try { action(); } finally { Console.SetOut(console); }
        return output.ToString();
    }
}
