/*
 * Drives the guestbook's admin side through real HTTP sessions: logging in at Login.aspx, posting
 * as admin, replying, deleting and changing the password, then checking what admin and visitor
 * pages contain. Every test class in the "site" collection shares one running site and one
 * database, so each test tags its messages with a Guid and finds them through Browser.Message
 * rather than by position. A test that changes the password sets it back to "admin", because every
 * other test logs in with that value.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace gbookmdb.Tests
{
	[Collection("site")]
	public class AdminTests
	{
		/// <summary>
		/// The whole body a non-admin gets from an admin page; Assert.Equal is used, so any extra
		/// output around the script would fail the test.
		/// </summary>
		const string Refused = "<script>alert('对不起，您没有权限！');history.back();</script>";
		readonly SiteFixture site;

		public AdminTests(SiteFixture site)
		{
			this.site = site;
		}

		static string LogIn(Browser browser, string password)
		{
			// Browser.Post opens Login.aspx first, so the hidden view state fields are sent along
			// with the password.
			return browser.Post("Login.aspx", "txtPassWord", password, "btnLogin", "登录");
		}

		// 管理员留言一条，返回它的 ID
		static string PostAsAdmin(Browser admin, string name, string content)
		{
			string page = admin.PostMessage(name, content);
			// The Reply.aspx link is only rendered for an admin, so this must be called with a
			// logged-in browser; if no link is found the result is an empty string.
			return Regex.Match(Browser.Message(page, name), "Reply.aspx\\?id=(\\d+)").Groups[1].Value;
		}

		static string ChangePassword(Browser browser, string form, string oldPassword, string newPassword)
		{
			// Both new-password boxes get the same value; the mismatch case is submitted by hand
			// in ChangePasswordChecksTheOldOne.
			return browser.Submit(form, "ChgPwd.aspx", "txtOldPwd", oldPassword, "txtPwd1", newPassword, "txtPwd2", newPassword, "btnSubmit", "修改");
		}

		[Fact]
		public void LogInMakesTheAdminAndLogOutEndsIt()
		{
			Browser browser = site.NewBrowser();
			// Posting first guarantees at least one message, so the admin links checked below have
			// something to appear on.
			browser.PostMessage("管" + Guid.NewGuid(), "内容");
			string page = LogIn(browser, "admin");
			Assert.Contains(">退出管理<", page);
			Assert.Contains("href=\"ChgPwd.aspx\"", page);
			Assert.Contains("Reply.aspx?id=", page);
			Assert.Contains("Del.aspx?id=", page);
			page = browser.Get("Logout.aspx");
			Assert.Contains(">管理登录<", page);
			Assert.DoesNotContain("ChgPwd.aspx", page);
			Assert.DoesNotContain("Del.aspx?id=", page);
		}

		[Fact]
		public void WrongPasswordLeavesAVisitor()
		{
			string page = LogIn(site.NewBrowser(), "wrong");
			Assert.Contains(">管理登录<", page);
			Assert.DoesNotContain("Del.aspx?id=", page);
		}

		[Fact]
		public void VisitorIsRefusedAndNothingChanges()
		{
			Browser admin = site.NewBrowser(), visitor = site.NewBrowser();
			LogIn(admin, "admin");
			string name = "拒" + Guid.NewGuid(), id = PostAsAdmin(admin, name, "原文");
			Assert.Equal(Refused, visitor.Get("Del.aspx?id=" + id));
			Assert.Equal(Refused, visitor.Get("Reply.aspx?id=" + id));
			Assert.Equal(Refused, visitor.Get("ChgPwd.aspx"));
			string reply = admin.Get("Reply.aspx?id=" + id);
			// The visitor posts a form fetched by the admin, so the view state is valid and only
			// the visitor's own cookie session decides the refusal.
			Assert.Equal(Refused, visitor.Submit(reply, "Reply.aspx?id=" + id, "txtContent", "访客回复", "btnReply", "回复"));
			// The refused change is confirmed on the last line of this test, where "admin" still
			// logs in.
			Assert.Equal(Refused, ChangePassword(visitor, admin.Get("ChgPwd.aspx"), "admin", "hacked"));
			string message = Browser.Message(admin.Get("index.aspx"), name);
			Assert.DoesNotContain("访客回复", message);
			Assert.Contains(">退出管理<", LogIn(site.NewBrowser(), "admin"));
		}

		[Fact]
		public void ReplyIsShownUnderTheMessage()
		{
			Browser admin = site.NewBrowser();
			LogIn(admin, "admin");
			string name = "复" + Guid.NewGuid(), id = PostAsAdmin(admin, name, "请回复");
			string form = admin.Get("Reply.aspx?id=" + id);
			Assert.Contains(name, form);
			Assert.Contains("请回复", form);
			string message = Browser.Message(admin.Submit(form, "Reply.aspx?id=" + id, "txtContent", "已回复\r\n谢谢", "btnReply", "回复"), name);
			// The pattern shows that the CR LF in the reply becomes "<br>", and it accepts any
			// numeric d/d/d date order and time.
			Assert.Matches("管理员于 \\d+/\\d+/\\d+ [\\d:]+ 回复</font><br><font color=#666666>已回复<br>谢谢</font>", message);
			Assert.Contains("已回复", admin.Get("Reply.aspx?id=" + id));
		}

		[Fact]
		public void BadIdsAreRefused()
		{
			Browser admin = site.NewBrowser();
			LogIn(admin, "admin");
			string name = "错" + Guid.NewGuid();
			PostAsAdmin(admin, name, "留着");
			Assert.StartsWith("<script>alert('参数错误!');", admin.Get("Reply.aspx?id=abc"));
			// 99999 is a well-formed number that matches no message, so it takes the same path as
			// a non-number.
			Assert.StartsWith("<script>alert('参数错误!');", admin.Get("Reply.aspx?id=99999"));
			foreach (string id in new[] { "0", "-1", "abc" })
				Assert.Contains(name, admin.Get("Del.aspx?id=" + id));
		}

		[Fact]
		public void DeleteGoesBackToThePageItCameFrom()
		{
			Browser admin = site.NewBrowser();
			LogIn(admin, "admin");
			string name = "删" + Guid.NewGuid(), id = PostAsAdmin(admin, name, "删掉");
			// Without the key= parameter the request deletes nothing.
			Assert.Contains(name, admin.Get("Del.aspx?id=" + id));	// 不是留言本页面上的删除链接
			// The real delete link carries a key; it is HTML-encoded in the page ("&amp;") and
			// decoded before sending.
			string link = Regex.Match(Browser.Message(admin.Get("index.aspx"), name), "Del.aspx\\?id=" + id + "&amp;key=\\w+").Value;
			var request = new HttpRequestMessage(HttpMethod.Get, WebUtility.HtmlDecode(link));
			request.Headers.Referrer = new Uri(site.BaseUrl + "index.aspx?ToPage=1");
			HttpResponseMessage response = admin.Client.SendAsync(request).Result;
			// HttpClient follows the redirect, so RequestMessage holds the final URL; matching the
			// Referer shows that Del.aspx returns to the page it came from.
			Assert.Equal(request.Headers.Referrer, response.RequestMessage.RequestUri);
			Assert.DoesNotContain(name, response.Content.ReadAsStringAsync().Result);
		}

		[Fact]
		public void ChangePasswordChecksTheOldOne()
		{
			Browser admin = site.NewBrowser();
			LogIn(admin, "admin");
			Assert.Contains("alert('原密码错误！')", ChangePassword(admin, admin.Get("ChgPwd.aspx"), "wrong", "other"));
			string form = admin.Get("ChgPwd.aspx");
			Assert.Contains("两次输入的新密码不一致", admin.Submit(form, "ChgPwd.aspx", "txtOldPwd", "admin", "txtPwd1", "one", "txtPwd2", "two", "btnSubmit", "修改"));
			Assert.Contains("alert('密码修改成功！')", ChangePassword(admin, admin.Get("ChgPwd.aspx"), "admin", "newpass"));
			Assert.Contains(">管理登录<", LogIn(site.NewBrowser(), "admin"));
			Assert.Contains(">退出管理<", LogIn(site.NewBrowser(), "newpass"));
			// Restores the password that the other tests log in with.
			ChangePassword(admin, admin.Get("ChgPwd.aspx"), "newpass", "admin");
			Assert.Contains(">退出管理<", LogIn(site.NewBrowser(), "admin"));
		}
	}
}
