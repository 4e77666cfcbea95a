/*
 * Serves a family portal's pages: a landing page with the latest items of four content kinds
 * (news, activities, general messages, strategies), a detail page for one item, and four list
 * pages that each show a larger recent slice of one kind. Every action reads through one database
 * context, which is created with the controller and released in Dispose. Recent items are chosen
 * by finding the highest ID and keeping rows whose ID falls in a fixed-width window just below it,
 * so gaps left by deleted rows shrink the result. The detail action picks its table from a type
 * string and hands fields to the view through ViewBag.
 */
using caltevel.DAL;
using caltevel.Models.happyFamily;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;


namespace caltevel.Controllers.happyFamily
{
    public class happyFamilyController : Controller
    {
        /// <summary>
        /// One context per controller instance, shared by all of its actions and disposed in
        /// Dispose below.
        /// </summary>
        private happyFamilyDBContext db = new happyFamilyDBContext();
        [Route("happyFamily")]
        public ActionResult GetHappyFamilyPage1()
        {
            // Filled with four lists, one per content kind, each built by the same max-ID window.
            happyFamilyAllModels model = new happyFamilyAllModels();
            
            //============================================================================
            //news 的部分
            int newsMaxId = db.Newses.Max(u => u.ID);
            // Keeps IDs above max-5 and up to max, so at most five rows: a max ID of 12 gives IDs
            // 8 to 12, and if ID 10 was deleted only four rows come back. No OrderBy is applied,
            // so row order is left to the database and the view.
            List<happyFamilyNews> newses = db.Newses.Where(b => b.ID <= newsMaxId && b.ID > (newsMaxId - 5)).ToList();

            model.Newses = newses;

            //============================================================================
            //activity 的部分
            int activityMaxId = db.Activities.Max(u => (int?)u.ID) ?? 0;
            List<happyFamilyActivity> activities = db.Activities.Where(b => b.ID <= activityMaxId && b.ID > (activityMaxId - 5)).ToList();

            model.Activities = activities;

            //============================================================================
            //generalMes 的部分
            int generalMesMaxId = db.GeneralMeses.Max(u => (int?)u.ID) ?? 0;
            List<happyFamilyGeneralMes> generalMeses = db.GeneralMeses.Where(b => b.ID <= generalMesMaxId && b.ID > (generalMesMaxId - 5)).ToList();

            model.GeneralMeses = generalMeses;

            //============================================================================
            //strategy 的部分
            int strategyMaxId = db.Strategies.Max(u => (int?)u.ID) ?? 0;
            List<happyFamilyStrategy> strategies = db.Strategies.Where(b => b.ID <= strategyMaxId && b.ID > (strategyMaxId - 5)).ToList();

            model.Strategies = strategies;

            //============================================================================
            return View("HappyFamilyPage1", model);
        }

        [Route("happyfamily/Message")]
        public ActionResult ShowMessage(string pro, string type, string index)
        {
            // Only the exact, case-sensitive value "happyfamily" loads an item; any other pro
            // skips the lookup and renders the same view with only ViewBag.pro set.
            if (pro == "happyfamily")
            {

                // type selects both the table and the label put in ViewBag.type; the four branches
                // differ only in those two things.
                if (type == "news")
                {
                    // Looks the item up by its index column, not by ID. FirstOrDefault takes the
                    // first match if several rows share an index; no match answers 404.
                    happyFamilyNews item = db.Newses.Where(d => d.index == index).FirstOrDefault();
                    if (item == null) return HttpNotFound();
                    ViewBag.title = item.title;
                    ViewBag.intro = item.intro;
                    ViewBag.content = item.content;
                    ViewBag.time = item.createTime;
                    ViewBag.type = "新闻";
                }
                else if (type == "activity")
                {
                    happyFamilyActivity item = db.Activities.Where(d => d.index == index).FirstOrDefault();
                    if (item == null) return HttpNotFound();
                    ViewBag.title = item.title;
                    ViewBag.intro = item.intro;
                    ViewBag.content = item.content;
                    ViewBag.time = item.createTime;
                    ViewBag.type = "活动";
                }
                else if (type == "generalmes")
                {
                    happyFamilyGeneralMes item = db.GeneralMeses.Where(d => d.index == index).FirstOrDefault();
                    if (item == null) return HttpNotFound();
                    ViewBag.title = item.title;
                    ViewBag.intro = item.intro;
                    ViewBag.content = item.content;
                    ViewBag.time = item.createTime;
                    ViewBag.type = "公告";
                }
                else if (type == "strategy")
                {
                    happyFamilyStrategy item = db.Strategies.Where(d => d.index == index).FirstOrDefault();
                    if (item == null) return HttpNotFound();
                    ViewBag.title = item.title;
                    ViewBag.intro = item.intro;
                    ViewBag.content = item.content;
                    ViewBag.time = item.createTime;
                    ViewBag.type = "攻略";
                }
                else
                {
                    // An unrecognised type renders with empty fields and leaves ViewBag.type
                    // unset, rather than answering 404 as a missing item does.
                    ViewBag.title = "";
                    ViewBag.intro = "";
                    ViewBag.content = "";
                    ViewBag.time = "";
                }
                // ViewBag.pro is not set on this path, only on the one below.
                return View();
            }
            ViewBag.pro = pro;
            return View();
        }

        [Route("happyfamily/moregeneralMes")]
        public ActionResult moreGeneralMes()
        {
            int generalMesMaxId = db.GeneralMeses.Max(u => u.ID);
            // Same window as the landing page but 20 wide: a max ID of 50 keeps IDs 31 to 50.
            List<happyFamilyGeneralMes> generalMeses = db.GeneralMeses.Where(b => b.ID <= generalMesMaxId && b.ID > (generalMesMaxId - 20)).ToList();
            return View(generalMeses);
        }

        [Route("happyfamily/morenews")]
        public ActionResult moreNews()
        {
            int newsMaxId = db.Newses.Max(u => u.ID);
            List<happyFamilyNews> newses = db.Newses.Where(b => b.ID <= newsMaxId && b.ID > (newsMaxId - 20)).ToList();
            return View(newses);
        }

        [Route("happyfamily/moreactivity")]
        public ActionResult moreActivity()
        {
            int activityMaxId = db.Activities.Max(u => u.ID);
            List<happyFamilyActivity> activities = db.Activities.Where(b => b.ID <= activityMaxId && b.ID > (activityMaxId - 20)).ToList();
            return View(activities);
        }

        [Route("happyfamily/morestrategy")]
        public ActionResult moreStrategy()
        {
            // The nullable Max with ?? 0 yields an empty list on an empty table, as on the landing
            // page.
            int strategyMaxId = db.Strategies.Max(u => (int?)u.ID) ?? 0;
            List<happyFamilyStrategy> strategies = db.Strategies.Where(b => b.ID <= strategyMaxId && b.ID > (strategyMaxId - 20)).ToList();

            return View(strategies);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Runs only on an explicit Dispose (disposing is true), releasing the context
                // before the base controller cleans up.
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
