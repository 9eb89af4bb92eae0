/*
 * Builds one obstacle ring of shape prefabs around the world origin and may keep the ring
 * spinning. Start calls SetRotationSpeed first, which reads the difficulty level and sets the
 * rotate and moveShape flags. SpawnObstacle then uses moveShape to choose a layout: either eight
 * slots with one matching shape, or six non-matching slots plus a separate matching shape that
 * orbits. Update spins the whole object while rotate is set, and the coroutines resize or orbit
 * the matching shape held in currentShape.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AddShapes : MonoBehaviour
{

    [HideInInspector]
    public GameObject currentShape;
    public GameObject[] ShapesArray;
    public float rotationSpeed = 20f;

    /// <summary>
    /// Running angle, starting at 0, at which the next shape is placed around the world z axis;
    /// each slot adds 360 divided by the slot count.
    /// </summary>
    private float angle;
    private bool rotate;
    /// <summary>
    /// Set only when the feature value is 0 at difficulty 4 or above, while rotate is set only in
    /// the other branch, so the two are never both true.
    /// </summary>
    private bool moveShape;

    void Start()
    {

        rotate = false;
        moveShape = false;

        // Must run before SpawnObstacle, which reads moveShape to pick the layout.
        SetRotationSpeed();
        SpawnObstacle();
    }

    void Update()
    {
        if(rotate)
        {
            transform.Rotate(0, 0, Time.deltaTime * rotationSpeed);
        }
    }

    void SetRotationSpeed()
    {
        int l_RandomFreatureValue; // Decides whether the shape will rotate or switch between inner line or outer line or not
        l_RandomFreatureValue = Random.Range(0, 2);

        // Below level 1 nothing changes, so there is no rotation and no moving shape. At levels 1
        // and 2 the inspector rotationSpeed is kept, and only a feature value of 1 turns rotation
        // on.
        if (GMScript.Instance.difficultyLevel >= 1)
        {    
            if (GMScript.Instance.difficultyLevel >= 4)
            {
                rotationSpeed = Random.Range(40f, 80f);
            }

            else if (GMScript.Instance.difficultyLevel == 3)
            {
                rotationSpeed = Random.Range(30f, 40f);
                l_RandomFreatureValue = 1; // To set rotation feature
            }

            //MoveShape
            if (l_RandomFreatureValue == 0)
            {
                if (GMScript.Instance.difficultyLevel >= 4)
                {
                    moveShape = true;
                }
            }
            else
            {
                // Integer Random.Range(0, 2) gives 0 or 1, so half the time the speed is negated
                // and the ring turns the other way.
                int direction = Random.Range(0, 2);
                if (direction == 1)
                {
                    rotationSpeed *= -1;
                }
                rotate = true;
            }
        }
    }

    void SpawnObstacle()
    {
        int BlockSlots; // Decides the obstacle structure i.e either there will be six segments or eight segments
        int CollectibleShapeLocation;

        // Slot 8 never equals an index from 0 to 5, so in the moving layout all six ring slots get
        // non-matching shapes and the matching one is added after the loop.
        if (moveShape)
        {
            BlockSlots = 6;
            CollectibleShapeLocation = 8;
        }
        else
        {
            BlockSlots = 8;
            // The upper bound is exclusive, so one of slots 0 to 7 holds the matching shape.
            CollectibleShapeLocation = Random.Range(0, 8);
        }

        string l_CurrentShapeName = GMScript.Instance.currentMeshName;

        for (int index = 0; index < BlockSlots; index++)
        {
            if (CollectibleShapeLocation == index)
            {
                GameObject l_SpawnedShape;

                do
                {
                    // Draws from the first five entries until the tag equals the current mesh
                    // name, so one of those five must carry that tag or the loop repeats forever.
                    l_SpawnedShape = ShapesArray[Random.Range(0, 5)];
                } while (l_SpawnedShape.tag != l_CurrentShapeName);

                // Each shape starts 35 units above this object and is then swung around the world
                // origin by angle, which spaces out the ring.
                Vector3 shapePosition = new Vector3(transform.position.x, transform.position.y + 35f, transform.position.z);

                GameObject shape = Instantiate(l_SpawnedShape, shapePosition, Quaternion.identity);
                currentShape = shape;

                // In tutorial mode only the matching shape pulses in size.
                if (GMScript.Instance.playerScript.tutorialShape)
                {
                    StartCoroutine(ResizeShape(currentShape));
                }

                shape.transform.parent = this.gameObject.transform;
                shape.transform.RotateAround(Vector3.zero, Vector3.forward, angle);

                // 6 × 60 and 8 × 45 both make 360, so the slots are spaced evenly around the full
                // circle.
                if (BlockSlots == 6)
                {
                    angle += 60;
                }
                else
                {
                    angle += 45;
                }
            }
            else
            {
                GameObject l_SpawnedShape;

                do
                {
                    // Opposite test: redraws until the tag differs from the current mesh name.
                    l_SpawnedShape = ShapesArray[Random.Range(0, 5)];
                } while (l_SpawnedShape.tag == l_CurrentShapeName);

                Vector3 shapePosition = new Vector3(transform.position.x, transform.position.y + 35f, transform.position.z);
                GameObject shape = Instantiate(l_SpawnedShape, shapePosition, Quaternion.identity);

                shape.transform.parent = this.gameObject.transform;
                shape.transform.RotateAround(Vector3.zero, Vector3.forward, angle);

                if (BlockSlots == 6)
                {
                    angle += 60;
                }
                else
                {
                    angle += 45;
                }
            }
        }

        if (moveShape)
        {
            GameObject l_SpawnedShape;

            do
            {
                l_SpawnedShape = ShapesArray[Random.Range(0, 5)];
            } while (l_SpawnedShape.tag != l_CurrentShapeName);

            Vector3 shapePosition = new Vector3(transform.position.x, transform.position.y + 35f, transform.position.z);
            GameObject shape = Instantiate(l_SpawnedShape, shapePosition, Quaternion.identity);
            currentShape = shape;

            shape.transform.parent = this.gameObject.transform;

            // Replaces the running angle with a random starting point for the orbiting shape.
            angle = Random.Range(0f, 360f);
            shape.transform.RotateAround(Vector3.zero, Vector3.forward, angle);

            StartCoroutine(MoveCurrentShapeLeftRight());
        }
    }
    
     /// <summary>
     /// Changes the shape's scale by 0.05 per frame, growing until x passes 1.85 and shrinking
     /// until it drops below 0.55. It loops until this object's coroutines stop, and it skips
     /// frames while the shape is destroyed.
     /// </summary>
     IEnumerator ResizeShape(GameObject shape)
    {
        bool shrinking = false; // To increase the size or to decrease the size

        while (true)
        {
            if (shape)
            {
                if (shrinking)
                {
                    shape.transform.localScale -= new Vector3(0.05f, 0.05f, 0.05f);
                    if (shape.transform.localScale.x < 0.55f)
                        shrinking = false;
                }
                else
                {
                    shape.transform.localScale += new Vector3(0.05f, 0.05f, 0.05f);
                    if (shape.transform.localScale.x > 1.85f)
                        shrinking = true;
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Pushes the matching shape 10 units forward in z and enlarges it by 0.25. It then orbits the
    /// shape about the world z axis every frame, apart from the ring.
    /// </summary>
    IEnumerator MoveCurrentShapeLeftRight()
    {
        // This local shadows the rotationSpeed field, and the 50 is always replaced below.
        float rotationSpeed = 50;

        currentShape.transform.position = new Vector3(currentShape.transform.position.x, currentShape.transform.position.y, currentShape.transform.position.z + 10f);
        currentShape.transform.localScale += new Vector3(0.25f, 0.25f, 0.25f);

        if (GMScript.Instance.difficultyLevel >= 6)
        {
            // Degrees per second; at 90 a full orbit takes 4 seconds.
            rotationSpeed = Random.Range(85f, 100f);
        }
        else
        {
            rotationSpeed = Random.Range(70f, 80f);
        }

        while (true)
        {
            if (currentShape)
            {
                currentShape.transform.RotateAround(Vector3.zero, Vector3.forward, Time.deltaTime * rotationSpeed);
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
