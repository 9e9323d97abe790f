/*
 * Reacts to gameplay commands: "start" switches to the field that matches the game mode,
 * "game_over" returns to the default field and "end_round" plays a sound. Exactly one of the two
 * fields is active after any StartGame call. Start waits one frame and then selects the default
 * field.
 */
using System.Collections;
using UnityEngine;

public class GameplayComponent : GameComponent, IGameComponent
{
    public GameObject soundEndRound;

    /*
     * Field های استاندارد دامینو
     * */
    public FieldComponent fieldDefault;

    /*
     * Field های ترن مکزیکی
     * */
    public FieldTrainComponent fieldMexicanTrain;

    /// <summary>
    /// args[0] is the command. For "start", args[1] is the game mode. Unknown commands do nothing.
    /// </summary>
    public void Gameplay(params object[] args)
    {
        switch (args[0] as string)
        {
            case "end_round":
                EndRound();
                break;

            case "start":
                StartGame(new object[] { args[1] as string });
                break;

            case "game_over":
                StartGame(new object[] { string.Empty });
                break;

            default:
                break;
        }
    }

    public void StartGame(params object[] args)
    {
        string gameMode = args[0] as string;
        // Only "mexican" selects the train field. Any other value, including an empty string or
        // null, selects the default field.
        switch (gameMode)
        {
            case "mexican":
                fieldMexicanTrain.gameObject.SetActive(true);
                fieldDefault.gameObject.SetActive(false);
                break;
            default:
                fieldMexicanTrain.gameObject.SetActive(false);
                fieldDefault.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// The sound plays only when music is enabled in MainSettings and soundEndRound is assigned.
    /// </summary>
    void EndRound()
    {
        if(MainSettings.Music)
        {
            if (soundEndRound)
            {
                soundEndRound.audio.Play();
            }
        }
    }
    
    /// <summary>
    /// Yielding once postpones the field switch until the next frame.
    /// </summary>
    IEnumerator Start()
    {
        yield return null;
        StartGame(new object[] {string.Empty});
    }

}
