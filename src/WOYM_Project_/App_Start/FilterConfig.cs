/*
 * Adds HandleErrorAttribute to the global MVC filters, so every controller action gets its
 * exception handling.
 */
using System.Web;
using System.Web.Mvc;

namespace WOYM_Project_
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }
    }
}
