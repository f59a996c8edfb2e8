/*
 * Shows one page at a time from a list of menu GameObjects, with an open button, left and right
 * arrows and a top panel that is visible while a page is open. Start sets up this layout only when
 * DebugMenu is set; otherwise it just hides the open button. The index currentMenu is shared by
 * every method: ShowMenu and HideMenu toggle the page at that index, MenuLeft and MenuRight move
 * it, and CheckMenuMoveButtons shows each arrow only when a page exists on that side.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuController : MonoBehaviour
{
    public List<GameObject> Menus;

    public GameObject MenuButtonObject;
    public GameObject MenuLeftButtonObject;
    public GameObject MenuRightButtonObject;
    public GameObject MenuTopPanelObject;

    public bool DebugMenu;

    /// <summary>
    /// Index into Menus of the page to show. It is set to -1 when Menus is empty, and in that case
    /// Start also hides the open button.
    /// </summary>
    int currentMenu;

    void Start()
    {
        if (DebugMenu)
        {
            MenuButtonObject.SetActive(true);
            // This runs while currentMenu is still 0. With no pages both arrows end hidden,
            // because 0 < -1 is false. With 3 pages the left arrow is hidden and the right one
            // shown.
            CheckMenuMoveButtons();
            MenuTopPanelObject.SetActive(false);

            if (Menus.Count > 0)
            {
                currentMenu = 0;

                foreach (GameObject gameObject in Menus)
                {
                    gameObject.SetActive(false);
                }
            }
            else
            {
                currentMenu = -1;
                MenuButtonObject.SetActive(false);
            }
        }
        else
        {
            MenuButtonObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowMenu()
    {
        MenuButtonObject.SetActive(false);
        MenuTopPanelObject.SetActive(true);
        Menus[currentMenu].SetActive(true);
        CheckMenuMoveButtons();
    }

    public void HideMenu()
    {
        MenuButtonObject.SetActive(true);
        MenuTopPanelObject.SetActive(false);
        Menus[currentMenu].SetActive(false);
    }

    public void MenuLeft()
    {
        if (currentMenu > 0)
        {
            // The post-decrement hides the page at the old index, then the next line shows the
            // page to its left; e.g. index 2 hides page 2 and shows page 1.
            Menus[currentMenu--].SetActive(false);
            Menus[currentMenu].SetActive(true);
            CheckMenuMoveButtons();
        }
        else
        {
            MenuLeftButtonObject.SetActive(false);
        }
    }

    public void MenuRight()
    {
        if (currentMenu < Menus.Count-1)
        {
            Menus[currentMenu++].SetActive(false);
            Menus[currentMenu].SetActive(true);
            CheckMenuMoveButtons();
        }
        else
        {
            MenuRightButtonObject.SetActive(false);
        }
    }

    void CheckMenuMoveButtons()
    {
        if (currentMenu > 0)
        {
            MenuLeftButtonObject.SetActive(true);
        }
        else
        {
            MenuLeftButtonObject.SetActive(false);
        }

        if (currentMenu < Menus.Count - 1)
        {
            MenuRightButtonObject.SetActive(true);
        }
        else
        {
            MenuRightButtonObject.SetActive(false);
        }
    }
}
