/*
 * Runs the track editor UI around one XMLDataStorage, whose RoadData holds the track's sections,
 * each with its track parts and items. Rows are instantiated from prefabs and call back into the
 * handlers here. Opening a section stores it, and the part, item and part-move handlers act on
 * that stored section, so one must be opened first. Most changes rebuild the affected list from
 * the data and then redraw either the whole track or just the current section. Load, new-track and
 * prefab saving share one text dialog, given a different close callback each time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrackEditorController : MonoBehaviour
{
    public TrackEditorCameraController CameraObject;
    public Text StatusTextObject;
    public GameObject LoadDialogObject;
    public GameObject LoadDialogContentPanel;

    public GameObject TrackSectionPanel;
    public GameObject TrackSectionContentPanel;
    public GameObject TrackSectionEditPanel;
    public GameObject TrackSectionPrefab;

    public GameObject TrackPartPanel;
    public GameObject TrackPartEditPanel;
    public GameObject TrackPartPrefab;

    public GameObject ItemPanel;
    public GameObject ItemEditPanel;
    public GameObject ItemPrefab;

    public GameObject SectionPrefabPanel;
    public GameObject SectionPrefabContentPanel;
    public GameObject PrefabButtonPrefab;

    public GameObject RandomDialog;

    public TrackEditorVisualizer TrackEditorVisualizerObject;

    public InformationPopupController InformationPopupControllerObject;

    /// <summary>
    /// Single store for the current track; every list and redraw reads its RoadData, and it is only
    /// created in Start, so handlers that touch it need Start to have run.
    /// </summary>
    private XMLDataStorage _xmlDataStorage;
    /// <summary>
    /// Section opened through OnEditTrackSection; the part, item and part-move handlers dereference
    /// it, and ShowTrackSectionList sets it back to null.
    /// </summary>
    private TrackSectionData _currentEditedTrackSectionData;
    /// <summary>
    /// Part opened for editing; it is null after ShowTrackPartList, and then the before/after
    /// insert handlers fall back to appending.
    /// </summary>
    private TrackPartData _currentEditedTrackPartData;
    private ItemData _currentEditedItemData;

    /// <summary>
    /// Panels switched off together by HideRightSidePanels, so each Show method can start from an
    /// empty right side and activate just its own panel.
    /// </summary>
    private List<GameObject> _rightSidePanels;

    /// <summary>
    /// Camera target saved when a section is opened and restored by ShowTrackSectionList; it stays
    /// Vector3.zero until a section is first opened.
    /// </summary>
    private Vector3 _savedCameraPosition;

    /// <summary>
    /// The storage and the right-side panel list are created here, so button handlers that use
    /// either depend on Start having run first.
    /// </summary>
    void Start()
    {
        _savedCameraPosition = Vector3.zero;
        _xmlDataStorage = new XMLDataStorage();
        _rightSidePanels = new List<GameObject>();
        _rightSidePanels.Add(TrackSectionPanel);
        _rightSidePanels.Add(TrackSectionEditPanel);
        _rightSidePanels.Add(TrackPartPanel);
        _rightSidePanels.Add(TrackPartEditPanel);
        _rightSidePanels.Add(ItemPanel);
        _rightSidePanels.Add(ItemEditPanel);
    }

    #region Random
    public void OnAddRandom()
    {
        RandomDialog.GetComponent<RandomDialogController>().Initialize();
        RandomDialog.SetActive(true);
    }

    public void OnRandomCancel()
    {
        RandomDialog.SetActive(false);
    }

    /// <summary>
    /// Appends every generated section to the end of the track and adds one row for each instead of
    /// rebuilding the panel, then redraws the full track once.
    /// </summary>
    public void OnRandomAccept(int random, int length, int height, int curvature)
    {
        var generator = new RandomTrackGenerator();
        var sections = generator.GenerateTrack(random, length, height, curvature);
        foreach (var section in sections)
        {
            _xmlDataStorage.RoadData.TrackSections.Add(section);
            AddTrackSectionToPanel(section);
        }
        TrackEditorVisualizerObject.VisualizeTrack(_xmlDataStorage.RoadData);
        RandomDialog.SetActive(false);
    }
    #endregion


    #region SectionPrefab
    public void OnSectionSaveAsPrefabClicked()
    {
        // The load dialog object is reused as a name prompt; Initialize swaps in this class's
        // prefab-save close callback in place of any earlier one.
        var dialog = LoadDialogObject.GetComponent<TextDialogController>();
        dialog.Initialize(EditorStrings.SectionPrefabTopic, OnSectionSaveAsPrefabDialogClosed);
        LoadDialogObject.SetActive(true);
    }

    /// <summary>
    /// Saves the section currently being edited under the typed name; it passes
    /// _currentEditedTrackSectionData, which is null unless a section was opened. An empty name or
    /// a cancel only reports the outcome.
    /// </summary>
    public void OnSectionSaveAsPrefabDialogClosed(bool accepted, string text)
    {
        LoadDialogObject.SetActive(false);
        if (accepted)
        {
            if (!string.IsNullOrEmpty(text))
            {
                var prefab = new RoadSectionPrefab();
                prefab.Initialize(text, _currentEditedTrackSectionData);
                _xmlDataStorage.Save(prefab);
                InformationPopupControllerObject.AddMessage("Road section prefab saved.");
            }
            else
            {
                Debug.Log("Empty name from dialog. Failed.\n");
                InformationPopupControllerObject.AddMessage("Save Failed. No name given.");
            }
        }
        else
        {
            Debug.Log("Dialog cancelled.\n");
            InformationPopupControllerObject.AddMessage("Save cancelled.");
        }
    }

    public void OnAddTrackSectionPrefab()
    {
        // Old prefab buttons are destroyed before new ones are added, so names from an earlier
        // opening are not listed twice.
        ClearSectionPrefabPanel();
        var prefabNames = _xmlDataStorage.GetPrefabList();
        foreach (var prefabName in prefabNames)
        {
            var instance = Instantiate(PrefabButtonPrefab);
            var text = instance.GetComponentInChildren<Text>();
            text.text = prefabName;
            instance.transform.SetParent(SectionPrefabContentPanel.transform);
            // SetParent keeps world scale by default, so local scale is reset to one to keep the
            // button at its prefab size inside the scaled UI.
            instance.transform.localScale = Vector3.one;
            var buttonComponent = instance.GetComponent<Button>();
            // The lambda captures the foreach variable; since C# 5 each iteration has its own
            // copy, so each button adds the prefab whose name it shows.
            buttonComponent.onClick.AddListener(() => { AddSectionPrefab(prefabName); });
        }
        SectionPrefabPanel.SetActive(true);
    }

    /// <summary>
    /// Appends the loaded section at the end of the track, adds its row and redraws the whole
    /// track; a null result from the storage only logs.
    /// </summary>
    public void AddSectionPrefab(string prefabName)
    {
        RoadSectionPrefab prefab = _xmlDataStorage.LoadSectionPrefab(prefabName);
        if (prefab != null)
        {
            _xmlDataStorage.RoadData.TrackSections.Add(prefab.SectionData);
            AddTrackSectionToPanel(prefab.SectionData);
            TrackEditorVisualizerObject.VisualizeTrack(_xmlDataStorage.RoadData);
            Debug.Log("Load prefab : " + prefabName + " done.\n");
        }
        else
        {
            Debug.Log("Load prefab : " + prefabName + " failed.\n");
        }
    }
    #endregion

    #region Track handling
    public List<string> GetTrackList()
    {
        return _xmlDataStorage.GetEditorTrackList();
    }

    /// <summary>
    /// Falls back to the default status text when the storage has no name, otherwise shows the
    /// track name.
    /// </summary>
    private void UpdateStatusText()
    {
        if (string.IsNullOrEmpty(_xmlDataStorage.Name))
        {
            StatusTextObject.text = EditorStrings.DefaultStatusText;
        }
        else
        {
            StatusTextObject.text = "Current Track : " + _xmlDataStorage.Name;
        }
    }


    private void ClearOldTrackNamesFromLoadingPanel()
    {
        ClearChildsFromTransform(LoadDialogContentPanel.transform);
    }

    /// <summary>
    /// Adds one button per saved track name. Each button loads that track through
    /// OnLoadTrackDialogClosed as an accepted load, whichever dialog mode opened the list.
    /// </summary>
    private void AddTrackNamesToLoadingPanel()
    {
        var names = _xmlDataStorage.GetEditorTrackList();
        foreach (var name in names)
        {
            var instance = Instantiate(PrefabButtonPrefab);
            var text = instance.GetComponentInChildren<Text>();
            text.text = name;
            instance.transform.SetParent(LoadDialogContentPanel.transform);
            instance.transform.localScale = Vector3.one;
            var buttonComponent = instance.GetComponent<Button>();
            buttonComponent.onClick.AddListener(() => { OnLoadTrackDialogClosed(true, name); });
        }
    }

    /// <summary>
    /// The existing name buttons are cleared and refilled before the dialog is activated, so the
    /// list matches the storage's current track list.
    /// </summary>
    public void OnLoadTrackClicked()
    {
        var dialog = LoadDialogObject.GetComponent<TextDialogController>();
        dialog.Initialize(EditorStrings.TrackNameTopic, OnLoadTrackDialogClosed);
        ClearOldTrackNamesFromLoadingPanel();
        AddTrackNamesToLoadingPanel();
        LoadDialogObject.SetActive(true);
    }

    /// <summary>
    /// Closes the dialog first. On a successful load it rebuilds the section rows from the loaded
    /// RoadData and redraws the whole track; a failed load or a cancel hides the section panel
    /// instead.
    /// </summary>
    public void OnLoadTrackDialogClosed(bool accepted, string text)
    {
        LoadDialogObject.SetActive(false);
        if (accepted)
        {
            if (_xmlDataStorage.Load(text))
            {
                StatusTextObject.text = EditorStrings.TrackNameTopic + " " + text;
                InformationPopupControllerObject.AddMessage("Loaded.");
                ClearTrackSectionPanel();
                TrackSectionPanel.SetActive(true);
                foreach (var section in _xmlDataStorage.RoadData.TrackSections)
                {
                    AddTrackSectionToPanel(section);
                }
                TrackEditorVisualizerObject.VisualizeTrack(_xmlDataStorage.RoadData);
            }
            else
            {
                InformationPopupControllerObject.AddMessage("Load failed.");
                TrackSectionPanel.SetActive(false);
            }
        }
        else
        {
            Debug.Log("Dialog cancelled.\n");
            InformationPopupControllerObject.AddMessage("Load cancelled.");
            TrackSectionPanel.SetActive(false);
        }
    }



    public void OnSaveTrackClicked()
    {
        // The popup message is shown unconditionally after the storage's save call.
        _xmlDataStorage.Save();
        InformationPopupControllerObject.AddMessage("Saved.");
    }

    public void OnNewTrackClicked()
    {
        var dialog = LoadDialogObject.GetComponent<TextDialogController>();
        dialog.Initialize(EditorStrings.TrackNameTopic, OnNewTrackDialogClosed);
        ClearOldTrackNamesFromLoadingPanel();
        AddTrackNamesToLoadingPanel();
        LoadDialogObject.SetActive(true);
    }

    /// <summary>
    /// On success it clears the section rows and redraws from the storage's RoadData without adding
    /// any rows; a failure or a cancel hides the section panel.
    /// </summary>
    public void OnNewTrackDialogClosed(bool accepted, string text)
    {
        LoadDialogObject.SetActive(false);
        if (accepted)
        {
            if (_xmlDataStorage.CreateNew(text))
            {
                StatusTextObject.text = EditorStrings.TrackNameTopic + " " + text;
                InformationPopupControllerObject.AddMessage("New track started.");
                ClearTrackSectionPanel();
                TrackSectionPanel.SetActive(true);
                TrackEditorVisualizerObject.VisualizeTrack(_xmlDataStorage.RoadData);
            }
            else
            {
                InformationPopupControllerObject.AddMessage("Failed to start new track.");
                TrackSectionPanel.SetActive(false);
            }
        }
        else
        {
            Debug.Log("Dialog cancelled.\n");
            InformationPopupControllerObject.AddMessage("New track cancelled.");
            TrackSectionPanel.SetActive(false);
        }
    }
    #endregion


    #region Add New Track Section

    /// <summary>
    /// Adds a freshly initialized section at the end of the track and one row for it; the
    /// visualization is not redrawn here.
    /// </summary>
    public void OnAddTrackSection()
    {
        var data = new TrackSectionData();
        data.Initialize();
        _xmlDataStorage.RoadData.TrackSections.Add(data);
        AddTrackSectionToPanel(data);
    }

    /// <summary>
    /// Every section row is wired to the same four handlers and receives the data object itself, so
    /// changes made through the row act on the stored track's section.
    /// </summary>
    private void AddTrackSectionToPanel(TrackSectionData trackSectionData)
    {
        GameObject sectionObject = Instantiate(TrackSectionPrefab);
        var controller = sectionObject.GetComponent<TrackSectionController>();
        controller.Initialize(trackSectionData, OnEditTrackSection, OnRemoveTrackSection, OnMoveUpTracksection, OnMoveDownTracksection);
        sectionObject.transform.SetParent(TrackSectionContentPanel.transform);
        sectionObject.transform.localScale = Vector3.one;
    }

    #endregion



    #region Add New Track Part

    /// <summary>
    /// All four insert handlers need a section to be open, and each finishes with
    /// UpdateTrackPartPanel, which also redraws that section.
    /// </summary>
    public void OnAddTrackPartAsFirst()
    {
        var data = new TrackPartData();
        data.Initialize();
        _currentEditedTrackSectionData.TrackParts.Insert(0, data);
        UpdateTrackPartPanel();
    }

    public void OnAddTrackPartBeforeCurrent()
    {
        // IndexOf returns -1 when no part is selected (null) or the selected part is not in this
        // section; the new part is then appended instead.
        var index = _currentEditedTrackSectionData.TrackParts.IndexOf(_currentEditedTrackPartData);
        if (index == -1)
        {
            OnAddTrackPartAsLast();
            return;
        }
        var data = new TrackPartData();
        data.Initialize();
        // Inserting at the selected index pushes the selected part one slot later, so the new part
        // lands directly before it.
        _currentEditedTrackSectionData.TrackParts.Insert(index, data);
        UpdateTrackPartPanel();
    }

    public void OnAddTrackPartAfterCurrent()
    {
        var index = _currentEditedTrackSectionData.TrackParts.IndexOf(_currentEditedTrackPartData);
        if (index == -1)
        {
            OnAddTrackPartAsLast();
            return;
        }
        var data = new TrackPartData();
        data.Initialize();
        // Insert at index + 1 places the new part right after the selected one. For example, with
        // parts [A,B,C] and B selected, index is 1 and the result is [A,B,new,C]; for the last
        // part index + 1 equals Count, which Insert treats as an append.
        _currentEditedTrackSectionData.TrackParts.Insert(index + 1, data);
        UpdateTrackPartPanel();
    }

    public void OnAddTrackPartAsLast()
    {
        var data = new TrackPartData();
        data.Initialize();
        _currentEditedTrackSectionData.TrackParts.Add(data);
        UpdateTrackPartPanel();
    }
    #endregion

    #region Add New Item
    /// <summary>
    /// Adds a blank item (ID 0, zero offsets and rotation) to the current section and rebuilds the
    /// item panel, which also redraws the section.
    /// </summary>
    public void OnAddItem()
    {
        var data = new ItemData();
        data.Initialize();
        _currentEditedTrackSectionData.Items.Add(data);
        UpdateItemPanel();
    }
    #endregion

    #region Panel updating
    private void AddTrackPartToPanel(TrackPartData trackPartData)
    {
        GameObject trackObject = Instantiate(TrackPartPrefab);
        var controller = trackObject.GetComponent<TrackPartController>();
        controller.Initialize(trackPartData, OnEditTrackPart, OnRemoveTrackPart, OnMoveUpTrackpart, OnMoveDownTrackpart);
        // Part rows go straight into TrackPartPanel rather than a separate content panel, so the
        // clear step has to spare its DoNotDestroy children.
        trackObject.transform.SetParent(TrackPartPanel.transform);
        trackObject.transform.localScale = Vector3.one;
    }

    private void AddItemToPanel(ItemData trackItemData)
    {
        GameObject itemObject = Instantiate(ItemPrefab);
        var controller = itemObject.GetComponent<ItemController>();
        // Item rows get only the edit and remove callbacks; items have no move handlers.
        controller.Initialize(trackItemData, OnEditItem, OnRemoveItem);
        itemObject.transform.SetParent(ItemPanel.transform);
        itemObject.transform.localScale = Vector3.one;
    }


    /// <summary>
    /// Children are collected into a list first, so the transform hierarchy is not changed while it
    /// is being iterated; children tagged DoNotDestroy are kept.
    /// </summary>
    private void ClearTrackPartPanel()
    {
        var objectsToremove = new List<GameObject>();
        foreach (Transform child in TrackPartPanel.transform)
        {
            objectsToremove.Add(child.gameObject);
        }

        foreach (var gameObj in objectsToremove)
        {
            if (!gameObj.CompareTag("DoNotDestroy"))
            {
                Destroy(gameObj);
            }
        }
    }

    private void ClearItemPanel()
    {
        var objectsToremove = new List<GameObject>();
        foreach (Transform child in ItemPanel.transform)
        {
            objectsToremove.Add(child.gameObject);
        }

        foreach (var gameObj in objectsToremove)
        {
            if (!gameObj.CompareTag("DoNotDestroy"))
            {
                Destroy(gameObj);
            }
        }
    }

    private void ClearTrackSectionPanel()
    {
        var objectsToremove = new List<GameObject>();
        foreach (Transform child in TrackSectionContentPanel.transform)
        {
            objectsToremove.Add(child.gameObject);
        }

        foreach (var gameObj in objectsToremove)
        {
            if (!gameObj.CompareTag("DoNotDestroy"))
            {
                Destroy(gameObj);
            }
        }
    }

    private void ClearSectionPrefabPanel()
    {
        ClearChildsFromTransform(SectionPrefabContentPanel.transform);
    }

    /// <summary>
    /// Shared form of the two-pass clear. Unity's Destroy takes effect at the end of the frame, so
    /// old rows remain children briefly while new ones are added right after.
    /// </summary>
    private void ClearChildsFromTransform(Transform parentTransform)
    {
        var objectsToremove = new List<GameObject>();
        foreach (Transform child in parentTransform)
        {
            objectsToremove.Add(child.gameObject);
        }

        foreach (var gameObj in objectsToremove)
        {
            if (!gameObj.CompareTag("DoNotDestroy"))
            {
                Destroy(gameObj);
            }
        }
    }

    #endregion
    /// <summary>
    /// Only removes the part from the section data; neither the part panel nor the visualization is
    /// rebuilt here.
    /// </summary>
    public void OnRemoveTrackPart(TrackPartData trackPartData)
    {
        _currentEditedTrackSectionData.TrackParts.Remove(trackPartData);
    }

    /// <summary>
    /// Only the data is changed here; ItemController destroys its own row after this callback
    /// returns.
    /// </summary>
    public void OnRemoveItem(ItemData trackItemData)
    {
        _currentEditedTrackSectionData.Items.Remove(trackItemData);
    }


    /// <summary>
    /// Stores the part so the before/after insert handlers can find its position, then opens its
    /// editor.
    /// </summary>
    public void OnEditTrackPart(TrackPartData trackPartData)
    {
        _currentEditedTrackPartData = trackPartData;
        ShowTrackPartEdit();
    }

    public void OnEditItem(ItemData trackItemData)
    {
        _currentEditedItemData = trackItemData;
        ShowItemEdit();
    }

    /// <summary>
    /// Moves a part one slot earlier by removal and reinsertion, and the first part stays put. For
    /// example, moving C in [A,B,C]: index 2, removal gives [A,B], and insertion at 1 gives
    /// [A,C,B]. A part not in the list gives index -1, and RemoveAt then throws.
    /// </summary>
    public void OnMoveUpTrackpart(TrackPartData trackPartData)
    {
        var index = _currentEditedTrackSectionData.TrackParts.IndexOf(trackPartData);
        if (index == 0)
        {
            return;
        }
        _currentEditedTrackSectionData.TrackParts.RemoveAt(index);
        _currentEditedTrackSectionData.TrackParts.Insert(index - 1, trackPartData);
        UpdateTrackPartPanel();
    }

    /// <summary>
    /// Mirror of move-up: the last part stays put. After RemoveAt the list is one shorter, so index
    /// + 1 is at most Count and Insert accepts it.
    /// </summary>
    public void OnMoveDownTrackpart(TrackPartData trackPartData)
    {
        var index = _currentEditedTrackSectionData.TrackParts.IndexOf(trackPartData);
        if (index == _currentEditedTrackSectionData.TrackParts.Count - 1)
        {
            return;
        }
        _currentEditedTrackSectionData.TrackParts.RemoveAt(index);
        _currentEditedTrackSectionData.TrackParts.Insert(index + 1, trackPartData);
        UpdateTrackPartPanel();
    }

    /// <summary>
    /// Same swap as for parts but on the track's section list, followed by a rebuild of the section
    /// panel and the full track.
    /// </summary>
    public void OnMoveUpTracksection(TrackSectionData trackSectionData)
    {
        var index = _xmlDataStorage.RoadData.TrackSections.IndexOf(trackSectionData);
        if (index == 0)
        {
            return;
        }
        _xmlDataStorage.RoadData.TrackSections.RemoveAt(index);
        _xmlDataStorage.RoadData.TrackSections.Insert(index - 1, trackSectionData);
        UpdateTrackSectionPanel();
    }

    public void OnMoveDownTracksection(TrackSectionData trackSectionData)
    {
        var index = _xmlDataStorage.RoadData.TrackSections.IndexOf(trackSectionData);
        if (index == _xmlDataStorage.RoadData.TrackSections.Count - 1)
        {
            return;
        }
        _xmlDataStorage.RoadData.TrackSections.RemoveAt(index);
        _xmlDataStorage.RoadData.TrackSections.Insert(index + 1, trackSectionData);
        UpdateTrackSectionPanel();
    }

    /// <summary>
    /// Opens the part editor without hiding the other right-side panels, and redraws only the
    /// current section.
    /// </summary>
    public void ShowTrackPartEdit()
    {
        TrackPartEditController editController = TrackPartEditPanel.GetComponent<TrackPartEditController>();
        editController.Initialize(_currentEditedTrackPartData);
        TrackPartEditPanel.SetActive(true);
        TrackEditorVisualizerObject.VisualizeSection(_currentEditedTrackSectionData);
    }


    public void ShowItemEdit()
    {
        ItemEditController editController = ItemEditPanel.GetComponent<ItemEditController>();
        editController.Initialize(_currentEditedItemData);
        ItemEditPanel.SetActive(true);
        TrackEditorVisualizerObject.VisualizeSection(_currentEditedTrackSectionData);
    }

    /// <summary>
    /// Removes only the data; the section panel and the visualization are left as they are here.
    /// </summary>
    public void OnRemoveTrackSection(TrackSectionData trackSectionData)
    {
        _xmlDataStorage.RoadData.TrackSections.Remove(trackSectionData);
    }

    /// <summary>
    /// Saves the camera target before moving it to Vector3.zero while a single section is shown;
    /// ShowTrackSectionList restores it.
    /// </summary>
    public void OnEditTrackSection(TrackSectionData trackSectionData)
    {
        _savedCameraPosition = CameraObject.GetCurrentTargetPosition();
        CameraObject.SetTargetPosition(Vector3.zero);
        _currentEditedTrackSectionData = trackSectionData;
        ShowTrackSectionEdit();
    }

    #region Show Editing Panels

    /// <summary>
    /// Loads the chosen data into the section editor, hides every other right-side panel, shows
    /// this one and draws only that section.
    /// </summary>
    public void ShowTrackSectionEdit()
    {
        TrackSectionEditController editController = TrackSectionEditPanel.GetComponent<TrackSectionEditController>();
        editController.Initialize(_currentEditedTrackSectionData);
        HideRightSidePanels();
        TrackSectionEditPanel.SetActive(true);
        TrackEditorVisualizerObject.VisualizeSection(_currentEditedTrackSectionData);
    }

    /// <summary>
    /// Rebuilds the part rows in place without changing which panels are visible; the insert and
    /// move handlers rely on this.
    /// </summary>
    public void UpdateTrackPartPanel()
    {
        ClearTrackPartPanel();
        foreach (var trackpart in _currentEditedTrackSectionData.TrackParts)
        {
            AddTrackPartToPanel(trackpart);
        }
        TrackEditorVisualizerObject.VisualizeSection(_currentEditedTrackSectionData);
    }



    public void UpdateItemPanel()
    {
        ClearItemPanel();
        foreach (var item in _currentEditedTrackSectionData.Items)
        {
            AddItemToPanel(item);
        }
        TrackEditorVisualizerObject.VisualizeSection(_currentEditedTrackSectionData);
    }



    /// <summary>
    /// Clears the part selection, so later before/after inserts append until a part is edited
    /// again.
    /// </summary>
    public void ShowTrackPartList()
    {
        _currentEditedTrackPartData = null;
        ClearTrackPartPanel();
        HideRightSidePanels();
        TrackPartPanel.SetActive(true);
        foreach (var trackpart in _currentEditedTrackSectionData.TrackParts)
        {
            AddTrackPartToPanel(trackpart);
        }
        TrackEditorVisualizerObject.VisualizeSection(_currentEditedTrackSectionData);
    }

    /// <summary>
    /// Clears the item selection, hides the other panels and lists the current section's items,
    /// drawing only that section.
    /// </summary>
    public void ShowItemList()
    {
        _currentEditedItemData = null;
        ClearItemPanel();
        HideRightSidePanels();
        ItemPanel.SetActive(true);
        foreach (var item in _currentEditedTrackSectionData.Items)
        {
            AddItemToPanel(item);
        }
        TrackEditorVisualizerObject.VisualizeSection(_currentEditedTrackSectionData);
    }

    public void UpdateTrackSectionPanel()
    {
        ClearTrackSectionPanel();
        foreach (var section in _xmlDataStorage.RoadData.TrackSections)
        {
            AddTrackSectionToPanel(section);
        }
        TrackEditorVisualizerObject.VisualizeTrack(_xmlDataStorage.RoadData);
    }

    /// <summary>
    /// Leaves section editing: it clears the section selection, shows the full list, redraws the
    /// whole track and returns the camera to the saved target.
    /// </summary>
    public void ShowTrackSectionList()
    {
        _currentEditedTrackSectionData = null;
        ClearTrackSectionPanel();
        HideRightSidePanels();
        TrackSectionPanel.SetActive(true);
        foreach (var section in _xmlDataStorage.RoadData.TrackSections)
        {
            AddTrackSectionToPanel(section);
        }
        TrackEditorVisualizerObject.VisualizeTrack(_xmlDataStorage.RoadData);
        CameraObject.SetTargetPosition(_savedCameraPosition);
    }

    /// <summary>
    /// Null entries are skipped, so a panel left unassigned in the inspector does not stop the
    /// others from being hidden.
    /// </summary>
    private void HideRightSidePanels()
    {
        foreach (var panel in _rightSidePanels)
        {
            if (panel != null)
            {
                panel.SetActive(false);
            }
        }
    }
    #endregion
}
