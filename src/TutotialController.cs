/*
 * Runs the tutorial scene. Two instructions each wait for the matching right or left input, then a
 * timed run of seven small obstacles must be dodged. A hit clears the spawned obstacles and
 * restarts the run after a respawn delay. After the run, control passes to automatic movement, the
 * tutorial is marked complete and level select loads. Update, three coroutines started by name and
 * the hit handler share instructionIndex, isWaitingForTap and isGameOver to keep these stages in
 * order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using duet.core.obstacle;
using duet.util.pool;
using duet.util;

public class TutotialController : MonoBehaviour {

	public PlayerController playerController;
	public GameObject[] obstaclePrefabs;

	public InstructionController instructionController;
	public TutorialUIController uiController;
	public BackgroundMusicController bgmController;

	/// <summary>
	/// Matches the three instructions; isInstructionComplete is sized from it.
	/// </summary>
	public const int instructionCount = 3;
	int instructionIndex = 0;
	readonly string[] instructions = new string[] { 
		"Hold right to rotate clockwise", 
		"Hold left to rotate anticlockwise",
		"Avoid all the white \nPatterns"
	};
	readonly string lastMsg = "Now you are ready for the Journey";
	bool[] isInstructionComplete = new bool[instructionCount];
	bool isWaitingForTap = false, isTutorialComplete = false;
	bool isGameOver = false, isGamePaused = false;

	ObstacleGroup obGroup = null;
	/// <summary>
	/// Gravity shared by the player and every obstacle. Each spawn delay is spawnDistanceY divided
	/// by it.
	/// </summary>
	const float g = 3f;
	public const int touchRight = 1, touchLeft = -1;

	/// <summary>
	/// Every obstacle spawned in the current run, kept so a hit can free them all.
	/// </summary>
	List<GameObject> spawnedObjects = new List<GameObject>();

	public EscapeEventController escapeEventController;
	public LoadOnClick loadOnClick;

	// Use this for initialization
	void Start () {
		// Hides the banner ad during the tutorial, if the persistent object is in the scene.
		GameObject indestructible = GameObject.Find("Indestructable");
		if (indestructible != null) {
			indestructible.GetComponent<BannerAdController>().HideBannerAd();
		}

		escapeEventController.OnEscapeEvent += OnEscapeEventHandler;

		isGamePaused = false;

		instructionIndex = 0;
		for (int i = 0; i < isInstructionComplete.Length; i++) {
			isInstructionComplete[i] = false;
		}

		isWaitingForTap = true;
		isTutorialComplete = false;

		InitObstacles();

		playerController.Gravity = g;
		playerController.EventController.onPlayerHitObstacle += OnPlayerHitObstacleHandler;
		playerController.PlayerAlive();
		playerController.IsManual = true;

		if (!bgmController.IsBackgroundMusicPlaying) {
			bgmController.StartBackgroundMusic();
		}

		DisplayInstruction(instructions[instructionIndex]);
	}
	
	// Update is called once per frame
	void Update () {
		if (!isTutorialComplete) {
			// isWaitingForTap is false while a coroutine is pending, so input is ignored until
			// NextInstruction re-arms it.
			if (isWaitingForTap) {
				int move = GetMovement();

				// The index is advanced before NextInstruction runs, so after its 6 second wait it
				// shows the next text.
				if (instructionIndex == 0 && move == touchRight) {
					isInstructionComplete[instructionIndex] = true;
					isWaitingForTap = false;
					instructionIndex = instructionIndex + 1;
					StartCoroutine("NextInstruction");
				} else if (instructionIndex == 1 && move == touchLeft) {
					isInstructionComplete[instructionIndex] = true;
					isWaitingForTap = false;
					instructionIndex = instructionIndex + 1;
					StartCoroutine("NextInstruction");
				} else if (instructionIndex == 2) {
					isWaitingForTap = false;
					StartCoroutine("TutorialLoop");
					// Clearing this after StartCoroutine still takes effect, since TutorialLoop
					// first reads isGameOver after its 3 second wait.
					isGameOver = false;
				}
			}
		}
	}

	/// <summary>
	/// Marked obsolete as an error, so any call to these methods fails to compile.
	/// </summary>
	[System.Obsolete("no more use", true)]
	public void PauseGame() {
		isGamePaused = true;
		uiController.ShowPausedMenu();
		bgmController.PauseBackgroundMusic();
		Time.timeScale = 0f;
	}

	[System.Obsolete("no more use", true)]
	public void ResumeGame() {
		isGamePaused = false;
		Time.timeScale = 1f;
		bgmController.StartBackgroundMusic();
		uiController.ShowPlayingMenu();
	}

	public void CompleteTutorial() {
		isGameOver = true;
		playerController.SetMovementAuto();
		playerController.IsManualOverrideRequired = true;
		playerController.SetRestoreRotationTrue();
		DisplayInstruction(lastMsg);

		// Static flag that the menus read to send Play to endless and to unlock the level grid.
		LevelController.IsTutorialComplete = true;

		StartCoroutine(GotoNextScene());
	}

	private int GetMovement() {
		// Touch takes priority over keys. A touch at or right of the screen middle counts as
		// right, otherwise left; a width of 1081 gives a half of 540 after integer division.
		if (Input.touchCount > 0) {
			Touch tap = Input.GetTouch(0);
			float half = (Screen.width / 2);

			if (tap.position.x >= half) {
				return touchRight;
			}
			return touchLeft;
		}
		
		// With no touch, the raw horizontal axis gives -1, 0 or 1.
		return (int) Input.GetAxisRaw ("Horizontal");
	}

	private void InitObstacles() {
		obGroup = new ObstacleGroup();

		Obstacle ob = new Obstacle();

		ob = new Obstacle {
			g = g,
			type = Obstacle.Type.small,
			position = PositionFactory.v2LM,
			spawnDistanceY = 7f
		};
		obGroup.AddObstacle(ob);

		ob = new Obstacle {
			g = g,
			type = Obstacle.Type.small,
			position = PositionFactory.v2RM,
			spawnDistanceY = 7f
		};
		obGroup.AddObstacle(ob);

		ob = new Obstacle {
			g = g,
			type = Obstacle.Type.small,
			position = PositionFactory.v2L3,
			spawnDistanceY = 7f
		};
		obGroup.AddObstacle(ob);

		ob = new Obstacle {
			g = g,
			type = Obstacle.Type.small,
			position = PositionFactory.v2R,
			spawnDistanceY = 7f
		};
		obGroup.AddObstacle(ob);

		ob = new Obstacle {
			g = g,
			type = Obstacle.Type.small,
			position = PositionFactory.v2M,
			spawnDistanceY = 7f
		};
		obGroup.AddObstacle(ob);

		ob = new Obstacle {
			g = g,
			type = Obstacle.Type.small,
			position = PositionFactory.v2L,
			spawnDistanceY = 7f
		};
		obGroup.AddObstacle(ob);

		ob = new Obstacle {
			g = g,
			type = Obstacle.Type.small,
			position = PositionFactory.v2R3,
			spawnDistanceY = 5f
		};
		obGroup.AddObstacle(ob);
	}

	/// <summary>
	/// Input is re-armed only after 6 seconds, so two steps cannot be completed back to back.
	/// </summary>
	IEnumerator NextInstruction() {
		yield return new WaitForSeconds(6f);
		DisplayInstruction(instructions[instructionIndex]);
		isWaitingForTap = true;
	}

	IEnumerator TutorialLoop() {
		yield return new WaitForSeconds(3f);
		instructionController.ShowInstruction(string.Empty);

		// Loops until CompleteTutorial sets isGameOver, which happens at the end of the first full
		// pass.
		while (!isGameOver) {
			int obstacleIndex = 0;

			while (obstacleIndex < obGroup.Count) {
				Obstacle ob = obGroup.Get(obstacleIndex);

				// The delay before each spawn is 7 / 3 ≈ 2.33 s for the first six obstacles and 5
				// / 3 ≈ 1.67 s for the last.
				yield return new WaitForSeconds(ob.spawnDistanceY / g);

				SpawnObstacle(ob);
				obstacleIndex = obstacleIndex + 1;
			}

			yield return new WaitForSeconds(6f);
			CompleteTutorial();
		}
	}

	IEnumerator GotoNextScene() {
		yield return new WaitForSeconds(3f);
		bgmController.StopBackgroundMusic();
		loadOnClick.LoadLevelSelect();
	}

	/// <summary>
	/// Runs after a hit. It puts the player in the spawning state, waits 3 seconds, then restarts
	/// the obstacle run from its first obstacle.
	/// </summary>
	IEnumerator RespawnPlayer() {
		playerController.PlayerSpawning();
		yield return new WaitForSeconds(3f);
		StartTutorialLoop();
		playerController.PlayerAlive();
	}

	public void StartTutorialLoop() {
		StartCoroutine("TutorialLoop");
	}

	public void StopTutorialLoop() {
		StopCoroutine("TutorialLoop");
	}

	public void StartNextInstruction() {
		StartCoroutine("NextInstruction");
	}

	public void StopNextInstruction() {
		StopCoroutine("NextInstruction");
	}

	public void StartRespawnPlayer() {
		StartCoroutine("RespawnPlayer");
	}

	public void StopRespawnPlayer() {
		StopCoroutine("RespawnPlayer");
	}

	public void DisplayInstruction(string text) {
		instructionController.ShowInstruction(text);
	}

	private void SpawnObstacle(Obstacle ob) {
		ObstacleInformation obInfo = new ObstacleInformation();
		obInfo.chapter = 0;
		
		// Obstacles come from the shared pool by tag; any unlisted type falls back to the small
		// pool.
		string poolTag = "ObstacleSmall";
		switch (ob.type) {
			case Obstacle.Type.small:
				poolTag = "ObstacleSmall";
				break;
			case Obstacle.Type.medium:
				poolTag = "ObstacleMedium";
				break;
			case Obstacle.Type.square:
				poolTag = "ObstacleSquare";
				break;
			default:
				break;
		}

		GameObject spawnedObject = ObjectPooler.GetInstance().Get(poolTag);
		// Kept inactive while it is moved and configured, then activated last.
		spawnedObject.SetActive(false);

		ObstacleController controller  = spawnedObject.GetComponent<ObstacleController>();
		controller.Teleport(ob.position.GetPosition());
		controller.RotateZero();
		controller.obstacleInfo = obInfo;
		controller.Gravity = g;

		controller.StraightParticle.gameObject.SetActive(true);

		// Particle modules are structs that write through to their system, so setting enabled on
		// this copy takes effect.
		var rotMod = controller.MovingParticle.rotationOverLifetime;
		rotMod.enabled = false;

		spawnedObjects.Add(spawnedObject);
		spawnedObject.SetActive(true);
	}

	private void ClearSpawnObjects() {
		foreach (GameObject obj in spawnedObjects) {
			obj.GetComponent<ObstacleController>().Free();
		}
		spawnedObjects.Clear();
	}

	/// <summary>
	/// On any hit, the current run is discarded and restarted after the respawn delay.
	/// </summary>
	public void OnPlayerHitObstacleHandler(GameObject o, Vector3 c, int playerID) {
		ClearSpawnObjects();
		StopTutorialLoop();
		StartRespawnPlayer();
	}

	public void OnEscapeEventHandler() {
	}

	void OnApplicationPause(bool pause) {
	}

	void OnApplicationFocus(bool focus) {
	}
}
