/// <summary>
/// A pet bowl's state, client id and habitat id, read from and written to an ELMap under "state",
/// "cid" and "habitat_id". populate returns false only when "cid" is missing or empty. A missing
/// habitat id is kept as an empty string, and a missing state reads as 1 before the cast to the
/// status enum. New bowls start Empty, and getMapR builds a fresh map holding just these three
/// keys.
/// </summary>
public class SCPetBowl : ELObject
{
	private sc_kPetBowlStatus state_;

	private string clientId_;

	private string habitatId_;

	public SCPetBowl()
	{
		this.state_ = sc_kPetBowlStatus.sc_kPetBowlStatusEmpty;
	}

	public bool populate(ELMap aMap)
	{
		this.clientId_ = aMap.getStringValueForKey("cid", "");
		if (this.clientId_ == "")
		{
			return false;
		}
		this.habitatId_ = aMap.getStringValueForKey("habitat_id", "");
		if (this.clientId_ == "")
		{
			return false;
		}
		this.state_ = (sc_kPetBowlStatus)aMap.getIntValueForKey("state", 1);
		return true;
	}

	public sc_kPetBowlStatus getState()
	{
		return this.state_;
	}

	public string getClientId()
	{
		return this.clientId_;
	}

	public string getHabitatId()
	{
		return this.habitatId_;
	}

	public void setState(sc_kPetBowlStatus state)
	{
		this.state_ = state;
	}

	public void setClientId(string cid)
	{
		this.clientId_ = cid;
	}

	public void setHabitatId(string hid)
	{
		this.habitatId_ = hid;
	}

	public ELMap getMapR()
	{
		ELMap elmap = new ELMap();
		elmap.setKeyValue("state", new ELInt((int)this.state_));
		elmap.setKeyValue("cid", new ELString(this.clientId_));
		elmap.setKeyValue("habitat_id", new ELString(this.habitatId_));
		return elmap;
	}
}
