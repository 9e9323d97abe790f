/*
 * Localizes the assigned texts once at start. Each Text and TextMesh has its current content
 * passed to TextManager.GetString and replaced by the result, which is upper-cased for the two
 * Upper lists.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TranslateComponent : MonoBehaviour
{
    public List<Text> textUI;

    public List<Text> textUIUpper;

    public List<TextMesh> textMeshes;

    public List<TextMesh> textMeshesUpper;

    void Start()
    {
        // The original content is overwritten, so it serves as the lookup value only on this first
        // pass.
        for (int i = 0; i < textUIUpper.Count; i++)
        {
            textUIUpper[i].text = TextManager.GetString(textUIUpper[i].text).ToUpper();
        }
        for (int i = 0; i < textUI.Count; i++)
        {
            textUI[i].text = TextManager.GetString(textUI[i].text);
        }
        for (int i = 0; i < textMeshes.Count; i++)
        {
            textMeshes[i].text = TextManager.GetString(textMeshes[i].text);
        }
        for (int i = 0; i < textMeshesUpper.Count; i++)
        {
            textMeshesUpper[i].text = TextManager.GetString(textMeshesUpper[i].text).ToUpper(); ;
        }
    }
}
