/// <summary>
/// Order goes clockwise from Up.
/// </summary>
public enum MovementDirection
{
	Up,
	Right,
	Down,
	Left
}

public enum ScrollPanelType
{
	Vertical,
	Horizontal,
	Multi
}

public enum Difficulty
{
	Easy,
	Medium,
	Hard
}

public enum StyleItemType
{
	Skin,
	Trail,
	Level
}

/// <summary>
/// Opposite sides have opposite signs.
/// </summary>
public enum MinimapCameraSurroundPosition
{
	Left = -1,
	Right = 1,
	Up = 2,
	Down = -2
}

/// <summary>
/// The level scene's name is the level name followed by one of these, e.g. "GrassSmall".
/// </summary>
public enum LevelSize
{
	Small,
	Medium,
	Large
}
