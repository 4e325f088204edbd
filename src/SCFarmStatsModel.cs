using UnityEngine;

/*
Format of JSON containing the farm stats.
{
"farm_stats":{
       "most_truck_deliveries" : Number,       //Most collections done from trucks
       "most_player_visits" : Number,          //Most another player visits our farm
       "max_shop_revenue" : Number             //Most money collected from the collection shops
       }
}
*/
public class SCFarmStatsModel: ELObject{
	int most_truck_deliveries_;
	int most_player_visits_;
	int max_shop_revenue_;
	int follow_count_;
	int likes_count_;

	/// <summary>
	/// Each counter reads with a -1 sentinel and then falls back to 0, so a missing key and a
	/// stored -1 both end up as 0. The method never fails and always returns true.
	/// </summary>
	public bool populate(ELMap aMap){
		most_truck_deliveries_ = (int)aMap.getIntValueForKey("most_truck_deliveries",-1);
		if(most_truck_deliveries_ == -1) {
			most_truck_deliveries_ = 0;
		}
		most_player_visits_ = (int)aMap.getIntValueForKey("most_player_visits",-1);
		if(most_player_visits_ == -1) {
			most_player_visits_ = 0;
		}
		max_shop_revenue_ = (int)aMap.getIntValueForKey("max_shop_revenue",-1);
		if(max_shop_revenue_ == -1){
			max_shop_revenue_ = 0;
		}
		// follow_count and likes_count are read here even though the JSON format above lists only
		// the three stats keys.
		follow_count_ = (int)aMap.getIntValueForKey("follow_count",-1);
		if(follow_count_ == -1){
			follow_count_ = 0;
		}
		likes_count_ = (int)aMap.getIntValueForKey("likes_count",-1);
		if(likes_count_ == -1){
			likes_count_ = 0;
		}
		return true;
	}

	public int getMostTruckDeliveries(){
		return most_truck_deliveries_;
	}

	public int getMostPlayerVisits(){
		return most_player_visits_;
	}

	public int getMaxShopRevenue(){
		return max_shop_revenue_;
	}

	public int getFollowCount(){
		return follow_count_;
	}

	public int getLikesCount(){
		return likes_count_;
	}

}
