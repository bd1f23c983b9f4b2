namespace Push.SaveLoad
{
	/// <summary>
	/// Description of ISaveLoadListener.
	/// </summary>
	public interface ISaveLoadListener
	{
	    /// <summary>
	    /// Called when Save data is performed.
	    /// </summary>
	    /// <param name="error">The error.</param>
	    void OnSaveDataCompleted(string error);
	    
        /// <summary>
	    /// Called when load data is performed.
	    /// </summary>
	    void OnLoadDataCompleted(string error, string loadedData);
	}
}
