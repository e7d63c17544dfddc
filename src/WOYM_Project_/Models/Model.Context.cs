/*
 * Entity Framework context for the database, connecting through the named connection string and
 * exposing users, posts, comments and follows as sets. The model comes from that mapping, and
 * validation on save drops Password errors.
 */
namespace WOYM_Project_.Models
{
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Validation;
    using System.Linq;
    
    public partial class Database1Entities6 : DbContext
    {
        public Database1Entities6()
            : base("name=Database1Entities6")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Building the model from code is refused, so the mapping must come from the
            // connection string.
            throw new UnintentionalCodeFirstException();
        }
    
        public DbSet<Comment> Comments { get; set; }
        public DbSet<Follow> Follows { get; set; }
        public DbSet<Post> Posts { get; set; }
        public DbSet<User> Users { get; set; }

        // Users.Password holds a hash: UserMetaData's Password rules are for the typed password, checked where it is posted
        protected override DbEntityValidationResult ValidateEntity(DbEntityEntry entityEntry, IDictionary<object, object> items)
        {
            // Errors on every other property still make SaveChanges throw.
            return new DbEntityValidationResult(entityEntry, base.ValidateEntity(entityEntry, items).ValidationErrors.Where(e => e.PropertyName != "Password"));
        }
    }
}
