using System;
using Pada1.Utils;
using UnityEngine;
using Logger = global::Push.Log.Logger;
using Object = UnityEngine.Object;

namespace Push.Databases
{
	/// <summary>
	/// Main database class. Its derivations can be somekind of Key Xml Basted, Table Based, etc.
	/// </summary>
	public abstract class DB : MonoBehaviour
	{
		protected SpecialCommandConverter m_SpecialCommandConverter;
		#region Properties
		/// <summary>
		/// Gets if the database already has a special command converter set to use
		/// </summary>
		public bool HasSpecialCommandConverter {
			get {
				return m_SpecialCommandConverter != null;
			}
		}
		#endregion
		#region Methods

		/// <summary>
		/// Special method for deriving databases to initialize their information.<para/>
		/// As database should start really early in the game (from custom pre-scene loader) and we don't know when
		/// everything will be loaded, this method is the actual loader of information.
		/// </summary>
		public virtual bool Init()
		{
			return true;
		}

		/// <summary>
		/// Sets the special command converter than it are going to use before loading the information and that it will continue using
		/// for keeping track of the latest language.
		/// </summary>
		/// <param name="scc">Converter that will interpret the special commands</param>
		public void SetSpecialCommandConverter(global::Pada1.Utils.SpecialCommandConverter scc)
		{
			m_SpecialCommandConverter = scc;
		}

		/// <summary>
		/// Removes the special command converter, so no info is converted to another
		/// </summary>
		public void RemoveSpecialCommandConverter()
		{
			m_SpecialCommandConverter = null;
		}
		#endregion
	}
}
