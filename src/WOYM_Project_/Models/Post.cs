/*
 * Entity for a post: text in Post1, a Type such as the "Image" that SaveImage sets, an ImagePath,
 * a date, like and dislike counts and the owner's id in P_Id. PostMetaData requires Post1 and caps
 * it at 50 characters. The constructor starts Comments as an empty set.
 */
namespace WOYM_Project_.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(PostMetaData))]
    public partial class Post
    {
        public Post()
        {
            this.Comments = new HashSet<Comment>();
        }
    
        public int Id { get; set; }
        public string Post1 { get; set; }
        public Nullable<System.DateTime> Date { get; set; }
        public Nullable<int> P_Id { get; set; }
        public Nullable<int> Likes { get; set; }
        public Nullable<int> Dislikes { get; set; }
        public string Type { get; set; }
        public string ImagePath { get; set; }
    
        public virtual ICollection<Comment> Comments { get; set; }
        public virtual User User { get; set; }
    }

    public class PostMetaData
    {
        public int Id { get; set; }
        [Required]
        [StringLength(50)]
        public string Post1 { get; set; }
    }
}
