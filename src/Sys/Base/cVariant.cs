/*
 * Holds one VB-style variant in the single field m_oValue, which is in one of three states: null
 * (nothing set), a Type object (a target type with no value), or a value whose runtime type is the
 * current type. The constructors, oValue, oType and sValue move between these states. Assigning
 * null to a held value keeps only its type, and assigning a value while only a Type is held
 * converts the value to that type through Convert.ChangeType. sValue adds parsing from text,
 * including separator-led array lists and short TimeSpan codes, and reports failures through g's
 * error methods.
 */
using System;

namespace Sys.Base
{
  // Known Types
  //======================================
  // ValueType        Associated Tag Type 
  //--------------------------------------
  // bool					0 
  // char					18 State 
  // sbyte					 
  // byte					1 HexaValue 
  // short					2 ValueShort 
  // ushort					3 ValueWord 
  // int					4 Value 
  // uint					5 ValueDWordUnsign 
  // long					6 ValueLong 
  // ulong					7	ValueQW 
  // string				8 ValueString 
  // DateTime		11 ValueDate//
  // float				12 ValueFloat//
  // decimal				13 ValueBCD//
  // double				15 ValueDouble//
  //
  // Table                19 ValueTable //
	// TableManager         20   TableManager
  //======================================

  /// <summary>
  /// vVariatn is a parallel for  - one variable container - of VARIANT in vb
  ///
  /// It stores one of (supported by VARIANT in VB)
  ///   1. Type
  ///   2. Value wit known type
  ///		 3. nodthing (type and value are not set)
  ///
  /// Main idea is return touple [Type,Value] or assigned Type with no value
  /// </summary>
  public class cVariant
  {
		/// <summary>
		/// Both static hooks return true for any argument, and xxbIsSupported and the virtual
		/// bIsSupported methods route through them.
		/// </summary>
		public static bool    bIsObjSupportedByVariant     (object o       ) { return true; }
    public static bool    bIsTypeSupportedByVariant    (Type  zoTypeSmpl) { return true; }

    /// <summary>
    /// Starts the container typed but empty: oType reports the given type and oValue returns null
    /// until a value is assigned.
    /// </summary>
    public cVariant(Type oType)
    {
      this.m_oValue = oType;
    }

    /// <summary>
    /// Takes the other container's stored object as it is, including a held Type; for a
    /// reference-type value both containers then refer to the same instance.
    /// </summary>
    public cVariant(cVariant v)
    {
      this.m_oValue = v.m_oValue;
    }
    /// <summary>
    /// These typed constructors store the argument directly, with no xxCheckValue call.
    /// </summary>
    public cVariant(bool   v)
    {
      this.m_oValue = v;
    }
    public cVariant(Int16  v)
    {
      this.m_oValue = v;
    }
    public cVariant(UInt16 v)
    {
      this.m_oValue = v;
    }
    public cVariant(UInt64 v)
    {
      this.m_oValue = v;
    }
    public cVariant(Int64 v)
    {
      this.m_oValue = v;
    }
		public cVariant(int    v)
    {
      this.m_oValue = v;
    }
    public cVariant(string v)
    {
      this.m_oValue = v;
    }
    public cVariant(decimal v)
    {
      this.m_oValue = v;
    }
    public cVariant(double v)
    {
      this.m_oValue = v;
    }
    public cVariant(float v)
    {
      this.m_oValue = v;
    }
    public cVariant(DateTime v)
    {
      this.m_oValue = v;
    }
    public cVariant(TimeSpan v)
    {
      this.m_oValue = v;
    }
    /// <summary>
    /// Chosen for arguments that match no typed overload: a Type gives a typed empty container,
    /// null gives an empty one, and any other value is checked by xxCheckValue and then stored.
    /// </summary>
    public cVariant(object v)
    {
      if (v is Type)
      {
        this.m_oValue = v;
      }
      else
        if (v == null)
        {
          // m_oValue is still null during construction, so a null argument always ends in the
          // empty state.
          if (this.m_oValue != null)
          { this.m_oValue = this.m_oValue.GetType(); }
          else
            this.m_oValue = null;
        }
        else
        {
          this.xxCheckValue(v);
          this.m_oValue = v;
        }
    }

    /// <summary>
    /// When a Type is held, it only tests whether o converts to that type and returns the outcome;
    /// otherwise it asks xxbIsSupported and reports an internal error for an unsupported type.
    /// </summary>
    private bool xxCheckValue(object o)
    {
      if (this.m_oValue is Type)
      {
        try
        {
          object q = Convert.ChangeType(o, (Type)this.m_oValue);
          return true;
        }
        catch
        {
          return false;
        }
      }
      else
      {
        if (this.xxbIsSupported(o) == false)
        {
          g.InternalError("cVariant doesn't support type :" + o.GetType().ToString());
          return false;
        }
        return true;
      }
    }
    private bool xxbIsSupported(object o)
    { return cVariant.bIsObjSupportedByVariant(o); }
    private bool xxbIsSupported(Type oType)
    { return cVariant.bIsTypeSupportedByVariant(oType); }


    /// <summary>
    /// return true if target type is an array
    /// </summary>
		public bool bIsArray
		{ get { return this.oType != null ? this.oType.IsArray : false; } }


    /// <summary>
    /// Reads return null both for the empty state and when only a type is held.
    /// </summary>
    public object oValue
    {
      get
      {
        if (this.m_oValue is Type) return null;
        return this.m_oValue;
      }
      set
      {
        // A Type assigned here is routed to the oType setter, which may convert the current value.
        if (value is Type)
        {
          this.oType = (Type)value;
          return;
        }
        if (this.m_oValue is Type)
        {
          try
          {
            // Null on a typed empty container is ignored, so the held type stays.
            if (value == null) return;
            // The value is converted to the held type, e.g. the string "42" assigned while
            // typeof(int) is held is stored as int 42.
            this.m_oValue = Convert.ChangeType(value, (Type)this.m_oValue);
            return;
          }
          catch (Exception e)
          {
            g.InternalError(e, "Cannot convert type of assigned value from '" + value.GetType().ToString() +
                              "' to Type '" + this.oType.ToString() + "'\n");
          }
        }
        // A fully empty container ignores null and takes any other value.
        if (this.m_oValue == null)
        {
          if (value == null) return;
        }
        else
        {
          if (this.m_oValue != null)
            if (value == null)
            {
              // Assigning null to a held value keeps its type and drops the value: int 5 becomes
              // typeof(int).
              this.m_oValue = this.m_oValue.GetType();
              return;
            }
        }
        this.xxCheckValue(value);
        this.m_oValue = value;
      }
    }



    /// <summary>
    /// Raw Value - without any check - for internal using only
    /// </summary>
    public object oRawValue
    {
      // Reads and writes m_oValue with no conversion, so it can also see or place a bare Type.
      get { return this.m_oValue; }
      set { this.m_oValue = value; }
    }

    /// <summary>
    /// get/set target type
    /// </summary>
    public Type oValueType
    { get { return this.oType; } set { this.oType = value; } }


    /// <summary>
    /// get actually target type or null
    /// if (this.m_oValue is Type) return (Type)m_oValue;
    /// if value is null returns null
    /// otherwise returns type of value
    /// </summary>
    public Type oType
    {
      // Derives the type from the state: the held Type itself, null when empty, otherwise the
      // value's runtime type.
      get
      {
        if (this.m_oValue is Type) return (Type)this.m_oValue;
        if (this.m_oValue == null) return null;
        return this.m_oValue.GetType();
      }
      set
      {
        try
        {
          // With no value present, the new type simply replaces the old one or fills the empty
          // state.
          if (this.m_oValue is Type)
          {
            this.m_oValue = value;
            return;
          }

          if (this.m_oValue == null)
          {
            this.m_oValue = value;
            return;
          }

          // A held value is converted to the new type, e.g. int 5 with typeof(string) becomes "5";
          // a failed conversion is reported and m_oValue is left unchanged.
          this.m_oValue = Convert.ChangeType(this.m_oValue, value);
        }
        catch (Exception e)
        {
          g.InternalError(e, "Cannot convert type of assigned value from '" + value.GetType().ToString() +
                            "' to Type '" + this.oType.ToString() + "'\n");
          return;
        }
      }
    }


    /// <summary>
    /// get/set value as string
    /// set - from string
    /// </summary>
    public string sValue
    {
      // Returns null when empty or only typed, and otherwise the value's ToString text, except for
      // arrays.
      get
      {
        if (this.m_oValue == null) return null;
        if (this.m_oValue is Type) { return null; }
        if (this.bIsArray)
        {
          // Each element is written as ';' followed by its gU.ObjToStr text, so the list starts
          // with its separator and an empty array gives "".
          string s = "";
          System.Array o = (System.Array)this.m_oValue;
          foreach (object oo in o)
          { s += ";" + gU.ObjToStr(oo); }
          return s;
        }

        return this.m_oValue.ToString();
      }
      set
      {
        // Reference comparison: this branch fires only when the container holds the Color type
        // itself, and no value is set for it.
        if (this.m_oValue == typeof(System.Drawing.Color))
        {
          g.AddError("Cannot setup Value for Tag type \" System.Drawing.Color\"");
          return;
        }
        if (this.m_oValue == null)
          g.InternalError("Cannot load value from string if type is Unknown... set oType first");
        // Array text uses its own first character as the separator, which matches the getter's
        // output.
        if (this.bIsArray)
        {
          string s = value;
          // Empty or "<null>" text drops the array and leaves just the array type.
          if (s == "" || s == null) { this.m_oValue = this.oValueType; return; }
          if (s == "<null>" || s == null) { this.m_oValue = this.oValueType; return; }

          // E.g. ";1;2" splits on ';' into "", "1" and "2", giving count 2, with elements read
          // from index 1 on.
          char ss = s[0];
          string[] sv = s.Split(ss);
          int i, count = sv.Length - 1;
          // The local oType is the element type, e.g. Int32 for an int[] target.
          Type oType = this.oType.GetElementType();
          // Creates an array of count elements, each starting at its default value.
          System.Array o = (System.Array)System.Activator.CreateInstance(this.oValueType, count);
          for (i = 0; i < count; i++)
          {
            string my = sv[i + 1];
            // Skipped items leave their slot at the element default, e.g. 0 for an int array.
            if (my == "<null>") continue ;
            if (my == "") continue;


            object myval = null;
            // For byte arrays, an item starting with a backslash takes the character code of its
            // next character: "\A" gives 65.
            if ((oType == typeof(byte)) && (my[0] == '\\'))
            {
              char HH = my[1];
              myval = Convert.ToByte(HH);
            }
            else
            {
              // Convert.ChangeType without a format provider parses using the current culture.
              myval = Convert.ChangeType(my, oType);
            }

            o.SetValue(myval,i);
          }

          // Assigned through oValue, so a held array type goes through that setter's conversion
          // path.
          this.oValue = o;
          return;
        }



        // Empty text gives "" for a string type and otherwise clears the value down to its type,
        // e.g. "" on int 5 leaves typeof(int).
        if (value == "")
        {
          object oRval = null;
          if (this.oValueType == typeof(string))
          {
            oRval = "";
          }
          else
          {
            oRval = this.oValueType;
          }
          // Stored as is: through oValue a held type would convert the old value and keep it.
          this.m_oValue = oRval;
          return;
        }

        object oR;
        // Every conversion below depends on oValueType, which is null only in the empty state.
        if (this.oValueType == null) g.InternalError("cVatiant.sValue(set):: this.oValueType == null");
        oR = null;
        try
        {
          // Standard TimeSpan text is tried first, e.g. "00:00:02" gives two seconds.
          if (this.oValueType == typeof(System.TimeSpan))
          {
            string sTxt = value;
            try
            {
              System.TimeSpan q = TimeSpan.Parse(sTxt);
              this.oValue = q;
              return;
            }
            catch { };

            // Otherwise the first letter is the unit and the rest an integer count, with letter
            // case ignored: "f2" gives 2 ms, "s2" 2 s, "m2" 2 min, "h2" 2 h and "d2" 2 days; a
            // non-numeric tail makes int.Parse throw, and the outer catch reports it.
            char c = sTxt[0];
            int iV = int.Parse(sTxt.Substring(1));
            switch (c)
            {
              case 'F':
                oR = new TimeSpan(0, 0, 0, 0, iV);
                break;
              case 'f':
                oR = new TimeSpan(0, 0, 0, 0, iV);
                break;
              case 's':
                oR = new TimeSpan(0, 0, 0, iV, 0);
                break;
              case 'S':
                oR = new TimeSpan(0, 0, 0, iV, 0);
                break;
              case 'm':
                oR = new TimeSpan(0, 0, iV, 0, 0);
                break;
              case 'M':
                oR = new TimeSpan(0, 0, iV, 0, 0);
                break;
              case 'H':
                oR = new TimeSpan(0, iV, 0, 0, 0);
                break;
              case 'h':
                oR = new TimeSpan(0, iV, 0, 0, 0);
                break;
              case 'd':
                oR = new TimeSpan(iV, 0, 0, 0, 0);
                break;
              case 'D':
                oR = new TimeSpan(iV, 0, 0, 0, 0);
                break;
              // An unknown unit letter reports the accepted formats, and oR stays null.
              default:
                g.RaiseError("\tCannot convert value to TimeSpan" +
                  "\tPlease use string with format:" +
                  "\n\t  Time Span in MSec (2 MSecs) : \"f2\"" +
                  "\n\t  Time Span in Sec  (2 Secs)  : \"s2\"" +
                  "\n\t  Time Span in Min  (2 Mins)  : \"m2\"" +
                  "\n\t  Time Span in Hour (2 Hours) : \"h2\"" +
                  "\n\t  Time Span in Day  (2 Days)  : \"d2\"" +
                  "\n");
                break;
            }
          }
          else
          {
            // All other types parse with the current culture, so the text "3.5" to double depends
            // on the culture's decimal separator.
            oR = Convert.ChangeType(value, this.oValueType);
          }
        }
        catch (Exception e)
        {
          // Reports the target type and the source text, then returns with the container
          // unchanged.
          g.RaiseError("Cannot convert value Tagret type  :" + gU.GetToString(this.oValueType) +
             " Source Value :" + gU.GetToString(value), e);
          return;
        }
        // Goes through the oValue setter, so a held Type converts oR once more and a held value is
        // checked by xxCheckValue.
        this.oValue = oR;
      }
    }

    /// <summary>
    /// return string identifier of type
    /// </summary>
    public string sValueType
    { get { return this.oValueType == null ? null : this.oValueType.Name; } }




    /// <summary>
    /// Virtual so derived containers can narrow support; the base versions defer to the static
    /// hooks.
    /// </summary>
    public virtual bool       bIsSupported(object o       ) { return this.xxbIsSupported(o   ); }
    public virtual bool       bIsSupported(Type   oType   ) { return this.xxbIsSupported(oType); }


    /// <summary>
    /// Unlike sValue, a held Type yields its type name and an array yields its type name rather
    /// than its elements; the empty state gives "".
    /// </summary>
    public override string ToString()
    {
      if (this.m_oValue == null) return "";
      if (this.m_oValue is string)
      {
        if ((string)this.m_oValue == "") return "";
      }

      return this.m_oValue.ToString();
    }

    /// <summary>
    /// The state field itself: null, a Type, or a value.
    /// </summary>
    protected internal object m_oValue;

    /// <summary>
    /// Runtime types per tag kind, as the trailing comments name them; some types repeat because
    /// several tag kinds share one, and the array types follow the scalar ones.
    /// </summary>
    public static Type[]   m_SUPPORTED_TYPE_ARRAY =
			{
				typeof(Int16),  // Tag.MDB_TagType_e.Value
                typeof(byte),   // Tag.MDB_TagType_e.HexaValue
                typeof(Boolean),// Tag.MDB_TagType_e.DigitalValue
							  typeof(Int64),  // Tag.MDB_TagType_e.TimeValue
							  typeof(UInt64), // Tag.MDB_TagType_e.TimeValueUTC
							  typeof(Int32),  // Tag.MDB_TagType_e.ValueLong
							  typeof(UInt32), // Tag.MDB_TagType_e.ValueULong
                typeof(Int16),  // Tag.MDB_TagType_e.Value
                typeof(UInt16), // Tag.MDB_TagType_e.ValueWord
															// Tag.MDB_TagType_e.ValueDate
				typeof(UInt16), // Tag.MDB_TagType_e.NotUsed1
							  typeof(Int32),  // Tag.MDB_TagType_e.ValueShort
							  typeof(UInt32), // Tag.MDB_TagType_e.ValueDWordUnsign
							  typeof(Int64),  // Tag.MDB_TagType_e.ValueLong
							  typeof(UInt64), // Tag.MDB_TagType_e.ValueQW
							  typeof(string), // Tag.MDB_TagType_e.ValueString
 						    typeof(System.DateTime),// Tag.MDB_TagType_e.ValueDate
							  typeof(System.TimeSpan),// Tag.MDB_TagType_e.ValueTime NEW SEP.02.2008
							  typeof(float),  // Tag.MDB_TagType_e.ValueFloat
							  typeof(decimal),// Tag.MDB_TagType_e.ValueBCD
							  typeof(double), // Tag.MDB_TagType_e.ValueDouble
									            // Tag.MDB_TagType_e.Geo NOT SUPPORTED
                typeof(System.Drawing.Color),// Tag.MDB_TagType_e.ColorNumber Nov.29.07
				// ARRAYS
				typeof(object[]),

				typeof(byte[]   ),
				typeof(bool[]   ),
				typeof(Int64[]  ),
				typeof(UInt64[] ),
				typeof(Int32[]  ),
				typeof(UInt32[] ),
				typeof(Int16[]  ),
				typeof(UInt16[] ),
				typeof(Int16[]  ),
				typeof(UInt16[] ),
				typeof(Int32[]  ),
				typeof(UInt32[] ),
				typeof(Int64[]  ),
				typeof(UInt64[] ),
				typeof(string[] ),
				typeof(System.DateTime[]),
				typeof(System.TimeSpan[]),
			typeof(float[]  ),
			typeof(decimal[]),
				typeof(double[] ),
			};
    /// <summary>
    /// Full type names of the entries of m_SUPPORTED_TYPE_ARRAY, in the same order, up to and
    /// including object[].
    /// </summary>
    public static string[] m_SUPPORTED_TYPE_ARRAY_NAME =
			{
				typeof(Int16).ToString(),	// Tag.MDB_TagType_e.Value
				typeof(byte).ToString(),	// Tag.MDB_TagType_e.HexaValue
				typeof(Boolean).ToString(),	// Tag.MDB_TagType_e.DigitalValue
											typeof(Int64).ToString(),	// Tag.MDB_TagType_e.TimeValue
											typeof(UInt64).ToString(),	// Tag.MDB_TagType_e.TimeValueUTC
											typeof(Int32).ToString(),	// Tag.MDB_TagType_e.ValueLong
											typeof(UInt32).ToString(),	// Tag.MDB_TagType_e.ValueULong
				typeof(Int16).ToString(),	// Tag.MDB_TagType_e.Value
				typeof(UInt16).ToString(),	// Tag.MDB_TagType_e.ValueWord
											// Tag.MDB_TagType_e.ValueDate
				typeof(UInt16).ToString(),	// Tag.MDB_TagType_e.NotUsed1
											typeof(Int32).ToString(),	// Tag.MDB_TagType_e.ValueShort
											typeof(UInt32).ToString(),	// Tag.MDB_TagType_e.ValueDWordUnsign
											typeof(Int64).ToString(),	// Tag.MDB_TagType_e.ValueLong
											typeof(UInt64).ToString(),	// Tag.MDB_TagType_e.ValueQW
											typeof(string).ToString(),	// Tag.MDB_TagType_e.ValueString
																		typeof(System.DateTime).ToString(),// Tag.MDB_TagType_e.ValueDate
																		typeof(System.TimeSpan).ToString(),// Tag.MDB_TagType_e.ValueTime NEW OCT.31.2008
																		typeof(float).ToString(),	// Tag.MDB_TagType_e.ValueFloat
																		typeof(decimal).ToString(),// Tag.MDB_TagType_e.ValueBCD
																		typeof(double).ToString(),	// Tag.MDB_TagType_e.ValueDouble
																									// Tag.MDB_TagType_e.Geo NOT SUPPORTED
																		typeof(System.Drawing.Color).ToString(),// Tag.MDB_TagType_e.ColorNumber Nov.29.07
				typeof(object[]).ToString(),
			};

  }
}
