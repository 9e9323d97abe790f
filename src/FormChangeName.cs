/*
 * Shows a message and an editable name, and edits the name through the on-screen keyboard. Edit
 * opens the keyboard, and WaitKeyboard then polls it each frame, filtering the typed text and
 * echoing it to the label. When the keyboard closes, it reports "done" or "cancel" with the final
 * text; the two buttons report "edit" and "close".
 */
using UnityEngine;
using System.Text;
using System.Collections;

public class FormChangeName : SimpleMovement, IGameComponent
{
 public override event DLogicEvent OnResult;
 public TextMesh meshMessage;
 public TextMesh meshEdit;
 public tk2dSimpleButton textMeshButton;
 public tk2dSimpleButton buttonClose;
 /// <summary>
 /// Characters stripped from typed names.
 /// </summary>
 public char[] dsymbols = new char[] { ':', '|', '\\', '\n', '\t' };
 private TouchScreenKeyboard touchScreenKeyboard;

 public override void Show(params System.Object[] args)
 {
  meshMessage.text = args[0] as string;
  meshEdit.text = args[1] as string;

  base.Show(args);
 }

 public void Edit(string name)
 {
  touchScreenKeyboard = TouchScreenKeyboard.Open(name, TouchScreenKeyboardType.ASCIICapable, false, false, false, false);

  StartCoroutine(WaitKeyboard());
 }

 void Start()
 {
  Initialization();

  textMeshButton.OnClickUp += (s, e) =>
  {
   OnResult(this, new LogicEventArgs("edit"));
  };

  buttonClose.OnClickUp += (s, e) =>
  {
   OnResult(this, new LogicEventArgs("close"));
  };
 }

 void Update()
 {
 }

 IEnumerator WaitKeyboard()
 {
  while (!touchScreenKeyboard.done)
  {
   if (meshEdit.text != touchScreenKeyboard.text)
   {
    // Writing the filtered text back keeps the keyboard and the label in step.
    meshEdit.text = touchScreenKeyboard.text = Filter(touchScreenKeyboard.text);
   }

   yield return null;
  }
  
  OnResult(this, new LogicEventArgs(touchScreenKeyboard.wasCanceled ? "cancel" : "done", new object[] { touchScreenKeyboard.text }));
 }

 string Filter(string input)
 {
  StringBuilder destination = new StringBuilder();

  // The limit counts input positions, so removed characters still use them up: 20 characters with
  // a ':' at index 3 give 15.
  for (int m = 0; m < input.Length && m < 16; m++)
  {
   if (!CheckInclude(input[m]))
   {
    destination.Append(input[m]);
   }
  }

  return destination.ToString();
 }

 bool CheckInclude(char symbol)
 {
  for (int m = 0; m < dsymbols.Length; m++)
  {
   if (symbol == dsymbols[m])
   {
    return true;
   }
  }

  return false;
 }
}
