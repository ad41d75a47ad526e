/*
 * Draws a paint trail that follows the character once CharacterControllerScript.depart is set.
 * Update records the player's position every other frame, and a coroutine-driven flag lets one
 * recorded position at a time become a new LineRenderer vertex. Each vertex is stored relative to
 * the starting point with a small random jitter. The material comes from the color index of the
 * "toile" PaintController. ErasePaint later destroys the trail unless at least one vertex lies
 * inside the toile's bounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Painting : MonoBehaviour {
    public Material material;
	Transform player;
	int lengthOfLineRenderer;
	
	ArrayList playerPositions = new ArrayList();
	
	int j  = 0;
	/// <summary>
	/// Index of the next recorded position to turn into a vertex.
	/// </summary>
	int k = 0;
	/// <summary>
	/// Vertex count after the next draw, so the new vertex goes at index i-1.
	/// </summary>
	int i = 1;
	/// <summary>
	/// Set by SetLine and cleared after each vertex, which limits drawing to one vertex per
	/// coroutine pass.
	/// </summary>
	bool start;
	
	bool first = true;
	/// <summary>
	/// Toggled every painting frame, so only every second frame records a position.
	/// </summary>
	bool okAdd = true;
	bool peintureOK = true; //si la peinture peut etre fait

    LineRenderer lineRenderer;

	/// <summary>
	/// Local-space vertices, kept so ErasePaint can test them against the toile.
	/// </summary>
	private List<Vector3> linePositions =new List<Vector3>();
	private Vector3 posDepart;
	string path = string.Empty;

	private bool _isInside = false;
    void Start () {
		// Color indexes 0 to 3 pick the paint material loaded from Resources.
		switch(GameObject.Find("toile").GetComponent<PaintController>().GetNumColor()) {
		case 0:
			path = "Materials/PaintBlue";
			break;
		case 1:
			path = "Materials/PaintRed";
			break;
		case 2:
			path = "Materials/PaintGreen";
			break;
		case 3:
			path = "Materials/PaintYellow";
			break;
		}
		material = Resources.Load(path) as Material;

		player = Bibliotheque.bibliotheque["character"].transform;
		posDepart = new Vector3(player.transform.position.x, player.transform.position.y, GameObject.Find("toile").transform.position.z - GameObject.Find("toile").GetComponent<PaintController>().GetZPos());
		lineRenderer = gameObject.AddComponent<LineRenderer>();
	
		lineRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		lineRenderer.material = material;
		lineRenderer.SetWidth(0.35f, 0.35f);
		// Vertices are relative to this object's transform, which is why ErasePaint adds
		// transform.position back.
		lineRenderer.useWorldSpace = false;
		lineRenderer.SetVertexCount(lengthOfLineRenderer);
	}
	
	void Update () {
		//si l'heyan peut peindre
		if(CharacterControllerScript.depart && peintureOK) {
			if(okAdd){
				playerPositions.Add(player.transform.position);
				j++;
			}
			
			okAdd = !okAdd;
			
		}
		
		if(CharacterControllerScript.depart && first) {
			
			first = false;
			
			StartCoroutine(SetLine(0f));
		}

		//si il traine sa verite
		if(start && peintureOK){
			
			lineRenderer.SetVertexCount(lengthOfLineRenderer + i);
			Vector3 pos = (Vector3)playerPositions[k];
			
			// Player at (5,2) with posDepart (3,1) gives roughly (2,1), plus up to 0.1 of jitter
			// on each axis.
			linePositions.Add (new Vector3(pos.x - posDepart.x + UnityEngine.Random.Range(0.0f, 0.1f), pos.y - posDepart.y + UnityEngine.Random.Range(0.0f, 0.1f), GameObject.Find("toile").transform.position.z - GameObject.Find("toile").GetComponent<PaintController>().GetZPos()));
            lineRenderer.SetPosition(lengthOfLineRenderer + (i-1), linePositions[linePositions.Count - 1]);

            start = false;
            StartCoroutine(SetLine(0f));
            k++;
            i++;
		}
    }
	
	IEnumerator SetLine(float timeWait){
		yield return new WaitForSeconds(timeWait);
		start = true;
	}

	/// <summary>
	/// Disabling also drops the positions not yet drawn.
	/// </summary>
	public void SetPeintureOK(bool value) {
		peintureOK = value;
		playerPositions.Clear();
	}

	public Transform GetPlayer() {
		return player;
	}

	public IEnumerator ErasePaint() {
		int k = 0;
		GameObject toile = GameObject.Find("toile");
		yield return new WaitForSeconds(2f);

		// Stops at the first vertex found inside the toile.
		while(!_isInside && k < linePositions.Count) {
			// The bounds test is strict, so a point exactly on an edge counts as outside.
			if(transform.position.x + linePositions[k].x > toile.transform.position.x - toile.GetComponent<Renderer>().bounds.size.x/2
				&& transform.position.x + linePositions[k].x < toile.transform.position.x + toile.GetComponent<Renderer>().bounds.size.x/2
				&& transform.position.y + linePositions[k].y < toile.transform.position.y + toile.GetComponent<Renderer>().bounds.size.y/2
				&& transform.position.y + linePositions[k].y > toile.transform.position.y - toile.GetComponent<Renderer>().bounds.size.y/2) {
					Debug.Log(linePositions[k].x);
					Debug.Log(linePositions[k].y);
					
					_isInside = true;
					Debug.Log (k);
					Debug.Log("okkkkkkkk");
			}
			k++;
		}
		if(!_isInside)
			Destroy(gameObject);
	}

	
}
