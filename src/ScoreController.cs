using UnityEngine;

/// <summary>
/// A trigger below the player: each obstacle that enters it scores one point while IsUpdateScore
/// is on.
/// </summary>
public class ScoreController : MonoBehaviour {

	public GameplayUIController uiController;

	public int Score
	{
		get;
		private set;
	}

	public bool IsUpdateScore
	{
		get;
		set;
	}

	/// <summary>
	/// The saved best score.
	/// </summary>
	public static int HighScore
	{
		get { return PlayerDataController.HighScore; }
		set { PlayerDataController.HighScore = value; }
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (this.IsUpdateScore && other.CompareTag("Obstacle"))
		{
			this.Score++;
			this.UpdateScore();
		}
	}

	/// <summary>
	/// Shows the score in the live score text.
	/// </summary>
	public void UpdateScore()
	{
		this.uiController.GetScoreUI().text = this.Score.ToString();
	}
}
