using System.Collections.Generic;

namespace Renrotec.CacheManagement
{
	/// <summary>
	/// Wrapper class to encapsulate data send from services using generic type.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class ListContainer<T>
	{
		#region Properties

		/// <summary>
		/// Never null once constructed, unless a caller or deserializer assigns null.
		/// </summary>
		public List<T> Data { get; set; }
		#endregion

		#region Constructors

		public ListContainer()
		{
			Data = new List<T>();
		}
		#endregion
	}
}
