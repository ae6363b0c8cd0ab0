/*
 * Holds a movement's name and description, set by the constructor and changeable only by
 * subclasses.
 */
namespace ZendaRa.StrategyGameKit
{
public class MovementInfo
{

    public MovementInfo(string name, string description)
    {
        Name = name;
        Description = description;
    }
    public string Name { get; protected set; }
    public string Description { get; protected set; }
}
}
