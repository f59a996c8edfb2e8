/*
 * Holds a button panel and prefab for track themes, and can remove every button under the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuickRaceThemeMenu : MonoBehaviour {

    public GameObject ButtonPanelObject;
    public GameObject TrackThemeButtonPrefab;

    public void UpdatePanelButtons(List<TrackTheme> trackThemes, MainMenuController mmc)
    {
    }

    void ClearPanelButtons()
    {
        // Children are copied into a list first, then each is destroyed; Destroy takes effect at
        // the end of the frame.
        List<GameObject> gameObjects = new List<GameObject>();

        foreach (Transform child in ButtonPanelObject.transform)
        {
            gameObjects.Add(child.gameObject);
        }

        foreach (GameObject gameObject in gameObjects)
        {
            Destroy(gameObject);
        }
    }
}
