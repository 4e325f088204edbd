/// <summary>
/// Walking object that only forwards to SCObject; the visitor id is passed in the base
/// constructor's key position.
/// </summary>
public class SCWalkModel : SCObject
{
	public SCWalkModel()
	{
	}

	public SCWalkModel(string clientId, string visitorId, GridPoint location, sc_kObjectType type) : base(clientId, location, visitorId, type)
	{
	}
}
