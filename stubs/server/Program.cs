// Stand-in for the game's server (game/*.php) and for the Facebook Graph API, in memory; the
// player and friends come from graph.json. Start: server --urls http://127.0.0.1:PORT
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

var app = WebApplication.Create(args);
var graph = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "graph.json")));
var people = graph["friends"]["data"].AsArray().Append(graph).ToList();
string Name(string id) => (string)people.FirstOrDefault(p => (string)p["id"] == id)?["name"] ?? "Guest " + id;
var best = new Dictionary<string, int>();
var challenges = new List<Challenge>();
var users = 0;

app.Use(async (context, next) =>
{
	// Any non-empty access_token passes here, whereas the Graph API rejects a token it cannot
	// validate; paths under /game need none.
	if (context.Request.Path.StartsWithSegments("/game") || !string.IsNullOrEmpty(context.Request.Query["access_token"]))
		await next();
	else
		context.Response.StatusCode = 400;
});

app.MapGet("/game/setUser.php", () => (++users).ToString());

app.MapPost("/game/setScore.php", async (HttpRequest request) =>
{
	var form = await request.ReadFormAsync();
	string id = form["id"], no = form["no"], score = form["score_current"];
	best[id] = Math.Max(best.GetValueOrDefault(id), int.Parse(form["score_total"]));
	if (form["status"] == "challenge" && no == "")
		challenges.Add(new Challenge { no = (challenges.Count + 1).ToString(), player = id, enemy = form["id2"], player_score = score });
	else if (form["status"] == "challenge" && challenges.Find(c => c.no == no) is Challenge played)
		(played.enemy_score, played.status) = (score, "close");
	return "OK";
});

app.MapGet("/game/getChallenge.php", (string id) => challenges.Where(c => c.player == id || c.enemy == id)
	.Select(c => new { c.no, player_name = Name(c.player), c.player_score, enemy_name = Name(c.enemy), c.enemy_score, c.status }));

app.MapPost("/game/getFriendsLeaderboard.php", async (HttpRequest request) =>
	JsonNode.Parse((await request.ReadFormAsync())["json"])["data"].AsArray().Where(f => best.ContainsKey((string)f["id"]))
		.Select(f => new { name = (string)f["name"], score = best[(string)f["id"]] }).OrderByDescending(f => f.score));

app.MapGet("/me", () => graph);
app.MapGet("/me/friends", () => graph["friends"]);
app.MapGet("/{id}/picture", () => Results.File(Convert.FromBase64String("R0lGODlhAQABAIAAAAAAAP///yH5BAEAAAAALAAAAAABAAEAAAIBRAA7"), "image/gif"));
app.Run();

class Challenge
{
	public string no, player, enemy, player_score, enemy_score = "", status = "open";
}
