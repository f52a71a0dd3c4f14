using System.Collections.Generic;

/// <summary>
/// A level of the game's configuration, with the crew it must be played with.
/// </summary>
public class Level
{
    public List<string> RequiredPlayerCrewMembers = new List<string>();
}
