/// <summary>
/// Passes a non-null config map to the game constants, then reloads the daily-login and
/// custom-offer meta models; a null map does nothing.
/// </summary>
public class SCConfigObject : VGConfigObject {

	public override void populateCustomObj(ELMap aMap) {
		if (aMap != null) {
			SCGameConstants.sharedGameConstants (true).populateCustomObj (aMap);
			SCGameState.sharedGameState (true).getDailyLoginManager ().loadMetaModelFromServerJson ();
			SCGameState.sharedGameState (true).getCustomOfferManager ().loadMetaModelFromServerJson ();
		}		
	}

}
