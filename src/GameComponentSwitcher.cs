/*
 * Activates the Mexican Train field when the first argument is "mexican" and the default field for
 * any other value.
 */
using UnityEngine;

public class GameComponentSwitcher : GameComponent, IGameComponent {

  public GameObject fieldDefault;
  public GameObject fieldMexicanTrain;

  public override void Do(params object[] args) {
    if (args[0] as string == "mexican") {
      fieldMexicanTrain.SetActive(true);
      fieldDefault.SetActive(false);
    } else {
      fieldMexicanTrain.SetActive(false);
      fieldDefault.SetActive(true);
    }
  }

  // Use this for initialization
  void Start() { }

}
