namespace XmlFormManager
{
	/// <summary>
	/// Accessibility level of XmlForm.
	/// </summary>
	public enum AccessLevel
	{
		/// <summary>
		/// Properties will be changed by user
		/// </summary>
		Public = 0,	
 		/// <summary>
		/// Properties are under control of application programmer
		/// </summary>
		Internal = 1,
		/// <summary>
		/// Properties might be changed under specified conditions
		/// </summary>
		Experimental = 2,
	};
}
