// Stand-in for the studio's web server: serves the game list that RateMe downloads and stores the
// list that its upload step sends. Listens on 127.0.0.1 only: args are the port (default 5080)
// and the list's file (default RateMeLinks.json beside this program).
var app = WebApplication.Create();
var file = args.Length > 1 ? args[1] : Path.Combine(app.Environment.ContentRootPath, "RateMeLinks.json");
app.MapGet("/Studio/RateMeLinks.json", () => Results.Text(File.ReadAllText(file), "application/json"));
app.MapMethods("/Studio/UpdateGames.php", new[] { "GET", "POST" }, async (HttpRequest request) =>
{
	string json = request.HasFormContentType ? (await request.ReadFormAsync())["json"] : request.Query["json"];
	if (string.IsNullOrEmpty(json)) return Results.BadRequest("no json");
	File.WriteAllText(file, json);
	return Results.Ok("updated");
});
app.Run("http://127.0.0.1:" + (args.Length > 0 ? args[0] : "5080"));
