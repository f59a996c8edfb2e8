/*
 * Holds a button panel and prefab for tracks, and can remove every button under the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuickRaceTrackMenu : MonoBehaviour {

    public GameObject ButtonPanelObject;
    public GameObject TrackButtonPrefab;
    
    public void UpdatePanelButtons(List<TrackInfo> trackInfos, MainMenuController mmc)
    {
    }

    void ClearPanelButtons()
    {
        // Children are gathered into a list before destroying, so the loop does not walk the
        // hierarchy it removes from.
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
