using caltevel.DAL;
using caltevel.Models.happyFamily;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;


namespace caltevel.Controllers.happyFamily
{
    /// <summary>
    /// Serves the overview page, the "more" lists per content type, and the single-item detail
    /// page. All of them read from one context per controller instance.
    /// </summary>
    public class happyFamilyController : Controller
    {
        private happyFamilyDBContext db = new happyFamilyDBContext();
        [Route("happyFamily")]
        public ActionResult GetHappyFamilyPage1()
        {
            // Holds the four recent-item lists the HappyFamilyPage1 view renders side by side.
            happyFamilyAllModels model = new happyFamilyAllModels();
            
            //============================================================================
            //news 的部分
            int newsMaxId = db.Newses.Max(u => u.ID);
            // Takes rows whose ID falls in (max-5, max]. With a max of 12 that is IDs 8 to 12, so
            // at most five rows and fewer if IDs in that range are missing. No ordering is applied
            // here.
            List<happyFamilyNews> mode1 = db.Newses.Where(b => b.ID <= newsMaxId && b.ID > (newsMaxId - 5)).ToList();

            model.Newses = mode1;

            //============================================================================
            //activity 的部分
            int activityMaxId = db.Activities.Max(u => (int?)u.ID) ?? 0;
            // The cast to int? lets Max return null on an empty table, and the ?? turns that into
            // 0. The range (-5, 0] then matches nothing, so the list comes back empty.
            List<happyFamilyActivity> mode2 = db.Activities.Where(b => b.ID <= activityMaxId && b.ID > (activityMaxId - 5)).ToList();

            model.Activities = mode2;

            //============================================================================
            //generalMes 的部分
            int generalMesMaxId = db.GeneralMeses.Max(u => (int?)u.ID) ?? 0;
            List<happyFamilyGeneralMes> mode3 = db.GeneralMeses.Where(b => b.ID <= generalMesMaxId && b.ID > (generalMesMaxId - 5)).ToList();

            model.GeneralMeses = mode3;

            //============================================================================
            //strategy 的部分
            int strategyMaxId = db.Strategies.Max(u => (int?)u.ID) ?? 0;
            List<happyFamilyStrategy> mode4 = db.Strategies.Where(b => b.ID <= strategyMaxId && b.ID > (strategyMaxId - 5)).ToList();

            model.Strategies = mode4;

            //============================================================================
            return View("HappyFamilyPage1", model);
        }

        [Route("happyfamily/Message")]
        public ActionResult ShowMessage(string pro, string type, string index)
        {
            // Only the "happyfamily" value fills the detail fields. Any other value is passed to
            // the view as ViewBag.pro, with no item loaded.
            if (pro == "happyfamily")
            {

                // The type strings are compared case-sensitively, so "News" falls through to the
                // empty branch.
                if (type == "news")
                {
                    // Looks the item up by its index column, not by ID. FirstOrDefault takes the
                    // first match if several rows share an index; no match answers 404.
                    happyFamilyNews mode = db.Newses.Where(d => d.index == index).FirstOrDefault();
                    if (mode == null) return HttpNotFound();
                    ViewBag.title = mode.title;
                    ViewBag.intro = mode.intro;
                    ViewBag.content = mode.content;
                    ViewBag.time = mode.createTime;
                    // This label is the category name the view shows, and there is one per content
                    // type.
                    ViewBag.type = "新闻";
                }
                else if (type == "activity")
                {
                    happyFamilyActivity mode = db.Activities.Where(d => d.index == index).FirstOrDefault();
                    if (mode == null) return HttpNotFound();
                    ViewBag.title = mode.title;
                    ViewBag.intro = mode.intro;
                    ViewBag.content = mode.content;
                    ViewBag.time = mode.createTime;
                    ViewBag.type = "活动";
                }
                else if (type == "generalmes")
                {
                    happyFamilyGeneralMes mode = db.GeneralMeses.Where(d => d.index == index).FirstOrDefault();
                    if (mode == null) return HttpNotFound();
                    ViewBag.title = mode.title;
                    ViewBag.intro = mode.intro;
                    ViewBag.content = mode.content;
                    ViewBag.time = mode.createTime;
                    ViewBag.type = "公告";
                }
                else if (type == "strategy")
                {
                    happyFamilyStrategy mode = db.Strategies.Where(d => d.index == index).FirstOrDefault();
                    if (mode == null) return HttpNotFound();
                    ViewBag.title = mode.title;
                    ViewBag.intro = mode.intro;
                    ViewBag.content = mode.content;
                    ViewBag.time = mode.createTime;
                    ViewBag.type = "攻略";
                }
                else
                {
                    // For an unknown type, the text fields are set to empty and ViewBag.type is
                    // left unset.
                    ViewBag.title = "";
                    ViewBag.intro = "";
                    ViewBag.content = "";
                    ViewBag.time = "";
                }
                return View();
            }
            ViewBag.pro = pro;
            return View();
        }

        [Route("happyfamily/moregeneralMes")]
        public ActionResult moreGeneralMes()
        {
            int generalMesMaxId = db.GeneralMeses.Max(u => u.ID);
            // Uses the same ID window as the overview, widened to 20. With a max of 50 that is IDs
            // 31 to 50.
            List<happyFamilyGeneralMes> mode3 = db.GeneralMeses.Where(b => b.ID <= generalMesMaxId && b.ID > (generalMesMaxId - 20)).ToList();
            return View(mode3);
        }

        [Route("happyfamily/morenews")]
        public ActionResult moreNews()
        {
            int newsMaxId = db.Newses.Max(u => u.ID);
            List<happyFamilyNews> mode1 = db.Newses.Where(b => b.ID <= newsMaxId && b.ID > (newsMaxId - 20)).ToList();
            return View(mode1);
        }

        [Route("happyfamily/moreactivity")]
        public ActionResult moreActivity()
        {
            int activityMaxId = db.Activities.Max(u => u.ID);
            List<happyFamilyActivity> mode2 = db.Activities.Where(b => b.ID <= activityMaxId && b.ID > (activityMaxId - 20)).ToList();
            return View(mode2);
        }

        [Route("happyfamily/morestrategy")]
        public ActionResult moreStrategy()
        {
            int strategyMaxId = db.Strategies.Max(u => (int?)u.ID) ?? 0;
            List<happyFamilyStrategy> mode4 = db.Strategies.Where(b => b.ID <= strategyMaxId && b.ID > (strategyMaxId - 20)).ToList();

            return View(mode4);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
