/// <summary>
/// A level object that kills any snake running into it.
/// </summary>
public class Obstacle : ACollidableGameItem, IEnvironment
{
}
