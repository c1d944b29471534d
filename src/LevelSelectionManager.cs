using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelectionManager : MonoBehaviour
{
    /// <summary>
    /// Records the chosen level, then loads its scene; scene names count from Level1.
    /// </summary>
    public void LoadNow(int level)
    {
        GlobalsSingleton.Instance.SelectedLevel = level;
        GlobalsSingleton.Instance.CurrentPanelLevel = level;
        SceneManager.LoadScene("Level" + (level + 1));
    }
}
