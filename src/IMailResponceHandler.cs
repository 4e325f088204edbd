/// <summary>
/// Told how sending a mail from the game ended.
/// </summary>
public interface IMailResponceHandler
{
	void onMailResponce(EmailResult responce);
}
