/*
 * Declares the two character genders, with Male as the zero default.
 */
namespace BelneTra.Atavism
{
	public enum characterGender { Male, Female }
}
