/*
 * Saves the requested language code in a "locale" cookie, then redirects the browser to the Index
 * action.
 */
using System;
using Castle.MonoRail.Framework;

namespace Controllers
{
    public partial class HomeController : SmartDispatcherController
    {
        public void SetLanguage(string langCode)
        {
            Response.CreateCookie("locale", langCode);
            RedirectToAction("Index");
        }
    }
}
