/*
 * Returns the world position of the child named prefix plus a two-digit index, e.g. "wp" and 3
 * give "wp03".
 */
using UnityEngine;

public class WayPointHolder : MonoBehaviour
{
    public string prefix;
    public bool cyclic = true;

    public Vector3 GetPoint(int index)
    {
        string name = string.Format("{0}{1:00}", prefix, index);
        Transform tr = transform.FindChild(name);

        return tr.transform.position;
    }
}
