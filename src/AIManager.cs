/*
 * Runs the AI nations one at a time. AIBegins takes the AI nation list. PrepareNextNation takes
 * the first nation off it and starts that nation's AI coroutine, and IAINationControllerFinished
 * starts the next. When the list is empty, each IAIManager listener is told and alive turns false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// nation별로 순차적으로 돌아가면서 AINationController 실행 .....
/// </summary>
public class AIManager : XMonoObject, IAINationController {

	private List<NationController> nationControllerToProcessList;
	private List<BattleUnitController> battleUnitControllerToProcessList;

	/// <summary>
	/// Unit controllers read this through Current to report to the nation now running.
	/// </summary>
	public NationController nationControllerProcessing;

	#region property

	public bool alive { get; private set; }

	#endregion
	
	public static AIManager Current;
	
	
	#region XMonoObject
	
	protected override void OnAwake () {
		base.OnAwake ();
		Current = this;
		alive = false;
	}
	
	#endregion
	
	public void AIBegins() {
		alive = true;

		nationControllerToProcessList = NationManager.Current.AINations(); //리스트 복제 자체는 에러없음.
		StartCoroutine(PrepareNextNation());
		
	}

	private IEnumerator PrepareNextNation() {
		if(nationControllerToProcessList.Count == 0) {
			Call_AIManagerFinished();
			yield break;		
		}

		nationControllerProcessing = nationControllerToProcessList.FirstItem();
		// The nation is removed before it starts, so each finish callback moves on to a new
		// nation.
		nationControllerToProcessList.RemoveFirstItem();
		StartCoroutine(nationControllerProcessing.aiController.AIBegins(this));
	}

	private void Call_AIManagerFinished() {
		List<IAIManager> eventListeners = GetEventListener<IAIManager>();
		foreach(IAIManager listener in eventListeners) {
			listener.AIManagerFinished();	
		}
		alive = false;
	}
	
	#region IAINationController
	
	public void IAINationControllerFinished(AINationController controller) {
		StartCoroutine(PrepareNextNation());
	}
	
	#endregion	
}
