/*
 * Base parser for a server connect map: populate rejects null, stores the invite code with a
 * fallback string, then defers to the overridable populateCustomObj, which accepts by default.
 */
using UnityEngine;

public class VGConnectObject : ELObject {

    #region Interface

	public bool populate(ELMap aMap) {
		if (aMap == null) {
			return false;
		} else {
			inviteCode_ = aMap.getStringValueForKey (VGConstants.VG_KEY_USER_INVITE_CODE, "no_code_from_servrer");
			ELMap scoresMap = (ELMap)aMap.getValueForKey (VGConstants.VG_KEY_SCORES);

			return populateCustomObj (aMap);
		}
	}

	public virtual bool populateCustomObj (ELMap aMap) {
		return true;
	}

	#endregion

	#region private fields

	private string inviteCode_;

	private ELMap scoresMap_;

	#endregion
}
