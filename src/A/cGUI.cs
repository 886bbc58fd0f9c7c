/*
 * Declares enums for kinds of GUI control and roles of a database column, an INode contract that
 * exposes an XmlElement, and the OnEvent delegate, which takes a GUIAttribute and an object.
 */
using System.Xml;
using System.Windows.Forms;
using Sys.Enums;
using Sys.Base;

namespace A
{
   public enum EControl
   {
       eNone,
       eTextBox,
       eTextBoxWithDetails,
       eTextBoxReadOnly,
       eComboBox,
       eDynamicComboBox,
       eLabel,
       eLabelWithDetails,
       eCmd,
       eComboBoxWithDetails,
       eDynamicComboBoxWithDetails
   }

   public enum EDBColumn
   {
      eRegular,
      eFK,
      ePK,
      eFK_PK
   }

   public interface INode
   {

         XmlElement oXmlCnfg { get;}

   }

    public delegate void OnEvent ( GUIAttribute attr, object o );

}
