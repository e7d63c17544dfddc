/*
 * Shows the accounts a user follows or is followed by. Each action finds the user by email through
 * the injected IModel, puts that user in ViewBag for the view, and renders the list IModel returns
 * for the user's Id.
 */
using System.Web;
using System.Web.Mvc;
using WOYM_Project_.Models;

namespace WOYM_Project_.Controllers
{
    public class FollowController : Controller
    {
        private IModel IMObj;

        public FollowController(IModel obj)
        {
            IMObj = obj;
        }

        /// <summary>
        /// When the request has no email, model binding passes an empty string.
        /// </summary>
        public ActionResult Followed(string email="")
        {
            User user = IMObj.fill(email);
            ViewBag.user = user;
          
            return View(IMObj.Followed(user.Id));
        }

        public ActionResult Followers(string email)
        {
            User user = IMObj.fill(email);
            ViewBag.user = user;
            return View(IMObj.Follower(user.Id));
        }

       
    }
}
