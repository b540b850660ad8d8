/*
 * Starts the site once for all tests in the "site" collection and hands them independent Browser
 * sessions. The constructor walks up from the test output folder to the folder holding start.sh,
 * deletes the database so a fresh one is used, asks the OS for a free loopback port, runs start.sh
 * with PORT set, and polls until Service1.asmx answers. Each Browser has its own cookie container,
 * so each one is a separate login session. Submit copies a page's hidden inputs and overlays the
 * given fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace gbookmdb.Tests
{
	// 按 README 的方式启动网站（start.sh）：127.0.0.1 的空闲端口、全新的数据库；结束时按进程号停止
	public class SiteFixture : IDisposable
	{
		public readonly string BaseUrl, Root;
		readonly Process start;

		public SiteFixture()
		{
			Root = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(Root, "start.sh")))
				Root = Path.GetDirectoryName(Root);
			File.Delete(Path.Combine(Root, "src", "gbook.mdb"));
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			// Port 0 lets the OS pick a free port; the listener is stopped so that the site can
			// bind to it.
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			BaseUrl = "http://127.0.0.1:" + port + "/";
			var info = new ProcessStartInfo("bash", "start.sh") { WorkingDirectory = Root };
			info.Environment["PORT"] = port.ToString();
			start = Process.Start(info);
			for (int i = 0; !Answers(); i++)
			{
				// 240 tries of 500 ms give up after about two minutes, or at once if start.sh has
				// already exited.
				if (i == 240 || start.HasExited)
					throw new Exception("网站没有启动");
				Thread.Sleep(500);
			}
		}

		bool Answers()
		{
			// A refused connection surfaces as an AggregateException from .Result; a non-success
			// status also counts as not up yet.
			try { return NewBrowser().Client.GetAsync("Service1.asmx").Result.IsSuccessStatusCode; }
			catch (AggregateException) { return false; }
		}

		public Browser NewBrowser()
		{
			return new Browser(BaseUrl);
		}

		public void Dispose()
		{
			// Sends kill to start.sh's process ID, then waits for that process itself to end.
			Process.Start("kill", start.Id.ToString()).WaitForExit();
			start.WaitForExit();
		}
	}

	[CollectionDefinition("site")]
	public class SiteCollection : ICollectionFixture<SiteFixture>
	{
	}

	// 带会话 Cookie 的浏览器；Post 先打开页面，带上 __VIEWSTATE 等隐藏字段提交
	public class Browser
	{
		public readonly HttpClient Client;

		public Browser(string baseUrl)
		{
			Client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(baseUrl) };
		}

		public string Get(string url)
		{
			return Client.GetStringAsync(url).Result;
		}

		public string Post(string url, params string[] fields)
		{
			return Submit(Get(url), url, fields);
		}

		// 用已打开的页面 page 上的隐藏字段提交
		public string Submit(string page, string url, params string[] fields)
		{
			var form = new Dictionary<string, string>();
			// Matches only hidden inputs written with attributes in the order type, name, id,
			// value; values are HTML-decoded because the page encodes them.
			foreach (Match m in Regex.Matches(page, "<input type=\"hidden\" name=\"(\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
				form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
			for (int i = 0; i < fields.Length; i += 2)
				form[fields[i]] = fields[i + 1];
			return Client.PostAsync(url, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
		}

		// 在 index.aspx 上留言，返回提交后的页面
		public string PostMessage(string name, string content, params string[] fields)
		{
			var all = new List<string> { "txtUserName", name, "txtContent", content, "Sex", "rbtnBoy", "btnSubmit", "提交留言" };
			all.AddRange(fields);
			return Post("index.aspx", all.ToArray());
		}

		// 页面上某人那条留言的表格
		public static string Message(string page, string name)
		{
			// Looks for the name followed by a newline, then takes the last "<table" before it, so
			// the result runs from that message's table to its first "</table>".
			int at = page.LastIndexOf("<table", page.IndexOf(name + "\n"));
			return page.Substring(at, page.IndexOf("</table>", at) - at);
		}
	}
}
