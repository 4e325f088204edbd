/*
 * Keeps, for each maker id, a queue of production operations in run order. Server data enters
 * through loadArrayFromServer, which sorts records by order_id and appends them without reporting
 * deltas. Live play calls addSlotOperation, which also registers the operation with the shared
 * delta manager. deleteOperation pops the front of a maker's queue and withdraws it from the delta
 * manager, so the first entry is treated as the one now running.
 */
using UnityEngine;

public class SCMakerOperationManager:ELObject {

	//map for maintaing the order of events of makers with ids in server
	ELMap operationsMap_;

	public SCMakerOperationManager()
	{
		operationsMap_ = new ELMap ();
	}

	//loads the operations from cloud save data
	public bool loadArrayFromServer(ELArray operationsArray)
	{
        operationsArray = sortOperations(operationsArray);

		for(int i=0;i<operationsArray.count();i++)
		{
			ELMap map = operationsArray.getValueAtIndex(i) as ELMap;
			SCMakerOperationModel model = new SCMakerOperationModel();
			if(!model.populate(map))
			{
				return false;
			}
			// Passing false skips the delta manager, so loading does not queue these records as
			// new changes.
			addSlotOperation(model,false);
		}
		return true;
	}

	//Adds a new operation to the in memory operation map.
	public void addSlotOperation(SCMakerOperationModel operation,bool changeDelta=true)
	{
		string makerId = operation.getMakerId ();
		ELArray operations = operationsMap_.getValueForKey (makerId ) as ELArray;
		if(operations == null)
		{
			operations = new ELArray();
			operationsMap_.setKeyValue(makerId,operations);
		}
		operations.addValue (operation);
		if(changeDelta)
		{
			string productId = operation.getClientId();
			ELArray makers = getMakerOperations(makerId);
			long finishTime = 0;
			for(int i=0;i<makers.count ();i++)
			{
				SCMakerOperationModel tempModel = (SCMakerOperationModel)makers.getValueAtIndex(i);
				SCVGOperationProduct product = (SCVGOperationProduct)VGObject.getObjectForKey (tempModel.getMetaId ());
				if(i==0)
				{
					ELArray tempMakers = SCGameState.sharedGameState(true).getFarmManager().getCurrentFarm().getMakersR();
					for(int j=0;j<tempMakers.count();j++)
					{
						SCMaker maker = (SCMaker)tempMakers.getValueAtIndex(j);
						if(maker.getClientId()==operation.getMakerId())
						{
							finishTime+=SCUtil.getRemainingTime((int)maker.getStartTime(),(product.getProcessingTime()/tempModel.getBoostUpFactor()));
							break;
						}
					}
				}
				else
				{
					finishTime+=product.getProcessingTime()/tempModel.getBoostUpFactor();
				}
			}
			SCVGOperationProduct _productModel = (SCVGOperationProduct)VGObject.getObjectForKey (operation.getMetaId ());
			int timeToAdd = _productModel.getProcessingTime()/operation.getBoostUpFactor();
			SCDeltaManager.sharedDeltaManager().addObject (operation,sc_kObjectType.sc_kObjectTypeMakerOperation);
		}
	}

    public void deleteOperation(string makerId)
    {
        ELArray _operations = getMakerOperations(makerId);
        if(_operations != null && _operations.count() > 0)
        {
            // Index 0 is the oldest entry, so repeated calls drain a maker's queue first-in
            // first-out; an absent or empty queue is ignored.
            SCMakerOperationModel op = (SCMakerOperationModel)_operations.getValueAtIndex(0);
            SCDeltaManager.sharedDeltaManager().removeObject(op, sc_kObjectType.sc_kObjectTypeMakerOperation);
            _operations.deleteValueAtIndex(0);
        }
        
    }


    /// <summary>
    /// Sorts in place by order_id, ascending, with bubble sort; a record without order_id counts as
    /// -1 and moves to the front. Each pass scans one fewer slot because the largest remaining id
    /// has settled at the end, and equal ids are never swapped. Example: ids 3,1,2 become 1,3,2 and
    /// then 1,2,3 in the first pass; the second pass swaps nothing and ends the loop.
    /// </summary>
    private ELArray sortOperations(ELArray operationsArray)
    {
        int sortMargin = 0;
        bool swapped = true;
        int arrayCount = operationsArray.count();
        while (swapped) {
            sortMargin++;
            swapped = false;
            for(int i=0;i<arrayCount-sortMargin;i++){
                ELMap prevMap = operationsArray.getValueAtIndex(i) as ELMap;
                int prevMapOrderID = prevMap.getIntValueForKey("order_id", -1);
                ELMap nextMap = operationsArray.getValueAtIndex(i+1) as ELMap;
                int nextMapOrderId = nextMap.getIntValueForKey("order_id", -1);
                if(prevMapOrderID>nextMapOrderId){
                    operationsArray.replaceValueAtIndex(i, nextMap);
                    operationsArray.replaceValueAtIndex(i+1,prevMap);
                    swapped = true;
                }
            }
        }

        return operationsArray;
    }

    private void deleteMakerOperations(string makerId)
    {
        operationsMap_.deleteValueForKey(makerId);
    }

    public ELArray getMakerOperations(string makerId)
    {
        // Returns the stored array itself, so a caller's edits change the queue; the result may be
        // null, which deleteOperation checks for.
        return (ELArray)operationsMap_.getValueForKey(makerId);
    }

    private ELMap getOperationsMap()
    {
        return operationsMap_;
    }
}
