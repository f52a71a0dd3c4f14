/// <summary>
/// An item of the game's configuration.
/// </summary>
public class Item
{
    public string Id;

    public Item( string id )
    {
        Id = id;
    }
}
