/*
 * Static helpers for building and reading XmlDocument trees, plus the string constants that name
 * their tags and attributes. CreateEl builds documents under a single DOC root element. The
 * reading helpers look up attributes on an XmlElement and convert them to typed values, and they
 * search descendants with XPath of the form .//tag or .//tag[@Id='value']. Every typed attribute
 * reader goes through xGetAttribute, which either returns null for a missing attribute or hands a
 * message to g.RaiseError; the defaulted overloads take the null path and substitute their
 * default. The nested DIC, TAG and ATTR classes hold only constants, and DIC.sDOC, DIC.sValue and
 * ATTR.sId feed the helpers above.
 */
using System;
using System.Xml;
using System.Collections;
using System.Windows.Forms;


using Sys.Except;


namespace Sys.Xml
{
    /// <summary>
    /// The class itself is not static, but all of its members are static methods or nested constant
    /// classes, so callers use gXML.Method(...) and gXML.DIC/TAG/ATTR without creating an instance.
    /// </summary>
    public class gXML
    {

        #region Create

        /// <summary>
        /// Adds a new element with tag sTag under the document's root element and returns it. oDoc
        /// is passed by ref because a null document is replaced by a fresh one, which the caller
        /// then holds. Example: with oDoc null and sTag "X" the result is
        /// &lt;DOC&gt;&lt;X/&gt;&lt;/DOC&gt;; a second call with the same oDoc and "Y" gives
        /// &lt;DOC&gt;&lt;X/&gt;&lt;Y/&gt;&lt;/DOC&gt;, because every new element is appended as a
        /// sibling under the same root.
        /// </summary>
        static public XmlElement CreateEl(ref XmlDocument oDoc, string sTag)
        {
            XmlElement elDocNode = null;
            if(oDoc==null)
            {
                oDoc = new XmlDocument();
                elDocNode = oDoc.CreateElement(DIC.sDOC);
                oDoc.AppendChild(elDocNode);
            }
            else
            {
                // Takes the first child as the root. If that child is not an element, such as an
                // XML declaration or a comment, the cast throws InvalidCastException, so documents
                // passed in must start with their root element.
                elDocNode = (XmlElement) oDoc.FirstChild;
                // An existing but empty document gets the same DOC root that a new one would.
                if(elDocNode == null)
                {
                    elDocNode = oDoc.CreateElement(DIC.sDOC);
                    oDoc.AppendChild(elDocNode);
                }
            }
      
            // The element is created by the owning document before it is appended, because
            // AppendChild throws ArgumentException for a node from another document.
            XmlElement elNewNode = oDoc.CreateElement(sTag);
    
            elDocNode.AppendChild(elNewNode);
            return elNewNode;
        }

        #endregion

        #region Read

        #region CheckTag

        /// <summary>
        /// Returns whether the node's qualified name equals sName, compared ordinally and
        /// case-sensitively. On a mismatch both names go to g.RaiseError and then false is
        /// returned. Example: expecting "CMD" on a &lt;cmd&gt; node returns false.
        /// </summary>
        public static bool CheckTag(XmlNode oNode, string sName)
        {
            if (oNode.Name != sName)
            {
                g.RaiseError(" Expected tag Name:'" + sName + "'\n" +
                            " Tag has found is :'" + oNode.Name + "'\n");
                return false;
            }

            return true;
        }

        #endregion

        #region getAttrByName

        #region getAttrByNameAsString
        /// <summary>
        /// Strict overload: the attribute is required. If it is missing, xGetAttribute hands a
        /// message to g.RaiseError and, if that call returns, still yields null, so reading Value
        /// here then throws NullReferenceException.
        /// </summary>
        public static string getAttrByNameAsString(XmlElement oNode, string sName)
        {
            XmlAttribute oElAttr = xGetAttribute(oNode, sName, true);
            return oElAttr.Value;
        }

        /// <summary>
        /// Defaulted overload: a missing attribute yields sDefault, while a present but empty
        /// attribute yields an empty string, not the default.
        /// </summary>
        public static string getAttrByNameAsString(XmlElement oNode, string sName, string sDefault)
        {
            XmlAttribute oElAttr = xGetAttribute(oNode, sName, false);
            if (oElAttr == null)
            {
                return sDefault;
            }
            return oElAttr.Value;
        }

        #endregion

        #region getAttrByNameAsBool

        /// <summary>
        /// Convert.ToBoolean accepts only "True" or "False" in any letter case, with surrounding
        /// white space allowed. Text such as "1" or "yes" throws FormatException. The default is
        /// used only when the attribute is absent, never for unparsable text.
        /// </summary>
        public static bool getAttrByNameAsBool(XmlElement oNode, string sName, bool bDefault)
        {
            XmlAttribute oXmlAttr = xGetAttribute(oNode, sName, false);
            if (oXmlAttr == null)
            {
                return bDefault;
            }
            return Convert.ToBoolean(oXmlAttr.Value);
        }

        /// <summary>
        /// Required form of the Boolean reader, with the same parsing rules as the defaulted
        /// overload.
        /// </summary>
        public static bool getAttrByNameAsBool(XmlElement oNode, string sName)
        {
            XmlAttribute oXmlAttr = xGetAttribute(oNode, sName, true);
            return Convert.ToBoolean(oXmlAttr.Value);
        }
        #endregion

        #region getAttrByNameAsInt
        /// <summary>
        /// Convert.ToInt32 parses with the current culture. Non-numeric text throws
        /// FormatException, and values beyond the Int32 range throw OverflowException. Example:
        /// "42" gives 42, and an absent attribute gives iDefault.
        /// </summary>
        public static int getAttrByNameAsInt(XmlElement oNode, string sName, int iDefault)
        {
            XmlAttribute dsElAttr = xGetAttribute(oNode, sName, false);
            if (dsElAttr == null)
            {
                return iDefault;
            }
            return Convert.ToInt32(dsElAttr.Value);
        }

        /// <summary>
        /// Same required-attribute behaviour as getAttrByNameAsString without a default.
        /// </summary>
        public static int getAttrByNameAsInt(XmlElement oNode, string sName)
        {
            XmlAttribute dsElAttr = xGetAttribute(oNode, sName, true);
            return Convert.ToInt32(dsElAttr.Value);
        }
        #endregion

        #region getAttrByNameAsInt16

        /// <summary>
        /// The Int16 range is -32768..32767, so "40000" throws OverflowException rather than
        /// wrapping.
        /// </summary>
        public static Int16 getAttrByNameAsInt16(XmlElement oNode, string sName, Int16 iDefault)
        {
            XmlAttribute oElAttr = xGetAttribute(oNode, sName, false);
            if (oElAttr == null)
            {
                return iDefault;
            }
            return Convert.ToInt16(oElAttr.Value);
        }

        public static Int16 getAttrByNameAsInt16(XmlElement oNode, string sName)
        {
            XmlAttribute oElAttr = xGetAttribute(oNode, sName, true);
            return Convert.ToInt16(oElAttr.Value);
        }
        #endregion

        #region getAttrByNameAsInt32

        /// <summary>
        /// Returns exactly what getAttrByNameAsInt does, since Int32 and int are the same type.
        /// </summary>
        public static Int32 getAttrByNameAsInt32(XmlElement oNode, string sName, Int32 iDefault)
        {
            XmlAttribute oElAttr = xGetAttribute(oNode, sName, false);
            if (oElAttr == null)
            {
                return iDefault;
            }
            return Convert.ToInt32(oElAttr.Value);
        }

        public static Int32 getAttrByNameAsInt32(XmlElement oNode, string sName)
        {
            XmlAttribute oElAttr = xGetAttribute(oNode, sName, true);
            return Convert.ToInt32(oElAttr.Value);
        }
        #endregion

        #region getAttrByNameAsLong

        /// <summary>
        /// Reads 64-bit values such as "5000000000", which the Int32 readers would reject with
        /// OverflowException.
        /// </summary>
        public static Int64 getAttrByNameAsLong(XmlElement oNode, string sName, Int64 iDefault)
        {
            XmlAttribute oElAttr = xGetAttribute(oNode, sName, false);
            if (oElAttr == null)
            {
                return iDefault;
            }
            return Convert.ToInt64(oElAttr.Value);
        }

        public static Int64 getAttrByNameAsLong(XmlElement oNode, string sName)
        {
            XmlAttribute oElAttr = xGetAttribute(oNode, sName, true);
            return Convert.ToInt64(oElAttr.Value);
        }

        #endregion

        #region getAttrByNameAsTime

        /// <summary>
        /// The default is boxed so that null can mean "no default". With tmDefault null the
        /// attribute is required and a miss goes to g.RaiseError. A non-null default must be a
        /// boxed DateTime, or the unboxing cast below throws InvalidCastException.
        /// Convert.ToDateTime parses with the current culture, so day/month order and separators in
        /// the text must match that culture.
        /// </summary>
        public static DateTime getAttrByNameAsTime(XmlElement oNode, string sName, object tmDefault)
        {
            XmlAttribute oElAttr = xGetAttribute(oNode, sName, tmDefault == null);
            if (oElAttr == null)
            {
                return (DateTime)tmDefault;
            }
            return Convert.ToDateTime(oElAttr.Value);
        }

        public static DateTime getAttrByNameAsTime(XmlElement oNode, string sName)
        {
            XmlAttribute oElAttr = xGetAttribute(oNode, sName, true);
            return Convert.ToDateTime(oElAttr.Value);
        }
        #endregion

        #region getAttrByNameAsFloat

        /// <summary>
        /// Convert.ToSingle uses the current culture, so the text must use its decimal separator.
        /// "1.5" gives 1.5 where the separator is a period, but under a culture that uses a comma
        /// it is misread or rejected.
        /// </summary>
        public static float getAttrByNameAsFloat(XmlElement oNode, string sName, float rDefault)
        {
            XmlAttribute oElAttr = xGetAttribute(oNode, sName, false);
            if (oElAttr == null)
            {
                return rDefault;
            }
            return Convert.ToSingle(oElAttr.Value);
        }

        /// <summary>
        /// Uses Single.Parse instead of Convert.ToSingle; for the non-null text of an existing
        /// attribute the two give the same result.
        /// </summary>
        public static float getAttrByNameAsFloat(XmlElement oNode, string sName)
        {
            XmlAttribute oElAttr = xGetAttribute(oNode, sName, true);
            return System.Single.Parse(oElAttr.Value);
        }
        #endregion

        #region getAttrByNameAsDouble

        /// <summary>
        /// Same culture-dependent parsing as the float readers, at double precision.
        /// </summary>
        public static double getAttrByNameAsDouble(XmlElement oNode, string sName, double rDefault)
        {
            XmlAttribute oElAttr = xGetAttribute(oNode, sName, false);
            if (oElAttr == null)
            {
                return rDefault;
            }
            return Convert.ToDouble(oElAttr.Value);
        }

        /// <summary>
        /// Required form; a missing attribute follows the same path as the other strict readers.
        /// </summary>
        public static double getAttrByNameAsDouble(XmlElement oNode, string sName)
        {
            XmlAttribute oElAttr = xGetAttribute(oNode, sName, true);
            return Convert.ToDouble(oElAttr.Value);
        }
        #endregion

        #endregion

        #region GetChild


        #region SelectSingleChildNode

        /// <summary>
        /// Searches all descendants at any depth, not only direct children, because the path starts
        /// with .//. No match returns null with no error. More than one match goes to g.RaiseError
        /// and also returns null, so null alone does not tell the two cases apart. Example: if a
        /// parent's child and grandchild are both &lt;V&gt;, sTag "V" counts 2 matches.
        /// </summary>
        static public XmlElement SelectSingleChildNode(XmlElement oNode, string sTag)
        {
            // The leading dot makes the search relative to oNode, so matching elements elsewhere
            // in the document are never counted.
            XmlNodeList oXmlNodeList = oNode.SelectNodes(".//" + sTag);
            if (oXmlNodeList.Count == 0)
                return null;

            if (oXmlNodeList.Count > 1)
            {
                g.RaiseError(  "Expected one and only one child with Tag " + sTag 
                            + " But " + oXmlNodeList.Count.ToString()  + " Tags have found " 
                            + " Parent node name : " + oNode.Name);
                return null;
            }

            return (XmlElement) oXmlNodeList.Item(0);
        }


        /// <summary>
        /// Takes the first descendant in document order and, unlike the two-argument overload, does
        /// not check for further matches. bRaiseError only decides whether a miss is sent to
        /// g.RaiseError; the return is null either way.
        /// </summary>
        static public XmlElement SelectSingleChildNode(XmlElement oNode, string sTag, bool bRaiseError)
        {
            XmlNode oXmlNode = oNode.SelectSingleNode(".//" + sTag);
            if (oXmlNode == null)
            {
                if (bRaiseError == true)
                {
                    g.RaiseError("Expected child with Tag " + sTag);
                }

                return null;
            }

            return (XmlElement) oXmlNode;

        }
        #endregion

        #region SelectSingleChildNodeById
        static public XmlElement SelectSingleChildNodeById(XmlElement oXmlNode, string sTag, string sId, bool bRaiseError)
        {
            string sPath = ".//" + sTag + "[@" + ATTR.sId + "='" + sId + "']";

            // The try block covers paths that fail to evaluate, such as an sId or sTag containing
            // a single quote, for which SelectNodes throws XPathException.
            try
            {
                XmlNodeList oXmlNodeList = oXmlNode.SelectNodes(sPath);
                XmlElement oNode = null;

                if (oXmlNodeList.Count > 0)
                {
                    oNode = (XmlElement) oXmlNodeList.Item(0);
                }
                else
                {
                    if (bRaiseError)
                    {
                        g.RaiseError("Cannot find item by path : " + sPath + "\n");
                    }
                }

                return oNode;
            }
            catch (Exception oException)
            {
                // A miss and a failed expression both return null. bRaiseError only controls
                // whether the path reaches g.RaiseError, together with the exception in the
                // failure case.
                if (bRaiseError)
                {
                    g.RaiseError("Cannot find item by path : " + sPath + "\n", oException);
                }

                return null;
            }
        }
        #endregion

        #region SelectNodesByXPath

        /// <summary>
        /// Returns every descendant matching sTag. An empty XmlNodeList, not null, means nothing
        /// matched; null comes back only when evaluating the path threw, for example for a tag name
        /// that is not valid XPath.
        /// </summary>
        static public XmlNodeList SelectNodesByTag
        (XmlElement oXmlNode, string sTag, bool bRaiseError)
        {
            string sPath = ".//" + sTag;

            try
            {

                return oXmlNode.SelectNodes(sPath);
            }
            catch (Exception oException)
            {
                if (bRaiseError)
                {
                    g.RaiseError("Cannot find item by path : " + sPath + "\n", oException);
                }

                return null;
            }
        }
        #endregion

        #region SelectNodeXPath

        /// <summary>
        /// Unlike SelectSingleChildNodeById, a miss here returns null without calling g.RaiseError
        /// even when bRaiseError is true. Only an exception is reported, such as an invalid path or
        /// a matched node that is not an XmlElement and fails the cast.
        /// </summary>
        static public XmlElement SelectSingleChildNodeByTag
        (XmlElement oXmlNode, string sTag, bool bRaiseError)
        {
            string sPath = ".//" + sTag;

            try
            {
                XmlElement oNode =
                    (XmlElement)oXmlNode.SelectSingleNode(sPath);
                return oNode;
            }
            catch (Exception oException)
            {
                if (bRaiseError)
                {
                    g.RaiseError("Cannot find item by path : " + sPath + "\n", oException);
                }

                return null;
            }
        }
        #endregion

        #region helpers
        static public XmlElement SelectValueById(XmlElement oXmlNode, string sId, bool bRaiseError)
        {
            return SelectSingleChildNodeById(oXmlNode, DIC.sValue, sId, bRaiseError);
        }
        #endregion

        #endregion

        #region Help

        /// <summary>
        /// Shared by every typed attribute reader. Returns the attribute node, or null when it is
        /// absent. With bRaiseError true a miss is sent to g.RaiseError, and if that call returns,
        /// the method falls through and still returns the null node. The strict callers then go on
        /// to read Value from it.
        /// </summary>
        static private XmlAttribute xGetAttribute(XmlElement oNode, string sName, bool bRaiseError)
        {
            XmlAttribute oXmlAttr = oNode.GetAttributeNode(sName);

            if (oXmlAttr == null)
            {
                if (bRaiseError == true)
                {
                    g.RaiseError(" Expected attribute has not found : Expected attribute Id: " + sName + "'\n");

                }
                else
                {
                    return null;
                }
            }

            return oXmlAttr;
        }



        #endregion

        #endregion

        #region DIC
        /// <summary>
        /// Short string constants used as tag and attribute names. Because they are const, their
        /// values are copied into each assembly that uses them at compile time. Changing one
        /// therefore means rebuilding those assemblies, or they keep the old text.
        /// </summary>
        public class DIC
        {
            #region consts

            public const string sAgain = "Again";

            /// <summary>
            /// sALL and sAll differ only in case; XML names are case-sensitive, so they name
            /// different tags or attributes.
            /// </summary>
            public const string sALL = "ALL";
            public const string sAll = "All";

            public const string sAddr = "Addr";
            public const string sAggr = "Aggr";
            public const string sACT = "ACT";
            public const string sAct = "Act";
            public const string sArray = "Arr";
            public const string sARRAY = "ARR";
            public const string sASSEMBLY = "ASMBL";
            public const string sATTR = "ATTR";
            public const string sAttr = "Attr";
            public const string sActive = "Actv";
            public const string sAsyn = "Asyn";
            public const string sACTION = "ACT";
            public const string sAction = "ACT";
            public const string sBe = "Be";
            public const string sBase = "Bas";
            public const string sBASE = "BASE";
            /// <summary>
            /// Several entries share one value, for example sNode with TAG.sNode, sCount with sCnt,
            /// and sShft with sShift. Either name produces the same text in a document.
            /// </summary>
            public const string sNode = "B";
            public const string sCMD = "CMD";
            public const string sCmd = "Cmd";
            public const string sComplete = "Cmplt";
            public const string sCurrent = "Cur";
            public const string sChange = "Chng";

            public const string sChild = "Chld";
            public const string sCan = "Can";
            public const string sCode = "Code";
            public const string sCNFG = "CNFG";
            public const string sCnfg = "Cnfg";
            public const string sCOMP = "COMP";
            public const string sComp = "Comp";
            public const string sCHANNEL = "CHNL";
            public const string sChannel = "Chnl";
            public const string sCount = "Cnt";
            public const string sCnt = "Cnt";
            public const string sCur = "Cur";
            public const string sClass = "Cls";
            public const string sCACHE = "CACHE";
            public const string sCache = "Cache";
            public const string sCreat = "Creat";
            public const string sClone = "Clon";
            public const string sDisplay = "Dspl";
            /// <summary>
            /// Root element tag that CreateEl puts at the top of every document it creates or
            /// completes.
            /// </summary>
            public const string sDOC = "DOC";
            public const string sDEFAULT = "DFLT";
            public const string sDefault = "Dflt";
            public const string sDATA = "DATA";
            public const string sData = "Data";
            public const string sDirection = "Dir";
            public const string sDesc = "Dsc"; // Description
            /// <summary>
            /// Same value as sDesc, so both read and write the same name.
            /// </summary>
            public const string sDescription = "Dsc"; // Description
            public const string sDATA_POINT = "DP";
            public const string sDATA_POINTS = "DPS";
            public const string sDataPoint = "Dp";
            public const string sDay = "Day";
            public const string sDAY = "DAY";

            public const string sDC = "DC";

            public const string sDur = "Dur";
            public const string sDLL = "DLL";
            public const string sDll = "Dll";
            public const string sDelete = "Del";





            public const string sEVENT = "EVNT";
            public const string sEvent = "Evnt";
            public const string sERROR = "ERR";
            public const string sError = "Err";
            public const string sBegin = "Beg";
            public const string sEnd = "End";
            public const string sExp = "Exp";
            public const string sExpect = "Exp";
            public const string sExpir = "Expr";
            public const string sFull = "Full";
            public const string sFrom = "From";
            public const string sFile = "File";
            public const string sFirst = "Frst";

            public const string sGUI = "GUI";

            public const string sHidden = "Hdn";
            public const string sHour = "Hr";
            public const string sHOUR = "HR";
            /// <summary>
            /// DIC.sId has the same text as ATTR.sId, which SelectSingleChildNodeById uses in its
            /// path; sID differs in case and would not match it.
            /// </summary>
            public const string sId = "Id";
            public const string sID = "ID";
            public const string sIs = "Is";
            public const string sIn = "In";
            public const string sITEM = "ITEM";


            public const string sJob = "Job";

            /// <summary>
            /// sKey and sKEY are both "K", unlike most upper/lower pairs here, which differ in
            /// case.
            /// </summary>
            public const string sKey = "K";
            public const string sKEY = "K";

            public const string sLife = "Lf";
            public const string sList = "Lst";
            public const string sLIST = "LST";
            public const string sLink = "Lnk";

            public const string sModify = "Modif";
            public const string sMANAGER = "MANAGER";
            public const string sMAPPING = "MAP";
            public const string sMapping = "Map";
            public const string sMETHOD = "MTHD";
            public const string sMethod = "Mthd";
            public const string sMSec = "MSec";

            public const string sMin = "Min";
            public const string sMax = "Max";
            public const string sMounth = "Mnth";
            public const string sMESSAGE = "MSG";
            public const string sMessage = "Msg";
            public const string sMSG = "MSG";
            public const string sMsg = "Msg";

            public const string sNAME = "NM";
            public const string sName = "Nm";
            public const string sNeed = "Nd";


            public const string sNumber = "Num";

            public const string sNext = "Next";
            public const string sNEXT = "NEXT";
            public const string sNow = "Now";
            /// <summary>
            /// sNODE ("N") and sNode ("B") differ in value, not only in case, so the two are not
            /// interchangeable.
            /// </summary>
            public const string sNODE = "N";

            public const string sOn = "On";
            public const string sOut = "Out";
            public const string sOnly = "Onl";
            public const string sOrder = "Ord";
            public const string sOK = "OK";

            public  const string sPARAM = "PAR";
            public const string sParam = "Par";
            public const string sPARAMS = "PARS";
            public const string sParams = "Pars";
            public const string sPLC = "PLC";
            public const string sPersist = "Prst";
            public const string sPrev = "Prev";
            public const string sPREV = "PREV";
            public const string sPrd = "Prd";
            public const string sParent = "Prn";
            public const string sPARENT = "PRNT";

            public const string sQUEUE = "QUE";
            public const string sQueue = "Que";

            public const string sRaise = "Rz";
            public const string sRead = "Read";
            public const string sROOT = "ROOT";
            public const string sRoot = "Root";
            public const string sRANGE = "RANGE";
            public const string sREPORT = "REPORT";
            public const string sRT = "RT";

            public const string sREF = "RF";
            public const string sRef = "Rf";
            public const string sRel = "Rf";
            public const string sRESPONSE = "RESPONSE";
            public const string sResponse = "Response";

            public const string sSource = "Src";
            public const string sSleep = "Slp";
            public const string sSec = "Sec";
            public const string sStatus = "St";
            public const string sShft = "Shft";
            public const string sShift = "Shft";
            public const string sSHIFT = "SHFT";
            public const string sStart = "Strt";
            /// <summary>
            /// sState and sStatus share the same text, so both names map to one attribute.
            /// </summary>
            public const string sState = "St";
            public const string sStack = "Stack";
            public const string sSUBSRIBERS = "SUBSCRBS";
            public const string sSYSTEM = "SYS";
            public const string sSystem = "Sys";
            public const string sSender = "Sender";

            public const string sTry = "Try";
            public const string sTYPE = "TYP";
            public const string sType = "Typ";
            public const string sTo = "To";
            public const string sTopic = "Topic";
            public const string sTime = "Tm";
            public const string sTIME = "TM";
            public const string sTrg = "Trg";
            public const string sTRG = "TRG";

            public const string sTAG = "TAG";
            public const string sTAG_GROUP = "TAG_GR";
            public const string sTagGroup = "TagGr";
            public const string sTAGS = "TAGS";
            public const string sTag = "Tag";
            public const string sTags = "Tags";
            public const string sTARGET = "TARGET";
            public const string sTarget = "Trgt";
            public const string sTab = "Tab";

            public const string sUID = "UID";
            public const string sUpdate = "Upd";
            public const string sVALUE = "V";
            public const string sVALUES = "VS";
            /// <summary>
            /// Tag that SelectValueById searches for; sVALUE has the same text.
            /// </summary>
            public const string sValue = "V";

            public const string sVARIANT = "VRNT";
            public const string sVarinat = "Vrnt";
            public const string sVersion = "Vers";

            public const string sWorkTime = "WrkTm";
            public const string sWeek = "Week";
            public const string sWrite = "Wrt";

            #endregion
        }
        #endregion



        #region TAG

        #region consts

        /// <summary>
        /// Tag names for elements. Many values repeat those in DIC (sNode, sDOC, sVALUE, sCMD and
        /// others), so a tag written with a DIC name is found by the TAG name and the other way
        /// round.
        /// </summary>
        public class TAG
        {

            public const string sOK = "OK";
            public const string sCMD = "CMD";
            public const string sRESPONSE = "RESPONSE";

            public const string sEVENT_MANGER = "EVNT_MANAGER";

            public const string sCNFG_MAPPING = "CNFG_MAP"; 
            public const string sCNFG_ROOT = "CNFG_ROOT"; 
            public const string sCNFG_REF = "RN";
            /// <summary>
            /// sCNFG_Node and sCNFG_NODE both carry "CNFG_N", so either builds the same path.
            /// </summary>
            public const string sCNFG_Node = "CNFG_N";
            public const string sNODES = "NS";
            public const string sREFS = "RFS";
            public const string sNODE_REFS = "NRFS";
            public const string sBODIES = "BS";
            public const string sDOC = "DOC";

            public const string sREF = "RF";
            public const string sROOT = "ROOT";
            public const string sNode = "B"; 
            public const string sCHANNEL = "CHNL"; 
            public const string sCOMP = "COMP";

            public const string sMETHOD = "MTHD";
            public const string sEVENT = "EVNT";
            
            public const string sPARAMS = "PARS";
            public const string sPARAM = "PAR";
            public const string sTYPE = "TYP";

            public const string sDATA = "DATA";
            /// <summary>
            /// Same text as DIC.sValue, so SelectValueById finds elements written with this
            /// constant.
            /// </summary>
            public const string sVALUE = "V";
            public const string sVALUES = "VS";
            public const string sDEFAULT_VALUE = "DFLT_V";
            
            public const string sERROR = "ERR";

            public const string sCNFG_ALL = "CNFG_ALL";
            public const string sCNFG_COMP = "CNFG_COMP";
            public const string sCNFG_EVENT = "CNFG_EVNT";
            public const string sCNFG_METHOD = "CNFG_MTHD";
            public const string sCNFG_CHANNEL = "CNFG_CHNL";
            public const string sCNFG_DP = "CNFG_DP";
            public const string sCNFG_DP_PLC = "CNFG_DP_PLC";
            public const string sCNFG_DC = "CNFG_DC";
            public const string sCNFG_MESS = "CNFG_MSG";
            public const string sCNFG_RANGE = "CNFG_RANGE";
            public const string sCNFG_RT_REPORT = "CNFG_RT_REPORT";
            public const string sCNFG_RT_REPORT_COMP = "CNFG_RT_REPORT_COMP";

			public const string sDATA_POINT = "DP";
			public const string sDATA_POINTS = "DPS";

            public const string sMESSAGE = "MSG";
            public const string sMessage = "Msg";
            public const string sMSG = "MSG";
            public const string sMsg = "Msg";
            public const string sNODE = "N";

            /// <summary>
            /// sCNFG_MESS_QUEUE and sMESS_QUEUE are equal, so both names refer to one tag.
            /// </summary>
            public const string sCNFG_MESS_QUEUE = "MSG_QUE";

            public const string sCNFG_DP_RANGE = "CNFG_DPRANGE";
            public const string sCNFG_DPS = "CNFG_DPS";
			public const string sCNFG_NODE = "CNFG_N";

			public const string sCACHE = "CACHE";
            public const string sRT_REPORT = "RT_REPORT";

            public const string sTIME_HOUR = "TM_HR";
            public const string sTIME_SHIFT = "TM_SHFT";
            public const string sTIME_DAY = "TM_DAY";


            public const string sRANGE = "RANGE";
            public const string sITEM = "ITEM";

            public const string sERROR_LIST = "ERR_LST";
            public const string sERROR_LISTS = "ERR_LSTS";
            public const string sSUBSRIBERS = "SUBSCRBS";
            public const string sMESS_QUEUE = "MSG_QUE";
            public const string sVARIANT = "VRNT";





        }

        #endregion

        #endregion

        #region ATTR

        #region CONSTS

        /// <summary>
        /// Attribute names for elements. Some of them share values (sDesc and sErrDesc,
        /// sCanChildOrderBeChanged and sCanChangeChildOrder). Two properties using such names on
        /// one element would read and write the same attribute.
        /// </summary>
        public class ATTR
        {
            public const string sIsRootGUITab = "IsRootGUITab";
            /// <summary>
            /// Flags like this one can be read with getAttrByNameAsBool, whose text must then be
            /// True or False in any case.
            /// </summary>
            public const string sNeedFullResponse = "NdFullResponse";

            public const string sIsOnComplete = "IsOnCmplt";

            public const string sIsOnError = "IsOnErr";

            public const string sNeedRaiseError = "NdRzErr";

            public const string sNeedTryAgain = "NdTryAgain";
            public const string sMaxTryCount = "NdTryCnt";


            public const string sNeedClone = "NdClon";



            #region OBJ
            public const string sValueType = "VTyp";



            #endregion


            public const string sMappingId = "MapId";

            /// <summary>
            /// Same text as DIC.sUID.
            /// </summary>
            public const string sUID = "UID";

            public const string sCurValue = "CurV";

            public const string sIsSystem = "IsSys";

            public const string sIsReadOnly = "IsReadOnl";

            public const string sCanBeDeleted = "CanDel";
            public const string sIsHidden = "IsHdn";
            public const string sIsDeleted = "IsDel";

            public const string sCanChildOrderBeChanged = "CanChngChldOrd";
            public const string sCanChangeChildOrder = "CanChngChldOrd";

            public const string sTargetKey = "TrgtId";

            public const string sDLL = "DLL";

            public const string sAttrValue = "AttrV";

            public const string sIsAsyn = "IsAsyn";
            public const string sIsActive = "IsActv";
            
            public const string sCode = "Code";
            public const string sEventId = "EvntId";
            
            public const string sSenderId = "SenderId";
            
            public const string sDispName = "DsplNm";
            public const string sCacheId = "CacheId";
           
            public const string sParamId = "ParId";
           
            public const string sVersion = "Vers";
            public const string sTimeCreated = "TmCreat";
            public const string sTimeModified = "TmModif";
            public const string sRefId = "RfId";
            public const string sBaseNodeId = "BasBId";
            public const string sErrListId = "ErrLstId";
            
            public const string sNodeId = "BId";
            
            public const string sKey = "K";
            public const string sType = "Typ";
            
            public const string sId = "Id";
            public const string sDesc = "Dsc";
            public const string sName = "Nm";
            public const string sValue = "V";
            public const string sDefaultValue = "Dflt";
            public const string sDirection = "Dir";

            public const string sIdCompTo = "IdCompTo";
            public const string sIdCompFrom = "IdCompFrom";

            public const string sKeyCompTo = "KCompTo";
            public const string sKeyCompFrom = "KCompFrom";

            public const string sErrNum = "Num";
            public const string sErrDesc = "Dsc";
            public const string sErrSource = "Src";
            public const string sErrStack = "Stack";

            public const string sIdCompA = "CompIdA";
            public const string sIdCompB = "CompIdB";

            public const string sKeyCompA = "CompKA";
            public const string sKeyCompB = "CompKB";

            public const string sSleepMSec = "SlpMSec";
            public const string sPLCTopic = "PLCTopic";
            public const string sPLCAddr = "PLCAddr";

            /// <summary>
            /// Each of these names is a separate attribute, so an interval stored under the seconds
            /// name is not found under the minutes name.
            /// </summary>
            public const string sDC_iMaxWorkTimeInterInSec = "WrkTmSec";
            public const string sDC_iMaxWorkTimeInterInMin = "WrkTmMin";
            public const string sDC_iMaxWorkTimeInterInHour = "WrkTmHr";
            public const string sDC_iMaxWorkTimeInterInDay = "WrkTmDay";
            public const string sDC_iMaxWorkTimeInterInWeek = "WrkTmWeek";
            public const string sDC_iMaxWorkTimeInterInMounth = "WrkTmMnth";

            public const string sDC_NeedPersist = "NdPrst";

            public const string sDC_MaxDataPointCount = "MaxDpCnt";
            
			public const string sTime = "Tm";
            public const string sTimeSleep = "TmSlp";

            public const string sCompFromK = "CompFromK";
            public const string sCompToK = "CompToK";

            public const string sCnfgId = "CnfgId";
            public const string sCompId = "CompId";
            public const string sMethodId = "MthdId";
            public const string sStatus = "St";
            public const string sCurK = "CurK";

            public const string sCount = "Cnt";
            public const string sMaxCount = "MaxCnt";

            /// <summary>
            /// sCurStateDurInMSec and sCurStateDur are distinct names, so a duration stored under
            /// one is not found under the other.
            /// </summary>
            public const string sCurStateId ="CurStId";
            public const string sCurStateDesc= "CurStDsc";
            public const string sCurStateDurInMSec = "CurStDurInMSec";
            public const string sCurStateDur= "CurStDur";
            public const string sTmEvent = "TmEvnt";

            public const string sCurJobId = "CurJobId";

            public const string sPrdHrNow = "PrdHrNow";
            public const string sPrdShftNow = "PrdShftNow";
            public const string sPrdDayNow = "PrdDayNow";

            public const string sPrdHrExpEnd = "PrdHrExpEnd";
            public const string sPrdShftExpEnd = "PrdShftExpEnd";
            public const string sPrdDayExpEnd = "PrdDayExpEnd";

            public const string sPrdHrExpNow = "PrdHrExpEnd";
            public const string sPrdShftExpNow = "PrdShftExpEnd";
            public const string sPrdDayExpNow = "PrdDayExpEnd";

            public const string sTimeExpir = "TmExp";

            public const string sFileNameDLL = "FileNmDLL";
            public const string sClassName = "ClsNm";
            public const string sLifeDur = "LfDur";
            public const string sTimeFirstStart = "TmFrstStrt";
            public const string sTimeStart = "TmStrt";
            public const string sTimeDur = "TmDur";
            public const string sTrgId = "TrgId";
            /// <summary>
            /// sParentKey and sParentId are separate attributes ("PrnK" and "PrnId"), so one
            /// element can carry both.
            /// </summary>
            public const string sParentKey = "PrnK";
            public const string sParentId = "PrnId";
            public const string sRelType = "RfTyp";
            public const string sEventRootId = "EvntRootId";
            public const string sActRootId = "ActRootId";



            #region DC

            #endregion


            public const string sAttrEventCnfgs = "AttrEvntCnfgs";
            public const string sAttrComps = "AttrEvntComps";
            public const string sAttrTrgs = "AttrEvntTrgs";

        }

        #endregion

        #endregion

    }
}
