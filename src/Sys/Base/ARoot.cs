using System.Xml;
using Sys.Enums;

namespace Sys.Base
{
    /// <summary>
    /// Top node of a tree: it has no parent and is never saved itself, so it takes a negative key.
    /// </summary>
    public abstract class ARoot : ANode
    {
        public ARoot(string zsName)
            : base(null, EDBPersistance.eFalse)
        {
            sName = zsName;
        }

        public ARoot(string zsName, EDBPersistance zeDBPersistance)
            : base(null, zeDBPersistance)
        {
            sName = zsName;
        }

        public ARoot(ANode zoParent, XmlElement zoXmlEl)
            : base(zoParent, zoXmlEl)
        {
        }
    }
}
