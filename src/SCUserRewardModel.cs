/*
 * Reads one reward definition: gem, coin and four ticket counts under fixed keys, a reward code,
 * and a description in a requested language. populate returns false for a null map, or when the
 * code or the localized description is empty. The counts are still filled in even when it returns
 * false.
 */
using System;

public class SCUserRewardModel : SCHackDetector
{
	private int gemsCount;

	private int coinsCount;

	private string rewardCode;

	private string description;

	private int redTicketCount;

	private int blueTicketCount;

	private int greenTicketCount;

	private int yellowTicketCount;

	public SCUserRewardModel()
	{
		this.gemsCount = 0;
		this.coinsCount = 0;
		// The "0" code is only an initial value; populate replaces it with "" when "code" is
		// missing, which then fails the load.
		this.rewardCode = "0";
		this.description = "";
		this.redTicketCount = 0;
		this.blueTicketCount = 0;
		this.greenTicketCount = 0;
		this.yellowTicketCount = 0;
	}

	public bool populate(ELMap pMap, string langCode)
	{
		bool result = false;
		if (pMap != null)
		{
			result = true;
			this.gemsCount = pMap.getIntValueForKey("2_1_1", 0);
			this.coinsCount = pMap.getIntValueForKey("2_2_1", 0);
			// The blue and green ticket keys are not in the same order as the fields, so keep
			// these pairs as written when editing.
			this.redTicketCount = pMap.getIntValueForKey("2_11_1", 0);
			this.blueTicketCount = pMap.getIntValueForKey("2_11_3", 0);
			this.greenTicketCount = pMap.getIntValueForKey("2_11_2", 0);
			this.yellowTicketCount = pMap.getIntValueForKey("2_11_4", 0);
			this.rewardCode = pMap.getStringValueForKey("code", "");
			// The description comes from the nested "des" map under "des_" plus the language code,
			// so "en" reads "des_en". Without "des" the field keeps its earlier value, so a
			// repeated populate can pass with an old description.
			ELMap elmap = (ELMap)pMap.getValueForKey("des");
			if (elmap != null)
			{
				this.description = elmap.getStringValueForKey("des_" + langCode, "");
			}
			if (this.rewardCode.Equals("") || this.description.Equals(""))
			{
				result = false;
			}
		}
		return result;
	}

	public int getGemCount()
	{
		return this.gemsCount;
	}

	public int getCoinCount()
	{
		return this.coinsCount;
	}

	public string getRewardCode()
	{
		return this.rewardCode;
	}

	public string getDescription()
	{
		return this.description;
	}

	public int getRedTicketCount()
	{
		return this.redTicketCount;
	}

	public int getBlueTicketCount()
	{
		return this.blueTicketCount;
	}

	public int getGreenTicketCount()
	{
		return this.greenTicketCount;
	}

	public int getYellowTicketCount()
	{
		return this.yellowTicketCount;
	}
}
