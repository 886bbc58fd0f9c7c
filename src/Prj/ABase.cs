/*
 * Serves as the abstract base for piping elements. At construction it picks a piping type and a
 * base icon index from the runtime subclass. It tracks configuration and calculation status, and
 * any error status is raised on the enclosing project. Status maps to icon offsets, colors and
 * display text, and error messages are added to a per-element text log. Two helpers check doubles,
 * then either report failure or log and throw a colored exception.
 */
using System.Drawing;
using Sys;
using Sys.Enums;
using Sys.Base;
using Sys.GUI;
using Sys.U;
using A;
using Excel = BRASATEC.Excel2000.Interop;

namespace Prj {
#region ABase
    public abstract class ABase : AElem {
        #region Init
        /// <summary>
        /// Base icon index for the OK state; iGetIcon adds 1 for a configuration error and 2 for a
        /// calculation error, so a cElbow gives 92, 93 or 94.
        /// </summary>
        protected int m_iGreenIcon;
        /// <summary>
        /// Type tests run in order and the first match wins; a subclass matching none keeps eNone
        /// and icon 0. Every constructor calls this, so as a virtual call an override runs before
        /// the derived constructor body.
        /// </summary>
        protected virtual void xxInitIcon() {

            if (this is cDischarge) {
                m_ePipingType = EPipingType.eDischarge;
                m_iGreenIcon = 104;
            } else if (this is cEmptyElem) {
                m_ePipingType = EPipingType.eEmptyElem;
                m_iGreenIcon = 2;
            } else if (this is cElbow) {
                m_ePipingType = EPipingType.eElbow;
                m_iGreenIcon = 92;
            } else if (this is cJunction) {
                m_ePipingType = EPipingType.eJunction;
                m_iGreenIcon = 107;
            } else if (this is cReducer) {
                m_ePipingType = EPipingType.eReducer;
                m_iGreenIcon = 98;
            } else if (this is cRoofDrain) {
                m_ePipingType = EPipingType.eRoofDrain;
                m_iGreenIcon = 101;

            }

        }
        #endregion Init

        #region Members

        protected EStatus m_eCnfgStatus = EStatus.eOK;

        protected EStatus m_eCalStatus = EStatus.eOK;

        protected EPipingType m_ePipingType = EPipingType.eNone;

        protected string m_sErrorLog = "";
        #endregion Members
        #region Construction and Destroction
        public ABase(ANode zoParent)
            : base(zoParent) {
            xxInitIcon();
        }
        public ABase(ANode zoParent, string zsName)
            : base(zoParent, zsName) {
            xxInitIcon();
        }

        public ABase(ANode zoParent, EDBPersistance zeDBPersistance)
            : base(zoParent, zeDBPersistance) {
            xxInitIcon();
        }
        public ABase(ANode zoParent, string zsName, EDBPersistance zeDBPersistance)
            : base(zoParent, zsName, zeDBPersistance) {
            xxInitIcon();
        }

        public ABase(ANode zoParent, System.Xml.XmlElement zoXmlElem)
            : base(zoParent, zoXmlElem) {
            xxInitIcon();
        }

        #endregion Construction and Destroction
        /// <summary>
        /// Walks up the parent chain and returns the nearest cProject ancestor, or null once the
        /// chain ends without one.
        /// </summary>
        public virtual cProject oProject {
            get {
                ANode o = this.oParent;
                while (true) {
                    if (o == null) return null;
                    if (o is cProject) return (cProject)o;
                    o = o.oParent;
                }
            }
        }
        /// <summary>
        /// A configuration error wins over any calculation status. Status values other than eOK and
        /// eError fall back to the base icon.
        /// </summary>
        public override int iGetIcon() {
            switch (m_eCnfgStatus) {
                case EStatus.eOK:
                    switch (m_eCalStatus) {
                        case EStatus.eOK:
                            return m_iGreenIcon;
                        case EStatus.eError:
                            return m_iGreenIcon + 2;
                        default:
                            break;
                    }
                    break;
                case EStatus.eError:
                    return m_iGreenIcon + 1;
                default:
                    break;
            }

            return base.iGetIcon();
        }

        #region Status Management
        public virtual string sErrorLog {
            get {
                return m_sErrorLog;
            }
        }
        public virtual EStatus eCnfgStatus {
            get {
               return m_eCnfgStatus;
            }
            // Setting eError also marks the project, so it needs a cProject ancestor; setting eOK
            // leaves the project status unchanged.
            set {
                m_eCnfgStatus = value;
                if (m_eCnfgStatus == EStatus.eError) {
                    this.oProject.eCnfgStatus = EStatus.eError;
                }
            }
        }
        public virtual EStatus eCalStatus {
            get {
                return m_eCalStatus;
            }
            // Like eCnfgStatus, only eError is pushed up to the project and needs a cProject
            // ancestor.
            set {
                m_eCalStatus = value;
                if (m_eCalStatus == EStatus.eError) {
                    this.oProject.eCalStatus = EStatus.eError;
                }
            }
        }
        public virtual string sCnfgStatus {
            get {
                if (eCnfgStatus == EStatus.eOK)
                    return "Congfig is OK";
                else
                    return "Congfig has Error";
            }
        }
        public virtual string sCalStatus {
            get {
                if (eCalStatus == EStatus.eOK)
                    return "Calculations are Complete";
                else
                    return "Calculations have Errors";
            }
        }
        /// <summary>
        /// Precedence: configuration error gives red; otherwise calculation eOK gives green and any
        /// other calculation status gives yellow.
        /// </summary>
        public virtual Color oStatusColor {
            get {
                if (eCnfgStatus == EStatus.eError)
                    return gColor.LightRed;
                else if (eCalStatus == EStatus.eOK)
                    return gColor.LightGreen;
                else
                    return gColor.LightYellow;
            }
        }
        /// <summary>
        /// Follows the same precedence as oStatusColor, so the text and the color always agree.
        /// </summary>
        public virtual string sStatusText {
            get {
                if (eCnfgStatus == EStatus.eError)
                    return "Configuration is Invalid";
                else if (eCalStatus == EStatus.eOK)
                    return "Configuration is Valid, Calculations are Complete";
                else
                    return "Configuration is Valid, Calculations have Errors ";
            }
        }
        #endregion Status
        #region Helping methods
        /// <summary>
        /// A null error is ignored. Each entry appends a blank line and a banner before the
        /// message, and the log is never cleared here.
        /// </summary>
        protected void xxAdddErrorToLog(AError  zErr) {
			if(zErr != null){
				m_sErrorLog = m_sErrorLog + "\r\n\r\n******** ERROR ***********\r\n"+zErr.sErrInfo(false);
			}
		}
		protected void xxAdddErrorToLog(string  zsErrMsg) {
			m_sErrorLog = m_sErrorLog + "\r\n\r\n******** ERROR ***********\r\n"+zsErrMsg;
		}

        /// <summary>
        /// Returns true for a finite value. For NaN or either infinity it returns false, unless the
        /// rule is eRaise. In that case it logs the message and throws a cExceptionColor carrying
        /// GrayRed and the value in G4 format, so the false return is never reached.
        /// </summary>
        protected bool xCheckDoubleReadOnly(string zsTitle,EColorExceptioRule zeColorExceptioRule, double zrVal ){
			if( double.IsNaN(zrVal) || double.IsNegativeInfinity(zrVal) || double.IsPositiveInfinity(zrVal) ){
				if(zeColorExceptioRule == EColorExceptioRule.eRaise){
					string s = "Non valid value for \""+zsTitle+"\" :" +zrVal.ToString()+"\r\n";
					xxAdddErrorToLog(s);
					cExceptionColor ex = new  cExceptionColor(this,gColor.GrayRed,zrVal.ToString("G4"));
					
					throw ex;
				}
				return false;
			}
			else
				return true;
		}
        /// <summary>
        /// Same checks as xCheckDoubleReadOnly, but the raised exception carries LightRed instead
        /// of GrayRed.
        /// </summary>
        protected bool xCheckDouble(string zsTitle,EColorExceptioRule zeColorExceptioRule, double zrVal ){
			if( double.IsNaN(zrVal) || double.IsNegativeInfinity(zrVal) || double.IsPositiveInfinity(zrVal) ){
                if (zeColorExceptioRule == EColorExceptioRule.eRaise) {
					string s = "Non valid value for \""+zsTitle+"\" :" +zrVal.ToString()+"\r\n";
					xxAdddErrorToLog(s);

					cExceptionColor ex = new  cExceptionColor(this,gColor.LightRed,zrVal.ToString("G4"));
                    throw ex;
				}
				return false;
			}
			else
				return true;
		}
		#endregion Helping methods
    }
#endregion ABase

}
