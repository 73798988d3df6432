/*
 * Each battle unit is a UI object. It records its nation, attribute, unit count and tile, and runs
 * a per-frame state machine that picks sprite frames and plays the move, attack and damage
 * animations. Move and Attack only set the state; OnUpdate advances it and, when an animation
 * ends, notifies the IBattleUnitController listeners. Attack applies damage to the target straight
 * away through Damage, which puts the target into the Damage state. The attacker stays in Attack
 * until the target leaves Damage or is gone from the manager's list. The class also answers the
 * move, attack and capture questions the AI and players need, and saves or restores itself in a
 * fixed field order.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BattleUnitController : XMonoObject, IXMemoryStream
{
    /// <summary>
    /// Written as the first value of every saved unit.
    /// </summary>
    private static int Version = 1;
    /// <summary>
    /// OnUpdate has cases only for Waiting, MoveAnimation, Attack and Damage. Dead is set just
    /// before the unit is destroyed.
    /// </summary>
    public enum State
    {
        Waiting,
        Finished,
        MoveAnimation,
        Attack,
        Damage,
        Dead
    }

    public BattleUnitResourceManager.UnitGraphicIdentifier graphicUnitIdentifier;

	/// <summary>
	/// Only this class changes the state, through Move, Attack, Damage and OnUpdate.
	/// </summary>
	public State state{ get; private set; }
	public BattleUnitAttribute attribute;
    public int battleUnitAttributeIdentifier;
	public int nationIdentifier;
	public int graphicColorIdentifier;
    public XVector2Int tilePosition;
	/// <summary>
	/// The unit count shown in textAmount. Damage lowers it but never below zero, and a unit at
	/// zero dies when its damage animation ends.
	/// </summary>
	public int amount;
    /// <summary>
    /// When true, the Waiting state shows the still frame 6 instead of the idle animation. OnAwake
    /// starts every unit with this set to true.
    /// </summary>
    public bool turnOver;

    public RectTransform rectTransform { get; private set; }

	private Image unitImage;
	/// <summary>
	/// Seconds accumulated for animation. Waiting wraps it into [0,1). Move, Attack and Damage
	/// reset it to 0 when they begin.
	/// </summary>
	private float runTime;
	private Text textAmount;
	private Text textDamage;

	/// <summary>
	/// Tiles of the current move. Entry 0 is where the animation starts and the last entry is where
	/// the unit ends up.
	/// </summary>
	private List<TileController> movePathList;
	/// <summary>
	/// Index of the path tile the unit has most recently reached.
	/// </summary>
	private int movePathStep;
	/// <summary>
	/// Time spent since the unit reached the tile at movePathStep.
	/// </summary>
	private float movePathRuntime;

	private BattleUnitController attackTarget;

    public AIBattleUnitController aiController { get; private set; }

    /// <summary>
    /// The field order must match ReadFrom exactly: version, nation, attribute, amount, turnOver,
    /// position.
    /// </summary>
    public void WriteTo(XMemoryStream memoryStream)
    {
        memoryStream.Write(Version);
        memoryStream.Write(GetNationController().nationIdentifier);
        memoryStream.Write(attribute.identifier);
        memoryStream.Write(amount);
        memoryStream.Write(turnOver);
        tilePosition.WriteTo(memoryStream);
    }

    /// <summary>
    /// Resolves the tile and attribute through MapController and the nation's attribute table, so
    /// the map and nations must be loaded before this runs. Initialize resets amount to the
    /// maximum, so the saved amount has to be applied after it.
    /// </summary>
    public void ReadFrom(XMemoryStream memoryStream)
    {
        // Read to move past it; nothing branches on it.
        int version = memoryStream.ReadInt();

        int nationId = memoryStream.ReadInt();
        int attributeId = memoryStream.ReadInt();
        int amount = memoryStream.ReadInt();
        bool turnOver = memoryStream.ReadBool();

        XVector2Int position = memoryStream.ReadIXMemoryStreamInterface<XVector2Int>();

        TileController battleUnitTile = MapController.Current.GetTile(position);
        BattleUnitAttribute battleUnitAttribute = NationManager.Current.GetNationController(nationId).nationAttribute.GetBattleUnitAttribute(attributeId);

        Initialize(battleUnitTile, battleUnitAttribute, nationId);
        UpdateAmount(amount);
        SetTurnOverState(turnOver);
    }

	/// <summary>
	/// Depends on rectTransform, which OnAwake caches, so it can only be called after the object
	/// has been instantiated. Places the unit on its tile at scale 1, takes the colour from the
	/// nation and the graphic from the attribute, and fills amount to the maximum.
	/// </summary>
	public void Initialize( TileController tileController, BattleUnitAttribute battleUnitAttribute, int nationIdentifier )
	{
        attribute = battleUnitAttribute;
        this.nationIdentifier = nationIdentifier;
        this.battleUnitAttributeIdentifier = battleUnitAttribute.identifier;

        rectTransform.anchoredPosition = WorldPosition( tileController.tilePosition );
        rectTransform.localScale = XVector2Helper.Create( 1f );

        this.graphicColorIdentifier = NationManager.Current.GetNationController( nationIdentifier ).colorIdentifier;
		this.graphicUnitIdentifier = battleUnitAttribute.graphicIdentifier;

		tilePosition = tileController.tilePosition;

        this.UpdateAmount(battleUnitAttribute.maxUnitAmount);
	}

	/// <summary>
	/// Caches the child objects UnitSprite, Amount and Damage. Uses the Aircraft0 graphic until
	/// Initialize replaces it, hides the damage text, and adds an AI component that points back to
	/// this unit.
	/// </summary>
	protected override void OnAwake()
	{
        base.OnAwake();

        rectTransform = GetComponent<RectTransform>();
		unitImage = transform.FindChild( "UnitSprite" ).GetComponent<Image>();
		runTime = 0;
		this.graphicUnitIdentifier = BattleUnitResourceManager.UnitGraphicIdentifier.Aircraft0;
		state = State.Waiting;
		textAmount = FindChild( "Amount" ).GetComponent<Text>();
		textDamage = FindChild( "Damage" ).GetComponent<Text>();
		textDamage.enabled = false;
        SetTurnOverState(true);

        aiController = gameObject.AddComponent<AIBattleUnitController>();
        aiController.battleUnitController = this;
    }

    /// <summary>
    /// Static, so callers can convert tile coordinates without a unit. Moves the tile's world
    /// position back by half a tile size, then adds a (2,2) offset.
    /// </summary>
    public static Vector2 WorldPosition( XVector2Int tilePosition )
	{
		return MapController.TileWorldPosition( tilePosition.x, tilePosition.y ) - MapController.TileSize() * 0.5f + XVector2Helper.Create( 2, 2 );
	}

	/// <summary>
	/// Runs one update straight away so the first sprite is set before the first frame is drawn.
	/// </summary>
	protected override void OnStart()
	{
        base.OnStart();
        OnUpdate();
    }

    /// <summary>
    /// Pans the camera only when the unit, with a margin of twice its scaled size, crosses a screen
    /// edge. For example, with width 32 and scale 1 the margin is 64, so a left edge at x 50 gives
    /// 50 - 64 &lt; 0 and the camera refocuses.
    /// </summary>
    public void SetCameraFocus()
    {
        Vector2 screenSize = XDeviceInfo.ScreenSizeScreenCoordinate();
        Rect battleUnitScreenRect = rectTransform.RectScreenCoordinate();

        bool outside = false;
        if (battleUnitScreenRect.LeftBottom().x - rectTransform.localScale.x * rectTransform.sizeDelta.x * 2 < 0f ||
             battleUnitScreenRect.RightTop().x + rectTransform.localScale.x * rectTransform.sizeDelta.x * 2 >= screenSize.x ||
             battleUnitScreenRect.LeftBottom().y - rectTransform.localScale.y * rectTransform.sizeDelta.y * 2 < 0f ||
             battleUnitScreenRect.RightTop().y + rectTransform.localScale.y * rectTransform.sizeDelta.y * 2 >= screenSize.y)
        {
            outside = true;
        }

        if( outside )
        {
            MapCamera.Current.SetCameraFocus( GetComponent<RectTransform>() );
        }
    }

	protected override void OnUpdate()
	{
        base.OnUpdate();

        runTime += Time.deltaTime;
                
		switch( state )
		{
		case State.Waiting:
			// Keeps the idle timer in [0,1); for example 2.3 becomes 0.3.
			while( runTime >= 1.0f )
			{
				runTime -= 1.0f;
			}

            if (turnOver)
            {
                unitImage.sprite = BattleUnitResourceManager.Current.GetSprite(this.graphicColorIdentifier, graphicUnitIdentifier, 6);
            }
            else
            {
                // Frame 0 for the first half second and frame 1 for the second. For example, 0.7 /
                // 0.5 = 1.4, which truncates to 1, and 1 % 2 = 1.
                int frameStep = (int)(runTime / 0.5f) % 2;
                unitImage.sprite = BattleUnitResourceManager.Current.GetSprite(this.graphicColorIdentifier, graphicUnitIdentifier, frameStep);
            }


            break;
		case State.MoveAnimation:
			// The whole path takes 0.5 s, so 5 tiles give 0.125 s per step. A one-tile path gives
			// an infinite period, so the loop is skipped and the move ends on the first frame.
			float unitMovePeriod = 0.5f / (movePathList.Count - 1);
			movePathRuntime += Time.deltaTime;

			int moveFrameStep = (int)(runTime / 0.5f) % 2;
			unitImage.sprite = BattleUnitResourceManager.Current.GetSprite(this.graphicColorIdentifier, graphicUnitIdentifier, moveFrameStep);

			// A long frame can advance several tiles in one pass. The index is clamped so it never
			// runs past the last tile.
			while( movePathRuntime >= unitMovePeriod )
			{
				movePathRuntime -= unitMovePeriod;
				movePathStep++;

				if( movePathStep >= movePathList.Count )
				{
					movePathStep = movePathList.Count - 1;
				}

                rectTransform.anchoredPosition = WorldPosition(movePathList[movePathStep].tilePosition);
            }
				

			// The unit snaps to the final tile and its tilePosition is updated before the
			// listeners are told, so they already see the new position.
			if( movePathStep >= movePathList.Count - 1 )
			{
				state = State.Waiting;

                SetTileController(movePathList.LastItem());
                Call_IBattleUnitController_MoveFinished();
			}
			else
			{
				// Blends linearly toward the next tile. For example, a ratio of 0.4 gives 60% of
				// the source plus 40% of the destination.
				Vector2 source = WorldPosition(movePathList[movePathStep].tilePosition);
                Vector2 destination = WorldPosition (movePathList [movePathStep + 1].tilePosition);
				float ratio = movePathRuntime / unitMovePeriod;

                rectTransform.anchoredPosition = ( source ) * ( 1f - ratio ) + destination * ratio;

				this.LookAt (destination);
			}

            // Called every frame of the move, so the camera follows the unit while it travels.
            this.SetCameraFocus();
            break;
		case State.Attack:
			// Adds deltaTime a second time, on top of the addition before the switch, so runTime
			// grows twice as fast in this state.
			runTime += Time.deltaTime;
			// Alternates between the attack frames 2 and 3.
			int attackFrameStep = (int)(runTime / 1.0f) % 2 + 2;
			if( attackFrameStep > 3 )
			{
				attackFrameStep = 3;
			}

			// Once the timer passes one second, the attack ends only when the target has been
			// removed or is no longer in Damage. Until then the attacker waits for the target's
			// damage animation to finish.
			if( runTime >= 1.0f )
			{
                if( !BattleUnitManager.Current.battleUnitControllerList.Contains( attackTarget ) || attackTarget.state != State.Damage )
                {
                    state = State.Waiting;
                    textDamage.enabled = false;
                    Call_IBattleUnitController_AttackFinished();
                }
            }

			unitImage.sprite = BattleUnitResourceManager.Current.GetSprite(this.graphicColorIdentifier, graphicUnitIdentifier, attackFrameStep);
			break;
		case State.Damage:
			runTime += Time.deltaTime;

			// The result is always 4 or 5, the damage frames, so the clamp only guards against later
			// edits.
			int damageFrameStep = (int)(runTime / 1.0f) % 2 + 4;
			if( damageFrameStep > 5 )
			{
				damageFrameStep = 5;
			}
            unitImage.sprite = BattleUnitResourceManager.Current.GetSprite(this.graphicColorIdentifier, graphicUnitIdentifier, damageFrameStep);

            // The damage number floats upward at 60 units per second.
            textDamage.rectTransform.anchoredPosition = XVector2Helper.Create( textDamage.rectTransform.anchoredPosition.x, textDamage.rectTransform.anchoredPosition.y + Time.deltaTime * 60 );
			// A survivor returns to Waiting and shows its reduced count. A unit at zero becomes
			// Dead, is destroyed and removed by the manager, and then its nation is told.
			if( runTime >= 1.0f )
			{
                if( amount > 0 )
                {
                    state = State.Waiting;
                    textDamage.enabled = false;
                    this.UpdateAmount();
                }
                else
                {
                    state = State.Dead;
                    BattleUnitManager.Current.DestroyBattleUnit(this);
                    GetNationController().Destoyed(this);
                }                
            }
            break;
		}
	}

	/// <summary>
	/// Sets the count and refreshes the label in one call.
	/// </summary>
	public void UpdateAmount( int amount )
	{
        this.amount = amount;
        this.UpdateAmount();
    }

    public void UpdateAmount()
    {
        textAmount.text = amount.ToString();
    }

    /// <summary>
    /// Only the state and path are set here; OnUpdate moves the unit and records the final tile at
    /// the end. The list is kept by reference, so the caller must not change it during the move.
    /// </summary>
    public void Move( List<TileController> pathList )
	{
        state = State.MoveAnimation;

		movePathList = pathList;
		movePathStep = 0;
		movePathRuntime = 0.0f;
    }

    /// <summary>
    /// Looks the tile up from tilePosition on every call.
    /// </summary>
    public TileController TileController()
    {
        return MapController.Current.GetTile(tilePosition);
    }    

    public List<BattleUnitController> LinkedEnemyNationsBattleUnitList()
    {
        return this.TileController().LinkedEnemyNationsBattleUnitList(nationIdentifier);
    }

    public bool LinkedEnemyNationsBattleUnitExists(int currentNationIdentifier)
    {
        return this.TileController().LinkedEnemyNationsBattleUnitExists(nationIdentifier);
    }
    
    /// <summary>
    /// Calls the finder with both of its flags set to false.
    /// </summary>
    public List<TileController> GetTileMovePossible()
    {
        return XSingleton<BattleUnitMovePossibleTileFinder>.Instance.FindTileMovePossible( this, false, false );
    }

    /// <summary>
    /// Attack targets from the current tile. When onlyTilesWithEnemy is true, the nation narrows
    /// them to tiles that hold enemy units.
    /// </summary>
    public List<TileController> GetTileAttackPossibleDestination( bool onlyTilesWithEnemy )
    {
        List<TileController> tileList = XSingleton<BattleUnitAttackPossibleTileFinder>.Instance.FindTileAttackPossible( this );

        if( !onlyTilesWithEnemy )
        {
            return tileList;
        }

        return GetNationController().GetTilesWithEnemyBattleUnit( tileList ); 
    }

    /// <summary>
    /// Same as the overload above, but as if the unit stood on battleUnitTile.
    /// </summary>
    public List<TileController> GetTileAttackPossibleDestination( TileController battleUnitTile, bool onlyTilesWithEnemy )
    {
        List<TileController> tileList = XSingleton<BattleUnitAttackPossibleTileFinder>.Instance.FindTileAttackPossible(this, battleUnitTile);

        if (!onlyTilesWithEnemy)
        {
            return tileList;
        }

        return GetNationController().GetTilesWithEnemyBattleUnit(tileList);
    }

    /// <summary>
    /// Enemy units this unit can attack this turn, either from where it stands or after any legal
    /// move.
    /// </summary>
    public List<BattleUnitController> GetEnemyBattleUnitAttackPossibleInCurrentTurn()
    {        
        List<TileController> tileList = GetTileAttackPossibleAfterMoveDestination(true);

        return GetNationController().GetEnemyBattleUnits( tileList );
    }

    /// <summary>
    /// Starts with the attack tiles from the current tile, then merges in the attack tiles from
    /// each tile the unit can move to.
    /// </summary>
    public List<TileController> GetTileAttackPossibleAfterMoveDestination( bool onlyTilesWithEnemy )
    {
        List<TileController> movePossibleDestinations = XSingleton<BattleUnitMovePossibleTileFinder>.Instance.FindTileMovePossible( this, false, false );
        List<TileController> attackPossibleDestinations = this.GetTileAttackPossibleDestination( onlyTilesWithEnemy );

        foreach( var destination in movePossibleDestinations )
        {
            attackPossibleDestinations.AddIfDoesNotContain( this.GetTileAttackPossibleDestination( destination, onlyTilesWithEnemy ) );
        }

        return attackPossibleDestinations;
    }

    /// <summary>
    /// Tiles the unit could attack from: the current tile, plus each move destination that has at
    /// least one attack tile.
    /// </summary>
    public List<TileController> GetTileAttackPossibleAfterMoveSource( bool onlyTilesWithEnemy )
    {
        List<TileController> movePossibleDestinations = XSingleton<BattleUnitMovePossibleTileFinder>.Instance.FindTileMovePossible(this, false, false);

        List<TileController> attackPossibleSource = new List<TileController>();

        if (GetTileAttackPossibleDestination(onlyTilesWithEnemy).Count > 0)
        {
            attackPossibleSource.Add(this.TileController());
        }

        foreach (var destination in movePossibleDestinations)
        {
            if (GetTileAttackPossibleDestination(destination, onlyTilesWithEnemy).Count > 0)
            {
                attackPossibleSource.Add(destination);
            }
        }

        return attackPossibleSource;
    }

    /// <summary>
    /// Checks only from the current tile and ignores whether the tile holds an enemy.
    /// </summary>
    public bool AttackPossible(TileController targetTile)
    {
        List<TileController> tileList = this.GetTileAttackPossibleDestination(false);

        return tileList.Contains(targetTile);
    }

    public bool AttackPossible(BattleUnitController target)
    {
        return AttackPossible(target.TileController());
    }

    /// <summary>
    /// Damage depends on both attributes and both counts, and on the target's tile.
    /// </summary>
    public int GetDamageTo(BattleUnitController target)
    {
        return attribute.GetDamage(attribute, amount, target.attribute, target.amount, target.TileController());
    }

    /// <summary>
    /// Value of the damage dealt minus the value of the counterattack, each as a fraction of
    /// maximum count times price. For example, dealing 3 to a unit with maximum 10 and price 1000
    /// scores 300, and taking 2 on maximum 10 and price 600 costs 120, so the result is 180. The
    /// counter uses the target's count after the hit.
    /// </summary>
    public float EvaulateAttackResult( TileController attackTile, BattleUnitController target, bool withAttackRange)
    {
        int dealDamage = GetDamageTo(target);       


        int returnDamage = target.attribute.GetDamage( target.attribute, target.amount - dealDamage, attribute, amount, attackTile );

        float dealScore = (float)dealDamage / (float)target.attribute.maxUnitAmount * (float)target.attribute.price;
        float returnScore = (float)returnDamage / (float)attribute.maxUnitAmount * (float)attribute.price;


        // When range is considered and the target cannot reach attackTile from where it stands, no
        // counterattack is counted.
        if (withAttackRange)
        {
            if (!target.AttackPossible(attackTile))
            {
                returnDamage = 0;
                returnScore = 0.0f;
            }
        }

        return dealScore - returnScore;
    }
   
    /// <summary>
    /// Only from the current tile, with no movement.
    /// </summary>
    public List<BattleUnitController> GetBattleUnitAttackPossible()
    {
        List<TileController> tileList = this.GetTileAttackPossibleDestination(true);
        return GetNationController().GetEnemyBattleUnits(tileList);
    }

    /// <summary>
    /// Jumps straight to the tile without animation.
    /// </summary>
    public void SetTileController(TileController tileController)
    {
        tilePosition = tileController.tilePosition;
        rectTransform.anchoredPosition = WorldPosition(tilePosition);        
    }

    /// <summary>
    /// Clamps the damage so amount never goes below zero. For example, amount 3 with damage 5 shows
    /// 3 and leaves 0. Whether the unit dies is decided later in OnUpdate.
    /// </summary>
    public void Damage(int damageAmount)
    {
        state = State.Damage;
        runTime = 0;

        if ( damageAmount > amount )
        {
            damageAmount = amount;
        }

        amount -= damageAmount;

        textDamage.enabled = true;
        textDamage.text = damageAmount.ToString();
        textDamage.rectTransform.anchoredPosition = XVector2Helper.Create( 0 );
    }

    public override string ToString()
    {
        return "Battle unit at ".Append(tilePosition.ToString());
    }

    /// <summary>
    /// The target's count drops immediately, before the animation plays. This method does not apply
    /// any counterattack.
    /// </summary>
    public void Attack( BattleUnitController target )
    {
        attackTarget = target;
        state = State.Attack;
        runTime = 0;
        textDamage.enabled = false;

        target.Damage(this.GetDamageTo(target));

        LookAt(target);
        this.UpdateAmount();
    }

    /// <summary>
    /// Uses scale 1 when the target is to the left and mirrors the sprite otherwise.
    /// </summary>
    private void LookAt( BattleUnitController target )
    {
        if( target.rectTransform.anchoredPosition.x < rectTransform.anchoredPosition.x )
        {
            unitImage.rectTransform.localScale = XVector2Helper.Create(1f, 1f);
        }
        else
        {
            unitImage.rectTransform.localScale = XVector2Helper.Create(-1f, 1f);
        }
    }

    private void LookAt(Vector2 worldPosition)
    {
        if (worldPosition.x < rectTransform.anchoredPosition.x)
        {
            unitImage.rectTransform.localScale = XVector2Helper.Create(1f, 1f);
        }
        else
        {
            unitImage.rectTransform.localScale = XVector2Helper.Create(-1f, 1f);
        }
    }

    /// <summary>
    /// Sends the finished move to every IBattleUnitController listener of this object.
    /// </summary>
    private void Call_IBattleUnitController_MoveFinished()
    {
        List<IBattleUnitController> list = this.GetEventListener<IBattleUnitController>();

        foreach (var event_listener in list)
        {
            event_listener.IBattleUnitController_MoveFinished(this);
        }
    }

    private void Call_IBattleUnitController_AttackFinished()
    {
        List<IBattleUnitController> list = this.GetEventListener<IBattleUnitController>();

        foreach (var event_listener in list)
        {
            event_listener.IBattleUnitController_AttackFinished(this);
        }
    }

    /// <summary>
    /// Capture needs the attribute's capture flag and a building tile owned by another nation.
    /// </summary>
    public bool CapturePossibleCurrentTile()
    {
        if ((attribute.captureBuilding == true) &&
            (TileController().IsBuilding()) &&
            (TileController().nationIdentifier != this.nationIdentifier))
        {
            return true;
        }

        return false;
    }

    public NationController GetNationController()
    {
        return NationManager.Current.GetNationController(nationIdentifier);
    }

    public void SetTurnOverState( bool turnOverState )
    {
        turnOver = turnOverState;
    }

    public bool CaptureBuildingPossible()
    {
        return attribute.captureBuilding;
    }

    /// <summary>
    /// True when at least one capturable building is reachable this turn.
    /// </summary>
    public bool CapturePossibleBuildingInCurrentTurn( bool includeEmptyBuildings, bool ignoreSameNationBattleUnit, bool ignoreEnemyNationBattleUnit )
    {
        if (CapturePossibleBuildingListInCurrentTurn( includeEmptyBuildings, ignoreSameNationBattleUnit, ignoreEnemyNationBattleUnit).Count > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reachable tiles (using the two ignore flags) that hold a building not owned by this unit's
    /// nation. Buildings without an owner are kept only when includeEmptyBuildings is true.
    /// </summary>
    public List<TileController> CapturePossibleBuildingListInCurrentTurn( bool includeEmptyBuildings, bool ignoreSameNationBattleUnit, bool ignoreEnemyNationBattleUnit )
    {
        List<TileController> movePossibleTileList = XSingleton<BattleUnitMovePossibleTileFinder>.Instance.FindTileMovePossible(this, ignoreSameNationBattleUnit, ignoreEnemyNationBattleUnit);

        List<TileController> capturePossibleTileList = new List<TileController>();

        foreach ( TileController tileController in movePossibleTileList )
        {
            if( tileController.IsBuilding() && tileController.GetNationController() != GetNationController() )
            {
                if( includeEmptyBuildings || tileController.GetNationController() != null )
                {
                    capturePossibleTileList.Add(tileController);
                }
            }
        }

        return capturePossibleTileList;
    }

}
