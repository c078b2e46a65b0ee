/*
 * Before each action a filter runs; Test sends an invalid user back to the referring page with its
 * errors, else renders nothing.
 */
namespace Controllers
{
	using System;
	using Castle.MonoRail.Framework;
	using Models;
	
	[Filter(ExecuteEnum.BeforeAction, typeof(FilterBadHeader))]
	public partial class HomeController : SmartDispatcherController
	{
		public HomeController()
		{
		}

		public void Test(User user)
		{
			if (HasValidationError(user))
			{
				// Flash values outlive the redirect, so the referring page can show the entered
				// user and its error summary.
				Flash["user"] = user;
				Flash["summary"] = GetErrorSummary(user);

				RedirectToReferrer();
			}
			else
			{
				CancelView();
			}
		}
	}
}
