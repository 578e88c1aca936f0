/*
 * Replaces the open scenes with the one named, through SceneManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UI {
    public class LoadScene : MonoBehaviour {
        public void Load(string sceneName) {
            SceneManager.LoadScene(sceneName);
        }
    }
}
