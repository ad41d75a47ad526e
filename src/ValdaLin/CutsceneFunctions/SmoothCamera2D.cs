using UnityEngine;

public class SmoothCamera2D : MonoBehaviour
{
    public float smooth = 5.0f;

    private Transform target;

    public float xMargin;
    public float yMargin;

    private bool isEnded = false;
    public bool activeScroll = false;

    public delegate void ParallaxCameraDelegate(float deltaMovement);
    public ParallaxCameraDelegate onCameraTranslateX;
    public ParallaxCameraDelegate onCameraTranslateY;

    private Vector2 oldPosition;


    bool CheckXMargin()
    // Returns true if the distance between the camera and the target is greater than the x margin.
    {
        return Mathf.Abs(transform.position.x - target.position.x) > xMargin;
    }


    bool CheckYMargin()
    // Returns true if the distance between the camera and the target is greater than the y margin.
    {
        return Mathf.Abs(transform.position.y - target.position.y) > yMargin;
    }

    void Start()
    {
        Camera.main.fieldOfView = 18f / ((float)Camera.main.pixelWidth / Camera.main.pixelHeight);
        SetTarget();
    }

    public void SetTarget()
    {
        target = GameObject.Find("vridniX").GetComponent<Transform>();
    }

    void Update()
    // Update is called once per frame
    {
        if(activeScroll && !GameController.end)
        {
            if((target != null))
            {
                if (CheckXMargin())
                {
                    // ... the camera continues on it's current track.
                    transform.position = Vector3.Lerp(transform.position, new Vector3(target.position.x, transform.position.y, transform.position.z), Time.deltaTime * smooth);
                }

                if (CheckYMargin())
                {
                    // ... the camera continues on it's current track.
                    transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, target.position.y, transform.position.z), Time.deltaTime * 9f);
                }


                if (transform.position.x != oldPosition.x)
                {
                    if (onCameraTranslateX != null)
                    {
                        float deltaMovement = oldPosition.x - (transform.position.x);
                        onCameraTranslateX(deltaMovement);
                    }
                    oldPosition.x = transform.position.x;
                }
                if (transform.position.y != oldPosition.y)
                {
                    if (onCameraTranslateY != null)
                    {
                        float deltaMovement = oldPosition.y - (transform.position.y);
                        onCameraTranslateY(deltaMovement);
                    }

                    oldPosition.y = transform.position.y;
                }
            }
        }
    }

    public bool getIsEnded()
    {
        return isEnded;
    }

    public void setIsEnded(bool value)
    {
        isEnded = value;
    }
}
