using System;
using System.Collections;

using BRASATEC.Excel2000.Interop;
using System.Drawing;


namespace BRASATEC.ExcelHelper {
	public class cCell {
		private cCell m_parent;
		private int m_row;
		private int m_column;
		private string m_text; // could be null
		private string m_cellText; // read form excel
		private System.Drawing.Color m_foreColor;
		private System.Drawing.Color m_backColor;

		private ArrayList m_childrenCells; // can be any level

		#region Global PUBLIC VARIABLES
		public readonly DateTime DATE_1_1_1900 = DateTime.Parse("1/1/1900");
		#endregion
		
		#region HELPER FUNCTION
		private Color xxConvertColorFromOle( object colorOle) {
			// A null colour is treated as OLE 0. A value whose string form is not a whole number
			// makes Int32.Parse throw out of the constructor.
			string strColorOle = (colorOle == null) ? "0" : colorOle.ToString();
			int  colorInt = Int32.Parse(strColorOle);
			return System.Drawing.ColorTranslator.FromOle(colorInt);
		}
		#endregion

		/// <summary>
		/// Fixed at four slots, created with every instance and filled by callers.
		/// </summary>
		private object[]  m_externalObjArr = new object[4];

		public cCell(int row, int column, Range cellCom ) {
			this.m_row = row;
			this.m_column = column;

			// This constructor trims the text; the Range-only constructor keeps leading and
			// trailing spaces, so the same cell can give different Text and IsEmpty results.
			m_text = Sys.g.ToStr(cellCom.Value2).Trim(); // convert null to ""
			m_cellText = m_text;

			// ARGB,ABGR
			m_foreColor = xxConvertColorFromOle(cellCom.Font.Color);		
			m_backColor = xxConvertColorFromOle(cellCom.Interior.Color);		
		}

		
		public cCell(Range cellCom) {
			this.m_row = cellCom.Row;
			this.m_column = cellCom.Column;

			m_text = Sys.g.ToStr(cellCom.Value2);
			m_cellText = m_text;

			// ARGB,ABGR
			m_foreColor = xxConvertColorFromOle(cellCom.Font.Color);		
			m_backColor = xxConvertColorFromOle(cellCom.Interior.Color);		
		}

		public cCell Parent {
			set { m_parent = value; }
			get { return m_parent; }
		}

		public int ChildCount {
			get { 
				if (m_childrenCells == null)
					return 0;
				
				return m_childrenCells.Count;
			}
		}
		
		/// <summary>Readonly property</summary>
		public ArrayList ChildrenCells {
			get { 
				// when you create this, you should add those children to this array
				if (m_childrenCells == null) {
					m_childrenCells = new ArrayList();
				}
				return m_childrenCells; 
			}
		}
		
		/// <summary>Get child, this function is used for child collections</summary>
		public cCell Child(int index) {
			// Throws NullReferenceException when no child was ever added, since the list is
			// created lazily.
			return (cCell)m_childrenCells[index];
		}

		/// <summary>Check if the Text is empty</summary>
		public bool IsEmpty {
			get { 
				if (m_text == null)
					return true;
				else if (m_text == "" )
					return true;
				else
					return false;
			}
		}

		/// <summary>Readonly property</summary>
		public int Row {
			get { return m_row; }
		}
		
		/// <summary>Readonly property</summary>
		public int Column {
			get { return m_column; }
		}

		public string Text {
			set { m_text = value; }
			get { return m_text; }
		}
		
		public Color ForeColor {
			set { m_foreColor = value; }
			get { return m_foreColor; }
		}
		
		public Color BackColor {
			set { m_backColor = value; }
			get { return m_backColor; }
		}

		

		/// <summary>
		///     Cache for other object. This can be a DB field. 
		/// </summary>
		public object[] ExternalObj {
			get { return m_externalObjArr; }
		}

		/// <summary>Use to debug, you will always set a break point here </summary>
		public string GetInfo() {
			string strInfo = String.Format(" Row:{0} Col:{1} Text:\"{2}\" Color:{3} BColor:{4}, Children:{5}",
				m_row, m_column, m_text, m_foreColor.Name, m_backColor.Name, ChildCount);
			return  strInfo;
		}
		#region CHILD BUILD UP
		/// <summary> Return a index </summary>
		public int AddChild(cCell  child) {
			if (m_childrenCells == null)
				m_childrenCells = new ArrayList();
			
			m_childrenCells.Add(child);
			// The returned index is the one Child(index) expects.
			return m_childrenCells.Count - 1;
		}
		#endregion

		#region READ PARSER
		/// <summary> Read as DateTime, 
		/// if it is in wrong format, return defalt
		/// </summary>
		public DateTime ToDateTime(DateTime tmDefault) {
			try {
				if (m_text == null)
					return tmDefault;
				
				if (m_text == "")
					return tmDefault;

				// A text that does not parse reports an error through cExcel and then returns the
				// caller's default; empty or null text returns the default without any report.
				int  totalDays = Int32.Parse(m_text);
				// Converts a spreadsheet serial day number, counted from 1/1/1900 as day 1, so
				// subtracting 2 puts day 1 on 12/31/1899, one day earlier. Example: text "3" gives
				// 1/2/1900. Only whole numbers parse, so a serial carrying a time fraction such as
				// "3.5" falls into the catch.
				return DATE_1_1_1900 + TimeSpan.FromDays(totalDays - 2);
				

			} catch {
				cExcel.ExcelAddError(this, "Cannot parse cell. The Cell text must be empty or have valid Date/Time");
				return tmDefault;
			}

		}

		/// <summary>  Read as DateTime, 
		/// if it is in wrong format, return defalt </summary>
		public DateTime ToDateTime() {
			try {

				// Null or empty text is not special-cased here: it throws, is reported as an error
				// and yields DateTime.MinValue.
				int  totalDays = Int32.Parse(m_text);
				return DATE_1_1_1900 + TimeSpan.FromDays(totalDays - 2);
				

			} catch {
				cExcel.ExcelAddError(this, "Cannot parse cell. The Cell text must be valid Date/Time");

				return DateTime.MinValue;
			}
		}

		/// <summary>Read as Int.   int.MaxValue is default </summary>
		public int ToInt() {
			try {
				return Int32.Parse(m_text);
			} catch {
				cExcel.ExcelAddError(this, "Cannot parse cell. The Cell text must be number(integer)");
				// int.MaxValue marks a failed parse, so a cell that really holds 2147483647 cannot
				// be told apart from bad text.
				return int.MaxValue;
			}
		}

		/// <summary>Read as Double   double.NaN is default </summary>
		public double ToDouble() {
			try {
				// Parsing follows the current culture, so the decimal separator depends on the
				// machine's regional settings.
				return Double.Parse(m_text);
			} catch {
				cExcel.ExcelAddError(this, "Cannot parse cell. The Cell text must be real number(float)");
				// The NaN result must be tested with double.IsNaN, because NaN never compares
				// equal to itself.
				return double.NaN;
			}
		}
		#endregion

		#region Read/Write to Excel
		/// <summary>Sync cell text from excel </summary>
        public void Read(cWorkSheet workSheet) {
			m_text = workSheet.ReadCell(m_row, m_column);
			m_cellText = m_text;
		}

		/// <summary>Sync cell text to excel </summary>
		public bool Write(cWorkSheet workSheet) {
			workSheet.WriteCell(m_row, m_column, m_text);
			m_cellText = m_text;
			return true;
		}

		/// <summary> Update the text as well </summary>
		public bool Write(cWorkSheet workSheet, string text) {
			m_text = text;
			workSheet.WriteCell(m_row, m_column, text);
			m_cellText = text;
			return true;
		}
        #endregion
		
	}
}
