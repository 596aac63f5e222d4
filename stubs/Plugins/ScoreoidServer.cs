// Stand-in for the Scoreoid web service: an HttpListener on loopback that answers
// POST /api/createScore with a small XML answer built from the username and score it received.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Web;

public class ScoreoidServer
{
	readonly HttpListener listener = new HttpListener();

	public string Address { get; private set; }

	// Listens on a free loopback port; Address is the scheme and host to put in UNITY_WWW_HOST.
	public ScoreoidServer()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Address = "http://127.0.0.1:" + port;
		listener.Prefixes.Add(Address + "/");
		listener.Start();
		listener.BeginGetContext(Answer, null);
	}

	void Answer(IAsyncResult result)
	{
		HttpListenerContext context;
		try
		{
			context = listener.EndGetContext(result);
			listener.BeginGetContext(Answer, null);
		}
		catch (Exception)
		{
			return;
		}
		string answer = "<error>Not found</error>";
		context.Response.StatusCode = 404;
		if (context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath == "/api/createScore")
		{
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			var fields = HttpUtility.ParseQueryString(body);
			answer = "<success username=\"" + SecurityElement.Escape(fields["username"]) + "\" score=\"" + SecurityElement.Escape(fields["score"]) + "\">The score has been saved</success>";
			context.Response.StatusCode = 200;
		}
		byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" + answer);
		context.Response.ContentType = "text/xml";
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	public void Stop() { listener.Close(); }
}
