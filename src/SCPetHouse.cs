/*
 * A habitat object for pets, built on SCHabitant, that starts facing front-left and records its
 * orientation in saved maps. populate forces the pet-house type and reads the orientation before
 * handing the rest to the base. Animal count, animal list and filled/empty state come from the pet
 * manager by this house's client id. Each of these treats a missing catalogue object as having no
 * animals.
 */
using UnityEngine;

public class SCPetHouse : SCHabitant
{
	string folderPath_;
	
	public SCPetHouse()
	{
		orientation_ = sc_kObjectOrientation.sc_kObjectOrientationFrontLeft;
	}
	
	public SCPetHouse(string clientId, GridPoint loc, string key, sc_kObjectType type) : base(clientId, loc, key, type)
	{
		orientation_ = sc_kObjectOrientation.sc_kObjectOrientationFrontLeft;
	}
	
	public override bool populate(ELMap aMap)
	{
		setObjectType(sc_kObjectType.sc_kObjectTypePetHouse);
		// The orientation is read as 0 when the key is missing.
		orientation_ = (sc_kObjectOrientation)aMap.getIntValueForKey("orientation",0);
		
		return base.populate(aMap);
	}
	
	public sc_kAnimalType getHabitatType()
	{
		sc_kAnimalType animalType = sc_kAnimalType.sc_kAnimalTypeNone;
		
		VGObject vgObj = getVGObject();
		if(vgObj == null)
		{
			return animalType;
		}
		
		// The catalogue product's animal type is cast to sc_kAnimalType; without a catalogue
		// object the type stays None.
		animalType = (sc_kAnimalType)((SCVGPetHouseProduct)vgObj).getAnimalType();
		return animalType;
		
	}
	
	public int getAnimalCount()
	{
		int animalCount = 0;
		
		if(getVGObject()==null)
		{
			return animalCount;
		}
		
		ELArray petArray = null;
		petArray = SCGameState.sharedGameState().getPetManager().getAnimalsOfHabitat(getClientId());
		if(petArray != null)
			animalCount = petArray.count();
		
		return animalCount;
	}
	
	public ELArray getAnimalsArray()
	{
		ELArray petArray = null;
		
		if(getVGObject()==null)
		{
			return petArray;
		}
		
		petArray = SCGameState.sharedGameState().getPetManager().getAnimalsOfHabitat(getClientId());
		
		return petArray;
	}

	public sc_kHabitantState getCurrentstate()
	{
		ELArray petArray = getAnimalsArray();
		// Empty when there is no list or no animals, Filled otherwise.
		if(petArray == null || petArray.count()<= 0)
		{
			return sc_kHabitantState.sc_kHabitantStateEmpty;
		}
		else
			return sc_kHabitantState.sc_kHabitantStateFilled;
	}
		
	
	
	public ELMap getMapR()
	{
		ELMap map = base.getMapR();
		// Adds the orientation as an int to the base map so populate can read it back.
		map.setKeyValue("orientation",new ELInt((int)this.orientation_));
		return map;
	}
}
