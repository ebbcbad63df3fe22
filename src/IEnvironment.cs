/// <summary>
/// A fixed part of the level; running into one kills.
/// </summary>
public interface IEnvironment : IGameItem
{
}
