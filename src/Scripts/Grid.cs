using UnityEngine;

public class Grid : MonoBehaviour {
	public Transform tilePrefab;
	public TileSet tileSet;
	public float width = 100;
	public float height = 100;
	public Color color = Color.white;

    void OnDrawGizmos()
    {
        Vector3 camPos = Camera.current.transform.position;

        // - 30 et + 30 pour la taille de l'écran (il n'y aura pas toutes les lignes)
        // On parcourt "semi-dynamiquement" le nb de colonnes et de lignes
        Gizmos.color = color;

        // Each line snaps to a multiple of height. With camPos.y = 45 and height 100, the only
        // line is drawn at y = 0.
        for (float x = camPos.y - 30; x < camPos.y + 30; x += height)
        {
            Gizmos.DrawLine(new Vector3(-30, Mathf.Floor(x / height) * height ,0), new Vector3(30, Mathf.Floor(x / height) * height,0));
        } 
        // Lines always span -30 to 30, whatever the camera position.
        for (float y = camPos.x - 30; y < camPos.x + 31; y += width)
        {
            Gizmos.DrawLine(new Vector3(Mathf.Floor(y / width) * width, -30,0), new Vector3(Mathf.Floor(y / width) * width,30,0));
        }

    }
}
