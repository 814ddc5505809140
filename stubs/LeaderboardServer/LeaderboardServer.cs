// Stand-in for the game's leaderboard server, which can't be had here. It listens on 127.0.0.1 (port 5000
// unless its one argument gives another) and holds one board: ten entries "name:score" joined by "|".
// GET /getinfo answers the board; GET /upload/<board> takes the URL-decoded board and answers it back.
using System;
using System.Linq;
using System.Net;
using System.Text;

public static class LeaderboardServer
{
    public static void Main(string[] args)
    {
        string board = string.Join("|", Enumerable.Range(1, 10).Select(i => "Player" + i + ":99"));
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + (args.Length > 0 ? args[0] : "5000") + "/");
        listener.Start();
        Console.WriteLine("leaderboard on " + listener.Prefixes.First());
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string path = context.Request.RawUrl;
            if (path.StartsWith("/upload/")) board = Uri.UnescapeDataString(path.Substring("/upload/".Length));
            else if (path != "/getinfo") context.Response.StatusCode = 404;
            byte[] body = Encoding.UTF8.GetBytes(context.Response.StatusCode == 404 ? "not found" : board);
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
