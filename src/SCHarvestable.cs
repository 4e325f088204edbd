/*
 * A grid object that records when its current growth started and which way it faces, reads and
 * writes both under the same server map keys, and reports growth progress as a percentage of a
 * given processing time.
 */
using System;

public class SCHarvestable : SCObject {
    public SCHarvestable() {
        startedAt_ = 0;
        SC.Log("SCHarvestable Constructor");
    }

	private long startedAt_;
    private sc_kObjectOrientation orientation_;
    
    public SCHarvestable(string clientId, GridPoint loc, string key, sc_kObjectType type) : base(clientId, loc, key, type) {
        startedAt_ = 0;
        orientation_ = sc_kObjectOrientation.sc_kObjectOrientationFrontLeft;
        SC.Log("SCHarvestable Custom Constructor 2");
    }
    
    public long getHarvestTime() {
        return startedAt_;
    }
    
    public void setHarvestTime(long time) {
        time = time < 0 ? 0 : time;
        startedAt_ = time;
    }

    public override sc_kObjectOrientation getOrientation() {
        return orientation_;
    }
    public override void setOrientation(sc_kObjectOrientation orientation) {
        orientation_ = orientation;
    }

    public override bool populate(ELMap aMap) {
        if(base.populate(aMap) == false) {
            return false;
        }
        // A missing started_at reads as -1 and is stored as 0, which matches the clamp in
        // setHarvestTime.
        startedAt_ = aMap.getLongValueForKey("started_at",-1);
        if(startedAt_ == -1)
        {
            startedAt_ = 0;
        }
        orientation_  = (sc_kObjectOrientation)aMap.getIntValueForKey("orientation", -1);
        if(orientation_ == sc_kObjectOrientation.sc_kObjectOrientationNone) {
            orientation_ = sc_kObjectOrientation.sc_kObjectOrientationFrontLeft;
        }
        return true;
    }

    /// <summary>
    /// The current time is DateTime ticks divided by 10^7, which gives whole seconds, so startedAt_
    /// must use the same scale. The integer division happens before the float cast, and the result
    /// is clamped to 0..100: with processingTime 60, 30 seconds elapsed gives 50 and 10 seconds
    /// gives 16. A processingTime of 0 makes the long division throw.
    /// </summary>
    public float getPercentComplete(int processingTime) {
        long now =  DateTime.Now.Ticks/10000000L;
        long harvestTime = getHarvestTime();
        long elapsedTime = now - harvestTime;
        long totalTime = processingTime;
        return UnityEngine.Mathf.Min(UnityEngine.Mathf.Max((float)(100L*elapsedTime/totalTime),0.0f),100.0f);
    }

    public ELMap getMapR() {
        ELMap  aMap = base.getMapR();
        aMap.setKeyValue("orientation", new ELInt((int)(orientation_)));
        aMap.setKeyValue("started_at",new ELLong(startedAt_));
        return aMap;
    }
}
