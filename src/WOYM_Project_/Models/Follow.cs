/*
 * Entity for one follow link between two users, held as the UID and F_ID ids.
 */
namespace WOYM_Project_.Models
{
    using System;
    
    public partial class Follow
    {
        public int Id { get; set; }
        public Nullable<int> UID { get; set; }
        public Nullable<int> F_ID { get; set; }
    
        public virtual User User { get; set; }
        public virtual User User1 { get; set; }
    }
}
