/*
 * Drives play-scene input as a state machine over State. Tile clicks, card buttons, the turn-over
 * button and the device back button all read the current state and call SetState. SetState closes
 * the UI of the state being left, stores the new state, and then opens the new state's cursors and
 * command card. A move goes through the path finder, FindPathFinished, the unit's Move and
 * IBattleUnitController_MoveFinished into the post-move step, and attacks report back through
 * IBattleUnitController_AttackFinished. The waitingCallback flag shuts out most input while a path
 * search, a capture card or an AI turn is pending, and ending the turn autosaves and hands control
 * to AIManager until AIManagerFinished.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ScenePlayManager : XMonoObject, IBattleUnitController, IBattleUnitPathFinder, ICaptureInfoCardManager, IMapController, IAIManager, IXEventListener
{
    public static ScenePlayManager Current;
    public static string MapFileName;
    /// <summary>
    /// SelectBattleUnitAction is the first look at a chosen unit, SelectBattleUnitActionSecond
    /// follows a finished move, and WaitingBattleUnitAnimationOver lasts while an attack plays out.
    /// </summary>
    public enum State
    {
        Normal,
        Production,
        SelectBattleUnitAction,
        SelectBattleUnitActionSecond,
        BattleUnitInfo,
        ShowBattleUnitMove,
        WaitingBattleUnitAnimationOver,
    }
    /// <summary>
    /// Only SetState writes this field.
    /// </summary>
    State state;
    /// <summary>
    /// This is the tile clicked to pick a unit or building. After a move it still names the tile
    /// the unit started from.
    /// </summary>
    TileController tileToCommand;
    TileController tileDestination;
    /// <summary>
    /// SetState(Normal) sets this to null. OnButtonTurnoverClicked treats a non-null value as a
    /// selection to back out of.
    /// </summary>
    BattleUnitController battleUnitToCommand;
    BattleUnitController battleUnitTarget;
    /// <summary>
    /// These lists are filled on entering SelectBattleUnitAction, and the attack lists are filled
    /// again after a move. TileClicked reads them to sort a click into attack, move or back.
    /// </summary>
    List<TileController> movePossibleTileList;
    List<TileController> attackPossibleTileList;
    List<BattleUnitController> attackPossibleBattleUnitList;
    bool isAIPlaying;
    /// <summary>
    /// The flag is true while a path search, a capture card or an AI turn is pending. TileClicked,
    /// OnButtonClicked and OnButtonTurnoverClicked return at once while it is set.
    /// </summary>
    bool waitingCallback;
    protected override void OnAwake()
    {
        base.OnAwake();
        // Develop play loads this file name, which is reset on every awake.
        MapFileName = "testMap.map";
        Current = this;
    }
    protected override void OnStart()
    {
        base.OnStart();
        // Develop loads MapFileName with human color index 0, NewGame loads the map picked on the
        // setup screen, and LoadGame restores the autosave.
        if (XSingletonMonoObject<MapSettingManager>.Instance.playSource == MapSettingManager.PlaySource.Develop)
        {
            XSingletonMonoObject<MapSettingManager>.Instance.humanPlayerColorIndex = 0;
            MapController.Current.LoadMap(MapFileName);
        }
        else if (XSingletonMonoObject<MapSettingManager>.Instance.playSource == MapSettingManager.PlaySource.NewGame)
        {
            MapController.Current.LoadMap(XSingletonMonoObject<MapSettingManager>.Instance.mapFileName);
        }
        else if (XSingletonMonoObject<MapSettingManager>.Instance.playSource == MapSettingManager.PlaySource.LoadGame)
        {
            XSingletonMonoObject<GameSaveDataManager>.Instance.AutoSaveFileLoad();
        }
        // Listeners are registered only after the map is loaded, and nation controllers are
        // prepared before the human's turn is set up below.
        MapController.Current.RegisterEventListener(this);
        NationManager.Current.PrepareNationControllers();
        BattleUnitManager.Current.RegisterEventListener(this);
        AIManager.Current.RegisterEventListener(this);
        isAIPlaying = false;
        waitingCallback = false;
        if (XSingletonMonoObject<MapSettingManager>.Instance.playSource == MapSettingManager.PlaySource.Develop || 
            XSingletonMonoObject<MapSettingManager>.Instance.playSource == MapSettingManager.PlaySource.NewGame)
        {
            // PrepareTurn gets true as its first argument for fresh games and false for a loaded
            // save.
            NationManager.Current.HumanNation().PrepareTurn(true, false);
        }
        else
        {
            NationManager.Current.HumanNation().PrepareTurn(false, false);
        }
        // A loaded game skips the zoom-to-fit call.
        if (XSingletonMonoObject<MapSettingManager>.Instance.playSource != MapSettingManager.PlaySource.LoadGame)
        {
            MapCamera.Current.SetZoomFiilToParentTransform(true);
        }
    }
    public void TileClicked(TileController tileController)
    {
        if (waitingCallback)
        {
            return;
        }
        switch (GetState())
        {
            case State.Normal:
                // In Normal, a unit takes precedence over a building on the same tile, and a click
                // on neither does nothing.
                if (BattleUnitManager.Current.GetBattleUnit(tileController) != null)
                {
                    tileToCommand = tileController;
                    battleUnitToCommand = tileToCommand.GetBattleUnitController();
                    SetState(State.SelectBattleUnitAction);
                }
                else if (TileResourceManager.IsBuilding(tileController))
                {
                    tileToCommand = tileController;
                    SetState(State.Production);
                }
                break;
            case State.BattleUnitInfo:
                BackToPreviousState();
                break;
            case State.Production:
                BackToPreviousState();
                break;
            case State.SelectBattleUnitAction:
                // If the unit's nation player equals HumanPlayerNum or the unit has finished its
                // turn, any click backs out. Otherwise the click is tested as an attack first,
                // then as a move.
                if (battleUnitToCommand.GetNationController().player == MapSettingManager.HumanPlayerNum || battleUnitToCommand.turnOver)
                {
                    BackToPreviousState();
                }
                else
                {
                    // Because attack is checked before movement, a tile holding a listed target is
                    // attacked even if it is also a move tile.
                    if (attackPossibleBattleUnitList.Contains(tileController.GetBattleUnitController()))
                    {
                        battleUnitTarget = tileController.GetBattleUnitController();
                        battleUnitToCommand.Attack(battleUnitTarget);
                        // Re-registering this manager as listener lets the attack's end reach
                        // IBattleUnitController_AttackFinished. The cursors and card close while
                        // the animation plays.
                        battleUnitToCommand.RemoveEventListener();
                        battleUnitToCommand.RegisterEventListener(this);
                        SelectCursorManager.Current.Close();
                        ScenePlayBuildingCommandCardController.Current.Close();
                        SetState(State.WaitingBattleUnitAnimationOver);
                    }
                    else if (!movePossibleTileList.Contains(tileController))
                    {
                        BackToPreviousState();
                    }
                    else
                    {
                        tileDestination = tileController;
                        SetState(State.ShowBattleUnitMove);
                    }
                }
                break;
            case State.SelectBattleUnitActionSecond:
                // After a move only attacks remain. A listed target is attacked, and any other
                // click returns to SelectBattleUnitAction, which gives the unit back its starting
                // tile in SetState.
                if (!attackPossibleBattleUnitList.Contains(tileController.GetBattleUnitController()))
                {
                    BackToPreviousState();
                }
                else if (attackPossibleBattleUnitList.Contains(tileController.GetBattleUnitController()))
                {
                    battleUnitTarget = tileController.GetBattleUnitController();
                    battleUnitToCommand.Attack(battleUnitTarget);
                    battleUnitToCommand.RemoveEventListener();
                    battleUnitToCommand.RegisterEventListener(this);
                    SelectCursorManager.Current.Close();
                    ScenePlayBuildingCommandCardController.Current.Close();
                    SetState(State.WaitingBattleUnitAnimationOver);
                }
                break;
        }
    }
    public void OnButtonClicked(ScenePlayButtonController.Identifier identifier)
    {
        if (waitingCallback)
        {
            return;
        }
        switch (identifier)
        {
            case ScenePlayButtonController.Identifier.Capture:
                {
                    // The headquarters owner is read before CaptureBuilding runs, so the message
                    // names the nation that held the tile.
                    bool isHQ = false;
                    NationAttibute nationAttribute = null;
                    if (battleUnitToCommand.TileController().IsHeadQuarters())
                    {
                        isHQ = true;
                        nationAttribute = battleUnitToCommand.TileController().GetNationController().nationAttribute;
                    }
                    battleUnitToCommand.GetNationController().CaptureBuilding(battleUnitToCommand.TileController());
                    battleUnitToCommand.SetTurnOverState(true);
                    // A win takes precedence over both the headquarters message and the building
                    // message.
                    if (NationManager.Current.HumanWin())
                    {
                        CaptureInfoCardManager.Current.OpenVictoryCard();
                    }
                    else if (isHQ)
                    {
                        CaptureInfoCardManager.Current.Open(battleUnitToCommand.GetNationController().nationAttribute, "You have destroyed " + nationAttribute.nationName + "!", this);
                    }
                    else
                    {
                        CaptureInfoCardManager.Current.Open(battleUnitToCommand.GetNationController().nationAttribute, "You have captured the enemy building!", this);
                    }
                    SetState(State.Normal);
                    // Input stays blocked until the card reports ICaptureInfoCardManager_Closed.
                    waitingCallback = true;
                }
                break;
            case ScenePlayButtonController.Identifier.Back:
                BackToPreviousState();
                break;
            case ScenePlayButtonController.Identifier.Produce:
                {
                    NationController nationController = NationInfocardController.Current.GetNationController();
                    // With funds below the selected unit's price, nothing happens and the card
                    // stays open.
                    if (nationController.funds >= NationInfocardController.Current.SelectedBattleUnitAttribute().price)
                    {
                        nationController.ProduceBattleUnit(ScenePlayBuildingCommandCardController.Current.selectedTile, 
                            NationInfocardController.Current.SelectedBattleUnitAttribute(), true);
                        // This reuses the Back path, which from Production returns to Normal and
                        // closes the cards.
                        OnButtonClicked(ScenePlayButtonController.Identifier.Back);
                    }
                }
                break;
            case ScenePlayButtonController.Identifier.BattleUnitInfo:
                SetState(State.BattleUnitInfo);
                break;
            case ScenePlayButtonController.Identifier.Stay:
                // Ends the unit's turn on the tile it moved to.
                battleUnitToCommand.SetTurnOverState(true);
                SetState(State.Normal);
                break;
        }
    }
    private void BackToPreviousState()
    {
        // While a callback is pending, back opens the main-menu popup instead of changing state.
        if (waitingCallback)
        {
            OnButtonOptionClicked();
            return;
        }
        switch (GetState())
        {
            // Normal and ShowBattleUnitMove have no earlier step, so back opens the main-menu
            // popup. WaitingBattleUnitAnimationOver has no case and ignores back.
            case State.Normal:
                OnButtonOptionClicked();
                break;
            case State.BattleUnitInfo:
                SetState(State.SelectBattleUnitAction);
                break;
            case State.SelectBattleUnitAction:
                SetState(State.Normal);
                break;
            case State.SelectBattleUnitActionSecond:
                SetState(State.SelectBattleUnitAction);
                break;
            case State.Production:
                SetState(State.Normal);
                break;
            case State.ShowBattleUnitMove:
                OnButtonOptionClicked();
                break;
        }
    }
    public void SetState(State newState)
    {
        // Exit actions for the state being left must run while state still holds the old value.
        switch (state)
        {
            case State.Normal:
                break;
            case ScenePlayManager.State.Production:
                ScenePlayBuildingCommandCardController.Current.Close();
                NationInfocardController.Current.Close();
                SelectCursorManager.Current.Close();
                break;
            case ScenePlayManager.State.SelectBattleUnitAction:
                ScenePlayBuildingCommandCardController.Current.Close();
                SelectCursorManager.Current.Close();
                break;
            case ScenePlayManager.State.SelectBattleUnitActionSecond:
                ScenePlayBuildingCommandCardController.Current.Close();
                SelectCursorManager.Current.Close();
                // Backing out of the post-move step passes tileToCommand, the starting tile, back
                // to the unit.
                if (newState == State.SelectBattleUnitAction)
                {
                    battleUnitToCommand.SetTileController(tileToCommand);
                }
                break;
            case ScenePlayManager.State.BattleUnitInfo:
                ScenePlayBuildingCommandCardController.Current.Close();
                BattleUnitInfoCardController.Current.Close();
                break;
        }
        state = newState;
        switch (newState)
        {
            case State.Normal:
                // Clearing the unit is what lets OnButtonTurnoverClicked end the turn from Normal.
                battleUnitToCommand = null;
                break;
            case ScenePlayManager.State.Production:
                SelectCursorManager.Current.Generate(SelectCursorManager.Type.Selected, tileToCommand);
                {
                    // A building with no nation controller is shown with the human nation's
                    // attribute and color.
                    if (tileToCommand.GetNationController() == null)
                    {
                        NationInfocardController.Current.Open(
                            XVector2Helper.Create(0, 0),
                            NationManager.Current.HumanNation().nationAttribute,
                            NationManager.Current.HumanNation().colorIdentifier,
                            tileToCommand);
                    }
                    else
                    {
                        NationInfocardController.Current.Open(
                            XVector2Helper.Create(0, 0),
                            NationManager.Current.GetNationController(tileToCommand).nationAttribute,
                            NationManager.Current.GetNationController(tileToCommand).colorIdentifier,
                            tileToCommand);
                    }
                }
                // Produce is offered only for a building owned by a nation that is not AI. Neutral
                // and AI buildings get Back only.
                if (tileToCommand.GetNationController() == null ||
                    tileToCommand.GetNationController().IsPlayerAI())
                {
                    ScenePlayBuildingCommandCardController.Current.Open(XVector2Helper.Create(0, 0), tileToCommand,
                        new ScenePlayButtonController.Identifier[]
                    {
                        ScenePlayButtonController.Identifier.Back
                    }
                    );
                }
                else
                {
                    ScenePlayBuildingCommandCardController.Current.Open(XVector2Helper.Create(0, 0), tileToCommand,
                        new ScenePlayButtonController.Identifier[]
                    {
                        ScenePlayButtonController.Identifier.Back,
                    ScenePlayButtonController.Identifier.Produce
                    }
                    );
                }
                break;
            case State.SelectBattleUnitAction:
                SelectCursorManager.Current.Generate(SelectCursorManager.Type.Selected, tileToCommand);
                ScenePlayBuildingCommandCardController.Current.Open(XVector2Helper.Create(0, 0), tileToCommand,
                    new ScenePlayButtonController.Identifier[]
                    {
                        ScenePlayButtonController.Identifier.Back,
                        ScenePlayButtonController.Identifier.BattleUnitInfo
                    }
                );
                // The move and attack lists are taken from the unit on tileToCommand before
                // cursors are drawn from them.
                movePossibleTileList = BattleUnitManager.Current.GetBattleUnit(tileToCommand).GetTileMovePossible();
                attackPossibleTileList = BattleUnitManager.Current.GetBattleUnit(tileToCommand).GetTileAttackPossibleDestination(false);
                attackPossibleBattleUnitList = tileToCommand.GetBattleUnitController().GetBattleUnitAttackPossible();
                SelectCursorManager.Current.Generate(SelectCursorManager.Type.MovePossible, movePossibleTileList);
                SelectCursorManager.Current.Generate(SelectCursorManager.Type.AttackPossible, attackPossibleTileList);
                SelectCursorManager.Current.Generate(SelectCursorManager.Type.AttackTarget, attackPossibleBattleUnitList);
                // Only the human's own ready unit can capture; an enemy's or a finished unit is only shown.
                if (tileToCommand.GetBattleUnitController().GetNationController().IsPlayerHuman() && !tileToCommand.GetBattleUnitController().turnOver && tileToCommand.GetBattleUnitController().CapturePossibleCurrentTile())
                {
                    ScenePlayBuildingCommandCardController.Current.Add(ScenePlayButtonController.Identifier.Capture);
                }
                break;
            case State.SelectBattleUnitActionSecond:
                // After a move, the cursor and attack lists come from the unit's new tile. No move
                // list is made, so TileClicked offers no second move.
                SelectCursorManager.Current.Generate(SelectCursorManager.Type.Selected, battleUnitToCommand.TileController());
                attackPossibleTileList = battleUnitToCommand.GetTileAttackPossibleDestination(false);
                attackPossibleBattleUnitList = battleUnitToCommand.GetBattleUnitAttackPossible();
                SelectCursorManager.Current.Generate(SelectCursorManager.Type.AttackPossible, attackPossibleTileList);
                SelectCursorManager.Current.Generate(SelectCursorManager.Type.AttackTarget, attackPossibleBattleUnitList);
                ScenePlayBuildingCommandCardController.Current.Open(XVector2Helper.Create(0, 0), tileToCommand,
                    new ScenePlayButtonController.Identifier[] { ScenePlayButtonController.Identifier.Back });
                // The second button is Capture when the new tile can be captured, and Stay
                // otherwise.
                if (battleUnitToCommand.CapturePossibleCurrentTile())
                {
                    ScenePlayBuildingCommandCardController.Current.Add(ScenePlayButtonController.Identifier.Capture);
                }
                else
                {
                    ScenePlayBuildingCommandCardController.Current.Add(ScenePlayButtonController.Identifier.Stay);
                }
                break;
            case State.BattleUnitInfo:
                BattleUnitInfoCardController.Current.Open(XVector2Helper.Create(0, 0), tileToCommand.GetBattleUnitController());
                ScenePlayBuildingCommandCardController.Current.Open(XVector2Helper.Create(0, 0), tileToCommand, 
                    new ScenePlayButtonController.Identifier[]
                {
                    ScenePlayButtonController.Identifier.Back
                });
                break;
            case State.ShowBattleUnitMove:
                // Input is blocked until FindPathFinished, and the unit moves only once a path
                // arrives.
                waitingCallback = true;
                XSingleton<BattleUnitPathFinder>.Instance.FindPath(this, tileToCommand.GetBattleUnitController(), tileDestination, false, false);
                break;
        }
        // The option button shows only when no command card is open.
        if (ScenePlayBuildingCommandCardController.Current.Opened())
        {
            GameObject.Find("ButtonOption").GetComponent<ScenePlayButtonOptionController>().Close();
        }
        else
        {
            GameObject.Find("ButtonOption").GetComponent<ScenePlayButtonOptionController>().Open();
        }
    }
    public State GetState()
    {
        return state;
    }
    /// <summary>
    /// Once the move ends, only attack, capture or stay remain.
    /// </summary>
    public void IBattleUnitController_MoveFinished(BattleUnitController battleUnitController)
    {
        SetState(State.SelectBattleUnitActionSecond);
    }
    public void IBattleUnitController_AttackFinished(BattleUnitController battleUnitController)
    {
        battleUnitController.RemoveEventListener(this);
        try
        {
            // If the commanded unit just attacked and its target is alive, has amount above zero
            // and can hit back, the attacker's turn ends and the target strikes back. When that
            // counterattack finishes, the target is the reporting unit, so the else branch ends
            // its turn and returns to Normal. The same branch runs when no counterattack happens.
            if (battleUnitController == battleUnitToCommand
                && battleUnitTarget.state != BattleUnitController.State.Dead
                && battleUnitTarget.amount > 0
                && battleUnitTarget.GetBattleUnitAttackPossible().Contains(battleUnitController))
            {
                battleUnitToCommand.SetTurnOverState(true);
                if (battleUnitTarget.GetBattleUnitAttackPossible().Contains(battleUnitController))
                {
                    battleUnitTarget.Attack(battleUnitToCommand);
                    battleUnitTarget.RemoveEventListener();
                    battleUnitTarget.RegisterEventListener(this);
                }
            }
            else
            {
                battleUnitController.SetTurnOverState(true);
                SetState(State.Normal);
            }
        } catch
        {
        }

    }
    /// <summary>
    /// Hides the option and turn-over buttons, shows the processing display and blocks input before
    /// handing the turn to AIManager, which reports back through AIManagerFinished.
    /// </summary>
    public void AIBegins()
    {
        GameObject.Find("ButtonOption").GetComponent<ScenePlayButtonOptionController>().Close();
        GameObject.Find("ButtonTurnOver").GetComponent<ScenePlayButtonTurnOverController>().Close();
        ScenePlayDisplayAIProcessing.Current.Open();
        isAIPlaying = true;
        waitingCallback = true;
        AIManager.Current.AIBegins();
    }
    public void OnButtonOptionClicked()
    {
        ScenePlayPopupBackToMainMenuController.Current.Open();
    }
    public void OnButtonTurnoverClicked()
    {
        if (waitingCallback)
        {
            return;
        }
        if (isAIPlaying)
        {
            return;
        }
        // A selected unit or an open info card makes the first press back out one step instead of
        // ending the turn.
        if (battleUnitToCommand != null)
        {
            BackToPreviousState();
            return;
        }
        if (NationInfocardController.Current.Opened() || BattleUnitInfoCardController.Current.Opened())
        {
            BackToPreviousState();
            return;
        }
        // The autosave and camera backup happen before the AI turn, and AIManagerFinished restores
        // the camera.
        XSingletonMonoObject<GameSaveDataManager>.Instance.AutoSaveFileSave();
        MapCamera.Current.CameraInfoBackup();
        AIBegins();
        // The interstitial ad is shown only when its idleTime has reached 300.
        if (XSingleton<XAdmobInterstitial>.Instance.idleTime >= 300d)
        {
            XSingleton<XAdmobInterstitial>.Instance.ShowAd();
        }
    }
    public void AIManagerFinished()
    {
        isAIPlaying = false;
        waitingCallback = false;
        {
            NationController nationController = NationManager.Current.HumanNation();
            // With no human nation, control goes straight back to the AI for another round.
            if (nationController != null)
            {
                nationController.PrepareTurn(true, true);
                GameObject.Find("ButtonOption").GetComponent<ScenePlayButtonOptionController>().Open();
                GameObject.Find("ButtonTurnOver").GetComponent<ScenePlayButtonTurnOverController>().Open();
                ScenePlayDisplayAIProcessing.Current.Close();
                MapCamera.Current.CameraInfoRestore();
            }
            else
            {
                AIBegins();
            }
        }
    }
    public void FindNodeListMovePossibleFinished(List<TileController> nodeList)
    {
    }
    public void FindPathFinished(List<TileController> pathList)
    {
        // The unit is still on tileToCommand here. After Move, IBattleUnitController_MoveFinished
        // moves the state on to SelectBattleUnitActionSecond.
        tileToCommand.GetBattleUnitController().RemoveEventListener();
        tileToCommand.GetBattleUnitController().RegisterEventListener(this);
        tileToCommand.GetBattleUnitController().Move(pathList);
        // Input is released once the move starts, but TileClicked has no ShowBattleUnitMove case,
        // so tile clicks stay ignored until the move finishes.
        waitingCallback = false;
    }
    public void FindPathFailed()
    {
    }
    public void ICaptureInfoCardManager_Closed()
    {
        // Releases input after the capture card closes and drops the unit, whose turn was already
        // ended.
        waitingCallback = false;
        battleUnitToCommand = null;
    }
    protected override void OnBackButtonClicked()
    {
        base.OnBackButtonClicked();
        // The device back key takes the same path as the Back button.
        BackToPreviousState();
    }
}
