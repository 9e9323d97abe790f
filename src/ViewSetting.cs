/*
 * Collects animation and wait timings as constants, with the multiplayer wait and ad wait kept as
 * static fields, along with a minimum aspect ratio of 16:9.
 */
using UnityEngine;

public class ViewSetting : MonoBehaviour
{
	public const float BoneSpeed 		= 0.7f;
	public const float BoneSpeedShow 	= 0.4f;
	public const float TimeCointShow 	= 1.0f;
	public const float TimeShowCurtainFast = 0.4f;
	public const float TimeShowCurtain = 0.8f;
	public const float TimeBeforShowBone = 1.5f;
	public const float TimeMenuMoveming = 0.5f;

	public const float TimeWaitForReady = 10f;
	public static float MultiplayerWaitPlayer 	= 30f;
	public static float TimeWaitForAdShow 	= 1.7f;

	public const float MinAspectRatio = 16.0f / 9.0f;

    private void Start()
    {

	}
}
