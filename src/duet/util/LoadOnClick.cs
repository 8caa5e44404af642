/*
 * Switches scenes in response to UI calls: some methods load synchronously, while the level and
 * tutorial loads spawn a loading effect and load asynchronously in a named coroutine. Level
 * choices reach the next scene through LevelController's static selections, and the previous and
 * next scene names live in static fields, so every instance in every scene shares them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using CustomClass;

namespace duet.util { 
    public class LoadOnClick : MonoBehaviour
    {
        /// <summary>
        /// Static, so the value outlives scene loads and is shared by all instances; both names
        /// start as the main scene.
        /// </summary>
        private static string prevScene = R.sceneMain;
        private static string nextScene = R.sceneMain;

        public GameObject ui;
        public GameObject gameplayLoadingVFX;
        public void LoadEndless()
        {
            // Each endless start adds one to the stored play count before the scene loads.
            PlayerDataController.PlayCount++;

            if (ui != null)
            {
                ui.SetActive(false);

            }
            SceneManager.LoadScene(R.sceneGame);
        }

        public void LoadLevel()
        {

            if (ui != null)
            {
                ui.SetActive(false);

            }
            SceneManager.LoadScene(R.sceneLevelGame);
        }

        public void LoadLevel(int level, int difficulty)
        {   
            // The loading effect is spawned at a fixed world position before the async load
            // starts, so it shows while the level scene loads.
            Instantiate(gameplayLoadingVFX, new Vector3(0,-2.8f,0), Quaternion.identity);
            LevelController.LevelSelected    = level;
            LevelController.DifficultySelected = difficulty;
            StartCoroutine("LoadLevelPlay");
        }

        public void LoadNextLevel()
        {
            LevelController.LevelSelected++;
            // Caps the selection: from 30 the increment gives 31, which is stepped back, so 30 is
            // the highest value this reaches.
            if(LevelController.LevelSelected >= 31)
            {
                LevelController.LevelSelected--;
            }
            StartCoroutine("LoadLevelPlay");
        }

        private IEnumerator LoadGameplay()
        {
            AsyncOperation async = SceneManager.LoadSceneAsync(R.sceneGame);

            while (!async.isDone)
            {
                yield return null;
            }
        }

        private IEnumerator LoadLevelPlay()
        {
            // Only yields each frame until the load reports done; nothing runs afterwards, so
            // callers get no completion signal.
            AsyncOperation async = SceneManager.LoadSceneAsync(R.sceneLevelGame);

            while (!async.isDone)
            {
                yield return null;
            }
        }

        public void LoadHome()
        {
            SceneManager.LoadScene(R.sceneMain);
        }

        public void LoadLevelSelect()
        {
            SceneManager.LoadScene("levelSelect");
        }

        public void LoadCredits()
        {
            SceneManager.LoadScene(R.sceneCredit);
        }

        public void LoadTutorial()
        {
            Instantiate(gameplayLoadingVFX, new Vector3(0,-2.8f,0), Quaternion.identity);
            StartCoroutine("LoadTutorialPlay");
        }

        private IEnumerator LoadTutorialPlay()
        {
            AsyncOperation async = SceneManager.LoadSceneAsync(R.sceneTutorial);

            while (!async.isDone)
            {
                yield return null;
            }
        }

        public string GetPreviousScene()
        {
            return LoadOnClick.prevScene;
        }

        public void SetPreviuosScene(string scene)
        {
            LoadOnClick.prevScene = scene;
        }


        public void SetNextScene(string scene)
        {
            LoadOnClick.nextScene = scene;
        }

        public string GetNextScene()
        {
            return LoadOnClick.nextScene;
        }

        /// <summary>
        /// Loads whatever name was last stored through SetPreviuosScene, or the main scene if none
        /// was.
        /// </summary>
        public void LoadPreviousScene()
        {
            SceneManager.LoadScene(LoadOnClick.prevScene);
        }

        public void LoadNextScene()
        {
            SceneManager.LoadScene(LoadOnClick.nextScene);
        }

        /// <summary>
        /// Opens the app's store page through Android's market URL scheme.
        /// </summary>
        public void Rate()
        {
            Application.OpenURL("market://details?id=com.jaltedex.duet");
        }
    }
}
