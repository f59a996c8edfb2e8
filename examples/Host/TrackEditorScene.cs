// TrackEditorScene: the in-game track editor and the track-list editor, as the scene file holds them.
using System;
using UnityEngine;
using UnityEngine.UI;
using B = Build;

/// <summary>
/// Builds the editor scene in code: the camera and track visualizer, then under Canvas the editor
/// controller with its panels, dialogs and entry prefabs, and the track list editor. Each
/// controller's public fields get the objects made here. Buttons name their handlers as strings, so
/// renaming a handler in a controller means changing the matching string here.
/// </summary>
public static class TrackEditorScene
{
    /// <summary>
    /// Tag put only on the fixed add and back buttons of the part and item panels; the section,
    /// edit and dialog buttons are left untagged.
    /// </summary>
    const string Keep = "DoNotDestroy";

    /// <summary>
    /// Makes a list-entry prefab with a T component, a name text, and Edit and Remove buttons that
    /// call T. Up and Down buttons are added only when move is true, so item entries (move false)
    /// get no reorder buttons. The text callback stores the name text in a field of T that the
    /// caller picks, TextObject in every use here.
    /// </summary>
    static GameObject Entry<T>(string name, bool move, Action<T, Text> text) where T : MonoBehaviour
    {
        GameObject go = B.Obj(name);
        T c = go.AddComponent<T>();
        text(c, B.Text(name + "Name", go.transform));
        B.Button("Edit", go.transform, c, "OnEditClicked");
        B.Button("Remove", go.transform, c, "OnRemoveClicked");
        if (move)
        {
            B.Button("Up", go.transform, c, "OnMoveUpClicked");
            B.Button("Down", go.transform, c, "OnMoveDownClicked");
        }
        return B.Prefab(go);
    }

    /// <summary>
    /// Turns on whole-number steps and returns the same slider, so it can wrap the creation call.
    /// It is used for the part type slider (0 to 3, the same span as the four TrackPartTypes
    /// values) and the item type slider (0 to 10).
    /// </summary>
    static Slider Whole(Slider s)
    {
        s.wholeNumbers = true;
        return s;
    }

    public static void Build()
    {
        // Must run first: it fills the static prefab fields read just below, which stay null until
        // then, and it registers the item prefabs with Resources.
        TrackPrefabs.Make();
        GameObject cam = B.Obj("EditorCamera");
        cam.AddComponent<SceneCamera>();
        var vis = B.Add<TrackEditorVisualizer>("TrackVisualizer");
        vis.TrackPartPrefab = TrackPrefabs.TrackPart;
        vis.CheckpointAreaPrefab = TrackPrefabs.CheckpointArea;
        vis.JumpPrefab = TrackPrefabs.Jump;
        vis.FinishAreaPrefab = TrackPrefabs.FinishArea;
        vis.CameraTransform = cam.transform;

        Transform canvas = B.Obj("Canvas").transform;
        var editor = B.Add<TrackEditorController>("TrackEditor", canvas);
        // The editor's camera controller sits on the same object as SceneCamera and the
        // visualizer's CameraTransform, and each frame it moves that object to its target plus its
        // offset.
        editor.CameraObject = cam.AddComponent<TrackEditorCameraController>();
        editor.TrackEditorVisualizerObject = vis;
        editor.StatusTextObject = B.Text("Status", canvas, EditorStrings.DefaultStatusText);
        B.Button("NewTrack", canvas, editor, "OnNewTrackClicked");
        B.Button("LoadTrack", canvas, editor, "OnLoadTrackClicked");
        B.Button("SaveTrack", canvas, editor, "OnSaveTrackClicked");

        Button nameButton = B.Add<Button>("NameButton");
        B.Text("Name", nameButton.transform);
        editor.PrefabButtonPrefab = B.Prefab(nameButton.gameObject);

        // One text dialog serves as the editor's LoadDialogObject; its OK and Cancel go to
        // TextDialogController, which reports to whatever callback its latest Initialize stored.
        GameObject dialog = B.Obj("TextDialog", canvas, false);
        var text = dialog.AddComponent<TextDialogController>();
        text.TopicText = B.Text("DialogTopic", dialog.transform);
        text.InputFieldObject = B.Input("DialogName", dialog.transform);
        editor.LoadDialogObject = dialog;
        editor.LoadDialogContentPanel = B.Obj("DialogNames", dialog.transform);
        B.Button("DialogOk", dialog.transform, text, "OnOkClicked");
        B.Button("DialogCancel", dialog.transform, text, "OnCancelClicked");

        GameObject sections = editor.TrackSectionPanel = B.Obj("TrackSectionPanel", canvas, false);
        editor.TrackSectionContentPanel = B.Obj("Sections", sections.transform);
        B.Button("AddSection", sections.transform, editor, "OnAddTrackSection");
        B.Button("AddRandom", sections.transform, editor, "OnAddRandom");
        B.Button("AddSectionPrefab", sections.transform, editor, "OnAddTrackSectionPrefab");
        editor.TrackSectionPrefab = Entry<TrackSectionController>("TrackSection", true, (c, t) => c.TextObject = t);

        GameObject sectionEdit = editor.TrackSectionEditPanel = B.Obj("TrackSectionEditPanel", canvas, false);
        var se = sectionEdit.AddComponent<TrackSectionEditController>();
        Transform s = sectionEdit.transform;
        se.SectionNameInputFieldObject = B.Input("SectionName", s, se, "SectionNameUpdated");
        se.OffsetXInputFieldObject = B.Input("OffsetX", s, se, "OffsetXUpdated");
        se.OffsetYInputFieldObject = B.Input("OffsetY", s, se, "OffsetYUpdated");
        se.OffsetZInputFieldObject = B.Input("OffsetZ", s, se, "OffsetZUpdated");
        se.CurrentPartCount = B.Text("PartCount", s);
        se.CurrentItemCount = B.Text("ItemCount", s);
        // These navigation buttons call the editor, not se, so switching between the part, item
        // and section lists stays in the editor.
        B.Button("Parts", s, editor, "ShowTrackPartList");
        B.Button("Items", s, editor, "ShowItemList");
        B.Button("Sections", s, editor, "ShowTrackSectionList");
        B.Button("SavePrefab", s, editor, "OnSectionSaveAsPrefabClicked");

        GameObject parts = editor.TrackPartPanel = B.Obj("TrackPartPanel", canvas, false);
        // Pairs of button name and editor handler. All five buttons get the Keep tag, and
        // PartsBack returns to the section edit panel, as ItemsBack does.
        foreach ((string name, string method) in new[] { ("AddPartFirst", "OnAddTrackPartAsFirst"), ("AddPartBefore", "OnAddTrackPartBeforeCurrent"),
            ("AddPartAfter", "OnAddTrackPartAfterCurrent"), ("AddPartLast", "OnAddTrackPartAsLast"), ("PartsBack", "ShowTrackSectionEdit") })
            B.Button(name, parts.transform, editor, method).tag = Keep;
        editor.TrackPartPrefab = Entry<TrackPartController>("TrackPart", true, (c, t) => c.TextObject = t);

        GameObject partEdit = editor.TrackPartEditPanel = B.Obj("TrackPartEditPanel", canvas, false);
        var pe = partEdit.AddComponent<TrackPartEditController>();
        Transform p = partEdit.transform;
        pe.TrackEditorControllerObject = editor;
        pe.PartIDInputFieldObject = B.Input("PartID", p, pe, "PartIDUpdated");
        pe.PartTypeText = B.Text("PartTypeText", p);
        pe.PartTypeSlider = Whole(B.Slider("PartType", p, 0, 3, pe, "PartStyleUpdated"));
        B.Button("PartUpdate", p, pe, "OnUpdateClicked");
        B.Button("PartReset", p, pe, "OnResetClicked");
        // pe receives the PartValues holder and this row template. The row's 0 to 1 range is only
        // a starting value, because SliderController.Initialize resets range, value and
        // whole-number mode on each use.
        pe.LowerPanelTransform = B.Obj("PartValues", p).transform;
        GameObject sliderWithText = B.Obj("SliderWithText");
        var sc = sliderWithText.AddComponent<SliderController>();
        sc.TopicText = B.Text("Topic", sliderWithText.transform);
        sc.SliderObject = B.Slider("PartValue", sliderWithText.transform, 0, 1);
        sc.ValueText = B.Text("Value", sliderWithText.transform);
        pe.SliderWithTextPrefab = B.Prefab(sliderWithText);

        GameObject items = editor.ItemPanel = B.Obj("ItemPanel", canvas, false);
        B.Button("AddItem", items.transform, editor, "OnAddItem").tag = Keep;
        B.Button("ItemsBack", items.transform, editor, "ShowTrackSectionEdit").tag = Keep;
        editor.ItemPrefab = Entry<ItemController>("Item", false, (c, t) => c.TextObject = t);

        GameObject itemEdit = editor.ItemEditPanel = B.Obj("ItemEditPanel", canvas, false);
        var ie = itemEdit.AddComponent<ItemEditController>();
        Transform i = itemEdit.transform;
        ie.TrackEditorControllerObject = editor;
        ie.ItemTypeText = B.Text("ItemTypeText", i);
        ie.ItemID_Slider = Whole(B.Slider("ItemType", i, 0, 10, ie, "ItemID_Updated"));
        ie.Offset_X_InputField = B.Input("ItemOffsetX", i, ie, "Offset_X_Updated");
        ie.Offset_Y_InputField = B.Input("ItemOffsetY", i, ie, "Offset_Y_Updated");
        ie.Offset_Z_InputField = B.Input("ItemOffsetZ", i, ie, "Offset_Z_Updated");
        ie.Rotate_X_InputField = B.Input("ItemRotateX", i, ie, "Rotate_X_Updated");
        ie.Rotate_Y_InputField = B.Input("ItemRotateY", i, ie, "Rotate_Y_Updated");
        ie.Rotate_Z_InputField = B.Input("ItemRotateZ", i, ie, "Rotate_Z_Updated");
        B.Button("ItemUpdate", i, ie, "OnUpdateClicked");
        B.Button("ItemReset", i, ie, "OnResetClicked");

        GameObject prefabs = editor.SectionPrefabPanel = B.Obj("SectionPrefabPanel", canvas, false);
        editor.SectionPrefabContentPanel = B.Obj("SectionPrefabs", prefabs.transform);
        // The close button targets the panel object itself with false as its argument, so hiding
        // the prefab list needs no controller method.
        B.Button("ClosePrefabs", prefabs.transform, prefabs, "SetActive", false);

        GameObject random = editor.RandomDialog = B.Obj("RandomDialog", canvas, false);
        var rd = random.AddComponent<RandomDialogController>();
        // rd reports OK and Cancel to the editor's OnRandomAccept and OnRandomCancel.
        rd.TrackEditorControllerObject = editor;
        rd.SeedInputField = B.Input("Seed", random.transform);
        rd.LengthInputField = B.Input("Length", random.transform);
        rd.HeightInputField = B.Input("Height", random.transform);
        rd.CurvatureInputField = B.Input("Curvature", random.transform);
        B.Button("RandomOk", random.transform, rd, "OnOkClicked");
        B.Button("RandomCancel", random.transform, rd, "OnCancelClicked");

        var popup = editor.InformationPopupControllerObject = B.Add<InformationPopupController>("InformationPopup", canvas);
        // The message box is a child that InformationPopupController shows and hides. The
        // controller's own object must stay active so that its Update can hide the popup when time
        // runs out.
        popup.PopupObject = B.Obj("Popup", popup.transform, false);
        popup.MessageText = B.Text("Message", popup.PopupObject.transform);

        // The track list editor is a separate controller with its own output text and New, Load
        // and Save buttons; nothing here links it to the track editor.
        var list = B.Add<TrackListEditorController>("TrackListEditor", canvas);
        list.OutputTextObject = B.Text("TrackListOutput", list.transform);
        B.Button("TrackListNew", list.transform, list, "StartNew");
        B.Button("TrackListLoad", list.transform, list, "Load");
        B.Button("TrackListSave", list.transform, list, "Save");
    }
}
