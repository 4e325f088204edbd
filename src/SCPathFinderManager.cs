/*
 * Finds a path across the grid with an A* style search. getPathR seeds an open list with the start
 * point, then repeatedly moves the lowest-F entry to a closed list and expands its vacant
 * neighbours. It stops when the destination is taken from the open list or the open list empties.
 * insertInOpenSteps keeps the open list sorted by F score, costToMoveFromStep supplies G costs and
 * computeHScoreFromCoord supplies H estimates. Both lists are fields that each getPathR call
 * replaces, so the helpers that touch them only work after getPathR has created them.
 */
using System;
public class SCPathFinderManager : ELObject
{
    private ELArray closedPathPointsArray_;
    private ELArray openPathPointsArray_;
    private const int INVALID_INDEX = -1;

    public SCPathFinderManager()
    {
        openPathPointsArray_ = null;
        closedPathPointsArray_ = null;
    }

    /// <summary>
    /// Keeps the open list sorted by ascending F score: the point goes before the first entry whose
    /// F is greater or equal, so a new point lands ahead of older entries with the same F. Example:
    /// with F scores [20, 30, 30], inserting F 30 puts it at index 1.
    /// </summary>
    public void insertInOpenSteps(SCPathPoint point)
    {	      
		if(point == null)
			return;
		int step_f = point.getFScore(), size = openPathPointsArray_.count(), pos;
		for (pos = 0; pos < size; ++pos)
		{
			SCPathPoint openStep = (SCPathPoint)(openPathPointsArray_.getValueAtIndex(pos));
			if (step_f <= openStep.getFScore())
			{
				break;
			}
		}
		openPathPointsArray_.insertValueAtIndex(pos, point);        
    }

    /// <summary>
    /// Manhattan distance; for example, from (2,3) to (5,1) gives 3 + 2 = 5.
    /// </summary>
    public int computeHScoreFromCoord(GridPoint  from, GridPoint  to)
    {
	    return (Math.Abs(to.x - from.x) + Math.Abs(to.y - from.y));
    }

    /// <summary>
    /// Returns 10 when the two points share an x or a y and 14 otherwise; for example, (4,4) to
    /// (5,4) costs 10 and (4,4) to (5,5) costs 14.
    /// </summary>
    public int costToMoveFromStep(SCPathPoint fromStep, SCPathPoint adjacentStep)
    {
        return ((fromStep.getPoint().x == adjacentStep.getPoint().x) || (fromStep.getPoint().y == adjacentStep.getPoint().y)) ? 10 : 14;
    }

    /// <summary>
    /// Compares by coordinates through isEqual, not by reference, so a freshly built step matches a
    /// stored one at the same cell; a null or empty collection gives false.
    /// </summary>
    public bool containPathPointIn(ELArray collection, SCPathPoint point)
    {
	    if(collection == null || collection.count() == 0)
		    return false;
	    int size = collection.count(), pos;
	    for (pos = 0; pos < size; ++pos)
	    {
		    SCPathPoint p = (SCPathPoint)(collection.getValueAtIndex(pos));
		    if (point.isEqual(p))
		    {
			    return true;
		    }
	    }
	    return false;
    }

    /// <summary>
    /// Uses the same coordinate scan as containPathPointIn but returns the position, or -1 (equal
    /// to INVALID_INDEX) when the point is absent or the collection is null or empty.
    /// </summary>
    public int getIndexOf(ELArray collection, SCPathPoint point)
    {
	    if(collection == null || collection.count() == 0)
		    return -1;
	    int size = collection.count(), pos;
	    for (pos = 0; pos < size; ++pos)
	    {
		    SCPathPoint p = (SCPathPoint)(collection.getValueAtIndex(pos));
		    if (point.isEqual(p))
		    {
			    return pos;
		    }
	    }
	    return -1;
    }

	/// <summary>
	/// Returns null when start equals destination, when the destination is not a valid empty point,
	/// or when the open list runs out before the destination is reached.
	/// </summary>
	public ELArray getPathR(bool FeedDestination, GridPoint startPoint, GridPoint destinationPoint, bool ignoreGridObjs)
    {
		SCGridController gridController = SCGridController.sharedSCGridController();
        if ((startPoint.x == destinationPoint.x && startPoint.y == destinationPoint.y)
            || !gridController.getIsValidAndEmptyPoint(destinationPoint, ignoreGridObjs))
        {
            return null;
        }

        ELArray resultPathsArray = null;
        SCPathPoint toOpenStep;
        openPathPointsArray_ = new ELArray();
        closedPathPointsArray_ = new ELArray();

        SCPathPoint startStep = new SCPathPoint(startPoint);
        startStep.setHScore(computeHScoreFromCoord(startStep.getPoint(), destinationPoint));
		// G is seeded with 1, so every later G is one more than the summed move costs.
		startStep.setGScore (1);
        insertInOpenSteps(startStep);
        do
        {
            // Index 0 holds the lowest F because insertInOpenSteps keeps the list sorted.
            toOpenStep = (SCPathPoint)(openPathPointsArray_.getValueAtIndex(0)); //index 0
            closedPathPointsArray_.addValue(toOpenStep);
            openPathPointsArray_.deleteValueAtIndex(0);

            // The path is collected destination-first by following parent links until the start,
            // whose parent is null.
            if ((toOpenStep.getPoint().x == destinationPoint.x) && (toOpenStep.getPoint().y == destinationPoint.y))
            {
                resultPathsArray = new ELArray();
                var tempOpenStep = toOpenStep;

                do
                {
                    resultPathsArray.addValue(new SCPoint(tempOpenStep.getPoint().x, tempOpenStep.getPoint().y));
                    tempOpenStep = tempOpenStep.getParentPoint();
                } while (tempOpenStep != null);
                break;
            }
			// startStep == toOpenStep is a reference test and is true only on the first pass,
			// because the start is never put back into the open list; findAll is also true
			// whenever grid objects are ignored.
			bool findAll = ignoreGridObjs || (startStep == toOpenStep);
			ELArray adjacentTiles = gridController.getVacantNeighborPointsForR(toOpenStep.getPoint(), findAll);
            int adjTileCount = adjacentTiles.count();

            for (int i = 0; i < adjTileCount; ++i)
            {
                SCPathPoint step = new SCPathPoint(((SCPoint)(adjacentTiles.getValueAtIndex(i))).getGridPoint());

                // Points in the closed list are final and are skipped.
                if (containPathPointIn(closedPathPointsArray_, step))
                {
                    continue;
                }

                int moveCost = costToMoveFromStep(toOpenStep, step);
                int index = getIndexOf(openPathPointsArray_, step);
                // A point not yet in the open list takes the current step as parent and gets a
                // fresh G and H.
                if (index == INVALID_INDEX)
                {
                    step.setParentPoint(toOpenStep);
                    step.setGScore(toOpenStep.getGScore() + moveCost);
                    step.setHScore(computeHScoreFromCoord(step.getPoint(), destinationPoint));
                    insertInOpenSteps(step);
                }
                else
                {
                    // When the point is already open, the stored instance is used. If reaching it
                    // through this step is cheaper, its G is lowered, it is reparented and it is
                    // reinserted so the list stays sorted. Example: stored G 31 and current G 11 +
                    // 10 = 21, so it is updated.
                    step = (SCPathPoint)(openPathPointsArray_.getValueAtIndex(index));
                    if ((toOpenStep.getGScore() + moveCost) < step.getGScore())
                    {
                        step.setGScore(toOpenStep.getGScore() + moveCost);
                        step.setParentPoint(toOpenStep);
                        openPathPointsArray_.deleteValueAtIndex(index);
                        insertInOpenSteps(step);
                    }
                }
            }
		} while (openPathPointsArray_.count() > 0);

		// The array runs from destination to start, so deleting the last entry drops the start
		// point; for example, [dest, start] becomes [dest].
		if(resultPathsArray != null && resultPathsArray.count() > 1)
			resultPathsArray.deleteValueAtIndex(resultPathsArray.count()-1);
		// When FeedDestination is false, entries are removed from the front until one is left,
		// which is the step next to the start. Example: start→a→b→dest gives [dest, b, a] and then
		// [a].
		while( !FeedDestination && resultPathsArray != null && resultPathsArray.count() > 1)
			resultPathsArray.deleteValueAtIndex(0);	
        return resultPathsArray;
    }
}
