// Stand-in for the game's stats server: HTTP on 127.0.0.1, state in memory, each request answered
// from what earlier requests sent (sessions, characters, matches, careers).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace StatsServer
{
	public class Character
	{
		public int Id, Session, Level, Glory, Experience, Matches, Losses;
		public string Name, Creator, Perks;
		public bool Finished;
	}

	public class Server : IDisposable
	{
		public readonly List<Character> Characters = new List<Character>();
		public readonly List<NameValueCollection> Matches = new List<NameValueCollection>();
		public string Url { get; private set; }
		private readonly HttpListener listener = new HttpListener();
		private readonly System.Random random = new System.Random(1);
		private int sessions;

		// Listens on a free loopback port.
		public Server()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = "http://127.0.0.1:" + port + "/";
			listener.Prefixes.Add(Url);
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Dispose() { listener.Close(); }

		private void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				string body = new StreamReader(context.Request.InputStream).ReadToEnd();
				object reply;
				lock (Characters) reply = Answer(context.Request.Url.AbsolutePath.Trim('/'), HttpUtility.ParseQueryString(body));
				context.Response.StatusCode = reply == null ? 404 : 200;
				byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply ?? new { }));
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}

		private static int Int(NameValueCollection form, string key)
		{
			int.TryParse(form[key], out int value);
			return value;
		}

		private IEnumerable<Character> ByGlory(IEnumerable<Character> characters)
		{
			return characters.OrderByDescending(c => c.Glory).ThenBy(c => c.Id);
		}

		private object Answer(string path, NameValueCollection form)
		{
			Character own = Characters.Find(c => c.Id == Int(form, "id"));
			switch (path)
			{
				case "session":
					return new { id = ++sessions };
				case "career/start":
					own = new Character { Id = Characters.Count + 1, Session = Int(form, "session"), Name = form["name"], Creator = form["creator"] ?? string.Empty };
					Characters.Add(own);
					own.Level = Int(form, "level");
					own.Perks = form["perks"];
					return new { id = own.Id };
				case "character/update":
					if (own == null) return null;
					own.Level = Int(form, "level");
					own.Perks = form["perks"];
					own.Glory += Int(form, "glory");
					own.Experience += Int(form, "experience");
					if (Int(form, "perkAdded") == 0)
					{
						own.Matches++;
						if (Int(form, "won") == 0) own.Losses++;
					}
					return new { };
				case "match/end":
					Matches.Add(form);
					return new { };
				case "career/end":
					if (own == null) return null;
					own.Finished = true;
					own.Glory = Int(form, "glory");
					return new { };
				case "topten":
					return ByGlory(Characters.Where(c => c.Finished)).Take(10).Select(c => new object[] { c.Name, c.Glory });
				case "career/position":
					return new { position = ByGlory(Characters.Where(c => c.Finished)).ToList().IndexOf(own) + 1 };
				case "topcharacters":
					return ByGlory(Characters).Take(10).Select(c => new[] { c.Name, c.Creator, c.Level.ToString(), c.Matches.ToString(), c.Glory.ToString() });
				case "stats":
					List<Character> chosen = Characters.Where(c => form["player"] == null || c.Creator == form["player"]).ToList();
					return new[] { new[] { chosen.Sum(c => c.Matches), chosen.Sum(c => c.Glory), chosen.Count, chosen.Sum(c => c.Losses) }.Select(n => n.ToString()) };
				case "opponent":
					List<Character> found = Characters.Where(c => c.Level == Int(form, "opponentLevel") && c.Id != Int(form, "id")).ToList();
					if (found.Count == 0) return new { };
					Character pick = found[random.Next(found.Count)];
					return new { id = pick.Id, name = pick.Name, level = pick.Level, creator = pick.Creator, perks = pick.Perks };
			}
			return null;
		}
	}
}
