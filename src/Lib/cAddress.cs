/*
 * Holds a street, a city and a link to a shared cZipCode, starting from the placeholder
 * cZipCode.oNull, whose first use runs cZipCode.InitAll.
 */
using System;  using DBTableAttribute = A.DBTableAttribute;  using DBAttribute = A.DBAttribute; 
using Sys;
using Sys.Base; 
using Sys.GUI;
using Sys.Enums;
using Sys.SQL;
using A; 
using Sys.U;

namespace Lib 
{	
	public class cAddress 
	{
		public string m_sStreet ;
		public string m_sCity ;
		public cZipCode m_oZipCode = cZipCode.oNull;

		////////////////////////////////////////////////////////////
		#region PROP: Zip Code
		public cZipCode oZipCode
		{
			get 
			{
				return m_oZipCode ;
			}
			set
			{
				m_oZipCode = value ;
			}
		}
		public string sZipCode
		{
			get 
			{
				return m_oZipCode.sZipCode ;
			}
			set
			{
				// Looks up or creates the registered entry, so addresses with the same code share
				// one cZipCode; the text is not validated here.
				m_oZipCode = cZipCode.FindOrCreateNew (value) ;
			}
		}
		#endregion
		#region PROP: City
		[GUIAttribute ("City")]
		public string sCity
		{
			get 
			{
				// This city is kept apart from the city stored on the zip code entry.
				return m_sCity ;
			}
			set
			{
				m_sCity = value ;
			}
		}
		#endregion
		#region PROP: Street
		[GUIAttribute ("Street")]
		public string sStreet
		{
			get 
			{
				return m_sStreet ;
			}
			set
			{
				m_sStreet = value ;
			}
		}
		#endregion
	}
}
