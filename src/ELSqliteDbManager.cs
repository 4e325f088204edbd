/*
 * Wraps one SQLite connection, opened through Mono.Data.Sqlite, and runs SQL text on it while
 * recording the outcome of the latest operation in a shared status field. Callers get an instance
 * from getNewInstance, which opens the connection in the constructor and returns null with the
 * status set when the connection is not open. Non-query statements go through executeQuery and
 * reads go through the raw execSelectQuery. The generic execSelectQuery<T> and GetAllNames<T> walk
 * the returned rows and hand each one to a new T by reflection. Each executing method overwrites
 * sqliteStatus_, so a caller must read the status right after the call whose result it needs.
 */
using Mono.Data.Sqlite;
using System;
using System.Data;

/// <summary>
/// Result codes for manager operations; None is 0, Ok is 1, and the later members take 2 through 9
/// in the order listed.
/// </summary>
public enum kELSqliteDbstatusCode
{ 
	kELSqliteDbstatusCodeNone = 0,
	kELSqliteDbstatusCodeOk = 1,
	kELSqliteDbstatusCodeUnknownError,
	kELSqliteDbstatusCodeDbNotFound,
	kELSqliteDbstatusCodeOpenDbFail,
	kELSqliteDbstatusCodeEmptyQueryString,
	kELSqliteDbstatusCodeNotSelectQuery,
	kELSqliteDbstatusCodePopulateException,
	/// <summary>
	/// Set when SQLite itself raised an exception; the exception message is then stored in
	/// statusDescription_.
	/// </summary>
	kELSqliteDbstatusCodeErrorMsgBySqlite,
	/// <summary>
	/// Checked in the catch blocks of execSelectQuery&lt;T&gt; and GetAllNames&lt;T&gt;, where it
	/// is the only code kept as is; every other failure there becomes PopulateException.
	/// </summary>
	kELSqliteDbstatusCodeInvalidData
}

/// <summary>
/// Pairs a status code with a text description; as a struct it is copied by value between the
/// manager and its callers.
/// </summary>
public struct ELSqliteStatus {
	
	public kELSqliteDbstatusCode statusCode;
	
	public string statusDescription_;
	
	/// <summary>
	/// Starts every new status at None with an empty description.
	/// </summary>
	public ELSqliteStatus(kELSqliteDbstatusCode dbSatusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeNone) {
		statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeNone;
		statusDescription_ = "";
	}
	
	/// <summary>
	/// Maps the code to fixed text, stores that text in statusDescription_ and returns it. For
	/// ErrorMsgBySqlite it keeps the existing description, which the manager fills with the SQLite
	/// exception message. None falls through to the default text.
	/// </summary>
	private string getStatusDescriptoin() { 
		
		switch(statusCode) { 
			
		case kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk:
			statusDescription_ = "ELSqlite Status: OK";
			
			break;
		case kELSqliteDbstatusCode.kELSqliteDbstatusCodeUnknownError:
			statusDescription_ = "ELSqlite Status: Unknown Error occured";
			
			break;
		case kELSqliteDbstatusCode.kELSqliteDbstatusCodeDbNotFound:
			statusDescription_ = "ELSqlite Status: Database file not found";
			
			break;
		case kELSqliteDbstatusCode.kELSqliteDbstatusCodeOpenDbFail:
			statusDescription_ = "ELSqlite Status: Database file can not be open";
			
			break;
		case kELSqliteDbstatusCode.kELSqliteDbstatusCodeEmptyQueryString:
			statusDescription_ = "ELSqlite Status: Empty query string";
			
			break;
		case kELSqliteDbstatusCode.kELSqliteDbstatusCodeNotSelectQuery:
			statusDescription_ = "ELSqlite Status: Not A Select Query";
			
			break;
		case kELSqliteDbstatusCode.kELSqliteDbstatusCodePopulateException:
			statusDescription_ = "ELSqlite Status: Populating Failed";
			
			break;
		case kELSqliteDbstatusCode.kELSqliteDbstatusCodeErrorMsgBySqlite:
			
			break;
		default:
			statusDescription_ = "ELSqlite Status: Undefined status code";
			
			break; 
		}
		return statusDescription_;
	}
}

/**************************** Define ELSqliteDbManager Methods **************************************/
public class ELSqliteDbManager : ELObject 
{
	/// <summary>
	/// Connection created and opened in the constructor; every command in this class is created
	/// from it.
	/// </summary>
	private IDbConnection sqliteDB_; 
	
	private string dbFilePath_;  
	
	/// <summary>
	/// Outcome of the most recent operation; each query method overwrites statusCode, and SQLite
	/// failures also overwrite statusDescription_.
	/// </summary>
	private ELSqliteStatus sqliteStatus_;	
	
	/// <summary>
	/// Set to true by transactionStart and back to false by transactionEnd.
	/// </summary>
	private bool isTransaction;
	
	/// <summary>
	/// Private, so instances come from getNewInstance; the connection is opened here, before any
	/// query can run.
	/// </summary>
	private ELSqliteDbManager(string pDbpath, int pSqliteOpenFlags) {
		
		sqliteDB_ = null; 
		isTransaction = false;
		dbFilePath_ = pDbpath; 

		initDBConection(pSqliteOpenFlags);
	} 
	
	private void initDBConection(int pSqliteOpenFlags) {
		// With dbFilePath_ "game.db" the connection string is "URI=file:game.db".
		string strDbConectionString = "URI=file:" + dbFilePath_;
		sqliteDB_ = new SqliteConnection(strDbConectionString);  
		// Open has no try block around it, so an exception thrown by Open leaves the constructor
		// and getNewInstance.
		sqliteDB_.Open();
 
		// A connection that returns from Open without reaching the Open state is recorded as
		// OpenDbFail.
		if( sqliteDB_.State != System.Data.ConnectionState.Open ) {
			sqliteStatus_.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeOpenDbFail;
			return;
		}
		sqliteStatus_.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk;
	}
	
	/// <summary>
	/// Builds a manager on the given path and returns it only when its status is Ok, otherwise
	/// null.
	/// </summary>
	private ELSqliteDbManager createAndOpenDbConnection(string pDbFilePath, ELSqliteStatus pSqliteStatus) {  
		ELSqliteDbManager dbObj = new ELSqliteDbManager(pDbFilePath, 6);
		
		SC.Log ("DB Path : " + pDbFilePath);	
		
		pSqliteStatus = dbObj.sqliteStatus_;
		
		if(pSqliteStatus.statusCode == kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk) {
			return dbObj;
		}
		
		return null;
	} 
	
	/// <summary>
	/// Opens the database, copies the new instance's status into pSqliteStatus and returns the
	/// instance only when that status is Ok. On a null result the caller can read OpenDbFail from
	/// the ref argument.
	/// </summary>
	public static ELSqliteDbManager getNewInstance (string pDbFilePath, int pSqliteOpenFlags, ref ELSqliteStatus pSqliteStatus) 
	{ 
		SC.Log ("ELSqliteDbManager:getNewInstance");
		ELSqliteDbManager dbObj = new ELSqliteDbManager(pDbFilePath, pSqliteOpenFlags); 
		
		SC.Log ("DB Path : " + pDbFilePath);
		pSqliteStatus = dbObj.sqliteStatus_;
		
		if(pSqliteStatus.statusCode == kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk) {
			return dbObj;
		}
		return null;
	}
	
	private bool doesTableExists(string pTableName, ELSqliteStatus pSqliteStatus) {
		bool tableExist = false;
		// Doubles single quotes so the name stays inside the SQL string literal, e.g. o'k becomes
		// o''k; a null name searches for an empty name.
		string safeTableName = (pTableName ?? "").Replace("'", "''");
		string selectQuery = "SELECT name FROM sqlite_master WHERE type='table' AND name='" + safeTableName + "'";
		
		SC.LogQuery (selectQuery);
		
		IDataReader dataReader = execSelectQuery(selectQuery);
		
		// At least one row from sqlite_master means a table with that exact name exists.
		if(dataReader.Read()) {
			tableExist = true;
		}
		
		pSqliteStatus = sqliteStatus_;
		return tableExist;
	}
	
	/// <summary>
	/// Runs pQuery only to see whether SQLite accepts it; the result is true exactly when the
	/// status is Ok afterwards.
	/// </summary>
	private bool isSchemaValid(string pQuery, ELSqliteStatus pSqliteStatus) {
		execSelectQuery(pQuery);
		
		pSqliteStatus = sqliteStatus_;
		
		if(sqliteStatus_.statusCode == kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk) {
			return true;
		}
		
		return false;
	} 
	
	public void executeQuery(string pQuery) {  
		
		// Only null is rejected before touching the database; any other text is sent to SQLite.
		if(pQuery == null) {
			sqliteStatus_.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeEmptyQueryString;
			return;
		} 
		try { 
			IDbCommand dbCmd = sqliteDB_.CreateCommand();  
			
			dbCmd.CommandText = pQuery;  
			
			dbCmd.ExecuteNonQuery();
			sqliteStatus_.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk;
		}catch (Exception e) {
			sqliteStatus_.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeErrorMsgBySqlite;
			sqliteStatus_.statusDescription_ = e.Message;
			SC.Log (e.Message);
		}
	}
	
	/// <summary>
	/// True exactly when executeQuery leaves the status Ok; the create and update wrappers below
	/// follow the same pattern.
	/// </summary>
	private bool executeInsertQuery(string pQuery, ELSqliteStatus pSqliteStatus) {
		executeQuery(pQuery);  
		pSqliteStatus = sqliteStatus_;
		if(pSqliteStatus.statusCode == kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk) {
			return true;
		}
		return false;
	}
		
	private bool executeCreateQuery(string pQuery, ELSqliteStatus pSqliteStatus) {
		executeQuery(pQuery); 
		pSqliteStatus = sqliteStatus_;
		if(pSqliteStatus.statusCode == kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk) {
			return true;
		}
		return false;
	}
	
	private bool executeUpdateQuery(string pQuery, ELSqliteStatus pSqliteStatus) {
		executeQuery(pQuery);   
		pSqliteStatus = sqliteStatus_;
		if(pSqliteStatus.statusCode == kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Unlike the insert, create and update wrappers, this one gives no return value.
	/// </summary>
	private void executeDeleteQuery(string pQuery, ELSqliteStatus pSqliteStatus) { 
		executeQuery(pQuery);   
		pSqliteStatus = sqliteStatus_;
	}
	
	/// <summary>
	/// Runs a SELECT and, for each row, creates a new T and calls its public method named populate
	/// by reflection. The call passes this manager, the reader positioned on that row, the status,
	/// parentObj and anEchoObj. T therefore needs a public parameterless constructor and a populate
	/// method taking those five arguments.
	/// </summary>
	public void execSelectQuery<T>(string pQuery, ELSqliteStatus pSqliteStatus, object parentObj = null, object anEchoObj = null) where T:class, new() {   
		
		IDataReader dataReader = null;
		SC.LogQuery (pQuery);
		try {
			
			dataReader = execSelectQuery(pQuery);
			
			// A failed query is turned into a SqliteException so the catch below maps it. For
			// example, a syntax error first sets ErrorMsgBySqlite in execSelectQuery and then ends
			// here as PopulateException.
			if(sqliteStatus_.statusCode != kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk) {
				pSqliteStatus = sqliteStatus_;
				throw new SqliteException("Global Exception ELSqliteDbManager");
				
			}
			if(dataReader == null) {
				pSqliteStatus = sqliteStatus_;
				return;
			}
			
			// The status copy is taken before the loop and handed to every populate call; the
			// check after the loop reads this same copy.
			pSqliteStatus = sqliteStatus_;
			while(dataReader.Read()) {
				
				T anObject = new T(); 
				anObject.GetType().InvokeMember("populate", System.Reflection.BindingFlags.InvokeMethod, null, anObject, new object[]{this, dataReader, pSqliteStatus, parentObj, anEchoObj});
				
			}
			if(pSqliteStatus.statusCode != kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk) {
				// last populate returned FALSE 
				throw new SqliteException("Global Exception ELSqliteDbManager");
			}
			
			sqliteStatus_.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk;
			
		}catch (SqliteException e) {  
			if(pSqliteStatus.statusCode == kELSqliteDbstatusCode.kELSqliteDbstatusCodeInvalidData) {
				sqliteStatus_.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeInvalidData;
			}
			else { 
				sqliteStatus_.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodePopulateException;
			}
			SC.Log ("Exception is  " + e.Message);
			return;
		} finally {
			// Closes the reader on every path, including the early return and the catch.
			if(dataReader != null) {
				dataReader.Close();
			}
		}
		
		pSqliteStatus = sqliteStatus_;
	}
	
	/// <summary>
	/// Returns an open reader that the caller must close. On a SqliteException the status becomes
	/// ErrorMsgBySqlite and null is returned; other exception types are not caught.
	/// </summary>
	public IDataReader execSelectQuery(string pQuery) {  
		
		IDataReader pReader = null;
		if(pQuery == null) {
			sqliteStatus_.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeEmptyQueryString;
			return null;
		} 
		try {
			IDbCommand dbCmd = sqliteDB_.CreateCommand();
			
			dbCmd.CommandText = pQuery;
			
			pReader = dbCmd.ExecuteReader();
			sqliteStatus_.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk;
			
		} catch (SqliteException e) { 
			sqliteStatus_.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeErrorMsgBySqlite;
			sqliteStatus_.statusDescription_ = e.Message;
			SC.Log (e.Message);
		}
		
		return pReader;
	}
	
	/// <summary>
	/// BEGIN, COMMIT and ROLLBACK run through executeQuery, so their success or failure lands in
	/// sqliteStatus_ like any other statement.
	/// </summary>
	private void transactionStart() {
		executeQuery("BEGIN");
		isTransaction = true;
	}
	
	private void transactionEnd() {
		executeQuery("COMMIT");
		isTransaction = false;
	}
	
	private void transactionRollback() {
		executeQuery("ROLLBACK");
	}	


	/// <summary>
	/// Same row loop as execSelectQuery&lt;T&gt;, but each new T receives the row through a public
	/// method named GetAllName instead of populate.
	/// </summary>
	public void GetAllNames<T>(string pQuery, ELSqliteStatus pSqliteStatus, object parentObj, object anEchoObj) where T:class, new() 
	{
		IDataReader dataReader = null;
		SC.LogQuery (pQuery);
		try {
			
			dataReader = execSelectQuery(pQuery);
			
			if(sqliteStatus_.statusCode != kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk) {
				pSqliteStatus = sqliteStatus_;
				throw new SqliteException("Global Exception ELSqliteDbManager");
				
			}
			if(dataReader == null) {
				pSqliteStatus = sqliteStatus_;
				return;
			}
			
			pSqliteStatus = sqliteStatus_;
			while(dataReader.Read()) {				
				T anObject = new T(); 
				anObject.GetType().InvokeMember("GetAllName", System.Reflection.BindingFlags.InvokeMethod, null, anObject, new object[]{this, dataReader, pSqliteStatus, parentObj, anEchoObj});
				
			}
			if(pSqliteStatus.statusCode != kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk) {
				// last populate returned FALSE 
				throw new SqliteException("Global Exception ELSqliteDbManager");
			}
			
			sqliteStatus_.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk;
			
		}catch (SqliteException e) {  
			if(pSqliteStatus.statusCode == kELSqliteDbstatusCode.kELSqliteDbstatusCodeInvalidData) {
				sqliteStatus_.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeInvalidData;
			}
			else { 
				sqliteStatus_.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodePopulateException;
			}
			SC.Log ("Exception is  " + e.Message);
			return;
		}
		
		pSqliteStatus = sqliteStatus_;
	}	

}
