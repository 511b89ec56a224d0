using UnityEngine;

public static class Utility
{
    /// <summary>
    /// The transform of that name at any depth below the given one (depth first), null when there
    /// is none.
    /// </summary>
    public static Transform SearchHierarchyForBone (Transform current, string name)
    {
        for (int i = 0; i < current.childCount; i++) {
            Transform child = current.GetChild (i);
            if (child.name == name)
                return child;
            Transform found = SearchHierarchyForBone (child, name);
            if (found != null)
                return found;
        }
        return null;
    }
}
