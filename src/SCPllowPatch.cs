/*
 * The data model of a plough patch. It holds the crop key, state, grid distance and an event
 * processing-time factor. populate reads crop_id, and the factor and event id for timed patches,
 * while getMapR writes all three keys back. Growth percent comes from the crop product's
 * processing time divided by the factor.
 */
using UnityEngine;

public class SCPllowPatch : SCHarvestable
{
    private sc_kPatchState currentState_;

    /// <summary>
    /// Set again by both constructors. populate replaces it with crop_id, or with an empty string
    /// when crop_id is absent.
    /// </summary>
    private string cropKey_ = "3_2_1";

    private int distance_;

    private int eventProcessingTimeFactor_;

    private int associatedEventId_;

    public void setCropKey(string itemKey)
    {
        this.cropKey_ = itemKey;
    }

    public string getCropKey()
    {
        return this.cropKey_;
    }

    public int getDistance()
    {
        return this.distance_;
    }

    /// <summary>
    /// The factor and event id are read only when harvest time is positive. Values are clamped: a
    /// factor of 0 becomes 1, 3 stays 3, and an event id of -2 becomes 0.
    /// </summary>
    public override bool populate(ELMap aMap)
    {
        if (!base.populate(aMap))
        {
            return false;
        }
        this.cropKey_ = aMap.getStringValueForKey("crop_id", "");
        if (getHarvestTime() > 0L)
        {
            int factor = aMap.getIntValueForKey("eventProcessingTimeFactor", 1);
            this.eventProcessingTimeFactor_ = ((factor <= 1) ? 1 : factor);
            int eventId = aMap.getIntValueForKey("associated_event_id", 0);
            this.associatedEventId_ = ((eventId <= 0) ? 0 : eventId);
        }
        return true;
    }

    /// <summary>
    /// Leaves the factor at the int default of 0. getPercentComplete treats that like 1, because it
    /// divides only when the factor is above 1.
    /// </summary>
    public SCPllowPatch(string clientId, GridPoint loc, string key, sc_kObjectType type) : base(clientId, loc, key, type)
    {
        this.cropKey_ = "3_2_1";
        this.currentState_ = sc_kPatchState.sc_kPatchStateIdle;
        this.distance_ = 0;
        SC.Log("SCPllowPatch Custom Constructor 2");
    }

    public SCPllowPatch()
    {
        this.cropKey_ = "3_2_1";
        this.currentState_ = sc_kPatchState.sc_kPatchStateIdle;
        this.distance_ = 0;
        SC.Log("SCPllowPatch Constructor");
        this.eventProcessingTimeFactor_ = 1;
        this.associatedEventId_ = 0;
    }

    /// <summary>
    /// dx + (dy - dx) equals dy, so the result is the larger of dx and dy. Example: a patch at
    /// (2,3) with refPoint (5,9) gives dx 3, dy 6 and a distance of 6.
    /// </summary>
    public void updateDistance(GridPoint refPoint)
    {
        GridPoint location = this.getLocation();
        int dx = (location.x <= refPoint.x) ? (refPoint.x - location.x) : (location.x - refPoint.x);
        int dy = (location.y <= refPoint.y) ? (refPoint.y - location.y) : (location.y - refPoint.y);
        if (dy > dx)
        {
            this.distance_ = dx + (dy - dx);
        }
        else
        {
            this.distance_ = dx;
        }
    }

    public sc_kPatchState getCurrentstate()
    {
        return this.currentState_;
    }

    public void setCurrentState(sc_kPatchState state)
    {
        this.currentState_ = state;
    }

    /// <summary>
    /// True at 100% or more. A missing crop product reports 0%, so it returns false.
    /// </summary>
    public bool isFullyGrown()
    {
        return !(this.getPercentComplete() < 100f);
    }

    public SCVGCropProduct getCropProduct()
    {
        return (SCVGCropProduct)VGObject.getObjectForKey(this.cropKey_);
    }

    /// <summary>
    /// Example: a processing time of 600 with factor 3 becomes 200. Integer division truncates, so
    /// 601 also gives 200.
    /// </summary>
    public float getPercentComplete()
    {
        SCVGCropProduct cropProduct = this.getCropProduct();
        if (cropProduct == null)
        {
            return 0f;
        }
        int processingTime = cropProduct.getProcessingTime();
        if (this.eventProcessingTimeFactor_ > 1)
        {
            processingTime /= this.eventProcessingTimeFactor_;
        }
        return this.getPercentComplete(processingTime);
    }

    public int getEventProcessingTimeFactor()
    {
        return this.eventProcessingTimeFactor_;
    }

    /// <summary>
    /// Declared without override, so it hides the base method. A call through an SCHarvestable
    /// reference runs only the base version and omits these keys.
    /// </summary>
    public ELMap getMapR()
    {
        ELMap mapR = base.getMapR();
        mapR.setKeyValue("crop_id", new ELString(this.cropKey_));
        mapR.setKeyValue("eventProcessingTimeFactor", new ELInt(this.eventProcessingTimeFactor_));
        mapR.setKeyValue("associated_event_id", new ELInt(this.associatedEventId_));
        return mapR;
    }
}
