/*
 * Holds the list of pet bowls, loaded from server maps or created locally, and links bowls to pet
 * houses through their client ids. The truncate helpers split an id at its last "_sc": the text
 * before it is the house key and the text after it names the bowl slot. Adding a bowl or changing
 * its state also queues it with the delta manager. checkAndApplyFeedAction uses these pieces
 * together: it finds a filled bowl for the house and checks that the pet is the one its parent
 * picks to feed. It then empties that bowl and starts the feed action while posting is paused.
 */
using UnityEngine;
public class SCPetBowlManager : ELObject
{
    private ELArray bowlsArray_;

    public SCPetBowlManager()
    {
        bowlsArray_ = null;
    }

    /// <summary>
    /// Appends to any bowls already held rather than replacing them. Null maps are skipped, but the
    /// first map that fails populate stops the load with false, and the bowls added before it stay
    /// in the list.
    /// </summary>
    public bool loadPetsBowlsArrayFromServer(ELArray petBowls)
    {
        if (petBowls == null)
        {
            return false;
        }

        int count = petBowls.count();
        if (bowlsArray_ == null)
        {
            bowlsArray_ = new ELArray();
        }

        for (int i = 0; i < count; i++)
        {
            ELMap map = (ELMap)(petBowls.getValueAtIndex(i));
            if (map != null)
            {
                SCPetBowl petBowl = new SCPetBowl();
                if (petBowl.populate(map))
                {
                    bowlsArray_.addValue(petBowl);
                }
                else
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the first filled bowl whose house key equals petHouseId; an id without "_sc" gives
    /// an empty key and never matches.
    /// </summary>
    public SCPetBowl getPetBowlWithFoodAvaibleForPetHouse(string petHouseId)
    {
        if (bowlsArray_ == null)
        {
            return null;
        }

        int count = bowlsArray_.count();

        for (int i = 0; i < count; i++)
        {
            SCPetBowl petBowl = (SCPetBowl)(bowlsArray_.getValueAtIndex(i));
            if (petBowl != null)
            {
                if (petBowl.getState() == sc_kPetBowlStatus.sc_kPetBowlStatusFilled)
                {
                    string habitatKey = truncateAndGetPetHouseKey(petBowl.getClientId(), "_sc");
                    if (habitatKey.Length > 0)
                    {
                        if (habitatKey.Equals(petHouseId))
                        {
                            return petBowl;
                        }
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Unlike the lookup above, collects every bowl of the house whatever its state. Returns an
    /// empty array when none match and null only while no bowl list exists.
    /// </summary>
    public ELArray getBowlsForPetHouseR(string petHouseId)
    {
        if (bowlsArray_ == null)
        {
            return null;
        }

        int count = bowlsArray_.count();
        ELArray opBowlsArray = new ELArray();

        for (int i = 0; i < count; i++)
        {
            SCPetBowl petBowl = (SCPetBowl)(bowlsArray_.getValueAtIndex(i));
            string habitatKey = truncateAndGetPetHouseKey(petBowl.getClientId(), "_sc");
            if (habitatKey.Length > 0)
            {
                if (habitatKey.Equals(petHouseId))
                {
                    opBowlsArray.addValue(petBowl);
                }
            }
        }
        return opBowlsArray;
    }

    /// <summary>
    /// Keeps the text before the last separator: "h1_sc_kPetBowl2" gives "h1". With no separator,
    /// lastIndex becomes 0 and the result is empty.
    /// </summary>
    public string truncateAndGetPetHouseKey(string key, string separator)
    {
        if (key == "")
        {
            return "";
        }

        int lastIndex = key.LastIndexOf(separator);

        if (lastIndex < 0)
        {
            lastIndex = 0;
        }

        return key.Substring(0, lastIndex);
    }

    /// <summary>
    /// Maps the text after the separator's first character to slot 1, 2 or 3, and anything else to
    /// 0. Example: in "h1_sc_kPetBowl2" the "_sc" is at 2, so Substring(3) is "sc_kPetBowl2" and
    /// the slot is 2.
    /// </summary>
    public int truncateAndGetBowlPos(string key, string separator)
    {
        if (key == "")
        {
            return 0;
        }

        int lastIndex = key.LastIndexOf(separator);

        if (lastIndex < 0)
        {
            lastIndex = 0;
        }

        // With no separator, lastIndex was set to 0, so the substring starts at index 1.
        string temKey = key.Substring(++lastIndex);

        if (temKey == "")
        {
            return 0;
        }

        int pos = 0;
        switch (temKey)
        {
            case "sc_kPetBowl1":
                pos = 1;
                break;
            case "sc_kPetBowl2":
                pos = 2;
                break;
            case "sc_kPetBowl3":
                pos = 3;
                break;
        }
        return pos;
    }

    public void addPetBowl(sc_kPetBowl bowlPos, string petHouseId)
    {
        // The id joins the house id, "_" and the enum value's name, the same format
        // updatePetBowlStatus searches for.
        string key = petHouseId + "_" + bowlPos;

        SCPetBowl petBowl = new SCPetBowl();
        petBowl.setClientId(key);
        petBowl.setHabitatId(petHouseId);
        // New bowls always start empty.
        petBowl.setState(sc_kPetBowlStatus.sc_kPetBowlStatusEmpty);

        if (bowlsArray_ == null)
        {
            bowlsArray_ = new ELArray();
        }

        bowlsArray_.addValue(petBowl);

        //also add to deltaManager
        SCDeltaManager.sharedDeltaManager(true).addObject(petBowl, sc_kObjectType.sc_kObjectTypePetBowl);
    }

    public void updatePetBowlStatus(sc_kPetBowl bowlPos, sc_kPetBowlStatus status, string petHouseId)
    {
        if (bowlsArray_ == null)
        {
            return;
        }

        int count = bowlsArray_.count();

        // Only the first bowl whose id matches this key exactly is updated and queued; after that
        // the search stops.
        string completekey = petHouseId + "_" + bowlPos;

        for (int i = 0; i < count; i++)
        {
            SCPetBowl petBowl = (SCPetBowl)(bowlsArray_.getValueAtIndex(i));
            if (petBowl != null)
            {
                if (petBowl.getClientId().Equals(completekey))
                {
                    petBowl.setState(status);

                    //persist in delta manager
                    SCDeltaManager.sharedDeltaManager(true).addObject(petBowl, sc_kObjectType.sc_kObjectTypePetBowl);
                    return;
                }
            }
        }
    }

    public bool checkAndApplyFeedAction(string petHouseId, SCUIPet pet)
    {
        bool performed = false;
        SCPetBowl bowl = getPetBowlWithFoodAvaibleForPetHouse(petHouseId);
        if (bowl != null)
        {
            // The slot parsed from the id is cast back to sc_kPetBowl for both the status update
            // and the feed action.
            int poistion = truncateAndGetBowlPos(bowl.getClientId(), "_sc");
            SCUIPet eatpet = pet.getParentDelegate().getLowEnergyPetToFeed();
            // Feeds only when the pet its parent delegate picks has the same client id as this
            // pet; otherwise nothing changes and false is returned.
            if (eatpet != null && eatpet.modelObject_.getClientId() == pet.modelObject_.getClientId())
            {
                // The bowl update and the feed action run between stopPosting and resumePosting.
                SCGameState.sharedGameState(true).stopPosting();
                updatePetBowlStatus((sc_kPetBowl)poistion, sc_kPetBowlStatus.sc_kPetBowlStatusEmpty, petHouseId);
                pet.performFeedAction((sc_kPetBowl)poistion);
                SCGameState.sharedGameState(true).resumePosting();
                performed = true;
            }
        }

        return performed;
    }
}
