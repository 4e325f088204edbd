// Habitant Class
public class SCHabitant : SCObject
{
    /// <summary>
    /// Cache for getImagesPath. An empty string means the path has not been looked up yet.
    /// </summary>
    string folderPath_;
    /// <summary>
    /// No constructor sets this, so it holds the enum's zero value until populate or setOrientation
    /// sets it.
    /// </summary>
    public sc_kObjectOrientation orientation_;

    public SCHabitant(string clientId, GridPoint loc, string key, sc_kObjectType type) : base(clientId, loc, key, type)
    {
        folderPath_ = "";
    }


    public SCHabitant() : base()
    {
        folderPath_ = "";
    }

    public override void setOrientation(sc_kObjectOrientation orient)
    {
        orientation_ = orient;
    }

    public override sc_kObjectOrientation getOrientation()
    {
        return orientation_;
    }

    /// <summary>
    /// Forces the object type to habitant and reads orientation (0 when absent) before running the
    /// base populate, then returns the base result. A base failure still leaves these two fields
    /// set.
    /// </summary>
    public override bool populate(ELMap aMap)
    {
        objectType_ = sc_kObjectType.sc_kObjectTypeHabitant;
        orientation_ = (sc_kObjectOrientation)aMap.getIntValueForKey("orientation", 0);
        return base.populate(aMap);
    }

    /// <summary>
    /// Returns None when there is no VG object. Otherwise it returns the product's animal type; the
    /// cast to SCVGHabitantProduct throws if the VG object is another type.
    /// </summary>
    public virtual sc_kAnimalType getHabitatType()
    {
        sc_kAnimalType orientation = sc_kAnimalType.sc_kAnimalTypeNone;
        VGObject pProduct = getVGObject();
        if (null == pProduct)
            return orientation;

        return orientation = (sc_kAnimalType)((SCVGHabitantProduct)pProduct).getAnimalType();
    }

    /// <summary>
    /// Counts the animals that the shared game state's animal manager files under this object's
    /// client id. The result is 0 when there is no VG object or the manager returns null.
    /// </summary>
    public virtual int getAnimalCount()
    {
        int count = 0;
        if (null == getVGObject())
            return count;

        ELArray animalsArr = null;
        animalsArr = SCGameState.sharedGameState(true).getAnimalManager().getAnimalsOfHabitat(getClientId());
        if (null != animalsArr)
        {
            count = (int)animalsArr.count();
        }
        return count;
    }

    /// <summary>
    /// Returns null when there is no VG object, the same guard used by getAnimalCount.
    /// </summary>
    public virtual ELArray getAnimalsArray()
    {
        ELArray animalsArr = null;
        if (null == getVGObject())
            return animalsArr;

        animalsArr = SCGameState.sharedGameState(true).getAnimalManager().getAnimalsOfHabitat(getClientId());
        return animalsArr;
    }

    /// <summary>
    /// Ignores pOrientation and caches the product's folder path on the first call, the same way
    /// SCDecoration does.
    /// </summary>
    public override string getImagesPath(sc_kObjectOrientation pOrientation)
    {
        if (folderPath_.Equals(""))
        {
            SCVGProduct lPProduct = (SCVGProduct)getVGObject();
            folderPath_ = SCUtil.getResourceFolderPath(lPProduct, kGResourceType.kGResourceTypeZip);
        }
        return folderPath_ + "1";
    }


    /// <summary>
    /// Empty when there are no animals. OutputReady as soon as any animal, checked in order,
    /// reports Productive for this object's store key; otherwise Filled. For example, with three
    /// animals where only the third is productive, the result is OutputReady after three checks.
    /// </summary>
    public virtual sc_kHabitantState getCurrentstate()
    {

        ELArray animalsArr = getAnimalsArray();
        int count = 0;
        if (null != animalsArr)
            count = (int)animalsArr.count();
        if (count <= 0)
            return sc_kHabitantState.sc_kHabitantStateEmpty;

        for (int i = 0; i < count; i++)
        {
            SCAnimal animal = (SCAnimal)animalsArr.getValueAtIndex(i);
            if (animal.getCurrentstate(getStoreKey()) == sc_kAnimalState.sc_kAnimalStateProductive)
            {
                return sc_kHabitantState.sc_kHabitantStateOutputReady;
            }
        }
        return sc_kHabitantState.sc_kHabitantStateFilled;
    }

    public ELMap getMapR()
    {
        ELMap map = base.getMapR();
        map.setKeyValue("orientation", new ELInt((int)orientation_));
        return map;
    }

    /// <summary>
    /// Only closes the base text with a brace, so orientation does not appear in this JSON even
    /// though getMapR writes it.
    /// </summary>
    public override string getAsJSON()
    {
        return base.getAsJSON() + "}";
    }
}
