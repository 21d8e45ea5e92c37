using UnityEngine;

/// <summary>
/// Ring of skid mark sections. Each wheel passes back the index of its last mark, so consecutive
/// marks of one wheel are linked into a trail.
/// </summary>
public class Skidmarks : MonoBehaviour 
{
	private static Skidmarks instance;

	public static Skidmarks Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType<Skidmarks>();
			}
			return instance;
		}
	}

	public int maxMarks = 1024;

	private struct MarkSection
	{
		public Vector3 pos;
		public float intensity;
		public int lastIndex;
	}

	private MarkSection[] skidmarks;
	private int markIndex;

	/// <summary>
	/// Stores a mark linked to lastIndex (-1 starts a new trail) and returns its index; after maxMarks
	/// marks the oldest slot is reused.
	/// </summary>
	public int AddSkidMark(Vector3 pos, float intensity, int lastIndex)
	{
		if(skidmarks == null)
			skidmarks = new MarkSection[maxMarks];

		int index = markIndex;
		skidmarks[index].pos = pos;
		skidmarks[index].intensity = Mathf.Clamp01(intensity);
		skidmarks[index].lastIndex = lastIndex;

		markIndex = (markIndex + 1) % maxMarks;
		return index;
	}

	public void ClearSkidmarks()
	{
		skidmarks = null;
		markIndex = 0;
	}
}
