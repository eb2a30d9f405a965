// Stand-in for the two web APIs the Search Songs page calls, the tracks API and the video search
// API, which these machines cannot reach. It listens on 127.0.0.1 and answers from the catalogue
// shipped beside it (catalogue.json); every track streams the audio file shipped beside it
// (track.mp3). A request without its client id or key is refused.
// Start: dotnet run --project stubs/MusicApi [port], then set TRACKS_API and VIDEO_API to the
// address it prints.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;

var api = MusicApi.Start(args.Length > 0 ? int.Parse(args[0]) : 5080);
Console.WriteLine("Listening on " + api.Address);
System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);

public class MusicApi
{
    readonly HttpListener listener = new HttpListener();
    readonly JsonArray catalogue = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "catalogue.json"))).AsArray();
    readonly byte[] audio = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "track.mp3"));

    public string Address { get; }

    MusicApi(int port)
    {
        Address = "http://127.0.0.1:" + port;
        listener.Prefixes.Add(Address + "/");
    }

    public static MusicApi Start(int port)
    {
        var api = new MusicApi(port);
        api.listener.Start();
        new System.Threading.Thread(api.Serve) { IsBackground = true }.Start();
        return api;
    }

    void Serve()
    {
        while (true)
        {
            var context = listener.GetContext();
            try
            {
                Answer(context.Request, context.Response);
            }
            finally
            {
                context.Response.Close();
            }
        }
    }

    void Answer(HttpListenerRequest request, HttpListenerResponse response)
    {
        var query = request.QueryString;
        var path = request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
        if (string.IsNullOrEmpty(query[path.FirstOrDefault() == "youtube" ? "key" : "client_id"]))
        {
            response.StatusCode = 401;
            return;
        }
        // Matching is a case-insensitive substring test on the title alone, unlike the real search
        // services, which rank results by relevance.
        var found = catalogue.Where(t => ((string)t["title"]).Contains(query["q"] ?? "", StringComparison.OrdinalIgnoreCase));
        if (path.SequenceEqual(new[] { "tracks.json" }))
        {
            Send(response, new JsonArray(found.Take(int.Parse(query["limit"] ?? "50")).Select(t => (JsonNode)new JsonObject
            {
                ["title"] = (string)t["title"],
                ["uri"] = Address + "/tracks/" + t["id"],
                ["genre"] = (string)t["genre"],
                ["artwork_url"] = (string)t["artwork_url"],
            }).ToArray()));
        }
        else if (path.Length == 3 && path[0] == "tracks" && path[2] == "stream"
            && catalogue.Any(t => (string)t["id"] == path[1]))
        {
            response.ContentType = "audio/mpeg";
            response.OutputStream.Write(audio);
        }
        else if (path.SequenceEqual(new[] { "youtube", "v3", "search" }))
        {
            Send(response, new JsonObject
            {
                ["items"] = new JsonArray(found.Take(int.Parse(query["maxResults"] ?? "5")).Select(t => (JsonNode)new JsonObject
                {
                    // Every result is marked as a video, while the real video search can also
                    // return channels and playlists unless the request limits the type.
                    ["id"] = new JsonObject { ["kind"] = "youtube#video", ["videoId"] = (string)t["videoId"] },
                    ["snippet"] = new JsonObject
                    {
                        ["publishedAt"] = (string)t["publishedAt"],
                        ["title"] = (string)t["title"],
                        ["channelTitle"] = (string)t["channel"],
                        ["thumbnails"] = new JsonObject { ["medium"] = new JsonObject { ["url"] = "https://example.com/thumbnails/" + t["videoId"] + ".jpg" } },
                    },
                }).ToArray()),
            });
        }
        else
        {
            response.StatusCode = 404;
        }
    }

    static void Send(HttpListenerResponse response, JsonNode json)
    {
        response.ContentType = "application/json";
        response.OutputStream.Write(JsonSerializer.SerializeToUtf8Bytes(json));
    }
}
