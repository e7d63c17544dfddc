/*
 * Entity for a user account with profile fields, the stored password hash and collections of the
 * user's comments, posts and two sets of follow rows. The constructor gives each collection an
 * empty set so callers can add to it without null checks.
 */
namespace WOYM_Project_.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(UserMetaData))]
    public partial class User
    {
        public User()
        {
            this.Comments = new HashSet<Comment>();
            this.Follows = new HashSet<Follow>();
            this.Follows1 = new HashSet<Follow>();
            this.Posts = new HashSet<Post>();
        }
    
        public int Id { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string Name { get; set; }
        public Nullable<System.DateTime> DOB { get; set; }
        public string Gender { get; set; }
        public string Status { get; set; }
        public string About { get; set; }
        public string Interests { get; set; }
        public string DP { get; set; }
    
        public virtual ICollection<Comment> Comments { get; set; }
        public virtual ICollection<Follow> Follows { get; set; }
        public virtual ICollection<Follow> Follows1 { get; set; }
        public virtual ICollection<Post> Posts { get; set; }
    }

    /// <summary>
    /// Rules attached to User through MetadataType. Model binding checks them on posted forms, and
    /// the context checks them on save except for Password.
    /// </summary>
    public class UserMetaData
    {
        public int Id { get; set; }
        [Required]
        [DataType(DataType.EmailAddress)]
        public string Email { get; set; }
        [Required]
        [StringLength(12,MinimumLength = 6)]
        [DataType(DataType.Password)]
        public string Password { get; set; }
        [Required]
        [StringLength(9, MinimumLength = 3)]
        public string Name { get; set; }
        [Required]
        [DataType(DataType.Date)]
        public Nullable<System.DateTime> DOB { get; set; }
        [Required]
        public string Gender { get; set; }


    }
}
