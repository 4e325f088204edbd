/*
 * Creates farm item models and their Unity scene objects. createObject builds a model at a grid
 * location through createModelObjectR and passes it, with a world position, to
 * getUIObjectFromModelR. createUIObjectFromModelR does the same for an existing model, taking the
 * position from its grid point. getUIObjectFromModelR switches on the object type, instantiates
 * the matching prefab held by the main controller, and casts the model to the class that type
 * implies. It then calls Initialize on the new component. Many kinds are parented under static
 * container GameObjects that are created on first use and shared by every later call.
 */
using UnityEngine;

public class SCUIObjectFactory : MonoBehaviour
{
	/// <summary>
	/// Container objects are created lazily by name. Unity's == null is also true for a destroyed
	/// object, so a destroyed container is rebuilt the next time it is needed.
	/// </summary>
	private static GameObject DecorationObjects;
	private static GameObject AnimalsObjects;
	private static GameObject PetObjects;
	private static GameObject PetHouseObjects;
	private static GameObject CropObjects;
	private static GameObject MakerObjects;
	private static GameObject HabitantObjects;
	private static GameObject ExpansionsObjects;
	private static GameObject ExpansionsBorderObjects;
	private static GameObject ObstaclesObjects;
	public static SCUIObject createObject(VGObject vgObject, GridPoint location, Vector2 position, sc_kObjectType objType)
	{
		string pServerId = "1";

		// The client id depends on whether the player is visiting a neighbour's farm.
		bool isVisiting = SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeVisitingNeighbor;
		string pClientId = SCGameState.sharedGameState().getClientId(isVisiting);

		int xPoint = location.x;
		int yPoint = location.y;
		string objKey = vgObject.getKey();
		// Special decorations are mapped to plain decorations before either switch runs, so both
		// the model and the UI take the decoration branch.
		if (objType == sc_kObjectType.sc_kObjectTypeSpecialDecoration) {
			objType = sc_kObjectType.sc_kObjectTypeDecoration;
		}

		SCObject modelObject = createModelObjectR(pServerId, pClientId, xPoint, yPoint, objKey, objType);
		return getUIObjectFromModelR(modelObject, objType, position);
	}

	/// <summary>
	/// Chooses an obstacle prefab by the obstacle's meta key and parents it under the shared
	/// Obstacles container. Any key not listed falls back to the same prefab as "1_8_3".
	/// </summary>
	private static GameObject getObstacleObject(string pItemKey){
		Debug.Log("getObstacleObject+++Cynenex++++ "+ pItemKey);
		if (ObstaclesObjects == null) {
			ObstaclesObjects = new GameObject("Obstacles");
		}  
		GameObject obstacle = null;
		switch (pItemKey) {
		case "1_8_1":
			obstacle = Instantiate(SCMainController.sharedMainController().obsStoneOnePrefab,ObstaclesObjects.transform);
			break;
		case "1_8_2":
			obstacle = Instantiate(SCMainController.sharedMainController().obsTreeOnePrefab,ObstaclesObjects.transform);
			break;
		case "1_8_3":
			obstacle = Instantiate(SCMainController.sharedMainController().obsTreeTwoPrefab,ObstaclesObjects.transform);
			break;
		case "1_8_4":
			obstacle = Instantiate(SCMainController.sharedMainController().obsStoneTwoPrefab,ObstaclesObjects.transform);
			break;
		case "1_8_5":
			obstacle = Instantiate(SCMainController.sharedMainController().obsTreeRedPrefab,ObstaclesObjects.transform);
			break;
		case "1_8_6":
			obstacle = Instantiate(SCMainController.sharedMainController().obsTreeOrngPrefab,ObstaclesObjects.transform);
			break;
		default:
			obstacle = Instantiate(SCMainController.sharedMainController().obsTreeTwoPrefab,ObstaclesObjects.transform);
			break;
		}
	
		return obstacle;

	}

	/// <summary>
	/// Both the type and the grid location come from the model itself, and SCSettings converts the
	/// grid point to a world position.
	/// </summary>
	public static SCUIObject createUIObjectFromModelR(SCObject modelObject)
	{
		GridPoint location = modelObject.getLocation();
		sc_kObjectType objectType = modelObject.getObjectType();

		Vector2 position = SCSettings.GetPositionAtGridPoint(location);
		
		return getUIObjectFromModelR(modelObject, objectType, position);
	}

	/// <summary>
	/// The model must be of the class that objtype implies, because each branch uses an explicit
	/// cast that throws InvalidCastException otherwise. The road side shop, mail box, gift shop and
	/// event board types return null, so callers must handle a null result.
	/// </summary>
	public static SCUIObject getUIObjectFromModelR(SCObject modelObject, sc_kObjectType objtype, Vector2 position)
	{
		switch(objtype) 
		{	
		case sc_kObjectType.sc_kObjectTypeAnimal:
			if (AnimalsObjects== null) {
				AnimalsObjects = new GameObject("Animals");
			}
			SCAnimal modelAnimal  = (SCAnimal)modelObject;
			SCUIAnimal uiAnimal = Instantiate(SCMainController.sharedMainController().animalPrefab,AnimalsObjects.transform).GetComponent<SCUIAnimal>();
			
			uiAnimal.Initialize(modelAnimal, position, 6035);
			return uiAnimal;
		case sc_kObjectType.sc_kObjectTypePets:
			if (PetObjects== null) {
				PetObjects = new GameObject("Pets");
			}
			SCPet pet  = (SCPet)modelObject;
			// Unlike animals, the pet instance is not parented under the Pets container; it is
			// created at the scene root.
			SCUIPet uipet = Instantiate(SCMainController.sharedMainController().petPrefab).GetComponent<SCUIPet>();
			
			uipet.Initialize(pet, position, 6035);
			
			return uipet;
		case sc_kObjectType.sc_kObjectTypeDecorationBarn: 
			SCStorage decoBarn = (SCStorage)modelObject;
			
			// Barn and storage both use an SCStorage model and an SCUIStorage component and differ
			// only in prefab. Neither is parented, and each has its transform placed before
			// Initialize.
			GameObject clonedBarn = UnityEngine.Object.Instantiate(SCMainController.sharedMainController().StorageBarnPrefeb) as GameObject;
			SCUIObject uiBarn = clonedBarn.GetComponent<SCUIStorage>();
			  
			clonedBarn.transform.position = position;
			uiBarn.Initialize(decoBarn, position, 6035);
			return uiBarn;
		case sc_kObjectType.sc_kObjectTypeDecorationStorage:
			SCStorage decoStorage = (SCStorage)modelObject;
			
			GameObject clonedStorage = UnityEngine.Object.Instantiate(SCMainController.sharedMainController().StoragePrefeb) as GameObject;
			SCUIObject uiStorage = clonedStorage.GetComponent<SCUIStorage>();
			
			clonedStorage.transform.position = position;
			uiStorage.Initialize(decoStorage, position, 6035);
			return uiStorage;
		case sc_kObjectType.sc_kObjectTypeDecoration:
		case sc_kObjectType.sc_kObjectTypeSpecialDecoration:
			if (DecorationObjects== null) {
				DecorationObjects = new GameObject("Decorations");
			}

			SCDecoration decoration = (SCDecoration)modelObject;
			
			GameObject clonedDecoration = UnityEngine.Object.Instantiate(SCMainController.sharedMainController().decorationsPrefab,DecorationObjects.transform) as GameObject;
			SCUIDecoration uiDeco = clonedDecoration.GetComponent<SCUIDecoration>();
			
			clonedDecoration.transform.position = position;
			uiDeco.Initialize(decoration, position);
			return uiDeco;
		case sc_kObjectType.sc_kObjectTypeOrdersBoard:
			GameObject clonedOrderBoard = UnityEngine.Object.Instantiate(SCMainController.sharedMainController().ordersBoardPrefab) as GameObject;
			// The new board's SCOrdersBoard component is handed to the truck order manager when it
			// is created, before the featured item is initialized.
			SCGameState.sharedGameState().getTruckOrderManager().setSCOrdersBoard(clonedOrderBoard.GetComponent<SCOrdersBoard>());
			SCUIFeaturedItem uiObj = clonedOrderBoard.GetComponent<SCUIFeaturedItem>();
			SCFeaturedItem modelFeaturedItem = (SCFeaturedItem)modelObject;
			uiObj.Initialize(modelFeaturedItem, position, 2500);
			return uiObj;
		case sc_kObjectType.sc_kObjectTypeHome:
			GameObject clonedHome = UnityEngine.Object.Instantiate(SCMainController.sharedMainController().homePrefabs) as GameObject;
			SCUIFeaturedItem uiHomeObj = clonedHome.GetComponent<SCUIFeaturedItem>();
			SCFeaturedItem modelHome = (SCFeaturedItem)modelObject;
			uiHomeObj.Initialize(modelHome, position, 2500);
			
			// display award notification
			int firstClaimIndex = SCGameState.sharedGameState().getQuestManager().getFirstClaimableQuestIndex();
			// The award icon is built only when a quest can be claimed; showAward is false while
			// visiting a neighbour, which keeps it from showing on someone else's farm.
			bool showAward = true;
			if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeVisitingNeighbor)
				showAward = false;
			if (firstClaimIndex != -1)
				uiHomeObj.showNotificationSprite(showAward, "awardIcon");
			return uiHomeObj;
		case sc_kObjectType.sc_kObjectTypePetHouse:
			if (PetHouseObjects== null) {
				PetHouseObjects = new GameObject("PetHouse");
			}
			SCPetHouse modelPetHouse  = (SCPetHouse)modelObject;
			GameObject clonedPetHouse = UnityEngine.Object.Instantiate(SCMainController.sharedMainController().petHousePrefab,PetHouseObjects.transform) as GameObject;
			SCUIPetHouse uiPetHouse = clonedPetHouse.GetComponent<SCUIPetHouse>();
			
			clonedPetHouse.transform.position = position;
			uiPetHouse.Initialize(modelPetHouse, position, 6035);
			return uiPetHouse;
		case sc_kObjectType.sc_kObjectTypeHabitant:
			if (HabitantObjects== null) {
				HabitantObjects = new GameObject("Habitants");
			}
			SCHabitant habitantModel = (SCHabitant)modelObject;
			SCUIHabitant uiHab = Instantiate(SCMainController.sharedMainController().habitantprefab,HabitantObjects.transform).GetComponent<SCUIHabitant>();
			uiHab.Initialize(habitantModel, position, 6035);
			return uiHab;
		case sc_kObjectType.sc_kObjectTypePatch:
			if (CropObjects== null) {
				CropObjects = new GameObject("Crops");
			}
			SCPllowPatch pllowPatchModel = (SCPllowPatch)modelObject;
			GameObject clonedPllowPatch = UnityEngine.Object.Instantiate(SCMainController.sharedMainController().pllowPatchPrefeb,CropObjects.transform) as GameObject;
			SCUIPllowPatch uiPllowPatch = clonedPllowPatch.GetComponent<SCUIPllowPatch>();
			
			clonedPllowPatch.transform.position = position;
			uiPllowPatch.Initialize(pllowPatchModel, position, 2500);
			return uiPllowPatch;
		case sc_kObjectType.sc_kObjectTypeMaker:
			if (MakerObjects== null) {
				MakerObjects = new GameObject("Makers");
			}
			SCMaker makerModel = (SCMaker)modelObject;
			GameObject clonedMaker = UnityEngine.Object.Instantiate(SCMainController.sharedMainController().makersPrefab,MakerObjects.transform) as GameObject;
			SCUIMaker uiMaker = clonedMaker.GetComponent<SCUIMaker>();
			
			clonedMaker.transform.position = position;
			uiMaker.Initialize(makerModel, position, 2500);
			return uiMaker;
		case sc_kObjectType.sc_kObjectTypeTree:
			SCTrees treeModel = (SCTrees)modelObject;
			
			GameObject clonedTreeObj = UnityEngine.Object.Instantiate(SCMainController.sharedMainController().fruitTreePrefab) as GameObject;
			SCUITree uiTreeObj = clonedTreeObj.GetComponent<SCUITree>();
			clonedTreeObj.transform.position = position;
			
			uiTreeObj.Initialize(treeModel, position, 5041);
			return uiTreeObj;
		case sc_kObjectType.sc_kObjectTypeObstacle:
			SCObstacle modelObstacle = (SCObstacle)modelObject;
			// getObstacleObject already parents the instance, so only the position is set here.
			GameObject clonedObsObj = getObstacleObject(modelObstacle.getMetaModel().getKey());
			SCUIObstacle uiObsObj = clonedObsObj.GetComponent<SCUIObstacle>();
			clonedObsObj.transform.position = position;
			
		
			uiObsObj.Initialize(modelObstacle, position, 6035);
			return uiObsObj;
		case sc_kObjectType.sc_kObjectTypeExpansion: 
			if(ExpansionsObjects == null){
				ExpansionsObjects = new GameObject("Expansions");
			}
			GameObject clonedExpansionObhj = UnityEngine.Object.Instantiate(SCMainController.sharedMainController().expansionPrefab,ExpansionsObjects.transform);
			SCUIExpansion uiExpansionObhj = clonedExpansionObhj.GetComponent<SCUIExpansion>();
			SCExpansion modelExpansion = (SCExpansion)modelObject;
			clonedExpansionObhj.transform.position = position;
			uiExpansionObhj.Initialize(modelExpansion, position, 6035);
			// The border is drawn only after Initialize, so the border manager receives a fully
			// set-up expansion.
			SCExpansionBorderManager.sharedExpansionBorderManager().drawBorderAroundObject(uiExpansionObhj);
			return uiExpansionObhj;
		case sc_kObjectType.sc_kObjectTypeExpansionBorder:
			if(ExpansionsBorderObjects  == null){
				ExpansionsBorderObjects  = new GameObject("ExpansionsBorders");
			}
			GameObject clonedExpansionBorderObhj = UnityEngine.Object.Instantiate(SCMainController.sharedMainController().expansionBorderPrefab,ExpansionsBorderObjects.transform);
			SCUIExpansionBorder uiExpansionBorderObhj = clonedExpansionBorderObhj.GetComponent<SCUIExpansionBorder>();
			SCExpansionBorder modelExpansionBorder = (SCExpansionBorder)modelObject;
			clonedExpansionBorderObhj.transform.position = position;
			uiExpansionBorderObhj.Initialize(modelExpansionBorder, position, 6035);
			return uiExpansionBorderObhj;
		default:
			// Unmatched types get a bare GameObject named "SCUIObject" with the base component
			// added, not a prefab.
			SCUIObject uiDefault = new GameObject("SCUIObject").AddComponent<SCUIObject>();
			uiDefault.Initialize(modelObject, position, 6035);
			return uiDefault;

		// These cases come after default in source order but still match first. Each one breaks to
		// the final return null.
		case sc_kObjectType.sc_kObjectTypeRoadSideShop:
			break;
		case sc_kObjectType.sc_kObjectTypeMailBox:
			break;
		case sc_kObjectType.sc_kObjectTypeGiftShop:
			break;
		case sc_kObjectType.sc_kObjectTypeEventBoard:
			break;
		}     

		return null;
	}

	/// <summary>
	/// Builds a GridPoint and then the model class for the type. Home and orders board share
	/// SCFeaturedItem but keep their own type, and barn and storage share SCStorage. Special
	/// decorations are stored with the plain decoration type, and any other type becomes a base
	/// SCObject.
	/// </summary>
	public static SCObject createModelObjectR(string serverId, string clientId, int x, int y, string key, sc_kObjectType type)
	{
		GridPoint location = new GridPoint(x, y);

		switch(type)
		{
		case sc_kObjectType.sc_kObjectTypeAnimal:
			SCAnimal modelAnimal = new SCAnimal(clientId, location, key, type);
			return modelAnimal;
		case sc_kObjectType.sc_kObjectTypePets:
			SCPet modelPet = new SCPet(clientId, location, key, type);
			return modelPet;
		case sc_kObjectType.sc_kObjectTypeDecoration:
		case sc_kObjectType.sc_kObjectTypeSpecialDecoration:
			SCDecoration modelDecoration = new SCDecoration(clientId, location, key, sc_kObjectType.sc_kObjectTypeDecoration);
			return modelDecoration;
		case sc_kObjectType.sc_kObjectTypeHome:
		case sc_kObjectType.sc_kObjectTypeOrdersBoard:
			SCFeaturedItem modelFeaturedItem = new SCFeaturedItem(clientId, location, key, type);
			return modelFeaturedItem;
		case sc_kObjectType.sc_kObjectTypeDecorationBarn:
		case sc_kObjectType.sc_kObjectTypeDecorationStorage:
			SCStorage modelStoreage = new SCStorage(clientId, location, key, type);
			return modelStoreage;
		case sc_kObjectType.sc_kObjectTypePetHouse:
			SCPetHouse modelPetHouse = new SCPetHouse(clientId, location, key, type);
			return modelPetHouse;
		case sc_kObjectType.sc_kObjectTypeHabitant:
			SCHabitant modelHabitant = new SCHabitant(clientId, location, key, type);
			return modelHabitant;
		case sc_kObjectType.sc_kObjectTypePatch:
			SCPllowPatch modelPllowPatch = new SCPllowPatch(clientId, location, key, type);
			return modelPllowPatch;
		case sc_kObjectType.sc_kObjectTypeMaker:
			SCMaker modelMaker = new SCMaker(clientId, location, key, type);
			return modelMaker;
		case sc_kObjectType.sc_kObjectTypeTree:
			SCTrees modelTree = new SCTrees(clientId, location, key, type);
			return modelTree;
		case sc_kObjectType.sc_kObjectTypeObstacle:
			SCObstacle modelObstacle = new SCObstacle(clientId, location, key, type);
			return modelObstacle;
		default:
			SCObject modelObj = new SCObject(clientId, location, key, type);
			return modelObj;
		}
	}
  
}
