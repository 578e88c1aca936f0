/*
 * Pages through a set of settings panels with Next and Previous buttons and a row of indicator
 * objects, one per page. The page index is kept across disable and enable. Every page change
 * refreshes the settings menu from the current configuration. With no pages, both buttons are
 * hidden and no paging is set up.
 */
using System.Collections.Generic;
using Data;
using UI.Toggle;
using UnityEngine;
using UnityEngine.UI;

public class PageManager : MonoBehaviour
{
    [SerializeField] private GameObject[] pages;
    
    [SerializeField] private GameObject       indicator;
    [SerializeField] private Transform        indicatorContainer;
    [SerializeField] private UnityEngine.UI.Button             NextButton;
    [SerializeField] private UnityEngine.UI.Button             PreviousButton;

    [SerializeField] private UI.SettingsMenu menu;

    private List<SettingsButtonHighlight> buttons;
    /// <summary>
    /// Index of the visible page, always kept within 0 to pages.Length - 1 by Next and Previous.
    /// </summary>
    private int                           page;
    
    private void Awake()
    {
        buttons = new List<SettingsButtonHighlight>();
        // With no pages there is nothing to navigate, so the buttons stay hidden and no indicators
        // are made.
        if(pages == null || pages.Length == 0)
        {
            NextButton.gameObject.SetActive(false);
            PreviousButton.gameObject.SetActive(false);
            return;
        }
        
        for (int i = 0; i < pages.Length; i++)
        {
            // One indicator per page, created in the same order as pages, so indicator i stands
            // for page i.
            SettingsButtonHighlight button = Instantiate(indicator,indicatorContainer).GetComponent<SettingsButtonHighlight>();
            button.highlightGroupParent = indicatorContainer;
            buttons.Add(button);
        }

        // Highlights the first indicator, matching the starting value of page, which is 0.
        buttons[0].IsActive = true;
    }

    private void OnEnable()
    {
        // Refreshed before the empty-pages check, so the menu is updated even when paging is off.
        menu.UpdateUi(Configuration.Instance.Settings);
        
        if(pages == null || pages.Length == 0)
        {
            return;
        }
        
        // Sets the button visibility for the current page, undoing the hiding done in OnDisable.
        UpdateButtons();
        NextButton.onClick.AddListener(Next);
        PreviousButton.onClick.AddListener(Previous);
    }

    private void OnDisable()
    {
        if(pages == null || pages.Length == 0)
        {
            return;
        }
        
        NextButton.onClick.RemoveListener(Next);
        PreviousButton.onClick.RemoveListener(Previous);
        // Both buttons are hidden on disable, and UpdateButtons shows the right ones again on the
        // next enable.
        NextButton.gameObject.SetActive(false);
        PreviousButton.gameObject.SetActive(false);
    }

    private void Next()
    {
        pages[page].SetActive(false);
        page++;
        // Wraps to page 0 after the last page. For example, with 3 pages, page 2 becomes 3 and
        // then 3 % 3 = 0, although UpdateButtons hides Next on the last page.
        page %= pages.Length;
        buttons[page].IsActive = true;
        pages[page].SetActive(true);
        
        menu.UpdateUi(Configuration.Instance.Settings);
        
        UpdateButtons();
    }

    private void Previous()
    {
        pages[page].SetActive(false);
        page--;
        // Wraps from the first page to the last, the mirror of the modulo in Next.
        if (page < 0)
        {
            page = pages.Length - 1;
        }
        buttons[page].IsActive = true;
        pages[page].SetActive(true);
        
        menu.UpdateUi(Configuration.Instance.Settings);
        
        UpdateButtons();
    }

    private void UpdateButtons()
    {
        // Previous is shown only from page 1 on, and Next only before the last page, so a single
        // page shows neither button.
        PreviousButton.gameObject.SetActive(page > 0);
        NextButton.gameObject.SetActive(page < pages.Length - 1);
    }
}
