/*
 * Stores the objects of a farm grid and builds them from a server map. Each SCFarm sorts objects
 * by type, either into flat arrays or into maps from store key to arrays of objects. SCFarmManager
 * keeps farms keyed by the string form of currentFarmId_. loadGridObjectsFromServer selects or
 * creates that farm through setCurrentFarm, parses each section of the map and passes every object
 * to SCFarm.addObject. Lookup methods walk the current farm's collections and ask the grid
 * controller for the UI object at each model location. Most manager methods use currentFarm_
 * without a null check, so a load (or setCurrentFarm) has to run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[ELCSExportClass]
[ELCSExportClassFuncs( IncludeParentClassFuncs = false )]
public class SCFarm : ELObject
{
	/// <summary>
	/// Running seed count per crop key, stored as ELInt values and changed only through
	/// updateseedCountForCrop.
	/// </summary>
	private ELMap cropsSeedCountMap_ = null; // map crop count 
	private ELMap treesMap_ = null;          // map for trees item key and trees object array 
	private ELMap makersMap_ = null;         // map for maker item key and maker's object array 
	private ELMap habitatsMap_ = null;       // map for habitat item key and habitat's object array 
	private ELMap petHousesMap_ = null;      // map for pet houses item key and pets's object array 
	private ELMap expansionMap_   = null;    // map for expansion item key and expansion's object array
	private ELArray barnsArray_ = null;         // barn object array 
	private ELArray silosArray_ = null;         // Silos object array 
	private ELArray pathesArray_ = null;         // patches object array 
	private ELArray obstaclesArray_ = null;      // obstacles object array 
	private ELArray decorationsArray_ = null;    // decortion object array 
	private ELArray featuredItemsArray_ = null;  // featured Item array 
	private ELArray roadsideShopsArray_ = null;  // roadside shop array
	private ELArray neighborBarnsArray_ = null;  // neighbor barn object array 
	private ELArray neighborSilosArray_ = null;  // neighbor silos object array 
    /// <summary>
    /// Working list of filled patches that are still growing, ordered by distance, nearest first.
    /// getNearestGrowingCropModelPoint rebuilds it on each call.
    /// </summary>
    private List< SCPllowPatch > growingCrops_;

    /// <summary>
    /// Dropping the list is enough, because updateAndSortCropsArray creates a new one the next time
    /// it finds the field null.
    /// </summary>
    public void resetGrowingCropsArray()
    {
        growingCrops_ = null;
    }
	
	/// <summary>
	/// Returns the location of the nearest filled, not fully grown patch other than the one at
	/// currentPoint, or (-1, -1) when there is none. For example, candidates at distances 5, 2 and
	/// 9 sort to 2, 5, 9, and the patch at distance 2 is returned and taken off the list.
	/// </summary>
	public GridPoint getNearestGrowingCropModelPoint( GridPoint currentPoint )
	{
		GridPoint cropPoint = new GridPoint( -1, -1 );

		// updateAndSortCropsArray only appends. Without this reset, patches from the previous call
		// would stay in the list and show up twice.
		growingCrops_ = null;

		updateAndSortCropsArray( currentPoint );

		// updateAndSortCropsArray always leaves the list non-null, even when the farm has no
		// patches, so Count is safe to read here.
		if( growingCrops_.Count > 0 )
		{
			SCPllowPatch tempVO = growingCrops_[0] as SCPllowPatch;
			
			if( tempVO != null )
			{
				cropPoint = tempVO.getLocation();
				// The removed entry only matters until the list is rebuilt on the next call.
				growingCrops_.RemoveAt( 0 );
			}
		}
		
		return( cropPoint );
	}
	
	/// <summary>
	/// Creates the list if it is missing, appends each qualifying patch after refreshing its
	/// distance to currPoint, then sorts nearest first. When there are no patches it returns early
	/// and leaves the list empty, without sorting.
	/// </summary>
	private void updateAndSortCropsArray( GridPoint currPoint )
	{
		if( growingCrops_ == null )
		{
			growingCrops_ = new List< SCPllowPatch >();
		}
		
		if( pathesArray_ == null || pathesArray_.count() < 1 )
		{
			return;
		}

		for( int index = 0; index < pathesArray_.count(); index++ )
		{
			SCPllowPatch tempVO = pathesArray_.getValueAtIndex( index ) as SCPllowPatch;
			
			if( tempVO != null )
			{
				// Leaves out the patch at currPoint itself. Keeps only patches in the filled state
				// that are not yet fully grown.
				if( (currPoint.x != tempVO.getLocation().x || currPoint.y != tempVO.getLocation().y) &&
					tempVO.getCurrentstate() == sc_kPatchState.sc_kPatchStateFilled &&  ! tempVO.isFullyGrown() )
				{
					// Refreshes the distance that getDistance reads during sorting, so the order
					// is measured from this call's point.
					tempVO.updateDistance( currPoint );
					
					growingCrops_.Add( tempVO );
				}
			}
		}
		
		sortGrowingCropArray();
	}
	
	/// <summary>
	/// Exchange sort into ascending distance. For each position i, every later j is compared and
	/// the two are swapped when i's distance is greater than or equal to j's, so ties are swapped
	/// as well. Trace for [5, 2, 9]: at i=0, 5&gt;=2 swaps to [2, 5, 9], then 2&gt;=9 does not
	/// swap; at i=1, 5&gt;=9 does not swap.
	/// </summary>
	private void sortGrowingCropArray()
	{
		if( growingCrops_ == null )
		{
			return;
		}
		
		if( growingCrops_.Count < 2 )
		{
			return;
		}
		
		for( int i = 0; i < growingCrops_.Count; i++ )
		{
			for( int j = i + 1; j < growingCrops_.Count; j++ )
			{
				// growingCrops_[i] is read again for every j, so after a swap the following
				// comparisons use the new, smaller value at i.
				SCPllowPatch tVal0 = growingCrops_[i];
				SCPllowPatch tVal1 = growingCrops_[j];
				
				if( tVal0 != null && tVal1 != null )
				{
					int val0 = tVal0.getDistance();
					int val1 = tVal1.getDistance();
					
					if( val0 >= val1 )
					{
						// The positions come from IndexOf rather than from i and j. While each
						// patch appears in the list once, they are equal to i and j.
						int index0 = growingCrops_.IndexOf( tVal0);
						int index1 = growingCrops_.IndexOf( tVal1);
						
						growingCrops_[index0] = tVal1;
						growingCrops_[index1] = tVal0;
					}
				}
			}
		}
	}
	/// <summary>
	/// Sends an object to the collection for its type, creating that collection on first use.
	/// Decorations and special decorations share one array. Trees, makers, habitats, pet houses and
	/// expansions are grouped by store key in maps. Any other type is ignored.
	/// </summary>
	public void addObject(SCObject obj,sc_kObjectType type) 
    {
        switch (type)
        {
            case sc_kObjectType.sc_kObjectTypeDecoration:
			case sc_kObjectType.sc_kObjectTypeSpecialDecoration:
                {
                    if (decorationsArray_ == null)
                        decorationsArray_ = new ELArray();
                    decorationsArray_.addValue(obj);
                } break;

			case sc_kObjectType.sc_kObjectTypeFeaturedItem:
				{
                    if (featuredItemsArray_ == null)
                        featuredItemsArray_ = new ELArray();

                    featuredItemsArray_.addValue(obj);

				} break;

			case sc_kObjectType.sc_kObjectTypeRoadSideShop:
				{
					if( roadsideShopsArray_ == null )
					{
						roadsideShopsArray_ = new ELArray();
					}
					
					roadsideShopsArray_.addValue( obj );

				} break;

            // The barn array is emptied before the add, so it holds at most one barn, the latest
            // one. While visiting a neighbor the barn goes to a separate array, which leaves the
            // player's own barn untouched.
            case sc_kObjectType.sc_kObjectTypeDecorationBarn:
                {
					if (SCGameState.sharedGameState(true).getGameMode() == sc_kGameMode.sc_kGameModeVisitingNeighbor)
					{
						if (neighborBarnsArray_ == null)
						{
							neighborBarnsArray_ = new ELArray();
						}
						else
						{
							neighborBarnsArray_.emptyVector();
						}
						neighborBarnsArray_.addValue(obj);
					}
					else
					{
						if (barnsArray_ == null)
						{
							barnsArray_ = new ELArray();
						}
						else
						{
							barnsArray_.emptyVector();
						}
						barnsArray_.addValue(obj);
					}
                } break;
            // Works like the barn case: at most one silo is kept, and while visiting a neighbor it
            // goes to the neighbor array.
            case sc_kObjectType.sc_kObjectTypeDecorationStorage:
                {
					if (SCGameState.sharedGameState(true).getGameMode() == sc_kGameMode.sc_kGameModeVisitingNeighbor)
					{
						if (neighborSilosArray_ == null)
						{
							neighborSilosArray_ = new ELArray();
						}
						else
						{
							neighborSilosArray_.emptyVector();
						}
						neighborSilosArray_.addValue(obj);
					}
					else
					{
						if (silosArray_ == null)
						{
							silosArray_ = new ELArray();
						}
						else
						{
							silosArray_.emptyVector();
						}
						silosArray_.addValue(obj);
					}
                } break;
            case sc_kObjectType.sc_kObjectTypeMaker:
                {
                    if (makersMap_ == null)
                        makersMap_ = new ELMap();

                    addObjectInMap(makersMap_, obj);
                } break;
            case sc_kObjectType.sc_kObjectTypePatch:
                {
                    if (pathesArray_ == null)
                        pathesArray_ = new ELArray();
                    pathesArray_.addValue(obj);
                } break;
            case sc_kObjectType.sc_kObjectTypeTree:
                {
                    if(treesMap_ == null )
                        treesMap_ = new ELMap( );
                    addObjectInMap( treesMap_, obj );
                } break;

            case sc_kObjectType.sc_kObjectTypeHabitant:
                {
                    if ( habitatsMap_ == null )
                        habitatsMap_ = new ELMap( );
                    addObjectInMap( habitatsMap_, obj );
                } break;
			case sc_kObjectType.sc_kObjectTypePetHouse:
				{
					if ( petHousesMap_ == null )
						petHousesMap_ = new ELMap( );
					addObjectInMap( petHousesMap_, obj );
				} break;
            case sc_kObjectType.sc_kObjectTypeObstacle:
                {
                    if (obstaclesArray_ == null)
                        obstaclesArray_ = new ELArray();
                    obstaclesArray_.addValue(obj);
                } break;
            case sc_kObjectType.sc_kObjectTypeExpansion:
                {
                    if ( expansionMap_ == null )
                        expansionMap_ = new ELMap( );
                    addObjectInMap( expansionMap_, obj );
                } break;
            default:
                break;
        }
    }
    /// <summary>
    /// Groups objects by store key and creates the array for a key when its first object arrives.
    /// For example, two trees with the same store key become one map entry whose array has a count
    /// of 2.
    /// </summary>
    private void addObjectInMap( ELMap map, SCObject obj)
    {
        string storeKey = obj.getStoreKey();

        ELArray tempArr = ( ELArray )map.getValueForKey(storeKey);

        if (tempArr == null)
        {
            tempArr =new ELArray();

            map.setKeyValue(storeKey, tempArr);
        }

        tempArr.addValue(obj);
    }
	
	public ELArray getPatches()
	{
		return pathesArray_;
	}
    
    /// <summary>
    /// For tree, habitat, pet house and maker types, returns how many placed objects have this
    /// store key. Any other type, expansions included, returns the fixed value 100.
    /// </summary>
    public int getStoreItemCount( string key , sc_kObjectType type )
    {
        int retCount = 0;

        switch ( type)
        {
            case sc_kObjectType.sc_kObjectTypeTree:
                {
                    retCount = getStoreItemCountFromMap(treesMap_, key);
                }break;

            case sc_kObjectType.sc_kObjectTypeHabitant:
                {
                    retCount = getStoreItemCountFromMap(habitatsMap_, key);
                }break;

			case sc_kObjectType.sc_kObjectTypePetHouse:
				{
					retCount = getStoreItemCountFromMap(petHousesMap_, key);
				}break;

            case sc_kObjectType.sc_kObjectTypeMaker:
                {
                    retCount = getStoreItemCountFromMap(makersMap_, key);
                }break;
            default:
                {
                    retCount = 100;
                }break;
        }

        return retCount;
    }

    public int getPatchesCount()
    {
        if (pathesArray_ == null)
            return 0;

        return pathesArray_.count();
    }

    /// <summary>
    /// Returns 0 when the map was never created or the key has no array yet.
    /// </summary>
    public int getStoreItemCountFromMap(ELMap map , string key )
    {
        if ( map == null )
            return 0;

        ELArray tempArr = ( ELArray )map.getValueForKey(key);

        if ( tempArr == null )
            return 0;

        return tempArr.count();
    }
    
	public ELArray getSilos()
	{
		return silosArray_;
	}

	/// <summary>
	/// Adds count to the stored total for the crop, which starts at 0 for a key not yet seen. A
	/// negative count lowers it. For example, +3 and then -1 leaves 2.
	/// </summary>
	public void updateseedCountForCrop( string cropKey, int count )
	{
		if ( cropsSeedCountMap_ == null )
			cropsSeedCountMap_ = new ELMap( );

		int countInFarm = cropsSeedCountMap_.getIntValueForKey( cropKey, 0 );
		
		countInFarm += count;
		
		cropsSeedCountMap_.setKeyValue( cropKey, new ELInt( countInFarm ) );
	}

	/// <summary>
	/// True only when the stored count is above zero. A missing map or key counts as zero.
	/// </summary>
	public bool isCropInSeeding( string cropKey )
	{
		if ( cropsSeedCountMap_ == null )
			return false;
		
		if ( cropsSeedCountMap_.getIntValueForKey( cropKey, 0) > 0 )
		{
			return true;
		}
		return false;
	}

	public ELArray getBarns()
    {
        return barnsArray_;
    }

    public ELArray getMakersR()
    {
         return getObjectsFromMap( makersMap_ );
    }

    /// <summary>
    /// Flattens every key's array into one new array, key by key in the order getAllKeysN gives.
    /// Returns null when the map was never created and an empty array when it has no keys.
    /// </summary>
    private ELArray getObjectsFromMap( ELMap map)
    {
        if (map == null)
            return null;
        
        ELArray retArray = new ELArray();

        ELArray keys = map.getAllKeysN();

        if (keys == null || keys.count() <= 0)
            return retArray;

        int count = keys.count();

        for (int i = 0; i < count; i++)
        {
            // Keys are read as strings with "" as the fallback and then used to look up each
            // bucket.
            string key = keys.getStringValueAtIndex(i,"");
            
            ELArray tempArr = (ELArray)map.getValueForKey(key);

            if (tempArr != null)
            {
                for (int j = 0; j < tempArr.count(); j++)
                {
                    retArray.addValue(tempArr.getValueAtIndex(j));
                }
            }
        }
        return retArray;
    }
    
    /// <summary>
    /// Only decorations, special decorations, trees and obstacles are removed. The match is by
    /// client id, and other types are ignored. A tree bucket that becomes empty stays in the map.
    /// </summary>
    public void removeObject(SCObject obj,sc_kObjectType type )
    {
        switch ( type )
        {
            case sc_kObjectType.sc_kObjectTypeDecoration:
			case sc_kObjectType.sc_kObjectTypeSpecialDecoration:
                {
                    int index = getIndexForValue(decorationsArray_, obj);

				    if(index > -1)
				    {
					    decorationsArray_.deleteValueAtIndex( index);
				    }
                }break;
            // Trees are removed from the array kept in treesMap_ under the object's store key.
            case sc_kObjectType.sc_kObjectTypeTree:
                {
                    // Both the trees map and the store-key bucket may be missing. Either one leads
                    // to index -1, and nothing is removed.
                    ELArray tempArr = (treesMap_ != null) ? (ELArray)treesMap_.getValueForKey(obj.getStoreKey()) : null;

                    int index = (tempArr != null) ? getIndexForValue(tempArr, obj) : -1;

                    if( index > -1 )
                    {
                       tempArr.deleteValueAtIndex(index);
                    }
                }break;

            case sc_kObjectType.sc_kObjectTypeObstacle:
                {
                    int index = getIndexForValue(obstaclesArray_, obj);
                    if( index > -1 )
                    {
                        obstaclesArray_.deleteValueAtIndex(index);
                    }
                }break;
            default:
                break;
        }
    }

	public ELArray getDecorations()
    {
        return decorationsArray_;
    }

    /// <summary>
    /// Linear scan that compares client ids, not references. Returns the first matching index, or
    /// -1.
    /// </summary>
    private int getIndexForValue( ELArray array , SCObject object1)
    {
        int index = -1;
        for (int i = 0; i < array.count(); i++)
        {
            SCObject tempObj = (SCObject)array.getValueAtIndex(i);

            if (tempObj.getClientId() == object1.getClientId())
            {
                index = i;
                break;
            }
        }

        return index;
    }

	public ELArray getTreesR()
    {
        return getObjectsFromMap( treesMap_ );
    }

    public ELArray getHabitatsR()
    {
        return getObjectsFromMap( habitatsMap_ );
    }
	
	public ELArray getFeaturedItems()
	{
		return featuredItemsArray_;
	}
	
	public ELArray getObstacles()
    {
        return obstaclesArray_;
    }
	
	/// <summary>
	/// Counts obstacles whose meta model reports the cacti obstacle type. Every element is cast to
	/// SCObstacle. Returns 0 when no obstacle was ever added.
	/// </summary>
	public int getCactiCount()
	{
		if (obstaclesArray_ != null)
		{
			int count = obstaclesArray_.count();
			int cactiCount = 0;
			for (int i = 0; i < count; i ++)
			{
				if(((SCObstacle)obstaclesArray_.getValueAtIndex(i)).getMetaModel().getObstacleType() == sc_kObstacleType.sc_kObstacleTypeCacti)
				{
					cactiCount += 1;
				}
			}
			return cactiCount;
		}
		return 0;
	}
	
	/// <summary>
	/// Same scan as getCactiCount, but matches the rocks obstacle type.
	/// </summary>
	public int getRocksCount()
	{
		if (obstaclesArray_ != null)
		{
			int count = obstaclesArray_.count();
			int cactiCount = 0;
			for (int i = 0; i < count; i ++)
			{
				if(((SCObstacle)obstaclesArray_.getValueAtIndex(i)).getMetaModel().getObstacleType() == sc_kObstacleType.sc_kObstacleTypeRocks)
				{
					cactiCount += 1;
				}
			}
			return cactiCount;
		}
		return 0;
	}
	
	public int getDeadTreesCount()
	{
		return 0;
	}
	
	public ELArray getExpanionR()
	{
		return getObjectsFromMap( expansionMap_ );
	}
	public ELArray getPetHousesR()
	{
		return getObjectsFromMap( petHousesMap_ );
	}

}


[ELCSExportClass]
[ELCSExportClassFuncs( IncludeParentClassFuncs = false )]
public class SCFarmManager : ELObject
{
    /// <summary>
    /// Farms keyed by currentFarmId_ as a string, filled in by setCurrentFarm.
    /// </summary>
    private ELMap farmsDict_;
    private int currentFarmId_;
    private SCFarm currentFarm_;
    private SCRoadsideShop rsShopModelRef_;

    public SCFarmManager()
    {
        // The farm id starts at 1 and is not reassigned in this class, so the key "1" is the one
        // used.
        currentFarmId_ = 1;

        currentFarm_ = null;

        farmsDict_ = new ELMap();

        SC.Log( "SCFarmManager constructor" );
    }

	/// <summary>
	/// Finds the first maker whose store key compares equal to makerItemId and returns the UI
	/// object at its grid location, cast to SCUIMaker. Returns null when no maker matches or the
	/// farm has no makers map.
	/// </summary>
	public SCUIMaker getMakerForKey( string makerItemId )
	{
		ELArray makers = currentFarm_.getMakersR();
		
        SCMainController controller = SCMainController.sharedMainController( true );

		SCUIMaker uiMaker = null;
		
		int ct = (makers != null)?makers.count():0;
		for ( int i = 0; i < ct; ++i )
		{
			SCMaker maker = ( SCMaker )makers.getValueAtIndex( i );

			if ( maker.getStoreKey().CompareTo( makerItemId ) == 0 )
			{
                // get view model maker object
                uiMaker = ( SCUIMaker )controller.getGridController( ).getUIObjectAtModelPoint( maker.getLocation( ) );

				break;
			}
		}

		return uiMaker;
	}

	public SCFarm getCurrentFarm()
	{
		return currentFarm_;
	}
	
	public bool isCropSeededOnPatch( string cropKey )
	{
		return getCurrentFarm( ).isCropInSeeding( cropKey );
	}

	public void removeObject(SCObject obj,sc_kObjectType type)
	{
		currentFarm_.removeObject(obj,type);
	}

    /// <summary>
    /// Parses the sections in a fixed order: trees, expansions, decorations, featured items,
    /// habitats, pet houses, makers, patches, barn, silo, obstacles, mole mine and dock. A missing
    /// section is skipped. The first object that fails populate logs an error and makes the method
    /// return false. Objects added before that failure stay in the farm, and new objects are added
    /// to whatever the farm already holds.
    /// </summary>
    public bool loadGridObjectsFromServer(ELMap gObjectsMap)
    {
        if (gObjectsMap == null)
        {
            Debug.LogError("loadGridObjectsFromServer Argument Map Null");

            return false;
        }

        // Must run before the sections, because every one of them writes into currentFarm_.
        setCurrentFarm();

		{//TREES

			ELArray treesArr = ( ELArray )gObjectsMap.getValueForKey( "trees" );

			if ( treesArr != null )
			{
				int count = treesArr.count();

				for ( int i = 0; i < count; i++ )
				{
					ELMap tempMap = ( ELMap )treesArr.getValueAtIndex(i);

					SCTrees tempTrees = new SCTrees();
					tempTrees.setObjectType( sc_kObjectType.sc_kObjectTypeTree );

					if (!tempTrees.populate(tempMap))
					{
						Debug.LogError("Tree ::" + tempTrees.getClientId() + " Not Parsed");
						return false;
					}

					currentFarm_.addObject(tempTrees,sc_kObjectType.sc_kObjectTypeTree);
				}
			}
		}

        {//Expansions

            ELArray expansionArr = (ELArray)gObjectsMap.getValueForKey("expansions");

            if (expansionArr != null)
            {
                int count = expansionArr.count();

                for (int i = 0; i < count; i++)
                {
                    ELMap tempMap = (ELMap)expansionArr.getValueAtIndex(i);

                    SCExpansion tempexpansions = new SCExpansion();
                    tempexpansions.setObjectType(sc_kObjectType.sc_kObjectTypeExpansion);

                    if (!tempexpansions.populate(tempMap))
                    {
                        Debug.LogError("Expansion ::" + tempexpansions.getClientId() + " Not Parsed");
                        return false;
                    }

                    currentFarm_.addObject(tempexpansions, sc_kObjectType.sc_kObjectTypeExpansion);
                }
            }
        }
        
		//Decoration items and special decorations
        {
			ELArray decorationArr = ( ELArray )gObjectsMap.getValueForKey( "decorations" );

			if ( decorationArr != null )
			{
				int count = decorationArr.count();

				for ( int i = 0; i < count; i++ )
				{
					ELMap tempMap = ( ELMap )decorationArr.getValueAtIndex(i);

					SCDecoration tempDecorations = new SCDecoration();
					// Every entry in "decorations" is tagged and added as a plain decoration.
					tempDecorations.setObjectType( sc_kObjectType.sc_kObjectTypeDecoration );

					if (!tempDecorations.populate(tempMap))
					{
						Debug.LogError("Decoration ::" + tempDecorations.getClientId() + " Not Parsed");
						return false;
					}

					currentFarm_.addObject(tempDecorations,sc_kObjectType.sc_kObjectTypeDecoration);
				}
			}
        }

		{//Featured Item/Static animations

			ELArray featuredItemArr = ( ELArray )gObjectsMap.getValueForKey( "featured_items" );

			if ( featuredItemArr != null )
			{
				int count = featuredItemArr.count();

				for ( int i = 0; i < count; i++ )
				{
					ELMap tempMap = ( ELMap )featuredItemArr.getValueAtIndex(i);

					SCFeaturedItem tempFI = new SCFeaturedItem();

					string metaId = tempMap.getStringValueForKey("meta_id","");

					if ( ! tempFI.populate(tempMap) )
					{
						Debug.LogError("Featured Item ::" + tempFI.getClientId() + " Not Parsed");
						return false;
					}

					currentFarm_.addObject(tempFI, sc_kObjectType.sc_kObjectTypeFeaturedItem );
				}
			}
		}

		{//Habitat Items

			ELArray habitatArr = ( ELArray )gObjectsMap.getValueForKey( "habitats" );

			if ( habitatArr != null )
			{
				int count = habitatArr.count();

				for ( int i = 0; i < count; i ++)
				{
					ELMap tempMap = ( ELMap )habitatArr.getValueAtIndex(i);
					SCHabitant tempHabitat = new SCHabitant();
                    tempHabitat.setObjectType( sc_kObjectType.sc_kObjectTypeHabitant );
					if (!tempHabitat.populate(tempMap))
					{
						Debug.LogError("Habitat Item ::" + tempHabitat.getClientId() + " Not Parsed");
						return false;
					}

					// Habitats and pet houses are added under the type the object reports after
					// populate, not under the constant set before it.
					sc_kObjectType objectType = tempHabitat.getObjectType();

					currentFarm_.addObject(tempHabitat,objectType);
				}
			}
		}

		{//Pet Houses

			ELArray petHousesArray = ( ELArray )gObjectsMap.getValueForKey( "pet_houses" );

			if ( petHousesArray != null )
			{
				int count = petHousesArray.count();

				for ( int i = 0; i < count; i ++)
				{
					ELMap tempMap = ( ELMap )petHousesArray.getValueAtIndex(i);
					SCPetHouse tempPet = new SCPetHouse();
					tempPet.setObjectType( sc_kObjectType.sc_kObjectTypePetHouse );
					if ( !tempPet.populate( tempMap ) )
					{
						Debug.LogError("Pet House Item ::" + tempPet.getClientId() + " Not Parsed");
						return false;
					}
					
					sc_kObjectType objectType = tempPet.getObjectType();
					
					currentFarm_.addObject( tempPet, objectType );
				}
			}
		}


		{
			ELArray tempArr = ( ELArray )gObjectsMap.getValueForKey( GConstants.kG_KEY_MAKERS );

			if (tempArr != null)
			{
				int count = tempArr.count();

				for (int i = 0; i < count; i++)
				{
					ELMap tempMap = ( ELMap )tempArr.getValueAtIndex(i);
					SCMaker tempMaker = new SCMaker();
					tempMaker.setObjectType( sc_kObjectType.sc_kObjectTypeMaker );
					if ( !tempMaker.populate(tempMap) )
					{
						Debug.LogError("Maker Item ::" + tempMaker.getClientId() + " Not Parsed");
						return false;
					}

					currentFarm_.addObject(tempMaker,sc_kObjectType.sc_kObjectTypeMaker);
				}
			}
		}

		{
			ELArray tempArr = ( ELArray )gObjectsMap.getValueForKey( GConstants.kG_KEY_PATCHES );

			if ( tempArr != null )
			{
				int count = tempArr.count();

				for ( int i = 0; i < count; i++ )
				{
					ELMap tempMap = ( ELMap )tempArr.getValueAtIndex(i);
					SCPllowPatch tempPatch = new SCPllowPatch();
					tempPatch.setObjectType( sc_kObjectType.sc_kObjectTypePatch );
					if ( !tempPatch.populate( tempMap ) )
					{
						Debug.LogError("patches not parsed");
						return false;
					}
					currentFarm_.addObject( tempPatch, sc_kObjectType.sc_kObjectTypePatch );
				}
			}
		}

		{
			// Barn and silo come as single maps rather than arrays, and each becomes one SCStorage
			// that addObject keeps as the only entry of its array.
			ELMap tempMap = ( ELMap )gObjectsMap.getValueForKey( "barn" );

			if ( tempMap != null )
			{
				SCStorage tempBarn = new SCStorage();
				tempBarn.setObjectType( sc_kObjectType.sc_kObjectTypeDecorationBarn);
				if (!tempBarn.populate( tempMap))
				{
					Debug.LogError("barn not parsed");

					return false;
				}

				currentFarm_.addObject( tempBarn, sc_kObjectType.sc_kObjectTypeDecorationBarn );
			}
		}

		{
			ELMap tempMap = ( ELMap )gObjectsMap.getValueForKey( "silo" );

			if ( tempMap != null )
			{
				SCStorage tempSilo = new SCStorage();
                tempSilo.setObjectType(sc_kObjectType.sc_kObjectTypeDecorationStorage);
				if ( ! tempSilo.populate( tempMap ) )
				{
					Debug.LogError("silo not parsed");
					return false;
				}

				currentFarm_.addObject( tempSilo, sc_kObjectType.sc_kObjectTypeDecorationStorage);
			}
		}


		{
			ELArray tempArr = ( ELArray )gObjectsMap.getValueForKey( "obstacles" );

			if ( tempArr != null )
			{
				int count = tempArr.count();
				// While the "TreeUpdated" preference is still "NO" (also its default), obstacles
				// with meta id "1_8_5" or "1_8_6" are rewritten in the incoming map, before
				// populate, to "1_8_1" or "1_8_2". Random.Range(0, 2) on ints returns 0 or 1, so
				// each choice has an equal chance. The preference is not changed here.
				string isTreeUpdated = PlayerPrefs.GetString("TreeUpdated" , "NO");
				for (int i = 0 ; i < count ; i ++)
				{
					ELMap tempMap = ( ELMap )tempArr.getValueAtIndex(i);

					if(isTreeUpdated.Equals("NO"))
					{
						string metaId = tempMap.getStringValueForKey("meta_id","");

						if(metaId.Equals("1_8_5") || metaId.Equals("1_8_6"))
						{
							if(UnityEngine.Random.Range(0,2) == 0)
							{
								tempMap.setKeyValue("meta_id",new ELString("1_8_1"));
							}
							else
							{
								tempMap.setKeyValue("meta_id",new ELString("1_8_2"));
							}
						}
					}
					
					SCObstacle tempObstacle = new SCObstacle();
					
					if (!tempObstacle.populate(tempMap))
					{
						Debug.LogError("Obstacle Item ::" + tempObstacle.getClientId() + " Not Parsed");
						return false;
					}
					
					currentFarm_.addObject(tempObstacle,sc_kObjectType.sc_kObjectTypeObstacle);
				}
			}
		}

        {//Mole Mine

            // The mole mine and dock sections go to managers from the shared game state. If a
            // section or its manager is missing, that step is skipped and the load still succeeds.
            ELMap  moleMine = (ELMap)gObjectsMap.getValueForKey("mole_mine");

            if (moleMine != null)
            {
                SCMoleMineManager manager = SCGameState.sharedGameState(true).getMoleMineManager();
				
				if ( manager!=null )
					manager.loadModelFromServer( moleMine );
            }
        }

		{//Dock

			ELMap  dockMap = (ELMap)gObjectsMap.getValueForKey("DOCK");
			
			if (dockMap != null) 
			{
				SCDockManager dockManager = SCGameState.sharedGameState(true).GetDockManager();

				if ( dockManager != null )
					dockManager.loadModelFromServer(dockMap);
			}
		}
		return true;
    }

    /// <summary>
    /// Fetches the farm stored under the current id, creating and storing a new SCFarm first when
    /// there is none.
    /// </summary>
    private void setCurrentFarm()
    {
        string key = currentFarmId_.ToString();

        SCFarm tempFarm = (SCFarm)farmsDict_.getValueForKey(key);

        if (tempFarm == null)
        {
            tempFarm = new SCFarm();
            farmsDict_.setKeyValue(key, tempFarm);
        }

        currentFarm_ = (SCFarm)farmsDict_.getValueForKey(key);
    }

    /// <summary>
    /// A null object is ignored. Otherwise currentFarm_ must already be set.
    /// </summary>
    public void addObject(SCObject obj, sc_kObjectType type)
    {
        if (obj == null)
            return;

        currentFarm_.addObject(obj, type);
    }

	
    /// <summary>
    /// Returns the first featured item whose UI object at its grid location has the requested type,
    /// or null. The match uses the UI object's type, not the model's.
    /// </summary>
    public SCUIFeaturedItem getFeatureItemForObjectType(sc_kObjectType objectType)
    {
		ELArray featuredItems = currentFarm_.getFeaturedItems();

        SCMainController controller = SCMainController.sharedMainController(true);

		int count = (featuredItems != null)?featuredItems.count():0;
		for ( int i = 0; i < count; ++i )
		{
            SCFeaturedItem featuredItem = ( SCFeaturedItem )featuredItems.getValueAtIndex( i );

            SCUIObject featuredModel = controller.getGridController().getUIObjectAtModelPoint(featuredItem.getLocation());
			if( featuredModel != null && featuredModel.getObjectType() == objectType )
			{
                return (SCUIFeaturedItem)featuredModel;
			}
		}
        return null;

    }
    
    /// <summary>
    /// Returns the UI object for the first habitat whose product's animal type equals the enum's
    /// integer value. Each habitat's getVGObject is cast to SCVGHabitantProduct. Returns null when
    /// nothing matches.
    /// </summary>
    public SCUIHabitant getHabitantForAnimalType( sc_kAnimalType animalType )
    {
		ELArray habitants = currentFarm_.getHabitatsR();
        
        SCMainController controller = SCMainController.sharedMainController(true);

        SCUIHabitant uiHabitant = null;

		int ct = ( habitants != null ) ? habitants.count() : 0;
		for ( int i = 0; i < ct; ++i )
		{
            SCHabitant habitant = ( SCHabitant )habitants.getValueAtIndex( i );

            SCVGHabitantProduct product = (SCVGHabitantProduct)habitant.getVGObject();
			
			if( (int)animalType == product.getAnimalType())
			{
                // get view model maker object
				uiHabitant = (SCUIHabitant) controller.getGridController().getUIObjectAtModelPoint(habitant.getLocation());

                break;
			}
		}
        return uiHabitant;

    }


    /// <summary>
    /// Collects UI patches by state. All takes every patch. FullyGrown matches patches in the
    /// filled state that also report isFullyGrown. Any other state needs an exact match. For
    /// example, asking for FullyGrown skips a filled patch that is still growing. Patches with no
    /// UI object at their location are left out.
    /// </summary>
    public List< SCUIObject > getPlowPatchesByStateR(sc_kPatchState pState  )
    {
        ELArray patches = getCurrentFarm().getPatches();
        
        SCMainController controller = SCMainController.sharedMainController(true);

		List< SCUIObject > objectsArray = new List< SCUIObject >();

        int ct = (patches != null)?patches.count():0;
        // There is no stored fully grown state to compare against, so FullyGrown is searched as
        // Filled and then narrowed by isFullyGrown.
        sc_kPatchState searchState = pState == sc_kPatchState.sc_kPatchStateFullyGrown ? sc_kPatchState.sc_kPatchStateFilled : pState ;
		for ( int i = 0; i < ct; ++i )
		{
            SCPllowPatch pPatch = ( SCPllowPatch )patches.getValueAtIndex( i );

            SCUIObject uiPatch = controller.getGridController().getUIObjectAtModelPoint(pPatch.getLocation());
			
			bool found = false;
			if ( pState== sc_kPatchState.sc_kPatchStateAll)
			{
				found = true;
			}
			else if ( pPatch.getCurrentstate() == searchState )
			{
				found = true;
				if ( pState == sc_kPatchState.sc_kPatchStateFullyGrown )
				{
					found = pPatch.isFullyGrown();
				}

			}

			// On bools, & evaluates both sides and gives the same result as &&.
			if( uiPatch != null & found )
			{
				objectsArray.Add( uiPatch);
            }
		}

        patches = null;
        return objectsArray;
    }

}
