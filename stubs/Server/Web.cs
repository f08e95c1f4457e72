// Part of the stand-in for the game's servers.
// The web services of the server stand-in: /GAME/<folder>/<name>.jsp is answered by the static method
// <name> of Web, which takes the request's fields (query and form) and returns the reply's text; each
// group of services is a file of its own (Web.<Group>.cs). A path with no method answers 404.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Web;

static partial class Web
{
	public static void serve(HttpListenerContext c)
	{
		Dictionary<string, string> f = new Dictionary<string, string>();
		foreach (var q in new[] { c.Request.Url.Query.TrimStart('?'), new StreamReader(c.Request.InputStream).ReadToEnd() })
		{
			var v = HttpUtility.ParseQueryString(q);
			foreach (string k in v.AllKeys)
				if (k != null) f[k] = v[k];
		}
		MethodInfo m = typeof(Web).GetMethod(Path.GetFileNameWithoutExtension(c.Request.Url.AbsolutePath), BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
		string reply = null;
		if (m != null)
			lock (Data.all)
				reply = (string)m.Invoke(null, new object[] { f });
		if (reply == null)
			c.Response.StatusCode = 404;
		else
		{
			byte[] b = Encoding.UTF8.GetBytes(reply);
			c.Response.OutputStream.Write(b, 0, b.Length);
		}
		c.Response.Close();
	}
}
