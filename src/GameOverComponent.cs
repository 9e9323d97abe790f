/*
 * Shows the game-over screen. The table is filled in online or single mode, and the two buttons
 * are laid out for rematch or not. Awake captures the buttons' editor positions before Show moves
 * them, so rematch layouts can restore them. The buttons appear only after a delay, which is
 * longer when an advert is shown. A press reports "button" with the button's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Domino;
using UnityEngine;

public class GameOverComponent : ComponentMovement, IGameComponent {
  public GameOverTable table;

  public tk2dSimpleButton buttonOk;
  public tk2dSimpleButton buttonOther;

  private Vector3 pointForOk, pointForOther, pointHideButton;
  #region Override ComponentMovement


  public override event DLogicEvent OnResult;

  public override void Show(params object[] args) {
    MessageGameOverData data = (MessageGameOverData)args[0];
    base.Show(args);

    if (data.isMultiplayer) {
      table.ShowOnline(data);
    } else {
      table.ShowSingle(data);
    }

    #region Кесширование для ремача
    if (data.isRematch) {
      // Rematch shows both buttons at their original spots. Otherwise OK is centred between them
      // and the other button is moved off-screen.
      buttonOk.transform.localPosition = pointForOk;
      buttonOther.transform.localPosition = pointForOther;
    } else {
      buttonOk.transform.localPosition = (pointForOk + pointForOther) * 0.5f;
      buttonOther.transform.localPosition = pointHideButton;
    }
    #endregion
    buttonOk.gameObject.SetActive(false);
    buttonOther.gameObject.SetActive(false);

    // Keeps the buttons hidden for 2 s when an advert plays, and 0.25 s otherwise.
    float delay = data.isAdvertising ? 2.0f : 0.25f;
    Pause(delay, () => {
      buttonOk.gameObject.SetActive(true);
      buttonOther.gameObject.SetActive(true);
    });
  }
  #endregion

  /// <summary>
  /// An empty list gives "", one name is returned unchanged, and several are joined with ", " and
  /// word-wrapped to limitWidth.
  /// </summary>
  private string GetNames(List<string> list, int playerLimit, int limitWidth) {
    if (list.Count == 0) {
      return string.Empty;
    }
    if (list.Count == 1) {
      return list[0];
    }
    return SplitStringBySpace(Utils.ToString(list, ", "), limitWidth);
  }

  /// <summary>
  /// Wraps words into lines of at most countCharInLine characters. The space after each word is not
  /// counted, and every word is followed by a space. Example: limit 5 and "ab cd ef" gives offsets
  /// 2, 4, then 6, which wraps, so the result is "ab cd ", a line break, "ef ".
  /// </summary>
  private string SplitStringBySpace(string inputText, int countCharInLine) {
    /*
     * Идея сформировать лог такой чтоб слово не разбивался по строкам
     * Делим на слова и просчитываем вхождения.
     * Каждое слово добавляем в StringBulder если 
     * два Lenght еще меньше или равно длине строки, прибавляем длину строки
     * иначе переходим в начало новой строки
     */
    int offset = 0;
    var sb = new StringBuilder();
    string[] words = inputText.Split(' ');
    for (int i = 0; i < words.Length; i++) {
      // A word longer than the limit is cut into chunks of that size, each on its own line,
      // starting on a fresh line.
      while (words[i].Length > countCharInLine) {
        if (offset > 0) {
          sb.AppendLine();
          offset = 0;
        }
        sb.AppendLine(words[i].Substring(0, countCharInLine));
        words[i] = words[i].Remove(0, countCharInLine);
      }

      if ((offset += words[i].Length) > countCharInLine) {
        offset = words[i].Length;
        sb.AppendLine();
      }
      sb.Append(words[i] + " ");
    }
    return sb.ToString();
  }

  void Awake() {
    // Must run before Show, which overwrites these positions.
    pointForOk = buttonOk.transform.localPosition;
    pointForOther = buttonOther.transform.localPosition;
    pointHideButton = new Vector3(12345, 12345, 12345);
  }
  // Use this for initialization
  void Start() {
    Initialization();
    buttonOk.OnClickUp += HandleButtonPress;
    buttonOther.OnClickUp += HandleButtonPress;

  }

  private void HandleButtonPress(object sender, EventArgs e) {
    var button = sender as tk2dSimpleButton;
    OnResult(sender, new LogicEventArgs("button", button.name));
  }
}
