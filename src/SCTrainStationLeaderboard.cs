/*
 * Leaderboard object behind a lazily created static instance. Its touch checks always return false
 * and its animation and open methods are empty, so the instance SCTrainStation.init fetches
 * responds to no input.
 */
using UnityEngine;
public class SCTrainStationLeaderboard : MonoBehaviour
{
    private static SCTrainStationLeaderboard _instance;
    private SpriteRenderer boardSp_;
    private SpriteRenderer fireAnim_;

	/// <summary>
	/// The first call builds the instance with new, and every later call returns that same object.
	/// </summary>
	public static SCTrainStationLeaderboard getInstance()
	{
		if(_instance == null)
		{
			_instance = new SCTrainStationLeaderboard();
		}
		return _instance;
	}

	public SCTrainStationLeaderboard()
	{
		fireAnim_ = null;
		boardSp_ = null;
	}
	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	}
    public void onExit()
	{}
    public void playAnimation(string animName)
	{}
    public void completedAnimationSequenceNamed(string name)
	{}
    public bool handleSingleTouchEvent(GridPoint modelPoint, Vector2 touchLocation)
	{
		return false;
	}
    public bool handleSingleTouchEvent(GridPoint modelPoint, SCPoint touchLocation)
	{
		return false;
	}
    public void openLeaderBoard()
	{}
    public bool isMyTouch(SCPoint pixelPoint)
	{return false;}
     public void removeFireAnim(float dt)
	{
		
	}
    public void showFireAnim(float dt)
	{}
     public void checkAndDisplayFireAnim()
	{}
}
