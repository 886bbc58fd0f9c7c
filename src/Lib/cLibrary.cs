/*
 * Holds the process-wide library root and database handle, and drives the library tables through
 * setup, loading and saving. InitAll reads the application settings, builds the SqlDb, creates the
 * root singleton and calls each library class's InitAll, then validates them all. LoadFromDB and
 * UpdateDB take a SqlDb and move every library table from or to it, each ending with CheckAll.
 * oSqlDb stays null until InitAll reaches the SqlDb construction, so code that needs it must run
 * after InitAll.
 */
using System;
using Sys;
using Sys.Base;
using Sys.Enums;
using Sys.SQL;

namespace Lib
{
	public class cLibrary : ARoot
	{
        /// <summary>
        /// Creates the single instance on first read; the constructor is private, so this getter is
        /// the only place one is made.
        /// </summary>
        public  static cLibrary oRoot
        {
            get
            {
                if ( s_oRoot == null )
                {
                    s_oRoot = new cLibrary();		
                }
                return s_oRoot;
            }
        }
        
        /// <summary>
        /// Set only by InitAll; it is null before InitAll runs, or when InitAll fails before the
        /// SqlDb is built.
        /// </summary>
        static public SqlDb oSqlDb{ get {return s_oSqlDb;}}

        static SqlDb s_oSqlDb = null;
        public static cLibrary s_oRoot = null;

        //========================================================
        
        public static void InitAll()
        {
            try
            {
                // bool.Parse and float.Parse throw on a missing or malformed setting; the catch
                // below then logs the failure, and none of the later library setup runs.
                bool	bzIsItAccess = bool.Parse(System.Configuration.ConfigurationSettings.AppSettings[ "IsItAccess" ]);
                string  sConnectionStr = System.Configuration.ConfigurationSettings.AppSettings[ "ConnectionStr" ];
                // For Access, a Jet OLEDB database password clause is appended to the configured
                // string; otherwise the setting is used as it stands.
                if (bzIsItAccess) sConnectionStr += "; Jet OLEDB:Database Password=DB_PASSWORD_PLACEHOLDER;";
                float rDiamTolerance = float.Parse(System.Configuration.ConfigurationSettings.AppSettings[ "DiamTolerance" ].ToUpper());
                // The provider follows the same flag: eOleDb for Access, eSql otherwise.
                ESql	eEsql =  bzIsItAccess ? ESql.eOleDb : ESql.eSql;

                s_oSqlDb = new SqlDb ( eEsql , sConnectionStr );

                // Reading oRoot forces the singleton to exist before the per-class roots are
                // initialised; the local itself is not used again.
                cLibrary      oRoot= cLibrary.oRoot;
            
                // Each library class builds its own root here, and CheckAll later visits these
                // roots.
                cWaterDensity.InitAll();
                cWaterViscosity.InitAll();
                cNominalSize.InitAll();
                cNominalAngle.InitAll();
            
                cMaterial.InitAll();
                cCulture.InitAll();
                cZipCode.InitAll();
                cStateUSA.InitAll();
                cPipe.InitAll();
                cReducer.InitAll();
                cElbow.InitAll();
                cJunction.InitAll();
                cRoofDrain.InitAll();
                cStateUSA.InitAll();
          
                // Walks every registered object through its weak reference and skips entries whose
                // target has been collected. Any live object that already holds a positive iPK at
                // this point is logged with its info.
                System.Collections.IEnumerable		zcAllObj = AObj.oAllObj;
                foreach ( WeakReference	zWeak in zcAllObj  )
                {
                
                    AObj	 wObj =(AObj	) zWeak.Target;
                    if ( wObj != null && wObj.iPK > 0)
                    {
                        g.AddError ( "wObj.iPK > 0...:" + wObj.GetInfo());
                    }
                
                }

                // Validation here uses eRaiseError, and anything thrown ends up in the catch below
                // as a logged error.
                CheckAll ( EErrRule.eRaiseError );
            }
            catch(Exception zo ) 
            {
                g.AddError ( "Fail to init Library..." , zo );
            }


        }


        /// <summary>
        /// Runs CheckChildrenAll on each library root in turn with the caller's rule. InitAll,
        /// LoadFromDB and UpdateDB all call it as their last step.
        /// </summary>
        public static void CheckAll( EErrRule zeErrRule )
        {
            cWaterDensity.oRoot . CheckChildrenAll ( zeErrRule );
            cWaterViscosity.oRoot . CheckChildrenAll ( zeErrRule );
            cNominalSize .oRoot . CheckChildrenAll ( zeErrRule );
            cNominalAngle .oRoot . CheckChildrenAll ( zeErrRule );
            cMaterial .oRoot . CheckChildrenAll ( zeErrRule );
            cCulture.oRoot . CheckChildrenAll ( zeErrRule );
            cZipCode .oRoot . CheckChildrenAll ( zeErrRule );
            cStateUSA .oRoot . CheckChildrenAll ( zeErrRule );
            cPipe.oRoot . CheckChildrenAll ( zeErrRule );
            cReducer.oRoot . CheckChildrenAll ( zeErrRule );
            cElbow.oRoot . CheckChildrenAll ( zeErrRule );
            cJunction.oRoot . CheckChildrenAll ( zeErrRule );
            cRoofDrain.oRoot . CheckChildrenAll ( zeErrRule );
            cStateUSA .oRoot . CheckChildrenAll ( zeErrRule );

        }
        /// <summary>
        /// Fills each library root from the given database with the caller's rule, then validates
        /// all roots. Cultures and nominal sizes load before materials and fittings, and states
        /// before zip codes; place any new table consistently with this sequence.
        /// </summary>
        public static void LoadFromDB( SqlDb zSqlDb , EErrRule zeErrRule  )
        {
            cWaterDensity.oRoot . FromDB ( zSqlDb , zeErrRule );
            cWaterViscosity.oRoot . FromDB ( zSqlDb , zeErrRule );
            cCulture.oRoot.FromDB ( zSqlDb , zeErrRule );
            cNominalSize .oRoot . FromDB ( zSqlDb , zeErrRule );
            cNominalAngle.oRoot . FromDB ( zSqlDb , zeErrRule );
            cMaterial .oRoot . FromDB ( zSqlDb , zeErrRule );
            cStateUSA .oRoot . FromDB ( zSqlDb , zeErrRule );
            cZipCode .oRoot . FromDB ( zSqlDb , zeErrRule );
            cPipe.oRoot . FromDB ( zSqlDb , zeErrRule );
            cReducer.oRoot . FromDB ( zSqlDb , zeErrRule );
            cRoofDrain.oRoot . FromDB ( zSqlDb , zeErrRule );
            cJunction.oRoot . FromDB ( zSqlDb , zeErrRule );
            cElbow.oRoot . FromDB ( zSqlDb , zeErrRule );
            CheckAll ( zeErrRule );
        }

        //========================================================
		//===Update Table and DB======================
        public static void UpdateDB( SqlDb zSqlDb , EErrRule zeErrRule  )
        {
            // Writes each library root back with the caller's rule, in an order that differs from
            // LoadFromDB.
            cWaterDensity.oRoot .  ToDB ( zSqlDb , zeErrRule  );
            cWaterViscosity.oRoot .ToDB ( zSqlDb , zeErrRule  );
            cCulture.oRoot .        ToDB ( zSqlDb , zeErrRule  );
            cZipCode.oRoot .        ToDB ( zSqlDb , zeErrRule  );
        
            cNominalSize.oRoot .    ToDB ( zSqlDb , zeErrRule  );
            cNominalAngle.oRoot .   ToDB ( zSqlDb , zeErrRule  );
            cStateUSA.oRoot .       ToDB ( zSqlDb , zeErrRule  );
            cMaterial.oRoot .       ToDB ( zSqlDb , zeErrRule  );
            cPipe.oRoot .           ToDB ( zSqlDb , zeErrRule  );
            cReducer.oRoot .        ToDB ( zSqlDb , zeErrRule  );
            cRoofDrain.oRoot .      ToDB ( zSqlDb , zeErrRule  );
            cJunction.oRoot .       ToDB ( zSqlDb , zeErrRule  );
            cElbow.oRoot .          ToDB ( zSqlDb , zeErrRule  );
            
            // Once every table is written, bIsPersistInDB is cleared on each zip code in the
            // root's collection.
            foreach( cZipCode zo in cZipCode.oRoot)
                zo.bIsPersistInDB = false;

            // The library is validated again after the write.
            CheckAll ( zeErrRule );
        }

        // ---------------------------------------------------------------

        private cLibrary ( ) : base ( "Library" , EDBPersistance.eFalse)
        {
        }



	}
}
