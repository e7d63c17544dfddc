/*
 * xUnit makes a new DataTests for each test, so each test's constructor builds its own empty
 * database in a new temporary folder before the test runs. NewUser saves a user through ModelDal
 * and hands back the key that the save filled in. Tests then call ModelDal and check its answers,
 * sometimes against rows written straight through Database1Entities6. Site supplies the repository
 * root and the sqlite3 call.
 */
using System;
using System.IO;
using System.Linq;
using WOYM_Project_.Models;
using Xunit;

namespace WOYM.Tests
{
    // ModelDal on a fresh database made from the site's schema script: the calls and rules that no page shows.
    public class DataTests
    {
        private readonly ModelDal dal = new ModelDal();

        public DataTests()
        {
            // A new Guid folder per test keeps tests from seeing each other's rows.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);
            // The sqlite3 shell's .read command runs the schema script and creates the
            // Database1.sqlite file in the new folder.
            Site.Sqlite(folder + "/Database1.sqlite", ".read " + Site.Root + "src/WOYM_Project_/App_Data/schema.sql");
        }

        private int NewUser(string name)
        {
            // Email and Name are both the given name, so fill, Validate and Search can all find
            // the user by it.
            var user = new User { Email = name, Password = "secret1", Name = name, DOB = DateTime.Today, Gender = "F" };
            dal.Save(user);
            // The key is read only after Save, so Save must fill in the new row's Id.
            return user.Id;
        }

        [Fact]
        public void ValidateRefusesWrongPasswordAndUnknownEmail()
        {
            NewUser("ann");
            // The stored password differs from the one given, so Save stores it in another form
            // and Validate has to match against that form.
            Assert.NotEqual("secret1", dal.fill("ann").Password);
            Assert.True(dal.Validate(new User { Email = "ann", Password = "secret1" }));
            Assert.False(dal.Validate(new User { Email = "ann", Password = "secret2" }));
            Assert.False(dal.Validate(new User { Email = "bob", Password = "secret1" }));
        }

        [Fact]
        public void SearchMatchesTheWholeName()
        {
            NewUser("ann");
            NewUser("anna");
            // "anna" also contains "ann", but Single passes only if the search matches exactly one
            // whole name.
            Assert.Equal("ann", dal.Search("ann").Single().Name);
        }

        [Fact]
        public void FollowedAndFollowerGoOppositeWays()
        {
            int ann = NewUser("ann"), bob = NewUser("bob");
            using (var db = new Database1Entities6())
            {
                db.Follows.Add(new Follow { UID = ann, F_ID = bob });
                db.SaveChanges();
            }
            // The row has UID ann and F_ID bob, so Followed(bob) finds it by F_ID and
            // Follower(ann) finds it by UID, and swapping either argument finds nothing.
            Assert.Equal(ann, dal.Followed(bob).Single().UID);
            Assert.Empty(dal.Followed(ann));
            Assert.Equal(bob, dal.Follower(ann).Single().F_ID);
            Assert.Empty(dal.Follower(bob));
        }

        [Fact]
        public void UploadDPSetsThePicture()
        {
            int ann = NewUser("ann");
            dal.UploadDP(ann, "/Files/ann.png");
            Assert.Equal("/Files/ann.png", dal.fill(ann).DP);
        }

        [Fact]
        public void CommentsAreAddedAndDeletedAndGoWithTheirPost()
        {
            int ann = NewUser("ann");
            dal.AddPost(new Post { P_Id = ann, Post1 = "text" });
            dal.SaveImage(ann, "/Files/a.png");
            // SaveImage has added a second post for the same user, so the text post is picked out
            // by its text.
            int text = dal.GetPosts(ann).Single(p => p.Post1 == "text").Id;
            var gone = new Comment { P_Id = text, Comment1 = "gone" };
            dal.AddComment(new Comment { P_Id = text, Comment1 = "kept" });
            dal.AddComment(gone);
            // gone.Id is read after AddComment, so AddComment must fill in the key.
            dal.DeleteComment(gone.Id);
            using (var db = new Database1Entities6())
            {
                Assert.Equal("kept", db.Comments.Single().Comment1);
            }
            // Deleting the text post also removes its remaining comment, while the image post
            // stays.
            dal.DeletePost(text);
            using (var db = new Database1Entities6())
            {
                Assert.Empty(db.Comments);
                Assert.Equal("/Files/a.png", db.Posts.Single().ImagePath);
            }
        }
    }
}
