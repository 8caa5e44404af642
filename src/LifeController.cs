using UnityEngine;

/// <summary>
/// Counts the player's lives down from the count set in the scene.
/// </summary>
public class LifeController : MonoBehaviour {

	public int lives;

	private void Awake()
	{
		this.Life = this.lives;
	}

	public int Life
	{
		get;
		private set;
	}

	/// <summary>
	/// Takes one life; the count stops at 0.
	/// </summary>
	public void DecreaseLife()
	{
		if (this.Life > 0)
		{
			this.Life--;
		}
	}

	public bool HasLife()
	{
		return this.Life > 0;
	}
}
