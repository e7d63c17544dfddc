/*
 * Carries out each IModel operation against the database, opening a new context for every call and
 * disposing it before returning, so returned entities are no longer tracked. Passwords are stored
 * as "salt:hash" strings built by Hash: Save hashes the typed password before the insert, and
 * Validate hashes a login attempt again with the stored salt and compares the two strings.
 * DeletePost removes a post's comments before the post itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Web;

namespace WOYM_Project_.Models
{
    public class ModelDal:IModel
    {

        /// <summary>
        /// The password is replaced on the caller's own object, so after Save that User holds the
        /// stored salt:hash, not the typed text.
        /// </summary>
        public void Save(User user)
        {
            user.Password = Hash(user.Password, null);
            using(Database1Entities6 db = new Database1Entities6())
            {
                db.Users.Add(user);
                db.SaveChanges();
            }

        }
        /// <summary>
        /// Finds the account by email, then hashes the attempt with the salt before the colon. A
        /// match needs identical strings: stored "S:H" and attempt p match only when Hash(p, "S")
        /// gives back "S:H". A null attempt is hashed as an empty string. SingleOrDefault throws if
        /// two users share the email.
        /// </summary>
        public bool Validate(User user)
        {
            using (Database1Entities6 db = new Database1Entities6())
            {
                var result = db.Users.Where(d => d.Email == user.Email).SingleOrDefault();
                if(result == null)
                {
                    return false;
                }
                else if(result.Password.Equals(Hash(user.Password ?? "", result.Password.Split(':')[0])))
                {
                    return true;
                }
                return false;

            }
        }
        // PBKDF2 of the password with the given salt, or a new random one, kept as "salt:hash" in Base64
        private static string Hash(string password, string salt)
        {
            // A null salt makes a new random 16-byte salt; otherwise the Base64 salt is decoded.
            // Both paths use 10,000 iterations, so Validate reproduces what Save stored. A 16-byte
            // salt encodes to 24 characters and 32 derived bytes to 44, so the stored value is 69
            // characters. Base64 has no colon, so Split(':')[0] is always the salt.
            using (var kdf = salt == null ? new Rfc2898DeriveBytes(password, 16, 10000) : new Rfc2898DeriveBytes(password, Convert.FromBase64String(salt), 10000))
            {
                return Convert.ToBase64String(kdf.Salt) + ":" + Convert.ToBase64String(kdf.GetBytes(32));
            }
        }
        /// <summary>
        /// Returns every user whose Name equals the argument, or an empty list when none does. Rows
        /// are copied into the list before the context is disposed.
        /// </summary>
        public List<User> Search(string name)
        {
            List<User> users = new List<User>();
            using (Database1Entities6 db=new Database1Entities6())
            {
                var result = from r in db.Users where r.Name.Equals(name) select r;
                foreach(User u in result)
                {
                    users.Add(u);
                }
            }
            return users;
        }
        /// <summary>
        /// First throws InvalidOperationException when no user has this email, unlike Validate,
        /// which returns false.
        /// </summary>
        public User fill(string Email)
        {
            using(Database1Entities6 db = new Database1Entities6())
            {
                return db.Users.Where(cx => cx.Email.Equals(Email)).First();
            }
        }

        /// <summary>
        /// Throws the same way when no user has this id.
        /// </summary>
        public User fill(int id)
        {
            using (Database1Entities6 db = new Database1Entities6())
            {
                return db.Users.Where(cx => cx.Id.Equals(id)).First();
            }
        }

        /// <summary>
        /// True when a user with this name exists. SingleOrDefault throws if more than one does.
        /// </summary>
        public bool ValidateUserName(string name)
        {
            using(Database1Entities6 db = new Database1Entities6())
            {
                var result = db.Users.Where(d => d.Name == name).SingleOrDefault();
                if (result == null)
                {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// True when a user with this email exists, with the same throw on duplicates.
        /// </summary>
        public bool ValidateEmail(string email)
        {
            using (Database1Entities6 db = new Database1Entities6())
            {
                var result = db.Users.Where(d => d.Email == email).SingleOrDefault();
                if (result == null)
                {
                    return false;
                }
                return true;
            }
        }
        public void Edit(User user)
        {
            using(Database1Entities6 db = new Database1Entities6())
            {
                // Marking the untracked user Modified writes every column from the object, with Id
                // choosing the row, so Password is saved as the object holds it.
                db.Entry(user).State = System.Data.Entity.EntityState.Modified;
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Builds an image post owned by user UID, with P_Id holding the owner's id as GetPosts
        /// expects. Post1 gets the text "Image", which meets PostMetaData's required rule. The
        /// counts start at zero and the date is server local time.
        /// </summary>
        public void SaveImage(int UID,string image)
        {
            Post p = new Post();
            p.P_Id = UID;
            p.Type = "Image";
            p.Post1 = p.Type;
            p.ImagePath = image;
            p.Likes = 0;
            p.Dislikes = 0;
            p.Date = System.DateTime.Now;
            using(Database1Entities6 db = new Database1Entities6())
            {
                db.Posts.Add(p);
                db.SaveChanges();
            }
        }
        public void AddPost(Post post)
        {
            using(Database1Entities6 db = new Database1Entities6())
            {
                // Post1 is validated on SaveChanges, which throws if it is empty or over 50
                // characters.
                db.Posts.Add(post);
                db.SaveChanges();
            }
        }
        /// <summary>
        /// Sets DP on the user with this id, and changes nothing when no user matches.
        /// </summary>
        public void UploadDP(int UID,string imagePath)
        {
            using(Database1Entities6 db=new Database1Entities6())
            {
                var result = from r in db.Users where r.Id.Equals(UID) select r;
                foreach(User u in result)
                {
                    u.DP = imagePath;
                }
                // Saving validates the user, and the 69-character stored hash would break the 6–12
                // Password rule without the context's Password filter.
                db.SaveChanges();
            }
        }
        /// <summary>
        /// Comments that reference the post are removed and saved first, so the post is never
        /// deleted while comments still point to it.
        /// </summary>
        public void DeletePost(int PID)
        {
            using(Database1Entities6 db=new Database1Entities6())
            {
                var result = from r in db.Comments where r.P_Id == PID select r;
                foreach(var r in result)
                {
                    db.Comments.Remove(r);
                }
                db.SaveChanges();
                // Find loads the post into this context, so Remove can delete it by its key.
                Post p = db.Posts.Find(PID);
                db.Posts.Remove(p);
                db.SaveChanges();
            }
        }

        public void DeleteComment(int CID)
        {
            using(Database1Entities6 db=new Database1Entities6())
            {
                // Find looks the comment up by its primary key.
                Comment c = db.Comments.Find(CID);
                db.Comments.Remove(c);
                db.SaveChanges();
            }
        }

        public void AddComment(Comment comment)
        {
            using(Database1Entities6 db=new Database1Entities6())
            {
                // SaveChanges throws if Comment1 is empty or over 50 characters.
                db.Comments.Add(comment);
                db.SaveChanges();
            }
        }


        /// <summary>
        /// Returns the Follow rows whose F_ID equals the argument.
        /// </summary>
        public List<Follow> Followed(int UID)
        {
            List<Follow> f = new List<Follow>();
            using(Database1Entities6 db=new Database1Entities6())
            {
                var result = from r in db.Follows where r.F_ID == UID select r;
                foreach(Follow u in result)
                {
                    f.Add(u);
                }
            }
                return f;
        }


        /// <summary>
        /// Returns the Follow rows whose UID equals the argument, the other column from Followed.
        /// </summary>
        public List<Follow> Follower(int UID)
        {
            List<Follow> f = new List<Follow>();
            using (Database1Entities6 db = new Database1Entities6())
            {
                var result = from r in db.Follows where r.UID == UID select r;
                foreach (Follow u in result)
                {
                    f.Add(u);
                }
            }
            return f;
        }

        /// <summary>
        /// Posts whose P_Id is the given user id, with no ordering applied, copied out before the
        /// context closes.
        /// </summary>
        public List<Post> GetPosts(int UID)
        {
            List<Post> p = new List<Post>();
            using(Database1Entities6 db=new Database1Entities6())
            {
                var result = from r in db.Posts where r.P_Id == UID select r;
                foreach(Post po in result)
                {
                    p.Add(po);
                }
            }
            return p;
        }

        
    }
}
