/*
 * Copies the life count from a LifeController into the Animator's integer parameter "state" on
 * each UpdateState call, which needs Start to have fetched the Animator first.
 */
using UnityEngine;

public class UpdateLivesAnimationState : MonoBehaviour {

	public LifeController lifeController;
	
	private Animator anim;
	// Use this for initialization
	void Start () {
		this.anim = GetComponent<Animator>();
	}
	
	public void UpdateState()
	{
		this.anim.SetInteger("state", lifeController.Life);
	}
}
