/*
 * Fills a freshly recreated Caltevel database with two sample rows each of news, activities and
 * messages. Entity Framework calls Seed after it drops and recreates the database, passing a
 * context whose three sets are filled in turn. Each list is added and saved before the next list
 * is built.
 */
using caltevel.Models.caltevel;
using System.Collections.Generic;
using System.Web;

namespace caltevel.DAL
{
    /// <summary>
    /// Any change to the CaltevelDBContext model drops this database and recreates it, losing all
    /// stored data before Seed reloads these samples.
    /// </summary>
    public class CaltevelDBInitializer : System.Data.Entity.DropCreateDatabaseIfModelChanges<CaltevelDBContext>
    {
        /// <summary>
        /// Runs after the database has just been created, so the rows go into empty tables and
        /// nothing checks for existing data first.
        /// </summary>
        protected override void Seed(CaltevelDBContext context)
        {
            // createTime is assigned a string literal, so the model stores it as text rather than
            // as a date type.
            var newses = new List<CaltevelNews>{
                new CaltevelNews{
                    ID=1,
                    index="160420_01",
                    title="标题1",
                    content="内容1",
                    intro="简介1",
                    createTime="20160420",
                    creator="admin"
                },new CaltevelNews{
                    ID=1,
                    index="160420_01",
                    title="标题2",
                    content="内容2",
                    intro="简介2",
                    createTime="20160420",
                    creator="admin"
                }
            };

            // Add only queues each entity in the context's change tracker; nothing reaches the
            // database until the SaveChanges call below.
            newses.ForEach(s => context.Newses.Add(s));
            // Saving per list commits the news rows before the activities are added, so if a later
            // SaveChanges throws, the rows already saved stay in the database.
            context.SaveChanges();

            var activities = new List<CaltevelActivity>{
                new CaltevelActivity{
                    ID=1,
                    index="160420_01",
                    title="Activity标题1",
                    content="Activity内容1",
                    intro="Activity简介1",
                    createTime="20160420",
                    creator="admin"
                },new CaltevelActivity{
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
            // Commits the two activity rows separately from the news rows saved above.
            context.SaveChanges();

            var messages = new List<CaltevelMessage>{
                new CaltevelMessage{
                    ID=1,
                    index="160420_01",
                    title="GeneralMes标题1",
                    content="GeneralMes内容1",
                    intro="GeneralMes简介1",
                    createTime="20160420",
                    creator="admin"
                },new CaltevelMessage{
                    ID=1,
                    index="160420_01",
                    title="GeneralMes标题2",
                    content="GeneralMes内容2",
                    intro="GeneralMes简介2",
                    createTime="20160420",
                    creator="admin"
                }
            };

            messages.ForEach(s => context.Messages.Add(s));
            // This final save writes the message rows; without it the last list would only be
            // queued and never stored.
            context.SaveChanges();
        }
    }
}
