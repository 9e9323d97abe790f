/*
 * Slides a continue button in and out and reports a press as a "button"/"continue" result. For
 * "m-player", Show also runs a countdown on the button label. When time runs out, the countdown
 * presses the button itself if it is still enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ReadyController : GameComponent, IGameComponent
{
 public tk2dSimpleButton buttonContinue;
 public TextMesh buttonText;
 public SmoothMovement buttonMovement;
 public Transform positionShow;
 public Transform positionHide;

 private bool timerOnButton = false;
 /// <summary>
 /// Starts true so the Hide call in Start slides the button out.
 /// </summary>
 private bool isStateShow = true;

 public override event DLogicEvent OnResult;

 public override void Show(params System.Object[] args)
 {
  if (args[0] as string == "m-player")
  {
   this.timerOnButton = true;
   // Each such Show starts its own countdown, which is stopped by a press clearing timerOnButton.
   StartCoroutine(ShowTimerOnButton(10.0f));
  }

  if (isStateShow == false)
  {
   buttonMovement.Move(positionHide.localPosition, positionShow.localPosition, 0.7f);
   isStateShow = true;
  }

  buttonContinue.Enabled = true;
 }

 public override void Do(params System.Object[] args)
 {
  if (args[0] as string == "disable")
  {
   buttonContinue.Enabled = false;
  }

  if (args[0] as string == "enable")
  {
   buttonContinue.Enabled = true;
  }
 }

 public override void Hide(params System.Object[] args)
 {
  if (isStateShow == true)
  {
   buttonMovement.Move(positionShow.localPosition, positionHide.localPosition, 0.7f);
  }

  isStateShow = false;
 }

 void Start()
 {
  buttonContinue.OnClickUp += new System.EventHandler(HandleOnClickDone);

  Hide();
 }

 IEnumerator ShowTimerOnButton(float time)
 {
  string text = TextManager.GetString("buttonReady");

  do
  {
   yield return null;

   // The count is rounded, so 9.6 seconds shows as 10.
   buttonText.text = text + " (" + time.ToString("0") + ")";

   time -= Time.deltaTime;
  }
  while(time > 0 && timerOnButton);

  // Whether the timer ran out or was stopped by a press, the label loses its count; a timer that
  // ran out while the button is enabled counts as a press.
  buttonText.text = text;

  if (timerOnButton && buttonContinue.Enabled)
  {
   HandleOnClickDone(this, new System.EventArgs());
  }
 }

 void HandleOnClickDone(object sender, System.EventArgs e)
 {
  // Only calls with event data count as a press, and a press stops the countdown.
  if (e != null)
  {
   OnResult(this, new LogicEventArgs("button", "continue"));
   timerOnButton = false;
  }
 }
}
