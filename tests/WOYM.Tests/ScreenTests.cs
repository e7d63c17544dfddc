/*
 * All tests share one started Site through the "site" collection, so the site's database and its
 * HTTP client persist from test to test. NewName therefore gives each test fresh users. SignUp
 * creates an account and saves the profile, returning the home page, and IdOf reads the user's id
 * from that page. Checks look for fixed snippets in the returned HTML. The shared client also
 * carries state between calls, so the user signed up or logged in last is the current one.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace WOYM.Tests
{
    // Each page through HTTP in the started site, each test with users of its own.
    [Collection("site")]
    public class ScreenTests
    {
        /// <summary>
        /// Only the login page's form posts to /User/Validate, so finding this marker means the
        /// login page came back.
        /// </summary>
        private const string LoginForm = "action=\"/User/Validate\"";
        private readonly Site site;

        public ScreenTests(Site site)
        {
            this.site = site;
        }

        private static string NewName()
        {
            // The N format gives 32 hex digits without hyphens, so the name is "u" plus eight hex
            // digits, such as u3f2a9c1b.
            return "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        // Signs the user up and saves the profile, with the picture if one is named; gives the home page.
        private string SignUp(string name, string picture = "")
        {
            // The email is the name plus "@x.org", which later logins and email lookups rely on.
            site.Post("/Home/CreateAccount", "Email", name + "@x.org", "Password", "secret1", "Name", name, "DOB", "2000-01-02", "Gender", "Male");
            // An empty picture still sends a "file" part, but with an empty file name.
            return site.Post("/User/Save", "Email", name + "@x.org", "Name", name, "About", "me", "Interests", "go", "Status", "Married", "file", picture);
        }

        private static string IdOf(string home)
        {
            // Gives an empty string when the home page has no EditProfile link.
            return Regex.Match(home, @"/User/EditProfile/(\d+)").Groups[1].Value;
        }

        [Fact]
        public void LoginPageIsTheRoot()
        {
            Assert.Contains(LoginForm, site.Get("/"));
            Assert.Contains(LoginForm, site.Get("/User/Index"));
        }

        [Fact]
        public void AboutUsAndIndex1LeadBackToTheLoginPage()
        {
            Assert.Contains("<a href=\"/\">", site.Get("/Home/AboutUs") + site.Get("/Home/index1"));
        }

        [Fact]
        public void SignUpChecksWhetherNameAndEmailAreTaken()
        {
            Assert.Contains("/Home/Check", site.Get("/Home/SignUp"));
            string name = NewName();
            SignUp(name);
            // The check for the taken name answers "true".
            Assert.Equal("true", site.Get("/Home/CheckName?name=" + name));
            Assert.Equal("false", site.Get("/Home/CheckEmail?email=" + name));
        }

        [Fact]
        public void SignUpAgainstTheRulesShowsTheFormAgainAndStoresNothing()
        {
            // The name "ab" is refused, so the sign-up form comes back; the login after it then
            // fails, which shows no account was stored.
            Assert.Contains("<h1>Sign up", site.Post("/Home/CreateAccount", "Email", "ab@x.org", "Password", "secret1", "Name", "ab", "DOB", "2000-01-02", "Gender", "Male"));
            Assert.Contains(LoginForm, site.Post("/User/Validate", "Email", "ab@x.org", "Password", "secret1"));
        }

        [Fact]
        public void SavedPictureIsShownOnTheHomePage()
        {
            // The file name sent is "pics/<name>.png", but the page links it under /Files/ by its
            // last part only.
            string name = NewName(), home = SignUp(name, "pics/" + name + ".png");
            Assert.Contains("<h1>" + name + "</h1>", home);
            Assert.Contains("src=\"/Files/" + name + ".png\"", home);
            // Site.Post makes each file's content its own sent name, so the served file ends with
            // "<name>.png".
            Assert.EndsWith(name + ".png", site.Get("/Files/" + name + ".png"));
        }

        [Fact]
        public void ProfileWithoutPictureGetsThePlaceholder()
        {
            // A profile saved with an empty file name shows the background image as the picture.
            Assert.Contains("src=\"/Image/bckgnd.jpg\"", SignUp(NewName()));
            Assert.NotEmpty(site.Get("/Image/bckgnd.jpg"));
        }

        [Fact]
        public void LoginNeedsTheRightPassword()
        {
            string name = NewName();
            SignUp(name);
            Assert.Contains(LoginForm, site.Post("/User/Validate", "Email", name + "@x.org", "Password", "secret2"));
            Assert.Contains("<h1>" + name, site.Post("/User/Validate", "Email", name + "@x.org", "Password", "secret1"));
        }

        [Fact]
        public void EditProfileStoresTheChanges()
        {
            string name = NewName(), form = site.Get("/User/EditProfile/" + IdOf(SignUp(name)));
            // The status saved at sign-up is preselected in the edit form.
            Assert.Contains("selected\">Married", form);
            // Collects the form's hidden inputs as name, value pairs, HTML-decoded, so they can be
            // posted back as the form would post them.
            var hidden = Regex.Matches(form, "name=\"(\\w+)\" type=\"hidden\" value=\"([^\"]*)\"").Cast<Match>()
                .SelectMany(m => new[] { m.Groups[1].Value, WebUtility.HtmlDecode(m.Groups[2].Value) });
            // Another sign-up makes a different user current, so editing the first user's profile
            // returns an empty body.
            SignUp(NewName());
            Assert.Empty(site.Post("/User/Edit", hidden.ToArray()));
            // Logging back in as the first user makes the same edit go through.
            site.Post("/User/Validate", "Email", name + "@x.org", "Password", "secret1");
            string home = site.Post("/User/Edit", hidden.Concat(new[] { "Name", "new", "About", "more", "Status", "Single", "file", "pics/" + name + "2.png" }).ToArray());
            Assert.Contains("<h1>new</h1>", home);
            Assert.Contains("About: more", home);
            Assert.Contains("Single", home);
            Assert.Contains("src=\"/Files/" + name + "2.png\"", home);
        }

        [Fact]
        public void UploadedImagesAreShownAndPostedOnTheUserPage()
        {
            string name = NewName(), id = IdOf(SignUp(name));
            // Two files go up in one form; the answer shows the second, and the user page shows
            // the first.
            Assert.Contains("src=\"/Files/" + name + "2.png\"", site.Post("/User/SaveImage", "Email", name + "@x.org", "file", "pics/" + name + "1.png", "file", name + "2.png"));
            Assert.Contains("src=\"/Files/" + name + "1.png\"", site.Get("/User/UserPage/" + id));
        }

        [Fact]
        public void TextPostIsStoredAndTheHomePageShowsAgain()
        {
            string name = NewName(), other = IdOf(SignUp(NewName())), id = IdOf(SignUp(name));
            // The last sign-up was name, so posting for another user's UID returns an empty body,
            // while posting for name's own id returns its home page.
            Assert.Empty(site.Post("/User/AddPost", "Post1", "hi " + name, "UID", other));
            Assert.Contains("<h1>" + name, site.Post("/User/AddPost", "Post1", "hi " + name, "UID", id));
            Assert.Contains("hi " + name, site.Get("/User/UserPage/" + id));
        }

        [Fact]
        public void SearchListsTheUserOnTheHomePage()
        {
            string name = NewName(), id = IdOf(SignUp(name));
            // The result links to the user's id and shows the name as the link text.
            Assert.Contains(id + "\">" + name + "<", site.Get("/User/Search?id=" + id + "&search=" + name));
        }

        [Fact]
        public void FollowPagesListTheStoredFollows()
        {
            string name = NewName(), other = NewName(), id = IdOf(SignUp(name)), otherId = IdOf(SignUp(other));
            // The follow is written straight into the running site's database with sqlite3; the
            // first id follows the second.
            Site.Sqlite(Site.Root + "src/WOYM_Project_/App_Data/Database1.sqlite", "INSERT INTO Follows (UID, F_ID) VALUES (" + id + ", " + otherId + ")");
            string follow = "user " + id + " follows user " + otherId;
            Assert.Contains(follow, site.Get("/Follow/Followed?email=" + other + "@x.org"));
            Assert.Contains(follow, site.Get("/Follow/Followers?email=" + name + "@x.org"));
        }
    }
}
