/*
 * Lists the locally saved projects as a grid of preview cards, several per row, scrolled one row
 * at a time. UpdateView reads each project folder's config file and keeps the projects whose model
 * name contains the search text. It then sorts them by the dropdown choice, returns scrolling to
 * the first row and rebuilds all rows. Each card shows the project's image if there is one and the
 * config file's creation time, and opens the project through the project manager.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UI;
using Data;
using Newtonsoft.Json;
using Application = UnityEngine.Application;
using Vector3 = UnityEngine.Vector3;

public class ProjectPreviewScroll: MonoBehaviour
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

    private int rowCount;
    private int currentRow;
    private Vector2 containerStartPos;
    private List<ProjectConfig> configs;
    private string searchEntry;

    private void Awake()
    {
        containerStartPos = container.anchoredPosition;
    }

    private void OnEnable()
    {
        UpdateView();
        up.onClick.AddListener(Up);
        down.onClick.AddListener(Down);
    }
    
    private void OnDisable()
    {
        up.onClick.RemoveListener(Up);
        down.onClick.RemoveListener(Down);
    }

    public void UpdateView()
    {
        // the projects folder is made here when no project was created yet
        string[] projectDirectories = Directory.GetDirectories(Directory.CreateDirectory(Application.isEditor ? Application.persistentDataPath + "/Projects" : Path.GetFullPath(".") + "/Projects").FullName);
        // Projects are read from persistentDataPath in the editor and from the working directory
        // otherwise. The list is rebuilt on each call, so folders added or removed on disk show
        // up.
        configs = new List<ProjectConfig>();

        foreach (string dir in projectDirectories)
        {
            // Each subfolder must hold a ProjectConfig.json. If one lacks it, ReadAllText throws
            // and the whole view update stops.
            ProjectConfig config = JsonConvert.DeserializeObject<ProjectConfig>(File.ReadAllText(dir + "/ProjectConfig.json"));
            configs.Add(config);
        }

        searchEntry = searchInput.text;
        if (searchEntry.Length > 0)
        {
            // Contains is ordinal and case-sensitive, so "box" does not find "Box". An empty
            // search skips this step and keeps every project.
            configs = configs.Where(config => config.ModelName.Contains(searchEntry)).ToList();       
        }

        FilterConfigs();
        // Rounded up: 7 projects at 5 per row make 2 rows, and no projects make 0.
        rowCount = Mathf.CeilToInt(configs.Count / (float)projectsInRow);
        // The row index and the container offset are reset together so that currentRow keeps
        // matching the visible position.
        currentRow = 0;
        container.anchoredPosition = containerStartPos;
        UpdateButtonState();
        UpdateProjectContent();
    }

    private void UpdateProjectContent()
    {
        // Destroy takes effect at the end of the frame, so the old rows are still children while
        // the new ones are added.
        foreach (Transform child in container.transform)
        {
            Destroy(child.gameObject);
        }

        for (int x = 0; x < rowCount; x++)
        {
            GameObject rowObj = Instantiate(row, container.transform);

            for (int j = 0; j < projectsInRow; j++)
            {
                if (x * projectsInRow + j >= configs.Count)
                {
                    break;
                }

                ProjectConfig config = configs[x * projectsInRow + j];
                FilePreview preview = Instantiate(filePreview, Vector3.zero, Quaternion.identity, rowObj.transform).GetComponent<FilePreview>();
                preview.SetTitle(config.ModelName);

                preview.GetOpenButton().onClick.AddListener(() =>
                {
                    projectManager.OpenProject(config.ProjectPath);
                });
                if (File.Exists(config.ProjectPath + "/img.png"))
                {
                    preview.SetImage(ReadImage(config.ProjectPath));
                }

                // The date shown is the config file's creation time, even though sorting prefers
                // the image's time.
                preview.SetDate(File.GetCreationTime(config.ProjectPath + "/ProjectConfig.json"));
            }
        }
    }

    private Texture2D ReadImage(string projectPath)
    {
        var bytes = File.ReadAllBytes(projectPath+ "/img.png");
        var imgTexture = new Texture2D(2, 2);
        imgTexture.LoadImage(bytes);
        return imgTexture;
    }
    
    private void FilterConfigs()
    {     
        // Value 0 sorts newest first and 1 oldest first, by img.png's creation time when the image
        // exists and by the config file's otherwise. Value 2 sorts by model name, and any other
        // value keeps the search order.
        switch (dropdown.value)
        {
            case 0:
                configs = configs.OrderByDescending(config => File.Exists(config.ProjectPath + "/img.png") ? File.GetCreationTime(config.ProjectPath + "/img.png") : File.GetCreationTime(config.ProjectPath + "/ProjectConfig.json")).ToList();
                break;
            case 1:
                configs = configs.OrderBy(config => File.Exists(config.ProjectPath + "/img.png") ? File.GetCreationTime(config.ProjectPath + "/img.png") : File.GetCreationTime(config.ProjectPath + "/ProjectConfig.json")).ToList();
                break;
            case 2:
                configs = configs.OrderBy(config => config.ModelName).ToList();
                break;
        }
    }

    private void UpdateButtonState()
    {
        up.gameObject.SetActive(currentRow > 0 && configs.Count > 0);
        // Down shows only while a lower row exists: with 2 rows it hides once currentRow reaches
        // 1.
        down.gameObject.SetActive(currentRow < rowCount - 1 && configs.Count > 0);
    }

    private void Down()
    {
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
