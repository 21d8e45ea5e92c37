/*
 * Moves a set of transforms along a chain of path points at a shared speed, each toward its own
 * current point index. Point markers are hidden once their positions are cached. After the last
 * point, a mover either keeps heading to point 0 (loop) or jumps onto point 0 and heads for point
 * 1 (respawn).
 */
using UnityEngine;

public class FallingBallMove : MonoBehaviour {

	public enum MoveType {
		respawn,
		loop
	}

	public MoveType moveType;
	public Transform[] transToMove;
	/// <summary>
	/// Holds one target point index per transform, so its length must match transToMove and each
	/// entry must lie within pathPoints.
	/// </summary>
	public int[] moveToPointIndex;
	public Transform[] pathPoints;
	private Vector3[] pathPointsPositions;
	private float[] distanceToNext;
	public float speed;

	public bool debug = false;

	// Use this for initialization
	void Start () {
		pathPointsPositions = new Vector3[pathPoints.Length];
		for (int i = 0; i < pathPointsPositions.Length; i++) {
			pathPointsPositions [i] = pathPoints [i].position;
			pathPoints [i].gameObject.SetActive (false);
		}

		distanceToNext = new float[transToMove.Length];
		for (int i = 0; i < transToMove.Length; i++) {
			if (i < transToMove.Length - 1) {
				// Converting to Vector2 drops z, so gaps are measured in the XY plane only.
				distanceToNext [i] = Vector2.Distance (transToMove [i].position, transToMove [i + 1].position);
			} else {
				// The last gap spans the wrap: it is the last mover's distance to its point plus
				// the first mover's distance from point 0.
				distanceToNext [i] = Vector2.Distance (transToMove [i].position, pathPointsPositions [moveToPointIndex [i]]) + Vector2.Distance (transToMove [0].position, pathPointsPositions [0]);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		for (int i = 0; i < transToMove.Length; i++) {
			transToMove [i].position = Vector3.MoveTowards (transToMove [i].position, pathPointsPositions [moveToPointIndex [i]], speed * Time.deltaTime);

			// MoveTowards lands exactly on the target once it is within one step, so a distance of
			// zero marks arrival.
			if (Vector3.Distance (transToMove [i].position, pathPointsPositions [moveToPointIndex [i]]) <= 0f) {
				moveToPointIndex [i]++;
				if (moveToPointIndex [i] >= pathPointsPositions.Length) {
					moveToPointIndex [i] = 0;

					switch (moveType) {
					case MoveType.loop:
						break;
					case MoveType.respawn:
						transToMove [i].position = pathPointsPositions [moveToPointIndex[i]];
						moveToPointIndex [i]++;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Cycles mover indices; with three movers, 2 gives 0.
	/// </summary>
	private int GetNextIndex (int index) {
		if (index < transToMove.Length - 1) {
			return index + 1;
		}
		return 0;
	}

	private void SynchroniseDistance (int transIndex) {
		Vector3 offset;
		offset = (transToMove [GetNextIndex(transIndex)].position - transToMove [transIndex].position).normalized * distanceToNext [transIndex];
		transToMove [transIndex].position = transToMove [GetNextIndex(transIndex)].position + offset;

		float nextGapError = Mathf.Abs (Vector3.Distance (transToMove [GetNextIndex (transIndex)].position, transToMove [GetNextIndex (GetNextIndex (transIndex))].position) - distanceToNext [GetNextIndex (transIndex)]);
		if (nextGapError > 0.5f) {
			Debug.LogError ("dist next to nextnext: " + nextGapError);
			offset = (transToMove [GetNextIndex (GetNextIndex (transIndex))].position - transToMove [GetNextIndex (transIndex)].position).normalized * distanceToNext [GetNextIndex (transIndex)];
			transToMove [GetNextIndex(transIndex)].position = transToMove [GetNextIndex (GetNextIndex (transIndex))].position + offset;
		}
	}
}
