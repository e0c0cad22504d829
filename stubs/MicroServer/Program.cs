// Stand-in for the web service that MicroService and WebClientEx call (http://www.docservice.example/Micro/... and http://www.converter.example/Micro/..., reached through HTTP_PROXY=http://127.0.0.1:PORT): an ASP.NET Core minimal API on 127.0.0.1 with its state in memory.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

public class Program
{
    /// <summary>The app's Constants.DelayTime: one free use per this many hours.</summary>
    public const int DelayHours = 4;

    /// <summary>The document operations: each copies its stored input(s) to a new stored name.</summary>
    public static readonly string[] DocumentOperations =
    {
        "ConvertFile", "CompressPdf", "CompressPdfWithResult", "FlattenPdf", "MergePdf", "FetchPages", "DeletePages",
        "RotatePages", "ReorderPages", "ExtractText", "ExtractImage", "EncryptPdf", "DecryptPdf",
    };

    public static void Main(string[] args) => Build(args).Run();

    /// <summary>The state of a built server (purchases, last uses, stored files).</summary>
    public static MicroState State(WebApplication app) => app.Services.GetRequiredService<MicroState>();

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Configuration["AllowedHosts"] = "*";
        if (string.IsNullOrWhiteSpace(builder.Configuration["urls"]))
            builder.WebHost.UseUrls("http://127.0.0.1:5080");
        // CompressPdfWithResult answers {"File": ..., "Size": ...} as the app's CompressResult spells it.
        builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
        builder.Services.AddSingleton<MicroState>();

        var app = builder.Build();
        var state = app.Services.GetRequiredService<MicroState>();
        app.Lifetime.ApplicationStopped.Register(state.DeleteFolder);
        var micro = app.MapGroup("/Micro");

        micro.MapGet("/MarkLastUsed", (HttpRequest r) =>
            Results.Json(state.MarkLastUsed(Q(r, "deviceId"), Q(r, "appName")).ToString("o")));
        micro.MapGet("/GetLastUsed", (HttpRequest r) =>
            state.LastUsed.TryGetValue((Q(r, "deviceId"), Q(r, "appName")), out var t)
                ? Results.Json(t.ToString("o"))
                : Results.Text("null", "application/json")); // none yet: JSON null (Results.Json(null) sends an empty body)
        micro.MapGet("/CanProcess", (HttpRequest r) =>
            Results.Json(state.MinutesToWait(Q(r, "deviceId"), Q(r, "appName"))));
        micro.MapGet("/InsertPurchase", (HttpRequest r) =>
            Results.Json(state.AddPurchase(Q(r, "platform"), Q(r, "deviceId"), Q(r, "model"), Q(r, "version"), Q(r, "appName"),
                Q(r, "appVersion"), Q(r, "item"), bool.TryParse(Q(r, "status"), out var ok) && ok).Id));

        micro.MapPost("/UploadFile", async (HttpRequest r) =>
        {
            if (!r.HasFormContentType)
                return Results.BadRequest();
            var form = await r.ReadFormAsync();
            var names = new List<string>();
            foreach (var file in form.Files)
            {
                var name = state.NewName(Path.GetExtension(file.FileName));
                using (var output = File.Create(state.PathOf(name)))
                    await file.CopyToAsync(output);
                names.Add(name);
            }
            return Results.Json(names);
        });
        micro.MapGet("/DownloadFile", (HttpRequest r) =>
            state.Find(Q(r, "fileName")) is string path ? Results.File(path, "application/octet-stream") : Results.NotFound());

        foreach (var op in DocumentOperations)
            micro.MapGet("/" + op, (HttpRequest r) =>
            {
                var inputs = op == "MergePdf"
                    ? Q(r, "files").Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                    : new[] { Q(r, "fileName") };
                var outputType = Q(r, "outputType").Trim().TrimStart('.');
                var name = state.CopyToNewName(inputs, op == "ConvertFile" && outputType.Length > 0 ? "." + outputType : null);
                if (name == null)
                    return Results.NotFound();
                return op == "CompressPdfWithResult"
                    ? Results.Json(new { File = name, Size = new FileInfo(state.PathOf(name)).Length })
                    : Results.Json(name);
            });
        return app;
    }

    static string Q(HttpRequest r, string key) => r.Query[key].ToString();
}

/// <summary>One InsertPurchase call as the app sent it.</summary>
public record PurchaseRecord(string Id, DateTime Time, string Platform, string DeviceId, string Model, string Version,
    string AppName, string AppVersion, string Item, bool Status);

/// <summary>The server's memory: one per built server (a fresh server starts empty, as a restart does).</summary>
public class MicroState
{
    readonly List<PurchaseRecord> _purchases = new List<PurchaseRecord>();
    int _lastPurchaseId;

    /// <summary>Where uploaded and produced files are stored (a new temp folder, deleted when the server stops).</summary>
    public string Folder { get; } = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "MicroServer", Guid.NewGuid().ToString("N"))).FullName;

    /// <summary>Last use (UTC) by (deviceId, appName).</summary>
    public ConcurrentDictionary<(string DeviceId, string AppName), DateTime> LastUsed { get; } = new ConcurrentDictionary<(string, string), DateTime>();

    /// <summary>A snapshot of the recorded purchase attempts, oldest first.</summary>
    public IReadOnlyList<PurchaseRecord> Purchases { get { lock (_purchases) return _purchases.ToArray(); } }

    public DateTime MarkLastUsed(string deviceId, string appName) => LastUsed[(deviceId, appName)] = DateTime.UtcNow;

    /// <summary>Whole minutes (rounded up) until the next free use; 0 when allowed.</summary>
    public long MinutesToWait(string deviceId, string appName)
    {
        if (!LastUsed.TryGetValue((deviceId, appName), out var last))
            return 0;
        var left = last.AddHours(Program.DelayHours) - DateTime.UtcNow;
        return left <= TimeSpan.Zero ? 0 : (long)Math.Ceiling(left.TotalMinutes);
    }

    public PurchaseRecord AddPurchase(string platform, string deviceId, string model, string version, string appName,
        string appVersion, string item, bool status)
    {
        var record = new PurchaseRecord(Interlocked.Increment(ref _lastPurchaseId).ToString(), DateTime.UtcNow, platform,
            deviceId, model, version, appName, appVersion, item, status);
        lock (_purchases)
            _purchases.Add(record);
        return record;
    }

    public string NewName(string extension) => Guid.NewGuid().ToString("N") + extension;

    public string PathOf(string name) => Path.Combine(Folder, name);

    /// <summary>The full path of a stored file, or null when there is none by that name.</summary>
    public string Find(string name)
    {
        var file = Path.GetFileName(name ?? "");
        return file.Length > 0 && File.Exists(PathOf(file)) ? PathOf(file) : null;
    }

    /// <summary>Writes the stored inputs, concatenated, under a new name (extension: the given one or the first input's); null when one is missing.</summary>
    public string CopyToNewName(string[] inputs, string extension)
    {
        var paths = inputs.Select(Find).ToArray();
        if (paths.Length == 0 || paths.Contains(null))
            return null;
        var name = NewName(extension ?? Path.GetExtension(paths[0]));
        using (var output = File.Create(PathOf(name)))
            foreach (var path in paths)
                using (var input = File.OpenRead(path))
                    input.CopyTo(output);
        return name;
    }

    public void DeleteFolder()
    {
        try { Directory.Delete(Folder, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
    }
}
