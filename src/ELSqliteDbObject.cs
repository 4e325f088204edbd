/*
 * Base for objects built from database rows: subclasses fill themselves from the current reader
 * row in populate and may run follow-up queries in processQuery. The static getters read one
 * column by index and return the given default whenever the read throws, so they themselves never
 * throw.
 */
using System;
using System.Data;

/// <summary>
/// EL sqlite db object.
/// </summary>
public abstract class ELSqliteDbObject : ELObject
{
	public abstract void populate (ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj);
	
	public abstract void processQuery (ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj);

	
	public static string getStringVal (IDataReader aRowResult, int anIndex, string defaultValue)
	{
		try {
			// A NULL column also gives the default.
			string value = (!aRowResult.IsDBNull (anIndex))  ? 	aRowResult.GetString (anIndex) : null;
			return ((value != null) ? value : defaultValue);
		} catch (Exception) {
		}
		return defaultValue;
	}

	public static int getIntVal (IDataReader aRowResult, int anIndex, int defaultValue)
	{
		try {
			return aRowResult.GetInt32 (anIndex);
		} catch (Exception) {
		}
		return defaultValue;
	}

	public static double getDoubleVal (IDataReader aRowResult, int anIndex, double defaultValue)
	{
		try {
			return aRowResult.GetDouble (anIndex);
		} catch (Exception) {
		}
		return defaultValue;
	}
}
