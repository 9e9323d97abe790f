/*
 * Creates one static DominoController in Awake and drives it. Start subscribes to its global
 * event, calls Init one frame later and then sets IsControllerInit, then copies the active logic's
 * type name into CurrentState every 0.1 s while playing. Update forwards the frame's delta time,
 * and OnDestroy clears both statics.
 */
using System.Collections;
using UnityEngine;
using Logic;
using Logic.Domino;

public class GameMainLogic : MonoBehaviour
{
	public string CurrentState;
	/// <summary>
	/// Static so that any code can reach it through Controller; Awake replaces it and OnDestroy
	/// sets it back to null.
	/// </summary>
	private static ILogicControllerAdvanced controller = null;

	private static bool isControllerInit = false;
	
	public bool isShowMenu = false;

	public static ILogicControllerAdvanced Controller
	{
		get
		{
			return controller;
		}

		protected set
		{
			controller = value;
		}
	}

	public static bool IsControllerInit
	{
		get { return isControllerInit; }
	}

	private void Awake()
	{
		isControllerInit = false;
		controller = new DominoController(this, "default");
	}

	private IEnumerator Start()
	{
		controller.OnGlobalEvent += OnGlobalEventDebug;

		yield return null;
		controller.Init();

		isControllerInit = true;

		while (Application.isPlaying)
		{
			yield return new WaitForSeconds(0.1f);
			CurrentState = controller.Active.GetType().Name;
		}
	}

	private void Update()
	{
		controller.OnUpdate(Time.deltaTime);
	}

	private void OnDestroy()
	{
		controller = null;
		isControllerInit = false;
	}

	private void OnGlobalEventDebug(object sender, LogicEventArgs args)
	{
	}
}
