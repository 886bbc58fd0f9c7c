/*
 * Keeps a tree of projects whose drain flows are computed from rain intensity. One shared cRoot
 * holds cProject children, and "New Project" is the only child it offers to create. Each cProject
 * owns a discharge root under which piping elements nest. A project stores site and fluid
 * settings, gets water density and viscosity from its temperature through MathEngine, and
 * validates them with private checks; each check logs, may mark the configuration status, and in
 * eRaise mode throws cExceptionColor for the GUI getters. CheckAll resets the statuses and runs
 * element and project checks, CalculateAll computes flows, then energy losses, then pressures, and
 * projects save to and load from XML.
 */
using System;
using System.Collections;
using System.Xml;
using XmlAttribute = A.XmlAttribute;
using Lib;
using Sys;
using A;
using Sys.Base;
using Sys.Enums;
using U = Sys.U;
using Sys.GUI;

namespace Prj
{
    //-----------------------------------------------------
    [XmlTag( "Projects" )]
    public class cRoot : Sys.Base.ARoot, Sys.GUI.ICreateChild
    {

        //--------------------------------------------
        public cRoot()
            : base( "All Projects" )
        {

        }
        //--------------------------------------------
        public cRoot( ANode zoParent, XmlElement zoXmlElem )
            : base( zoParent, zoXmlElem )
        {
        }
        //--------------------------------------------
        public IEnumerable oAllProjects
        {
            get
            {
                // Returns the inherited child collection as it stands, without filtering by type;
                // for this root the children are the projects attached to it.
                return oChildren;
            }
        }
        //--------------------------------------------
        public override bool bCanBeDeleted
        {
            get
            {
                // Always false, whatever is assigned, so the root reports itself as never
                // deletable.
                return false;
            }
            set
            {
                // The setter never stores anything; an assignment only reports an error that names
                // the runtime type, so a subclass that needs a writable flag has to override this
                // property.
                Sys.g.AddError( "Property set \"bCanBeDeleted\" must to overriddenType Info:" + this.GetType().ToString() );
            }
        }
        //--------------------------------------------
        bool m_bIsDisplayHeightPrfx = true;
        //--------------------------------------------
        [XmlAttribute( "Display.Height.Prefix", true )]
        [GUIAttribute( "Display Height Prefix", EControl.eComboBox, typeof( Lib.cBool ) )]
        public bool bIsDisplayHeightPrfx
        {
            // Persisted under the "Display.Height.Prefix" attribute with default true, which
            // matches the field's initial value, and shown as a combo box driven by Lib.cBool.
            get
            {
                return m_bIsDisplayHeightPrfx;
            }
            set
            {
                m_bIsDisplayHeightPrfx = value;
            }
        }
        //--------------------------------------------
        bool m_bIsDisplayDiameterPrfx = true;
        //--------------------------------------------
        [GUIAttribute( "Display Diameter Prefix", EControl.eComboBox, typeof( Lib.cBool ) )]
        [XmlAttribute( "Display.Diameter.Prefix", true )]
        public bool bIsDisplayDiameterPrfx
        {
            // Same pattern as the height flag: true by default in both the field and the XML
            // attribute, and edited through a Lib.cBool combo box.
            get
            {
                return m_bIsDisplayDiameterPrfx;
            }
            set
            {
                m_bIsDisplayDiameterPrfx = value;
            }
        }
        //--------------------------------------------
        #region ICreateChild Members

        public bool bHasMultiplyChildType
        {
            get
            {
                // Only one kind of child is offered, because CreateChild always yields a cProject.
                return false;
            }
        }
        //--------------------------------------------
        public bool bCanCreateChild
        {
            get
            {
                return true;
            }
        }
        //--------------------------------------------
        public string sMenuName
        {
            get
            {
                // Caption of the menu entry that leads to CreateChild.
                return "New Project";
            }
        }
        //--------------------------------------------
        public AChild CreateChild( string zsName )
        {
            // The requested name is ignored: the new project names itself "New Project" and is
            // built with the shared static root as its parent, not necessarily this instance.
            return new cProject();
        }

        #endregion
        //--------------------------------------------
    }
    //-----------------------------------------------------
    [XmlTag( "Project" )]
    public class cProject : ABase
    {
        //--------------------------------------------
        public const string WINDOWS_REGISTRY_FOLDER = "RMS";
        /// <summary>
        /// Together with WINDOWS_REGISTRY_FOLDER, this names the registry location where LoadAll
        /// records the path of each file it loads.
        /// </summary>
        public const string WINDOWS_REGISTRY_KEY_RECENT_PROJECT_PATH = "RecentProjectPath";
        //--------------------------------------------
        [XmlAttribute( "RainIntensity" )]
        double m_rRainIntensity;
        //--------------------------------------------
        cDischargeRoot m_oDischarges;
        //--------------------------------------------
        string m_sEMail;
        //--------------------------------------------
        string m_sContactPhone;
        //--------------------------------------------
        string m_sContactPerson;


        //--------------------------------------------
        #region InitAndShutdown Members
        //--------------------------------------------
        public static void InitAll()
        {
            // Reading oRoot forces the lazy creation of the shared root; the local is otherwise
            // unused, so calling InitAll only guarantees that the root exists before anything
            // reads s_oRoot directly.
            cRoot lRoot = oRoot;
        }
        //--------------------------------------------
        static cRoot s_oRoot = null;
        //--------------------------------------------
        public static cRoot oRoot
        {
            get
            {
                // The root is created on first access and then reused, so every caller of oRoot
                // gets the same instance.
                if ( s_oRoot == null )
                {
                    s_oRoot = new cRoot();
                }

                return s_oRoot;
            }
        }
        //--------------------------------------------
        public static IEnumerable oAllProjects
        {
            get
            {
                // Reads the static field directly rather than going through oRoot, so the root
                // must already exist, for example after InitAll or any read of oRoot.
                return s_oRoot.oAllProjects;
            }
        }
        #endregion

        //--------------------------------------------
        #region Culture Members
        //--------------------------------------------
        event U.OnCultureChange	m_OnCultureChange;
        //--------------------------------------------
        cCulture	m_oCulture	=	cCulture.oEnglish;
        //--------------------------------------------
        public string sCulture
        {
            get
            {
                return m_oCulture.sName;
            }
            set
            {
                // The previous culture is captured before the replacement so that subscribers
                // receive both the new and the old value.
                U.ECulture	leOld	=	m_oCulture.eCulture;

                m_oCulture	=	cCulture.GetByName( value );
                U.ECulture lNew = m_oCulture.eCulture;

                // The event fires only on a real change: setting the same culture, or another name
                // that resolves to the same enum, raises nothing.
                if ( leOld != lNew )
                {
                    // A null event means nobody has subscribed, and the call is skipped.
                    if ( m_OnCultureChange != null )
                        m_OnCultureChange(this, lNew, leOld);
                }

            }
        }
        #endregion
        //--------------------------------------------


        //--------------------------------------------
        cAddress m_oAddress = new cAddress();
        //--------------------------------------------
        double m_rMaxNegativePressure = -33;
        //--------------------------------------------
        double m_rMaxPositivePressure = 30;
        //--------------------------------------------
        #region Constructor
        //--------------------------------------------
        public cProject()
            : base( cProject.oRoot )
        {

            // The name is set first; then the discharge root is created with this project as its
            // parent and "Discharges" as its label.
            sName = "New Project";
            // Only this constructor creates the discharge root; the XML constructor leaves the
            // field to FromXml, which takes it from the first loaded child.
            m_oDischarges = new cDischargeRoot( this, "Discharges" );
        }
        //--------------------------------------------
        public cProject( ANode zoParent, XmlElement zoXmlElem )
            : base( zoParent, zoXmlElem )
        {
        }
        #endregion
        //--------------------------------------------
        #region All Properties
        //--------------------------------------------
        string	m_pathExcelFrom;
        //--------------------------------------------
        [XmlAttribute( "Path.ExcelFrom", "" )]
        public string PathExcelFrom
        {
            get
            {
                return m_pathExcelFrom;
            }
            set
            {
                m_pathExcelFrom	=	value;
            }
        }
        
        //--------------------------------------------
        string m_pathExcelTo;
        //--------------------------------------------
        [XmlAttribute( "Path.ExcelTo", "" )]
        public string PathExcelTo
        {
            get
            {
                return m_pathExcelTo;
            }
            set
            {
                m_pathExcelTo	=	value;
            }
        }
        //--------------------------------------------
        string m_sPath = "C:";
        //--------------------------------------------
        [GUIAttribute( "Path to Xml File" )]
        public string sPath
        {
            // Not persisted to XML; SaveAll and LoadAll set it to the file actually written or
            // read, and "C:" is only the initial value.
            get
            {
                return m_sPath;
            }
            set
            {
                m_sPath = value;
            }
        }
        //--------------------------------------------
        public override Sys.Enums.EStatus eCnfgStatus
        {
            get
            {
                return m_eCnfgStatus;
            }
            set
            {
                // Returns early when nothing changes, so the log line below is written only on a
                // transition, including a transition back to eOK.
                if ( m_eCnfgStatus == value )
                    return;
                else
                    m_eCnfgStatus = value;

                // CheckAll assigns through this setter at its end, so a final change of status
                // appends this message; the private checks write the field directly and add no
                // line here.
                xxAdddErrorToLog( "Project has bad configured elements..." );
            }
        }
        //--------------------------------------------
        public override Sys.Enums.EStatus eCalStatus
        {
            get
            {
                return m_eCalStatus;
            }
            set
            {
                // Same rule as the configuration status: an unchanged value returns at once, and
                // any change appends the message.
                if ( m_eCalStatus == value )
                    return;
                else
                    m_eCalStatus = value;
                xxAdddErrorToLog( "Project has bad calculated elements" );
            }
        }
        //--------------------------------------------
        public override cProject oProject
        {
            get
            {
                // A project is its own project, so asking a project node for oProject returns the
                // node itself.
                return this;
            }
        }
        //--------------------------------------------
        Lib.cMaterial m_oMaterial = Lib.cMaterial.oNull;
        //--------------------------------------------
        [GUIAttribute( "Max Negative Pressure" )]
        [XmlAttribute( "Max.Negative.P", -43.5 )]
        public double rMaxNegativePressure
        {
            // Stored and returned unchanged; no range check is applied to either pressure limit.
            get
            {
                return m_rMaxNegativePressure;
            }
            set
            {
                m_rMaxNegativePressure = value;
            }
        }
        //--------------------------------------------
        [XmlAttribute( "Max.Positive.P", 50.0 )]
        [GUIAttribute( "Max Positive Pressure" )]
        public double rMaxPositivePressure
        {
            get
            {
                return m_rMaxPositivePressure;
            }
            set
            {
                m_rMaxPositivePressure = value;
            }
        }
        //--------------------------------------------
        public override int iGetIcon()
        {
            // The icon comes from both statuses: configuration eOK with calculation eOK gives 0,
            // configuration eOK with calculation eError gives 2, and configuration eError gives 1
            // whatever the calculation status.
            switch ( m_eCnfgStatus )
            {
                case EStatus.eOK:
                    {
                        switch ( m_eCalStatus )
                        {
                            case EStatus.eOK:
                                return 0;
                            case EStatus.eError:
                                return 2;


                        }
                        // Any other calculation status, with configuration eOK, leaves the switch
                        // and falls back to the base icon.
                        break;
                    }
                case EStatus.eError:
                    return 1;
            }

            return base.iGetIcon();
        }
        //--------------------------------------------
        public double rWaterDensity
        {
            get
            {
                // Unlike rDensity, this getter has no try/catch, so an exception from the engine
                // reaches the caller.
                return MathEngine.gEngine.getWaterDensity(rTemperature);
            }
        }
        //--------------------------------------------
        public cDischargeRoot oAllDischarges
        {
            get
            {
                // Set by the parameterless constructor or by FromXml; the discharge loops below
                // all iterate over this root.
                return m_oDischarges;
            }
        }
        //--------------------------------------------
        [GUIAttribute( "Name", "Name of Project", EControl.eTextBox )]
        [XmlAttribute( "Name" )]
        public override string sName
        {
            get
            {
                // The override only attaches the GUI and XML attributes; reads and writes go
                // straight to the base name.
                return base.sName;
            }
            set
            {
                base.sName = value;
            }
        }
        //--------------------------------------------
        /// <summary>
        /// NOT  RainIntensity_INCH_PER_HOUR
        /// </summary>
        //--------------------------------------------
        public double rRainIntensity
        {
            get
            {
                // Raw stored value, which is the GUI figure divided by 12; Calculate_Flow
                // multiplies drain areas by this value.
                return m_rRainIntensity;
            }
            set
            {
                m_rRainIntensity = value;
            }
        }
        //--------------------------------------------
        [GUIAttribute( "Rain Intensity (in/hour)" )]
        [XmlAttribute( "Rain.Intensity" )]
        public double rRainIntensityGUI
        {
            get
            {
                // The check runs before the value is returned; under eRaise an out-of-range
                // intensity throws cExceptionColor carrying the GUI figure instead of returning.
                xxCheckRainIntensity( EColorExceptioRule.eRaise );
                return m_rRainIntensity * 12;
            }
            set
            {
                // Converts the GUI figure to the stored one, for example 3 in/hour is stored as
                // 0.25; reading the GUI property multiplies by 12 and gives back 3.
                m_rRainIntensity = value / 12.0;
            }
        }
        //--------------------------------------------
        #region Address
        //--------------------------------------------
        /// <summary>
        /// USA Adress
        /// </summary>
        //--------------------------------------------
        public cAddress oAddress
        {
            get
            {
                return m_oAddress;
            }
            set
            {
                m_oAddress = value;
            }
        }
        //--------------------------------------------
        /// <summary>
        /// USA Zip Code
        /// </summary>
        //--------------------------------------------
        public string sZipCode
        {
            get
            {
                return m_oAddress.oZipCode.sZipCode;
            }
            set
            {
                // FindOrCreateNew resolves the text to a cZipCode object, so any string, even one
                // that isn't known, yields an object.
                cZipCode	loZip	=	cZipCode.FindOrCreateNew(value);

                // If the resolved zip code is already the current one, nothing is reassigned.
                if ( m_oAddress.oZipCode == loZip )
                    return;

                m_oAddress.oZipCode = loZip;
            }
        }
        //--------------------------------------------
        /// <summary>
        /// USA Zip Code
        /// </summary>
        //--------------------------------------------
        [GUIAttribute( "Zip Code" )]
        [XmlAttribute( "Zip.Code" )]
        public string sZipCode_GUI
        {
            get
            {
                // Validation comes first; an invalid or unset zip code throws under eRaise, so the
                // GUI never receives a value for it.
                xxCheckZipCode( EColorExceptioRule.eRaise );
                return m_oAddress.oZipCode.sZipCode;
            }
            set
            {
                sZipCode = value;
            }
        }
        //--------------------------------------------
        /// <summary>
        /// USA State
        /// </summary>
        //--------------------------------------------
        public string sState
        {
            get
            {
                // Read-only: the state is derived from the current zip code object and changes
                // only when the zip code changes.
                return m_oAddress.oZipCode.sState;
            }
        }
        //--------------------------------------------
        /// <summary>
        /// USA State
        /// </summary>
        //--------------------------------------------
        [XmlAttribute( "USA.State" )]
        [GUIAttribute( "USA State" )]
        public string sState_GUI
        {
            get
            {
                // Validation raises a gray-red cExceptionColor, not the light-red one used for the
                // zip code field.
                xxCheckState( EColorExceptioRule.eRaise );

                return m_oAddress.oZipCode.sState;
            }
        }
        //--------------------------------------------
        /// <summary>
        /// USA City
        /// </summary>
        //--------------------------------------------
        [XmlAttribute( "City" )]
        [GUIAttribute( "City", "USA City", EControl.eTextBox )]
        public string sCity
        {
            get
            {
                // Read and written through the zip code object's field, so the city belongs to
                // whichever zip code object is current.
                return m_oAddress.m_oZipCode.sCity;
            }
            set
            {
                m_oAddress.m_oZipCode.sCity = value;
            }
        }
        //--------------------------------------------
        [GUIAttribute( "Sea Level Elevention (ft)" )]
        [XmlAttribute( "Sea.Level.Elevention" )]
        public double rElevation
        {
            get
            {
                // Read-only elevation taken from the current zip code object.
                return m_oAddress.m_oZipCode.m_rElevation;
            }
        }
        //--------------------------------------------
        [XmlAttribute( "Latitude" )]
        [GUIAttribute( "Latitude" )]
        public string rLatitude
        {
            get
            {
                // Returned as text from the current zip code object; there is no setter.
                return m_oAddress.oZipCode.m_sLatitude;
            }
        }
        //--------------------------------------------
        [GUIAttribute( "Longitude" )]
        [XmlAttribute( "Longitude" )]
        public string rLongitude
        {
            get
            {
                return m_oAddress.oZipCode.m_sLongitude;
            }
        }
        //--------------------------------------------
        #endregion
        //--------------------------------------------
        Sys.U.cTemperature m_Temperature = new Sys.U.cTemperature( 60.0 );
        //--------------------------------------------
        /// <summary>
        /// In Fahrenheit
        /// </summary>
        //--------------------------------------------
        public double rTemperature
        {
            get
            {
                // Stored in a cTemperature wrapper that starts at 60.0; density, viscosity and the
                // temperature check all read this value.
                return m_Temperature.rValue;
            }
            set
            {
                m_Temperature.rValue = value;
            }
        }
        //--------------------------------------------
        /// <summary>
        /// In Fahrenheit
        /// </summary>
        //--------------------------------------------
        [XmlAttribute( "Temperature" )]
        [GUIAttribute( "Temperature (F)" )]
        public double rTemperature_GUI
        {
            get
            {
                // Outside 32..213 this throws cExceptionColor under eRaise instead of returning
                // the value.
                xxCheckTemperature( EColorExceptioRule.eRaise );
                return m_Temperature.rValue;
            }
            set
            {
                // No check runs on assignment; an out-of-range value is only caught on the next
                // GUI read or CheckAll.
                m_Temperature.rValue = value;
            }
        }
        //--------------------------------------------
        [XmlAttribute( "Email" )]
        [GUIAttribute( "E-mail", EControl.eTextBox )]
        public string sEMail
        {
            get
            {
                return m_sEMail;
            }
            set
            {
                m_sEMail = value;
            }
        }
        //--------------------------------------------
        /// <summary>
        /// Default material for all Elements in Project
        /// </summary>
        //--------------------------------------------
        [XmlAttribute( "Material.Default" )]
        [GUIAttribute( "Pipe Material (Default)", EControl.eComboBox, typeof( Lib.cMaterial ) )]
        public string sMaterial
        {
            get
            {
                // The material starts as cMaterial.oNull, so a new project throws here under
                // eRaise until a material name has been assigned.
                xxCheckMaterial( EColorExceptioRule.eRaise );

                return m_oMaterial.sName;
            }
            set
            {
                // FindOrCreateNew resolves any name to a material object, so assigning never
                // leaves the field null through this setter.
                m_oMaterial = Lib.cMaterial.FindOrCreateNew( value );
            }
        }
        //--------------------------------------------
        /// <summary>
        /// Default material for all Elements in Project
        /// </summary>
        //--------------------------------------------
        public Lib.cMaterial oMaterial
        {
            get
            {
                return m_oMaterial;
            }
        }
        //--------------------------------------------
        [GUIAttribute( "Contact Person" )]
        [XmlAttribute( "Contact.Person" )]
        public string sContactPerson
        {
            get
            {
                return m_sContactPerson;
            }
            set
            {
                m_sContactPerson = value;
            }
        }
        //--------------------------------------------
        [XmlAttribute( "Contact.Phone" )]
        [GUIAttribute( "Contact Phone" )]
        public string sContactPhone
        {
            get
            {
                return m_sContactPhone;
            }
            set
            {
                m_sContactPhone = value;
            }
        }
        #endregion
        //--------------------------------------------
        #region FOR VIEW ONLY
        //--------------------------------------------
        /// <summary>
        /// FOR VIEW ONLY
        /// </summary>
        //--------------------------------------------
        public double rViscosity
        {
            get
            {
                try
                {
                    // Any exception from the engine is swallowed, and NaN is returned instead of a
                    // value.
                    return MathEngine.gEngine.getWaterViscosity(rTemperature);

                }
                catch
                {
                }

                return double.NaN;
            }
        }
        //--------------------------------------------
        [XmlAttribute( "Water.Viscosity" )]
        [GUIAttribute( "Water Viscosity" )]
        public double rViscosity_GUI
        {
            get
            {
                xxCheckViscosity( EColorExceptioRule.eRaise );

                // The check reads the NaN-guarded rViscosity, but the value returned here comes
                // from a second engine call without a try/catch.
                return	MathEngine.gEngine.getWaterViscosity(rTemperature);
            }
        }
        //--------------------------------------------
        /// <summary>
        /// FOR VIEW ONLY
        /// </summary>
        //--------------------------------------------
        public double rDensity
        {
            get
            {
                try
                {
                    // Any exception from the engine is swallowed, and NaN is returned instead of a
                    // value.
                    return MathEngine.gEngine.getWaterDensity(rTemperature);

                }
                catch
                {
                }

                return double.NaN;
            }
        }
        //--------------------------------------------
        [XmlAttribute( "Water.Density" )]
        [GUIAttribute( "Water Density (lb/cub.f)" )]
        public double rDensity_GUI
        {
            get
            {
               // The shown figure comes from the cubic-foot density call and is computed before
               // the check, while xxCheckDensity validates rDensity from a different engine call.
               double lrDensity = 
                   MathEngine.gEngine.getWaterDensityCbFt3(rTemperature);

               xxCheckDensity(EColorExceptioRule.eRaise);

               return lrDensity;
            }
        }
        //--------------------------------------------
        /// <summary>
        /// FOR VIEW ONLY
        /// </summary>
        //--------------------------------------------
        [GUIAttribute( "Max Elevation" )]
        public string MaxElevationGUI
        {
            get
            {
                // rMaxElevation leaves double.MinValue when the project has no roof drains; this
                // getter turns that case into "N/A".
                double l_rMaxElevation = rMaxElevation;

                if ( l_rMaxElevation == double.MinValue )
                    return "N/A";

                // "G2" keeps two significant digits, so 12.34 shows as "12" and 123.4 shows as
                // "1.2E+02".
                return l_rMaxElevation.ToString( "G2" );

            }
        }
        //--------------------------------------------
        /// <summary>
        /// FOR VIEW ONLY
        /// </summary>
        //--------------------------------------------
        public double rMaxElevation
        {
            get
            {
                // Rebuilds the full element list on every read and keeps the largest rHeight_In
                // among roof drains; with no drains the double.MinValue seed is returned.
                ArrayList l_AllDrains = FindAllRoofDrains();
                double l_rMaxElev = double.MinValue;
                foreach ( cRoofDrain loDrain in l_AllDrains )
                {
                    if ( l_rMaxElev < loDrain.rHeight_In )
                        l_rMaxElev = loDrain.rHeight_In;
                }

                return l_rMaxElev;
            }
        }
        //--------------------------------------------
        /// <summary>
        /// FOR VIEW ONLY
        /// </summary>
        //--------------------------------------------
        [GUIAttribute( "Total Roof Area" )]
        public string TotalRoofAreaGUI
        {
            get
            {
                // "N" adds group separators and two decimals in the current culture, for example
                // 12345.6 becomes "12,345.60" under an English culture.
                return rTotalRoofArea.ToString("N");
            }
        }
        //--------------------------------------------
        /// <summary>
        /// FOR VIEW ONLY
        /// </summary>
        //--------------------------------------------
        public double rTotalRoofArea
        {
            get
            {
                // Sums rArea over every roof drain in the tree on each read; it is 0 when there
                // are no drains.
                ArrayList l_AllDrains = FindAllRoofDrains();
                double l_rArea = 0;
                foreach ( cRoofDrain loDrain in l_AllDrains )
                {
                    l_rArea += loDrain.rArea;
                }

                return l_rArea;
            }
        }
        #endregion
        //--------------------------------------------
        #region Check All
        //--------------------------------------------
        /// <summary>
        /// if configuration is OK returns True otherwise
        /// check eStatus zeRule
        /// </summary>
        //--------------------------------------------
        bool xxCheckRainIntensity( EColorExceptioRule zeRule )
        {
            // The accepted range on the stored value is 0.0001 to 100, that is up to 1200 in/hour
            // in GUI units; the initial 0 fails, so a new project fails this check.
            if ( m_rRainIntensity < 0.0001 )
            {
                xxAdddErrorToLog( "Rain intensity is too small : " + m_rRainIntensity );
                // The field is written directly, bypassing the eCnfgStatus setter, so only the
                // message above is logged.
                m_eCnfgStatus = EStatus.eError;

                if ( zeRule == EColorExceptioRule.eRaise )
                {
                    // The exception carries the value times 12, so the highlighted cell shows the
                    // intensity in the GUI's units.
                    A.cExceptionColor loEx	=	new  A.cExceptionColor
                        (this, Sys.GUI.gColor.LightRed, (m_rRainIntensity* 12).ToString( "G4" ));
                    throw	loEx;
                }
                // Under eIgnore the failure is only reported through the return value and the log.
                return false;
            }

            // Example: a GUI figure of 1212 in/hour is stored as 101, lands here and is rejected.
            if ( m_rRainIntensity > 100 )
            {
                xxAdddErrorToLog( "Rain intensity is too big : " + m_rRainIntensity );
                m_eCnfgStatus = EStatus.eError;

                if ( zeRule == EColorExceptioRule.eRaise )
                {
                    A.cExceptionColor loEx	=	new  A.cExceptionColor
                        (this, Sys.GUI.gColor.LightRed, (m_rRainIntensity* 12).ToString( "G4" ));
                    throw	loEx;
                }
                return false;
            }

            return true;
        }
        //--------------------------------------------
        /// <summary>
        /// if Zip Code is not OK - loZipCode == null or "UNKNOWN" State:
        ///	xxAdddErrorToLog " and eCnfgStatus  = EStatus.eError
        /// </summary>
        /// <returns>
        /// True  in final result
        /// </returns>
        //--------------------------------------------
        bool xxCheckZipCode( EColorExceptioRule zeRule )
        {
            // Both a missing zip code object and the cZipCode.oNull placeholder count as invalid.
            if ( m_oAddress.oZipCode == null
                ||
                m_oAddress.oZipCode == cZipCode.oNull
                )
            {
                xxAdddErrorToLog( "Invalid Zip Code" );
                m_eCnfgStatus = EStatus.eError;

                if ( zeRule == EColorExceptioRule.eRaise )
                {
                    // The exception carries the zip code text for the light-red cell.
                    A.cExceptionColor loEx	=	new A.cExceptionColor( this, Sys.GUI.gColor.LightRed, m_oAddress.oZipCode.sZipCode );
                    throw	loEx;
                }

                return false;
            }

            return true;
        }
        //--------------------------------------------
        /// <summary>
        /// if Zip Code is not OK - loZipCode == null or "UNKNOWN" State:
        ///	xxAdddErrorToLog " and eCnfgStatus  = EStatus.eError
        /// </summary>
        /// <returns>
        /// True  in final result
        /// </returns>
        //--------------------------------------------
        bool xxCheckState( EColorExceptioRule zeRule )
        {
            if ( m_oAddress.oZipCode == null
                ||
                m_oAddress.oZipCode == cZipCode.oNull
                )
            {
                // The condition is the same as the zip code check, but the message quotes the
                // current zip code text.
                xxAdddErrorToLog( "Invalid Zip Code : \"" + sZipCode + "\"" );
                m_eCnfgStatus = EStatus.eError;

                if ( zeRule == EColorExceptioRule.eRaise )
                {
                    // Gray-red coloring and the state text tell this failure apart from the zip
                    // code one.
                    A.cExceptionColor loEx	=	new A.cExceptionColor( this, Sys.GUI.gColor.GrayRed, m_oAddress.oZipCode.sState );
                    throw	loEx;
                }

                return false;
            }

            return true;
        }
        //--------------------------------------------
        bool xxCheckDensity( EColorExceptioRule zeRule )
        {
            {
                // rDensity is NaN when the engine throws, and that value is what
                // xCheckDoubleReadOnly receives.
                return xCheckDoubleReadOnly("Density", zeRule, rDensity);

            }
        }
        //--------------------------------------------
        bool xxCheckViscosity( EColorExceptioRule zeRule )
        {
            {
                // rViscosity is NaN when the engine throws, and that value is what
                // xCheckDoubleReadOnly receives.
                return xCheckDoubleReadOnly("Viscosity", zeRule, rViscosity);

            }
        }
        //--------------------------------------------
        bool xxCheckTemperature( EColorExceptioRule zeRule )
        {
            // The generic result is kept, and the range test below still runs, so both must pass
            // for a true result.
            bool lbOk = xCheckDouble("Temperature", zeRule, rTemperature);

            // Both bounds are inclusive: 32 and 213 pass, while 20 fails and sets the
            // configuration status to eError.
            if ( rTemperature < 32 
                || 
                rTemperature > 213
                )
            {
                xxAdddErrorToLog( "Tempearutre out of limit [32(F)..213(F)]" );
                m_eCnfgStatus = EStatus.eError;

                if ( zeRule == EColorExceptioRule.eRaise )
                {
                    throw new A.cExceptionColor(this, Sys.GUI.gColor.LightRed,rTemperature.ToString( "G4" ));
                }

                lbOk = false;
            }

            return lbOk;
        }
        //--------------------------------------------
        bool xxCheckMaterial( EColorExceptioRule zeRule )
        {
            // This check only logs and may throw; it leaves m_eCnfgStatus untouched, and the
            // status in CheckAll comes from the combined result.
            if ( m_oMaterial == null
                ||
                m_oMaterial == cMaterial.oNull
                )
            {
                xxAdddErrorToLog( "Bad Default Material for project :" + GetInfo() );

                if ( zeRule == EColorExceptioRule.eRaise )
                {
                    // The exception carries the material's display name for the light-red cell.
                    A.cExceptionColor loEx	=	new A.cExceptionColor( this, Sys.GUI.gColor.LightRed, U.U.DisplayNameOf( m_oMaterial ) );
                    throw	loEx;
                }

                return false;

            }

            return true;
        }
        //--------------------------------------------
        public override bool CheckAll( EErrRule zeErrRule )
        {
            try
            {
                // The log and both statuses are reset so that each run reports only what it finds
                // itself.
                m_sErrorLog = "";
                m_eCnfgStatus = EStatus.eOK;
                m_eCalStatus = EStatus.eOK;

                // The base class result seeds the overall result, and later failures can only turn
                // it to false.
                bool lbRet = base.CheckAll( zeErrRule );

                // Covers every element reachable from every discharge, in depth-first order.
                ArrayList loArr = BuildArrOfAllElements();
                foreach ( ABasicPiping loElem in loArr )
                {
                    // Elements are checked with eAddError so the loop keeps going; only
                    // configuration failures get a project log line, but any failure makes the
                    // result false.
                    if ( !loElem.CheckAll( EErrRule.eAddError ) )
                    {
                        if ( loElem.eCnfgStatus == EStatus.eError )
                        {
                            xxAdddErrorToLog( "Element: \"" + loElem + "\" has bad Configuraion" );
                        }
                        lbRet = false;
                    }
                }

                // Every project check runs in eIgnore mode, so all of them log even after an
                // earlier failure, and none of them throws cExceptionColor.
                if ( !xxCheckRainIntensity( EColorExceptioRule.eIgnore ) )	lbRet = false;
                if ( !xxCheckZipCode( EColorExceptioRule.eIgnore ) )		lbRet = false;
                if ( !xxCheckMaterial( EColorExceptioRule.eIgnore ) )		lbRet = false;
                if ( !xxCheckTemperature( EColorExceptioRule.eIgnore ) )	lbRet = false;
                if ( !xxCheckDensity(EColorExceptioRule.eIgnore) )			lbRet = false;
                if ( !xxCheckViscosity(EColorExceptioRule.eIgnore) )		lbRet = false;

                // Through the property setter. If the rain check has already written eError into
                // the field, assigning eError is no change and logs nothing; if only the material
                // check failed, the field is still eOK, so the change is logged.
                eCnfgStatus = lbRet	?	EStatus.eOK :	EStatus.eError;

                return lbRet;
            }
            catch ( Exception e )
            {
                // Any exception marks both statuses as failed and returns false instead of
                // propagating.
                m_eCnfgStatus = EStatus.eError;
                m_eCalStatus = EStatus.eError;

                // AError.oLastError is preferred over the exception's own message when it is set.
                if ( AError.oLastError != null )
                {
                    xxAdddErrorToLog( AError.oLastError );

                }
                else
                {
                    xxAdddErrorToLog( e.Message );
                }
                return false;
            }
        }
        #endregion
        //--------------------------------------------
        #region Calculate Energy Lost
        //--------------------------------------------
        public void xBuildArrOfAllElements( ABasicPiping zoParent, ArrayList zArr )
        {
            // Each node is added before its children, so a discharge D with a child pipe P holding
            // a drain R gives [D, P, R].
            zArr.Add( zoParent );

            // foreach casts each child to ABasicPiping, so a child of another type throws
            // InvalidCastException.
            foreach ( ABasicPiping loElem in zoParent.oChildren )
            {
                xBuildArrOfAllElements( loElem, zArr );
            }
        }
        //--------------------------------------------
        public ArrayList BuildArrOfAllElements()
        {
            ArrayList loRet = new ArrayList();

            // Each entry of the discharge root is cast to cDischarge and walked as the top of its
            // own subtree.
            foreach ( cDischarge loElem in m_oDischarges )
            {
                xBuildArrOfAllElements( loElem, loRet );
            }

            return loRet;
        }
        //------------------------------------------
        /// <summary>
        /// Resets all section array in elements
        /// Builds arrays of Drains and Junktions
        /// </summary>
        //------------------------------------------
        void xBuildArrAndResetSection( ABasicPiping parent, ArrayList arrAllDrains, ArrayList arrAllJunctions )
        {
            // Every node's section is cleared during the same walk that collects drains and
            // junctions.
            parent.SetSectionToNull();

            if ( parent is cRoofDrain )
                arrAllDrains.Add( parent );

            if ( parent is cJunction )
                arrAllJunctions.Add( parent );

            foreach ( ABasicPiping loElem in parent.oChildren )
            {
                xBuildArrAndResetSection( loElem, arrAllDrains, arrAllJunctions );
            }
        }
        //------------------------------------------
        public void BuildArrAndResetSection( ArrayList arrAllDrains, ArrayList arrAllJunctions )
        {
            // The caller's lists are emptied first so that earlier results never mix with this
            // walk.
            arrAllDrains.Clear();
            arrAllJunctions.Clear();

            foreach ( cDischarge loOfDischarges in m_oDischarges )
            {
                xBuildArrAndResetSection( loOfDischarges, arrAllDrains, arrAllJunctions );
            }
        }
        //--------------------------------------------
        public virtual void Calculate_Flow( bool zbNeedCalculateDrainFlow )
        {
            ArrayList arrAllDrains		=	new ArrayList();
            ArrayList arrAllJunctions	=	new ArrayList();

            // Sections are reset before each discharge rebuilds them upstream, starting with null.
            BuildArrAndResetSection( arrAllDrains, arrAllJunctions );

            foreach ( cDischarge loElem in oAllDischarges )
            {
                loElem.BuildSectionListUpStream( null );
            }

            foreach ( cRoofDrain loElem in arrAllDrains )
            {
                // Drain flow is intensity times area divided by the seconds in an hour; for example, 0.5 × 7200
                // gives 1.
                loElem.rQ = (m_rRainIntensity*loElem.rArea)/g.gConst.iCOUNT_SEC_IN_HOUR;
            }

            // Junctions are processed in passes. Any junction whose Calculate_Flow_Merge returns
            // false is retried in the next pass with only the failures, and the loop ends only
            // once every junction has returned true.
            ArrayList loArr = arrAllJunctions ;
            while ( loArr.Count > 0 )
            {
                ArrayList loNextArr = new ArrayList();

                foreach ( cJunction loElem in loArr )
                {
                    if( !loElem.Calculate_Flow_Merge() )
                    {
                        loNextArr.Add( loElem );
                    }

                }

                loArr = loNextArr;
            }

            // The calculation status is set to eOK once every junction has merged.
            m_eCalStatus = EStatus.eOK;

        }
        //--------------------------------------------
        public virtual void Calculate_Energy_Lost( ArrayList zAllElemArr )
        {
            foreach ( ABasicPiping loElem in zAllElemArr )
            {
                // Each element computes its own loss; a cEmptyElem in the list raises an error
                // here.
                loElem.Calculate_Energy_Lost();
            }
        }
        //--------------------------------------------
        public virtual void Calculate_Pressure()
        {
            foreach ( cDischarge loElem in oAllDischarges )
            {
                // Pressure is computed once per discharge, which is the top of each subtree.
                loElem.Calculate_Pressure();
            }
        }
        //--------------------------------------------
        public virtual void CalculateAll()
        {
            try
            {
                // The element list is taken first; flow, energy loss and pressure then run in that
                // fixed order.
                ArrayList loAllElems = BuildArrOfAllElements();

                Calculate_Flow( true );
                Calculate_Energy_Lost( loAllElems );
                Calculate_Pressure();

                m_eCalStatus = EStatus.eOK;
            }
            catch ( Exception e )
            {
                // Marks the calculation as failed, then passes the exception on to g.ThrowError.
                m_eCalStatus = EStatus.eError;
                g.ThrowError( e );
            }
        }
        //--------------------------------------------
        public ArrayList xExtractAllRoofDrains( ArrayList zAllElemArr )
        {
            // Keeps only cRoofDrain entries from any list, in their original order.
            ArrayList loRet = new ArrayList();

            foreach ( object loElem in zAllElemArr )
            {
                if ( loElem is cRoofDrain )
                    loRet.Add( loElem );
            }

            return loRet;
        }
        //--------------------------------------------
        public ArrayList FindAllRoofDrains()
        {
            // Same filter as xExtractAllRoofDrains, applied to a freshly built list of the whole
            // tree.
            ArrayList zAllElemArr = BuildArrOfAllElements();
            ArrayList loListOfRoofDrains = new ArrayList();

            foreach ( object loElem in zAllElemArr )
            {
                if ( loElem is cRoofDrain )
                    loListOfRoofDrains.Add( loElem );
            }

            return loListOfRoofDrains;
        }
        #endregion
        //--------------------------------------------
        #region Xml
        //--------------------------------------------
        public void SaveAll( string zsPath )
        {
            // sPath is updated before the write, so it holds the new path even if saving fails.
            sPath = zsPath;

            XmlDocument lo = new XmlDocument();

            // A new XmlDocument has no root element, so the next line relies on ToXml, which gets
            // the document by ref, to have created one.
            XmlElement l_ElemRoot = ToXml( ref lo );

            lo.DocumentElement.AppendChild( l_ElemRoot );

            // Writes to the given path, replacing any file already there.
            lo.Save( zsPath );
        }
        //--------------------------------------------
        public static cProject LoadAll( string zsPath )
        {
            cProject lo = null;

            XmlDocument loDoc = new XmlDocument();

            // Load throws on a missing or malformed file, before any project is built or the
            // registry is touched.
            loDoc.Load( zsPath );

            cType loType = cType.FindOrCreateNew( typeof( cProject ) );

            // The tag comes from the type registry entry for cProject rather than from a literal
            // string.
            string lsTag = loType.oNodeTagXml.sTagName;

            XmlNodeList xList = Sys.Xml.gXML.SelectNodesByTag(loDoc.DocumentElement, lsTag, false);

            // Every matching element builds a project and the last one is returned; with no match,
            // null is returned.
            foreach ( XmlElement xElem in xList )
            {
                // Each loaded project hangs under the shared root and gets the file path.
                lo = new cProject( oRoot, xElem );
                lo.sPath = zsPath;

            }

            // The path is recorded even when no project element was found.
            g.ToWindowsRegistry( WINDOWS_REGISTRY_FOLDER,WINDOWS_REGISTRY_KEY_RECENT_PROJECT_PATH, zsPath );

            return lo;
        }
        //--------------------------------------------
        public override void FromXml( XmlElement zXmlEl )
        {
            base.FromXml( zXmlEl );
            // The discharge root is taken to be child 0; a different first child makes the cast
            // throw InvalidCastException.
            m_oDischarges = (cDischargeRoot) oChild( 0 );
        }
        #endregion
        //--------------------------------------------
        #region Reports
        //--------------------------------------------
        public bool BuildExcelReportAsyn( string pathExcelFrom, string pathExcelTo, bool isExcelVisible)
        {
            // The report is built from the given template into the given path, and errors are
            // raised.
            return Report.cExcelReport.BuildExcelReport(this, pathExcelFrom, pathExcelTo, isExcelVisible, EErrRule.eRaiseError);
        }
        //--------------------------------------------
        #endregion
        //--------------------------------------------
    }
    //-----------------------------------------------------
    [XmlTag( "Empty" )]
    public class cEmptyElem : ABasicPiping
    {
        //--------------------------------------------
        #region Constructor
        public cEmptyElem( ANode zoParent )
            : base( zoParent )
        {
            // New empty elements are named "Empty"; the XML constructor leaves the name to the
            // loaded data.
            sName = "Empty";
            // An empty element always uses the empty element piping type.
            m_ePipingType = Sys.U.EPipingType.eEmptyElem;
        }
        //--------------------------------------------
        public cEmptyElem( ANode zoParent, XmlElement zoXmlElem )
            : base( zoParent, zoXmlElem )
        {
        }
        #endregion
        //--------------------------------------------
        #region Different Properties
        //--------------------------------------------
        [GUIAttribute( "Name" )]
        public override string sName
        {
            get
            {
                // Only the getter is overridden, to attach the GUI attribute; assignments still go
                // through the base setter.
                return base.sName;
            }
        }
        //--------------------------------------------
        public override string sDisplayName
        {
            get
            {
                // The display name is the plain name, with nothing added.
                return base.sName;
            }
        }
        //--------------------------------------------
        public override double rHeight_In_GUI
        {
            // This and the following overrides forward to the base unchanged.
            get
            {
                return base.rHeight_In_GUI;
            }
            set
            {
                base.rHeight_In_GUI = value;
            }
        }
        //--------------------------------------------
        public override double rHieghtDiff_GUI
        {
            get
            {
                return base.rHieghtDiff_GUI;
            }
        }
        //--------------------------------------------
        public override double rV_In_GUI
        {
            get
            {
                return base.rV_In_GUI;
            }
        }
        //--------------------------------------------
        public override double rQ_GUI
        {
            get
            {
                return base.rQ_GUI;
            }
        }
        //--------------------------------------------
        public override double rEnergyLost
        {
            get
            {
                return base.rEnergyLost;
            }
            set
            {
                base.rEnergyLost = value;
            }
        }
        //--------------------------------------------
        public override double rVelocityHead_Out_GUI
        {
            get
            {
                return base.rVelocityHead_Out_GUI;
            }
        }
        //--------------------------------------------
        public override double rVelocityHead_In_GUI
        {
            get
            {
                return base.rVelocityHead_In_GUI;
            }
        }
        //--------------------------------------------
        public override double rK
        {
            get
            {
                return base.rK;
            }
            set
            {
                base.rK = value;
            }
        }
        //--------------------------------------------
        public override string sMaterial
        {
            get
            {
                return base.sMaterial;
            }
            set
            {
                base.sMaterial = value;
            }
        }
        //--------------------------------------------
        public override double rPressure_GUI
        {
            get
            {
                return base.rPressure_GUI;
            }
        }
        #endregion
        //--------------------------------------------
        public override int iGetIcon()
        {
            // Always icon 1, the same index a project uses for a configuration error.
            return 1;
        }
        //--------------------------------------------
        public override void Calculate_Energy_Lost()
        {
            // Always routes an error through g.RaiseError; if that throws inside CalculateAll, its
            // catch block marks the calculation as failed.
            g.RaiseError( " Cannot Calcultae Energy Lost For Empty Element :" + GetInfo() );

        }
        //--------------------------------------------
        public override bool CheckAll( EErrRule zeErrRule )
        {
            // Always fails: it marks the owning project's configuration through the logging
            // setter, reports through g.Error under the caller's rule, and returns false.
            oProject.eCnfgStatus = EStatus.eError;
            g.Error( zeErrRule, "Empty Element:" + GetInfo() );
            return false;
        }
        //--------------------------------------------
    }
    //-----------------------------------------------------

}
