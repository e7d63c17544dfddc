using Xunit;

namespace WOYM.Tests
{
    [Collection("site")]
    public class HomeTests
    {
        private readonly Site site;

        public HomeTests(Site site)
        {
            this.site = site;
        }

        [Fact]
        public void LoginPageIsTheRoot()
        {
            string page = site.Get("/");
            Assert.Contains("action=\"/User/Validate\"", page);
            Assert.Contains("name=\"Password\"", page);
        }
    }
}
