/*
 * Handles a signed-in user's pages: login, profile edits, picture and photo uploads, text posts
 * and search. Session["id"] holds the signed-in user's Id, and the edit actions compare it with
 * the target user's Id, returning 403 when they differ or when no one is signed in. Actions pass
 * the user to show to Index through TempData["user"] and then redirect. TempData lasts only into
 * the next request, so an Index request without it goes back to Home. Uploads are saved under
 * ~/Files by their bare file name and are referenced by /Files/ URLs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;
using WOYM_Project_.Models;

namespace WOYM_Project_.Controllers
{
    public class UserController : Controller
    {
        private IModel IMObj;

        public UserController(IModel obj)
        {
            IMObj = obj;
        }

        

        public ActionResult Validate(User user)
        {
           if(IMObj.Validate(user))
           {
                // The posted login model is replaced with the stored user found by email, so
                // Session and TempData get its Id and profile fields.
                user = IMObj.fill(user.Email);
                Session["id"] = user.Id;
                TempData["user"] = user;
                return RedirectToAction("Index");
           }
           // A failed login renders the Home index view directly, without a redirect.
           return View("~/Views/Home/Index.cshtml");
        }

        public ActionResult Save(User user)
        {
            
            // The stored user is loaded by the posted email. If its Id is not equal to
            // Session["id"], the request is refused with 403.
            User user1 = IMObj.fill(user.Email);
            if (!user1.Id.Equals(Session["id"])) return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            // When no file is sent, or the first file is empty, the picture is reset to the
            // default background. A later non-empty file in the loop can still replace it.
            if (Request.Files.Count < 1 || Request.Files[0].ContentLength == 0)
            {
                user1.DP = "/Image/bckgnd.jpg";
            }

            for(int i=0;i<Request.Files.Count;i++)
            {
              
               HttpPostedFileBase file = Request.Files[i];
                if (file.ContentLength == 0) continue;
                // Path.GetFileName keeps only the file-name part of the name the client supplies.
                // When several non-empty files are posted, DP ends up pointing to the last one.
                String path = "~/Files/" + Path.GetFileName(file.FileName);
                file.SaveAs(Server.MapPath(path));
                user1.DP = "/Files/" + Path.GetFileName(file.FileName);
            }
            // Only these four fields are taken from the form; every other stored field keeps its
            // value.
            user1.Name = user.Name;
            user1.About = user.About;
            user1.Interests = user.Interests;
            user1.Status = user.Status;           
         
            TempData["user"] = user1;
            IMObj.Edit(user1);
            return RedirectToAction("Index");
        }

        public ActionResult Index()
        {
            // Reading TempData marks the entry for removal, so reloading Index without a new value
            // redirects to Home.
            User user = TempData["user"] as User;
            if (user == null) return RedirectToAction("Index", "Home");

            if (user.DP != null)
            {
                ViewBag.url = user.DP;
            }
            else
            {
                ViewBag.url = "/Image/bckgnd.jpg";
            }
           
            ViewBag.user = user;
         
       
            // Request["search"] is null when no term is sent, and it is passed to IModel.Search
            // unchanged.
            string search = Request["search"];
           
            ViewBag.Search = IMObj.Search(search);

            // Paths gets one empty slot for each file in this request, the same shape that
            // SaveImage fills.
            string[] files = new string[Request.Files.Count];
            ViewBag.Paths = files;
            return View();
        }

        public ActionResult EditProfile(int Id=0)
        {

            // Id defaults to 0 when the request does not supply one.
            User user = IMObj.fill(Id);
            List<SelectListItem> Status = new List<SelectListItem>();
            Status.Add(new SelectListItem { Text = "Single", Value = "Single" });
            Status.Add(new SelectListItem { Text = "Engaged", Value = "Engaged" });
            Status.Add(new SelectListItem { Text = "Married", Value = "Married" });
            Status.Add(new SelectListItem { Text = "It's Complicated", Value = "It's Complicated" });
            ViewBag.Status = Status;
            return View(user);
        }

        public ActionResult Edit(User user)
        {
            // This check uses the posted Id directly, while Save first reloads the stored user by
            // email.
            if (!user.Id.Equals(Session["id"])) return new HttpStatusCodeResult(HttpStatusCode.Forbidden);


            for (int i = 0; i < Request.Files.Count; i++)
            {

                HttpPostedFileBase file = Request.Files[i];
                if (file.ContentLength == 0) continue;
                file.SaveAs(Server.MapPath("~/Files/" + Path.GetFileName(file.FileName)));
                string url = "/Files/" + Path.GetFileName(file.FileName);

                // Each non-empty file replaces DP, so the last one wins. With no files, DP keeps
                // the posted value.
                user.DP = url;
            }

            // The whole posted model is stored, whereas Save copies selected fields onto the
            // stored user.
            IMObj.Edit(user);
            TempData["user"] = user;
            return RedirectToAction("Index");
        }

        public ActionResult SaveImage()
        {
           String email = Request["Email"];

            User user = IMObj.fill(email);
            if (!user.Id.Equals(Session["id"])) return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            // files[i] follows the index in Request.Files, so the slots for empty uploads stay
            // null.
            string[] files = new string[Request.Files.Count];
            
            for(int i=0;i<Request.Files.Count;i++)
            {
                HttpPostedFileBase file = Request.Files[i];
                if (file.ContentLength == 0) continue;
                file.SaveAs(Server.MapPath("~/Files/" + Path.GetFileName(file.FileName)));
                
                files[i] = "/Files/"+Path.GetFileName(file.FileName);
                IMObj.SaveImage(user.Id, files[i]);
            }
            ViewBag.Paths = files;
            // The view is rendered directly instead of through a redirect, so ViewBag.Paths
            // reaches it.
            return View("Index");
        }

        public ActionResult AddPost(Post post)
        {
            post.Type = "Text";
            post.Date = DateTime.Now;
            post.Likes = 0;
            post.Dislikes = 0;
            // The author Id comes from the UID form field, not from the bound model. int.Parse
            // throws when that field is missing or not numeric.
            post.P_Id = int.Parse(Request["UID"]);
            if (!post.P_Id.Equals(Session["id"])) return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            IMObj.AddPost(post);
            // The author is reloaded by Id so that Index shows the stored data after the post is
            // added.
            TempData["user"] = IMObj.fill(post.P_Id.Value);
            return RedirectToAction("Index");
        }

        public ActionResult UserPage(int id)
        {
            User user = IMObj.fill(id);
            ViewBag.user = user;
            // Shows any user and that user's posts by Id, without comparing against Session.
            return View(IMObj.GetPosts(id));
        }

        public ActionResult Search()
        {
            // int.Parse throws when the id field is missing or not numeric.
            int id = int.Parse(Request["id"]);
            ViewBag.user = IMObj.fill(id);


            string search = Request["search"];

            ViewBag.Search = IMObj.Search(search);

            string[] files = new string[Request.Files.Count];
            ViewBag.Paths = files;
            // The Index view is rendered with the user looked up by id, not the user from
            // TempData.
            return View("Index");
        }
    }
}
