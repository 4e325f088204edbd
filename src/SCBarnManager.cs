using UnityEngine;

/// <summary>
/// Barn storage manager; all counting, adding and consuming logic comes from SCStorageBaseManager,
/// this class only supplies which storage objects to use.
/// </summary>
public class SCBarnManager : SCStorageBaseManager
{
    public override ELArray getStorageObjects()
    {
        // The barns of whichever farm is current at call time, so switching farms changes what is
        // counted.
        return SCGameState.sharedGameState().getFarmManager().getCurrentFarm().getBarns();
    }

    /**
	* sharedBarnManager - returns shared instance of SCBarnManager
	* @param createInstanceIfNull - should be create a new instance if it is null. Default value true.
	* 
	* @returns SCBarnManager
	*/
    private static SCBarnManager shared_instance;
    public static SCBarnManager sharedBarnManager(bool createInstanceIfNull = true)
    {
        // Lazy creation; passing false lets a caller test for an instance without creating one,
        // and then null may be returned.
        if (createInstanceIfNull && shared_instance == null)
        {
            shared_instance = new SCBarnManager();
        }

        return SCBarnManager.shared_instance;
    }

}
