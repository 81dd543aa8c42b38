// Replacement for the data web service (the six "https://script.google.com/macros/s/SCRIPT_ID_.../exec"
// sheets DataManager fetches on a first run): an HTTP server on 127.0.0.1 answering
// GET /SCRIPT_ID_xxx/exec with the JSON file SCRIPT_ID_xxx.json of a data folder, 404 otherwise.
// Run: DataService PORT FOLDER   (or DataServer.Start(port, folder) in-process).
using System;
using System.IO;
using System.Net;
using System.Threading;

public class DataServer
{
    static readonly string[] Sheets = { "SCRIPT_ID_USER", "SCRIPT_ID_TIME", "SCRIPT_ID_CHARACTER",
        "SCRIPT_ID_COLLECTION", "SCRIPT_ID_MY_COLLECTION", "SCRIPT_ID_QUEST" };

    readonly HttpListener listener = new HttpListener();
    readonly string folder;

    DataServer(int port, string folder)
    {
        this.folder = folder;
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public static DataServer Start(int port, string folder) => new DataServer(port, folder);

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); }
            catch (Exception) { return; }
            try { Answer(ctx); }
            catch (Exception) { }
        }
    }

    void Answer(HttpListenerContext ctx)
    {
        string[] parts = ctx.Request.Url.AbsolutePath.Trim('/').Split('/');
        string file = parts.Length == 2 && parts[1] == "exec" && Array.IndexOf(Sheets, parts[0]) >= 0
            ? Path.Combine(folder, parts[0] + ".json") : null;
        if (ctx.Request.HttpMethod == "GET" && file != null && File.Exists(file))
        {
            byte[] body = File.ReadAllBytes(file);
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
        }
        else
        {
            ctx.Response.StatusCode = 404;
        }
        ctx.Response.Close();
    }

    static void Main(string[] args)
    {
        Start(int.Parse(args[0]), args[1]);
        Console.WriteLine("Data service on http://127.0.0.1:" + args[0] + "/ serving " + args[1]);
        Thread.Sleep(Timeout.Infinite);
    }
}
