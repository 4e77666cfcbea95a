/*
 * Bundles the four happyFamily lists that one overview page shows; each list stays null until it
 * is assigned.
 */
using System.Collections.Generic;

namespace caltevel.Models.happyFamily
{
    public class happyFamilyAllModels
    {
        public List<happyFamilyNews> Newses { get; set; }
        public List<happyFamilyActivity> Activities { get; set; }
        public List<happyFamilyGeneralMes> GeneralMeses { get; set; }
        public List<happyFamilyStrategy> Strategies { get; set; }
    }
}
