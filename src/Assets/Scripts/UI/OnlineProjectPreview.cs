/*
 * Shows models fetched from a backend service as a grid of preview cards, several per row,
 * scrolled one row at a time with up and down buttons. LoadModels asks the service for more models
 * after the last loaded id. It starts over when the search text or filter choice has changed, then
 * rebuilds every row. Each card creates a new project from its model and opens it. Scrolling moves
 * the container by a fixed step and tracks the current row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BackendServices;
using BackendServices.Data;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class OnlineProjectPreview : MonoBehaviour
{
    [SerializeField] private GameObject filePreview;
    [SerializeField] private GameObject row;
    [SerializeField] private int projectsInRow = 5;
    [SerializeField] private RectTransform container;
    [SerializeField] private ProjectManager projectManager;
    [SerializeField] private Button up;
    [SerializeField] private Button down;
    [SerializeField] private TMP_InputField searchInput;
    [SerializeField] private TMP_Dropdown dropdown;
    [SerializeField] private float stepSize;

    /// <summary>
    /// Holds the pages of results loaded so far; it is cleared only when the search or filter
    /// changes.
    /// </summary>
    private List<Model> models;
    private int rowCount;
    private int currentRow;
    private Vector2 containerStartPos;
    private string lastSearchEntry;
    private int lastFilter;

    private void Awake()
    {
        containerStartPos = container.anchoredPosition;
    }

    private void OnEnable()
    {
        models ??= new List<Model>();
        if (models.Count <= 0)
        {
            LoadModels();
        }

        up.onClick.AddListener(Up);
        down.onClick.AddListener(Down);
        UpdateButtonState();
    }

    private void OnDisable()
    {
        up.onClick.RemoveListener(Up);
        down.onClick.RemoveListener(Down);
    }

    public void LoadModels()
    {
        models ??= new List<Model>();

        string searchEntry = searchInput.text;
        int filterIndex = dropdown.value;
        // On the first call lastSearchEntry is still null, so this branch runs and loading starts
        // from an empty list.
        if (searchEntry != lastSearchEntry || filterIndex != lastFilter)
        {
            models.Clear();
            currentRow = 0;
            container.anchoredPosition = containerStartPos;
        }

        // Passes an empty string when nothing is loaded yet, otherwise the id of the last loaded
        // model. The results are appended to the list, not swapped in.
        Model[] moreModels = ModelService.GetModels(models.Count <= 0 ? "" : models.Last().id, searchEntry, filterIndex);

        models.AddRange(moreModels);

        // Rounds up so a partial row still counts: 12 models at 5 per row give 3 rows.
        rowCount = Mathf.CeilToInt(models.Count / (float)projectsInRow);
        UpdateProjectContent();
        UpdateButtonState();
        lastSearchEntry = searchEntry;
        lastFilter = filterIndex;
    }

    private void UpdateProjectContent()
    {
        // Every row is destroyed and rebuilt on each load, including rows that were already shown.
        foreach (Transform child in container)
        {
            Destroy(child.gameObject);
        }

        for (int x = 0; x < rowCount; x++)
        {
            GameObject rowObj = Instantiate(row, container);

            for (int j = 0; j < projectsInRow; j++)
            {
                if (x * projectsInRow + j >= models.Count)
                {
                    break;
                }

                Model model = models[x * projectsInRow + j];
                FilePreview preview = Instantiate(filePreview, Vector3.zero, Quaternion.identity, rowObj.transform)
                    .GetComponent<FilePreview>();
                preview.SetTitle(model.name);

                if (!string.IsNullOrEmpty(model.previewImgUrl))
                {
                    preview.SetImage(ReadImage(model.previewImgUrl));
                }

                // The lambda captures the model declared inside the loop, so each card opens its
                // own model.
                preview.GetOpenButton().onClick.AddListener(() =>
                {
                    string projectPath = projectManager.CreateProjectFromModel(model);
                    projectManager.OpenProject(projectPath);
                });
            }
        }
    }

    /// <summary>
    /// Preview images arrive as Base64 text. LoadImage resizes the 2x2 placeholder texture to the
    /// decoded image's size.
    /// </summary>
    private Texture2D ReadImage(string dataAsBase64)
    {
        var bytes = Convert.FromBase64String(dataAsBase64);
        var imgTexture = new Texture2D(2, 2);
        imgTexture.LoadImage(bytes);
        return imgTexture;
    }

    private void UpdateButtonState()
    {
        up.gameObject.SetActive(currentRow > 0 && models.Count > 0);
        down.gameObject.SetActive(true);
    }

    private void Down()
    {
        // At the last row, Down first tries to load more models. If that adds rows, the check
        // below lets the scroll go ahead.
        if (currentRow == rowCount - 1)
        {
            LoadModels();
        }
        if (currentRow >= rowCount - 1)
        {
            return;
        }

        container.anchoredPosition += Vector2.up * stepSize;
        currentRow++;
        UpdateButtonState();
    }

    private void Up()
    {
        if (currentRow <= 0)
        {
            return;
        }

        container.anchoredPosition -= Vector2.up * stepSize;
        currentRow--;
        UpdateButtonState();
    }
}
