/*
 * Draws red gizmo lines in the Scene view through this object's position, along world X and/or Z,
 * when isGizmos is set.
 */
using UnityEngine;

public class DrawLineIn3D : MonoBehaviour
{
    public bool isGizmos = true;
    public bool isLineX;
    public bool isLineZ;
    public float lengthLine = 100;

    void Start()
    {

    }

    void Update()
    {

    }

    private void OnDrawGizmos()
    {
        if (!isGizmos)
        {
            return;
        }

        Gizmos.color = Color.red;

        if (isLineX)
        {
            // Example: with lengthLine 100, the line spans from x−100 to x+100, so it is 200 units
            // long.
            Gizmos.DrawLine(transform.position + Vector3.left * lengthLine, transform.position + Vector3.right * lengthLine);
        }

        if (isLineZ)
        {
            Gizmos.DrawLine(transform.position + Vector3.forward * lengthLine, transform.position + Vector3.back * lengthLine);
        }
    }
}
