/*
 * Runs the leaderboard scene against LeaderboardServer on a free loopback port, or against an
 * unused port with no server, and reads rows, name and score back from Host.State and the board
 * from /getinfo. StartServer seeds the board with an upload before the scene loads, so the rows
 * shown right after Load come from it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test points the example's leaderboard scene at a loopback port, with or without the server stand-in.
public class LeaderboardTests
{
    static readonly HttpClient client = new HttpClient();

    /// <summary>
    /// Blocks for the answer; a failed request surfaces from Result as an AggregateException.
    /// </summary>
    static string Get(string path) => client.GetStringAsync("http://" + Host.leaderboardAddr + path).Result;

    static void PointAtFreePort()
    {
        // Port 0 makes the system pick a free port, which is read back and then released for the
        // server to take.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Host.leaderboardAddr = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
    }

    static void StartServer(string board)
    {
        PointAtFreePort();
        string port = Host.leaderboardAddr.Split(':')[1];
        // A server that fails, or is closed when the test host exits, must not take the host down:
        // a server that never answers fails the test below instead.
        new Thread(() => { try { LeaderboardServer.Main(new[] { port }); } catch (Exception) { } }) { IsBackground = true }.Start();
        // Retries the seeding upload up to 50 times, 100 ms apart, about 5 s in all; the 51st
        // failure is not caught and fails the test.
        for (int i = 0; ; i++)
        {
            try { Get("/upload/" + Uri.EscapeDataString(board)); return; }
            catch (AggregateException) when (i < 50) { Thread.Sleep(100); }
        }
    }

    /// <summary>
    /// The rows are the part of the state before the first semicolon.
    /// </summary>
    static string Rows() => Host.State().Split(';')[0];

    [Fact]
    public void RowsShowTheServersBoardInItsOrder()
    {
        StartServer("Zed:1|Amy:2|Bo:3|Cy:4|Di:5|Ed:6|Flo:7|Gus:8|Hal:9|Ivy:10");
        Host.Load("LeaderBoard_Online");
        Assert.Equal("LeaderBoard_Online: Zed 1 | Amy 2 | Bo 3 | Cy 4 | Di 5 | Ed 6 | Flo 7 | Gus 8 | Hal 9 | Ivy 10", Rows());
    }

    [Fact]
    public void SubmitPutsTheScoreInAtItsRankAndUploadsOnlyTheFirstGoodName()
    {
        StartServer("A:2|B:4|C:6|D:8|E:10|F:12|G:14|H:16|I:18|J:20");
        Counter.jump_count = 5;
        Host.Load("LeaderBoard_Online");
        Assert.EndsWith("; score 5", Host.State());
        // A name with a colon is refused: the name field shows invalid name and the server's board
        // is unchanged.
        Host.Run("type Bad:Name");
        Host.Run("send Submit doSubmit");
        Assert.Contains("; name invalid name;", Host.State());
        Assert.StartsWith("A:2|B:4|C:6|", Get("/getinfo"));
        Host.Run("type New Player");
        Host.Run("send Submit doSubmit");
        // Score 5 goes in between 4 and 6, and J:20 falls off the end, keeping ten entries.
        string board = "A:2|B:4|New Player:5|C:6|D:8|E:10|F:12|G:14|H:16|I:18";
        Assert.Equal(board, Get("/getinfo"));
        Assert.Equal("LeaderBoard_Online: " + board.Replace(":", " ").Replace("|", " | "), Rows());
        Host.Run("type Second");
        Host.Run("send Submit doSubmit");
        // A second submit from the same scene uploads nothing.
        Assert.Equal(board, Get("/getinfo"));
    }

    [Fact]
    public void WithoutTheServerTheFailureIsLoggedAndASubmitTakesTheFirstEmptyRow()
    {
        PointAtFreePort();
        Counter.jump_count = 3;
        TextWriter stderr = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try { Host.Load("LeaderBoard_Online"); }
        finally { Console.SetError(stderr); }
        Assert.Contains(Host.leaderboardAddr, log.ToString());
        Assert.Equal("LeaderBoard_Online: " + string.Join(" | ", Enumerable.Range(1, 10).Select(i => "Player" + i + " 0")), Rows());
        Host.Run("type Ann");
        Host.Run("send Submit doSubmit");
        // Ann 3 takes the first row, and the ten placeholder rows shift down, losing Player10.
        Assert.Equal("LeaderBoard_Online: Ann 3 | " + string.Join(" | ", Enumerable.Range(1, 9).Select(i => "Player" + i + " 0")), Rows());
    }
}
