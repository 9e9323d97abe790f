/*
 * Base for the assigners that connect the logic controller with the IGameComponent scripts on the
 * same GameObject. Awake collects those components, and Start subscribes to the controller's
 * global events and to each component's OnResult. So the components must exist by Awake, and
 * GameMainLogic.Controller must be set by Start. Subclasses override HandleOnGlobalEvent to call
 * component methods by name through Do or DoMethod, and HandleOnResult to pass results on to the
 * active logic.
 */
using UnityEngine;
using System;

using Logic;
using ru.evrevex.utils;
using System.Reflection;

public class AssignerBase: MonoBehaviour, IAssigner
{
    IGameComponent[] gameComponents;
    Logic.ILogicControllerAdvanced logicController;

    protected ILogicControllerAdvanced Controller
    {
        get { return logicController; }
        set { logicController = value; }
    }

	public virtual void Awake()
	{
		Component[] components = GetComponents(typeof(IGameComponent));
		gameComponents = new IGameComponent[components.Length];
		for (int i = 0;i<gameComponents.Length;i++)
		{
			gameComponents[i] = components[i] as IGameComponent;
		}
	}

	public virtual void Start()
	{
		logicController = GameMainLogic.Controller;
		logicController.OnGlobalEvent += HandleOnGlobalEvent;
		foreach(IGameComponent igc in gameComponents)
		{
			igc.OnResult += HandleOnResult;
		}
	}

	protected virtual void  HandleOnGlobalEvent (object sender, LogicEventArgs args)
	{}
	/// <summary>
	/// Sends the event name followed by the result's arguments as one flat list; a result "x" with
	/// args a, b, c becomes Do("x", a, b, c). Every branch below gives that same shape.
	/// </summary>
	protected virtual void HandleOnResult (object sender, LogicEventArgs args)
	{
		object[] objs = args.Args;
		if (objs.Length == 0) SendActiveLogic(args.EventName);
		else if (objs.Length == 1) SendActiveLogic(args.EventName,objs[0]);
		else if (objs.Length == 2) SendActiveLogic(args.EventName,objs[0],objs[1]);
		else
		{
			object[] res = new object[objs.Length+1];
			objs.CopyTo(res,1);
			res[0] = args.EventName;
			SendActiveLogic(res);
		}
	}

	/// <summary>
	/// The ref is not written; the result is a new array with element first, e.g. (e, [a, b]) gives
	/// [e, a, b].
	/// </summary>
	protected object[] InsertToArray(object element, ref object[] array)
	{
		object[] result = new object[array.Length+1];
		array.CopyTo(result,1);
		result[0] = element;
		return result;
	}

	/// <summary>
	/// Re-raises a copy of args as a global event with this assigner as sender.
	/// </summary>
	protected void SendEvent(LogicEventArgs args)
	{
		logicController.DoGlobalEvent(this,new LogicEventArgs(args.EventName,args.Args));
	}
	/// <summary>
	/// Does nothing when the controller has no active logic.
	/// </summary>
	protected void SendActiveLogic(params object[] args)
	{
		if (logicController.Active != null)
			logicController.Active.Do(args);
	}
	protected void DoGlobalEvent(object sender, LogicEventArgs args)
	{
		logicController.DoGlobalEvent(sender, args);
	}

    /// <summary>
    /// Invokes every public method named nameMethod on each component, every overload included,
    /// with the same arguments; "Script.Method" limits the call to components whose type name is
    /// Script. An overload whose parameters do not fit makes Invoke throw.
    /// </summary>
    public void Do(string nameMethod, params object[] args)
    {
        string scriptName = string.Empty;
        GetNameScript(ref nameMethod, ref scriptName);
        foreach (IGameComponent gc in gameComponents)
        {
            if (scriptName != string.Empty && scriptName != gc.GetType().Name) continue;
            foreach (MethodInfo mi in gc.GetType().GetMethods())
            {
                if (mi.Name == nameMethod)
                {
                    CallMethod(gc, mi, args);
                }
            }
        }
    }

    /// <summary>
    /// Like Do, but calls only overloads whose declared parameter count equals args.Length, so
    /// DoMethod("Reset") reaches Reset() but not Reset(int). A params method matches only by that
    /// exact count.
    /// </summary>
    public void DoMethod(string nameMethod, params object[] args)
    {
        string scriptName = string.Empty;
        GetNameScript(ref nameMethod, ref scriptName);
        foreach (IGameComponent gc in gameComponents)
        {
            if (scriptName != string.Empty && scriptName != gc.GetType().Name) continue;
            foreach (MethodInfo mi in gc.GetType().GetMethods())
            {
                if (mi.Name == nameMethod && mi.GetParameters().Length == args.Length)
                {
                    CallMethod(gc, mi, args);
                }
            }
        }
    }

    /// <summary>
    /// Splits "A.B" into script A and method B. Parts after a second dot are ignored, and a name
    /// without a dot is left as is.
    /// </summary>
    void GetNameScript(ref string name, ref string script)
    {
        if (name.IndexOf(".") > -1)
        {
            string[] arr = name.Split('.');
            name = arr[1];
            script = arr[0];
        }
    }

    /// <summary>
    /// Packs the arguments for a params method: for F(string s, params int[] rest), the input ["x",
    /// 1, 2] becomes ["x", int[] {1, 2}]. Fewer inputs than normal parameters throw.
    /// </summary>
    void CallMethod(IGameComponent gc, MethodInfo mi, object[] input)
    {
        ParameterInfo[] parameters = mi.GetParameters();
        bool lastIsParamArray = false;
        if (parameters.Length > 0)
            lastIsParamArray = parameters[parameters.Length - 1].GetCustomAttributes(typeof(System.ParamArrayAttribute), false).Length > 0;

        if (lastIsParamArray)
        {
            // Find the number of normal and parameter-array arguments
            int normalArgumentCount = parameters.Length - 1;
            object[] paramArray = new object[parameters.Length];

            for (int i = 0; i < normalArgumentCount; i++)
            {
                paramArray[i] = input[i];
            }

            // Find the type of the parameter-array items
            Type itemType = parameters[normalArgumentCount].ParameterType.GetElementType();

            // Create the parameter-array and fill it with the extra arguments.
            Array itemArray = Array.CreateInstance(itemType, input.Length - normalArgumentCount);

            for (int i = 0; i < itemArray.Length; i++)
            {
                itemArray.SetValue(input[i + normalArgumentCount], i);
            }
            // Replace the extra arguments list with the parameters.
            paramArray[normalArgumentCount] = itemArray;
            input = paramArray;
        }
        try
        {
            // Exceptions thrown inside the called method arrive wrapped in
            // TargetInvocationException. A MissingMethodException is rethrown as a plain Exception
            // with the same message.
            mi.Invoke(gc, input);
        }
        catch (MissingMethodException ex)
        {
            throw new Exception(ex.Message);

        }
    }
}
