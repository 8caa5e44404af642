using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using duet.core.obstacle;
using duet.misc;
using duet.util.pool;

/// <summary>
/// The game controller script handles the game events and triggerring respective events for the game mechanism
/// It contains the starting of the game, game loop, spawning of the obstacles and objects and respawning of the
/// player.
/// </summary>
public class GameController : MonoBehaviour {

	public const int GAME_STATE_STARTING = 123;
	public const int GAME_STATE_RUNNING = 124;
	public const int GAME_STATE_STOPING = 125;
	public const int GAME_STATE_STOPPED = 126;
	public const int GAME_STATE_REVIVE_START = 1811;
	public const int GAME_STATE_REVIVE_END = 1812;
	private const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";
	private int gameState;

	//Timer variables lets us control the waiting time.
	public float startWait;
	public float respawnWait;
	public float defeatWait;
	public float victoryWait;

	[SerializeField]
	private float gravity;

	//Gameobject variable to play VFX on player victory.
	public GameObject vfxWin;

	//Reference to player game object.
	public GameObject player;

	//Reference to other script objects. These objects handles the sound, ui, scoring and life.
	public GameplayUIController uiController;
	public BackgroundMusicController		bgMusicController;
	public ScoreController 		scoreController;
	public LifeController	lifeController;
	public LifeGiver 			lifeGiver;
	public AdController			adController;
	public HitMemoryController 	hitMemoryController;
	public HistoryController 	historyController;
	public EscapeEventController escapeEventController;

	private LevelData levelData;
	private PlayerController playerController;

	private List<GameObject> spawnObstacles;
	private int levelIndex;
	private int chapterIndex;
	private int resumeObstacleIndex;
	private Random.State randState;
	private bool isGameOver;
	private bool isRespawning;
	private bool isGamePaused;
	private ObjectPooler objPool;

	private BannerAdController bannerAdController;

	private float timeScale = 1.0f;
	public int randomSeed = 3573;

	private void Awake()
	{
		Application.targetFrameRate = 60;
		this.levelData 	= GetComponent<LevelData>();
		this.playerController = player.GetComponent<PlayerController>();
	}

	private void Start()
	{
		// The scale is static and survives a scene reload, so it is reset here in case a reload
		// happened while paused.
		Time.timeScale = 1.0f;
		this.isGameOver = false;
		this.isRespawning = false;
		this.isGamePaused = false;
		LevelController.isPlayDynamic = false;

		this.levelData.Initiate();
		this.objPool = ObjectPooler.GetInstance();

		this.spawnObstacles = new List<GameObject>();
		this.playerController.EventController.onPlayerHitObstacle += this.OnPlayerHitObstacleHandler;
		this.lifeGiver.onLifeGiven += this.OnLifeGivenHandler;
		this.escapeEventController.OnEscapeEvent += this.OnEscapeEventHandler;
		this.adController.awardVideoWatchCount = 0;

		this.historyController.onHistoryPlaybackComplete += this.OnHistoryPlaybackCompleteHandler;
		this.uiController.gameOverModal.OnCloseEvent += OnGameoverModalCloseEventHandler;
		this.uiController.extraLifeDialogController.countDown.OnCompleteCountDown += this.OnCountDownCompleteHandler;

		// Looked up by name. The banner ad is hidden only when that object exists in the scene.
		GameObject indestructible = GameObject.Find("Indestructable");
		if(indestructible != null)
		{
			this.bannerAdController = indestructible.GetComponent<BannerAdController>();
			this.bannerAdController.HideBannerAd();
		}

		this.StartGame();
	}


	private void Update()
	{
		if (gameState == GAME_STATE_REVIVE_START) {
			// Started here rather than inside RevivePlayer, which can be called from coroutines
			// and event handlers. The state change below keeps it to one start per revive.
			StartCoroutine ("Respawn");
			//This logic prevents respawn to be called twice
			gameState = GAME_STATE_REVIVE_END;
		}
	}
	

	/// <summary>
	/// Starts the game. Initiate the player controller to IsManual. So that they can jump when tapping.
	/// </summary>
	public void StartGame()
	{
		this.isGameOver = false;
		this.isRespawning = false;
		this.isGamePaused = false;

		this.playerController.Gravity = this.gravity;
		this.playerController.IsManual = true;
		this.playerController.PlayerAlive ();
		this.bgMusicController.StartBackgroundMusic();
		this.bgMusicController.ChangeMusic ();

		this.scoreController.IsUpdateScore = true;

		this.uiController.ShowPlayingMenu();

		// Each round starts from LevelController.dynamicSeed, so the same seed gives the same
		// dynamic obstacle sequence.
		Random.InitState (LevelController.dynamicSeed);
		randState = Random.state;
		StopCoroutine ("GameLoop");
		StartCoroutine ("GameLoop");
	}


	public void StopGame ()
	{
		StopCoroutine ("GameLoop");
		this.bgMusicController.StopBackgroundMusic();
	}

	public void PauseGame()
	{
		this.bgMusicController.PauseBackgroundMusic();
		// Scale 0 freezes the WaitForSeconds in GameLoop, so spawning stops while paused.
		Time.timeScale = 0;
		this.isGamePaused = true;
	}

	public void ResumeGame()
	{
		// Restores the last scale chosen by the game (1.1 or 1.25 during play), not 1.
		this.ChangeTimeScale(this.timeScale);
		this.isGamePaused = false;
		this.bgMusicController.StartBackgroundMusic();
		this.uiController.ShowPlayingMenu();
	}

	/// <summary>
	/// Reloads the game. Calls scene manager to reload the scene.
	/// </summary>
	public void ReloadGame ()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

	}


	public void GameOver ()
	{
		this.StopGame ();
	}


	public void RevivePlayer()
	{
		this.isRespawning = true;
		this.playerController.IsDead = false;
		this.isGameOver = false;
		this.uiController.ShowPlayingMenu();
		this.scoreController.IsUpdateScore = true;
		this.gameState = GAME_STATE_REVIVE_START;
	}


	private void PlayerWin ()
	{
		this.isGameOver = true;
		StartCoroutine ("VictoryDance");
	}
		

	private void PlayerLose ()
	{
		this.isGameOver = true;
		this.uiController.gameOverModal.Open();
		int finalScore = this.scoreController.Score;
		GooglePlayGamesController.AddScoreToLeaderBoard( LEADERBOARD_ID, finalScore);
		if (finalScore > ScoreController.HighScore) {
			ScoreController.HighScore = finalScore;
		}
	}


	/// <summary>
	/// Plays the game on each player runs.
	/// This only increases the speed while the player runs on same level.
	/// The obstacley gravity changes to basic gravity when the level gets changed
	/// </summary>
	/// <returns>Empty</returns>
	private IEnumerator GameLoop ()
	{
		this.scoreController.IsUpdateScore = true;

		if (!bgMusicController.IsBackgroundMusicPlaying) {
			bgMusicController.StartBackgroundMusic();
		}

		//Change time scale to 110 percentage of the normal speed for the fixed chapters.
		this.ChangeTimeScale(1.1f);

		ObstacleGroup obGroup;
		Obstacle ob = null;
		float dy = 0f;

		int chapterScoreThreshold = 0;

		if(!LevelController.isPlayDynamic)
		{
			// The chapter ends once the score has gone up by the chapter's obstacle count, counted
			// from the score at this point.
			chapterScoreThreshold = scoreController.Score + this.levelData.GetChapter(chapterIndex).Count;

			for (int i = chapterIndex; i < this.levelData.GetChapterCount(); i++) 
			{
				Debug.Log ("index: " + i);

				if (scoreController.Score >= chapterScoreThreshold) 
				{
					chapterIndex+=1;
					chapterScoreThreshold = scoreController.Score + this.levelData.GetChapter(chapterIndex).Count;
					Debug.Log ("chapterIndex: " + chapterIndex);
				}

				obGroup = this.levelData.GetChapter(i);
				gravity = obGroup.GroupGravity;
				playerController.Gravity = this.gravity;

				// resumeObstacleIndex is set by a hit to the start of the hit obstacle's group. The
				// resumed chapter restarts from that group, and later chapters start from 0.
				for (int j = resumeObstacleIndex; j < obGroup.Count; j++) 
				{
					if (scoreController.Score >= chapterScoreThreshold) 
					{
						chapterIndex+=1;
						chapterScoreThreshold = scoreController.Score + this.levelData.GetChapter(chapterIndex).Count;
						Debug.Log ("chapterIndex: " + chapterIndex);
					}

					ob = obGroup.Get(j);
					dy = ob.spawnDistanceY;

					//0 if the obstacle spawns without waiting
					float extraTime = 0f;


					if (dy != 0f) 
					{
						//This is time when checking the distance between obstacle. We need to calculate the
						//error, since we cannot rely on fixed waitsecond frame to check the distance between obstacles.
						//We check the checkpoint of the waiting time, and then calculate the error in 
						//waiting time, which is the time spawning more than the waiting time.
						//extraTime is the error in waiting time.
						float spawnTime =Time.time;;
						// Seconds until the next spawn: spawn distance divided by the group's fall
						// speed. For example, dy = 3 with GroupGravity = 1.5 waits 2 seconds of
						// scaled time.
						float waitTime = dy / obGroup.GroupGravity;

						yield return new WaitForSeconds (waitTime);
						// WaitForSeconds resumes on a frame boundary, so it overshoots a little.
						// For example, waiting 2.0 s and resuming at 2.016 s gives extraTime =
						// 0.016, which SpawnObstacle turns into a y offset.
						extraTime = Time.time - (waitTime + spawnTime);
					}

					//Spawning code uses the corrected time : time that passed beyond the waiting time.
					SpawnObstacle(ob, i, j, extraTime);
				}

				this.resumeObstacleIndex = 0;
			}

			// The scripted chapters run only once per scene. After a revive, GameLoop goes
			// straight to dynamic play.
			LevelController.isPlayDynamic = true;
			this.chapterIndex++;
		}

		int prevIndex = -1;
		this.ChangeTimeScale(1.25f);
		int startScore = scoreController.Score;
		//This index counts the dynamic obstacles of the current chapter and is reset to 0 after 30 obstacles,
		//when the random state is remembered so the sequence can be regenerated.
		int dynamicObstacleIndex = 0;
		float waitTimeExtension = 3f;

		float minWaitTime = 0f;

		// Restores the state saved in StartGame, or the checkpoint saved after 30 scored
		// obstacles. A replay after a revive then redraws the same group sequence.
		Random.state = this.randState;
		// The checkpoint is taken at each 30-obstacle chapter boundary. It becomes randState only
		// once the score has also advanced by 30 since the last commit.
		Random.State nextState = Random.state;
		while(!isGameOver)
		{
			// Every 30 dynamic obstacles count as one chapter. chapterIndex and
			// dynamicObstacleIndex together form the spawn id that a hit stores and that replay
			// resumes from.
			if (dynamicObstacleIndex >= 30) 
			{
				chapterIndex++;
				dynamicObstacleIndex = 0;
				nextState = Random.state;
				// Adds a gap before the next chapter's first obstacle, scaled by fall speed. For
				// example, gravity 5 gives 3 extra seconds.
				waitTimeExtension = 15 / gravity;
			}

			if (scoreController.Score - startScore >= 30)
			{
				startScore = scoreController.Score;
				randState = nextState;
			}

			int dynamicGroupIndex = Random.Range(0, this.levelData.GetDynamicObstacleGroupCount());

			//Re generate if previous group obstacle and next obstacle groups are repeated.
			if(dynamicGroupIndex < 3 && dynamicGroupIndex == prevIndex)
			{
				// Retries the draw only for the first three groups. Any other group may come up
				// twice in a row.
				continue;
			}

			DynamicObstacleGroup dynamicGroup = this.levelData.GetDynamicObstacleGroup(dynamicGroupIndex);
			gravity = dynamicGroup.GroupGravity;
			playerController.Gravity = this.gravity;
			int repCount = dynamicGroup.maxRepeat;
			//Make hyper symmetry from the property obstacles
			if(repCount > 1)
			{
				// Draws 0..99. Below 60 the result becomes 0..5 (value / 10), otherwise 1. The
				// loop below still caps it with minRepeat and maxRepeat.
				repCount = Random.Range (0, 100);
				repCount = repCount < 60 ? repCount / 10 : 1;
			}

			for (int rep = dynamicGroup.minRepeat; (rep < repCount) && (rep < dynamicGroup.maxRepeat); rep++)
			{	
				for (int i = 0; i < dynamicGroup.Count; i++) 
				{
					ob = dynamicGroup.Get (i);
					dy = ob.spawnDistanceY;

					float extraTime = 0;
					//Adding vanish factor
					bool isVanish = Random.Range (0, 100) <= 15? true : false;
					if(isVanish && ob.isRotate == false)
					{
						// This changes the shared group data, so a draw without the roll clears it.
						ob.vanishData.Set (true, Random.Range (0f, 3f), 0.05f);
					}
					else
					{
						ob.vanishData.isVanish = false;
					}

					if (dy != 0f)
					{
						float spawnTime =Time.time;;
						float waitTime = dy / dynamicGroup.GroupGravity + waitTimeExtension;

						//Hyper symmetry obstacle starting correction - repeat project is not starting from the sync point.
						if (i == 0)
						{
							// The first obstacle of a group waits at least the previous group's
							// minimum gap, so groups do not overlap.
							waitTime = Mathf.Max (minWaitTime, waitTime);
						}

						// The chapter gap is applied only to the first obstacle that waits after
						// it is set.
						waitTimeExtension = 0;
						//Not wait if the dynamic obstacle was spawned
						if (dynamicObstacleIndex >= this.resumeObstacleIndex) 
						{
							yield return new WaitForSeconds (waitTime);
						}

						extraTime = Time.time - (waitTime + spawnTime);
					}

					//Skip spawning the generatedObstacle
					// 	- If this corressponding instance of obstacle was spawned already.
					//Continue generate this sequence properly.
					if (dynamicObstacleIndex >= this.resumeObstacleIndex) {
						SpawnObstacle (ob, chapterIndex, dynamicObstacleIndex, extraTime);
						// Once replay reaches the resume point, this resets to 0 so every later
						// obstacle spawns normally.
						this.resumeObstacleIndex = 0;
					}

					dynamicObstacleIndex++;
				}					
			}
			//Last object in the property, we should use it to correct the waitTime before next property starts.
			minWaitTime = dynamicGroup.minSpawnDistanceY / dynamicGroup.GroupGravity;
			prevIndex = dynamicGroupIndex;
		}


		//Player won
		chapterIndex = 0;
		// After play stops, waits the time the last obstacles need to fall before declaring a win.
		yield return new WaitForSeconds (20 / gravity);

		this.PlayerWin ();

	}


	/// <summary>
	/// Respawn player after monster hit.
	/// </summary>
	/// <returns>Empty</returns>
	private IEnumerator Respawn ()
	{
		yield return new WaitForSeconds (2.0f);
		this.playerController.PlayerSpawning ();
		yield return new WaitForSeconds (2.0f);
		StartCoroutine ("GameLoop");
		this.isRespawning = false;

		this.playerController.PlayerAlive ();
	}


	private IEnumerator VictoryDance ()
	{
		this.player.SetActive (false);

		Instantiate (this.vfxWin, new Vector3 (0, 0, 0), Quaternion.identity);
		int count = 0;
		while ( count < 3)
		{
			count++;
			yield return new WaitForSeconds (1f);
		}

		//Show ads
		this.adController.interstitialAdController.RequestInterstitialAd();
		int finalScore = this.scoreController.Score;
		//Add earned score to leader board.
		GooglePlayGamesController.AddScoreToLeaderBoard( LEADERBOARD_ID, finalScore);

		int currentHighscore = ScoreController.HighScore;
		if (finalScore > currentHighscore) {
			currentHighscore = finalScore;
			ScoreController.HighScore = finalScore;
		}

		this.uiController.ShowScoreMenu(finalScore,	currentHighscore );
		this.bgMusicController.PlayPauseMusic();
	}


	/// <summary>
	/// Handles the player death after hitting an obstacle.
	/// </summary>
	/// <returns>Empty</returns>
	private IEnumerator Death ()
	{
		//Wait to let the collisin effets of the obstacle
		//pass through the player.
		yield return new WaitForSeconds (0.25f);
		// The loop is stopped again after the delay, in case a revive restarted it in the
		// meantime.
		StopCoroutine ("GameLoop");
		this.scoreController.UpdateScore();
		this.lifeController.DecreaseLife();
		// isRespawning blocks a second revive while a respawn is still under way. Such a hit goes
		// to Defeat instead.
		if (lifeController.HasLife() && !isRespawning)
		{
			ClearSpawnObjects();
			RevivePlayer();
		}
		else
		{
			StartCoroutine("Defeat");
		}
	}

	private IEnumerator Defeat ()
	{
		this.isGameOver = true;
		yield return new WaitForSeconds (2f);

		if(adController.IsReady())
		{
			ShowAd();
		}
		else
		{
			PlayerLose();
		}

	}

	/// <summary>
	/// Updates the high score and shows the score menu.
	/// </summary>
	public void ShowScore()
	{
		int finalScore = scoreController.Score;
		int currentHighScore = ScoreController.HighScore;
		if (finalScore > currentHighScore) {
			currentHighScore = finalScore;
			ScoreController.HighScore = finalScore;
		}
		this.uiController.ShowScoreMenu(finalScore,
			currentHighScore);
	}

	public void ShowAd()
	{
		// At most two rewarded videos per round, since the count is reset in Start. After that the
		// game over goes straight to PlayerLose.
		if(this.adController.awardVideoWatchCount < 2){
			if(this.adController.IsShowAwardVideo(scoreController.Score) && this.adController.awardedVideoAdController.IsReady())
			{
				this.uiController.ShowExtraLifeDialog();
				return;
			}

			if(this.adController.IsShowInterstitial() && this.adController.awardedVideoAdController.IsReady())
			{
				this.adController.interstitialAdController.RequestInterstitialAd();
				Debug.Log ("Showing Interstitial Ad");
				AppStart.Instance.GameOverCountThisSession += 1;
				Debug.Log ("Increasing gameover count");
			}
			else if(this.adController.awardedVideoAdController.IsReady())
			{
				AppStart.Instance.GameOverCountThisSession += 1;
				Debug.Log ("Increasing gameover count");
			}
		}

		this.PlayerLose();
	}



	public void ChangeTimeScale(float scale)
	{
		Debug.Log ("changing time scale from " + timeScale +  " to " + scale);
		timeScale = scale;
		Time.timeScale = scale;
	}

	public GameplayUIController getGameplayUIController()
	{
		return this.uiController;
	}

	/// <summary>
	/// Spawns the obstacle. And adds the objects to the runtime spawn objects list
	/// to control it while respawning and replay.
	/// </summary>
	/// <param name="ob">Obstacle data.</param>
	/// <param name="chapter">Chapter index.</param>
	/// <param name="index">Obstacle index.</param>
	/// <param name="extraTime">Time passed beyond the waiting time.</param>
	/// <returns>Nothing</returns>
	private void SpawnObstacle (Obstacle ob, int chapter, int index, float extraTime)
	{
		#region Spawning object from pool.

		GameObject spawnedObject = this.objPool.Get(Obstacle.GetTag(ob.type));
		ObstacleController controller = spawnedObject.GetComponent<ObstacleController>();

		Vector3 spawnPosition = ob.position.GetPosition();
		//Changing y position due to the delay
		if(ob.isAccelerate)
		{
			// Shifts the spawn point by how far the obstacle would have moved during the
			// overshoot, so spacing between obstacles stays as authored. Accelerating obstacles
			// use their starting speed accMinG.
			spawnPosition.y += extraTime * ob.accMinG;
		}
		else
		{
			spawnPosition.y += extraTime * ob.g;
		}

		controller.Teleport(spawnPosition);
		controller.RotateZero();
		#endregion

		controller.isObActive = true;
		controller.obstacleInfo.SetChapterAndIndex(chapter, index);
		controller.obstacleInfo.indexInGroup = ob.indexInGroup;
		controller.spriteRender.color = controller.spriteColor;

		//Applying properties in Level item into the controller
		#region Setting Obstacle Properties
		controller.Gravity = ob.g;
		controller.spawnDistanceY = ob.spawnDistanceY;

		#region Setting rotation properties.
		controller.IsRotable = ob.isRotate;
		if (ob.isRotate)
		{
			controller.UpdateRotaion (gravity, ob.rpdy,
				ob.rotDirection);

			var rotMod = controller.MovingParticle.rotationOverLifetime;
			rotMod.enabled = true;
			rotMod.separateAxes = true;
			// Converts the controller's rotation from degrees to radians, which the particle
			// module uses.
			rotMod.z = (Mathf.PI / 180) * controller.Rotation;
		}
		else
		{
			var rotMod = controller.MovingParticle.rotationOverLifetime;
			rotMod.enabled = false;
		}
		#endregion

		#region Setting acceleration properties.
		//Setting acceleration
		controller.IsAccelerate = ob.isAccelerate;
		if (ob.isAccelerate)
		{
			controller.startY = ob.accStartY;
			controller.UpdateAcceleration (ob.accMinG, ob.accMaxG,
				ob.accFactor, 
				ob.y0, ob.y1);

			controller.IsDeccelerate = ob.isDeccelerate;
			//Shift the obstacles so they do not collide with each other
			if (ob.isDeccelerate)
			{
				controller.UpdateShiftZ (ob.accMinG);
			}
			else
			{
				controller.UpdateShiftZ (ob.accMaxG);
			}
		}
		else
		{
			controller.UpdateShiftZ (ob.g);
		}
		#endregion

		#region Setting vanish properties
		if(ob.vanishData.isVanish)
		{
			controller.vanish.isVanish = true;
			controller.vanish.vanishAtY = ob.vanishData.vanishAt;
			controller.vanish.vanishRate = ob.vanishData.vanishRate;
		}
		else
		{
			controller.vanish.isVanish = false;
		}
		#endregion

		#region Shifting Obstacle X
		//Setting shifftting
		controller.isShiftX = ob.isXShift;
		if (ob.isXShift)
		{
			controller.SetShiftXBound (ob.xShiftMin, ob.xShiftMax);
			controller.UpdateShiftX (ob.g, ob.xShitDiatanceY, ob.xShiftDistanceX, ob.xShiftStartY, ob.xShiftGapY, ob.xShiftDirection);
		}
		#endregion

		#endregion

		#region Setting Particle Properties
		// The trail lifetime shrinks as fall speed grows. For example, gravity 3 gives 0.7
		// seconds.
		controller.StraightParticle.time = 2.1f / this.gravity;
		bool notApplyStraightParticle = ob.isRotate || ob.isXShift;

		controller.MovingParticle.gameObject.SetActive (false);
		if (ob.isXShift)
		{
			controller.MovingParticle.gameObject.SetActive (true);
		}

		controller.StraightParticle.gameObject.SetActive (!notApplyStraightParticle);
		#endregion

		//Mark obstacle shifting
		this.resumeObstacleIndex++;

		// Drops entries that went inactive (returned to the pool) before adding the new one, so
		// the list holds only live obstacles for ClearSpawnObjects.
		for (int i = this.spawnObstacles.Count - 1; i > -1; i--) 
		{
			if (!this.spawnObstacles[i].activeInHierarchy) 
			{
				this.spawnObstacles.RemoveAt (i);
			}
		}
		this.spawnObstacles.Add (spawnedObject);

		this.hitMemoryController.OnObstacleSpawn(controller, index, chapter, 0);

		// Activated last, after every property is set, so the obstacle never runs a frame with
		// stale values from its previous use in the pool.
		spawnedObject.SetActive (true);
	}

	public void SpawnHitMemory(GameObject ob, int id, int chap)
	{
	}

	public void ClearSpawnObjects()
	{
		for (int i = 0; i < this.spawnObstacles.Count; i++) 
		{
			this.spawnObstacles[i].GetComponent<ObstacleController>().Free();
		}
		this.spawnObstacles.Clear ();
	}

	public void OnPlayerHitObstacleHandler(GameObject o, Vector3 c, int playerID)
	{
		this.scoreController.IsUpdateScore = false;
		this.StopCoroutine("GameLoop");

		var info = o.GetComponent<ObstacleController>().obstacleInfo;
		this.chapterIndex = info.chapter;
		this.levelIndex = info.level;
		// Rewinds to the first obstacle of the hit obstacle's group, so replay restarts the whole
		// group.
		this.resumeObstacleIndex = info.index - info.indexInGroup;

		this.hitMemoryController.OnHitMemoryGenerated(playerID, o.GetComponent<ObstacleController>(), c.x, c.y);

		this.StartCoroutine (this.Death ());
	}

	public void OnHistoryPlaybackCompleteHandler()
	{
		Debug.Log ("handling history Playback complete event");
		this.ChangeTimeScale(1.0f);
		this.RevivePlayer();
	}

	public void OnLifeGivenHandler(int lives)
	{
		this.adController.awardVideoWatchCount++;
		this.adController.AwardedVideoWatched();
		this.RevivePlayer();
	}

	public void OnEscapeEventHandler()
	{
		if(this.isGameOver)
		{
			this.PlayerLose();
		}
		else if(this.isGamePaused)
		{
			this.ResumeGame();
			this.uiController.ShowPlayingMenu();
		}
		else
		{
			this.PauseGame();
			this.uiController.ShowPausedMenu();
		}
	}

	public void OnCountDownCompleteHandler()
	{
		if(adController.IsShowInterstitial() && !adController.IsAwardVideoWatched)
		{
			this.adController.interstitialAdController.RequestInterstitialAd();
			Debug.Log("Interstitial shown on count compplete");
			AppStart.Instance.GameOverCountThisSession++;
			Debug.Log("increasing game over count "+ AppStart.Instance.GameOverCountThisSession );
		}
		this.PlayerLose();
	}

	public void OnGameoverModalCloseEventHandler()
	{
		ShowScore ();
		GooglePlayGamesController.AddScoreToLeaderBoard(LEADERBOARD_ID, scoreController.Score);
		GameOver ();
	}

	/// <summary>
	/// Ons the application pause. Pauses the game when need to pause.
	/// </summary>
	/// <param name="pause">If set to <c>true</c> pause.</param>
	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			if(this.isGameOver)
			{
				//Show the score unless the extra life dialog is open
				if(!this.uiController.extraLifeDialogController.IsOpen())
				{
					ShowScore();
				}
			}
			else
			{
				PauseGame();
				this.uiController.ShowPausedMenu();
			}
		}
	}


	/// <summary>
	/// Ons the application focus. Pauses the game when need to pause.
	/// Added pause function call on OnApplicationFocus as it is not called on Android app pause while OnApplicationFocus is called for Android app pause
	/// </summary>
	/// <param name="focus">If set to <c>true</c> focus.</param>
	void OnApplicationFocus(bool focus)
	{
		// Covers Android, where losing focus arrives here instead of through OnApplicationPause.
		if (!focus)
		{
			if(!this.isGameOver)
			{
				PauseGame();
				this.uiController.ShowPausedMenu();
			}
		}
	}
}
