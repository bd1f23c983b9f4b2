namespace Push.Databases
{
	/// <summary>
	/// Derived class from DB that's localizable, which means that it can change a specific language at any point in time.
	/// </summary>
	public abstract class LocalizableDB : DB
	{
		#region Methods

		/// <summary>
		/// Sets the language for the Database (which means that all the methods will act as that language).
		/// </summary>
		/// <param name="language">Language.</param>
		/// <returns>True if there's data on the Database for the given language, False otherwise.</returns>
		public abstract bool SetLanguage(string language);
		#endregion
	}
}
