/*
 * Holds a user name that data-annotation validation requires to be set.
 */
namespace Models
{
	using System.ComponentModel.DataAnnotations;

	public class User
	{
		[Required]
		public string Name { get; set; }
	}
}
