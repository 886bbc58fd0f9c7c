/*
 * Element created under a parent from either a name or an XmlElement.
 */
using System.Xml;

namespace Sys.Base
{
	public class cFolder : AElem
	{
		public cFolder(ANode zoParent, string zsName) : base(zoParent)
		{
			this.sName = zsName; 
        }



		public cFolder(ANode zoParent, XmlElement zoXmlElem):base(zoParent, zoXmlElem)
		{
		}
	}
}
