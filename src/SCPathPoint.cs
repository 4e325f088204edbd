/// <summary>
/// Search node for the pathfinder. It holds a grid coordinate, a parent link used to rebuild the
/// path, a cost so far (G) and an estimate to the goal (H), and F is their sum for ordering the
/// open list. Two nodes count as equal when their coordinates match, whatever their scores or
/// parents. The default constructor places the node at (-1, -1).
/// </summary>
public class SCPathPoint : ELObject
{
    private GridPoint point_;
    private SCPathPoint parentPoint_;
    private int gScore_; 
    private int hScore_; 

    public SCPathPoint()
    {
        gScore_ = 0;
        hScore_ = 0;
        parentPoint_ = null;
        point_ = new GridPoint(-1, -1);
    }

    public SCPathPoint(GridPoint point)
    {
        gScore_ = 0;
        hScore_ = 0;
        point_ = point;
        parentPoint_ = null;
    }

    public GridPoint getPoint()
    {
        return point_;
    }

    public SCPathPoint getParentPoint()
    {
        return parentPoint_;
    }

    public void setGScore(int gScore)
    {
        gScore_ = gScore;
    }

    public void setHScore(int hScore)
    {
        hScore_ = hScore;
    }

    public void setParentPoint(SCPathPoint point)
    {
        parentPoint_ = point;
    }

    public int getGScore ()
    {
        return gScore_;
    }

    public int getHScore ()
    {
        return hScore_;
    }

    public bool isEqual(SCPathPoint otherPathPoint)
    {
        GridPoint point2 =  otherPathPoint.getPoint();
        return (point_.x == point2.x) && (point_.y == point2.y);
    }

    public int getFScore()
    {
        return gScore_ + hScore_;
    }
}
