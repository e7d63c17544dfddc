using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using WOYM_Project_.Models;
using Xunit;

namespace WOYM.Tests
{
    // ModelDal against a fresh SQLite database made from the site's schema script.
    public class DataTests
    {
        private readonly ModelDal dal = new ModelDal();

        public DataTests()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);
            string schema = Path.Combine(Site.Root, "src/WOYM_Project_/App_Data/schema.sql");
            Process.Start("sqlite3", Path.Combine(folder, "Database1.sqlite") + " \".read " + schema + "\"").WaitForExit();
        }

        private User NewUser(string name)
        {
            var user = new User { Email = name + "@x.org", Password = "secret1", Name = name, DOB = new DateTime(2000, 1, 2), Gender = "F" };
            dal.Save(user);
            return user;
        }

        [Fact]
        public void ValidateRefusesWrongPasswordAndUnknownEmail()
        {
            NewUser("ann");
            Assert.True(dal.Validate(new User { Email = "ann@x.org", Password = "secret1" }));
            Assert.False(dal.Validate(new User { Email = "ann@x.org", Password = "secret2" }));
            Assert.False(dal.Validate(new User { Email = "bob@x.org", Password = "secret1" }));
        }

        [Fact]
        public void SearchMatchesTheWholeName()
        {
            NewUser("ann");
            NewUser("anna");
            Assert.Equal(new[] { "ann" }, dal.Search("ann").Select(u => u.Name));
        }

        [Fact]
        public void FollowedAndFollowerGoOppositeWays()
        {
            int ann = NewUser("ann").Id, bob = NewUser("bob").Id;
            using (var db = new Database1Entities6())
            {
                db.Follows.Add(new Follow { UID = ann, F_ID = bob });
                db.SaveChanges();
            }
            Assert.Equal(ann, dal.Followed(bob).Single().UID);
            Assert.Empty(dal.Followed(ann));
            Assert.Equal(bob, dal.Follower(ann).Single().F_ID);
            Assert.Empty(dal.Follower(bob));
        }

        [Fact]
        public void UploadDPSetsThePicture()
        {
            int ann = NewUser("ann").Id;
            dal.UploadDP(ann, "/Files/ann.png");
            Assert.Equal("/Files/ann.png", dal.fill(ann).DP);
        }

        [Fact]
        public void CommentsAreAddedAndDeletedAndGoWithTheirPost()
        {
            int ann = NewUser("ann").Id;
            dal.AddPost(new Post { P_Id = ann, Post1 = "first", Type = "Text" });
            dal.SaveImage(ann, "/Files/a.png");
            int first = dal.GetPosts(ann).Single(p => p.Type == "Text").Id;
            var kept = new Comment { P_Id = first, U_Id = ann, Comment1 = "kept" };
            var gone = new Comment { P_Id = first, U_Id = ann, Comment1 = "gone" };
            dal.AddComment(kept);
            dal.AddComment(gone);
            dal.DeleteComment(gone.Id);
            using (var db = new Database1Entities6())
            {
                Assert.Equal(new[] { "kept" }, db.Comments.Select(c => c.Comment1));
            }
            dal.DeletePost(first);
            using (var db = new Database1Entities6())
            {
                Assert.Empty(db.Comments);
                Assert.Equal("/Files/a.png", db.Posts.Single().ImagePath);
            }
        }
    }
}
