/*
 * Walks an NPC character across the farm grid along two point lists set by setPaths.
 * characterComing steps through the coming path one tween per point, running comingPathCallback
 * after each leg and moveToDestination at the end. characterGoing does the same for the going
 * path, with goingPathCallback after each leg and leavingFarmCallback at the end. Both walks share
 * pathIndex_ and reset it to zero when they finish, so one walk should end before the other
 * starts. Each leg picks a front or back walk animation from the grid direction and updates the
 * sorting order so the draw order follows the grid cell.
 */
using System.Collections;
using UnityEngine;

public class SCWalkCharacterUI : SCLayer
{
    /// <summary>
    /// The last grid cell used for sorting on the going path; while the character stays in this
    /// cell, no new sort order is set.
    /// </summary>
    protected GridPoint oldGridPoint_;

    protected bool ispComing_;

    protected bool ispGoing_;

    /// <summary>
    /// Index of the next point to walk to, shared by both paths.
    /// </summary>
    protected int pathIndex_;

    protected ELArray goingPath_;

    /// <summary>
    /// Base speed; calculateTime turns it into walkingSpeed_ / 3 world units per second.
    /// </summary>
    protected double walkingSpeed_;

    protected ELArray comingPath_;

    protected sc_kNPCVisitorsState npcVisitorstate_;

    protected SCWalkAnimationUI walkAnimation;

    public SCWalkModel modelObject_;


    Coroutine UpdateZOrderCoroutine = null;

    /// <summary>
    /// Starts at speed 300 and grid (0,0). The model constructor and Initialize do not set
    /// walkingSpeed_, so setPaths or setWalkingSpeed has to supply it. walkAnimation starts null
    /// everywhere but walking dereferences it, so it must be assigned before either walk starts.
    /// </summary>
    public SCWalkCharacterUI()
    {
        this.pathIndex_ = 0;
        this.modelObject_ = null;
        this.walkingSpeed_ = 300;
        this.oldGridPoint_ = new GridPoint(0, 0);
        this.walkAnimation = null;
        this.comingPath_ = null;
        this.goingPath_ = null;
    }

    public SCWalkCharacterUI(SCWalkModel model)
    {
        this.ispComing_ = false;
        this.ispGoing_ = false;
        this.modelObject_ = model;
        this.pathIndex_ = 0;
        this.walkAnimation = null;
        this.comingPath_ = null;
        this.goingPath_ = null;
    }

    /// <summary>
    /// Resets walk state for reuse with a new model. Both paths are cleared, so setPaths must be
    /// called again before walking.
    /// </summary>
    public void Initialize(SCWalkModel model)
    {
        this.ispComing_ = false;
        this.ispGoing_ = false;
        this.modelObject_ = model;
        this.pathIndex_ = 0;
        this.walkAnimation = null;
        this.comingPath_ = null;
        this.goingPath_ = null;
    }

    public override SCObject getobjectModel()
    {
        return this.modelObject_;
    }

    public IEnumerator moveOnComingPath()
    {
        // Needs a coming path that is not null, supplied earlier by setPaths.
        if (this.pathIndex_ < this.comingPath_.count())
        {
            this.ispComing_ = true;
            this.setNpcVisitorState(sc_kNPCVisitorsState.sc_kNPCVisitorsStateWalking);
            SCVGPathPoints pathPoint = (SCVGPathPoints)this.comingPath_.getValueAtIndex(this.pathIndex_);
            GridPoint gridPoint = new GridPoint(pathPoint.getX(), pathPoint.getY());
            // The current cell comes from the on-screen position truncated to ints, so the facing
            // reflects where the character stands now.
            Vector2 mapPoint = GridManager.instance.screen_to_map(base.transform.position.x, base.transform.position.y);
            this.setDirection(new GridPoint((int)mapPoint.x, (int)mapPoint.y), gridPoint);
            // Advanced before the tween starts, so the next call picks up the following point.
            this.pathIndex_++;
            Vector3 position = SCSettings.GetPositionAtGridPoint(gridPoint);
            Vector3 targetPosition = new Vector3(position.x, position.y);
            float requiredTime = this.calculateRequiredTime(targetPosition);
            // On completion, Sequence runs comingPathCallback and then calls this method again, so
            // the path is walked one point at a time until the index passes the end.
            LeanTween.move(base.gameObject, targetPosition, requiredTime).setSpeed(requiredTime).setOnComplete(() =>
            { base.StartCoroutine(this.Sequence(targetPosition, requiredTime)); }).setOnUpdate((float f) =>
            {
                // Sorting here uses the model's location, not the moving position; location (2,3)
                // gives 71*2 + 85*3 + 12070 = 12467.
                this.walkAnimation.ReOrder((71 * this.modelObject_.getLocation().x + 85 * this.modelObject_.getLocation().y) + 12070);
            });
        }
        else
        {
            // At the end of the path the index is reset for the next walk and control passes to
            // moveToDestination, which by default calls reachedAtdestination.
            this.ispComing_ = false;
            this.pathIndex_ = 0;
            this.moveToDestination();
        }
        Debug.Log("moveOnComingPath End");
        yield return null;
    }

    private void setDirection(GridPoint current, GridPoint destination)
    {
        // Both coordinates falling picks WalkBack and both rising picks WalkFront, unflipped. A
        // move in x only uses the same states mirrored with x scale -1, and a move in y only stays
        // unflipped. For example, (5,5) to (4,5) gives WalkBack mirrored. When x and y move in
        // opposite directions, or there is no move, the previous animation is kept.
        if (current.x > destination.x && current.y > destination.y)
        {
            walkAnimation.changeState("WalkBack");
            walkAnimation.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (current.x < destination.x && current.y < destination.y)
        {
            walkAnimation.changeState("WalkFront");
            walkAnimation.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (current.x > destination.x && current.y == destination.y)
        {
            walkAnimation.changeState("WalkBack");
            walkAnimation.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        else if (current.x < destination.x && current.y == destination.y)
        {
            walkAnimation.changeState("WalkFront");
            walkAnimation.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        else if (current.y < destination.y && current.x == destination.x)
        {
            walkAnimation.changeState("WalkFront");
            walkAnimation.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (current.y > destination.y && current.x == destination.x)
        {
            walkAnimation.changeState("WalkBack");
            walkAnimation.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    private IEnumerator Sequence(Vector3 targetPoint, float time)
    {
        // Each step waits for the one before it, so the callback finishes before the next leg
        // begins.
        yield return StartCoroutine(comingPathCallback());
        yield return StartCoroutine(moveOnComingPath());
        Debug.Log("Sequence End");
    }

    /// <summary>
    /// Override this to do work at every coming path point; it runs before the next leg starts.
    /// </summary>
    public virtual IEnumerator comingPathCallback()
    {
        Debug.Log("comingPathCallback End");
        yield return null;
    }

    public void moveOnGoingPath()
    {
        // Past the last point: the index is reset and leavingFarmCallback fires instead of another
        // tween.
        if (this.pathIndex_ >= this.goingPath_.count())
        {
            this.ispGoing_ = false;
            this.pathIndex_ = 0;
            this.leavingFarmCallback();
            return;
        }
        else
        {
            this.ispGoing_ = true;
            this.setNpcVisitorState(sc_kNPCVisitorsState.sc_kNPCVisitorsStateWalking);
            SCVGPathPoints pathPoint = (SCVGPathPoints)this.goingPath_.getValueAtIndex(this.pathIndex_);
            this.pathIndex_++;
            Vector3 position = SCSettings.GetPositionAtGridPoint(new GridPoint(pathPoint.getX(), pathPoint.getY()));
            Vector3 targetPosition = new Vector3(position.x, position.y);
            float requiredTime = this.calculateRequiredTime(targetPosition);
            LeanTween.move(base.gameObject, targetPosition, requiredTime).setSpeed(requiredTime).setOnComplete(() =>
            {
                // The callback runs before the next leg is requested.
                this.goingPathCallback();
                this.moveOnGoingPath();
            }).setOnUpdate((float f) =>
            {
                // Sorting is refreshed only while the character is walking and only when it enters
                // a new grid cell.
                if (this.npcVisitorstate_ != sc_kNPCVisitorsState.sc_kNPCVisitorsStateWalking)
                {
                    return;
                }
                SCMainController.sharedMainController(true);
                GridPoint gridPoint = SCSettings.getPointAt(base.transform.position);
                if (this.oldGridPoint_.x == gridPoint.x && this.oldGridPoint_.y == gridPoint.y)
                {
                    return;
                }
                else
                {
                    this.oldGridPoint_ = gridPoint;
                    if (this.ispGoing_)
                    {
                        // On the going path the next cell in y is used, which raises the order by
                        // 85; cell (2,3) sorts as (2,4): 142 + 340 + 12070 = 12552.
                        gridPoint = new GridPoint(gridPoint.x, gridPoint.y + 1);
                    }
                    else if (this.ispComing_)
                    {
                        gridPoint = new GridPoint(gridPoint.x, gridPoint.y);
                    }
                    int sortOrder = (71 * gridPoint.x + 85 * gridPoint.y) + 12070;
                    this.walkAnimation.ReOrder(sortOrder);
                }

            });
            return;
        }
    }

    /// <summary>
    /// Default end of the coming walk; overrides may replace the reachedAtdestination call.
    /// </summary>
    public virtual void moveToDestination()
    {
        this.reachedAtdestination();
    }

    private void resourceNeededCallback(bool result, int gemUsed)
    {
    }

    public virtual void goingPathCallback()
    {
    }

    public sc_kNPCVisitorsState getNpcVisitorState()
    {
        return this.npcVisitorstate_;
    }

    public void setNpcVisitorState(sc_kNPCVisitorsState state)
    {
        this.npcVisitorstate_ = state;
    }

    public void handleTouch()
    {
    }

    public void setPaths(ELArray goingPath, ELArray comingPath, double walkingSpeed)
    {
        this.goingPath_ = goingPath;
        this.comingPath_ = comingPath;
        this.walkingSpeed_ = walkingSpeed;
    }

    public virtual void reachedAtdestination()
    {
    }

    /// <summary>
    /// Adds the leg times between consecutive going path points to a starting value of 1, so a
    /// null, empty or single-point path returns 1. Two points 250 units apart at speed 300 give 1 +
    /// 2.5 = 3.5.
    /// </summary>
    public float goingTotalTime()
    {
        float duration = 1;
        if (this.goingPath_ != null)
        {
            int count = this.goingPath_.count();
            SCVGPathPoints pathPoint = null;
            Vector3 previousPosition = Vector3.zero;
            Vector3 position = Vector3.zero;
            for (int i = 0; i < count; i++)
            {
                pathPoint = (SCVGPathPoints)this.goingPath_.getValueAtIndex(i);
                position = SCSettings.GetPositionAtGridPoint(new GridPoint(pathPoint.getX(), pathPoint.getY()));
                if (i > 0)
                {
                    duration = duration + this.calculateTime(previousPosition, position);
                }
                previousPosition = position;
            }
        }
        return duration;
    }

    public void setWalkingSpeed(double speed)
    {
        this.walkingSpeed_ = speed;
    }

    public virtual void leavingFarmCallback()
    {
    }

    public float calculateRequiredTime(Vector3 targetPoint)
    {
        Vector3 currentPosition = base.transform.position;
        this.calculateTime(currentPosition, targetPoint);
        return (float)this.walkingSpeed_; 
    }

    /// <summary>
    /// Time is distance divided by a third of walkingSpeed_, so at speed 300 a 250-unit leg takes
    /// 2.5 seconds. With zero speed the float division gives infinity, or NaN when the distance is
    /// also zero.
    /// </summary>
    public float calculateTime(Vector3 curretPoint, Vector3 targetPoint)
    {
        var distance = Vector3.Distance(curretPoint, targetPoint);
        float speed = (float)this.walkingSpeed_ / 3;
        var time = distance / speed;
        return time;
    }

    public virtual void characterGoing()
    {
        this.moveOnGoingPath();
    }

    /// <summary>
    /// dt is not used; the walk is driven by the coroutine and the tweens.
    /// </summary>
    public virtual void characterComing(float dt)
    {
        base.StartCoroutine(this.moveOnComingPath());
    }

    /// <summary>
    /// Replaces the model only; paths and walk state are left as they are.
    /// </summary>
    public void updateModel(SCWalkModel model)
    {
        this.modelObject_ = model;
    }
}
