/*
 * Lays out a spiral of shape prefabs that stretches forward in z, one swirl after another, then
 * turns on a trigger box past the last shape. Start picks the matching prefab and the counts for
 * the current difficulty, then starts StartAddingShapes. For each swirl, that coroutine calls
 * either CollectSpawnShape for matching shapes or SpawnShape for other shapes. Both spawners share
 * angle and zForShapes and step them after every shape, so each shape sits further around and
 * further along than the one before.
 */
using System.Collections;
using UnityEngine;

public class AddShapesInSwirl : MonoBehaviour
{
    public GameObject[] ShapesArray;
    public float angleincrement;
    /// <summary>
    /// Z offset from this object for the next shape; it grows with each shape and with each gap
    /// between swirls.
    /// </summary>
    private float zForShapes;
    private int totalShapes;
    private string currentShapeName;
    private float angle;
    private float distanceIncrement;
    private int noOfSwirls;
    private GameObject currentShape;
    private BoxCollider boxCollider;

    void Start()
    {
        boxCollider = GetComponent<BoxCollider>();
        // Stays off until every swirl is spawned and the box center is set.
        boxCollider.enabled = false;

        currentShapeName = GMScript.Instance.currentMeshName;
        // Redraws from the first five entries until the tag matches, so one of them must carry the
        // current mesh name.
        do
        {
            currentShape = ShapesArray[Random.Range(0, 5)];
        } while (currentShape.tag != currentShapeName);


        angle = Random.Range(0f, 180f);

        // Integer Random.Range excludes the upper bound, so noOfSwirls is exactly 1, 2, 3 or 4 for
        // its tier. totalShapes falls in a range, for example 15 to 24 below level 1.
        if (GMScript.Instance.difficultyLevel < 1)
        {
            noOfSwirls = Random.Range(1, 2);
            totalShapes = Random.Range(15, 25);
            distanceIncrement = 15f;
        }
        if (GMScript.Instance.difficultyLevel >= 1 && GMScript.Instance.difficultyLevel < 3)
        {
            noOfSwirls = Random.Range(2, 3);
            totalShapes = Random.Range(25, 30);
            distanceIncrement = 15f;
        }
        if (GMScript.Instance.difficultyLevel >= 3 && GMScript.Instance.difficultyLevel < 5)
        {
            noOfSwirls = Random.Range(3, 4);
            totalShapes = Random.Range(30, 35);
            distanceIncrement = 16f;
        }
        if (GMScript.Instance.difficultyLevel >= 5)
        {
            noOfSwirls = Random.Range(4, 5);
            totalShapes = Random.Range(35, 40);
            distanceIncrement = 20f;
        }

        StartCoroutine(StartAddingShapes());
    }

    IEnumerator StartAddingShapes()
    {
        for (int i = 0; i < noOfSwirls; i++)
        {
            // A value of 0 out of 0 to 4 gives a matching-shape swirl one time in five.
            int collectChance = Random.Range(0, 5);

            //To determine whether to spawn shapes clockwise or anticlockwise
            int direction = Random.Range(0, 2);
            bool clockwise;
            if (direction == 0)
            {
                clockwise = true;
            }
            else
            {
                clockwise = false;
            }

            //Collect Shapes
            if (collectChance == 0)
            {
                // Matching swirls use a third of the count with integer division, for example 24 /
                // 3 = 8 shapes.
                for (int j = 0; j < totalShapes / 3; j++)
                {
                    CollectSpawnShape(clockwise);
                    yield return new WaitForSeconds(0.025f);
                }
                if (GMScript.Instance.difficultyLevel > 4)
                {
                    // Gap before the next swirl: 175 to 189 above level 4, otherwise 80 to 119.
                    zForShapes += Random.Range(175, 190);
                }
                else
                {
                    zForShapes += Random.Range(80, 120);
                }
            }
            //To spawn different shapes
            else
            {
                for (int j = 0; j < totalShapes; j++)
                {
                    SpawnShape(clockwise);
                    yield return new WaitForSeconds(0.025f);
                }
                if (GMScript.Instance.difficultyLevel > 4)
                {
                    zForShapes += Random.Range(175, 190);
                }
                else
                {
                    zForShapes += Random.Range(80, 120);
                }
            }

            angle = Random.Range(0f, 180f);
        }

        // The last child is the most recently parented shape, so the box sits 10 units past the
        // end of the spiral.
        boxCollider.center = new Vector3(0, 0, this.gameObject.transform.GetChild(this.gameObject.transform.childCount - 1).transform.localPosition.z + 10f);
        boxCollider.enabled = true;
    }

    void SpawnShape(bool bIsclockwise)
    {
        GameObject l_SpawnedShape;

        do
        {
            l_SpawnedShape = ShapesArray[Random.Range(0, 5)];
        } while (l_SpawnedShape.tag == currentShapeName);
        GameObject shape = Instantiate(l_SpawnedShape, new Vector3(transform.position.x, transform.position.y + 35f, transform.position.z + zForShapes), Quaternion.identity);

        shape.transform.parent = this.gameObject.transform;

        shape.transform.RotateAround(Vector3.zero, Vector3.forward, angle);

        if (bIsclockwise)
        {
            angle -= angleincrement;
        }
        else
        {
            angle += angleincrement;
        }

        // For example, with distanceIncrement 15 the shapes sit 15 apart in z.
        zForShapes += distanceIncrement;
    }

    /// <summary>
    /// Places a matching shape with wider spacing than SpawnShape: angleincrement + 20 degrees
    /// between shapes and distanceIncrement + 20 in z, so they are 35 apart when distanceIncrement
    /// is 15.
    /// </summary>
    void CollectSpawnShape(bool bClockwise)
    {
        GameObject shape = Instantiate(currentShape, new Vector3(transform.position.x, transform.position.y + 35f, transform.position.z + zForShapes), Quaternion.identity);
        shape.transform.parent = this.gameObject.transform;
        shape.transform.RotateAround(Vector3.zero, Vector3.forward, angle);

        if (bClockwise)
        {
            angle += angleincrement + 20f;
        }
        else
        {
            angle -= angleincrement + 20f;
        }
        zForShapes += distanceIncrement + 20f;
    }
}
