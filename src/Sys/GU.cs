/*
 * Static helpers that turn values into display text and SQL literal text, read text back into
 * values, split strings around marker patterns, clamp times to an ITimeRange, and format durations
 * and doubles. Several helpers map a null input to the marker "<null>", and ObjFromStr reads that
 * marker back as null. ObjToDbStr picks StrToDbStr, DateTimeToDBStr or TimeSpanToDBStr by the
 * runtime type of its input. SplitBoth hands off to SplitAfter or SplitBefore when only one
 * pattern is given. Apart from DateTimeToDBStr, the formatting calls pass no culture, so the
 * current culture applies.
 */
using System;
using System.Collections;


namespace Sys
{    
    public sealed
    class      gU
    {
        /// <summary>
        /// A String target gets the text unchanged, even when it is null or empty. For other types,
        /// null or empty text yields null, and any other text goes through Convert.ChangeType with
        /// the current culture, which throws on text it cannot parse.
        /// </summary>
        static public object getValueFromStr ( string zsVal, System.Type zoType )
        {            
            if ( zoType == typeof ( System.String )) return zsVal;

            if ( bIsStrEmpty (zsVal)) return null; 
            
            return System.Convert.ChangeType( zsVal, zoType );
        }

        /// <summary>
        /// Unlike DateTimeToDBStr, this passes no culture, so '/' and ':' become the separators of
        /// the current culture.
        /// </summary>
        static public string DateTimeToStr ( System.DateTime time_value )
        {            
            return time_value.ToString ( "yyyy/MM/dd HH:mm:ss.fff" );
        }

        static public string DateTimeToDBStr ( System.DateTime time_value )
        {            
            // Fixed "/" and ":" separators, whatever the culture, so the database reads it alike.
            string sRetVal = time_value.ToString ( "yyyy/MM/dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture );
            
            return "'"+sRetVal+"'";
        }        

        /// <summary>
        /// Right-aligns the default TimeSpan text in at least 17 characters and wraps it in single
        /// quotes: 1 h 30 min gives "01:30:00" behind nine spaces, inside the quotes.
        /// </summary>
        static public string TimeSpanToDBStr ( System.TimeSpan dur )
        {            
            string sVal = string.Format ( "{0,17}", dur );            
            return "'"+sVal+"'";
        }

        /// <summary>
        /// Returns a bare number with no quotes; the cast drops fractional milliseconds, so 1.9 ms
        /// gives "1".
        /// </summary>
        static public string TimeSpanInMsecToDBStr ( System.TimeSpan dur )
        {                    
            long lVal = (long)dur.TotalMilliseconds;
            return (lVal).ToString ();
        }  

        /// <summary>
        /// Returns seconds with the fraction kept: 1500 ms gives "1.5", with the decimal separator
        /// of the current culture.
        /// </summary>
        static public string TimeSpanToStr( TimeSpan  dur)
        {
            double dSec = dur.TotalMilliseconds/1000.0;
            return dSec.ToString();
        }
        
        
        static public string ObjToStr ( object obj  )
        {            
            if ( obj == null ) {
                return "<null>";
            } 
            
            return obj.ToString ();
        }

        /// <summary>
        /// Reverses ObjToStr: "&lt;null&gt;" becomes null for any non-string type, but a string
        /// target keeps "&lt;null&gt;" as literal text.
        /// </summary>
        static public object ObjFromStr ( string zsValue, Type zoType )
        {
            if ( zoType == typeof ( System.String )) {
                return zsValue;
            }
 
            if ( zsValue == "<null>") return null; 
           
            return System.Convert.ChangeType ( zsValue, zoType );
        }

        static public string ObjToName ( Sys.Base.IObj obj )
        {
            if ( obj == null ) {
                return "<null>";
            } 
            
            return obj.sName;
        }

        /// <summary>
        /// Produces SQL literal text. Null becomes the unquoted keyword null, and any type not
        /// matched below is quoted as a string, so 42 gives '42'.
        /// </summary>
        static public string ObjToDbStr ( object obj  )
        {            
            if ( obj == null ) {
                return "null";
            } 
            
            if ( obj is string ) return StrToDbStr(( string)obj);
            if ( obj is System.DateTime )  return DateTimeToDBStr(( System.DateTime ) obj);
            if ( obj is System.TimeSpan )  return TimeSpanToDBStr(( System.TimeSpan ) obj);            

            return StrToDbStr( obj.ToString() );
        }
        
        static public string StrToDbStr( string s)
        {
            if ( s == null ) {
                return "null";
            }
            
            // Each apostrophe is doubled so it stays inside the quoted literal: it's becomes
            // 'it''s'.
            s  = s.Replace("'", "''");
            return "'"+s+"'";
        }

        /// <summary>
        /// Decodes the bytes as ASCII and cuts the text at the first zero byte: {65, 66, 0, 67}
        /// gives "AB". Bytes above 127 decode as '?'.
        /// </summary>
        static public string ConvertByteArrToASCII ( byte [] zoByteArr )
        {
            if ( zoByteArr == null ) return "<null>";

            string s = System.Text.Encoding.ASCII.GetString ( zoByteArr );
            
            char zChar = '\0';
            
            int iPos = s.IndexOf ( zChar );      
            
            if (  iPos >= 0 ) {
                s = s.Substring (0, iPos );
            }            
            return s;
        }

        static public string GetToString ( object zoObj  )
        {
            if ( zoObj == null ) {
                return "<null>";
            }
            
            return zoObj.ToString ();
        }

        static public string GetInfo ( object zoObj  )
        {            
            if ( zoObj == null ) return "<null>";
            
            if ( zoObj is Sys.Base.IObj ) {
                return ((Sys.Base.AObj) zoObj).ToString();               
            }
                  
            return zoObj.ToString ();
        }

        /// <summary>
        /// Whitespace counts as content, so " " is not empty; bIsStrNotEmpty is the exact inverse.
        /// </summary>
        static public bool bIsStrEmpty ( string zStr )
        {
            if ( zStr == null ) return true;            
            if ( zStr.Length == 0 ) return true;
            return false;
        }

        static public bool bIsStrNotEmpty ( string zStr )
        {
            if ( zStr == null ) return false;            
            if ( zStr.Length == 0 ) return false;
            return true;
        }
        
        static public string sDispNameOf ( Sys.Base.IObj zoObj )
        {
            if (zoObj == null ) return  "<null>";

            return zoObj.sName;
        }

         static public string ObjToString ( object o ) 
         {       if ( o == null ) return "<null>";
                 else             return o.ToString ();
         }

         static public string ObjToString ( object o, string zsDefault ) 
         {       if ( o == null ) return zsDefault;
                 else             return o.ToString ();
         }

         /// <summary>
         /// Compares against DBNull.Value, which ADO.NET readers return for a SQL NULL column.
         /// </summary>
         static public string DBObjToString ( object o, string zsDefault ) 
         {       if ( o == DBNull.Value ) return zsDefault;
                 else             return o.ToString ();
         }

        //
        // returns: array of parts of the string buffe cutted after zsEndPattern.
        //          zsEnd - rest of the string
        //
        static public  ArrayList SplitAfter ( string zsBuff, string zsEndPattern, ref string zsEnd )
        {
            // Cuts zsBuff at each zsEndPattern and drops the pattern: "a;b;c" with ";" gives ["a",
            // "b"] and zsEnd "c", while "a;b;" gives zsEnd "". zsEndPattern must not be empty,
            // because IndexOf finds an empty pattern at iCurPos itself and the loop would never
            // move on.
            ArrayList oArr = new ArrayList ();
            
            int iCurPos = 0;
            int iPatPos = 0;
            while(true) {
                iPatPos  = zsBuff.IndexOf(zsEndPattern, iCurPos);
                if (iPatPos < 0) {
                    zsEnd = zsBuff.Substring(iCurPos);
                    break;
                }

                string sCurStr = zsBuff.Substring(iCurPos, iPatPos - iCurPos );
                oArr.Add ( sCurStr );

                iCurPos = iPatPos + zsEndPattern.Length;
                if ( iCurPos > zsBuff.Length  ) break;
            }
            
            return  oArr;
        }

        static public  ArrayList SplitBefore ( string zsBuff, string zsStartPattern, ref string zBeg )
        {
            // Text before the first zsStartPattern goes to zBeg, and each piece after a pattern,
            // up to the next one, goes to the list. "x#a#b" with "#" gives zBeg "x" and ["a",
            // "b"]. With no pattern, zBeg is the whole string and the list is empty, and a buffer
            // that starts with the pattern gives zBeg "". As in SplitAfter, the pattern must not
            // be empty.
            ArrayList oArr = new ArrayList ();
            
            int   iCurPos = 0;
            int   iPatPos = 0;
            string sCurStr = "";
            int    iIterCount = 0;
            while(true) {
                iPatPos  = zsBuff.IndexOf( zsStartPattern, iCurPos);
                
                if (iPatPos < 0) {
                    if ( iIterCount > 0 ) {
                        sCurStr = zsBuff.Substring(iCurPos);
                        oArr.Add (sCurStr );
                    } else {
                        zBeg = zsBuff.Substring(iCurPos); // if no patterns at all then the beginning is the whole string
                    }
                    break;
                } 
                if ( iIterCount > 0 ) {
                    sCurStr = zsBuff.Substring(iCurPos, iPatPos - iCurPos );
                    oArr.Add ( sCurStr );
                } else {
                    zBeg = zsBuff.Substring(0, iPatPos ); // begining until the first pattern
                }

                iCurPos = iPatPos + zsStartPattern.Length;
                if ( iCurPos > zsBuff.Length  ) break;

                iIterCount++;
            }
            
            return  oArr;
        }

        //
        // 
        //          zsEnd - rest of the string
        //
        static public  ArrayList SplitBoth ( string zsBuff, string zsStartPattern, string zsEndPattern, ref string zsEnd )
        {
            // Null and empty patterns both count as absent, which keeps an empty pattern out of
            // every search loop.
            bool bIsStartPattern = true;
            
            if ( zsStartPattern == null  ) {
                bIsStartPattern = false;
            } else if ( zsStartPattern.Length == 0  ) {
                bIsStartPattern = false;
            }
            

            bool bIsEndPattern = true;
            
            if ( zsEndPattern == null  ) {
                bIsEndPattern = false;
            } else if ( zsEndPattern.Length == 0  ) {
                bIsEndPattern = false;
            }
            
            ArrayList oArr = new ArrayList ();
            
            // With neither pattern, the whole buffer is the only item and zsEnd is empty.
            if ( ! (bIsStartPattern || bIsEndPattern)  ) {
                oArr.Add ( zsBuff);
                zsEnd = "";
                return oArr;
            }

            // With only an end pattern, the result is the same as SplitAfter.
            if ( !(bIsStartPattern || !bIsEndPattern) ) {
                return SplitAfter ( zsBuff, zsEndPattern, ref zsEnd);
            }

            // With only a start pattern, SplitBefore runs, so zsEnd receives the text before the
            // first start pattern, not the text left after the last piece.
            if ( !(!bIsStartPattern || bIsEndPattern) ) {
                return SplitBefore ( zsBuff, zsStartPattern, ref zsEnd);
            }

            // With both patterns, each piece ends before an end pattern and starts after the last
            // start pattern inside it, or at its beginning if it has none. For example,
            // "x<a>y<b>z" with "<" and ">" gives ["a", "b"] and zsEnd "z"; trailing text "w<c"
            // would give zsEnd "c".
            int iCurPos = 0;
            int iPos = 0;
            int iEndPos = 0;
            while(true) {

                iEndPos  = zsBuff.IndexOf(zsEndPattern, iCurPos );
                if (iEndPos < 0 ) {
                    zsEnd = zsBuff.Substring(iCurPos);
                    iPos =  -1;
                    // Finds the last start pattern by calling IndexOf forward again and again; the
                    // length check keeps the start index no greater than the length, since IndexOf
                    // throws beyond it.
                    while(true) {
                        if ( (iPos+1) > zsEnd.Length  ) break;
                        int iNewPos = zsEnd.IndexOf(zsStartPattern, iPos+1 );
                        if (iNewPos < 0) break;
                        iPos = iNewPos;
                    }
                    if ( iPos >= 0 ) {
                        zsEnd = zsEnd.Substring(iPos + zsStartPattern.Length );
                    }
                    break;
                }
                string sCurStr = zsBuff.Substring( iCurPos,  iEndPos - iCurPos );
                iPos =  -1;
                while(true) {
                    if ( (iPos+1) > sCurStr.Length  ) break ;
                    int iNewPos = sCurStr.IndexOf(zsStartPattern, iPos+1 );
                    
                    if (iNewPos < 0) break;
                    iPos = iNewPos;
                }

                if ( iPos >= 0 ) {
                    sCurStr =  sCurStr.Substring( iPos + zsStartPattern.Length );
                }

                oArr.Add ( sCurStr );

                iCurPos = iEndPos + zsEndPattern.Length;
                if ( iCurPos > zsBuff.Length  ) break;
            }
            
            return oArr;
        }

        /// <summary>
        /// Clamps ztmValue into tmFrom to tmTo with both ends included; tmFrom is checked first.
        /// </summary>
        static public DateTime SetTimeInRange ( ITimeRange zoTimeRange, DateTime ztmValue )
        {
            if ( ztmValue <= zoTimeRange.tmFrom ) return zoTimeRange.tmFrom;
            
            if ( ztmValue >= zoTimeRange.tmTo ) return zoTimeRange.tmTo;
            
            return ztmValue;
         }
        
        static  public  string TimeSpanToHrMmSc ( System.TimeSpan  ztmsDur )
        {
            string sMsec = ztmsDur.Milliseconds.ToString ("000");

            // Keeps the first two digits of the three-digit millisecond text, the hundredths: 5 ms
            // gives "00" and 50 ms gives "05". Minutes and seconds are not zero padded.
            if ( sMsec.Length > 2 ) sMsec = sMsec.Substring ( 0, 2 );
 
            // Whole hours, so 1 h 40 min shows as "1:40:...".
            string sStop =    DobleToStrPres0( Math.Truncate(ztmsDur.TotalHours)) 
                            + ":" + ztmsDur.Minutes.ToString () 
                            + ":" + ztmsDur.Seconds.ToString () 
                            + "." + sMsec;
  
            // Hours are not wrapped at 24: 26 h 5 min 7.891 s gives "26:5:7.89".
            return sStop;
        }

        static  public  string TimeSpanToHrMmScWithName ( System.TimeSpan  ztmsDur )
        {
            // Starts with a space and leaves out milliseconds.
            string sStop = " " + DobleToStrPres0( Math.Truncate(ztmsDur.TotalHours)) + "h:" 
                                + ztmsDur.Minutes.ToString () + "m:"
                                + ztmsDur.Seconds.ToString () + "s" 
                            ;
             
            // For example, 1 h 2 min 3 s gives " 1h:2m:3s".
            return sStop;
        }
        
        //
        //  Date & Time formats
        //

        static public string DateTimeToStr_YY_MM_DD_HH_MM_SS_FF   ( DateTime ztmValue)  //"06/04/15 06:24:45.32AM"
        {
            // hh is the 12-hour clock, and tt puts the AM/PM designator straight after the
            // fraction; '/' and ':' follow the current culture.
            return ztmValue.ToString( "yy/MM/dd hh:mm:ss.fftt");
        }

        static public string DateTimeToStr_MM_DD_YY_HH_MM_SS_FF   ( DateTime ztmValue )  //"MM-dd-yy HH-mm-ss.ff"
        {
            // The dashes are literal, and HH gives 24-hour time.
            return ztmValue.ToString ( "MM-dd-yy HH-mm-ss.ff" );
        }
        
        
        static public string DateTimeToStr_YYYY_MM_DD_HH_MM_SS_FF ( DateTime ztmValue)  //"06/04/15 09:45:45."
        {
            // Writes a two-digit year, 24-hour time and a trailing literal '.' with no fraction
            // digits.
            return ztmValue.ToString( "yy/MM/dd HH:mm:ss.");
        }
        
        static public string DobleToStr ( double zwValue, int ziPresizion )
        {
            // Fixed-point text with ziPresizion decimals, rounded, in the current culture: 3.14159
            // with 2 gives "3.14".
            return zwValue.ToString("F"+ ziPresizion.ToString() );
        }
       
        static public string DobleToStrPres0 ( double zwValue)
        {
            // Rounds to a whole number, so 2.6 gives "3"; TimeSpanToHrMmSc truncates first, so no
            // rounding happens there.
            return zwValue.ToString( "F0" );
        }
        
        static public string DobleToStrPres1 ( double zwValue)
        {
            return zwValue.ToString( "F1" );
        }
        
        static public string DobleToStrPres2 ( double zwValue)
        {
            return zwValue.ToString( "F2" );
        }
        
        static public string DobleToStrPres3 ( double zwValue)
        {
            return zwValue.ToString( "F3" );
        }      
        
        static public string DobleToStrPres4 ( double zwValue)
        {
            return zwValue.ToString( "F4" );
        }
    }
}
