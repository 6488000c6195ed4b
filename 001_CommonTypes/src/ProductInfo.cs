namespace CommonTypes
{
	/// <summary>
	/// A container for the very basic information about a product.
	/// </summary>
	public class ProductInfo
	{
		public int			ProductID;
		/// <summary>
		/// Crowns is the amount granted; Cost with Currency is the price paid.
		/// </summary>
		public int			Crowns;
		public int			Strikethrough;
		public string	 	Currency;
		public double		Cost;

		/// <summary>
		/// Parameter order puts cost before currency, unlike the field order.
		/// </summary>
		public ProductInfo(int PID, int cr, int str, double cos, string cur) 
		{
			ProductID	= PID;
			Crowns		= cr;
			Strikethrough = str;
			Currency	= cur;
			Cost		= cos;
		}

		public ProductInfo() { }
	}

	public class LocalizationLanguage
	{
		public string	CultureCode = string.Empty;
	}
}
