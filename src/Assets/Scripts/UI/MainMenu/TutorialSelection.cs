/*
 * Shows the bundled tutorials as paged cards and opens the chosen one. OnEnable deserializes every
 * tutorial file, computes the page count, and builds the page indicators, cards and button states.
 * The next and previous handlers move currentPage and rebuild the same three parts. Opening a card
 * stores the tutorial in Configuration and loads the tutorial editor scene.
 */
using Data;
using Newtonsoft.Json;
using Serilog;
using UI.Dialogs;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UI.MainMenu
{
    public class TutorialSelection : MonoBehaviour
    {
        [SerializeField] private GameObject tutorialCard;
        [SerializeField] private GameObject cardContainer;

        [SerializeField] private GameObject pageinatorContainer;
        [SerializeField] private GameObject pageinator;

        [SerializeField] private ProjectManager projectManager;

        [SerializeField] private Button next;

        [SerializeField] private Button prev;

        /// <summary>
        /// Tutorial JSON files; the card for tutorial n uses previewImages[n] when that image
        /// exists.
        /// </summary>
        [SerializeField] private TextAsset[] tutorialFiles;
        [SerializeField] private Sprite[] previewImages;

        private VoxelEditor.Tutorial.CompositeTask[] tutorials;

        private int currentPage = 0;
        private int maxPages;
        /// <summary>
        /// Cards per page, used both in the page count and in the index math.
        /// </summary>
        int projectOnOnePage = 3;

        private void OnEnable()
        {
            tutorials = new VoxelEditor.Tutorial.CompositeTask[tutorialFiles.Length];
            for (int i = 0; i < tutorials.Length; i++)
            {
                // TypeNameHandling.All lets type names recorded in the JSON pick the concrete task
                // classes inside each CompositeTask.
                tutorials[i] = JsonConvert.DeserializeObject<VoxelEditor.Tutorial.CompositeTask>(tutorialFiles[i].text, new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.All});
            }
            // Rounds up so a partial page still counts; 7 tutorials give ceil(7 / 3) = 3 pages.
            maxPages = Mathf.CeilToInt((float)tutorials.Length / projectOnOnePage);
            UpdatePageCounter();
            UpdateProjectContent();
            UpdateButtons();
        }

        private void UpdateProjectContent()
        {
            //renew content
            foreach (Transform t in cardContainer.transform)
            {
                // Destroy removes the old cards at the end of the frame, after which only the new
                // cards remain.
                Destroy(t.gameObject);
            }

            for (int i = 0; i < projectOnOnePage; i++)
            {
                // Stops early on the last page when fewer than three tutorials remain; with 7
                // tutorials, page 2 shows only index 6.
                if (currentPage * projectOnOnePage + i >= tutorials.Length)
                {
                    break;
                }
                VoxelEditor.Tutorial.CompositeTask tutorial = tutorials[currentPage * projectOnOnePage + i];
                TutorialLibCard card = Instantiate(tutorialCard, Vector3.zero, Quaternion.identity, cardContainer.transform).GetComponent<TutorialLibCard>();

                card.SetTitle(tutorial.Name);
                // tutorial is declared inside the loop, so each listener captures its own
                // tutorial.
                card.GetOpenButton().onClick.AddListener(() => OpenTutorial(tutorial));
                int imageIndex = currentPage * projectOnOnePage + i;
                if (imageIndex < previewImages.Length) {
                    card.SetImage(previewImages[imageIndex]);
                }
                card.SetDescription(tutorial.Discription);
                card.SetDuration(tutorial.Duration);
            }
        }

        public void ShowNextProjectPage()
        {
            // The old page's indicator is dimmed before currentPage changes, because
            // UpdatePageCounter only brightens the new one.
            pageinatorContainer.transform.GetChild(currentPage).GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0.3f);

            currentPage++;
            // Clamped so extra clicks stay on the last page.
            currentPage = Mathf.Min(currentPage, maxPages - 1);

            UpdateButtons();
            UpdatePageCounter();
            UpdateProjectContent();
        }

        public void ShowPreviousProjectPage()
        {
            pageinatorContainer.transform.GetChild(currentPage).GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0.3f);

            currentPage--;
            // Clamped so extra clicks stay on the first page.
            currentPage = Mathf.Max(0, currentPage);

            UpdatePageCounter();
            UpdateProjectContent();
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            prev.interactable = currentPage > 0;
            next.interactable = currentPage < maxPages - 1;
        }

        private void UpdatePageCounter()
        {
            // Adds indicators until there is one per page; existing ones are reused and never
            // removed.
            for (int i = pageinatorContainer.transform.childCount; i < maxPages; i++)
            {
                Instantiate(pageinator, pageinatorContainer.transform);
            }

            pageinatorContainer.transform.GetChild(currentPage).GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1f);
        }

        private void OpenTutorial(VoxelEditor.Tutorial.CompositeTask tutorial)
        {
            Configuration.Instance.ProjectConfig.selectedTutorial = tutorial;
            // The voxel counters are reset before the tutorial scene starts.
            Configuration.Instance.AddedVoxel = 0;
            Configuration.Instance.RemovedVoxel = 0;
            Log.Information("Tutorial loaded {name}", tutorial.Name);
            SceneManager.LoadScene("TutorialEditorV2");
        }
    }
}
