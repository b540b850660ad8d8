/*
 * Checks that Service1.asmx serves both its help page and its WSDL; SiteFixture polls this same
 * page to know the site is up.
 */
using Xunit;

namespace gbookmdb.Tests
{
	[Collection("site")]
	public class ServiceTests
	{
		readonly SiteFixture site;

		public ServiceTests(SiteFixture site)
		{
			this.site = site;
		}

		[Fact]
		public void Service1AnswersItsPageAndWsdl()
		{
			Browser browser = site.NewBrowser();
			Assert.Contains("Service1 Web Service", browser.Get("Service1.asmx"));
			Assert.Contains("<wsdl:service name=\"Service1\"", browser.Get("Service1.asmx?WSDL"));
		}
	}
}
