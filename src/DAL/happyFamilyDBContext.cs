/*
 * Maps the happyFamily news, activity, general-message and strategy entities to one Entity
 * Framework database, with table names taken unpluralized from the entity class names.
 */
using System.Collections.Generic;
using System.Web;
using caltevel.Models.happyFamily;
using System.Data.Entity;

namespace caltevel.DAL
{
    public class happyFamilyDBContext : DbContext
    {
        /// <summary>
        /// DbContext treats this name as a connection string entry in configuration, or else as the
        /// database name.
        /// </summary>
        public happyFamilyDBContext() : base("happyFamilyDBContext") { }
        public DbSet<happyFamilyNews> Newses { get; set; }
        public DbSet<happyFamilyActivity> Activities { get; set; }
        public DbSet<happyFamilyGeneralMes> GeneralMeses { get; set; }
        public DbSet<happyFamilyStrategy> Strategies { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Conventions.Remove<System.Data.Entity.ModelConfiguration.Conventions.PluralizingTableNameConvention>();
        }
    }
}
