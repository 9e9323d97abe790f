/*
 * Runs a loading screen that survives the scene change. Start fills localized texts, begins
 * loading "Domino" and waits at least three seconds and until GameMainLogic reports its controller
 * is initialized. Unless SelectEnterInGame is set, it then fades the curtain to black before
 * destroying itself.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

public class LoadSceneController : MonoBehaviour
{
    public Text textTipsHeader;
    public Text textTipsMessage;
    public Text textLoading;

    [Range(0.01f,5.0f)]
    public float waitTime;

    public Image curtain;

    IEnumerator Start()
    {
        TransleteText();

        // Without this the loading screen would be destroyed when "Domino" finishes loading,
        // ending the coroutine early.
        DontDestroyOnLoad(gameObject);

        float endTime = Time.time + 3;
        curtain.enabled = false;

        // The load is not awaited here. The two loops below gate the rest on the minimum time and
        // the controller flag.
        Application.LoadLevelAsync("Domino");
        while (endTime > Time.time)
        {
            yield return null;
        }
        while(!GameMainLogic.IsControllerInit)
        {
            yield return null;
        }

        textLoading.text = string.Empty;

        if (!EnvironmentDomino.SelectEnterInGame)
        {
            yield return StartCoroutine(ShowCurtain(ViewSetting.TimeShowCurtainFast));
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Alpha rises from 0 as time passes. With time 0.5, alpha is 0.5 after 0.25 s. A time of 0 or
    /// less skips the loop and leaves the curtain enabled at its current color.
    /// </summary>
    IEnumerator ShowCurtain(float time)
    {
        float counterTime = 0;
        curtain.enabled = true;
        while (counterTime < time)
        {
            yield return null;
            counterTime += Time.deltaTime;
            curtain.color = new Color(0, 0, 0, counterTime/time);
        }
    }

    string SelectTips(string[] textTipsArray)
    {
        if (textTipsArray.Length == 0)
        {
            return string.Empty;
        }
        if (textTipsArray.Length == 1)
        {
            return textTipsArray[0];
        }

        // Range's int upper bound is exclusive, so any index from 0 to Length - 1 can be chosen.
        int index = UnityEngine.Random.Range(0, textTipsArray.Length);

        return textTipsArray[index];
    }

    void TransleteText()
    {
        textTipsHeader.text = TextManager.GetString("tips");
        textLoading.text = TextManager.GetString("loading") + ". . .";

        string textTipsAll = TextManager.GetString("tips_array");

        // Each line of the "tips_array" string is one tip.
        string[] textTipsArray = textTipsAll.Split(new char[] { '\n' });

        textTipsMessage.text = SelectTips(textTipsArray);
    }
}
