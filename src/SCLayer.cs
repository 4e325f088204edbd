using UnityEngine;

/// <summary>
/// Base popup with hooks that subclasses override when they act on a model or need resources.
/// </summary>
public class SCLayer : SCBasePopUp
{
    public virtual SCObject getobjectModel()
    {
        // id of the model we are interacting with
        // in the layer, it will be populated, in case there is one...
        return null;
    }

    public virtual void resourceNeededCallback(bool result, int gemUsed = 0)
    {
        // used only in layers that are initiated from barns or storage
        // i.e. from vgobject; thats y no vgobject dep;
    }

}
