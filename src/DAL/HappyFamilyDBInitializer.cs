/*
 * Seeds the happyFamily database with two sample news, activity and general-message rows each.
 * DropCreateDatabaseIfModelChanges calls Seed after rebuilding the database when the model has
 * changed, and that rebuild discards all earlier data. Each list is added to its DbSet and saved
 * before the next one is built.
 */
using caltevel.Models.happyFamily;
using System.Collections.Generic;
using System.Web;

namespace caltevel.DAL
{
    /// <summary>
    /// The stored model is compared against the whole happyFamilyDBContext model, so a change to
    /// any of its four entity classes triggers the drop and reseed.
    /// </summary>
    public class HappyFamilyDBInitializer : System.Data.Entity.DropCreateDatabaseIfModelChanges<happyFamilyDBContext>
    {
        /// <summary>
        /// The context passed in is the one used to create the database, so the rows added here
        /// land in freshly created, empty tables.
        /// </summary>
        protected override void Seed(happyFamilyDBContext context)
        {
            var newses = new List<happyFamilyNews>{
                new happyFamilyNews{
                    ID=1,
                    index="160420_01",
                    title="标题1",
                    content="内容1",
                    intro="简介1",
                    createTime="20160420",
                    creator="admin"
                },new happyFamilyNews{
                    ID=1,
                    index="160420_01",
                    title="标题2",
                    content="内容2",
                    intro="简介2",
                    createTime="20160420",
                    creator="admin"
                }
            };

            // ForEach calls Add once per list element, queuing two news rows that the following
            // SaveChanges writes.
            newses.ForEach(s => context.Newses.Add(s));
            context.SaveChanges();

            var activities = new List<happyFamilyActivity>{
                new happyFamilyActivity{
                    ID=1,
                    index="160420_01",
                    title="Activity标题1",
                    content="Activity内容1",
                    intro="Activity简介1",
                    createTime="20160420",
                    creator="admin"
                },new happyFamilyActivity{
                    ID=1,
                    index="160420_01",
                    title="Activity标题2",
                    content="Activity内容2",
                    intro="Activity简介2",
                    createTime="20160420",
                    creator="admin"
                }
            };

            activities.ForEach(s => context.Activities.Add(s));
            context.SaveChanges();

            // General messages are the third set seeded; the context's Strategies set gets no
            // sample rows from this method.
            var generalMeses = new List<happyFamilyGeneralMes>{
                new happyFamilyGeneralMes{
                    ID=1,
                    index="160420_01",
                    title="GeneralMes标题1",
                    content="GeneralMes内容1",
                    intro="GeneralMes简介1",
                    createTime="20160420",
                    creator="admin"
                },new happyFamilyGeneralMes{
                    ID=1,
                    index="160420_01",
                    title="GeneralMes标题2",
                    content="GeneralMes内容2",
                    intro="GeneralMes简介2",
                    createTime="20160420",
                    creator="admin"
                }
            };

            generalMeses.ForEach(s => context.GeneralMeses.Add(s));
            context.SaveChanges();
        }
    }
}
