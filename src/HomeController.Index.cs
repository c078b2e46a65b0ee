/*
 * Supplies the Index action, which stores a fixed name for its view.
 */
using System;
using Castle.MonoRail.Framework;

namespace Controllers
{
    public partial class HomeController
    {
        public void Index()
        {
            // MonoRail views read PropertyBag entries by key, here "name".
            PropertyBag.Add("name", "王小明");
        }
    }
}
