/*
 * Runs the three-step new-game setup screen: the player picks a player count and a map, then
 * clicks a headquarters tile, then picks a nation from a list. The State field decides what Back,
 * Next, list clicks and tile clicks do. SetState is the one place that leaves one step and enters
 * the next. Choices go into MapSettingManager: the map file name, the human color index, and a
 * dictionary from color index to nation identifier. Rivals fill that dictionary at base selection,
 * and the human's entry is added just before the play scene loads. Each frame the layout is
 * checked against the banner ad height and refit when that height changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneSelectMapManager : XMonoObject, IMapController {

  /// <summary>
  /// Setup steps in forward order. Back walks one step back, and Next or a headquarters click walks
  /// one step forward.
  /// </summary>
  private enum State {
    SelectMap,
    SelectBase,
    SelectNation,
  }

  public UnityEngine.Object[] mapFiles;

  private int currentPlayerCount;
  private string currentMapName;
  private MapFileGroupManager mapFileGroupManager;
  private MapNameSlot currentSelectedMapNameSlot;
  private NationNameSlot currentSelectedNationNameSlot;
  /// <summary>
  /// Set in OnAwake so other objects can reach this screen; it holds the most recently awakened
  /// instance.
  /// </summary>
  public static SceneSelectMapManager Current;

  public GameObject mapNameSlotPrefab;
  public GameObject nationNameSlotPrefab;

  private ScrollRect mapNameScrollRect;
  private ScrollRect nationListScrollRect;

  private Text stateText;

  /// <summary>
  /// The headquarters tile the human clicked. Its color index keys the human's nation entry, and it
  /// carries the human's flag.
  /// </summary>
  private TileController humanPlayerBase;

  private GameObject buttonPlayer2;
  private GameObject buttonPlayer3;
  private GameObject buttonPlayer4;

  private State state = State.SelectMap;

  /// <summary>
  /// Starting at -1 makes the first OnUpdate lay the screen out whenever the banner reports any
  /// other height. After that, layout reruns only when the height changes.
  /// </summary>
  private int admobBannerHeight = -1;

  private RectTransform rectTransformButtonBack;
  private RectTransform rectTransformButtonNext;
  private RectTransform rectTransformMapLayout;
  private RectTransform rectTransformScrollViewMapList;
  private RectTransform rectTransformScrollViewNationList;

  public SceneSelectMapManager() {
  }

  protected override void OnAwake() {
    base.OnAwake();

    Current = this;

    // UI objects are looked up by scene object name. If a named object is absent, Find returns
    // null and the GetComponent call throws.
    rectTransformButtonBack = GameObject.Find("ButtonBack").GetComponent<RectTransform>();
    rectTransformButtonNext = GameObject.Find("ButtonNext").GetComponent<RectTransform>();
    rectTransformMapLayout = GameObject.Find("MapLayout").GetComponent<RectTransform>();
    rectTransformScrollViewMapList = GameObject.Find("ScrollViewMapList").GetComponent<RectTransform>();
    rectTransformScrollViewNationList = GameObject.Find("ScrollViewNationList").GetComponent<RectTransform>();
    mapNameScrollRect = GameObject.Find("ScrollViewMapList").GetComponent<ScrollRect>();
    nationListScrollRect = GameObject.Find("ScrollViewNationList").GetComponent<ScrollRect>();
    // The nation list stays hidden until SetState enters SelectNation.
    nationListScrollRect.gameObject.SetActive(false);

    this.currentSelectedMapNameSlot = null;

    // Must run before UpdateMapNameList, which reads the groups built here.
    PrepareMapFileInformation();

    // The list first shows the maps grouped under count 2.
    currentPlayerCount = 2;

    UpdateMapNameList();

    state = State.SelectMap;

    stateText = GameObject.Find("TextTitle").GetComponent<Text>();

    // Starts from a new-game setting; entering SelectMap again through SetState repeats this
    // reset.
    MapSettingManager.Instance.Reset(MapSettingManager.PlaySource.NewGame);

    buttonPlayer2 = GameObject.Find("ButtonPlayer2").gameObject;
    buttonPlayer3 = GameObject.Find("ButtonPlayer3").gameObject;
    buttonPlayer4 = GameObject.Find("ButtonPlayer4").gameObject;
  }

  protected override void OnStart() {
    base.OnStart();
    // Registers with MapController as an event listener, which is how tile clicks reach
    // TileClicked.
    MapController.Current.RegisterEventListener(this);
  }

  protected override void OnUpdate() {
    base.OnUpdate();

    // Banner height is polled every frame and compared with the last value seen, so the layout
    // work below runs only when it changes.
    if (admobBannerHeight != XAdmobBanner.Instance.BannerSizeHeight()) {
      admobBannerHeight = XAdmobBanner.Instance.BannerSizeHeight();

      var canvasUIRT = GameObject.Find("CanvasUI").GetComponent<RectTransform>();

      // ボタンを広告に被らないように移動する
      rectTransformButtonBack.anchoredPosition = XVector2Helper.Create(rectTransformButtonBack.anchoredPosition.x, XAdmobBanner.Instance.BannerSizeHeight(canvasUIRT)*1.2f);
      rectTransformButtonNext.anchoredPosition = XVector2Helper.Create(rectTransformButtonNext.anchoredPosition.x, XAdmobBanner.Instance.BannerSizeHeight(canvasUIRT)*1.2f);

      // Map area height is the canvas height minus the layout's top offset, the Back button's
      // raised bottom, the button's height and a 20-unit gap. For example, canvas 1280, offset
      // 200, button at 120 (a 100-high banner × 1.2) and 80 high gives 1280 − 200 − 120 − 80 − 20
      // = 860.
      RectTransform canvasRT = GameObject.Find("CanvasMap").GetComponent<RectTransform>();
      float canvasHeight = canvasRT.sizeDelta.y;
      // Negated to turn the layout's negative offset into a positive distance for the subtraction
      // below.
      float layoutY = rectTransformMapLayout.anchoredPosition.y*-1;
      float buttonBackY = rectTransformButtonBack.anchoredPosition.y;
      float buttonBackH = rectTransformButtonBack.sizeDelta.y;
      float canvasYOfBottom = canvasHeight - layoutY - buttonBackY - buttonBackH - 20;

      // Mapの下辺の高さを広告枠の上側に被らないように変更する
      rectTransformMapLayout.sizeDelta = XVector2Helper.Create(rectTransformMapLayout.sizeDelta.x, canvasYOfBottom);
      // Both lists take the same height as the map area so neither runs under the raised buttons.
      rectTransformScrollViewMapList.sizeDelta = XVector2Helper.Create(rectTransformScrollViewMapList.sizeDelta.x, canvasYOfBottom);
      rectTransformScrollViewNationList.sizeDelta = XVector2Helper.Create(rectTransformScrollViewNationList.sizeDelta.x, canvasYOfBottom);

      // マップはリサイズしていないので、再表示して調整させる
      UpdateMap();
    }
  }

  /// <summary>
  /// From the map step Back leaves for the main menu scene. The later steps go back one step
  /// through SetState.
  /// </summary>
  public void OnButtonBackClicked() {
    switch (state) {
      case State.SelectMap:
        SceneManager.LoadScene("SceneMainMenu");

        break;

      case State.SelectBase:
        SetState(State.SelectMap);

        break;

      case State.SelectNation:
        SetState(State.SelectBase);

        break;
    }
  }

  /// <summary>
  /// Next has no SelectBase case, so that step advances only when a headquarters tile is clicked.
  /// In the other two steps Next does nothing until a slot is selected.
  /// </summary>
  public void OnButtonNextClicked() {
    switch (state) {
      case State.SelectMap:
        if (this.currentSelectedMapNameSlot != null) {
          SetState(State.SelectBase);
        }

        break;

      case State.SelectNation:
        if (this.currentSelectedNationNameSlot != null) {
          // Adds the human's entry last. The rival loop in TileClicked skipped the human's color
          // index, so that pass never added this key.
          MapSettingManager.Instance.nationIdentifierDictionary.Add(humanPlayerBase.GetNationColorIndex(), currentSelectedNationNameSlot.nationAttribute.nationIdentifier);
          SceneManager.LoadScene("ScenePlay");
        }

        break;
    }
  }

  /// <summary>
  /// Reads only the header of each .map file in streaming assets and files the map under the
  /// header's nation count. UpdateMapNameList then looks groups up by the chosen player count.
  /// </summary>
  private void PrepareMapFileInformation() {
    mapFileGroupManager = new MapFileGroupManager();

    var fileNameList = XSingletonMonoObject<XStreamingAssetsInfoManager>.Instance.FileNameListWithExtension(".map");

    foreach (var fileName in fileNameList) {
      var header = MapController.LoadHeader(fileName);

      mapFileGroupManager.Add(header.nationCount, fileName, header.mapName, header.mapSize);
    }
  }

  /// <summary>
  /// Clicking the selected slot again toggles it off and removes the flag and info card. Clicking
  /// another slot moves the selection, swaps the flag on the human's base, and reopens the info
  /// card at (0, −80) in the human's color.
  /// </summary>
  public void OnNationNameSlotSelected(NationNameSlot nationNameSlot) {
    if (this.currentSelectedNationNameSlot != null) {
      this.currentSelectedNationNameSlot.Unselected();

      // The deselect case returns early so the steps below do not select the same slot again.
      if (this.currentSelectedNationNameSlot == nationNameSlot) {
        this.currentSelectedNationNameSlot = null;

        NationInfocardController.Current.Close();
        NationFlagManager.Current.Close(humanPlayerBase);

        return;
      }
    }

    this.currentSelectedNationNameSlot = nationNameSlot;
    this.currentSelectedNationNameSlot.Selected();

    // Closing before Generate leaves only the newest flag on the human's base.
    NationFlagManager.Current.Close(humanPlayerBase);
    NationFlagManager.Current.Generate(humanPlayerBase, nationNameSlot.nationAttribute.flag);

    NationInfocardController.Current.Close();
    NationInfocardController.Current.Open(XVector2Helper.Create(0f, -80f), nationNameSlot.nationAttribute, MapSettingManager.Instance.humanPlayerColorIndex);
  }

  /// <summary>
  /// Reloads the chosen map file and refits the camera, and does nothing while no map is chosen.
  /// OnUpdate calls it after resizing the layout.
  /// </summary>
  public void UpdateMap() {
    if (this.currentSelectedMapNameSlot != null) {
      MapController.Current.LoadMap(this.currentSelectedMapNameSlot.mapFileInfo.fileName);
      MapCamera.Current.SetZoomFiilToParentTransform(true);
    }
  }

  public void OnMapNameSlotSelected(MapNameSlot mapNameSlot) {
    // Map slots are ignored outside the map step, when the list is disabled or hidden.
    if (state != State.SelectMap) {
      return;
    }

    if (this.currentSelectedMapNameSlot != null) {
      this.currentSelectedMapNameSlot.Unselected();
    }

    this.currentSelectedMapNameSlot = mapNameSlot;
    this.currentSelectedMapNameSlot.Selected();

    MapController.Current.LoadMap(mapNameSlot.mapFileInfo.fileName);
    // Records the choice in MapSettingManager alongside the other setup choices.
    MapSettingManager.Instance.mapFileName = mapNameSlot.mapFileInfo.fileName;
    MapCamera.Current.SetZoomFiilToParentTransform(true);
  }

  /// <summary>
  /// Rebuilds the list from scratch. Rows stack downward at multiples of the slot height, and the
  /// content height grows to cover them. With slot height 60, the third row sits at y = −120 and
  /// the content ends 180 high.
  /// </summary>
  private void UpdateMapNameList() {
    var mapFileGroup = mapFileGroupManager.GetMapFileGroup(this.currentPlayerCount);

    int rowNumber = 0;

    // Old slots go first, so switching player count leaves no rows from the previous group.
    this.mapNameScrollRect.content.DestroyChildren();

    foreach (MapFileInfo mapFileInfo in mapFileGroup.mapFileInfoList) {
      var clone = GameObject.Instantiate(mapNameSlotPrefab).GetComponent<MapNameSlot>();

      clone.AttachTo(this.mapNameScrollRect.content);
      clone.transform.localScale = XVector2Helper.Create(1);
      clone.GetComponent<RectTransform>().anchoredPosition = XVector2Helper.Create(0f, rowNumber * (-clone.GetComponent<RectTransform>().sizeDelta.y));

      clone.SetData(mapFileInfo);

      rowNumber++;

      mapNameScrollRect.content.sizeDelta = XVector2Helper.Create(mapNameScrollRect.content.sizeDelta.x, rowNumber * clone.GetComponent<RectTransform>().sizeDelta.y);
    }
  }

  /// <summary>
  /// Uses the same row layout as UpdateMapNameList over every nation in NationManager, and is
  /// rebuilt each time SelectNation is entered.
  /// </summary>
  private void UpdateNationNameList() {
    int rowNumber = 0;

    this.nationListScrollRect.content.DestroyChildren();

    foreach (NationAttibute nationAttribute in NationManager.Current.nationAttributes) {
      var clone = GameObject.Instantiate(nationNameSlotPrefab).GetComponent<NationNameSlot>();

      clone.AttachTo(this.nationListScrollRect.content);
      clone.transform.localScale = XVector2Helper.Create(1);
      clone.GetComponent<RectTransform>().anchoredPosition = XVector2Helper.Create(0f, rowNumber * (-clone.GetComponent<RectTransform>().sizeDelta.y));

      clone.SetData(nationAttribute);

      rowNumber++;

      nationListScrollRect.content.sizeDelta = XVector2Helper.Create(nationListScrollRect.content.sizeDelta.x, rowNumber * clone.GetComponent<RectTransform>().sizeDelta.y);
    }
  }

  /// <summary>
  /// Acts only during the map step and only when the count actually changes, so clicking the
  /// current count does not rebuild the list.
  /// </summary>
  public void PlayerCountButtonClicked(PlayerCountButtonController buttonController) {
    if (state == State.SelectMap && (currentPlayerCount != buttonController.playerCount)) {
      currentPlayerCount = buttonController.playerCount;
      UpdateMapNameList();
    }
  }

  /// <summary>
  /// Only the base step reacts, and only to headquarters tiles; other tiles and other steps ignore
  /// clicks.
  /// </summary>
  public void TileClicked(TileController tileController) {
    switch (state) {
      case State.SelectMap:
        break;

      case State.SelectBase:
        if (tileController.IsHeadQuarters()) {
          SelectCursorManager.Current.Close();
          SelectCursorManager.Current.Generate(SelectCursorManager.Type.Selected, tileController);

          // From here on, the clicked base's color index identifies the human player.
          MapSettingManager.Instance.humanPlayerColorIndex = tileController.GetNationColorIndex();
          humanPlayerBase = tileController;

          var baseList = MapController.Current.HeadQuartersList(true);
          // Each rival takes a random nation from this list, which is then removed from it, so no
          // two rivals get the same nation.
          var nationAttributeList = XListExtension.Clone(NationManager.Current.nationAttributes.ToList());
          // Rival entries start from empty each time a base is chosen.
          MapSettingManager.Instance.nationIdentifierDictionary.Clear();

          foreach (var controller in baseList) {
            // The human's base is skipped, because its nation comes from the nation list in the
            // next step.
            if (controller.GetNationColorIndex() != MapSettingManager.Instance.humanPlayerColorIndex) {
              var nationAttribute = nationAttributeList.GetRandomItem();
              nationAttributeList.Remove(nationAttribute);

              NationFlagManager.Current.Generate(controller, nationAttribute.flag);
              MapSettingManager.Instance.nationIdentifierDictionary.Add(controller.GetNationColorIndex(), nationAttribute.nationIdentifier);
            }
          }

          SetState(State.SelectNation);
        }

        break;

      case State.SelectNation:
        break;
    }
  }

  private void ActivePlayerCountButton(bool active) {
    buttonPlayer2.SetActive(active);
    buttonPlayer3.gameObject.SetActive(active);
    buttonPlayer4.gameObject.SetActive(active);
  }

  /// <summary>
  /// Disabling stops scrolling and shows the DisabledImage child over the list; enabling hides it
  /// again.
  /// </summary>
  private void ActiveMapNameList(bool active) {
    mapNameScrollRect.enabled = active;

    if (active) {
      mapNameScrollRect.transform.FindChild("DisabledImage").GetComponent<Image>().enabled = false;
    }
    else {
      mapNameScrollRect.transform.FindChild("DisabledImage").GetComponent<Image>().enabled = true;
    }
  }

  /// <summary>
  /// Runs exit steps for the current state, then entry steps for the new one, and only then stores
  /// the new state. This order lets the first switch still see the old step.
  /// </summary>
  private void SetState(State newState) {
    switch (state) {
      case State.SelectMap:
        this.mapNameScrollRect.enabled = false;

        ActivePlayerCountButton(false);
        ActiveMapNameList(false);

        break;

      case State.SelectBase:
        // Going on to SelectNation keeps the cursor on the chosen base, while going back to the
        // map removes it.
        if (newState != State.SelectNation) {
          SelectCursorManager.Current.Close();
        }

        break;

      case State.SelectNation:
        this.mapNameScrollRect.gameObject.SetActive(true);
        this.nationListScrollRect.gameObject.SetActive(false);

        // Removes every flag, including those given to rival bases, together with the info card,
        // so the base step can be chosen again.
        NationFlagManager.Current.Close();
        NationInfocardController.Current.Close();

        break;
    }

    switch (newState) {
      case State.SelectBase:
        {
          var baseList = MapController.Current.HeadQuartersList(true);
          // Marks every headquarters as a possible choice.
          SelectCursorManager.Current.Generate(SelectCursorManager.Type.Selected, baseList);
          stateText.text = "Select Base";
        }

        break;

      case State.SelectMap:
        ActivePlayerCountButton(true);
        ActiveMapNameList(true);

        // Resets the settings for a new game, as OnAwake does, before a map is chosen again.
        MapSettingManager.Instance.Reset(MapSettingManager.PlaySource.NewGame);
        stateText.text = "Select Map";
        mapNameScrollRect.enabled = true;
        break;

      case State.SelectNation:
        this.mapNameScrollRect.gameObject.SetActive(false);

        stateText.text = "Select Nation";
        this.nationListScrollRect.gameObject.SetActive(true);
        // Clears the nation choice, so Next waits for a fresh pick each time this step is entered.
        this.currentSelectedNationNameSlot = null;

        UpdateNationNameList();

        break;
    }

    state = newState;
  }

  /// <summary>
  /// Handles the base class back event the same way as the on-screen Back button.
  /// </summary>
  protected override void OnBackButtonClicked() {
    base.OnBackButtonClicked();

    OnButtonBackClicked();
  }
}
