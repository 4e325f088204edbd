/// <summary>
/// Owner of the decoration item sales (SCDecorationItemSaleMeta/Model). The game state makes one;
/// nothing reads a sale from it yet.
/// </summary>
public class SCDecorationItemSaleManager : ELObject
{
    public SCDecorationItemSaleManager()
    {
    }
}
