// Stand-in for Castle MonoRail and its ASP.NET host. Sign-in stand-in: Basic user name = Session["USER"].
using System.Collections;
using System.ComponentModel.DataAnnotations;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Castle.MonoRail.Framework;

public enum ExecuteEnum { BeforeAction }
public interface IFilter { bool Perform(ExecuteEnum exec, IRailsEngineContext context, Controller controller); }
public interface IRailsEngineContext { IDictionary Session { get; } Response Response { get; } }
record Context(IDictionary Session, Response Response) : IRailsEngineContext;
public class FilterAttribute(ExecuteEnum when, Type type) : Attribute { public ExecuteEnum When => when; public Type Type => type; }

public class Response(HttpListenerResponse r)
{
	public void Write(string s) => r.OutputStream.Write(System.Text.Encoding.UTF8.GetBytes(s));
	public void CreateCookie(string name, string value) => r.Cookies.Add(new Cookie(name, value, "/"));
}

public class SmartDispatcherController : Controller { }

public class Controller
{
	/// <summary>
	/// One session table is shared by every request and client in this stub, unlike the ASP.NET
	/// session MonoRail uses, which is kept per client.
	/// </summary>
	static readonly Hashtable session = new();
	protected IDictionary PropertyBag = new Hashtable(), Flash = new Hashtable();
	protected Response Response => new(x.Response);
	HttpListenerContext x;
	bool view = true;

	protected void RedirectToAction(string action) => Redirect(action + ".rails");
	protected void RedirectToReferrer() => Redirect(x.Request.UrlReferrer + "");
	void Redirect(string url) { x.Response.Redirect(url); CancelView(); }
	protected void CancelView() => view = false;
	protected bool HasValidationError(object o) => GetErrorSummary(o) != "";
	/// <summary>
	/// Returns the data-annotation messages joined into a string, empty when the object is valid,
	/// whereas MonoRail returns an ErrorSummary object.
	/// </summary>
	protected string GetErrorSummary(object o)
	{
		var errors = new List<ValidationResult>();
		Validator.TryValidateObject(o, new(o), errors, true);
		return string.Join(" ", errors.Select(e => e.ErrorMessage));
	}

	static void Main(string[] args)
	{
		var l = new HttpListener { AuthenticationSchemes = AuthenticationSchemes.Basic | AuthenticationSchemes.Anonymous };
		l.Prefixes.Add(args.FirstOrDefault("http://localhost:8080/"));
		l.Start();
		while (true)
		{
			var x = l.GetContext();
			try { Serve(x); } catch { x.Response.StatusCode = 500; }
			x.Response.Close();
		}
	}

	static void Serve(HttpListenerContext x)
	{
		var path = x.Request.Url.AbsolutePath.Split('/', '.');
		var type = Type.GetType($"Controllers.{path[1]}Controller", true, true);
		var action = type.GetMethod(path[2], BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
		var c = (Controller)Activator.CreateInstance(type);
		c.x = x;
		session["USER"] = x.User?.Identity.Name;
		foreach (var f in type.GetCustomAttributes<FilterAttribute>())
			if (!((IFilter)Activator.CreateInstance(f.Type)).Perform(f.When, new Context(session, c.Response), c)) return;
		var shown = (IDictionary)session["flash"] ?? c.Flash;
		var q = x.Request.QueryString;
		action.Invoke(c, action.GetParameters().Select(object (p) =>
		{
			if (p.ParameterType == typeof(string)) return q[p.Name];
			var o = Activator.CreateInstance(p.ParameterType);
			foreach (var v in p.ParameterType.GetProperties()) v.SetValue(o, q[$"{p.Name}.{v.Name}"]);
			return o;
		}).ToArray());
		session["flash"] = c.Flash;
		if (!c.view) return;
		var view = File.ReadAllText($"{AppContext.BaseDirectory}Views/{type.Name[..^10]}/{action.Name}.vm");
		c.Response.Write(Regex.Replace(view, @"\$\w+", m => $"{c.PropertyBag[m.Value[1..]] ?? shown[m.Value[1..]]}"));
	}
}
