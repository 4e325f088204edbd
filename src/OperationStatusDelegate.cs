/// <summary>
/// Told how an operation such as redeeming a reward code ended, with the message to show.
/// </summary>
public interface OperationStatusDelegate
{
	void OnOperationSuccess(string msg);

	void OnOperationFailed(string msg);
}
