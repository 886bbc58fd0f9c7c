/*
 * Wraps database access behind one object that works in either SQL Server client mode or OLE DB
 * mode, chosen by the ESql value given to the constructor or set later. Public entry points such
 * as ExecNonQuery, ExeSqlDbDataTable and TestConnection switch on that mode and forward to a
 * provider-specific twin. The executors share one cached connection per provider: if it is null,
 * they open it through Connect; after any failure, they drop it through Disconnect, so the next
 * call reconnects. Outcomes are reported through calls on g, and through return values of -1 or
 * null, rather than by throwing. A few standalone methods open their own short-lived connections
 * and never touch the cached ones.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Sys.SQL
{
	/// <summary>
	/// Dev Console Specific implementation of a SqlDb
	/// </summary>
	public class SqlDb
	{		
		//Constants	
		public const string sCONN_LIST_DISPL_NAME = "Connections";
		public const string sID = "SqlDb";

		// handle all data-access objects
		#region Data-access handlers ...
		private ESql			m_eSql;
		#endregion
        #region Internal Data Members ...
        /// <summary>
        /// Server, database, user and password are held only through properties; every connection
        /// here is built from m_sConnectString, and m_sDatabaseName appears only in connect error
        /// messages.
        /// </summary>
        private string m_sServerName	 = "";
        private string m_sDatabaseName	 = "";
        private string m_sUserID		 = "";
        private string m_sPassword		 = "";
		private string m_sConnectString = "";
		private bool m_bTestConnectionOnLoad = true;
		/// <summary>
		/// Starts true before any attempt; each connect or test attempt overwrites it with that
		/// attempt's result.
		/// </summary>
		private bool m_bConnectionSuccess = true;
        #endregion
		#region DB connect objects
		/// <summary>
		/// Only one of these two fields is used, according to m_eSql; a non-null value is what
		/// bIsConnected treats as connected.
		/// </summary>
		private SqlConnection		m_oConn			= null;
		private System.Data.OleDb.OleDbConnection m_oConn_OleDb = null;
		#endregion

        //Constructor Destructor
        //-----------------------------------------------------------------------------
        public SqlDb (ESql zSql,string zsConnString)
        {
            // No connection is opened here; the first executor call opens it lazily through
            // Connect.
            m_eSql = zSql;
            m_sConnectString = zsConnString;
        }
        //Constructor Destructor
        #region Public Properties
        public ESql eSql
        {
            get { return m_eSql; }
            set { m_eSql = value; }
        }
        public string sServerName
        {
            get { return m_sServerName; }
            set { m_sServerName = value; }
        }
        public string sDatabaseName
        {
            get { return m_sDatabaseName; }
            set { m_sDatabaseName = value; }
        }
        public string sUserID
        {
            get { return m_sUserID; }
            set { m_sUserID = value; }
        }
        public string sPassword
        {
            get { return m_sPassword; }
            set { m_sPassword = value; }
        }
        public string sConnectString
        {
            get { return m_sConnectString; }
            set { m_sConnectString = value; }
        }
        public bool bTestConnectionOnLoad
        {
            get { return m_bTestConnectionOnLoad; }
            set { m_bTestConnectionOnLoad = value; }
        }
        public bool bConnectionSuccess
        {
            get { return m_bConnectionSuccess; }
            set { m_bConnectionSuccess = value; }
        }
        public bool bIsConnected
        {
            // Only checks that the cached connection for the current mode is non-null, not its
            // live state; Connect and Disconnect null the field on failure or close, which keeps
            // this test meaningful between calls.
            get
            {
                switch (m_eSql)
                {
                    case ESql.eOleDb:
                        return (m_oConn_OleDb != null);
                    case ESql.eSql:
                        return (m_oConn != null);
                    default:
                        return false;
                }
            }
        }
        #endregion

        #region AdoDb specific methods... xxxxxxxxxxxxx

        // Returns the OleDbDataReader object created by executing zsSQL
        // on a new connection built from zsConnString
        public System.Data.OleDb.OleDbDataReader ExecOleDbDataReader (
            string zsConnString,
            string zsSQL) 
        {
            // Create connection object, initialized with zsConnString
            System.Data.OleDb.OleDbConnection zoConn = new
                System.Data.OleDb.OleDbConnection(zsConnString);

            // Create command object, initialized with zsSQL
            System.Data.OleDb.OleDbCommand myCommand = new
                System.Data.OleDb.OleDbCommand(zsSQL, zoConn);

            // Open the connection and execute the Command
            zoConn.Open();
            // With CloseConnection, closing the returned reader also closes its private
            // connection, so the caller owns the reader and must close it to release that
            // connection.
            System.Data.OleDb.OleDbDataReader oDataReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection );

            // Return the DataReader 
            return oDataReader;
        }


        public void ReadMyData(string myConnString) {

            // Builds its own connection from the argument and prints each row as the first column
            // read as an Int32 and the second read as a string, so the query's column types must
            // match those getters.
            string mySelectQuery = "SELECT OrderID, CustomerID FROM Orders";
            System.Data.OleDb.OleDbConnection myConnection = new
                System.Data.OleDb.OleDbConnection(myConnString);
            
            System.Data.OleDb.OleDbCommand myCommand = new
                System.Data.OleDb.OleDbCommand(mySelectQuery, myConnection);
            myConnection.Open();
            
            System.Data.OleDb.OleDbDataReader myReader;
            myReader = myCommand.ExecuteReader();
            try {
                while (myReader.Read()) {

                    Console.WriteLine((myReader.GetInt32(0) + ", " + myReader.GetString(1)));
                }
            }
            finally {
                // Closes the reader before the connection it reads from.
                myReader.Close();
                myConnection.Close();
            }
        }    // ReadMyData


        public void InsertRow(string myConnectionString) {

            // An empty string is replaced by a built-in string that uses integrated Windows
            // security against the local server; null is not replaced.
            if(myConnectionString == "") {
                myConnectionString =
                    "Provider=SQLOLEDB;Data Source=localhost;"+
                    "Initial Catalog=Northwind;Integrated Security=SSPI;";
            }

            System.Data.OleDb.OleDbConnection myConnection =new
                System.Data.OleDb.OleDbConnection(myConnectionString);

            string insertString = "INSERT INTO Customers (CustomerID, CompanyName) "+
                "Values('NWIND', 'Northwind Traders')";
            
            System.Data.OleDb.OleDbCommand myCommand = new
                System.Data.OleDb.OleDbCommand(insertString);
                
            // The command is created without a connection and has one attached here, which is why
            // the finally closes it through myCommand.Connection.
            myCommand.Connection = myConnection;
            myConnection.Open();
            try
            {
                myCommand.ExecuteNonQuery();
            }
            finally
            {
                myCommand.Connection.Close();
            }
        } 
#endregion


#region Initialize - Connect - Disconnect  xxxxxxxxxxxxx
        // Get SqlDb Ready for Use //
        //**********************************************************

        // Initialize -
        //The Test Connect is performed ONLY IF 'm_bTestConnectionOnLoad'
        // is true; the property m_bConnectionSuccess is set to
        // value indicating the result on the Test Connect.
        private void Initialize()
        {
            // Skipped when the connect string is empty. TestConnection uses a separate throwaway
            // connection, so this sets m_bConnectionSuccess but opens no cached connection.
            if (m_bTestConnectionOnLoad && (m_sConnectString.Length > 0))
            {
				System.Exception oE;

                TestConnection(m_sConnectString, out oE);
            }
        }

        // Open up a connection to the DataBase 
		private bool Connect()
		{
			// An unrecognized mode connects nothing and returns false, so callers report "Unable
			// to connect".
			switch (m_eSql)
			{
				case ESql.eSql:
					return xConnectSql();
				case ESql.eOleDb:
					return xConnectOleDb();
				default:
					return false;
			}
		}

		// Open up a connection to the DataBase 
		private bool xConnectSql()
		{
			bool bResult = false;

			try
			{
				// An empty connect string fails before any connection object is created; this
				// early return is still inside the try, so the finally nulls m_oConn.
				if (m_sConnectString.Length == 0)
				{
					g.RaiseError("Failed to connect to SQL Server database '" + m_sDatabaseName + "'\r\nMissing connection information");
					return false;
				}

				// Callers reach this only when bIsConnected is false, so the field is normally
				// null and a fresh connection is built here.
				if (m_oConn == null)
					m_oConn = new SqlConnection(m_sConnectString);
				
				// established the connection to the database //
				m_oConn.Open();                   
				bResult = true;
			}
			catch (Exception e)
			{
				g.RaiseError("Failed to connect to SQL Server database '" + m_sDatabaseName + "'", e);
			}
			finally
			{
				// Nulling the field on any failure keeps bIsConnected false, so the next executor
				// call retries the connection instead of using a half-opened one.
				if (bResult == false)
					m_oConn = null;
			}

            try
            {
                m_bConnectionSuccess = bResult;	// can't throw
            }
            catch (Exception e)
            {
                g.RaiseError("Error in Connect:\n" +
                    "\tReason:" + e.Message);
            }

			return bResult;
		}
		private bool xConnectOleDb()
		{
			bool bResult = false;

			try
			{
				// Same flow as xConnectSql, applied to the OLE DB field; the message text is
				// shared with the SQL Server path.
				if (m_sConnectString.Length == 0)
				{
					g.RaiseError("Failed to connect to SQL Server database '" + m_sDatabaseName + "'\r\nMissing connection information");
					return false;
				}

				if (m_oConn_OleDb == null)
					m_oConn_OleDb = new System.Data.OleDb.OleDbConnection(m_sConnectString);
				
				// established the connection to the database //
				m_oConn_OleDb.Open();                   
				bResult = true;
			}
			catch (Exception e)
			{
				g.RaiseError("Failed to connect to SQL Server database '" + m_sDatabaseName + "'", e);
			}
			finally
			{
				if (bResult == false)
					m_oConn_OleDb = null;
			}

            try
            {
                m_bConnectionSuccess = bResult;	// can't throw
            }
            catch (Exception e)
            {
                g.RaiseError("Error in Connect:\n" +
                    "\tReason:" + e.Message);
            }

			return bResult;
		}

		// close the connection to the database //
		public void Disconnect()
		{
			// An unrecognized mode closes nothing.
			switch(m_eSql)
			{
				case ESql.eSql:
					xDisconnectSql();
					break;
				case ESql.eOleDb:
					xDisconnectOleDb();
					break;
			}

		}

		// close the connection to the database //
		public void xDisconnectSql()
		{   
			try
			{
				// The close is skipped when no connection is cached; either way, the finally
				// clears the field, even if Close throws.
				if (m_oConn != null)
					m_oConn.Close();
			}
			catch (System.Exception e)
			{
				g.RaiseError("Error in Disconnect:\n" +
					"\tReason:" + e.Message);
			}
			finally
			{
				// Clearing here forces the next executor call to build and open a new connection.
				m_oConn = null;
			} 
		}
		public void xDisconnectOleDb()
		{   
			try
			{
				if (m_oConn_OleDb != null)
					m_oConn_OleDb.Close();
			}
			catch (System.Exception e)
			{
				g.RaiseError("Error in Disconnect:\n" +
					"\tReason:" + e.Message);
			}
			finally
			{
				// Clears the OLE DB field for the same reason, so bIsConnected turns false after
				// every disconnect.
				m_oConn_OleDb = null;
			} 
		}


		// Test our ability to connect
        public bool TestConnection(string zsConnectString, out Exception zoE)
        {
			// Ensures the out parameter has a value even when the mode matches neither case and
			// false is returned.
			zoE = null;
			switch(m_eSql)
			{
				case ESql.eSql:
					return xTestConnection_SqlDb(zsConnectString, out zoE);
				case ESql.eOleDb:
					return xTestConnection_OleDb(zsConnectString, out zoE);
			}
			return false;
        } // TestConnection

		// Test our ability to connect
        public bool xTestConnection_SqlDb(string zsConnectString, out Exception zoE)
        {
            bool bResult = false;
			zoE = null;

            try
            {
                // A throwaway connection, separate from m_oConn, so testing never disturbs the
                // cached connection.
                SqlConnection oConn = new SqlConnection(zsConnectString);
                oConn.Open();
                // Success is recorded before the close; if Close then throws, the method still
                // returns true, but zoE holds that exception.
                bResult = true;

                try
                {
                    oConn.Close();
                }
                catch (Exception e)
                {
                    g.AddError("SQL Server test connection succeeded, but failed to close the connection:\n" +
                        "\tReason:" + e.Message);
					zoE = e;
                }
            }
            catch (Exception e)
            {
                // A failed test goes to g.AddError here, while the OLE DB twin uses g.RaiseError
                // for the same case.
                g.AddError("SQL Server test connection failed:\n", e);
					zoE = e;
			}

            // Set in every outcome, so the flag reflects the latest test even when a cached
            // connection is still open.
            m_bConnectionSuccess = bResult;
            return bResult;
        } // TestConnection
		public bool xTestConnection_OleDb(string zsConnectString, out Exception zoE)
        {
            bool bResult = false;
			zoE = null;

            try
            {
				// Same open-then-close test as the SQL Server version, using an OLE DB connection.
				System.Data.OleDb.OleDbConnection oConn = new System.Data.OleDb.OleDbConnection(zsConnectString);
                oConn.Open();
                bResult = true;

                try
                {
                    oConn.Close();
                }
                catch (Exception e)
                {
                    g.RaiseError("test connection succeeded, but failed to close the connection:\n" +
                        "\r\n\tReason:" + e.Message);
					zoE = e;
                }
            }
            catch (Exception e)
            {
                g.RaiseError("Test connection failed:\n", e);
					zoE = e;
			}

            m_bConnectionSuccess = bResult;
            return bResult;
        } // TestConnection

# endregion
#region SQL Statement Executors xxxxxxxxxxxxx
        public int ExecNonQuery(string zsSQLStmt , bool zbNeedRaiseError)
        {
			// Returns 0 for an unrecognized mode, and otherwise whatever the provider method
			// returns; -1 marks a failure reported through g.
			switch (m_eSql)
			{
				case ESql.eSql:
					return xExecNonQuery_SqlDb	(zsSQLStmt, zbNeedRaiseError);
				case ESql.eOleDb:
					return xExecNonQuery_OleDb	(zsSQLStmt, zbNeedRaiseError);
			}
			return 0;
        }

        public int xExecNonQuery_SqlDb(string zsSQLStmt , bool zbNeedRaiseError)
        {
            SqlCommand oCmd = null;
			
            try
            {
                // Reuses the cached connection when one exists; otherwise it tries to open one.
                // The connect failure goes to g.RaiseError whatever zbNeedRaiseError says.
                if (!bIsConnected && !Connect())
                {
                    g.RaiseError("Failed to execute SQL statement + {" + zsSQLStmt + "}:\n\tReason:  Unable to connect to database");
                    return -1;
                }

                oCmd = new SqlCommand(zsSQLStmt, m_oConn);
                // Returns the provider's affected-row count from ExecuteNonQuery.
                return oCmd.ExecuteNonQuery();
            }
            catch (System.Exception e)
            {
                // Cleanup steps are each wrapped separately, so a failing Cancel cannot stop the
                // Disconnect, and neither can hide the original exception e.
                try
                {
                    if (oCmd != null) 
                       oCmd.Cancel();
                }
                catch
                {
                    // do nothing
                }
                try
                {
                    // Dropping the cached connection after any failure means the next statement
                    // runs on a newly opened connection.
                    Disconnect();  // close database, no error reporting
                }
                catch
                {	// do nothing
                }
				// zbNeedRaiseError only chooses between g.RaiseError and g.AddError for execution
				// failures; the method returns -1 in both cases.
				if (zbNeedRaiseError)
				{
					g.RaiseError("Failed to execute SQL statement {" + zsSQLStmt + "}", e);
				}
				else
				{
					g.AddError("Failed to execute SQL statement {" + zsSQLStmt + "}", e);
				}
				return -1;
            }
        }

        public int xExecNonQuery_OleDb(string zsSQLStmt , bool zbNeedRaiseError)
        {
            System.Data.OleDb.OleDbCommand oCmd = null;
			
            try
            {
                // Same flow as xExecNonQuery_SqlDb, but using the cached OLE DB connection.
                if (!bIsConnected && !Connect())
                {
                    g.RaiseError("Failed to execute SQL statement + {" + zsSQLStmt + "}:\n\tReason:  Unable to connect to database");
                    return -1;
                }

                oCmd = new System.Data.OleDb.OleDbCommand(zsSQLStmt, m_oConn_OleDb);
                return oCmd.ExecuteNonQuery();
            }
            catch (System.Exception e)
            {
                try
                {
                    if (oCmd != null) 
                       oCmd.Cancel();
                }
                catch
                {
                    // do nothing
                }
                try
                {
                    Disconnect();  // close database, no error reporting
                }
                catch
                {	// do nothing
                }
				if (zbNeedRaiseError)
				{
					g.RaiseError("Failed to execute SQL statement {" + zsSQLStmt + "}", e);
				}
				else
				{
					g.AddError("Failed to execute SQL statement {" + zsSQLStmt + "}", e);
				}
				return -1;
            }
        }

		//Returns a Datatable
		//This Function call xexe_DataTable 
		//Which will return a Datatable based on the database type.
		public DataTable ExeSqlDbDataTable(string zsSQLStmt , bool zbNeedRaiseError)
		{
			DataTable oDataTable = null;
			// oDataTable stays null for an unrecognized mode; the provider methods also return
			// null on any failure.
			switch(m_eSql)
			{
				case ESql.eSql:
					oDataTable = xExe_SqlDb_DataTable(zsSQLStmt, zbNeedRaiseError);
					break;
				case ESql.eOleDb:
					oDataTable = xExe_OleDb_DataTable(zsSQLStmt, zbNeedRaiseError);
					break;
			}
			return oDataTable;
		}
		//1. Creating a DataAdapter Object
		//2. Create Datatable Object to Obtain the SQLDataAdapter.Fill Method 
		//   Output Value which is a DataTable
		//3. Dispose of the SQLDataAdapter Object.
		//4. Return the Datatable Object
		private DataTable xExe_SqlDb_DataTable(string zsSQLStmt , bool zbNeedRaiseError)
		{
			try
			{
				if (!bIsConnected && !Connect())
				{
					g.RaiseError("Failed to execute SQL statement + '" + zsSQLStmt + "':\n\tReason:  Unable to connect to database");
					return null;
				}
				
				// The connection is already open, so Fill leaves it open afterward, and the cached
				// connection stays ready for the next call.
				SqlDataAdapter myDataAdapter = new SqlDataAdapter(zsSQLStmt, m_oConn);
				DataTable myDataTable = new DataTable();
			
				myDataAdapter.Fill(myDataTable);
				// Dispose is skipped if Fill throws, because control jumps straight to the catch.
				myDataAdapter.Dispose();
				return myDataTable;
			}
			catch (System.Exception e)
			{
				// Any failure, including one from Fill, drops the cached connection so the next
				// call reconnects.
				try
				{
					Disconnect();  // close database, no error reporting
				}
				catch
				{	// do nothing
				}
				if (zbNeedRaiseError)
				{
					g.RaiseError("Failed to execute SQL statement '" + zsSQLStmt + "'", e);
				}
				else
				{
					g.AddError("Failed to execute SQL statement '" + zsSQLStmt + "'", e);
				}
			}
			return null;
		}

		private DataTable xExe_OleDb_DataTable(string zsSQLStmt , bool zbNeedRaiseError)
		{
			try
			{
				// Same lazy connect as the SQL Server table reader, applied to the OLE DB
				// connection.
				if (!bIsConnected && !Connect())
				{
					g.RaiseError("Failed to execute SQL statement + '" + zsSQLStmt + "':\n\tReason:  Unable to connect to database");
					return null;
				}

				// Filled over the cached open OLE DB connection, which remains open after Fill
				// returns.
				System.Data.OleDb.OleDbDataAdapter myDataAdapter = new System.Data.OleDb.OleDbDataAdapter(zsSQLStmt, m_oConn_OleDb);
				DataTable myDataTable = new DataTable();
			
				myDataAdapter.Fill(myDataTable);
				myDataAdapter.Dispose();
				return myDataTable;
			}
			catch (System.Exception e)
			{
				try
				{
					Disconnect();  // close database, no error reporting
				}
				catch
				{	// do nothing
				}
				if (zbNeedRaiseError)
				{
					g.RaiseError("Failed to execute SQL statement '" + zsSQLStmt + "'", e);
				}
				else
				{
					g.AddError("Failed to execute SQL statement '" + zsSQLStmt + "'", e);
				}
			}
			return null;
		}

		// Executing without Transaction

		// returns DataReader after executing zsSQLStmt
		#region returns a datareader

		public SqlDataReader ExeSqlDbReader(string zsSQLStmt)
		{
			// Only the SQL Server connection is used; there is no mode switch, so in OLE DB mode
			// m_oConn is what gets opened and read.
			return xExeSqlDbReader(zsSQLStmt);
		}


		private SqlDataReader xExeSqlDbReader(string zsSQLStmt)
		{
			try
			{
				if (!bIsConnected && !Connect())
				{
					g.RaiseError("Failed to execute SQL statement + '" + zsSQLStmt + "':\n\tReason:  Unable to connect to database");
					return null;
				}

				// The reader holds the shared m_oConn, so the caller must close it before running
				// another command on that connection, unless the connect string enables multiple
				// active result sets.
				SqlCommand myCommand = new SqlCommand(zsSQLStmt,  m_oConn);

				// SequentialAccess means the caller must read columns in ordinal order and cannot
				// go back to an earlier column in the same row.
				return myCommand.ExecuteReader(CommandBehavior.SequentialAccess);
			}
			catch (System.Exception e)
			{
				try
				{
					Disconnect();
				}
				catch
				{	// do nothing
				}
				// Failures here always go to g.RaiseError; there is no zbNeedRaiseError switch,
				// and null is returned after the cached connection is dropped.
				g.RaiseError("Failed to execute SQL statement '" + zsSQLStmt + "'", e);
			}

			return null;
		}
		#endregion
		#endregion
	}
}
