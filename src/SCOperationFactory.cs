using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the palette slot for the selected object by adding an operation component to the next
/// free big window cell.
/// </summary>
public class SCOperationFactory : MonoBehaviour
{
    public static SCOperationFactory Instance;

    public Sprite emptyCell;

    public Sprite BgCell;

    public List<SCOperationsReff> sCOperationsReff;

    public List<GameObject> BigWindowImages;
    public int index = 0;

    /// <summary>
    /// Order in which the palette cells are filled, one table per layout. The running index walks
    /// through it.
    /// </summary>
    int[] MapFull = new int[] { 3, 4, 6, 7, 9, 10, 0, 1, 2, 5, 8, 11, 12, 13, 14, 15, 16, 17, 18, 19 };
    int[] maphalf = new int[] { 3, 4, 6, 7, 9, 10, 0, 1, 2, 5, 8, 11, 12, 13 };
    int[] mapQuarter = new int[] { 3, 6, 9, 0, 2, 8, 12 };

    private AttributeMaping isUseFullMapping;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// index must stay below the active table's length: 7 for Quarter, 14 for Half, 20 for Full.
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
    /// Call before filling a new palette. It resets the fill index and blanks every cell.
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
    /// Returns null when nothing is selected or the object type has no operation. Every successful
    /// case uses up one cell and increments index.
    /// </summary>
    public SCOperation createObjectR(string key, string itemImagePath, Vector3 initialPosition, AttributeMaping isUseFullMapping)
    {
        this.isUseFullMapping = isUseFullMapping;

        SCUIObject sCUIObject = SCMainController.sharedMainController().selectedObject_;

        if (sCUIObject == null)
        {
            return null;
        }

        sc_kObjectType objectType = sCUIObject.getObjectType();


        SCOperation sCOperation = null;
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

                    SCPllowPatchOperation sCPllowPatchOperation = (SCPllowPatchOperation)BigWindowImages[GetCurrentIndex()].AddComponent(typeof(SCPllowPatchOperation));
                    BigWindowImages[GetCurrentIndex()].SetActive(true);
                    SetCellBG(GetCurrentIndex());
                    sCPllowPatchOperation.Initialize();
                    SCPllowPatchOperation sCPllowPatchOperation2 = sCPllowPatchOperation.spriteWithImage(itemImagePath);

                    index++;

                    SCUIPllowPatch sCPllowPatch = (SCUIPllowPatch)sCUIObject;
                    // A filled patch offers the knife (harvest). Any other state offers seeds.
                    if (sCPllowPatch.getCurrentstate() == sc_kPatchState.sc_kPatchStateFilled)
                    {
                        sCPllowPatchOperation2.setOperationType(sc_kPllowOperationType.sc_Knife);

                    }
                    else
                    {
                        sCPllowPatchOperation2.setOperationType(sc_kPllowOperationType.sc_crop);
                    }
                    sCOperation = sCPllowPatchOperation2;
                    break;
                }
            case sc_kObjectType.sc_kObjectTypeTree:
                {
                    foreach (SCOperation oldComponent in BigWindowImages[GetCurrentIndex()].GetComponents<SCOperation>())
                    {
                        GameObject.Destroy(oldComponent);
                    }

                    SCTreeOperation sCTreeOperation = (SCTreeOperation)BigWindowImages[GetCurrentIndex()].AddComponent(typeof(SCTreeOperation));
                    BigWindowImages[GetCurrentIndex()].SetActive(true);
                    SetCellBG(GetCurrentIndex());
                    sCTreeOperation.Initialize();
                    SCTreeOperation sCTreeOperation2 = sCTreeOperation.spriteWithImage(itemImagePath);

                    index++;
                    sCOperation = sCTreeOperation2;
                    break;
                }
            case sc_kObjectType.sc_kObjectTypeHabitant:
                {
                    foreach (SCOperation oldComponent in BigWindowImages[GetCurrentIndex()].GetComponents<SCOperation>())
                    {
                        GameObject.Destroy(oldComponent);
                    }

                    SCAnimalOperation sCAnimalOperation = (SCAnimalOperation)BigWindowImages[GetCurrentIndex()].AddComponent(typeof(SCAnimalOperation));
                    BigWindowImages[GetCurrentIndex()].SetActive(true);
                    SetCellBG(GetCurrentIndex());
                    sCAnimalOperation.Initialize();
                    SCAnimalOperation sCAnimalOperation2 = sCAnimalOperation.spriteWithImage(itemImagePath);

                    index++;
                    sCOperation = sCAnimalOperation2;
                    break;
                }
            case sc_kObjectType.sc_kObjectTypePetHouse:
                {
                    foreach (SCOperation oldComponent in BigWindowImages[GetCurrentIndex()].GetComponents<SCOperation>())
                    {
                        GameObject.Destroy(oldComponent);
                    }

                    SCPetOperation sCPetOperation = (SCPetOperation)BigWindowImages[GetCurrentIndex()].AddComponent(typeof(SCPetOperation));
                    BigWindowImages[GetCurrentIndex()].SetActive(true);
                    SetCellBG(GetCurrentIndex());
                    sCPetOperation.Initialize();
                    SCPetOperation sCPetOperation2 = sCPetOperation.spriteWithImage(itemImagePath);

                    index++;
                    sCOperation = sCPetOperation2;
                    break;
                }
            case sc_kObjectType.sc_kObjectTypeMaker:
                {
                    foreach (SCOperation oldComponent in BigWindowImages[GetCurrentIndex()].GetComponents<SCOperation>())
                    {
                        GameObject.Destroy(oldComponent);
                    }
                    SCMakerOperation sCMakerOperation = (SCMakerOperation)BigWindowImages[GetCurrentIndex()].AddComponent(typeof(SCMakerOperation));
                    BigWindowImages[GetCurrentIndex()].SetActive(true);
                    SetCellBG(GetCurrentIndex());
                    sCMakerOperation.Initialize();
                    SCMakerOperation sCMakerOperation2 = sCMakerOperation.spriteWithImage(itemImagePath);

                    index++;
                    sCOperation = sCMakerOperation2;
                    break;
                }
            case sc_kObjectType.sc_kObjectTypeObstacle:
                {
                    foreach (SCOperation oldComponent in BigWindowImages[GetCurrentIndex()].GetComponents<SCOperation>())
                    {
                        GameObject.Destroy(oldComponent);
                    }

                    SCObstacleOperation sCObstacleOperation = (SCObstacleOperation)BigWindowImages[GetCurrentIndex()].AddComponent(typeof(SCObstacleOperation));
                    BigWindowImages[GetCurrentIndex()].SetActive(true);
                    SetCellBG(GetCurrentIndex());
                    sCObstacleOperation.Initialize();
                    SCObstacleOperation sCObstacleOperation2 = sCObstacleOperation.spriteWithImage(itemImagePath);

                    index++;
                    sCOperation = sCObstacleOperation2;
                    break;
                }
        }

        // Slots below the item's visible-from level are shown locked. Items not in VGObject keep
        // whatever setEnabled state the cell had.
        if (VGObject.getObjectForKey(key) != null)
		{
			SCVGStorageOperationProduct sCVGStorageOperationProduct = (SCVGStorageOperationProduct)VGObject.getObjectForKey(key);
			if (sCVGStorageOperationProduct != null)
			{
				int visibleFromLevel = sCVGStorageOperationProduct.getVisibleFromLevel();
                if (SCGameState.sharedGameState().getUser().getLevel() < visibleFromLevel && sCOperation != null)
				{
					sCOperation.setEnabled(false);
				}
				else if (sCOperation != null)
				{
					sCOperation.setEnabled(true);
				}
			}
		}

		// setKey runs last so the count is refreshed after the lock state has hidden or shown the
		// badge.
		if (sCOperation != null)
		{
			sCOperation.setKey(key);
		}

		return sCOperation;
	}
}
