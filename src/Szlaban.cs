using UnityEngine;

/// <summary>
/// The barrier at the start of a platform; its green glow shows while it is open.
/// </summary>
public class Szlaban : MonoBehaviour 
{
	public SpriteRenderer glowGreen;

	public void Open()
	{
		glowGreen.enabled = true;
	}

	public void Close()
	{
		glowGreen.enabled = false;
	}
}
