/*
 * Contract for the data layer: account creation, login and uniqueness checks, profile edits and
 * lookups, posts, images, comments and follow lists. ModelDal implements every member, opening its
 * own database context for each call.
 */
using System.Collections.Generic;
using System.Web;

namespace WOYM_Project_.Models
{
    public interface IModel
    {
        void Save(User user);
        bool ValidateUserName(string name);
        bool ValidateEmail(string email);
        void Edit(User user);
        bool Validate(User user);
        User fill(string Email);
        User fill(int id);
        void SaveImage(int UID,string image);
        void AddPost(Post post);
        void UploadDP(int UID, string imagePath);
        List<User> Search(string name);
        void DeletePost(int PID);
        void DeleteComment(int CID);
        void AddComment(Comment comment);
        List<Follow> Followed(int UID);
        List<Follow> Follower(int UID);
        List<Post> GetPosts(int UID);
    }
}
