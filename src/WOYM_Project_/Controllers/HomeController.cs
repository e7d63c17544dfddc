/*
 * Serves the public pages and the sign-up flow. Two JSON endpoints check a proposed name or email
 * through IModel. CreateAccount saves a valid new user, stores its Id in Session as the signed-in
 * user and shows a form with relationship status choices.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Web;
using System.Web.Mvc;
using WOYM_Project_.Models;

namespace WOYM_Project_.Controllers
{
    public class HomeController : Controller
    {
        private IModel IMObj;

        public HomeController(IModel obj)
        {
            IMObj = obj;
        }

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult index1()
        {
         
            return View();
        }

        public ActionResult SignUp()
        { 
            return View();
        }

        public JsonResult CheckName()
        {
            string name = Request["name"];
            // Each check waits three seconds before querying, so no answer comes back sooner than
            // that.
            Thread.Sleep(3000);
            bool result = IMObj.ValidateUserName(name);
            // AllowGet lets MVC return JSON to a GET request; the body is only the true or false
            // result from IModel.
            return Json(result, JsonRequestBehavior.AllowGet);

        }

        public JsonResult CheckEmail()
        {
            string email = Request["email"];
            Thread.Sleep(3000);
            bool result = IMObj.ValidateEmail(email);
            return Json(result , JsonRequestBehavior.AllowGet);
        }

        public ActionResult AboutUs()
        {
            return View();
        }

        public ActionResult CreateAccount(User user)
        {
            // Invalid input re-renders the SignUp view instead of this action's own view, and
            // nothing is saved.
            if (!ModelState.IsValid) return View("SignUp");
            IMObj.Save(user); 
            // Session["id"] is the value the UserController actions compare against before they
            // allow edits.
            Session["id"] = user.Id;
            // These four options are the same as those in UserController.EditProfile; each value
            // equals its display text.
            List<SelectListItem> Status = new List<SelectListItem>();
            Status.Add(new SelectListItem { Text = "Single", Value = "Single" });
            Status.Add(new SelectListItem { Text = "Engaged", Value = "Engaged" });
            Status.Add(new SelectListItem { Text = "Married", Value = "Married" });
            Status.Add(new SelectListItem { Text = "It's Complicated", Value = "It's Complicated" });
            ViewBag.Status = Status;
            
            return View(user);
        }


    }
}
