/*
 * Entity for a comment that links a post through P_Id and an author through U_Id, with a date and
 * like and dislike counts. CommentMetaData, bound by MetadataType, requires the Comment1 text and
 * caps it at 50 characters.
 */
namespace WOYM_Project_.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(CommentMetaData))]
    public partial class Comment
    {
        public int Id { get; set; }
        public Nullable<int> P_Id { get; set; }
        public Nullable<int> U_Id { get; set; }
        public string Comment1 { get; set; }
        public Nullable<System.DateTime> Date { get; set; }
        public Nullable<int> Like { get; set; }
        public Nullable<int> Dislike { get; set; }
    
        public virtual Post Post { get; set; }
        public virtual User User { get; set; }
    }

    public class CommentMetaData
    {
        public int Id { get; set; }
        [Required]
        [StringLength(50)]
        public string Comment1 { get; set; }
    }
}
