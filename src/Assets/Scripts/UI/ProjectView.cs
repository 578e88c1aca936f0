/*
 * Shows the locally saved projects a fixed number per page, newest first, with next and previous
 * buttons and an optional row of page indicators. On enable it reads every project folder's config
 * and sorts the projects by the creation time of the preview image, or of the config file if there
 * is no image. It then counts the pages and shows the first one. Paging clamps the page index,
 * rebuilds the cards for that page and refreshes the indicators and the button visibility.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Data;
using UI;
using Newtonsoft.Json;
using Application = UnityEngine.Application;

public class ProjectView : MonoBehaviour
{
    [SerializeField] private GameObject bibCard;
    [SerializeField] private GameObject cardContainer;
    [SerializeField] private GameObject pageinatorContainer;
    [SerializeField] private GameObject pageinator;
    [SerializeField] private int projectOnOnePage = 3;
    [SerializeField] private ProjectManager projectManager;
    [SerializeField] private Button next;
    [SerializeField] private Button prev;

    private List<ProjectConfig> configs;
    private int currentPage;
    private int maxPages;

    private void OnEnable()
    {
        // the projects folder is made here when no project was created yet
        string[] projectDirectories = Directory.GetDirectories(Directory.CreateDirectory(Application.isEditor ? Application.persistentDataPath + "/Projects" : Path.GetFullPath(".") + "/Projects").FullName);
        configs = new List<ProjectConfig>();

        foreach (string dir in projectDirectories)
        {
            ProjectConfig config = JsonConvert.DeserializeObject<ProjectConfig>(File.ReadAllText(dir + "/ProjectConfig.json"));
            configs.Add(config);
        }

        configs = configs.OrderByDescending(config => File.Exists(config.ProjectPath + "/img.png") ? File.GetCreationTime(config.ProjectPath + "/img.png") : File.GetCreationTime(config.ProjectPath + "/ProjectConfig.json")).ToList();
        // Rounded up: 7 projects at 3 per page give 3 pages. With no projects maxPages is 0 and
        // nothing is shown.
        maxPages = Mathf.CeilToInt(configs.Count / (float)projectOnOnePage);
        currentPage = 0;
        UpdatePageCounter();
        UpdateProjectContent();
        UpdateButtons();
    }

    private void UpdateProjectContent()
    {
        foreach (Transform child in cardContainer.transform)
        {
            Destroy(child.gameObject);
        }

        for (int i = 0; i < projectOnOnePage; i++)
        {
            // Stops early on a short last page: with 7 projects at 3 per page, page 2 shows only
            // index 6.
            if (currentPage * projectOnOnePage + i >= configs.Count)
            {
                break;
            }

            ProjectConfig config = configs[currentPage * projectOnOnePage + i];
            FilePreview preview = Instantiate(bibCard, Vector3.zero, Quaternion.identity, cardContainer.transform).GetComponent<FilePreview>();
            preview.SetTitle(config.ModelName);

            // The lambda captures the config declared inside the loop, so each card opens its own
            // project.
            preview.GetOpenButton().onClick.AddListener(() =>
            {
                projectManager.OpenProject(config.ProjectPath);
            });
            if (File.Exists(config.ProjectPath + "/img.png"))
            {
                preview.SetImage(ReadImage(config.ProjectPath));
            }

            preview.SetDate(File.GetCreationTime(config.ProjectPath + "/ProjectConfig.json"));
        }
    }

    public void ShowNextProjectPage()
    {
        if (pageinatorContainer != null)
        {
            // Dims the indicator of the page being left before the index changes;
            // UpdatePageCounter then sets every indicator's color again.
            pageinatorContainer.transform.GetChild(currentPage).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.3f);
        }

        currentPage++;
        // Clamped so that extra presses on the last page keep showing it.
        currentPage = Mathf.Min(currentPage, maxPages - 1);
        UpdateButtons();
        UpdatePageCounter();
        UpdateProjectContent();
    }

    public void ShowPreviousProjectPage()
    {
        if (pageinatorContainer != null)
        {
            pageinatorContainer.transform.GetChild(currentPage).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.3f);
        }

        currentPage--;
        // Clamped at 0 so the first page stays put.
        currentPage = Mathf.Max(0, currentPage);
        UpdatePageCounter();
        UpdateProjectContent();
        UpdateButtons();
    }

    private void UpdateButtons()
    {
        prev.gameObject.SetActive(currentPage > 0);
        next.gameObject.SetActive(currentPage < maxPages - 1);
    }

    private void UpdatePageCounter()
    {
        if (pageinator == null || pageinatorContainer == null) 
        {
            return;
        }
        
        // Indicators are added only while there are fewer of them than pages. Extra indicators are
        // kept but hidden by the loop below, so the set can grow but never shrinks.
        for (int i = pageinatorContainer.transform.childCount; i < maxPages; i++)
        {
            Instantiate(pageinator, pageinatorContainer.transform);
        }
        // one indicator a page, the current one highlighted
        for (int i = 0; i < pageinatorContainer.transform.childCount; i++)
        {
            var indicator = pageinatorContainer.transform.GetChild(i);
            indicator.gameObject.SetActive(i < maxPages);
            // Alpha 1 marks the current page and alpha 0.3 marks the rest.
            indicator.GetComponent<Image>().color = new Color(1f, 1f, 1f, i == currentPage ? 1f : 0.3f);
        }
    }

    /// <summary>
    /// LoadImage replaces the 2x2 placeholder with the PNG's real size.
    /// </summary>
    private Texture2D ReadImage(string projectPath)
    {
        var bytes = File.ReadAllBytes(projectPath+ "/img.png");
        var imgTexture = new Texture2D(2, 2);
        imgTexture.LoadImage(bytes);
        return imgTexture;
    }
}
