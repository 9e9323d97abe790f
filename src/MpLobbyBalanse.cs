using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Counts a balance label from the old value to the new one in at most 10 steps of 0.04 s, then
/// writes the exact value.
/// </summary>
public class MpLobbyBalanse : MonoBehaviour {
	public Text balanceMesh;
	private int balance;

	#region Public
	public int Balance
	{
		get { return balance; }
		set {
			if (balance != value) {
				// The field is updated at once, so Balance returns the target while the label is
				// still counting.
				StartCoroutine(ChangeBalance(balance, value));
				balance = value;
			}
		}
	}
	#endregion

	#region Private
	IEnumerator ChangeBalance(int oldBalance, int newBalance) {
		int delta = newBalance - oldBalance;
		const int count = 10;
		if (delta > 0) {
			// Integer division truncates toward zero. From 100 to 157 the step is 5, counting up
			// to 150, and the last line writes 157. From 3 to 5 the division gives 0, so the step
			// becomes 1 and stops at 5.
			if ((delta /= count) == 0) {
				delta = 1;
			}
		} else {
			if ((delta /= count) == 0) {
				delta = -1;
			}
		}

		int counter = 0;
		const float delay = 0.04f;
		while (oldBalance != newBalance && counter++ < count) {
			balanceMesh.text = (oldBalance += delta).ToString ();
			yield return new WaitForSeconds (delay);
		}
		balanceMesh.text = newBalance.ToString ();
	}
	#endregion

	#region Unity
	void Start () {
	
	}
	#endregion
}
