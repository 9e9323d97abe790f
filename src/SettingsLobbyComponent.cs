/*
 * Settings page that reads and writes MainSettings. It covers the board piece type chosen with a
 * selector box, sound and backlight switches with localized on/off texts, and a move type shown by
 * one of two images. Start first moves an older stored board choice into MainSettings, then
 * subscribes to the switches. Each Show reapplies all stored values to the controls through
 * Recovery.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsLobbyComponent : LobbyComponent, IGameComponent {
	public Transform[] boneTypes;
	public Transform selectorBox;
	public SwitchBoxUIComponent switchSound;
	public SwitchBoxUIComponent switchBacklight;
	public Image imageDragAndDrop;
	public Image imageDoubleClick;
	public Text textStateSound;
	public Text textStateBacklight;

	#region Public
	public override void Show (params object[] args)
	{
		base.Show (args);
		Recovery ();
	}

	public void OnClickMoveType()
	{
		// Toggles between the two move types; any other value is stored back unchanged.
		FingerMoveType moveType = MainSettings.MoveType;
		switch (moveType) {
		case FingerMoveType.DragAndDrop:
			moveType = FingerMoveType.DoubleClick;
			break;
		case FingerMoveType.DoubleClick:
			moveType = FingerMoveType.DragAndDrop;
			break;
		}
		MainSettings.MoveType = moveType;
		SwitchMoveType (moveType);
	}

	public void OnClickBox(string nameType) {
		// Matches by name suffix and the first match wins, so "red" selects the first entry in
		// boneTypes whose name ends with "red".
		Transform bone = GetBoxByName (nameType);

		if ((bone)) {
			// The selector box becomes a child of the chosen entry and sits at its origin.
			selectorBox.SetParent (bone);
			selectorBox.localPosition = Vector3.zero;
			MainSettings.BoneType = nameType;
			Debug.LogError (nameType);
		} else {
			Debug.LogError ("Error onClickBoneType: not found '" + nameType + '\'');
		}
	}
	#endregion

	#region Private
	private Transform GetBoxByName(string nameType) {
		for (int i = 0; i < boneTypes.Length; i++) {
			if (boneTypes [i].name.EndsWith (nameType)) {
				return boneTypes[i];
			}
		}
		return null;
	}
	#endregion

	#region Unity
	protected override void Start()
	{
		MovedSettings ();
		switchBacklight.OnSwitch += HandleOnSwitchBacklight;
		switchSound.OnSwitch += HandleOnSwitchSound;
		base.Start ();
	}

	void Recovery() {
		// Reselecting through OnClickBox moves the selector and writes the same BoneType back.
		OnClickBox (MainSettings.BoneType);
		switchSound.Set (MainSettings.Music);
		textStateSound.text = GetStateText (MainSettings.Music);
		switchBacklight.Set (MainSettings.Backlight);
		textStateBacklight.text = GetStateText (MainSettings.Backlight);
		SwitchMoveType (MainSettings.MoveType);
	}

	string GetStateText(bool isOn) {
		if (isOn) {
			return TextManager.GetString ("stateOn");
		} else {
			return TextManager.GetString ("stateOff");
		}
	}

	void SwitchMoveType(FingerMoveType moveType) {
		switch (moveType) {
		case FingerMoveType.DoubleClick:
			imageDoubleClick.enabled = true;
			imageDragAndDrop.enabled = false;
			break;
		case FingerMoveType.DragAndDrop:
			imageDoubleClick.enabled = false;
			imageDragAndDrop.enabled = true;
			break;
		}
	}

	void HandleOnSwitchSound (bool enable) {
		MainSettings.Music = enable;
		textStateSound.text = GetStateText (enable);
	}

	void HandleOnSwitchBacklight (bool enable)
	{
		MainSettings.Backlight = enable;
		textStateBacklight.text = GetStateText (enable);
	}

	void MovedSettings() {
		string oldValue = PlayerPrefs.GetString ("choose_game_board", string.Empty);
		// An old value ending in "fireopal" maps to "red" and one ending in "blackmarble" maps to
		// "black". The old key is deleted either way, so later starts skip this.
		if (oldValue.Length > 0) {
			if (oldValue.EndsWith ("fireopal")) {
				MainSettings.BoneType ="red";
			} else if (oldValue.EndsWith ("blackmarble")) {
				MainSettings.BoneType = "black";
			}
			PlayerPrefs.DeleteKey ("choose_game_board");
		}
	}



	void Update () {
	
	}
	#endregion
}
