/// <summary>
/// The offer of the offer bundle popup as read from its JSON: whether it runs, its texts and the
/// store product it sells.
/// </summary>
[System.Serializable]
public class DialogBase
{
    public bool isEnabled;
    public string title;
    public string description;
    public string productId;
}
