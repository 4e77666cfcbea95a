/*
 * Checks that using the caltevel context creates and seeds its database on first use and again
 * after the database is deleted, expecting two news items, two activities and two messages in ID
 * order.
 */
using caltevel.DAL;
using System.Linq;
using Xunit;

namespace caltevel.Tests
{
    public class CaltevelDBTests
    {
        [Fact]
        public void FirstUseCreatesAndSeedsTheDatabase()
        {
            using (var db = new CaltevelDBContext())
            {
                Assert.Equal(2, db.Newses.Count());
                Assert.Equal(2, db.Activities.Count());
                Assert.Equal(new[] { "GeneralMes标题1", "GeneralMes标题2" }, db.Messages.OrderBy(m => m.ID).Select(m => m.title).ToArray());
            }
        }

        [Fact]
        public void DroppedDatabaseIsCreatedAndSeededAgain()
        {
            using (var db = new CaltevelDBContext())
            {
                Assert.Equal(2, db.Newses.Count());
                db.Database.Delete();
                // Passing force makes the initializer run again for a context type that has
                // already been initialized; without it the count below would query a deleted
                // database.
                db.Database.Initialize(force: true);
                Assert.Equal(2, db.Newses.Count());
            }
        }
    }
}
