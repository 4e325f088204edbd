/*
 * A singleton that fills the attribute window's cells with operation components. createObjectR
 * maps the running index through one of three cell-order tables, then replaces any SCOperation in
 * that cell with a subclass chosen by the selected object's type. It activates the cell, sets its
 * backdrop, initializes the component and advances the index. Finally it locks operations whose
 * product is above the user's level and assigns the key. RestIndex should precede filling a fresh
 * window, since index only grows and each table has a fixed length.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SCOperationFactory : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake only; later instances leave it unchanged.
    /// </summary>
    public static SCOperationFactory Instance;

    public Sprite emptyCell;

    public Sprite BgCell;

    /// <summary>
    /// Indexed by cell number, like BigWindowImages, so the two lists must stay aligned cell for
    /// cell.
    /// </summary>
    public List<SCOperationsReff> sCOperationsReff;

    public List<GameObject> BigWindowImages;
    /// <summary>
    /// The count of operations placed since RestIndex. It is a position in the mapping table, not a
    /// cell number.
    /// </summary>
    public int index = 0;

    /// <summary>
    /// Cell numbers in fill order, with 20, 14 and 7 entries. Example: under Quarter with index 2,
    /// mapQuarter[2] = 9, so the third operation goes to cell 9. An index past a table's length
    /// throws.
    /// </summary>
    int[] MapFull = new int[] { 3, 4, 6, 7, 9, 10, 0, 1, 2, 5, 8, 11, 12, 13, 14, 15, 16, 17, 18, 19 };
    int[] maphalf = new int[] { 3, 4, 6, 7, 9, 10, 0, 1, 2, 5, 8, 11, 12, 13 };
    int[] mapQuarter = new int[] { 3, 6, 9, 0, 2, 8, 12 };

    /// <summary>
    /// Overwritten on every createObjectR call, and read by GetCurrentIndex.
    /// </summary>
    private AttributeMaping isUseFullMapping;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Any mapping other than Quarter or Half falls through to the full table.
    /// </summary>
    public int GetCurrentIndex()
    {
        if (isUseFullMapping == AttributeMaping.Quarter)
        {
            return mapQuarter[index];
        }
        else if (isUseFullMapping == AttributeMaping.Half)
        {
            return maphalf[index];
        }
        else
        {
            return MapFull[index];
        }
    }

    /// <summary>
    /// Resets placement and clears every cell's lock, label and backdrop. It neither deactivates
    /// the cell objects nor removes their components.
    /// </summary>
    public void RestIndex()
    {
        this.index = 0;
        for (int i = 0; i < sCOperationsReff.Count; i++)
        {
            sCOperationsReff[i].LockImage.enabled = false;
            sCOperationsReff[i].countLabel.enabled = false;
            SetCellBG(i, false);
        }
    }

    public void SetCellBG(int index, bool isSolid = true)
    {
        if (isSolid)
        {
            sCOperationsReff[index].BGCell.sprite = BgCell;
        }
        else
        {
            sCOperationsReff[index].BGCell.sprite = emptyCell;
        }
    }

    /// <summary>
    /// Returns null when nothing is selected or the type has no case. In that case index does not
    /// advance and no cell changes.
    /// </summary>
    public SCOperation createObjectR(string key, string itemImagePath, Vector3 initialPosition, AttributeMaping isUseFullMapping)
    {
        this.isUseFullMapping = isUseFullMapping;

        SCUIObject selectedObject = SCMainController.sharedMainController().selectedObject_;

        if (selectedObject == null)
        {
            return null;
        }

        sc_kObjectType objectType = selectedObject.getObjectType();


        SCOperation operation = null;
        switch (objectType)
        {
            case sc_kObjectType.sc_kObjectTypePatch:
                {
                    // A cell keeps only one SCOperation. Destroy is deferred, so a cell filled twice
                    // in one frame still holds the earlier ones: every one of them goes.
                    foreach (SCOperation oldComponent in BigWindowImages[GetCurrentIndex()].GetComponents<SCOperation>())
                    {
                        GameObject.Destroy(oldComponent);
                    }

                    // GetCurrentIndex is re-read several times before index++, and every read
                    // resolves to the same cell. The increment has to stay after all of them.
                    SCPllowPatchOperation patchComponent = (SCPllowPatchOperation)BigWindowImages[GetCurrentIndex()].AddComponent(typeof(SCPllowPatchOperation));
                    BigWindowImages[GetCurrentIndex()].SetActive(true);
                    SetCellBG(GetCurrentIndex());
                    patchComponent.Initialize();
                    SCPllowPatchOperation patchOperation = patchComponent.spriteWithImage(itemImagePath);

                    index++;

                    // The cast relies on a Patch-type selection being an SCUIPllowPatch. A filled
                    // patch gets the knife operation; any other state gets the crop operation.
                    SCUIPllowPatch patch = (SCUIPllowPatch)selectedObject;
                    if (patch.getCurrentstate() == sc_kPatchState.sc_kPatchStateFilled)
                    {
                        patchOperation.setOperationType(sc_kPllowOperationType.sc_Knife);

                    }
                    else
                    {
                        patchOperation.setOperationType(sc_kPllowOperationType.sc_crop);
                    }
                    operation = patchOperation;
                    break;
                }
            case sc_kObjectType.sc_kObjectTypeTree:
                {
                    foreach (SCOperation oldComponent in BigWindowImages[GetCurrentIndex()].GetComponents<SCOperation>())
                    {
                        GameObject.Destroy(oldComponent);
                    }

                    SCTreeOperation treeComponent = (SCTreeOperation)BigWindowImages[GetCurrentIndex()].AddComponent(typeof(SCTreeOperation));
                    BigWindowImages[GetCurrentIndex()].SetActive(true);
                    SetCellBG(GetCurrentIndex());
                    treeComponent.Initialize();
                    SCTreeOperation treeOperation = treeComponent.spriteWithImage(itemImagePath);

                    index++;
                    operation = treeOperation;
                    break;
                }
            case sc_kObjectType.sc_kObjectTypeHabitant:
                {
                    foreach (SCOperation oldComponent in BigWindowImages[GetCurrentIndex()].GetComponents<SCOperation>())
                    {
                        GameObject.Destroy(oldComponent);
                    }

                    SCAnimalOperation animalComponent = (SCAnimalOperation)BigWindowImages[GetCurrentIndex()].AddComponent(typeof(SCAnimalOperation));
                    BigWindowImages[GetCurrentIndex()].SetActive(true);
                    SetCellBG(GetCurrentIndex());
                    animalComponent.Initialize();
                    SCAnimalOperation animalOperation = animalComponent.spriteWithImage(itemImagePath);

                    index++;
                    operation = animalOperation;
                    break;
                }
            case sc_kObjectType.sc_kObjectTypePetHouse:
                {
                    foreach (SCOperation oldComponent in BigWindowImages[GetCurrentIndex()].GetComponents<SCOperation>())
                    {
                        GameObject.Destroy(oldComponent);
                    }

                    SCPetOperation petComponent = (SCPetOperation)BigWindowImages[GetCurrentIndex()].AddComponent(typeof(SCPetOperation));
                    BigWindowImages[GetCurrentIndex()].SetActive(true);
                    SetCellBG(GetCurrentIndex());
                    petComponent.Initialize();
                    SCPetOperation petOperation = petComponent.spriteWithImage(itemImagePath);

                    index++;
                    operation = petOperation;
                    break;
                }
            case sc_kObjectType.sc_kObjectTypeMaker:
                {
                    foreach (SCOperation oldComponent in BigWindowImages[GetCurrentIndex()].GetComponents<SCOperation>())
                    {
                        GameObject.Destroy(oldComponent);
                    }
                    SCMakerOperation makerComponent = (SCMakerOperation)BigWindowImages[GetCurrentIndex()].AddComponent(typeof(SCMakerOperation));
                    BigWindowImages[GetCurrentIndex()].SetActive(true);
                    SetCellBG(GetCurrentIndex());
                    makerComponent.Initialize();
                    SCMakerOperation makerOperation = makerComponent.spriteWithImage(itemImagePath);

                    index++;
                    operation = makerOperation;
                    break;
                }
            case sc_kObjectType.sc_kObjectTypeObstacle:
                {
                    foreach (SCOperation oldComponent in BigWindowImages[GetCurrentIndex()].GetComponents<SCOperation>())
                    {
                        GameObject.Destroy(oldComponent);
                    }

                    SCObstacleOperation obstacleComponent = (SCObstacleOperation)BigWindowImages[GetCurrentIndex()].AddComponent(typeof(SCObstacleOperation));
                    BigWindowImages[GetCurrentIndex()].SetActive(true);
                    SetCellBG(GetCurrentIndex());
                    obstacleComponent.Initialize();
                    SCObstacleOperation obstacleOperation = obstacleComponent.spriteWithImage(itemImagePath);

                    index++;
                    operation = obstacleOperation;
                    break;
                }
        }

        // Example: a product visible from level 5 with the user at level 3 is disabled, so its
        // lock shows and it cannot move. Keys with no stored object keep whatever enabled state
        // the component already had.
        if (VGObject.getObjectForKey(key) != null)
		{
			SCVGStorageOperationProduct product = (SCVGStorageOperationProduct)VGObject.getObjectForKey(key);
			if (product != null)
			{
				int visibleFromLevel = product.getVisibleFromLevel();
                if (SCGameState.sharedGameState().getUser().getLevel() < visibleFromLevel && operation != null)
				{
					operation.setEnabled(false);
				}
				else if (operation != null)
				{
					operation.setEnabled(true);
				}
			}
		}

		// setKey runs last, so the count is refreshed after any lock change from setEnabled.
		if (operation != null)
		{
			operation.setKey(key);
		}

		return operation;
	}
}
