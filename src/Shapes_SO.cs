/*
 * Asset pairing a shape name with its mesh, created from the editor's asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShapeScriptableObject", menuName = "ShapeScriptableObjectMenu")]
public class Shapes_SO : ScriptableObject
{
    public string shapeName;
    public Mesh mesh;
}
