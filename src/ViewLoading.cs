using UnityEngine;
using System.Collections;

/// <summary>
/// Animated loading caption. Show measures the full text, then ShowingText loops while the view is
/// shown: it types the text in one character at a time from the left edge, pauses, deletes it from
/// the front against the right edge, and pauses again.
/// </summary>
public class ViewLoading : SimpleMovement
{
    public TextMesh meshLoading;

    public float timeoutChars = 0.1f;

    public float timeoutWait = 0.5f;

    string loadingText;

    Vector3 size;

    Vector3 startPosition;

    bool busy;

    public override void Show(params object[] args)
    {
        loadingText = args[0] as string;
        
        base.Show(args);

        meshLoading.text = loadingText;
        // Measures the full text so that SetLeft and SetRight can pin its edges to the same box.
        size = meshLoading.transform.renderer.bounds.size;
        meshLoading.text = string.Empty;
        SetRight();
        StartCoroutine(ShowingText());
    }

    IEnumerator ShowingText()
    {
        while (busy) yield return null;
        do
        {
            busy = true;
            int index = 0;
            SetLeft();
            // Typing stops when the text is complete, when the index runs out or when the view
            // hides.
            while (IsShow && (meshLoading.text != loadingText) && (loadingText.Length > index))
            {
                yield return new WaitForSeconds(timeoutChars);
                meshLoading.text += loadingText[index++];
            }
            if (IsShow) yield return new WaitForSeconds(timeoutWait);
            // With a right anchor, removing the first character keeps the right edge still while
            // the text shrinks.
            SetRight();
            while (IsShow && (meshLoading.text.Length > 0))
            {
                yield return new WaitForSeconds(timeoutChars);
                meshLoading.text = meshLoading.text.Remove(0, 1);
            }
            if (IsShow) yield return new WaitForSeconds(timeoutWait);
        }
        while (IsShow);

        busy = false;
    }

    void SetRight()
    {
        meshLoading.anchor = TextAnchor.UpperRight;
        // Both anchors place the measured text box centred on startPosition.
        meshLoading.transform.localPosition = new Vector3(startPosition.x + size.x * 0.5f, startPosition.y + size.y * 0.5f, startPosition.z);
    }

    void SetLeft()
    {
        meshLoading.anchor = TextAnchor.UpperLeft;
        meshLoading.transform.localPosition = new Vector3(startPosition.x - size.x * 0.5f, startPosition.y + size.y * 0.5f, startPosition.z);
    }

    void Awake()
    {
        Initialization();
        // Captured once here, before SetLeft or SetRight move the mesh.
        startPosition = meshLoading.transform.localPosition;
    }

    void Update()
    {
    }
}
