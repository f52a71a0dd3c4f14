/// <summary>
/// One crew member made from a template, with its own copy of the template's gear.
/// </summary>
public class CrewMemberInstance
{
    public string Id;
    public string[] Gear;
    public System.DateTime Created;

    public CrewMemberInstance( CrewMemberTemplate template, System.DateTime created )
    {
        Id = template.Id;
        Gear = (string[])template.Gear.Clone();
        Created = created;
    }
}
