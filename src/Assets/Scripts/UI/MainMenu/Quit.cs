/*
 * Quits the application when its public method is called, for example from a button.
 */
using UnityEngine;

namespace UI.MainMenu
{
    public class Quit : MonoBehaviour
    {
        public void QuitApplication()
        {
            Application.Quit();
        }
    }
}
