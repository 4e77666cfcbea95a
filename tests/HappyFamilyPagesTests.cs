/*
 * Calls the happyFamily controller actions directly, without a web request, and checks the models
 * and ViewData they produce. The overview must carry two news items, two activities, two general
 * messages and no strategies. Titles are sorted before they are compared, so the order of the rows
 * does not matter. Each check builds a new controller, so ViewData from one call never carries
 * into the next.
 */
using caltevel.Controllers.happyFamily;
using caltevel.Models.happyFamily;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Xunit;

namespace caltevel.Tests
{
    // Runs the controller on the happyFamily database as HappyFamilyDBInitializer seeds it.
    public class HappyFamilyPagesTests
    {
        [Fact]
        public void OverviewShowsTheFourRecentLists()
        {
            var result = (ViewResult)new happyFamilyController().GetHappyFamilyPage1();
            var model = (happyFamilyAllModels)result.Model;
            Assert.Equal("HappyFamilyPage1", result.ViewName);
            Assert.Equal(new[] { "标题1", "标题2" }, model.Newses.Select(n => n.title).OrderBy(t => t));
            Assert.Equal(new[] { "Activity标题1", "Activity标题2" }, model.Activities.Select(a => a.title).OrderBy(t => t));
            Assert.Equal(2, model.GeneralMeses.Count);
            Assert.Empty(model.Strategies);
        }

        [Fact]
        public void DetailPageLoadsAnItemOnlyForAKnownTypeOfHappyfamily()
        {
            var news = new happyFamilyController();
            // A known lowercase type fills type, title and time, and the time is expected as
            // 20160420 for the id 160420_01.
            news.ShowMessage("happyfamily", "news", "160420_01");
            Assert.Equal("新闻", news.ViewData["type"]);
            Assert.StartsWith("标题", (string)news.ViewData["title"]);
            Assert.Equal("20160420", news.ViewData["time"]);

            var unknown = new happyFamilyController();
            // The same id with "News" capitalized counts as unknown: title becomes an empty string
            // and type stays unset, so the type match is case-sensitive.
            unknown.ShowMessage("happyfamily", "News", "160420_01");
            Assert.Equal("", unknown.ViewData["title"]);
            Assert.Null(unknown.ViewData["type"]);

            var other = new happyFamilyController();
            // A first argument other than "happyfamily" is only echoed into pro, and title is
            // never set, which differs from the empty string that an unknown type gives.
            other.ShowMessage("other", "news", "160420_01");
            Assert.Equal("other", other.ViewData["pro"]);
            Assert.Null(other.ViewData["title"]);
        }

        [Fact]
        public void MorePageListsTheItemsOfItsType()
        {
            var list = (List<happyFamilyGeneralMes>)((ViewResult)new happyFamilyController().moreGeneralMes()).Model;
            Assert.Equal(new[] { "GeneralMes标题1", "GeneralMes标题2" }, list.Select(m => m.title).OrderBy(t => t));
        }

        [Fact]
        public void MoreStrategyIsEmptyWhileNoStrategyIsStored()
        {
            // This holds only while the seed stores no strategy, and the Model must still be a
            // list, because Assert.Empty throws on null.
            Assert.Empty((List<happyFamilyStrategy>)((ViewResult)new happyFamilyController().moreStrategy()).Model);
        }
    }
}
