using UnityEngine;

public class ViewSetting : MonoBehaviour
{
	/// <summary>
	/// Times are in seconds.
	/// </summary>
	public const float BoneSpeed 		= (float)0.7;
	public const float BoneSpeedShow 	= (float)0.4;
	public const float TimeCointShow 	= (float)1.0;
	public const float TimeShowCurtainFast = (float)0.4;
	public const float TimeShowCurtain = (float)0.8;
	public const float TimeBeforShowBone = (float)1.5;
	public const float TimeMenuMoveming = (float)0.5;

	public const float TimeWaitForReady = (float)10;
	public static float MultiplayerWaitPlayer 	= (float)30;
	public static float TimeWaitForAdShow 	= (float)1.7;

	/// <summary>
	/// 16:9, about 1.78.
	/// </summary>
	public const float MinAspectRatio = 16.0f / 9.0f;

    private void Start()
    {

	}
}
