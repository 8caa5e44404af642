using UnityEngine;

/// <summary>
/// Raises onLifeGiven when a reward, such as a watched rewarded video, gives lives.
/// </summary>
public class LifeGiver : MonoBehaviour {

	public delegate void LifeGivenEvent(int lives);
	public event LifeGivenEvent onLifeGiven;

	public void GiveLife(int lives)
	{
		if (onLifeGiven != null) {
			onLifeGiven(lives);
		}
	}
}
