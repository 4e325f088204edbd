using System;
using UnityEngine;

public class SCNotificationManager:ELObject {

	int PER_TIMEFRAME_NOTIFICATIONS_LIMIT;
	int notificationId_;
	ELMap notificationsMap_;
	ELMap notificationsPerDaySlotsMap_;
	ELArray tempAddNotificationsArray_;
	ELArray tempDeleteNotificationsArray_;
	static SCNotificationManager instance_;
	const string _7DaysNotificationId = "7DaysNotificationKey";
	const string MakersNotificationId = "MakersNotificationKey";
	const string AnimalNotificationId = "AnimalNotificationKey";
	const string CropsNotificationId = "CropsNotificationKey";
	const string TrainNotificationId = "TrainNotificationKey";
	const string DailySpinNotificationId = "DailySpinNotificationKey";
	const string MatchThreeNotificationId = "MatchThreeNotification";
	const string DockNotificationId = "DockNotificationId";
	const string MineNotificationId = "MineNotificationId";

	const string _7DaysNotificationScheduleTime = "7DaysNotificationScheduleTime";
	const string MakersNotificationScheduleTime = "MakersNotificationScheduleTime";
	const string AnimalNotificationScheduleTime = "AnimalNotificationScheduleTime";
	const string CropsNotificationScheduleTime = "CropsNotificationScheduleTime";
	const string TrainNotificationScheduleTime = "TrainNotificationScheduleTime";
	const string DailySpinNotificationScheduleTime = "DailySpinNotificationScheduleTime";
	const string MatchThreeNotificationScheduleTime = "MatchThreeNotificationScheduleTime";
	const string DockNotificationScheduleTime = "DockNotificationScheduleTime";
	const string MineNotificationScheduleTime = "MineNotificationScheduleTime";

	//Map for storing timeframe(day,hour,week...etc.) notifications count, max per time frame notifications '2'
	ELMap notificationsPerTimeFrameSlotsMap_;
	public SCNotificationManager()
	{
		notificationsMap_ = new ELMap ();
		tempAddNotificationsArray_ = new ELArray ();
		tempDeleteNotificationsArray_ = new ELArray ();
		PER_TIMEFRAME_NOTIFICATIONS_LIMIT = 2;
		notificationsPerTimeFrameSlotsMap_ = null;
	}
	public static SCNotificationManager sharedNotificationManager(bool createInstanceIfNull=true)
	{
		if(createInstanceIfNull && instance_==null)
		{
			instance_ = new SCNotificationManager ();
		}
		return instance_;
	}
		
	private void scheduleNotification(SCNotificationModel notification)
	{
		if(ELUserDefaults.sharedInstance().getIntValue("isNotificationON",1) == 1)
		{
			#if !UNITY_WP8 || !UNITY_METRO
			SCLocalNotification.SendNotification(notification.getNotificationId(), notification.getCurrentTime()+notification.getWaitingTime(), UnityEngine.Application.productName, notification.getMessage(), new UnityEngine.Color32(255, 68, 68, 255), true, true, true, "notify_icon_big", "notify_icon_small");
			#endif
		}
	}

	public void scheduleNotifications()
	{
		unscheduleAllNotifications ();
		schduleLongDurationNotification ();
		showCropNotification ();
		showMakerNotifications ();
		showAnimalNotifications ();
		showTreenNotifications ();
		showDailyLoginNotification ();
		showTrainArrivalNotification ();
		if (Constants.IsDockReady) {
			ShowDockNotification ();
		}
		if (SCGameState.sharedGameState ().getUser ().getLevel () >= 20) {
			ShowMineNotification ();
		}
		if (PlayerPrefs.GetInt (Constants.ASSETS_BUNDLE_DOWNLOADED, 0) > 0) {
			ShowMatchThreeNotification ();
		}
	}

	public long getServerTime()
	{
		return DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
	}

	public void unscheduleAllNotifications()
	{
		UnScheduleNotification (_7DaysNotificationId, _7DaysNotificationScheduleTime);
		UnScheduleNotification (AnimalNotificationId, AnimalNotificationScheduleTime);
		UnScheduleNotification (CropsNotificationId, CropsNotificationScheduleTime);
		UnScheduleNotification (MakersNotificationId, MakersNotificationScheduleTime);
		UnScheduleNotification (TrainNotificationId, TrainNotificationScheduleTime);
		UnScheduleNotification (DailySpinNotificationId, DailySpinNotificationScheduleTime);
		UnScheduleNotification (MatchThreeNotificationId, MatchThreeNotificationScheduleTime);
		UnScheduleNotification (DockNotificationId, DockNotificationScheduleTime);
		UnScheduleNotification (MineNotificationId, MineNotificationScheduleTime);
		SCLocalNotification.ClearNotifications();
	}

	private void UnScheduleNotification(string id, string scheduleTimeId)
	{
		if (PlayerPrefs.HasKey (id)) {
			SCLocalNotification.CancelNotification (PlayerPrefs.GetInt (id));
			PlayerPrefs.DeleteKey (id);
			PlayerPrefs.DeleteKey (scheduleTimeId);
			PlayerPrefs.Save ();
		}
	}

	private bool isFiredNotification(string scheduleTimeId)
	{
		//checking schedule time
		if (PlayerPrefs.HasKey (scheduleTimeId)) {
			float currentTime = this.getServerTime ();
			float scheduleTime = PlayerPrefs.GetFloat (scheduleTimeId, 0);
			float diff = currentTime - scheduleTime;
			if (diff > 0) {
				return false;
			} else {
				return true;
			}
		}
		return true;
	}

	private void schduleLongDurationNotification()
	{
		int notificationID = 1111;
		PlayerPrefs.SetInt(_7DaysNotificationId,notificationID);
		PlayerPrefs.SetFloat (_7DaysNotificationScheduleTime,this.getServerTime());
		PlayerPrefs.Save();
		SCNotificationModel notification =   new  SCNotificationModel ("", ELLocaleManager.EL_LOCAL_VALUE_CHAR (Constants.LOCALIZE_KEY_NOTIFICATION_COME_BACK_AND_PLAY), 7246060, 0 ,0, notificationID, sc_kObjectType.sc_kObjectTypeNone);
		SCNotificationManager.sharedNotificationManager().scheduleNotification(notification);
	}

	private void showCropNotification()
	{
		try {
			//populating through c-sharp class
			SCFarm farm = SCGameState.sharedGameState().getFarmManager().getCurrentFarm();
			ELArray patches = (farm != null) ? farm.getPatches() : null;
			int patchesCount = (patches != null)? patches.count ():0;
			SCPllowPatch patch = (SCPllowPatch)patches.getValueAtIndex(0);
			long difference =0;
			//get patch with smallest harvest time
			for(int i = 0; i < patchesCount; i++)
			{
				patch = (SCPllowPatch)patches.getValueAtIndex(i);
				sc_kPatchState state = patch.getCurrentstate();
				string cropKey = patch.getCropKey();

				//if crop is planted
				if(state != sc_kPatchState.sc_kPatchStateEmpty)
				{
					long productionTime = patch.getCropProduct().getProcessingTime();
					long currentTime = VGGameLoader.sharedInstance().getServerTime();
					long harvestTime = patch.getHarvestTime();
					// time crop is planted for = time between harvest(or planting) and current time
					long timeForWhichCropIsPlanted = currentTime - harvestTime;
					//time left for crop to grow
					long timeLeftforCropToGrow = productionTime - timeForWhichCropIsPlanted;
					if(timeLeftforCropToGrow > difference) 
					{ 
						difference = timeLeftforCropToGrow; 
					}

					//check crop scheduled to grow next is grown first or not.
					for(int j=i+1;j<patchesCount-1;j++)
					{
						SCPllowPatch patch2 =  (SCPllowPatch)patches.getValueAtIndex(j);
						if(patch2.getCurrentstate() != sc_kPatchState.sc_kPatchStateEmpty )
						{
							long productionTime2 = patch2.getCropProduct().getProcessingTime();
							long currentTime2 = VGGameLoader.sharedInstance().getServerTime();
							long harvestTime2 = patch2.getHarvestTime();
							// time crop is planted for = time between harvest(or planting) and current time
							long timeForWhichCropIsPlanted2 = currentTime2 - harvestTime2;
							//time left for crop to grow
							long timeLeftforCropToGrow2 = productionTime2 - timeForWhichCropIsPlanted2;
							if(timeLeftforCropToGrow > timeLeftforCropToGrow2)
							{
								if(timeLeftforCropToGrow > difference) 
								{ 
									difference = timeLeftforCropToGrow;
								}
							}
							else
							{
								if(timeLeftforCropToGrow2 > difference) 
								{ 
									difference = timeLeftforCropToGrow2; 
								}
							}
						}
					}
				}
			}


			if(difference > 0)
			{
				int notificationID = 2222;
				PlayerPrefs.SetInt(CropsNotificationId,notificationID);
				PlayerPrefs.SetFloat (CropsNotificationScheduleTime,this.getServerTime());
				PlayerPrefs.Save();
				SCNotificationModel notification =   new  SCNotificationModel ("", "Crop " + ELLocaleManager.EL_LOCAL_VALUE_CHAR (Constants.LOCALIZE_KEY_NOTIFICATION_READY_FOR_HARVEST), (difference + 60), 0 ,0, notificationID, sc_kObjectType.sc_kObjectTypePatch);
				SCNotificationManager.sharedNotificationManager().scheduleNotification(notification);
			}
		} 
		catch(Exception) 
		{ 
		}
	}

	private void showAnimalNotifications() 
	{
		try {
			SCUIHabitant habitant = null;
			habitant = SCGameState.sharedGameState().getFarmManager().getHabitantForAnimalType(sc_kAnimalType.sc_kAnimalTypeCow);
			if (habitant != null && habitant.getProductionTime() > 0) {

				int waitTime = habitant.getProductionTime();
				string message = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_NOTIFICATION_ANIMALS_MISSING);

				int notificationID = 3333;
				PlayerPrefs.SetInt(AnimalNotificationId,notificationID);
				PlayerPrefs.SetFloat (AnimalNotificationScheduleTime,this.getServerTime());
				PlayerPrefs.Save();
				SCNotificationModel notification = new  SCNotificationModel ("", message, (waitTime + 60), 0 ,0, notificationID, sc_kObjectType.sc_kObjectTypeAnimal);
				SCNotificationManager.sharedNotificationManager().scheduleNotification(notification);
			}
		}
		catch (Exception e)
		{
			SC.Log (e.Message);
		}
	}

	private void showTrainArrivalNotification()
	{
		if (SCGameState.sharedGameState().getUser().getLevel () <= 16) {
			return;
		}
		long trainReachTime = SCGameState.sharedGameState().getTrainOrdersManager().getTrainArrivalTime();
		if(trainReachTime>0)
		{
			int notificationID = 4444;
			PlayerPrefs.SetInt(TrainNotificationId, notificationID);
			PlayerPrefs.SetFloat (TrainNotificationScheduleTime,this.getServerTime());
			PlayerPrefs.Save();
			SCNotificationModel notification =   new  SCNotificationModel ("", ELLocaleManager.EL_LOCAL_VALUE_CHAR (Constants.LOCALIZE_KEY_TEXT_NOTIFICATION_TRAIN_ARRIVED), (trainReachTime + 60), 0, 0, notificationID, sc_kObjectType.sc_kObjectTypeTrainModel);
			SCNotificationManager.sharedNotificationManager().scheduleNotification(notification);
		}

	}

	private void showDailyLoginNotification()
	{
		int notificationID = 9999;
		PlayerPrefs.SetInt(DailySpinNotificationId,notificationID);
		PlayerPrefs.SetFloat (DailySpinNotificationScheduleTime,this.getServerTime());
		PlayerPrefs.Save();
		long userScheduledTime = SCGameState.sharedGameState().getUserStats().getDailyLoginUseTime();
		long diff = (VGGameLoader.sharedInstance().getServerTime () - userScheduledTime)/86400;
		long hours = (VGGameLoader.sharedInstance().getServerTime () - userScheduledTime)/3600;
		long sec = (24 - hours) * 3600;
		if (diff >= 1) {
			sec = 30;
		}
		if (sec > 0) {
			SCNotificationModel notification = new SCNotificationModel ("", ELLocaleManager.EL_LOCAL_VALUE_CHAR (Constants.LOCALIZE_KEY_NOTIFICATION_DAILY_SPIN_TEXT), (sec + 180), 0, 0, notificationID, sc_kObjectType.sc_kObjectTypeDialyLoginBonus);
			SCNotificationManager.sharedNotificationManager ().scheduleNotification (notification);
		}
	}

	private void ShowMatchThreeNotification()
	{
		PlayerPrefs.SetFloat (MatchThreeNotificationScheduleTime,this.getServerTime());
		PlayerPrefs.Save();
		int notificationID = 1000;
		PlayerPrefs.SetInt(MatchThreeNotificationId,notificationID);
		long remainingTime = (long)PlayerPrefs.GetFloat ("Match3TimeRemaining", Constants.MATCH_THREE_TIME_INTERVAL);
		if (remainingTime > 0) {
			SCNotificationModel notification = new SCNotificationModel ("", ELLocaleManager.EL_LOCAL_VALUE_CHAR (Constants.LOCALIZE_KEY_NOTIFICATION_MATCH_THREE_TEXT), (remainingTime+60), 0, 0, notificationID, sc_kObjectType.sc_kObjectTypeOfferPackModel);
			SCNotificationManager.sharedNotificationManager ().scheduleNotification (notification);
		}
	}

	private void ShowDockNotification()
	{
		PlayerPrefs.SetFloat (DockNotificationScheduleTime,this.getServerTime());
		PlayerPrefs.Save();
		int notificationID = 2000;
		PlayerPrefs.SetInt(DockNotificationId,notificationID);
		long currentTime = VGGameLoader.sharedInstance().getServerTime ();
		long startTime = SCGameState.sharedGameState ().GetDockManager ().modelObject_.getStartTime ();
		int waitTime = SCGameState.sharedGameState ().GetDockManager ().getWaitTime 
			(SCGameState.sharedGameState ().GetDockManager ().modelObject_.getDynamiteCount ());
		long timeDiff = ((startTime + waitTime) - currentTime);
		if (timeDiff > 0) {
			SCNotificationModel notification = new SCNotificationModel ("",
				                                				ELLocaleManager.EL_LOCAL_VALUE_CHAR (
				                                					Constants.LOCALIZE_KEY_NOTIFICATION_DOCK_NOTIFICATION_TEXT),
				                                				timeDiff + 60, 0, 0, notificationID, sc_kObjectType.sc_kObjectTypeDock);
			SCNotificationManager.sharedNotificationManager ().scheduleNotification (notification);

		}
	}

	private void ShowMineNotification()
	{
		if (SCGameState.sharedGameState ().getMoleMineManager ().modelObject_ == null) {
			return;
		}
		PlayerPrefs.SetFloat (MineNotificationScheduleTime,this.getServerTime());
		PlayerPrefs.Save();
		int notificationID = 3000;
		PlayerPrefs.SetInt(MineNotificationId,notificationID);
		long currentTime = VGGameLoader.sharedInstance().getServerTime ();
		long startTime = SCGameState.sharedGameState ().getMoleMineManager ().modelObject_.getStartTime ();
		int waitTime = SCGameState.sharedGameState ().getMoleMineManager ().getWaitTime 
			(SCGameState.sharedGameState ().getMoleMineManager ().modelObject_.getDynamiteCount ());
		long timeDiff = ((startTime + waitTime) - currentTime);
		if (timeDiff > 0) {
			SCNotificationModel notification = new SCNotificationModel ("",
				                                				ELLocaleManager.EL_LOCAL_VALUE_CHAR (
				                                					Constants.LOCALIZE_KEY_NOTIFICATION_MINE_NOTIFICATION_TEXT),
				                                				timeDiff + 60, 0, 0, notificationID, sc_kObjectType.sc_kObjectTypeMoleMine);
			SCNotificationManager.sharedNotificationManager ().scheduleNotification (notification);

		}
	}

	private void showMakerNotifications() 
	{
		try {
			SCFarm farm = SCGameState.sharedGameState().getFarmManager().getCurrentFarm();
			SCMainController _mc = SCMainController.sharedMainController();
			ELArray makers = (farm != null)?farm.getMakersR():null;
			if(makers == null || makers.count() == 0)
			{
				return;
			}
			SC.Log("add notifications for makers.");
			for(int i=0;i<makers.count();i++)
			{
				SCMaker maker = (SCMaker)makers.getValueAtIndex(i);
				SCUIMaker uiMaker =  (SCUIMaker) _mc.getGridController().getUIObjectAtModelPoint(maker.getLocation());
				if(uiMaker == null)
				{
					return;
				}
				ELArray tempOperations = uiMaker.getMakerOperations();
				if(tempOperations!=null && tempOperations.count()>0)
				{
					SC.Log("Operation is making");
					SCMakerOperationModel operation = (SCMakerOperationModel)tempOperations.getValueAtIndex(0);
					SCVGOperationProduct _productModel = (SCVGOperationProduct)VGObject.getObjectForKey (operation.getMetaId ());
					long makerTime =uiMaker.getStartTime();
					int operationTime = _productModel.getProcessingTime()/operation.getBoostUpFactor();
					int remainingTime = SCUtil.getRemainingTime(makerTime,operationTime);
					if(remainingTime>0)
					{
						int notificationID = 5555;
						PlayerPrefs.SetInt(MakersNotificationId,notificationID);
						PlayerPrefs.SetFloat (MakersNotificationScheduleTime,this.getServerTime());
						PlayerPrefs.Save();
						SCNotificationModel notification = new SCNotificationModel ("", _productModel.getName () +" "+ ELLocaleManager.EL_LOCAL_VALUE_CHAR (Constants.LOCALIZE_KEY_NOTIFICATION_IS_READY_TEXT), (remainingTime + 60), 0 ,0, notificationID, sc_kObjectType.sc_kObjectTypeMaker);
						SCNotificationManager.sharedNotificationManager().scheduleNotification(notification);
						break;
					}
				}
			}
		}
		catch(Exception)
		{
		}
	}

	private void showTreenNotifications()
	{
	}
}
