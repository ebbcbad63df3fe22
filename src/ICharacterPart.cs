/// <summary>
/// Any piece of a character that has a current direction and the one it had before.
/// </summary>
public interface ICharacterPart : IGameItem
{
	/// <summary>
	/// Gets the current direction of the object
	/// </summary>
	/// <value>The direction.</value>
	MovementDirection Direction { get; }

	/// <summary>
	/// The direction where the player was facing before
	/// </summary>
	/// <value>The last direction.</value>
	MovementDirection LastDirection { get; }

}
