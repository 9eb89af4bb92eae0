/*
 * Builds a ring of eight pieces, 45 degrees apart around the world z axis, in which exactly one
 * piece matches the player's current shape. Once the player comes within swapDistance, that piece
 * and one randomly chosen other piece slide into each other's places over lerpTime seconds. Both
 * stay unhittable until they arrive.
 */
using UnityEngine;

public class ShapeSwap : MonoBehaviour
{
    public GameObject[] ShapesArray;
    private float angle;
    Vector3 currentShapeLocation;
    Vector3 swapLocation;
    GameObject tempShapeToSwap;
    GameObject tempCurrentShape;
    public float lerpTime;
    float currentLerpTime;
    float swapDistance;

    void Start()
    {
        SpawnObstacle();

        // Faster players trigger the swap from further away: 380 at speed 250 or more, otherwise
        // 345.
        if (GMScript.Instance.playerScript.moveSpeedVector.z >= 250)
        {
            swapDistance = 380.0f;
        }
        else
        {
            swapDistance = 345.0f;
        }
    }

    void Update()
    {
        // tempCurrentShape tests false once the player picks it up and destroys it, which stops
        // the swap.
        if (Vector3.Distance(this.transform.position, GMScript.Instance.player.transform.position) < swapDistance && tempCurrentShape)
        {
            currentLerpTime += Time.deltaTime;

            // Both colliders stay off while the pieces slide, so neither can be hit mid-swap. They
            // turn on once lerpTime has passed, and in that frame alone the pieces trade rotations.
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
                if (!tempCurrentShape.GetComponent<BoxCollider>().enabled)
                {
                    // Each piece was rotated to face its own slot, so after trading places the
                    // pieces trade rotations too.
                    Quaternion currentRotation = tempCurrentShape.transform.rotation;
                    tempCurrentShape.transform.rotation = tempShapeToSwap.transform.rotation;
                    tempShapeToSwap.transform.rotation = currentRotation;
                }
                tempCurrentShape.GetComponent<BoxCollider>().enabled = true;
                tempShapeToSwap.GetComponent<BoxCollider>().enabled = true;

            }

            // t reaches exactly 1 once currentLerpTime is clamped. With lerpTime 0.5, at 0.25 s
            // each piece is halfway along the straight line between the two slots.
            float t = currentLerpTime / lerpTime;


            tempShapeToSwap.transform.localPosition = Vector3.Lerp(swapLocation, currentShapeLocation, t);
            tempCurrentShape.transform.localPosition = Vector3.Lerp(currentShapeLocation, swapLocation, t);
        }
    }


    /// <summary>
    /// angle starts at 0 and this method runs once, so slot i sits at i * 45 degrees. swapPoint is
    /// redrawn until it differs from index, so the swap partner is never the matching piece.
    /// </summary>
    void SpawnObstacle()
    {
        int index = UnityEngine.Random.Range(0, 8);

        string currentTag = GMScript.Instance.currentMeshName;

        int swapPoint;

        do
        {
            swapPoint = UnityEngine.Random.Range(0, 8);
        }
        while (swapPoint == index);

        for (int i = 0; i < 8; i++)
        {
            if (index == i)
            {
                GameObject prefab;

                do
                {
                    // Only the first five prefabs are drawn. At least one of them must carry the
                    // current tag and at least one must not, or these do-while loops never end.
                    prefab = ShapesArray[UnityEngine.Random.Range(0, 5)];
                } while (prefab.tag != currentTag);

                GameObject shape = Instantiate(prefab, new Vector3(transform.position.x, transform.position.y + 35, transform.position.z), Quaternion.identity);

                shape.transform.parent = this.transform;
                shape.transform.RotateAround(Vector3.zero, Vector3.forward, angle);
                angle += 45f;
                tempCurrentShape = shape;
                currentShapeLocation = shape.transform.localPosition;
                tempCurrentShape.GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                GameObject prefab;

                do
                {
                    prefab = ShapesArray[UnityEngine.Random.Range(0, 5)];
                } while (prefab.tag == currentTag);

                GameObject shape = Instantiate(prefab, new Vector3(transform.position.x, transform.position.y + 35, transform.position.z), Quaternion.identity);

                shape.transform.parent = this.transform;
                shape.transform.RotateAround(Vector3.zero, Vector3.forward, angle);
                angle += 45f;

                if (i == swapPoint)
                {
                    tempShapeToSwap = shape;
                    tempShapeToSwap.GetComponent<BoxCollider>().enabled = false;
                }
            }
        }

        // Read after the loop because the swap partner may come after the matching slot.
        swapLocation = tempShapeToSwap.transform.localPosition;
    }

}
