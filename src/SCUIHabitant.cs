/*
 * Runs the view for one habitat and the animal views it holds. Either the constructor or
 * Initialize builds a map of which path points are taken and, for fenced products, loads the front
 * fence sprite. Animals arrive through addAnimalToHabitant for a newly placed animal or
 * populateAnimalsFromServer for the animals the animal manager already lists. Both paths give each
 * animal a free path point, parent it under this transform, add it to animalsArray_ and start a
 * coroutine that re-sorts drawing order every five seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SCUIHabitant : SCUIObject
{
	public SpriteRenderer frontBoundarySp_;
    private SCUIAnimal selectedAnimal_;
	private List<SCUIAnimal> animalsArray_;
	/// <summary>
	/// Path-point occupancy keyed by the point's index as a decimal string, for example "3"; true
	/// means an animal has claimed that point.
	/// </summary>
	private ELMap pathPointsStatusMap_;
	/// <summary>
	/// Stays null until the first animal arrives, and the null checks before StartCoroutine keep a
	/// second reorder loop from starting.
	/// </summary>
	private Coroutine scheduler;
	
	/// <summary>
	/// When the product is fenced, frontBoundarySp_ must already be assigned, because its sprite is
	/// set here.
	/// </summary>
	public SCUIHabitant(SCHabitant pModel, Vector2 position) : base(pModel, position, 6035)
	{
		pathPointsStatusMap_=null;
		animalsArray_=null;
        animalsArray_ = new List<SCUIAnimal>();
        initializePathPointsStatusMap();
		SCVGHabitantProduct habitantProd=(SCVGHabitantProduct)(((SCHabitant)modelObject_).getVGObject());
        string resourceDir = SCUtil.getResourceFolderPath(habitantProd, kGResourceType.kGResourceTypeZip);

        if (habitantProd.getIsFenced())
        {
            string frontBoundaryName = resourceDir + "2";
            frontBoundarySp_.sprite = SCUtil.LoadSprite(frontBoundaryName);
        }
	}
	
    /// <summary>
    /// The ZIndexOffset argument is ignored; 6035 is always passed to the base.
    /// </summary>
    public override void Initialize(SCObject pModelObject, Vector2 position, int ZIndexOffset = 6035)
    {
		base.Initialize(pModelObject, position, 6035);
        pathPointsStatusMap_=null;
        animalsArray_=null;
        animalsArray_ = new List<SCUIAnimal>();
        initializePathPointsStatusMap();
		SCVGHabitantProduct habitantProd=(SCVGHabitantProduct)(((SCHabitant)modelObject_).getVGObject());
        string resourceDir = SCUtil.getResourceFolderPath(habitantProd, kGResourceType.kGResourceTypeZip);

        if (habitantProd.getIsFenced())
        {
            string frontBoundaryName = resourceDir + "2";
            frontBoundarySp_.sprite = SCUtil.LoadSprite(frontBoundaryName);
        }
    }

    public SCUIHabitant()
    {
    }

	/// <summary>
	/// Loops with no exit, so it runs until Unity stops the coroutine, for example when the object
	/// is disabled or destroyed.
	/// </summary>
	private System.Collections.IEnumerator schedule()
	{
		while(true)
		{
			yield return new WaitForSeconds(5.0f);
			reOrderAnimals();
		}
	}
	
	private void initializePathPointsStatusMap()
	{
		pathPointsStatusMap_=new ELMap();
		ELArray pathPoints=((SCVGHabitantProduct)(modelObject_.getVGObject())).getPathPoints();
		// i holds the point count and j walks the indices, so every path point starts out free.
		for(int i = pathPoints.count(), j = 0; j < i; j++)
		{
			pathPointsStatusMap_.setKeyValue(j.ToString(), new ELBool(false));
		}
	}
	
	public void addAnimalToHabitant(SCUIAnimal pAnimal)
	{
		// Picking the point also frees the animal's previous point and marks the new one taken.
		GridPoint gridPt=getRandomTargetPointForAnimal(pAnimal);
		((SCAnimal)(pAnimal.modelObject_)).setPosition(gridPt);
		((SCAnimal)(pAnimal.modelObject_)).setFeedTime(0);
		((SCAnimal)(pAnimal.modelObject_)).setHabitateCid(modelObject_.getClientId());
        pAnimal.transform.SetParent(this.transform);
        pAnimal.transform.localPosition = new Vector2((float)gridPt.x, (float)gridPt.y);
		
		// Unlike populateAnimalsFromServer, this registers the animal with the shared manager,
		// since it is not listed there yet.
		SCGameState.sharedGameState(true).getAnimalManager().addAnimal((SCAnimal)(pAnimal.getobjectModel()));
		animalsArray_.Add(pAnimal);
		pAnimal.SetParent(this);
		pAnimal.transform.SetParent(transform);
		pAnimal.startCCBAnimation();
		if(animalsArray_.Count == 1 && scheduler == null)
		{
			scheduler = StartCoroutine(schedule());
		}
	}
	
	public void populateAnimalsFromServer()
	{
		SCAnimalManager animalManager=SCGameState.sharedGameState(true).getAnimalManager();
		if(animalManager == null)
		{
			return;
		}
		ELArray animalArray = animalManager.getAnimalsOfHabitat(modelObject_.getClientId());
		if(animalArray == null)
		{
			return;
		}
		int animalCount = animalArray.count();
		for(int i = 0; i < animalCount; i++)
		{
			// The model's position and feed time are left as they are; updateFromModel below
			// brings the view in line with the stored model.
			SCUIAnimal animal =(SCUIAnimal)(SCUIObjectFactory.createUIObjectFromModelR((SCAnimal)(animalArray.getValueAtIndex(i))));
			GridPoint gridPt=getRandomTargetPointForAnimal(animal);
            animal.transform.parent = this.transform;
            animal.transform.localPosition = new Vector2((float)gridPt.x, (float)gridPt.y);
			
			
			animalsArray_.Add(animal);
			animal.SetParent(this);
			animal.transform.SetParent(transform);
			animal.updateFromModel();

            
			// Sits inside the loop, so the reorder coroutine starts with the first animal loaded,
			// unless one is already running.
			if(animalsArray_.Count == 1 && scheduler == null)
			{
				scheduler = StartCoroutine(schedule());
			}
		}

		SCGameState gameState_=SCGameState.sharedGameState(true);
		SCTutorialManager tutorialManager=gameState_.getTutorialManager();
	    if(tutorialManager.isTutorialActive())
	    {
	        bool isSpeedUpEggDone = tutorialManager.isDone(kTutorialStep.kTutorialSpeedUpEggAction);
	        bool isCorrectTutorialStep = gameState_.getUser().getTutorialStep() ==  12;
	        // Marks the speed-up-egg tutorial step done only if it is not done yet, the user is on
	        // tutorial step 12 and every animal of the habitat is productive.
	        if(!isSpeedUpEggDone && isCorrectTutorialStep && checkAllAnimalsInState(sc_kAnimalState.sc_kAnimalStateProductive))
	        {
	            tutorialManager.setDone(kTutorialStep.kTutorialSpeedUpEggAction, 0.5f);
	        }
	    }
	}

	public Vector2 getAnimalContentSize(sc_kAnimalState state)
	{
		// The content size array is indexed by the enum's numeric value, so a state whose value is
		// 2 reads the third entry.
		SCVGContentSize contentSize=(SCVGContentSize)(((SCVGHabitantProduct)(modelObject_.getVGObject())).getContentSizeArray().getValueAtIndex((int)(state)));
		Vector2 result=new Vector2(contentSize.getWidth(),contentSize.getHeight());
		return result;
	}

   	public void setSelectedAnimal(SCUIAnimal pAnimal)
	{
        selectedAnimal_ = pAnimal;
    }
    
    /// <summary>
    /// Goes to the animal last passed to setSelectedAnimal; until that call, selectedAnimal_ is
    /// null.
    /// </summary>
    public override void speedUpCurrentProcess()
    {
        selectedAnimal_.speedUpCurrentProcess();
    }
    
    public int getAnimalLimitCount()
    {
        SCVGHabitantProduct habitantProd=(SCVGHabitantProduct)(modelObject_.getVGObject());
        if (habitantProd == null)
        {
            return 0;
        }
        return habitantProd.getLimitCount();
    }

	/// <summary>
	/// Each animal's sortingOrder becomes zIndex_ + 500 minus its local y, so an animal lower in
	/// the habitat draws in front. For example, zIndex_ 100 and y 40 give 560. The inner loop is
	/// only entered when there are at least two animals.
	/// </summary>
	private void reOrderAnimals()
	{
	    int animalArrCount = animalsArray_.Count;
		for(int i = 0; i < animalArrCount ;i++)
		{
			SCUIAnimal animalChild=animalsArray_[i];
			
			for(int j = 0 ; j < animalArrCount; j++)
			{
				if(i == j)
				{
					continue;
				}
				SCUIAnimal animalTemp=animalsArray_[j];
			    animalTemp.GetComponentInChildren<MeshRenderer>().sortingOrder = zIndex_ + 500 - (int)animalTemp.transform.localPosition.y;
                animalChild.GetComponentInChildren<MeshRenderer>().sortingOrder = zIndex_ + 500 - (int)animalChild.transform.localPosition.y;
                animalTemp.transform.SetParent(transform);

			}
		}
	}
	
	public GridPoint getRandomTargetPointForAnimal(SCUIAnimal animal)
	{
		ELArray pathPoints=((SCVGHabitantProduct)(modelObject_.getVGObject())).getPathPoints();
		int len = pathPoints.count();
		// The int overload of Random.Range excludes the upper bound, so with 5 points the first
		// pick is 0 to 3.
		int randomIndex = UnityEngine.Random.Range(0, len - 1);
		bool isPointUsed=pathPointsStatusMap_.getBoolValueForKey(randomIndex.ToString());
		// A taken pick is resolved by searching upward for a free index, then downward from the
		// pick. For example, with points 2 and 3 taken and a pick of 2, the upward search lands on
		// 4. If every point is taken, the original pick is kept even though it is taken.
		if(isPointUsed)
		{
			for(int i = randomIndex + 1; i < len; i++)
			{
				isPointUsed =pathPointsStatusMap_.getBoolValueForKey(i.ToString());
				//if point is free assign it to the animal
				if(!isPointUsed)
				{
					randomIndex = i;
					break;
				}
			}
			if(isPointUsed)
			{
				for(int i = randomIndex - 1; i >= 0; i--)
				{
					isPointUsed =pathPointsStatusMap_.getBoolValueForKey(i.ToString());
					//if point is free assign it to the animal
					if(!isPointUsed)
					{
						randomIndex = i;
						break;
					}
				}
			}
		}
		int previousIndex=animal.getCurrentPathPointIndex();
		// The previous index is freed only when it lies inside the path point range.
		if (previousIndex < len)
		{
			pathPointsStatusMap_.setKeyValue(previousIndex.ToString(), new ELBool(false));
		}
		animal.setCurrentPathPointIndex(randomIndex);
		pathPointsStatusMap_.setKeyValue(randomIndex.ToString() , new ELBool(true));
		SCVGPathPoints point = (SCVGPathPoints)(pathPoints.getValueAtIndex(randomIndex));
		return new GridPoint(point.getX(), point.getY());
	}
	
	public ELArray getFeedInfoArray()
	{
		return ((SCVGHabitantProduct)(modelObject_.getVGObject())).getFeedInfo();
	}

	public  ELArray getOutputInfoArray()
	{
		return ((SCVGHabitantProduct)(modelObject_.getVGObject())).getOutput();
	}

	public int getProductionTime()
	{
		return ((SCVGHabitantProduct)(modelObject_.getVGObject())).getProductionTime();
	}
	
	public int getSpeedupCost()
	{
		return ((SCVGHabitantProduct)(modelObject_.getVGObject())).getSpeedupCost();
	}
	
	public int getSpeedUpCurrencyType()
	{
		return ((SCVGHabitantProduct)(modelObject_.getVGObject())).getSpeedUpCurrencyType();
	}
	
	public List<SCUIAnimal> getAnimalsArray()
	{
		return animalsArray_;
	}
	
	/// <summary>
	/// The store key, currency type and cost are computed here, but the returned event key is a
	/// constant.
	/// </summary>
	public string populateLogInfoAngReturnBuyingEventKey(ELMap map)
	{
		SCObject modelObj=modelObject_;
		ELString itemStoreKey= new ELString( modelObj.getStoreKey());
		SCVGGridProduct vgObj=(SCVGGridProduct)(modelObj.getVGObject());
		kGPremiumItemType buyingCurrencyType = SCUtil.getBuyCurrencyType(vgObj);
		ELInt cost=new ELInt(vgObj.getBuyBucketForCurrency((int)buyingCurrencyType).getValue());
		string eventKey="F Change";
		return eventKey;
	}
	
	public sc_kHabitantState getCurrentstate()
	{
		return ((SCHabitant)(modelObject_)).getCurrentstate();
	}

	private void applyBubbleEffect()
	{
	}
	
	public bool checkAllAnimalsInState(sc_kAnimalState state)
	{
		// Reads the animal list of the habitat model, not animalsArray_. If that list is empty,
		// the method returns true.
		SCHabitant habitant=(SCHabitant)(getobjectModel());
		ELArray animalArray=habitant.getAnimalsArray();
		for(int i = 0, count  = animalArray.count(); i < count; i++ )
		{
			if(((SCAnimal)(animalArray.getValueAtIndex(i))).getCurrentstate(modelObject_.getStoreKey()) != state)
			{
				return false;
			}
		}
		return true;
	}

}
