/*
 * Shows a mole mine as a fixed object that cannot be moved, rotated, deleted or moved to
 * inventory, with its animation and reward icons following the state held in its SCMoleMineModel.
 * replaceImagewithCCbi takes the shared SCMoleMine instance for animation, touches go to the
 * SCMoleMine child, and speed-ups go to the game state's mole mine manager. renderOutputs builds
 * one hidden sprite per reward key and shows only the last, and
 * removeOutPutIconAndPlayConfettiEffect removes them one at a time from the end.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Rendering;

public class SCUIMoleMine : SCUIObject
{
	[SerializeField]
	GameObject outputNode;
	int removeOutPutTag_;
	bool isTouchable;
	SCMoleMine moleMine_;
	SCMoleMineModel modelObject_;

	List<GameObject> outputSpritesArray;
	
	/// <summary>
	/// outputSpritesArray is created only in Initialize, so renderOutputs and
	/// removeOutPutIconAndPlayConfettiEffect rely on Initialize having run.
	/// </summary>
	public SCUIMoleMine(SCMoleMineModel modelObject,Vector3 point) : base((SCObject)modelObject,(Vector2)point ,6035)
	{	
		isCcbi_ = true;
		isTouchable = true;
		modelObject_ = modelObject;
		removeOutPutTag_ = 0;
	}
	
	public override void Initialize(SCObject pModelObject, Vector2 position, int ZIndexOffset = 5041)
	{
		base.Initialize(pModelObject, position, ZIndexOffset);
		isCcbi_ = true;
		isTouchable = true;
		modelObject_ = (SCMoleMineModel)pModelObject;
		removeOutPutTag_ = 0;
		outputSpritesArray = new List<GameObject>();
	}
	public void playAnimation()
	{
		if(moleMine_)
		{
			kMoleMineState moleMineState = modelObject_.getMineState();
			moleMine_.playAnimation(moleMineState);
		}
	}
	
	public override bool getIsMovable()
	{
		return false;
	}

	public void activateTouch()
	{
		isTouchable = true;
	}
	
	public Boolean getIsRotatable()
	{
		return false;
	}
	
	public Boolean getIsDeletable()
	{
		return false;
	}
	
	public void replaceImagewithCCbi(Boolean isNewCreation)
	{
		SCMoleMine moleMine = SCMoleMine.getInstance();
		moleMine_ = moleMine;
		playAnimation();
	}
	
	public Boolean getIsInventoryMovable()
	{
		return false;
	}

	public kMoleMineState getMineState()
	{
		return modelObject_.getMineState();
	}
	/// <summary>
	/// Forwards the touch to the SCMoleMine child and returns whether it handled it. When it did
	/// and the mine is now Free, the Free animation is played again; with no child the result is
	/// false.
	/// </summary>
	public bool confirmToucheOnMine(GridPoint modelPoint, Vector3 pixelPoint)
	{
		bool retValue = false;
		SCMoleMine temp = this.GetComponentInChildren< SCMoleMine>();
		if(temp)
		{
			retValue = temp.handleSingleTouchEvent(modelPoint,pixelPoint);
			SC.Log("MoleMine confirmToucheOnMine : %d" + retValue.ToString());
			if(retValue)
			{
				kMoleMineState moleMineState = modelObject_.getMineState();
				if(moleMineState == kMoleMineState.kMoleMineStateFree)
				{
					temp.playAnimation(moleMineState);
				}
			}
		}
		return retValue;
	}
	public override void speedUpCurrentProcess()
	{
		SCGameState.sharedGameState(true).getMoleMineManager().speedUpCurrentProcess();
	}
	/// <summary>
	/// Draws only in the Free and Completed states, when reward meta exists with at least one key.
	/// Old icons are destroyed before rebuilding, keys are walked in sets of five from the last
	/// down to index 0, and each icon sits at the node origin.
	/// </summary>
	public void renderOutputs()
	{
		kMoleMineState mineState = modelObject_.getMineState();
		switch(mineState)
		{
		case kMoleMineState.kMoleMineStateFree://outputs will be diplayed only, if mineState is Free or Completed
		case kMoleMineState.kMoleMineStateCompleted:
			ELMap tempData =modelObject_.getRewardMeta();
			if(tempData == null)
			{
				return;
			}
			ELArray tempKeys = tempData.getAllKeysN();
			if(tempKeys != null)
			{
				int count = tempKeys.count();
				if(count > 0)
				{
					removeOutPutTag_ = 0;
					foreach(GameObject oldOutput in outputSpritesArray)
					{
						Destroy(oldOutput);
					}
					outputSpritesArray.Clear();
					int numberOfSets = (int)count / 5;
					if(count % 5 != 0)		//hack for remainder.. alwayz 1 more row will b required for remaining images..
					{
						numberOfSets++;
					}
					for(int j=0; j<numberOfSets; j++)
					{
						int i = count - (5*j)-1;
						int k =0;
						if(i<5)
						{
							k = (5-i)-1;
						}
						// The index >= 0 bound stops the final, shorter set at the first key.
						for(int index = i; index >= i-4 && index >= 0; index--)
						{
							k++;
							
							String key = tempKeys.getStringValueAtIndex(index,"");
							if(! string.IsNullOrEmpty(key))
							{
							String tempItemMeta  = SCGameState.sharedGameState(true).getMoleMineManager().truncateAndGetItemKey(key,"-");
							String imagePath = "Common/large_coin_icon";
								// Keys that reduce to an empty item part get no icon.
								if(string.IsNullOrEmpty(tempItemMeta))
								{
									continue;
								}
								if(tempItemMeta=="large_gem_icon")
								{
									imagePath = "Common/large_gem_icon";
								}
								else if (tempItemMeta == "2_2_1") // coin
								{
									imagePath = "Common/large_coin_icon";
								}
								else
								{
									imagePath = SCUtil.getThumnailImagePath(tempItemMeta);
								}
								Vector3 imagePosition = new Vector3(0,60,0);
								GameObject outputObject = new GameObject();
								SpriteRenderer outputSprite = outputObject.AddComponent< SpriteRenderer >();
								outputSprite.sprite = SCUtil.LoadSprite(imagePath);
								outputSprite.sortingLayerName = "Items";
								outputObject.transform.parent = outputNode.transform;
								outputObject.transform.localPosition = Vector3.zero;
								outputObject.transform.localScale = Vector3.one;
						
								outputSpritesArray.Add(outputObject);
								//Only last 1 sprite is visible
								outputObject.SetActive(false);
							}
						}
					}
					if(outputSpritesArray.Count > 0)
					{
						outputSpritesArray[outputSpritesArray.Count - 1].SetActive(true);
					}
				}
			}
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Destroys the topmost icon and reveals the one now last; with no icons it does nothing.
	/// </summary>
	public void removeOutPutIconAndPlayConfettiEffect(Boolean isRemoveAll)
	{
		if(outputSpritesArray.Count > 0)
		{
			GameObject temp = outputSpritesArray[outputSpritesArray.Count - 1];
			outputSpritesArray.Remove(outputSpritesArray[outputSpritesArray.Count - 1]);
			Destroy(temp);
			if(outputSpritesArray.Count > 0)
			{
				outputSpritesArray[outputSpritesArray.Count - 1].SetActive(true);
			}
		}
	}
}
