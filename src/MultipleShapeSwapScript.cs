using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultipleShapeSwapScript : MonoBehaviour
{
    public GameObject[] ShapesArray;                                                    //The Array that has the shapes to choose from
    private float angle;                                                                //Angle to spawn shapes around its center

    private GameObject SwapShapeChoosen;                                                //The shape that we need to swap with the current
    private GameObject tempCurrentShape;                                                //The current shape
    private Vector3 currentShapeLocation;                                               //Where the current shape is
    private Vector3 swapLocation;                                                       //Where the wrong shape is
    private bool coRtStarted;                                                           //Is the other coroutine started
    public float lerpTime;                                                              //How much time to lerp
    private float currentLerpTime;                                                      //Current Lerp Time
    private bool start;                                                                 //Start

    public float swapDelay = 0.2f;                                                      //ShapeSwapDelay

    // Start is called before the first frame update
    void Start()
    {
        SpawnObstacle();                                                                //Spawn The Obstacle
    }

    // Update is called once per frame
    void Update()
    {
        if (start)
        {
            if (tempCurrentShape)
            {
                currentLerpTime += Time.deltaTime;                                      //Increase lerp time per second
                // On reaching lerpTime, the time is clamped so perc stays at 1 and the shapes rest
                // exactly on their targets.
                if (currentLerpTime > lerpTime)                                         //Check if it has passed destionation time
                {
                    currentLerpTime = lerpTime;                                         //Lock it
                    // coRtStarted stops a new ChooseAnotherShape from being started every frame
                    // while waiting on the delay.
                    if (!coRtStarted)
                    {
                        // Colliders are live only while the shapes sit still between swaps.
                        tempCurrentShape.GetComponent<BoxCollider>().enabled = true;    //Enable the Collisions on the current shape
                        SwapShapeChoosen.GetComponent<BoxCollider>().enabled = true;    //Enable the Collisions on the wrong shape
                        StartCoroutine(ChooseAnotherShape());                           //Do things
                        coRtStarted = true;                                             //Coroutine is now started
                    }
                }

                float perc = currentLerpTime / lerpTime;                                        //Percentage to finish the lerp

                //First get the current shape, lerp towards the wrong shape, then get the wrong shape, lerp towards the current shape
                tempCurrentShape.transform.localPosition = Vector3.Lerp(currentShapeLocation, swapLocation, perc);
                SwapShapeChoosen.transform.localPosition = Vector3.Lerp(swapLocation, currentShapeLocation, perc);
            }
        }
    }

    /// <summary>
    /// After swapDelay, the end points become the new start points, so the next lerp sends the two
    /// shapes back.
    /// </summary>
    IEnumerator ChooseAnotherShape()
    {
        yield return new WaitForSeconds(swapDelay);                                     //Wait for the swapDelay
        // Does nothing if the obstacle's shapes have already been destroyed.
        if (tempCurrentShape)
        {
            //Disable the Collisions on both shapes cuz of multiple shots (lerping xd)
            tempCurrentShape.GetComponent<BoxCollider>().enabled = false;
            SwapShapeChoosen.GetComponent<BoxCollider>().enabled = false;
            //Get the locations of the changed shapes
            currentShapeLocation = tempCurrentShape.transform.localPosition;
            swapLocation = SwapShapeChoosen.transform.localPosition;
            //Reset the variables for the Lerping
            currentLerpTime = 0;
            coRtStarted = false;
        }
    }

    private void SpawnObstacle()
    {
        //Find the index for the current shape and the wrong shape
        int index = Random.Range(0, 8);
        string currentShapeName = GMScript.Instance.currentMeshName;
        int swapShapeIndex; 
        // Picks a different slot for the wrong shape, so the two swapping shapes are never the
        // same object.
        do
        {
            swapShapeIndex = Random.Range(0, 8);
        } while (swapShapeIndex == index);
        
        // Eight slots 45 degrees apart make a full ring; one slot holds the player's current shape
        // and the rest never do.
        for (int i = 0; i < 8; i++)
        {
            if (index == i)                                                     //Mean its the index for the currentShape
            {
                GameObject prefab;
                do
                {
                    // Keeps drawing until the tag matches currentMeshName; if none of the first
                    // five entries match, this loop never ends.
                    prefab = ShapesArray[Random.Range(0, 5)];                   //Choose Randomly a shape
                } while (prefab.tag != currentShapeName);                       //check to see if its equal to current shape

                //First instantiate the shape, then parent it and rotate it around the center
                GameObject shape = Instantiate(prefab, new Vector3(transform.position.x, transform.position.y + 35, 
                    transform.position.z), Quaternion.identity);
                shape.transform.parent = transform;
                // Rotates about the world origin, not this object's position, so the ring is
                // centred on the x and y of the origin.
                shape.transform.RotateAround(Vector3.zero, Vector3.forward, angle);
                angle += 45;

                tempCurrentShape = shape;                                   
                currentShapeLocation = tempCurrentShape.transform.localPosition;
                tempCurrentShape.GetComponent<BoxCollider>().enabled = false;   //Disable the collider for the tempShape
            }
            else
            {
                GameObject prefab;            
                do
                {
                    prefab = ShapesArray[Random.Range(0, 5)];                   //Choose Randomly a shape
                } while (prefab.tag == currentShapeName);                       //check to see if its not equal to current shape

                //First instantiate the shape, then parent it and rotate it around the center
                GameObject shape = Instantiate(prefab, new Vector3(transform.position.x, transform.position.y + 35, 
                    transform.position.z), Quaternion.identity);
                shape.transform.parent = transform;
                shape.transform.RotateAround(Vector3.zero, Vector3.forward, angle);
                angle += 45;

                if (i == swapShapeIndex)                                    //if its the wrong shapes index then save all the info
                {
                    SwapShapeChoosen = shape;                           
                    SwapShapeChoosen.GetComponent<BoxCollider>().enabled = false;   //Disable its collider too cuz of multiple shots (lerping xd)
                }
            }
        }
        // swapLocation is only set once the loop has picked the wrong shape; start is set last so
        // Update never lerps before both shapes exist.
        swapLocation = SwapShapeChoosen.transform.localPosition;            //Save the location of the wrong shape for lerping
        start = true;
    }
}
