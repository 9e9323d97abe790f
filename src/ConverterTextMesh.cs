/*
 * Shows a TextMesh, optionally replacing its text, and animates it over timeout seconds from the
 * show values toward the hide values for scale, color and position, each one enabled by its own
 * flag. Hiding only turns the renderer off. Each Show stops running coroutines first, so a
 * repeated Show restarts the animation from its start.
 */
using UnityEngine;
using System.Collections;

public class ConverterTextMesh : GameComponent,IGameComponent
{
	public bool convertScale = false;
	public bool convertColor = false;
	public bool convertPosition = false;
	
	
	public float timeout = 1;
	
	public Vector3 scaleShow = new Vector3(1,1,1);
	public Vector3 scaleHide = new Vector3(2,2,2);
	
	public Color colorShow = Color.white;
	public Color colorHide = Color.clear;
	
	public Vector3 positionShow;
	public Vector3 positionHide;

	public TextMesh meshPoints;
	
	public override void Show (params object[] args)
	{
        meshPoints.renderer.enabled = IsShow = true;
		if(args.Length > 0) {
			meshPoints.text = args[0].ToString();
		}
		StopAllCoroutines();
		StartCoroutine(Play(meshPoints, meshPoints.transform));
	}
	
	public override void Hide (params object[] args)
	{
        meshPoints.renderer.enabled = IsShow = false;
	
	}
	
	// Use this for initialization
	void Start ()
	{
        if (!meshPoints)
        {
            meshPoints = GetComponent<TextMesh>();
        }
        // Hiding at start keeps the text invisible until the first Show.
        Hide();
	}

	
	// Update is called once per frame
	void Update ()
    {
 
	}
	
	IEnumerator Play(TextMesh mesh, Transform target)	
	{
        float counterTime = 0;
		// Time is added before the check, so the first frame already moves a little; after the
		// loop the exact hide values are written.
		while ((counterTime += Time.deltaTime) < timeout) {
			float factor = counterTime / timeout;
			if(convertScale) {
				target.localScale = Vector3.Lerp(scaleShow, scaleHide, factor);
			}
			if(convertColor) {
				// The squared factor makes the fade start slowly: at half the timeout, factor 0.5
				// gives only 0.25 of the way to colorHide.
				mesh.color = Color.Lerp(colorShow, colorHide, factor*factor);
			}
			if(convertPosition) {
				target.localPosition = Vector3.Lerp(positionShow, positionHide, factor);
			}
			yield return null;
		}
		if(convertScale) {
			target.localScale = scaleHide;
		}
		if(convertColor) {
			mesh.color = colorHide;
		}
		if(convertPosition) {
			target.localPosition = positionHide;
		}
	}
}
