/*
 * Exercises the visitor side of index.aspx: posting, listing newest first, five messages per page,
 * whisper messages, optional info lines, server-side field checks, and the alert shown when the
 * database file is missing. Because the site is shared, tests look only at their own Id-tagged
 * messages and at their order relative to each other.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace gbookmdb.Tests
{
	[Collection("site")]
	public class IndexTests
	{
		readonly SiteFixture site;

		public IndexTests(SiteFixture site)
		{
			this.site = site;
		}

		static string Id()
		{
			// The first 8 hex digits of a Guid, which is enough to tell this run's messages from
			// those of other tests.
			return Guid.NewGuid().ToString("N").Substring(0, 8);
		}

		[Fact]
		public void PostedMessagesAreListedNewestFirst()
		{
			Browser browser = site.NewBrowser();
			string first = "甲" + Id(), second = "乙" + Id();
			// Extra fields are written after the defaults, so "Sex"="rbtnGirl" replaces the
			// default "rbtnBoy".
			browser.PostMessage(first, "第一行\r\n第二行", "txtEmail", "jia@example.com", "Sex", "rbtnGirl");
			string page = browser.PostMessage(second, "你好");
			Assert.True(page.IndexOf(second) < page.IndexOf(first));
			Assert.Contains(">管理登录<", page);
			Assert.DoesNotContain("Del.aspx?id=", page);
			string message = Browser.Message(page, first);
			Assert.Contains("images/girl.gif", message);
			Assert.Contains("第一行<br>第二行", message);
			Assert.Contains("<a href='mailto:jia@example.com'>", message);
			Assert.Contains("images/boy.gif", Browser.Message(page, second));
		}

		[Fact]
		public void FailedSaveAlerts()
		{
			Browser browser = site.NewBrowser();
			string form = browser.Get("index.aspx"), db = Path.Combine(site.Root, "src", "gbook.mdb");
			// With the database moved away, the save fails; finally removes any file that appears
			// at that path meanwhile and puts the original back.
			File.Move(db, db + ".bak");
			try
			{
				string page = browser.Submit(form, "index.aspx", "txtUserName", "败", "txtContent", "存不进", "Sex", "rbtnBoy", "btnSubmit", "提交留言");
				Assert.Contains("alert('服务器错误，留言失败！');", page);
			}
			finally
			{
				File.Delete(db);
				File.Move(db + ".bak", db);
			}
		}

		[Fact]
		public void PagesHoldFiveAndPastTheEndShowTheLast()
		{
			Browser browser = site.NewBrowser();
			string id = Id();
			// Seven posts give one full page (7 down to 3) and two messages on page two; this
			// relies on nothing else being posted in between.
			for (int i = 1; i <= 7; i++)
				browser.PostMessage(id + "-" + i, "分页");
			string page1 = browser.Get("index.aspx");
			Assert.Equal(new[] { "7", "6", "5", "4", "3" }, Regex.Matches(page1, id + "-(\\d)").Select(m => m.Groups[1].Value));
			Assert.Contains("id=\"hlkNextPage\" href=\"?ToPage=2\"", page1);
			string page2 = browser.Get("index.aspx?ToPage=2");
			Assert.Equal(new[] { "2", "1" }, Regex.Matches(page2, id + "-(\\d)").Select(m => m.Groups[1].Value));
			Assert.Contains("id=\"hlkPrevPage\" href=\"?ToPage=1\"", page2);
			string total = Regex.Match(page1, "id=\"lbTotalPage\">(\\d+)").Groups[1].Value;
			string last = browser.Get("index.aspx?ToPage=" + total);
			// Any page past the end renders as the last page; only the echoed query string
			// differs, so it is replaced before comparing.
			Assert.Equal(last, browser.Get("index.aspx?ToPage=999").Replace("ToPage=999", "ToPage=" + total));
			Assert.Contains("id=\"lbCurrentPage\">" + total + "<", last);
		}

		[Fact]
		public void HiddenMessageIsAWhisperToVisitors()
		{
			Browser browser = site.NewBrowser();
			string name = "密" + Id();
			string message = Browser.Message(browser.PostMessage(name, "秘密内容", "chkIsHidden", "on"), name);
			Assert.Contains("给管理员的悄悄话....", message);
			Assert.DoesNotContain("秘密内容", message);
		}

		[Fact]
		public void InfoLinesOnlyForFieldsLongerThanFour()
		{
			Browser browser = site.NewBrowser();
			string full = "全" + Id(), bare = "空" + Id();
			browser.PostMessage(full, "有", "txtEmail", "a@b.cn", "txtHomePage", "http://example.com", "txtQQ", "123456");
			string page = browser.PostMessage(bare, "无");
			string message = Browser.Message(page, full);
			Assert.Contains("邮箱：<a href='mailto:a@b.cn'>a@b.cn</a>", message);
			Assert.Contains("主页：<a href='http://example.com' target=_blank>", message);
			Assert.Contains("OICQ：123456", message);
			message = Browser.Message(page, bare);
			Assert.DoesNotContain("邮箱", message);
			Assert.DoesNotContain("主页", message);
			Assert.DoesNotContain("OICQ", message);
		}

		[Fact]
		public void FieldsAreCheckedAndEncodedOnTheServer()
		{
			Browser browser = site.NewBrowser();
			string refused = "拒" + Id(), quoted = "引" + Id();
			string page = browser.PostMessage(refused, "无脚本的浏览器", "txtHomePage", "www.example.com");
			Assert.Contains("主页格式不正确", page);
			Assert.DoesNotContain(refused, browser.Get("index.aspx"));
			page = browser.PostMessage(quoted, "有", "txtEmail", "o'neil@example.com");
			// The apostrophe arrives as &#39;, so it cannot close the single-quoted href.
			Assert.Contains("<a href='mailto:o&#39;neil@example.com'>", Browser.Message(page, quoted));
		}
	}
}
