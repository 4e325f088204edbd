/// <summary>
/// Hands the connect map to game-state loading and returns that call's result.
/// </summary>
public class SCConnectObject : VGConnectObject {

    #region Interface

    public override bool populateCustomObj(ELMap aMap) {
		return SCGameState.sharedGameState (true).loadGameStateFromServer (aMap);
	}


	#endregion



}
