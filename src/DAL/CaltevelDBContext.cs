/*
 * Maps the Caltevel news, activity and message entities to one Entity Framework database, exposing
 * each table through a DbSet.
 */
using System.Collections.Generic;
using System.Web;
using System.Data.Entity;
using caltevel.Models.caltevel;

namespace caltevel.DAL
{
    public class CaltevelDBContext : DbContext
    {
        /// <summary>
        /// DbContext resolves the "CaltevelDBContext" string as a named connection string in
        /// configuration, falling back to using it as the database name.
        /// </summary>
        public CaltevelDBContext() : base("CaltevelDBContext") { }
        public DbSet<CaltevelNews> Newses { get; set; }
        public DbSet<CaltevelActivity> Activities { get; set; }
        public DbSet<CaltevelMessage> Messages { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Keeps table names singular, so CaltevelMessage maps to a table named CaltevelMessage.
            modelBuilder.Conventions.Remove<System.Data.Entity.ModelConfiguration.Conventions.PluralizingTableNameConvention>();
        }
    }
}
