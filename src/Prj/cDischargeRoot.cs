/*
 * An XML element tagged "Root" that heads a project's discharges. It cannot be deleted, and
 * through ICreateChild it offers one kind of child, a cDischarge. A static, lazily built cRoot is
 * shared by all instances.
 */
namespace Prj
{
using System.Xml;

using A;
using Sys;
using Sys.Base;

    [XmlTag("Root")]
    public class cDischargeRoot : ABase, Sys.GUI.ICreateChild
    {
        static private cRoot s_oRoot = null;
        static public cRoot oRoot { 
        	get {
        		// The first read of oRoot creates the cRoot, and every later read returns that
        		// same object.
        		if (s_oRoot == null) {
        			s_oRoot = new cRoot();
        		}
        		
        		return s_oRoot;
        	}
        }
        
        //-----------------------------------------------------------------------------------
        
        [A.XmlAttribute("Name")]
        override public string sName {
            // Both accessors pass straight through to the base; the override is what carries the
            // Name XML attribute mapping.
            get {
                return base.sName;
            }
            set {
                base.sName = value;
            }

        }

        //---------------------------------------------------------------------------------------------
        override public bool bCanBeDeleted {
            get {
                // The getter always returns false, so this root can never be deleted.
                return false;
            }
            set {
                // Assigning a value changes nothing; it only records an error through g.AddError.
                g.AddError("Property set \"bCanBeDeleted\" must to overriddenType Info:" + base.GetType().ToString());
            }
        }

        //-------------------------------------------------------------------------------

        public cDischargeRoot(cProject zoProject, string zsName)
            : base(zoProject, zsName)
        {
        }

        //-------------------------------------------------------------------------------

        public cDischargeRoot(cProject zoProject, XmlElement zoXmlElem)
            : base(zoProject, zoXmlElem)
        {
        }

        #region ICreateChild Members

        public bool bHasMultiplyChildType {
            // Returning false reports a single child type, whose menu label comes from sMenuName.
            get { return false; }
        }

        public bool bCanCreateChild {
            get { return true; }
        }

        public string sMenuName {
            get { return "New Discharge"; }
        }

        public Sys.Base.AChild CreateChild(string zsName)
        {
            // zsName is ignored; the new discharge is built only from this root.
            return new cDischarge(this);
        }

        #endregion
    } //eoc
}
