using System;

namespace RALNEZO.Database.DBData
{
	/// <summary>
	/// Represents extended data of a SDSystem object.
	/// </summary>
	public class CustSystemExtension
	{
		/// <summary>
		/// ID number of this extension.
		/// </summary>
		protected int iid;

		/// <summary>
		/// Version number of this database.
		/// </summary>
		protected string chdbVersion;

		/// <summary>
		/// Key of the extened item.
		/// </summary>
		protected string chkey;

		/// <summary>
		/// The extended item.
		/// </summary>
		protected string chdata;

		#region Public Properties
		/// <summary>
		/// [R/W/S]ID number of this extension.
		/// </summary>
		public int iID
		{
			// Plain pass-through; defaults to 0 until assigned.
			get { return iid;}
			set { iid=value;}
		}

		/// <summary>
		/// [R/W/S]Version number of this database.
		/// </summary>
		public string chDBVersion
		{
			// Kept as a string, so no numeric version comparison happens here.
			get { return chdbVersion;}
			set { chdbVersion=value;}
		}

		/// <summary>
		/// [R/W/S]Key of the extened item.
		/// </summary>
		public string chKey
		{
			// Free-text key; nothing here enforces uniqueness.
			get { return chkey;}
			set { chkey=value;}
		}

		/// <summary>
		/// [R/W/S]The extended item.
		/// </summary>
		public string chData
		{
			// Stored unchanged; null stays null.
			get { return chdata;}
			set { chdata=value;}
		}
		#endregion
	}
}
