/// <summary>
/// A piece of a character's body; running into one kills.
/// </summary>
public interface ICharacterBody : IGameItem
{
}
