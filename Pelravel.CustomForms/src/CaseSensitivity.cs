namespace Pelravel.CustomForms
{
	/// <summary>
	/// Case Sensitivity
	/// </summary>
	public enum CaseSensitivity
	{
		/// <summary>
		/// Casing applied to entered text.
		/// </summary>
		Normal,
		Lowercase,
		Uppercase
	}
}
