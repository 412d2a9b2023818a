// Stand-in for the speech-perception data service that SpeechPerceptionTest.FetchAsync calls.
// It serves GET /api/spt/{key} with the text of {records}/{key}.json, or 404 where no such file
// is; it makes up no record. Start it with --urls http://127.0.0.1:5080 [--records DIR].
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
var records = builder.Configuration["records"] ?? Path.Combine(AppContext.BaseDirectory, "records");

app.MapGet("/api/spt/{key}", (string key) =>
{
    var path = Path.Combine(records, key + ".json");
    return File.Exists(path)
        ? Results.Text(File.ReadAllText(path), "application/json")
        : Results.NotFound();
});

app.Run();
