using UnityEngine;

/// <summary>
/// Keeps scene hierarchies tidy by moving an object under the object that carries a given tag.
/// </summary>
public static class ParentToSelectedObject
{
    /// <summary>
    /// Leaves the transform where it is when no live object has the tag.
    /// </summary>
    public static void ParentToObjectWithTag(Transform transform, string tag)
    {
        GameObject parentObject = GameObject.FindGameObjectWithTag(tag);

        if (parentObject != null)
        {
            transform.SetParent(parentObject.transform);
        }
    }
}
