/*
 * Lets a request proceed only when the session holds a USER entry; otherwise writes a denial
 * message.
 */
using Castle.MonoRail.Framework;

namespace Controllers
{
    public class FilterBadHeader : IFilter
    {
        public bool Perform(ExecuteEnum exec, IRailsEngineContext context, Controller controller)
        {
            if (context.Session["USER"] == null)
            {
                context.Response.Write("Denied!");
                // Returning false tells MonoRail to stop handling the request.
                return false;
            }

            return true;
        }
    }
}
