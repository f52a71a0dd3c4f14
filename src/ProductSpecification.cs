/// <summary>
/// A product on sale in the game's store.
/// </summary>
public class ProductSpecification
{
    public string Id;
    public decimal Price;
    public string Currency;
}
