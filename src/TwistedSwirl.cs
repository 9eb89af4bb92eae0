/*
 * Builds a swirl obstacle: four strands of pieces running down z, none of them matching the shape
 * the player had when the swirl started. It then spins the whole group around the world z axis at
 * 45 degrees a second, in a random direction. Strand length and piece spacing grow with the
 * player's speed. A trigger box is placed just past the far end, and PlayerScript handles it under
 * the TwistedSwirly tag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TwistedSwirl : MonoBehaviour
{
    public GameObject[] ShapesArray;
    public float angleincrement;
    float zForShapes;
    int totalShapes;
    string currentShapeName;
    float angle;
    BoxCollider boxCollider;
    Vector3 startLocation;
    int clockwise;
    bool rotateNow;
    bool alternate;
    public bool lastSwirl;
    float zIncrement;

    void Start()
    {
        lastSwirl = false;
        rotateNow = false;
        clockwise = UnityEngine.Random.Range(0, 2);
        boxCollider = GetComponent<BoxCollider>();
        boxCollider.enabled = false;
        currentShapeName = GMScript.Instance.currentMeshName;
        angle = UnityEngine.Random.Range(0f, 180f);


        // Integer ranges exclude the top value. Up to speed 230: 6 to 11 pieces spaced 80 to 84
        // apart. Above 230 and below 250: 8 to 15 pieces spaced 90 to 99. From 250 to below 300:
        // 12 to 23 pieces spaced 115 to 119. From 300 up: 24 to 29 pieces spaced 125 to 129.
        if (GMScript.Instance.playerScript.moveSpeedVector.z <= 230)
        {
            totalShapes = UnityEngine.Random.Range(6, 12);
            zIncrement = UnityEngine.Random.Range(80, 85);
        }
        if (GMScript.Instance.playerScript.moveSpeedVector.z > 230 && GMScript.Instance.playerScript.moveSpeedVector.z < 250)
        {
            totalShapes = UnityEngine.Random.Range(8, 16);
            zIncrement = UnityEngine.Random.Range(90, 100);
        }
        if (GMScript.Instance.playerScript.moveSpeedVector.z >= 250 && GMScript.Instance.playerScript.moveSpeedVector.z < 300)
        {
            totalShapes = UnityEngine.Random.Range(12, 24);
            zIncrement = UnityEngine.Random.Range(115, 120);
        }
        if (GMScript.Instance.playerScript.moveSpeedVector.z >= 300)
        {
            totalShapes = UnityEngine.Random.Range(24, 30);
            zIncrement = UnityEngine.Random.Range(125, 130);
        }
        

        StartCoroutine(StartAddingShapes());
    }

    IEnumerator StartAddingShapes()
    {
        int rand = UnityEngine.Random.Range(0, 6);

        switch (rand)
        {
            case 0:
                angleincrement = 10.0f;
                break;
            case 1:
                angleincrement = 20.0f;
                break;
            case 2:
                angleincrement = 30.0f;
                break;
            case 3:
                angleincrement = 45.0f;
                break;
            case 4:
                angleincrement = 50.0f;
                break;
            case 5:
                angleincrement = 60.0f;
                break;
        }

        // After each strand, z restarts at 0 and the angle moves on a quarter turn from where that
        // strand ended, not from where it began. Strands alternate twist direction. Example: a
        // start angle of 30, step 20 and 3 pieces give 30, 50, 70; the next strand starts at 180
        // and runs 180, 160, 140.
        for (int j = 0; j < 4; j++)
        {
            for (int i = 0; i < totalShapes; i++)
            {
                SpawnShape();
            }
            zForShapes = 0;
            angle += 90.0f;
            alternate = !alternate;

        }

        StartCoroutine(RotateTwisted());
        // The last child is the final piece of the fourth strand. Every strand ends at the same z,
        // so the box lands 10 units past the far end. It is enabled only once all the pieces
        // exist.
        boxCollider.center = new Vector3(0, 0, transform.GetChild(transform.childCount - 1).transform.localPosition.z + 10);
        boxCollider.enabled = true;
        // Everything above runs before this yield, so the whole swirl is built in its first frame.
        yield return null;
    }


    IEnumerator RotateTwisted()
    {
        rotateNow = true;
        yield return new WaitForEndOfFrame();
    }

    private void Update()
    {
        if (rotateNow)
        {
            if (clockwise == 0)
            {
                transform.RotateAround(Vector3.zero, Vector3.forward, Time.deltaTime * 45);
            }
            else
            {
                transform.RotateAround(Vector3.zero, Vector3.forward, Time.deltaTime * -45);
            }
        }
    }
    /// <summary>
    /// Draws from the first five prefabs until one differs from the current shape, so at least one
    /// of those five must differ. Each piece then sits zIncrement further along z than the one
    /// before it.
    /// </summary>
    void SpawnShape()
    {
        GameObject prefab;

        do
        {
            prefab = ShapesArray[UnityEngine.Random.Range(0, 5)];
        } while (prefab.tag == currentShapeName);

        GameObject shape = Instantiate(prefab, new Vector3(transform.position.x, transform.position.y + 35, transform.position.z + zForShapes), Quaternion.identity);

        shape.transform.parent = this.transform;
        shape.transform.RotateAround(Vector3.zero, Vector3.forward, angle);

        zForShapes += zIncrement;

        if (alternate)
        {
            angle -= angleincrement;
        }
        else
        {
            angle += angleincrement;
        }
    }



}
