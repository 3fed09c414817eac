// Stand-in for the online score server: keeps each name's best score in memory and answers the
// game's three requests on http://127.0.0.1:PORT/.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public class LeaderboardServer
{
	Dictionary<string, int> m_best = new Dictionary<string, int>();
	HttpListener m_listener = new HttpListener();

	public static void Main(string[] _args)
	{
		int port = _args.Length > 0 ? int.Parse(_args[0]) : 5080;
		new LeaderboardServer().Start(port);
		Console.WriteLine("leaderboard server on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	public virtual void Start(int _port)
	{
		m_listener.Prefixes.Add("http://127.0.0.1:" + _port + "/");
		m_listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public virtual void Stop()
	{
		m_listener.Close();
	}

	void Serve()
	{
		while (m_listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = m_listener.GetContext();
			}
			catch (HttpListenerException)
			{
				return;
			}
			catch (ObjectDisposedException)
			{
				return;
			}
			string name = context.Request.QueryString["name"] ?? string.Empty;
			string answer;
			lock (m_best)
			{
				switch (context.Request.Url.AbsolutePath.TrimEnd('/').Split('/').Last())
				{
				case "score":
					Post(name, int.Parse(context.Request.QueryString["score"]));
					answer = string.Empty;
					break;
				case "rank":
					answer = Rank(name);
					break;
				case "list":
					answer = List(int.Parse(context.Request.QueryString["index"]));
					break;
				default:
					context.Response.StatusCode = 404;
					answer = "not found";
					break;
				}
			}
			byte[] body = Encoding.UTF8.GetBytes(answer);
			context.Response.ContentType = "text/plain; charset=utf-8";
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	// Best score first, then name.
	List<KeyValuePair<string, int>> Ordered()
	{
		return m_best.OrderByDescending(_entry => _entry.Value).ThenBy(_entry => _entry.Key, StringComparer.Ordinal).ToList();
	}

	// A score of 0 registers the name without lowering anything.
	void Post(string _name, int _score)
	{
		int best;
		m_best[_name] = m_best.TryGetValue(_name, out best) ? Math.Max(best, _score) : _score;
	}

	// "rank<TAB>best" from rank 1, or "0" for an unknown name.
	string Rank(string _name)
	{
		if (!m_best.ContainsKey(_name))
			return "0";
		return (Ordered().FindIndex(_entry => _entry.Key == _name) + 1) + "\t" + m_best[_name];
	}

	// Up to 200 entries from the _index-th best, as name and score fields.
	string List(int _index)
	{
		return string.Join("\t", Ordered().Skip(_index).Take(200).Select(_entry => _entry.Key + "\t" + _entry.Value));
	}
}
