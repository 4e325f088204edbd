/*
 * Keeps, per maker id, an ordered list of finished outputs stored as SCMakerOperationModel
 * records. Server records are sorted by order_id and appended without deltas. addOutput appends
 * and reports to the delta manager, and deleteOutput removes the front entry from both the list
 * and the delta manager.
 */
using UnityEngine;

public class SCMakerOutputManager:ELObject {

	//map for maintaing the order of events of makers with ids in server
	ELMap outputsMap_;

	public SCMakerOutputManager()
	{
		outputsMap_ = new ELMap ();
	}

	/// <summary>
	/// Stops and returns false at the first record that fails to populate, keeping the outputs
	/// already appended.
	/// </summary>
	public bool loadArrayFromServer(ELArray outputArray)
	{
        outputArray = sortOutputs(outputArray);

		for(int i=0;i<outputArray.count();i++)
		{
			ELMap map = outputArray.getValueAtIndex(i) as ELMap;
			SCMakerOperationModel model = new SCMakerOperationModel();
			if(!model.populate(map))
			{
				return false;
			}
			addOutput(model,false);
		}
		return true;
	}

	public void addOutput(SCMakerOperationModel outputModel,bool changeDelta=true)
	{
		// A null model is ignored, so no empty entry is created for a maker.
		if(outputModel == null)
		{
			return;
		}
		string makerId = outputModel.getMakerId ();
		ELArray outputs = outputsMap_.getValueForKey (makerId ) as ELArray;
		if(outputs == null)
		{
			outputs = new ELArray();
			outputsMap_.setKeyValue(makerId,outputs);
		}
		outputs.addValue (outputModel);
		if(changeDelta)
		{
			SCDeltaManager.sharedDeltaManager().addObject (outputModel,sc_kObjectType.sc_kObjectTypeMakerOutput);
		}
			
	}

    public void deleteOutput(string makerId)
    {
        ELArray _outputs = getMakerOutputs(makerId);
        if(_outputs != null && _outputs.count()>0)
        {
            // Removes the oldest output, so collection goes first-in first-out; nothing happens
            // when the maker has no outputs.
            SCMakerOperationModel op = (SCMakerOperationModel)_outputs.getValueAtIndex(0);
            SCDeltaManager.sharedDeltaManager().removeObject(op, sc_kObjectType.sc_kObjectTypeMakerOutput);
            _outputs.deleteValueAtIndex(0);
        }
        
    }

    /// <summary>
    /// In-place ascending bubble sort: a missing order_id counts as -1, and equal ids keep their
    /// order because only a strictly greater id is swapped.
    /// </summary>
    public ELArray sortOutputs(ELArray outputsArray)
    {
        int sortMargin = 0;
        bool swapped = true;
        int arrayCount = outputsArray.count();
        while (swapped)
        {
            sortMargin++;
            swapped = false;
            for (int i = 0; i < arrayCount - sortMargin; i++)
            {
                ELMap prevMap = outputsArray.getValueAtIndex(i) as ELMap;
                int prevMapOrderID = prevMap.getIntValueForKey("order_id", -1);
                ELMap nextMap = outputsArray.getValueAtIndex(i + 1) as ELMap;
                int nextMapOrderId = nextMap.getIntValueForKey("order_id", -1);
                if (prevMapOrderID > nextMapOrderId)
                {
                    outputsArray.replaceValueAtIndex(i, nextMap);
                    outputsArray.replaceValueAtIndex(i + 1, prevMap);
                    swapped = true;
                }
            }
        }

        return outputsArray;
    }

    public ELArray getMakerOutputs(string makerId)
    {
        return (ELArray)outputsMap_.getValueForKey(makerId);
    }

    public void deleteMakerOutputs(string makerId)
    {
        outputsMap_.deleteValueForKey(makerId);
    }

    /// <summary>
    /// Returns the live map, so callers can alter the stored outputs directly.
    /// </summary>
    public ELMap getOutputMap()
    {
        return outputsMap_;
    }
}
