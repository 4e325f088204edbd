/// <summary>
/// Shared flag telling whether the match-three mini-game is being played, so that leaving the
/// app does not schedule farm notifications or post the farm state while it runs.
/// </summary>
public class SCGameQuit
{
	private static SCGameQuit instance_;

	public bool PlayingMatchThree;

	public static SCGameQuit sharedInstance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new SCGameQuit();
			}
			return instance_;
		}
	}
}
