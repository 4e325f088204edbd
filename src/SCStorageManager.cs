/// <summary>
/// Singleton storage manager whose storage buildings are the current farm's silos, or none when no
/// farm is loaded; sharedStorageManager creates it on first use unless told not to.
/// </summary>
public class SCStorageManager : SCStorageBaseManager
{
    private static SCStorageManager shared_instance;

    public static SCStorageManager sharedStorageManager(bool createInstanceIfNull = true)
    {
        if (createInstanceIfNull && (shared_instance == null))
        {
            shared_instance = new SCStorageManager();
        }
        return shared_instance;
    }

    public override ELArray getStorageObjects()
    {
        SCFarm farm = SCGameState.sharedGameState(true).getFarmManager().getCurrentFarm();

        if (farm == null)
        {
            return null;
        }

        return farm.getSilos();
    }
}
