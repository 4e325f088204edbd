/// <summary>
/// Holds the models of the animals living in habitats. Each animal names its habitat by the
/// habitat's client id, so the animals of one habitat are found by that id. SCPetManager keeps the
/// pets of the pet houses the same way.
/// </summary>
public class SCAnimalManager : ELObject
{
    private ELArray animalsArray_;

    public SCAnimalManager()
    {
        animalsArray_ = null;
    }

    /// <summary>
    /// Reads the saved "animals" list, one map per animal. A null entry is skipped; an animal that
    /// fails to populate stops the load and returns false, and the animals read before it stay.
    /// </summary>
    public bool loadAnimalsArrayFromServer(ELArray animalsArray)
    {
        if (animalsArray == null)
        {
            return false;
        }

        int count = animalsArray.count();
        for (int i = 0; i < count; i++)
        {
            ELMap map = (ELMap)(animalsArray.getValueAtIndex(i));
            if (map != null)
            {
                SCAnimal animal = new SCAnimal();
                if (!animal.populate(map))
                {
                    return false;
                }
                addAnimalFromServer(animal);
            }
        }

        return true;
    }

    /// <summary>
    /// Adds an animal read from the save; it is already saved, so nothing is queued.
    /// </summary>
    public void addAnimalFromServer(SCAnimal animal)
    {
        storeAnimal(animal);
    }

    /// <summary>
    /// Adds an animal newly placed in its habitat and queues it for saving, under "animals" or,
    /// for a pet, under "pet".
    /// </summary>
    public void addAnimal(SCAnimal animal)
    {
        if (animal == null)
        {
            return;
        }

        storeAnimal(animal);
        SCDeltaManager.sharedDeltaManager().addObject(animal, animal.getObjectType());
    }

    /// <summary>
    /// An animal whose client id is already held replaces the held one, so one model is kept per
    /// animal.
    /// </summary>
    private void storeAnimal(SCAnimal animal)
    {
        if (animalsArray_ == null)
        {
            animalsArray_ = new ELArray();
        }

        int index = getIndexOfAnimal(animal.getClientId());
        if (index > -1)
        {
            animalsArray_.replaceValueAtIndex(index, animal);
        }
        else
        {
            animalsArray_.addValue(animal);
        }
    }

    /// <summary>
    /// Returns a new array with the animals whose habitat id is habitatClientId, empty when the
    /// habitat has none, or null when no animal is held at all.
    /// </summary>
    public ELArray getAnimalsOfHabitat(string habitatClientId)
    {
        if (animalsArray_ == null)
        {
            return null;
        }

        ELArray habitatAnimals = new ELArray();
        int count = animalsArray_.count();
        for (int i = 0; i < count; i++)
        {
            SCAnimal animal = (SCAnimal)(animalsArray_.getValueAtIndex(i));
            if (animal != null && animal.getHabitateCid() == habitatClientId)
            {
                habitatAnimals.addValue(animal);
            }
        }

        return habitatAnimals;
    }

    /// <summary>
    /// How many held animals have the store key itemKey, e.g. two hens of key "1_6_1" give 2.
    /// </summary>
    public int getAnimalsCountByKey(string itemKey)
    {
        if (animalsArray_ == null)
        {
            return 0;
        }

        int animalsCount = 0;
        int count = animalsArray_.count();
        for (int i = 0; i < count; i++)
        {
            SCAnimal animal = (SCAnimal)(animalsArray_.getValueAtIndex(i));
            if (animal != null && animal.getStoreKey() == itemKey)
            {
                animalsCount++;
            }
        }

        return animalsCount;
    }

    private int getIndexOfAnimal(string clientId)
    {
        int count = animalsArray_.count();
        for (int i = 0; i < count; i++)
        {
            SCAnimal animal = (SCAnimal)(animalsArray_.getValueAtIndex(i));
            if (animal != null && animal.getClientId() == clientId)
            {
                return i;
            }
        }

        return -1;
    }
}
