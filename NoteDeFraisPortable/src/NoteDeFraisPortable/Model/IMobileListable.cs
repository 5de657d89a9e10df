namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Describes an Object which data can be displayed in lists.
    /// Should be typically used to display searched data.
    /// </summary>
    public interface IMobileListable
    {
		/// <returns>the part of the label the user wants to emphase</returns>
		string GetPrimaryDisplayLabel();

		/// <returns>the secondary properties of the object</returns>
		string GetSecondarDisplayLabel();

		/// <summary>
		/// Gets the name of the image associated to the object.
		/// Can be a backgroung image for example
		/// </summary>
		/// <returns>Name of the associated image or NULL if none</returns>
		string GetImageSource();

		/// <summary>
		/// Gets a value which can have the database element with the conditions
		/// searched by the user
		/// </summary>
		/// <param name="searchQuery"></param>
		/// <returns>true if the element can have, false otherwise</returns>
		bool OnSearchQueryExecuted(string searchQuery = null);

        /// <summary>
        /// Returns true if the element has an image.
        /// </summary>
        bool HasImage();
	}
}
