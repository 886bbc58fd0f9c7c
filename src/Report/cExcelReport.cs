/*
 * Fills an Excel workbook, opened from a template, with a roof-drainage report for a project on a
 * background thread. The report has a title page, then one or more sheets per discharge listing
 * its roof drains, then one or more sheets per roof drain listing each piping element on its path.
 * BuildExcelReport opens or copies the workbook and starts the worker, which runs the three page
 * stages in order, saves and quits Excel. All run state lives in static fields, so only one build
 * can run at a time, and a non-null m_thread marks a build in progress. Each sheet is read once
 * into a cell array whose labels and "??" placeholders show where values go; a table fills rows
 * whose column 1 starts with '?' and, when these run out, continues on a new sheet copied from the
 * template with the next index. Status text, status color and the stop flag are shared under one
 * lock so another thread can poll progress and request cancellation.
 */
using System;
using System.IO;
using System.Collections;
using System.Threading;
using System.Drawing;

using BRASATEC.ExcelHelper;
using Prj;
using Sys;
using Sys.Base;
using Sys.Enums;

namespace Report
{
	public class cExcelReport
	{
		/// <summary>
		/// Shared lock object guarding the status text, status color and stop flag;
		/// IsReportBuilding also reads m_thread under it.
		/// </summary>
		public const string m_lock = "lock";
		public const string TITLE_TEMPLATE                     = "Title";
		public const string DISCHARGE_TEMPLATE                 = "Discharge Template";
		public const string DISCHARGE_PREFIX                   = "Discharge";
		public const string DRAIN_TEMPLATE                     = "Drain Template";
		public const string DRAIN_PREFIX                       = "Drain";
		public const int    TITLE_PAGE_TIBLE_LAST_ROW = 40;
		/// <summary>
		/// Last row and column index the report reads; rectangles add 1 because their end bounds
		/// are exclusive, so each sheet is scanned as rows 0 to 54 and columns 0 to 11.
		/// </summary>
		public const int    LAST_ROW = 54;
		public const int    LAST_COLUMN = 11;
		
		/// <summary>
		/// Rectangle of cell indices with an inclusive start and an exclusive end on both axes;
		/// e.g. new cExcelRect(0, 55, 0, 12) gives RowCount 55 and ColCount 12.
		/// </summary>
		public class cExcelRect
		{
			public int StartRow;
			public int EndRow;
			public int StartCol;
			public int EndCol;
			public cExcelRect( int startRow, int endRow, int startCol, int endCol )
			{
				StartRow = startRow;
				EndRow = endRow;
				StartCol = startCol;
				EndCol = endCol;
			}
			public int RowCount { get{ return EndRow - StartRow;}}
			public int ColCount { get{ return EndCol - StartCol;}}
		}

		/// <summary>
		/// Read by other threads through CurStatus while the worker updates it through SetStatus.
		/// </summary>
		public static string          x_status = "Unknown";
		public static string CurStatus
		{
			get
			{
				lock( m_lock )
					return x_status;
			}
		}

		public static           Color x_statusColor;
		public static           Color StatusColor
		{
			get
			{
				lock( m_lock )
					return x_statusColor;
			}
		}

		/// <summary>
		/// Formats the message with string.Format and replaces text and color together inside one
		/// lock.
		/// </summary>
		public static void SetStatus( Color color, string format, params object[] args )
		{
			lock( m_lock )
			{
				x_statusColor = color;
				x_status = string.Format( format, args );
			}
		}

		/// <summary>
		/// Cancellation flag polled by the page stages between units of work; reset by
		/// BuildExcelReport before a run and by the worker when it ends or fails.
		/// </summary>
		static  bool            x_isSignalToStopON = false;
       
        /// <summary>
        /// Only requests a stop; the worker notices it at its next check, and the worker's finally
        /// block then resets the flag and reports the cancel. SetStatus takes the same lock again,
        /// which works because a C# lock is reentrant on the same thread.
        /// </summary>
        public static void      SignalToStop()
        {
            lock( m_lock )
            {
                x_isSignalToStopON = true;
                SetStatus( Color.LightPink, "Aborting the process of building report ..." );
            }
        }

        public static bool      IsSignalToStopON
        {
            get
            {
                lock( m_lock )
                    return x_isSignalToStopON;
            }
        }
        /// <summary>
        /// True from the moment BuildExcelReport creates the thread until the worker's finally
        /// block, or a failed start, sets m_thread back to null.
        /// </summary>
        public static bool IsReportBuilding
        {
            get 
            {
                lock ( m_lock )
                   return m_thread != null;
            }
        }

        /// <summary>
        /// Excel session, workbook and inputs of the current run, set by BuildExcelReport before
        /// the thread starts and read by the worker.
        /// </summary>
        static cExcel m_excel;
        static cWorkBook m_workbook;
        static cProject  m_project;
        static string         m_pathFrom;
        static string         m_pathTo;
        
        /// <summary>
        /// Instances are created only by the worker to run the stage methods; all run data lives in
        /// the static fields.
        /// </summary>
        private cExcelReport(){}
        /// <summary>
        /// Reads every cell of the rectangle from the sheet into an array, one sheet call per cell.
        /// Cells are stored at their absolute row and column, so the rectangle must start at row 0
        /// and column 0, as every rectangle built in this class does.
        /// </summary>
        private cCell[,] xxLoadCells( cWorkSheet sheet, cExcelRect excelRect)
        {
            int rowCnt = excelRect.RowCount;
            int colCnt = excelRect.ColCount;

            SetStatus( Color.LightGreen, "Populating internal cell array :{0}x{1} of sheet: \"{2}\" ...", 
                rowCnt, colCnt, sheet.Name);
            
            cCell[,] cellArr = new cCell[rowCnt,colCnt];
            for( int col = excelRect.StartCol; col < excelRect.EndCol; col++)
            {
                for( int row = excelRect.StartRow; row < excelRect.EndRow; row++)
                {
                    cCell newCell = new cCell(row, col, sheet.Cell(row, col));
                    cellArr[row, col] = newCell;
                }
            }
            return cellArr;
        }

        /// <summary>
        /// Finds a label cell by exact text, then scans right along the same row for the first cell
        /// whose text begins with "??" and returns that placeholder. The search runs column by
        /// column, top to bottom, so the leftmost matching label is tried first; a matching label
        /// with nothing to its right is passed over. Returns null without reporting when nothing
        /// fits.
        /// </summary>
        private cCell xxxFindDataCell( cCell[,] cellArr, string cellName, cExcelRect excelRect)
        {
            for( int col = excelRect.StartCol; col < excelRect.EndCol; col++)
            {
                for( int row = excelRect.StartRow; row < excelRect.EndRow; row++)
                {
                    if( cellArr[row,col].Text == cellName)
                    {
                        for( int colMove = col+1; colMove < excelRect.EndCol; colMove++)
                        {
                            cCell finalCell = cellArr[row,colMove];
                            string q = finalCell.Text;
                            if( (q != null) && 
                                (q.Length >= 2) && 
                                (q[0] == '?') && 
                                (q[1] == '?'))
                                return finalCell;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Same search as the overload above, but a missing label or placeholder is reported
        /// through g.ErrorF with the given rule before null is returned.
        /// </summary>
        private cCell xxxFindDataCell( cCell[,] cellArr, string cellName, cExcelRect excelRect, EErrRule errRule)
        {
            for( int col = excelRect.StartCol; col < excelRect.EndCol; col++)
            {
                for( int row = excelRect.StartRow; row < excelRect.EndRow; row++)
                {
                    if( cellArr[row,col].Text == cellName)
                    {
                        for( int colMove = col+1; colMove < excelRect.EndCol; colMove++)
                        {
                            cCell finalCell = cellArr[row,colMove];
                            string q = finalCell.Text;
                            if( (q != null) && 
                                (q.Length >= 2) && 
                                (q[0] == '?') && 
                                (q[1] == '?'))
                                return finalCell;
                        }
                    }
                }
            }
            g.ErrorF( errRule, "Cannot find the cell:\"{0}\" ", cellName);
            return null;
        }
        /// <summary>
        /// Returns the first cell, scanning columns left to right and rows top to bottom, whose
        /// whole text equals cellName; used both for "??" placeholders that are themselves
        /// overwritten and for headings such as "Drain". A missing cell is reported with errRule
        /// and gives null.
        /// </summary>
        private cCell xxxFindCell( cCell[,] cellArr, string cellName, cExcelRect excelRect, EErrRule errRule)
        {
            for( int col = excelRect.StartCol; col < excelRect.EndCol; col++)
            {
                for( int row = excelRect.StartRow; row < excelRect.EndRow; row++)
                {
                    if( cellArr[row,col].Text == cellName)
                    {
                        return cellArr[row,col];
                    }
                }
            }
            g.ErrorF( errRule, "Cannot find the cell:\"{0}\"", cellName);
            return null;
        }
        /// <summary>
        /// Writes the value into the placeholder beside a label, e.g. the "??" cell right of "Roof
        /// Area (sq ft):", leaving the label. Only the sheet changes; cellArr is not updated, so
        /// later lookups and row checks still see the template text.
        /// </summary>
        private cCell xxFindAndWriteDataCell( cWorkSheet sheet, cCell[,] cellArr, cExcelRect excelRect, string cellName, object cellValue)
        {
            SetStatus( Color.LightGreen, "Populating sheet \\ cell {0} \\ {1} ...", sheet.Name, cellName);
            cCell cell = xxxFindDataCell( cellArr, cellName, excelRect, EErrRule.eAddError);
            if( cell != null)
                sheet.WriteCell( cell, gU.ObjToStr( cellValue));
            return cell;
        }
        /// <summary>
        /// Overwrites the matched cell itself, so cellName is the placeholder text such as
        /// "??Project Name" rather than a label.
        /// </summary>
        private cCell xxFindAndWriteCell( cWorkSheet sheet, cCell[,] cellArr, cExcelRect excelRect, string cellName, object cellValue)
        {
            SetStatus( Color.LightGreen, "Populating shift \\ cell {0} \\ {1} ...", sheet.Name, cellName);
            cCell cell = xxxFindCell( cellArr, cellName, excelRect, EErrRule.eAddError);
            if( cell != null)
                sheet.WriteCell( cell, gU.ObjToStr( cellValue));
            return cell;
        }

        /// <summary>
        /// True when the cell's text is non-empty and starts with patternChar; with '?' this marks
        /// a template row reserved for table data, and the first row without it ends a table.
        /// </summary>
        private bool     xxCheckCellForPattern( cCell cell, char patternChar)
        {
            string strQ = cell.Text;
            if( gU.bIsStrEmpty( strQ))
                return false;
            if( (strQ[0] == patternChar))
                return true;
            return false;
        }

        /// <summary>
        /// Fills the title sheet in place: header placeholders, four labelled project values and
        /// the discharge summary table. Returns false only when a stop is requested.
        /// </summary>
        private bool xPopulateTitlePage( cWorkBook workbook, cProject project)
        {
            cWorkSheet    sheet   = workbook.FindByName( TITLE_TEMPLATE, EErrRule.eIgnore);
            cExcelRect     excelRect = new cExcelRect(0,LAST_ROW+1,0, LAST_COLUMN+1);
            if( IsSignalToStopON) 
                return false;
            
            cCell[,] cellArr = xxLoadCells( sheet, excelRect);
            if( (IsSignalToStopON)) return false;

            // Rain intensity is written multiplied by 12, e.g. 0.5 becomes "6"; the same string
            // fills column 6 of every summary row.
            string totalIntensityStr = (project.rRainIntensity * 12).ToString();
            xxFindAndWriteCell( sheet, cellArr, excelRect, "??Project Name", project.sName);
            xxFindAndWriteCell( sheet, cellArr, excelRect, "??Project Address Line1", project.sCity);
            xxFindAndWriteCell( sheet, cellArr, excelRect, "??Project Address Line2", project.sState + "," + project.sZipCode);

            xxFindAndWriteDataCell( sheet, cellArr, excelRect, "Pipe Material(s):", project.sMaterial);
            xxFindAndWriteDataCell( sheet, cellArr, excelRect, "Roof Elevation (ft):", project.rMaxElevation);
            xxFindAndWriteDataCell( sheet, cellArr, excelRect, "Roof Area (sq ft):", project.rTotalRoofArea);
            xxFindAndWriteDataCell( sheet, cellArr, excelRect, "Rainfall Intensity (in/hr):", totalIntensityStr);

            cCell cellSummary = xxxFindCell( cellArr, "Discharge Summary", excelRect,  EErrRule.eAddError);
            cDischargeRoot discharges = project.oAllDischarges;
            // The summary body starts two rows below its heading, e.g. heading in row 30 gives
            // first data row 32; each discharge fills columns 1 to 7 of one row.
            int t_row = cellSummary.Row+2;
            int row = t_row;
            foreach( cDischarge discharge in discharges.oChildren)
            {
                if( (IsSignalToStopON)) return false;
                // When the template has fewer '?' rows than there are discharges, the remaining
                // discharges are left off the title page; this table has no overflow sheet.
                if( !xxCheckCellForPattern( cellArr[row,1], '?')) 
                { 
                    break; 
                }

                SetStatus( Color.LightGreen, "Populating sheet: \"{0}\" dischrarge \"{1}\"...", 
                    sheet.Name, discharge.sName);

                // Diameter is also scaled by 12, e.g. 0.25 becomes "3".
                string diameterStr = (discharge.rDiameter * 12).ToString();
                sheet.WriteCell( row, 1, discharge.sName);
                sheet.WriteCell( row, 2, discharge.rElevation.ToString());
                sheet.WriteCell( row, 3, discharge.rStaticHead.ToString());
                sheet.WriteCell( row, 4, diameterStr);
                sheet.WriteCell( row, 5, discharge.rRoofArea.ToString());
                sheet.WriteCell( row, 6, totalIntensityStr);
                sheet.WriteCell( row, 7, discharge.rQ.ToString());
                row ++;
			}
            
            SetStatus( Color.LightGreen, "Clean up the discharge table  sheet:\"{0}\" ...", sheet.Name);
            // Blanks unused placeholder rows so no "??" text stays in the report. Stops at the
            // first row whose column 1 lacks '?' or when the next row's column 1 is empty; the
            // checks read cellArr, which still holds the template markers even for cells already
            // overwritten on the sheet.
            while(true)
            {
                if( (IsSignalToStopON)) return false;
                if( !xxCheckCellForPattern(cellArr[row,1],'?'))
                    break;

                sheet.WriteCell( row, 1, "");
                sheet.WriteCell( row, 2, "");
                sheet.WriteCell( row, 3, "");
                sheet.WriteCell( row, 4, "");
                sheet.WriteCell( row, 5, "");
                sheet.WriteCell( row, 6, "");
                sheet.WriteCell( row, 7, "");
                row++;
                string t_line = cellArr[row,1].Text;
                if( gU.bIsStrEmpty(t_line))
                    break;
            }

            return true;
        }
        /// <summary>
        /// Prepares one discharge sheet, named like Discharge "D1"(2) for the second page of D1. An
        /// existing sheet of that name is reused and read from Excel; otherwise a sheet is copied
        /// from the template and its array is cloned from the template array, which is loaded once
        /// and handed back through cellArrTemplate for later sheets. Writes the header values and
        /// returns in startRow the first table row; returns false when neither sheet nor template
        /// exists or the "Drain" heading is missing.
        /// </summary>
        private bool xxxPopulateDischargeSheetHeaderAnFooter(  
            cWorkBook workbook, cProject project, cDischarge discharge,
            cWorkSheet sheetTemplate,     int sheetIndex, 
            ref cWorkSheet sheet,   ref cCell[,] cellArr,  ref cCell[,] cellArrTemplate,
            ref int startRow)
        {
            bool result = true;
            cExcelRect     excelRect   = new cExcelRect(0,LAST_ROW+1, 0, LAST_COLUMN+1);
            cellArr    = null;
            //---------------------------------------------------------------------------
            // WRITE PROJECT AND DISCHARGE INFORMATION
            // WRITE PROJECT
            // WRITE DISCHARGE
            // FIND "DRAIN"
            //---------------------------------------------------------------------------
            string sheetName = string.Format( "{0} \"{1}\"({2})", DISCHARGE_PREFIX, discharge.sName, sheetIndex);
            sheet = workbook.FindByName( sheetName, EErrRule.eIgnore);
            if( null == sheet)
            {
                if( null == sheetTemplate)
                {
                    g.AddErrorF( "Cannot process further... Expected the page \"{0}\" or template page:\"{1}\"", DISCHARGE_TEMPLATE, sheetName);
                    return false;
                }
                  
                sheet = workbook.FindOrCreateNew( sheetName);
                sheetTemplate.CopyTo( sheet, 1,1, 1, 1);

                if( null == cellArrTemplate)
                    cellArrTemplate = xxLoadCells( sheetTemplate, excelRect);

                // The copy has the template's layout, so the template's texts and positions serve
                // for the new sheet; Clone makes a new array that shares the same cCell objects.
                cellArr = (cCell[,]) cellArrTemplate.Clone();
            }
            else
            {
                cellArr  = xxLoadCells( sheet, excelRect);
            }

            xxFindAndWriteCell( sheet, cellArr, excelRect, "??ProjectName", project.sName);
            // The placeholder right of the "Discharge" label receives the name and static head,
            // e.g. "D1" at:"12.5".
            xxFindAndWriteDataCell( sheet, cellArr, excelRect, DISCHARGE_PREFIX, string.Format("\"{0}\" at:\"{1}\"", discharge.sName, discharge.rStaticHead.ToString()));
            xxFindAndWriteDataCell( sheet, cellArr, excelRect, "Imbalance:", discharge.rImbalance.ToString());

            cCell cellDrain = xxxFindCell( cellArr, DRAIN_PREFIX, excelRect, EErrRule.eRaiseError);
            if( null == cellDrain)
            {
                g.AddErrorF( "Sheet \"{0}\" must have cell \"Drain\"... Process this sheet is aborted...", sheet.Name);
                return false;
            }

            // The table starts two rows below the heading, e.g. "Drain" in row 10 gives first data
            // row 12.
            startRow = cellDrain.Row + 2;

            return result;
        }
        /// <summary>
        /// Writes a discharge's roof drains as rows, starting at startRoofDrain, or at the first
        /// drain when it is null. When the '?' rows run out, it calls itself with the next sheet
        /// index and the drain that did not fit, so a long list spreads over Discharge "D1"(1), (2)
        /// and so on; unused placeholder rows on this sheet are then blanked.
        /// </summary>
        private bool xxPopulateDischargeSheet(  
            cWorkBook workbook, cProject project, cDischarge discharge, 
            cWorkSheet sheetTemplate, int sheetIndex, cRoofDrain startRoofDrain,
            ref cCell[,] cellArrTemplate
            )
        {
            bool result = true;
            cWorkSheet sheet   = null;
            int        startRow = 0;
            cCell[,] cellArr  = null;

            if( !xxxPopulateDischargeSheetHeaderAnFooter( workbook, project, discharge,
                                                        sheetTemplate, sheetIndex, 
                                                        ref   sheet, ref cellArr, ref cellArrTemplate, 
                                                        ref   startRow))
            {
                return false;
            }

            int rowMove = startRow;
            ArrayList allDrains = discharge.GetAllRoofDrains();
            foreach( cRoofDrain drain in allDrains)
            {
                // Drains before startRoofDrain are skipped; once it is reached it is set to null,
                // so each later drain is written.
                if( null != startRoofDrain)
                {
                    if( drain == startRoofDrain)
                        startRoofDrain = null;
                    else 
                        continue;
                }
  
                //----------------------------------------------------------------
                // WRITE TABLE
                //----------------------------------------------------------------
                if( !xxCheckCellForPattern(cellArr[rowMove,1],'?'))
                {
                    // The table is full: the current drain becomes the first row of the next sheet
                    // and this loop stops, so no drain is written on two sheets.
                    xxPopulateDischargeSheet( workbook, project, discharge,
                                                sheetTemplate, sheetIndex+1, drain, ref cellArrTemplate);
                    break;
                }

                SetStatus( Color.LightGreen, "Populating sheet: \"{0}\" roof drain:\"{1}\" of discharge \"{2}\"...", 
                            sheet.Name, drain.sDisplayName, discharge.sName);

                // Column 2 holds the drain's inner outlet diameter times 12, e.g. 0.25 becomes
                // "3".
                string rAreaStr = (drain.rDiam_Out_Inner*12).ToString();
                sheet.WriteCell( rowMove, 1, drain.sName);
                sheet.WriteCell( rowMove, 2, rAreaStr);
                sheet.WriteCell( rowMove, 3, drain.rArea.ToString());
                sheet.WriteCell( rowMove, 4, drain.rQ.ToString());
                sheet.WriteCell( rowMove, 5, drain.rHeight_Out.ToString());
                sheet.WriteCell( rowMove, 6, drain.rResidualHead.ToString());
                rowMove++;
            }
            
            // Blanks columns 1 to 6 of unused '?' rows; after an overflow the current row has no
            // '?', so nothing is cleared on the full sheet.
            SetStatus( Color.LightGreen, "Claring table cells of sheet: \"{0}\" discharge \"{1}\"...", sheet.Name, discharge.sName);
            while(true)
            {
                //---------------------------------------------------------
                // EMPTY ROW PROCESSING
                //---------------------------------------------------------
                if( !xxCheckCellForPattern(cellArr[rowMove,1],'?'))
                    break;

                sheet.WriteCell( rowMove, 1, "");
                sheet.WriteCell( rowMove, 2, "");
                sheet.WriteCell( rowMove, 3, "");
                sheet.WriteCell( rowMove, 4, "");
                sheet.WriteCell( rowMove, 5, "");
                sheet.WriteCell( rowMove, 6, "");
                rowMove++;
            }

            return result;
        }
        /// <summary>
        /// Builds the discharge sheets, each discharge starting at page 1 with no start drain. One
        /// template array is shared across all discharges so the template is read once, and the
        /// template sheet is deleted at the end, its deletion result being returned.
        /// </summary>
        private bool xPopulateDischargePages(  cWorkBook workbook, cProject project)
        {
            bool result = true;

            cDischargeRoot discharges = project.oAllDischarges;
            cWorkSheet sheetTemplate = workbook.FindByName( DISCHARGE_TEMPLATE, EErrRule.eRaiseError);
            cCell[,] cellArrTemplate = null;

            //----------------------------------------------------------------
            // HOOK EVERY DISCHARGE
            //----------------------------------------------------------------
            foreach( cDischarge discharge in discharges.oChildren)
            {
                // AND EVERY ROOF GTAIN
                xxPopulateDischargeSheet( workbook, project, discharge, sheetTemplate, 1, null, ref cellArrTemplate); 
            }

            if( null != sheetTemplate) 
                result = sheetTemplate.DeleteMe( EErrRule.eAddError);
            return result;
        }

        /// <summary>
        /// Prepares one roof drain sheet, named like Drain "R1"(1), the same way as the discharge
        /// header: reuse or copy from the template, write project, discharge, drain path and drain
        /// totals, and return in startRow the row two below the "Element" heading. Also returns
        /// false when a stop is requested.
        /// </summary>
        private bool xxxPopulateDrainSheetHeaderAndFooter(  
            cWorkBook workbook, cProject project, cRoofDrain roofDrain,
            cWorkSheet sheetTemplate,     int sheetIndex, 
            ref cWorkSheet sheet,   ref cCell[,] cellArr,  ref cCell[,] cellArrTemplate,
            ref int startRow)
        {
            bool result = true;
            cExcelRect     excelRect   = new cExcelRect(0,LAST_ROW+1, 0, LAST_COLUMN+1);
            cDischarge     discharge   = roofDrain.oDischarge;
            //---------------------------------------------------------------------------
            // PROCEED SHEETS AND TABLE
            //---------------------------------------------------------------------------
            cellArr    = null;

            string sheetName = string.Format( "{0} \"{1}\"({2})", DRAIN_PREFIX, roofDrain.sName, sheetIndex);
            if( IsSignalToStopON) 
                return false;

            sheet = workbook.FindByName( sheetName, EErrRule.eIgnore);
            if( null == sheet)
            {
                if( null == sheetTemplate)
                {
                    g.AddErrorF( "Cannot process further... Expected the page \"{0}\" or template page:\"{1}\"", DISCHARGE_TEMPLATE, sheetName);
                    return false;
                }
                if( (IsSignalToStopON)) return false;
                sheet = workbook.FindOrCreateNew( sheetName);
                sheetTemplate.CopyTo( sheet, 1,1, 1, 1);

                if( null == cellArrTemplate)
                    cellArrTemplate = xxLoadCells( sheetTemplate, excelRect);

                cellArr = (cCell[,]) cellArrTemplate.Clone();
            }
            else
            {
                if( (IsSignalToStopON)) return false;
                cellArr  = xxLoadCells( sheet, excelRect);
            }
            //---------------------------------------------------------------------------
            // WRITE PROJECT AND DRAIN INFORMATION
            // WRITE PROJECT
            // WRITE DISCHARGE
            // WRITE ROOFDRAIN
            // WRITE ROOFDRAIN STATISTICS
            // FIND "ELEMENT"
            //---------------------------------------------------------------------------
            xxFindAndWriteCell( sheet, cellArr, excelRect, "??ProjectName", project.sName);
            xxFindAndWriteDataCell( sheet, cellArr, excelRect, DISCHARGE_PREFIX, string.Format("\"{0}\"", discharge.sName));
            xxFindAndWriteDataCell( sheet, cellArr, excelRect, "From Drain", string.Format("\"{0}\" to : \"{1}\"", roofDrain.sName, discharge.sName));
            xxFindAndWriteDataCell( sheet, cellArr, excelRect, "Total Height:", roofDrain.rHeight_In.ToString());
            xxFindAndWriteDataCell( sheet, cellArr, excelRect, "Total Pressure Loss:", roofDrain.rTotalEnergyLost.ToString());
            xxFindAndWriteDataCell( sheet, cellArr, excelRect, "Residual Head:", roofDrain.rResidualHead.ToString());

            cCell cellElement = xxxFindCell( cellArr, "Element", excelRect, EErrRule.eRaiseError);

            if( null == cellElement)
            {
                g.AddErrorF( "Sheet \"{0}\" must have cell \"Element\"... Process this sheet is aborted...", sheet.Name);
                return false;
            }

            startRow = cellElement.Row + 2;

            return result;
        }
        /// <summary>
        /// Writes one row per element returned by GetAllElementsFromDichargeToRoof, starting at
        /// startElem or at the first element when it is null, and pages onto a sheet with the next
        /// index when the '?' rows run out, as the discharge sheets do. Columns 1 to 10 receive
        /// name, diameter, length or height values, rDX, flow, velocity, energy loss and inlet and
        /// outlet pressure.
        /// </summary>
        private bool xxPopulateDrainSheet(    
            cWorkBook workbook, cProject project, cRoofDrain roofDrain, 
            cWorkSheet sheetTemplate, int sheetIndex, ABasicPiping startElem,
            ref cCell[,] cellArrTemplate
            )
        {
            bool result = true;
            cWorkSheet sheet   = null;
            int        startRow = 0;
            cCell[,] cellArr  = null;
            cExcelRect     excelRect   = new cExcelRect(0,LAST_ROW+1, 0, LAST_COLUMN+1);
            cDischarge     discharge   = roofDrain.oDischarge;

            if( !xxxPopulateDrainSheetHeaderAndFooter( workbook, project, roofDrain,
                                                        sheetTemplate, sheetIndex, 
                                                        ref   sheet, ref cellArr, ref cellArrTemplate, 
                                                        ref   startRow))
            {
                return false;
            }

            int rowMove = startRow;
            ArrayList allElems = roofDrain.GetAllElementsFromDichargeToRoof();
            foreach( ABasicPiping elem in allElems)
            {
                if( (IsSignalToStopON)) return false;
                // Elements before startElem are skipped; once it is reached it is set to null so
                // each later element is written.
                if( null != startElem)
                {
                    if( elem == startElem)
                        startElem = null;
                    else 
                        continue;
                }
                //----------------------------------------------------------------
                // CONTINUE ON THE NEXT SHEET WHEN THE TABLE IS FULL
                //----------------------------------------------------------------
                if( !xxCheckCellForPattern(cellArr[rowMove,1],'?'))
                {
                    // The table is full: the current element starts the next sheet and this sheet
                    // stops here.
                    xxPopulateDrainSheet( workbook, project, roofDrain, 
                                        sheetTemplate, sheetIndex+1, elem, ref cellArrTemplate);
                    break;
                }

                SetStatus( Color.LightGreen, "Populating sheet: \"{0}\" roof drain:\"{1}\" of discharge \"{2}\"...", 
                            sheet.Name, roofDrain.sDisplayName, discharge.sName);

                string elemName = elem.sName;
                // A junction's label depends on which way the path leaves it: if the next element
                // in the list is its oBranch the row reads "(Branch) J1", otherwise "(Leg) J1"; a
                // junction last in the list keeps its plain name.
                if( elem is cJunction)
                {
                    cJunction junction = (cJunction) elem;
                    int index = allElems.IndexOf( elem);
                    if( index < allElems.Count - 1)
                    {
                        ABasicPiping nextElement = (ABasicPiping) allElems[index+1];
                        if( nextElement == junction.oBranch)
                        {
                            elemName = "(Branch) "+elemName;
                        }
                        else
                        {
                            elemName = "(Leg) "+elemName;
                        }
                    }
                }
                
                // The discharge element reports its inlet diameter and inlet velocity, every other
                // element its outlet values; the diameter is then scaled by 12, e.g. 0.5 becomes
                // "6".
                double diam_Out = elem is cDischarge ? elem.rDiam_In_Inner : elem.rDiam_Out_Inner;
                    
                string rDiamStr = (diam_Out*12).ToString();
                string rV_OutStr = elem is cDischarge ? elem.rV_In.ToString() : elem.rV_Out.ToString();

                sheet.WriteCell( rowMove,  1, elemName);
                sheet.WriteCell( rowMove,  2, rDiamStr);
                // For the discharge, rHeight_In fills both column 3 and column 4; other elements
                // give length and height difference.
                if( elem is cDischarge)
                {
                    sheet.WriteCell( rowMove,  3, elem.rHeight_In.ToString());
                    sheet.WriteCell( rowMove,  4, elem.rHeight_In.ToString());
                }
                else
                {
                    sheet.WriteCell( rowMove,  3, elem.rLength.ToString());
                    sheet.WriteCell( rowMove,  4, elem.rHeight_Diff.ToString());
                }
                sheet.WriteCell( rowMove,  5, elem.rDX.ToString());
                sheet.WriteCell( rowMove,  6, elem.rQ.ToString());
                sheet.WriteCell( rowMove,  7, rV_OutStr);
                sheet.WriteCell( rowMove,  8, elem.rEnergyLost.ToString());
                sheet.WriteCell( rowMove,  9, elem.rPressure_In.ToString());
                sheet.WriteCell( rowMove, 10, elem.rPressure_Out.ToString());
                rowMove++;
            }

            //---------------------------------------------------------------
            //CLARE THE REST
            //---------------------------------------------------------------
            while(true)
            {
                if( (IsSignalToStopON)) return false;
                //---------------------------------------------------------
                // EMPTY ROW PROCESSING
                //---------------------------------------------------------
                if( !xxCheckCellForPattern(cellArr[rowMove,1],'?'))
                    break;

                SetStatus( Color.LightGreen, "Populating sheet: \"{0}\" roof drain:\"{1}\" of discharge \"{2}\"...", 
                            sheet.Name, roofDrain.sDisplayName, discharge.sName);

                // Clears columns 1 to 10 of each unused '?' row; column 11 is left as is because
                // the bound is exclusive.
                for( int col = 1; col < LAST_COLUMN; col++)
                {
                    sheet.WriteCell( rowMove, col, "");
                }
                rowMove ++;
            }

            return result;
        }
        /// <summary>
        /// Builds the drain sheets: one sheet series per roof drain of every discharge, each
        /// starting at page 1. Checks the stop flag before each drain, shares one template array
        /// across all drains, and deletes the drain template at the end, returning the deletion
        /// result when the template exists.
        /// </summary>
        private bool xPopulateRoofDrainPages(  cWorkBook workbook, cProject project)
        {
            bool result = true;

            cDischargeRoot allDischarges = project.oAllDischarges;
            cWorkSheet sheetTemplate = workbook.FindByName( DRAIN_TEMPLATE, EErrRule.eRaiseError);
            cCell[,] cellArrTemplate = null;

            //----------------------------------------------------------------
            // HOOK EVERY DISCHARGE
            //----------------------------------------------------------------
            foreach( cDischarge discharge in allDischarges.oChildren)
            {
                //----------------------------------------------------------------
                // HOOK EVERY ROOF GTAIN
                //----------------------------------------------------------------
                ArrayList roofDrainDrains = discharge.GetAllRoofDrains();
                foreach( cRoofDrain roofDrain in roofDrainDrains)
                {
                    if( (IsSignalToStopON)) return false;
                    if( !xxPopulateDrainSheet( workbook, project, roofDrain, 
                                 sheetTemplate, 1, null, ref cellArrTemplate))
                    {
                        result = false;
                    }
                }
            }

            if( null != sheetTemplate) 
                result = sheetTemplate.DeleteMe( EErrRule.eAddError);
            return result;
        }

        /// <summary>
        /// Body of the worker thread. A false from any stage ends the run without saving. The
        /// finally block always runs: it reports a cancel if the flag is still set, quits Excel if
        /// it is open, and clears m_thread so a new build can start.
        /// </summary>
        private static void xBuildReportStartThread()
        {
            cExcelReport er = new cExcelReport();
            try
            {
                if( !er.xPopulateTitlePage( m_workbook, m_project))
                    return;
                if( !er.xPopulateDischargePages( m_workbook, m_project))
                    return;
                if( !er.xPopulateRoofDrainPages( m_workbook, m_project))
                    return;

				SetStatus( Color.Green,     "Saving the work book: \"{0}\" at folder: \"{1}\"...", m_workbook.Name, m_pathTo);
				
                SetStatus( Color.LightGreen,"Saving the work book: \"{0}\" at folder: \"{1}\"...", m_workbook.Name, m_pathTo);
                // Saves to the workbook's own path, which BuildExcelReport made pathTo.
                m_workbook.Save();
                SetStatus( Color.LightGreen,"Book is saved... Exiting ");

                // Setting m_excel to null after Quit lets the finally block skip a second Quit.
                m_excel.Quit();m_excel = null;
                
                SetStatus( Color.LightGreen, "Excel Report is done...");
                return;
            }
            catch( Exception e)
            {
                m_excel.Quit();m_excel = null;
                // Clearing the flag here keeps the finally block from replacing this error status
                // with the cancel message.
                x_isSignalToStopON = false;
                g.AddErrorF( "Cannot build Excel report ... Raw reason : {0}", e.Message);
                SetStatus( Color.LightPink, "Error :\"{0}\"", e.Message);
                return;
            }
            finally
            {
                lock( m_lock)
                {
                    if( x_isSignalToStopON)
                    {
                        x_isSignalToStopON = false;
                        SetStatus( Color.LightPink,"The process of building report is canceled by user");
                    }
                }
                if( m_excel != null)
                {
                	m_excel.Quit();m_excel = null;
                }
                // Cleared last, after Excel is released, so IsReportBuilding stays true until
                // cleanup is done.
                m_thread = null;
            }      
        }

        /// <summary>
        /// The running worker thread, or null when idle; BuildExcelReport refuses to start while it
        /// is set.
        /// </summary>
        static  Thread m_thread;

        /// <summary>
        /// Starts a build and returns once the worker is running, so true means started, not
        /// finished; progress is read through CurStatus and StatusColor and a run is ended with
        /// SignalToStop. When pathTo differs from the template path pathFrom, the template is saved
        /// as pathTo and reopened there first; equal paths make the report overwrite the template
        /// file.
        /// </summary>
        public static bool BuildExcelReport( cProject project, 
            string pathFrom, 
            string pathTo, 
            bool isExcelVisible, 
            EErrRule errRule)
        {
            bool result = false;

            if( null != m_thread) 
            {
                g.RaiseError( "Another instance of report builder is running...");
                return false;
            }

            try
            {
                //////////////////////////////////////////////////
                // START THE THREAD
                //////////////////////////////////////////////////
                m_thread = new Thread( new ThreadStart( xBuildReportStartThread));
                x_isSignalToStopON = false;
	            m_project  = project;
	            m_pathFrom = pathFrom;
	            m_pathTo   = pathTo;

                SetStatus( Color.Yellow, "Connecting to Excel...");
                if( !File.Exists( pathFrom))
                {
                    g.AddErrorF( "Cannot find template Excel file: \"{0}\"", pathFrom);
                    SetStatus( Color.LightPink, "Cannot find template Excel file: \"{0}\"", pathFrom);
                    m_thread = null;
                    return false;
                }
                m_excel = new cExcel();
                m_workbook = m_excel.OpenWorkBook( pathFrom);

                //----------------------------------------------------------------
                // IF TO AND FROM ARE NOT THE SAME THEN COPY TEMPLATE TO INTO
                // SELECTED FILE
                //-----------------------------------------------------------------
                if( pathFrom != pathTo)
                {
                    SetStatus( Color.LightPink,"Copying template into :\"{0}\"", pathTo);
                    m_workbook.SaveAs( pathTo);

                    // Excel is restarted and the copy opened so all later edits and the final Save
                    // go to pathTo.
                    m_excel.Quit();
                    m_excel = new cExcel();
                    m_workbook = m_excel.OpenWorkBook( pathTo);
                }
                m_excel.IsVisible = isExcelVisible;
				
                SetStatus( Color.LightPink,"Building Excel report ...");
                // Set just before Start so the finally block leaves a started thread alone.
                result = true;
                m_thread.Start();
  
                return true;
            }
            catch( Exception exc)
            {
                try
                {
                    g.AddError( exc);
                }
                catch{}
                if( null != m_thread)
                {
					try
					{
	                    // Asks the worker to stop, then waits up to 20 × 200 ms = 4 seconds for it
	                    // to clear m_thread itself; if it has not, the thread is aborted.
	                    SetStatus( Color.LightPink,"Aborting Report building due to error...");
	                    SignalToStop();
					    for( int cnt = 0; cnt < 20; cnt++)
					    {
					        Thread.Sleep( 200);
					        if( null == m_thread) 
					            break;
					    }
					    if( null != m_thread)
					    {
					        try
					        {
					            m_thread.Abort();
					        }
					        catch{}
					        m_thread = null;
					    }

	                    SetStatus( Color.LightPink, "Error :\"{0}\"", exc.Message);
					}
					catch(Exception e)
					{
						g.AddError( e);
					}
                }
                if( null != m_thread)
                {
                	try{ if(null != m_excel)m_excel.Quit();}catch{}
			        try{ m_thread.Abort();}catch{}
	                m_thread = null;
	                m_excel = null;
                }
                // Quits any Excel session still open when the blocks above did not run.
                try{ if( null != m_excel) m_excel.Quit();} catch{}
                
	            lock( m_lock)
	            {
	                x_isSignalToStopON = false;
                    SetStatus( Color.LightPink, "Error :\"{0}\"", exc.Message);
                }
                return false;
            }
            finally
            {
                // result is still false on each path that did not reach Start, including the
                // missing-template return, so the thread object is discarded there.
                if( !result)
                {
                    try
                    {
                        m_thread.Abort();
                    }
                    catch{}
                    m_thread = null;
                }
            }
		}     
	}
}
