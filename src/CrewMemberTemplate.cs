/// <summary>
/// A kind of crew member (or enemy) of the game's configuration, with the gear a new one gets.
/// </summary>
public class CrewMemberTemplate
{
    public string Id;
    public string[] Gear;

    public CrewMemberTemplate( string id, string[] gear )
    {
        Id = id;
        Gear = gear;
    }
}
