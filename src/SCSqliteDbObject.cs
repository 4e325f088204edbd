using UnityEngine;

/// <summary>
/// SCS qlite db object.
/// </summary>
public abstract class SCSqliteDbObject : ELSqliteDbObject {
}
