/*
 * Fills a tutorial library card with a title, description, duration and image, and exposes its
 * open button so callers can attach the action.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TutorialLibCard : MonoBehaviour
{
    [SerializeField] private TMP_Text title;
    [SerializeField] private TMP_Text description;
    [SerializeField] private TMP_Text duration;
    [SerializeField] private Button   btn;
    [SerializeField] private Image    image;

    public void SetTitle(string s)
    {
        title.text = s;
    }

    public void SetDuration(int min)
    {
        // Shows whole minutes followed by a fixed German unit word; for example, 5 becomes "5
        // Minuten".
        duration.text = min + " Minuten";
    }

    public void SetDescription(string s)
    {
        description.text = s;
    }

    public void SetImage(Sprite s)
    {
        image.sprite = s;
    }

    /// <summary>
    /// Returns the button itself so the caller can add its own onClick listener.
    /// </summary>
    public Button GetOpenButton()
    {
        return btn;
    }
}
