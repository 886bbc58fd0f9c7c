/*
 * Models one library entry for a pipe junction, a straight leg with a side branch, holding nominal
 * and inner diameters, lengths, branch angle and a loss coefficient (K) for each path. All entries
 * share one static root collection and a hidden null entry, both set up lazily by InitAll; the
 * static lookups scan that root and return the null entry or a new element when nothing matches.
 * Diameters are held in feet and shown in inches, multiplied by 12, through the DB- and
 * GUI-attributed properties. GUI getters validate with eRaise and can throw on read, while
 * CheckAll runs the same checks with eIgnore and combines the results. The two Calculate methods
 * derive branch and leg K from area ratio, flow ratio and angle, and fall back to the stored K on
 * bad input or exceptions.
 */
using System;
using Sys;
using Sys.GUI;
using Sys.Base;
using Sys.Enums;
using A;
using Sys.U;


namespace Lib
{
	[DBTableAttribute("tbl_Junction")]							
	public class cJunction : ALibElem
	{
		//-------------------------- -------------------------
		private static cJunction  s_oNull;
		/// <summary>
		/// Both statics are assigned together in InitAll, so the accessors test only s_oRoot before
		/// returning either one.
		/// </summary>
		private static cJunctionRoot s_oRoot;
		
		//----------------------------
		static public cJunctionRoot oRoot
		{
			get
			{
				// Lazy initialisation means any first use of the class builds the root and the
				// null entry before returning.
				if (s_oRoot == null) InitAll();
				return s_oRoot;
			}
		}

		//---------------------------------
		static public cJunction oNull
		{
			get
			{
				if (s_oRoot == null) InitAll();
				return s_oNull;
			}
		}
		//------------------
		static public cJunction FindOrCreateNew(string zsName)
		{
			// Linear scan with exact, case-sensitive name comparison where the first match wins;
			// on a miss a new element is built through the base constructor that receives oRoot.
			foreach(cJunction oEl in oRoot)
				if (oEl.sName == zsName) return oEl;
			return new cJunction(zsName);
		}
		//------------------
		static public cJunction FindOrCreateNewByDisplName(string zsDisplayName)
		{
			// Compares against the computed display name, and against the name of an element an
			// earlier miss created, since a miss creates an element whose sName is that string.
			foreach(cJunction oEl in oRoot)
				if (oEl.sDisplayName == zsDisplayName || oEl.sName == zsDisplayName) return oEl;
			return new cJunction(zsDisplayName);
		}
		//------------------------------------------------------
		static public void InitAll()
		{
			if (s_oRoot==null)
			{
				s_oRoot = new cJunctionRoot();
				// s_oRoot must be assigned first: FindOrCreateNew iterates oRoot and the
				// constructor passes oRoot to the base, and both would re-enter InitAll while
				// s_oRoot was still null.
				s_oNull = cJunction.FindOrCreateNew(sNULL_NAME);
				s_oNull.iPK=0;//enforce the same Iref in the DB for all of them!!!
				s_oNull.bIsHidden=true;//to prevent it from ending in the List of Guie
			}
		}
		//------------------------------------------------------
		static public cJunction FindLibElByDiameter(double zrDiam)
		{
			// Compares leg diameters in feet within 0.001, so 0.5 matches 0.5004 but not 0.502;
			// the first match wins and a miss returns oNull rather than null.
			foreach(cJunction oEl in cJunction.oRoot)
				if (Math.Abs(oEl.rDiam_Leg - zrDiam) < 0.001) return oEl;
			return cJunction.oNull;
		}
		//------------------------------------------------------
		static public cJunction FindLibElByDiameter(double zrDiam_Leg, double zrDiam_branch)
		{
			// The if/else-if chain is the whole loop body: an entry is returned only when both leg
			// and branch diameters are within 0.001 of the requested values.
			foreach(cJunction oEl in cJunction.oRoot)
				if (Math.Abs(oEl.rDiam_Leg - zrDiam_Leg) > 0.001) continue;
				else if (Math.Abs(oEl.rDiam_Branch- zrDiam_branch) > 0.001) continue;
				else return oEl;
			return cJunction.oNull;
		}
		//----------
		private cSize m_rWallThicknessBranch=new cSize(cNominalSize.oNull.oSize.rValue);
		private cSize m_rWallThicknessLeg=new cSize(cNominalSize.oNull.oSize.rValue);
		private cSize m_rLen_Leg_In =new cSize(0.0);
		private cSize m_rLen_Leg_Out = new cSize(0.0);
		private cSize m_rLen_Branch= new cSize(0.0);
		private cSize m_rDiam_Leg_Inner = new cSize(0.0);
		private cSize m_rDiam_Branch_Inner = new cSize(0.0);
		private cNominalAngle m_oAngle=cNominalAngle.oNull;
		private cNominalSize m_rDiam_Leg = cNominalSize.oNull ;
		private cNominalSize m_rDiam_Branch = cNominalSize.oNull ;
		/// <summary>
		/// Default branch K, returned by Calculate_FrictionFactor_K_ForBranch whenever it cannot
		/// compute one.
		/// </summary>
		private double m_rKbranch = 0.7;
		
		//------
		public cJunction():base (oRoot,"New Junction")
		{
		}
		//------
		public cJunction(string zsName):base(oRoot,zsName)
		{
		}
		//------------------------------------------------------
		public override string sDisplayName
		{
			// Diameters are converted from feet to inches, so a 0.5 ft leg, 0.25 ft branch, angle
			// 90 and name T1 display as "6x3 (90)  T1".
			get{ return (this.rDiam_Leg*12).ToString("G4") + "x" +(this.rDiam_Branch*12).ToString("G4") + " (" 
				    +this.rAngle.ToString("G4") +")  "+ this.sName; }
		}
	
		//------------------------------------------------------
		public double rWallThickness_Branch
		{
			get{ return m_rWallThicknessBranch.rValue;}
			set{m_rWallThicknessBranch.rValue =value;}
		}
		
		//------------------------------------------------------
		public double rWallThickness_Leg
		{
			get{ return m_rWallThicknessLeg.rValue;}
			set{m_rWallThicknessLeg.rValue =value;}
		}
		
		//------------------------------------------------------
		[GUI("Length Leg In (ft)")]
		[DB("Length_Leg_In")]
		public double rLenLeg_In
		{
			get{ return m_rLen_Leg_In.rValue;}
			set{m_rLen_Leg_In.rValue =value;}
		}
		//------------------------------------------------------
		[DB("Length_Leg_Out")]
		[GUI("Length Leg Out (ft)")]
		public double rLenLeg_Out
		{
			get{ return m_rLen_Leg_Out.rValue;}
			set{m_rLen_Leg_Out.rValue =value;}
		}
		//------------------------------------------------------
		[DB("Length_Branch")]
		[GUI("Length Branch (ft)")]
		public double rLen_Branch
		{
			get{ return m_rLen_Branch.rValue;}
			set{m_rLen_Branch.rValue =value;}
		}
		//------------------------------------------------------
		public cSize oLenLeg_In
		{
			// Assigning here replaces the backing object that rLenLeg_In reads, so both properties
			// always report the same length.
			get {return m_rLen_Leg_In;}
			set {m_rLen_Leg_In = value;}
		}
		//------------------------------------------------------
		public cSize oLenLeg_Out
		{
			get {return m_rLen_Leg_Out;}
			set {m_rLen_Leg_Out = value;}
		}
		//------------------------------------------------------
		public cSize oLenBranch
		{
			get {return m_rLen_Branch;}
			set {m_rLen_Branch = value;}
		}
		//------------------------------------------------------

		public override double rDiam_In
		{
			// rDiam_In and rDiam_Out both read and replace the leg nominal size, so the leg has a
			// single diameter at both ends; the setter resolves the value through
			// cNominalSize.FindOrCreateNew instead of storing it raw.
			get {return this.m_rDiam_Leg.rValue;}
			set { this.m_rDiam_Leg = cNominalSize.FindOrCreateNew(value);}
		}

		//------------------------------------------------------
		public override double rDiam_Out
		{
			get {return this.m_rDiam_Leg.rValue;}
			set { this.m_rDiam_Leg = cNominalSize.FindOrCreateNew(value);}
		}
		//------------------------------------------------------
		public override double rDiamIn_Inner
		{
			// Both inner-diameter overrides report the leg's inner diameter; the branch inner
			// diameter is not exposed through them.
			get {return rDiam_Leg_Inner;}
		}
		//------------------------------------------------------
		public override double rDiamOut_Inner
		{
			get {return rDiam_Leg_Inner;}
		}
		//------------------------------------------------------
		public double rDiam_Branch
		{
			get {return this.m_rDiam_Branch.rValue;}
			set { m_rDiam_Branch= cNominalSize.FindOrCreateNew(value);}
		}
		
		
		//------------------------------------------------------
		[DB("Diameter_Branch_FK")] 
		public double rDiam_Branch_DB 
		{
			// The DB column holds inches: the getter multiplies feet by 12, and the setter divides
			// by 12 before the lookup, so a stored 6 becomes a 0.5 ft nominal size.
			get{ return m_rDiam_Branch.rValue*12;}
			set{ this.m_rDiam_Branch = cNominalSize.FindOrCreateNew(value /12);}
		}
		
		//------------------------------------------------------
		public cNominalSize oDiamBranch
		{
			get{ return m_rDiam_Branch;}
			set{ 
				// Only the value of the given size is used; the stored object is the one
				// FindOrCreateNew returns for it.
				this.m_rDiam_Branch = cNominalSize.FindOrCreateNew(value.rValue);}
		}
		//------------------------------------------------------
		[GUI("Diameter Branch (inches)",EControl.eComboBox,typeof(cNominalSize))] 
		public double rDiam_Branch_GUI 
		{
			get
			{
				// The getter also runs the branch-versus-leg check with eRaise, so reading a
				// branch wider than the leg throws instead of returning the converted value.
				double rValue=gMathEngine.FeetToInches(rDiam_Branch);
				xxCheckBranchDiameter(EColorExceptioRule.eRaise);
				return rValue;
			}
			set{ rDiam_Branch = value /12;}
		}
		

		//------------------------------------------------------
		public double rDiam_Leg
		{
			get {return this.m_rDiam_Leg.rValue;}
			set { this.m_rDiam_Leg = cNominalSize.FindOrCreateNew(value);}
		}
		//------------------------------------------------------
		[DB("Diameter_Leg_FK")] 
		public double rDiam_Leg_DB 
		{
			get{ return m_rDiam_Leg.rValue*12;}
			set{ this.m_rDiam_Leg = cNominalSize.FindOrCreateNew(value /12);}
		}
		//------------------------------------------------------
		[GUI("Diameter Leg (inches)",EControl.eComboBox,typeof(cNominalSize))] 
		public double rDiam_Leg_GUI 
		{
			get
			{
				// Reading validates the leg diameter in inches with eRaise, so an invalid leg
				// diameter throws from the getter.
				double rValue=rDiam_Leg * 12;
				xxCheckDiameter("Diameter of Leg (inches)",EColorExceptioRule.eRaise,rDiam_Leg *12);
				return rValue;
				
			}
			set{ rDiam_Leg = value /12;}
		}
		//------------------------------------------------------
		public cNominalSize oDiamLeg
		{
			get{ return m_rDiam_Leg;}
			set{ 
				this.m_rDiam_Leg =cNominalSize.FindOrCreateNew(value.rValue);}
		}
		//------------------------------------------------------
		public  double rDiam_Leg_Inner
		{
			get { return m_rDiam_Leg_Inner.rValue;}
			// The setter replaces the backing cSize with a new one rather than updating the
			// existing one.
			set { m_rDiam_Leg_Inner = new cSize(value);}
		}
		//------------------------------------------------------
		[DB("Diameter_Leg_Inner")] 
		public double rInnerDiamLeg_DB 
		{
			get { 
				// The DB value is in inches; both directions go through the gMathEngine converters
				// to and from the feet held in the field.
				return gMathEngine.FeetToInches(m_rDiam_Leg_Inner.rValue);
			}
			set { 
				double oValue1= value;
				double oVal =gMathEngine.InchesToFeet(oValue1);
				this.rDiam_Leg_Inner = oVal ;
			}
		}
		//------------------------------------------------------
		[GUI("Inner Leg Diameter")] 
		public double rDiam_Leg_Inner_GUI //in Inches in GUI
		{
			get
			{
				// Both values are converted to inches before the inner-diameter and wall-thickness
				// checks, which run with eRaise and can throw on read.
				double rInnerDiam = gMathEngine.FeetToInches(m_rDiam_Leg_Inner.rValue);
				double rDiam = gMathEngine.FeetToInches(m_rDiam_Leg.rValue);
				
				xxCheckDiameter("Inner Diameter In",EColorExceptioRule.eRaise,rInnerDiam);
				xxCheckWallThickness("Wall Thickness",EColorExceptioRule.eRaise,rInnerDiam,rDiam);
				return rInnerDiam;
			}
			set
			{ 
				double oValue1= value;
				double oVal =gMathEngine.InchesToFeet(oValue1);
				this.rDiam_Leg_Inner = oVal; 
			}
		}

		//------------------------------------------------------
		public  double rDiam_Branch_Inner
		{
			get { return m_rDiam_Branch_Inner.rValue;}
			set { m_rDiam_Branch_Inner = new cSize(value);}
		}
		
		//------------------------------------------------------
		[DB("Diameter_Branch_Inner")] 
		public double rInnerDiamBranch_DB 
		{
			get { 
				return gMathEngine.FeetToInches(m_rDiam_Branch_Inner.rValue);
			}
			set { 
				double oValue1= value;
				double oVal =gMathEngine.InchesToFeet(oValue1);
				this.rDiam_Branch_Inner = oVal ;
			}
		}
		//------------------------------------------------------
		[GUI("Inner Branch Diameter")]
		public double rDiam_Branch_Inner_GUI //in Inches in GUI
		{
			get
			{
				// Same inch conversion and raising checks as the leg version, applied to the
				// branch inner and nominal diameters.
				double rInnerDiam = gMathEngine.FeetToInches(m_rDiam_Branch_Inner.rValue);
				double rDiam = gMathEngine.FeetToInches(m_rDiam_Branch.rValue);
				
				xxCheckDiameter("Inner Diameter In",EColorExceptioRule.eRaise,rInnerDiam);
				xxCheckWallThickness("Wall Thickness",EColorExceptioRule.eRaise,rInnerDiam,rDiam);
				return rInnerDiam;
			}
			set
			{ 
				double oValue1= value;
				double oVal =gMathEngine.InchesToFeet(oValue1);
				this.rDiam_Branch_Inner = oVal; 
			}
		}
		//------------------------------------------------------
		[DB("Angle_FK")] 
		public double rAngle
		{
			// The angle is kept as a shared cNominalAngle resolved by value; the Calculate methods
			// treat it as degrees.
			get{ return m_oAngle.rAngle;}
			set
			{
				m_oAngle =cNominalAngle.FindOrCreateNew(value);
			}
		}
		//------------------------------------------------------
		[GUI("Angle",EControl.eComboBox,typeof(cNominalAngle))] 
		public double rAngle_GUI
		{
			get
			{
				double rVal = m_oAngle.rAngle;
				xxCheckAngle(EColorExceptioRule.eRaise,rVal);
				return rVal;
			}
			set
				{ rAngle = value; }
		}
		
		//------------------------------------------------------
		public cAngle oAngle
		{
			get{ return m_oAngle.oAngle;}
			set{ 
				// Resolves the nominal angle from the given angle's value instead of keeping the
				// passed object.
				this.m_oAngle =cNominalAngle.FindOrCreateNew(value.rValue);}
		}
		
		//------------------------------------------------------
		[DB("K_Leg")] 
		public override double rK
		{
			// The leg K lives in m_rK, which Calculate_FrictionFactor_K_ForLeg returns as its
			// fallback.
			get {return m_rK;}
			set {m_rK = value;}
		}	
		
		//------------------------------------------------------
		[GUI("K Leg")] 
		public override double rK_GUI
		{
			get{
				// Reading the GUI value throws when the leg K is outside -100..100.
				xxxCheck_Kleg(EColorExceptioRule.eRaise);
				return m_rK;
			}
			set	{	m_rK = value;}
		}	
		//------------------------------------------------------
		[DB("K_Branch")] 
		public virtual double rK_Branch
		{
			get{ return  m_rKbranch;}
			set {
				m_rKbranch =value;
			}
		}		
		//------------------------------------------------------
		[GUI("K Branch")] 
		public virtual double rK_Branch_GUI
		{
			get{
				xxxCheck_Kbranch(EColorExceptioRule.eRaise);
				return m_rKbranch;
				}
			set	{m_rKbranch = value;	}
		}
		//------------------------------------------------------
		public bool xxCheckInnerDiameterLeg(EColorExceptioRule zeRule)
		{
			bool bRes=true;
			if (!xxCheckDiameter("Inner Diameter Leg In",zeRule, rDiam_Leg_Inner * 12)) bRes = false;
			return bRes;
		}
		//------------------------------------------------------
		public bool xxCheckInnerDiameterBranch(EColorExceptioRule zeRule)
		{
			bool bRes=true;
			if (!xxCheckDiameter("Inner Diameter Branch In",zeRule, rDiam_Branch_Inner * 12)) bRes = false;
			return bRes;
		}

		//------------------------------------------------------
		private bool xxxCheck_Kleg(EColorExceptioRule zeRule)
		{
			// Values from -100 to 100 inclusive pass. Outside that range the error is logged and
			// the configuration status is set to error; the check throws with eRaise, or returns
			// false otherwise, so 150 under eIgnore gives false.
			if(m_rK>100 || m_rK<-100)
			{
				String sInVal=m_rK.ToString("G4");
				xxAdddErrorToLog("Default Coefficient of Energy lost(K) is out of range [0..100] : "+sInVal);
				this.m_eCnfgStatus =EStatus.eError;
				if (zeRule == EColorExceptioRule.eRaise)
					throw new cExceptionColor(this,gColor.LightRed,sInVal);
				return false;
			}
			return true;
		}
		//------------------------------------------------------
		private bool xxxCheck_Kbranch(EColorExceptioRule zeRule)
		{
			// Same -100..100 rule as the leg check, applied to the branch K.
			if(m_rKbranch>100 || m_rKbranch <-100)
			{
				String sInVal=m_rKbranch.ToString("G4");
				xxAdddErrorToLog("Default Coefficient of Energy lost(K) is out of range [0..100] : "+sInVal);
				this.m_eCnfgStatus =EStatus.eError;
				if (zeRule == EColorExceptioRule.eRaise)
					throw new cExceptionColor(this,gColor.LightRed,sInVal);
				return false;
			}
			return true;
		}
		//------------------------------------------------------
		protected bool xxCheckBranchDiameter(EColorExceptioRule zeRule)
		{
			// Works in inches. The result of the plain diameter check is not used; only the
			// leg/branch comparison decides the return value. The 0.0001 tolerance passes a
			// 6.00005 branch on a 6 leg but fails 6.001.
			double rDiamLeg=rDiam_Leg*12;
			double rDiamBranch=rDiam_Branch*12;
			xxCheckDiameter("Diameter of Branch",zeRule,rDiamBranch);
			if(rDiamLeg+0.0001<rDiamBranch)
			{
				xxAdddErrorToLog(" Branch must have smaller diameter than Leg\r\n\tBranch : "
					+rDiamBranch.ToString("G4")+" (inches)\r\n\tLeg    : "+rDiamLeg.ToString("G4")+" (inches)\r\n");
				this.m_eCnfgStatus =EStatus.eError;
				if (zeRule == EColorExceptioRule.eRaise)
					throw new cExceptionColor(this,gColor.LightRed,rDiamBranch.ToString("G4"));
				return false;
			}
			return true;
		}

		//------------------------------------------------------
		public override bool CheckAll(EErrRule zeErrRule)
		{
			try
			{
				// The log and both statuses are reset so the outcome reflects only this pass.
				// Every check below uses eIgnore so all of them run and set bRes, rather than
				// stopping at the first failure.
				m_sErrorLog ="";
				m_eCnfgStatus =EStatus.eOK;
				m_eCalStatus=EStatus.eOK;

				bool bRes=base.CheckAll(zeErrRule);
				if(!xxCheckDiameter("Leg Inner Diameter (inches)",EColorExceptioRule.eIgnore,rDiam_Leg_Inner * 12)) bRes = false;
				if(!xxCheckDiameter("Branch Inner Diameter (inches)",EColorExceptioRule.eIgnore,rDiam_Branch_Inner * 12)) bRes = false;
				if(!xxCheckDiameter("Diameter of Leg (inches)",EColorExceptioRule.eIgnore,rDiam_Leg*12)) bRes = false;
				if(!xxCheckAngle("Angle of Branch",EColorExceptioRule.eIgnore,rAngle)) bRes = false;
				if (!xxCheckBranchDiameter(EColorExceptioRule.eIgnore)) bRes = false;
				if (!xxCheckWallThickness(EColorExceptioRule.eIgnore,rDiam_Leg_Inner,rDiam_Leg)) bRes = false;
				if (!xxCheckWallThickness(EColorExceptioRule.eIgnore,rDiam_Branch_Inner,rDiam_Branch)) bRes = false;
				if (!xxxCheck_Kleg(EColorExceptioRule.eIgnore)) bRes = false;
				if (!xxxCheck_Kbranch(EColorExceptioRule.eIgnore)) bRes = false;

				// The final configuration status follows the combined result of all the checks.
				eCnfgStatus=bRes?EStatus.eOK:EStatus.eError ;
				return bRes;
			}
			catch(Exception e)
			{
				// Any unexpected exception marks both statuses as errors, records the message
				// locally and globally, and reports failure instead of rethrowing.
				eCnfgStatus=EStatus.eError ;
				eCalStatus =EStatus.eError ;
				String sMes="**** INTERNAL ERROR ****\r\n Non Handle exception in Check All of object :"+this.GetInfo()+" Raw Reason: "+e.Message;
				xxAdddErrorToLog(sMes);
				g.AddError(sMes,e);
				return false;
			}
		}
		//--------------------------------------------------
		public virtual double Calculate_FrictionFactor_K_ForBranch(Prj.ABasicPiping zoBasicEl)
		{
			try
			{
				// A piping element that is not a Prj.cJunction fails this cast, which lands in the
				// catch and returns m_rKbranch.
				Prj.cJunction oJunction =(Prj.cJunction)zoBasicEl;
				double rAngle = this.m_oAngle.rAngle;
				double rSaBranch=MathEngine.gEngine.Calculate_Square(rDiam_Branch_Inner);
				double rSaLeg=MathEngine.gEngine.Calculate_Square(rDiam_Leg_Inner);
				// rCSA is the leg-to-branch ratio of the Calculate_Square results for the inner
				// diameters; rFlowR is the branch inflow divided by the leg outflow.
				double rCSA=rSaLeg/rSaBranch;
				double rFlowR  = oJunction.rQbranch_In / oJunction.rQleg_Out;
				// A leg smaller than the branch (rCSA below 1) skips the formula and returns the
				// default branch K.
				if(rCSA<1.0)
				{
					Sys.g.AddError("Cannot calculate K for branch because leg has smaller diameter than leg: Rcsa >= 1, Rcsa= Rcsa >= 1, Rcsa="
						+rCSA +"\r\n The Default : "+this.m_rK.ToString("G4")+" will be used...\r\n Junction Info: "
						+	zoBasicEl.GetInfo()	);
					return m_rKbranch;
				}
				
				// A branch flow larger than the leg outflow (ratio above 1) also falls back to the
				// default branch K.
				if(rFlowR > 1.0)
				{	
					Sys.g.AddError( "Cannot calculate K for branch because total flow is less then flow in branch...Rflow >= 1, Rflow="
						+rFlowR +" The Default : "+this.m_rK.ToString("G4")+" will be used...\r\n Junction Info: "
						+	zoBasicEl.GetInfo()	);
					return m_rKbranch;
				}
				double rNeighborhoodTerm;
				// 1/rCSA at or below 0.35 gives 1.0. Otherwise a flow ratio up to 0.4 gives
				// 0.9*(1-rFlowR), for example 0.72 at rFlowR 0.2, and above 0.4 gives 0.55. The
				// final else is reached only when every comparison is false, as with NaN ratios.
				if(1.0/rCSA <= 0.35)		
					rNeighborhoodTerm=1.0;
				else if(1.0/rCSA > 0.35 &&rFlowR <= 0.4)	
					rNeighborhoodTerm=0.9*(1-rFlowR);
				else if(1.0/rCSA > 0.35 &&rFlowR > 0.4)	
					rNeighborhoodTerm=0.55;
				else 
				{
					Sys.g.AddErrorF(
						" Cannot calculate \"K\" for the branch of the junction \"{0}\": please check the configuration for this junction"
						+"\r\nRca="+rCSA.ToString("G4") +"\r\nRflow=" +rFlowR.ToString("G4")+"\r\n Junction Info: "
						+zoBasicEl.GetInfo(),zoBasicEl.sName );
					return m_rKbranch;
				}
				
				// Example: rCSA 2, rFlowR 0.5, angle 90 gives term 0.55, rTerm1 1, rTerm2 0.5,
				// rTerm3 about 0, so K = 0.55*(1+1-0.5)/1 = 0.825. At rFlowR 0 rTerm1 is zero and
				// the double division yields infinity or NaN instead of throwing.
				double rTerm1=Math.Pow(rFlowR*rCSA,2);
				double rTerm2=2* Math.Pow((1-rFlowR),2);
				double rTerm3=Math.Cos(rAngle * Math.PI / 180.0) * rCSA*rFlowR*rFlowR;
				double K=  rNeighborhoodTerm * (1+rTerm1 - rTerm2 - (2*rTerm3)) / rTerm1 ;
				// A magnitude above 3 is only reported; the computed K is still returned.
				if(Math.Abs(K)>3)
				Sys.g.AddError(" Unusual value of K :"+K.ToString("G4")+" Branch calculation for Junction: "+oJunction.sName +" Junction Info: "
					+zoBasicEl.GetInfo());
				return K;
			}
			catch(Exception e)
			{
				// Any exception marks the calculation status as an error and returns the default
				// branch K.
				eCalStatus=EStatus.eError ;
				String s="Cannot calculate friction for junction : " +zoBasicEl.sName+"\r\n Library Element :" +  this.GetInfo()+"\r\n The Default : "+this.m_rK.ToString("G4")+" will be used... Junction Info: "
					+zoBasicEl.GetInfo(); 
				xxAdddErrorToLog(s+"\r\n Raw Reason:"+e.Message);
				g.AddError(s,e);
				return m_rKbranch ;
			}
		}

		//--------------------------------------------------
		public virtual double Calculate_FrictionFactor_K_ForLeg(Prj.cJunction zoJunction)
		{
			try
			{
				Prj.cJunction oJunction =zoJunction;
				double rAngle = this.m_oAngle.rAngle;
				double rSaBranch=MathEngine.gEngine.Calculate_Square(rDiam_Branch_Inner);
				double rSaLeg=MathEngine.gEngine.Calculate_Square(rDiam_Leg_Inner);
				double rCSA=rSaLeg/rSaBranch;
				// Same area and flow ratios as the branch calculation, with the same rejection of
				// rCSA below 1 and flow ratio above 1, but this method falls back to m_rK.
				double rFlowR  = oJunction.rQbranch_In / oJunction.rQleg_Out;
				if(rCSA<1)
				{
					Sys.g.AddError(
						"Cannot calculate K for leg because leg has smaller diameter than leg:  Rcsa >= 1, Rcsa="
						+rCSA +"\r\n The Default : "+this.m_rK.ToString("G4") +" will be used... Junction Info: "
						+	zoJunction.GetInfo()	);
					return this.m_rK;
				}
				if(rFlowR >1)
				{
					Sys.g.AddError( 
						"Cannot calculate K for leg because total flow is less then branch has smaller diameter than leg:  Rflow >= 1, Rflow="
						+rFlowR +"\r\n The Default : "+this.m_rK.ToString("G4")+" will be used... Junction Info: "+	zoJunction.GetInfo()		);
					return this.m_rK;
				}
				// Example: rCSA 2, rFlowR 0.5, angle 45 gives rTerm1 0.25 and rTerm2 about 0.3536,
				// so K = (1-0.25-0.7071)/0.25 ≈ 0.17; at 90 degrees K = 0.75/0.25 = 3. At rFlowR 1
				// rTerm1 is zero and K becomes infinite or NaN without an exception.
				double rTerm1=Math.Pow((1-rFlowR),2);
				double rTerm2=Math.Cos(rAngle * Math.PI / 180.0) * rCSA* rFlowR*rFlowR;
				double K = (1 - rTerm1 - (2*rTerm2)) / rTerm1;

				// K outside 0..5 is reported but still returned; a NaN K passes through without a
				// report because both comparisons are false.
				if(K>5 || K<0)
				{
					Sys.g.AddError(
						"Unusual value of K " +K.ToString("G4")+ " for Leg... Junction: \"" 
						+oJunction.sName +"\"\r\n Junction Info: "
						+	zoJunction.GetInfo()		);
				}
				return K;
			}
			catch(Exception e)
			{
				// On any exception the calculation status becomes an error and the stored leg K is
				// returned.
				eCalStatus=EStatus.eError ;
				String s="Cannot calculate friction lost for Junction : \"" 
					+zoJunction.sName+"\"\r\n Library Element :" +  this.GetInfo()
					+"\r\n Junction Info: "+	zoJunction.GetInfo()		; 
				xxAdddErrorToLog(s+"\r\n Raw Reason:"+e.Message);
				g.AddError(s,e);
				return this.m_rK;
			}
		}
		
	}
}
