/*
 * Declares the quality tier and tonemapping modes as plain enumerations.
 */
namespace AmplifyColor
{
	public enum Quality { Mobile, Standard }

	public enum Tonemapping { Disabled, Photographic, FilmicHable, FilmicACES }
}
