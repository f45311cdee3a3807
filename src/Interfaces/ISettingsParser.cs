using Lorvalor.Platform.Configuration.Types.Settings;

namespace Lorvalor.Platform.Configuration.Interfaces
{
	/// <summary>
	/// Converts settings of type T to and from a string source.
	/// </summary>
	public interface ISettingsParser<T> where T : MainSettingsAncestor
	{
        /// <summary>
        /// Parses the specified source or returns a type with IsConsistent flag set to true iif all mandatory attributes/properties were specified
        /// and false in case it didn't
        /// </summary>
        /// <param name="source">Source to be parsed (usually a path or string)</param>
        /// <returns>SettingsResultWithValue type with IsConsistent set to true iif all mandatory attributes were supplied and the parse result as the actual value</returns>
		SettingsResultWithValue<T> Parse(string source);
        /// <summary>
        /// Composes your settings into a string, the string is, for example, a path of your settings
        /// </summary>
        /// <param name="settings">Type containing the settings you want to parse</param>
        /// <returns>The strings representation of the type</returns>
		string Compose(T settings);
	}
}
