/*
 * A snake body link: a trigger-collider object reaching from its own transform (End) to the
 * transform ahead of it (Start). CreateSegment builds and orients it and stores the owning snake,
 * which Snake.OnCollision compares to tell enemy segments from its own.
 */
using UnityEngine;

public class SnakeSegment : ACollidableGameItem, ICharacterBody
{
	#region Properties

	public Transform AssignedTransform { get { return End; } }

	public Transform Start { get; private set; }

	public Transform End { get; private set; }

	public ASnake BelongsTo { get; private set; }

	/// <summary>
	/// Snaps Start minus End to its dominant axis, with ties going to x, then normalizes: (3,0,-5)
	/// keeps only z and gives (0,0,-1).
	/// </summary>
	public Vector3 Direction
	{
		get
		{
			Vector3 dirVector = new Vector3(1, 0, 0);
			Vector3 directionVector = Start.position - End.position;

			if (directionVector == Vector3.zero) directionVector = Vector3.forward;

			if (Mathf.Abs(directionVector.z) > Mathf.Abs(directionVector.x)) dirVector = new Vector3(0, 0, 1);

			return Vector3.Scale(Start.position - End.position, dirVector).normalized;
		}
	}

	public bool HasCorner { get; private set; }

	public Vector3 NextOffset { get; private set; }

	public bool Last { get; private set; }

	#endregion

	private void Init(Transform start)
	{
		Start = start;
		End = transform;
	}

	/// <summary>
	/// Chains onto another segment, keeping that segment's current Direction as the corner offset.
	/// </summary>
	public void SetLinkedSegment(SnakeSegment segment)
	{
		Start = segment.End;
		NextOffset = segment.Direction;
		HasCorner = true;
	}

	public void SetLast()
	{
		Last = true;
	}

	public static SnakeSegment CreateSegment(string name, Transform start, ASnake belongsTo)
	{
		var segmentObj = new GameObject(name);
		var segment = segmentObj.AddComponent<SnakeSegment>();

		var boxCollider = segmentObj.AddComponent<BoxCollider>();
		boxCollider.isTrigger = true;

		//add rigidbody to trigger OnTriggerEnter
		var rigidBody = segmentObj.AddComponent<Rigidbody>();
		rigidBody.isKinematic = true;

		segment.Init(start);
		segment.transform.LookAt(start);
		segment.BelongsTo = belongsTo;

		return segment;
	}
}
